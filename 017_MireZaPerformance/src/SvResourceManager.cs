/*
 * The constructor builds the root from the service configuration, then Load reads the groups
 * before the servers so that each server row can find its group. Server rows that carry DeleteFlag
 * go into _RemovedServers instead of the tree. lock(this) guards the tree, and _RemovedServers has
 * its own lock, which is taken inside lock(this) wherever both are needed. Console changes write
 * the database and the tree under lock(this) and queue their task only after releasing it. A PVM
 * reflection runs in two steps: SavePvmGroupsAndServers writes the rows, and
 * ReflectPvmGroupsAndServers then applies the rest to the tree and queues the tasks.
 */
namespace MireZa.Performance
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;

	/// <summary>
	/// The resource tree of the service (root, server groups, servers), kept in RM_ServerGroup,
	/// RM_Server and RM_ConnectionSetting. Consoles change it through the remoting interface;
	/// each change is written to the database, then handed to the task manager, which starts or
	/// stops the gathering and threshold instances and tells the consoles.
	/// </summary>
	public class SvResourceManager : MarshalByRefObject, ResourceManagerInterface
	{
		/// <summary>
		/// A server removed by a PVM reflection: its group and itself.
		/// </summary>
		public class RemoveServerData
		{
			/// <summary>
			/// Group and server are kept as a pair so that ReflectPvmGroupsAndServers can take the
			/// server out of that group and still set its Parent back to it.
			/// </summary>
			public SvServerGroupNode Group;
			public SvServerNode Server;

			public RemoveServerData(SvServerGroupNode group, SvServerNode server)
			{
				Group = group;
				Server = server;
			}
		}

		/// <summary>
		/// Holds the server groups as children, each holding its servers; AllServers, FindGroup and
		/// both Find overloads walk it.
		/// </summary>
		public RootNode Root;
		public PvmResource PvmResource = new PvmResource();
		public PVMResourcesReflecter PVMResourcesReflecter;
		private RemovedServerDataDeleter _RemovedServerDataDeleter;
		/// <summary>
		/// Servers marked removed whose rows still exist. Each keeps Parent pointing at its last
		/// group, so FindRemovedServer and DeleteOldRemovedServer can use the group ID. Guarded by
		/// its own lock.
		/// </summary>
		private List<SvServerNode> _RemovedServers = new List<SvServerNode>();

		/// <summary>
		/// Root and its connection setting must exist before Load, which adds the groups to it; the
		/// deleter is given DeletingTimeSpan and the save period read from ServiceSetting.
		/// </summary>
		public SvResourceManager(InitializedData data)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.SvResourceManager", true);
				Root = new RootNode();
				Root.Name = RmServer.RootName;
				Root.Type = MonitorResourceType.ServerNode;
				Root.ConnectionSettingInformation = ServiceRegistry.Service.Config.ConnectionSettingInformation;
				Root.Configuration = ServiceRegistry.Service.Config;
				Load();
				PVMResourcesReflecter = new PVMResourcesReflecter(ServiceRegistry.Service.Config.ReflectPvm);
				_RemovedServerDataDeleter = new RemovedServerDataDeleter(data.DeletingTimeSpan, DataSavePeriod());
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.SvResourceManager", false);
			}
		}

		/// <summary>
		/// A null lease keeps this remoting object alive for as long as the application domain, so
		/// references held by consoles do not expire.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		private static TimeSpan DataSavePeriod()
		{
			// Reads the first ServiceSetting row; the column holds minutes, so 60 gives a one-hour
			// TimeSpan.
			DataTable table = ServiceRegistry.DataBase.ServiceSetting.GetTable();
			return new TimeSpan(0, (int)table.Rows[0]["DataSavePeriod"], 0);
		}

		#region database

		private void Load()
		{
			// Groups are loaded first because each server row is attached by looking up its
			// GroupID among them.
			DataTable groups = ServiceRegistry.DataBase.ServerGroup.GetTable();
			foreach (DataRow row in groups.Rows)
			{
				SvServerGroupNode group = new SvServerGroupNode();
				group.ID = (int)row["GroupID"];
				group.Name = (string)row["GroupName"];
				group.GatheringFlag = (RmGathering)(int)row["GatheringFlag"];
				group.SysPvFlag = (int)row["SysPvFlag"] == 1;
				// Text, identifier and time columns that may hold DBNull fall back to empty
				// values; the integer columns are cast directly and must hold a value.
				group.SysPvGroupName = row["SysPvGroupName"] as string ?? "";
				group.Memo = row["Memo"] as string ?? "";
				group.ReflectIPAddress = (int)row["ReflectIPAddress"] == 1;
				group.GetConnectionRule = (AcquireConnectionSettingRule)(int)row["GetConnectionRule"];
				group.SucceedFlag = (int)row["SucceedFlag"] == 1;
				group.SysPvMadeFlag = (int)row["SysPvMadeFlag"] == 1;
				group.PvmGroupIdentifier = row["PvmGroupIdentifier"] is Guid ? (Guid)row["PvmGroupIdentifier"] : Guid.Empty;
				group.Type = (MonitorResourceType)(int)row["ResourceType"];
				group.ConnectionID = (int)row["ConnectionID"];
				// A group without a stored connection setting gets a new default ConnectionSetting
				// rather than null.
				group.ConnectionSettingInformation = RmDBConnectionSettingUtil.GetConnectionSettingFromDB(
					ServiceRegistry.DataBase.ConnectionSettingForServerGroup, group.ConnectionID) ?? new ConnectionSetting();
				Root.Add(group);
			}

			DataTable servers = ServiceRegistry.DataBase.Server.GetTable();
			foreach (DataRow row in servers.Rows)
			{
				SvServerNode server = new SvServerNode();
				server.ID = (int)row["ServerID"];
				server.Name = (string)row["ServerName"];
				server.GatheringFlag = (RmGathering)(int)row["GatheringFlag"];
				server.DeleteFlag = (int)row["DeleteFlag"] == 1;
				server.DeleteTime = row["DeleteTime"] is DateTime ? (DateTime)row["DeleteTime"] : DateTime.MinValue;
				server.Memo = row["Memo"] as string ?? "";
				server.OSID = (int)row["OSID"];
				server.OSType = (OSType)(int)row["OSType"];
				server.Weight = Convert.ToSingle(row["Weight"]);
				server.IPAddress = row["IPAddress"] as string ?? "";
				server.GetConnectionRule = (AcquireConnectionSettingRule)(int)row["GetConnectionRule"];
				server.SucceedFlag = (int)row["SucceedFlag"] == 1;
				server.SysPvMadeFlag = (int)row["SysPvMadeFlag"] == 1;
				server.PvmHostIdentifier = row["PvmHostIdentifier"] is Guid ? (Guid)row["PvmHostIdentifier"] : Guid.Empty;
				server.Type = (MonitorResourceType)(int)row["ResourceType"];
				server.ConnectionID = (int)row["ConnectionID"];
				server.ConnectionSettingInformation = RmDBConnectionSettingUtil.GetConnectionSettingFromDB(
					ServiceRegistry.DataBase.ConnectionSettingForServer, server.ConnectionID) ?? new ConnectionSetting();

				// A removed server keeps a reference to its group, which is null when that group
				// is gone, and joins only _RemovedServers. A live server whose group is missing is
				// skipped and appears nowhere.
				SvServerGroupNode group = FindGroup((int)row["GroupID"]);
				if (server.DeleteFlag)
				{
					server.Parent = group;
					_RemovedServers.Add(server);
				}
				else if (group != null)
				{
					group.Add(server);
					// Init runs only once the server is in its group, the same order that
					// AddServer and ReflectPvmGroupsAndServers keep.
					server.Init();
				}
			}
		}

		/// <summary>
		/// Writes every stored setting except GroupID and ConnectionID, which the callers set. An
		/// empty PvmGroupIdentifier is stored as DBNull, which Load reads back as Guid.Empty.
		/// </summary>
		private static void SetGroupRow(DataRow row, ServerGroupNode node)
		{
			row["GroupName"] = node.Name;
			row["GatheringFlag"] = (int)node.GatheringFlag;
			row["SysPvFlag"] = node.SysPvFlag ? 1 : 0;
			row["SysPvGroupName"] = node.SysPvGroupName;
			row["Memo"] = node.Memo;
			row["ReflectIPAddress"] = node.ReflectIPAddress ? 1 : 0;
			row["GetConnectionRule"] = (int)node.GetConnectionRule;
			row["SucceedFlag"] = node.SucceedFlag ? 1 : 0;
			row["SysPvMadeFlag"] = node.SysPvMadeFlag ? 1 : 0;
			row["PvmGroupIdentifier"] = node.PvmGroupIdentifier == Guid.Empty ? (object)DBNull.Value : node.PvmGroupIdentifier;
			row["ResourceType"] = (int)node.Type;
		}

		private static void SetServerRow(DataRow row, int groupID, SvServerNode node)
		{
			row["GroupID"] = groupID;
			row["ServerID"] = node.ID;
			row["ServerName"] = node.Name;
			row["GatheringFlag"] = (int)node.GatheringFlag;
			row["DeleteFlag"] = node.DeleteFlag ? 1 : 0;
			// DeleteTime is stored only while DeleteFlag is set; otherwise it is DBNull, which
			// Load reads back as DateTime.MinValue.
			row["DeleteTime"] = node.DeleteFlag ? (object)node.DeleteTime : DBNull.Value;
			row["Memo"] = node.Memo;
			row["OSID"] = node.OSID;
			row["OSType"] = (int)node.OSType;
			row["Weight"] = node.Weight;
			row["IPAddress"] = node.IPAddress;
			row["GetConnectionRule"] = (int)node.GetConnectionRule;
			row["SucceedFlag"] = node.SucceedFlag ? 1 : 0;
			row["SysPvMadeFlag"] = node.SysPvMadeFlag ? 1 : 0;
			row["PvmHostIdentifier"] = node.PvmHostIdentifier == Guid.Empty ? (object)DBNull.Value : node.PvmHostIdentifier;
			row["ResourceType"] = (int)node.Type;
		}

		private static DataRow GroupRow(int groupID)
		{
			// Looks the row up in the cached table with a filter expression; a missing group
			// throws SvResourceException carrying its ID instead of returning null.
			DataRow[] rows = ServiceRegistry.DataBase.ServerGroup.GetTable().Select("GroupID = " + groupID);
			if (rows.Length == 0)
				throw new SvResourceException(RmServer.ErrNotExistNode + " [GroupID:" + groupID + "]");
			return rows[0];
		}

		private static DataRow ServerRow(int groupID, int serverID)
		{
			// Servers are keyed by group and server ID together, so a server looked up under the
			// wrong group is not found and throws.
			DataRow[] rows = ServiceRegistry.DataBase.Server.GetTable().Select("GroupID = " + groupID + " AND ServerID = " + serverID);
			if (rows.Length == 0)
				throw new SvResourceException(RmServer.ErrNotExistNode + " [ServerID:" + serverID + "]");
			return rows[0];
		}

		/// <summary>
		/// Writes a new group (InsertServerGroup gives its ID and connection ID) and its
		/// connection setting.
		/// </summary>
		private SvServerGroupNode InsertGroup(ServerGroupNode node)
		{
			DataTable table = ServiceRegistry.DataBase.ServerGroup.GetTable();
			DataRow row = table.NewRow();
			SetGroupRow(row, node);
			// 0 is only a placeholder: the group ID and connection ID are read back from the row
			// after Update, and the connection setting is then stored under that connection ID.
			row["ConnectionID"] = 0;
			table.Rows.Add(row);
			ServiceRegistry.DataBase.ServerGroup.Update();

			SvServerGroupNode group = new SvServerGroupNode();
			group.Set(node);
			group.ID = (int)row["GroupID"];
			group.ConnectionID = (int)row["ConnectionID"];
			RmDBConnectionSettingUtil.UpdateConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServerGroup,
				group.ConnectionSettingInformation, group.ConnectionID);
			return group;
		}

		/// <summary>
		/// Writes a server into a group (InsertServer keeps a given ServerID, else gives the next).
		/// </summary>
		private SvServerNode InsertServer(int groupID, ServerNode node, int serverID)
		{
			SvServerNode server = new SvServerNode();
			server.Set(node);
			// The requested ID goes into the row, but the ID actually stored is read back after
			// Update and replaces it.
			server.ID = serverID;
			DataTable table = ServiceRegistry.DataBase.Server.GetTable();
			DataRow row = table.NewRow();
			SetServerRow(row, groupID, server);
			row["ConnectionID"] = 0;
			table.Rows.Add(row);
			ServiceRegistry.DataBase.Server.Update();

			server.ID = (int)row["ServerID"];
			server.ConnectionID = (int)row["ConnectionID"];
			RmDBConnectionSettingUtil.UpdateConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServer,
				server.ConnectionSettingInformation, server.ConnectionID);
			return server;
		}

		private void UpdateGroup(SvServerGroupNode group)
		{
			DataRow row = GroupRow(group.ID);
			SetGroupRow(row, group);
			// The row is saved first, then the connection setting, both under the IDs the group
			// already has.
			ServiceRegistry.DataBase.ServerGroup.Update();
			RmDBConnectionSettingUtil.UpdateConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServerGroup,
				group.ConnectionSettingInformation, group.ConnectionID);
		}

		private void UpdateServer(int groupID, SvServerNode server)
		{
			DataRow row = ServerRow(groupID, server.ID);
			SetServerRow(row, groupID, server);
			ServiceRegistry.DataBase.Server.Update();
			RmDBConnectionSettingUtil.UpdateConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServer,
				server.ConnectionSettingInformation, server.ConnectionID);
		}

		/// <summary>
		/// Marks the server removed: its row stays (DeleteFlag, DeleteTime) so that its data can
		/// still be read until DeleteOldRemovedServer drops it.
		/// </summary>
		private void MarkRemoved(int groupID, SvServerNode server)
		{
			// The flags are set on the node before UpdateServer so that the row is written with
			// them; the caller still has to take the server out of its group.
			server.DeleteFlag = true;
			server.DeleteTime = DateTime.UtcNow;
			UpdateServer(groupID, server);
			lock (_RemovedServers)
			{
				_RemovedServers.Add(server);
			}
		}

		#endregion

		#region lookups

		public string RootName
		{
			get { return Root.Name; }
		}

		/// <summary>
		/// The number of servers.
		/// </summary>
		public int Count
		{
			// Builds the full server array on every read, so the cost grows with the size of the
			// tree.
			get { return AllServers.Length; }
		}

		public SvServerNode[] AllServers
		{
			get
			{
				// Returns a snapshot taken under lock(this), which callers can walk without the
				// lock while the tree changes.
				lock (this)
				{
					List<SvServerNode> list = new List<SvServerNode>();
					foreach (Node group in Root.Nodes)
					{
						foreach (Node server in ((GroupNode)group).Nodes)
							list.Add((SvServerNode)server);
					}
					return list.ToArray();
				}
			}
		}

		private SvServerGroupNode FindGroup(int groupID)
		{
			// Linear search by ID that returns null on a miss, unlike SvServerGroupNode, which
			// throws.
			foreach (Node group in Root.Nodes)
			{
				if (group.ID == groupID)
					return (SvServerGroupNode)group;
			}
			return null;
		}

		public SvServerGroupNode SvServerGroupNode(int serverGroupID)
		{
			SvServerGroupNode group = FindGroup(serverGroupID);
			if (group == null)
				throw new SvResourceException(RmServer.ErrNotExistNode + " [GroupID:" + serverGroupID + "]");
			return group;
		}

		public SvServerNode SvServerNode(int serverID)
		{
			// Searches only the servers in the tree; removed servers are found only through
			// FindRemovedServer.
			foreach (SvServerNode server in AllServers)
			{
				if (server.ID == serverID)
					return server;
			}
			throw new SvResourceException(RmServer.ErrNotExistNode + " [ServerID:" + serverID + "]");
		}

		/// <summary>
		/// The group with its servers, as the consoles read it.
		/// </summary>
		public ServerGroupNode ServerGroupNode(int serverGroupID)
		{
			lock (this)
			{
				// The lock keeps the group and its server list consistent while the console copy
				// is made.
				return ToClientWithServers(SvServerGroupNode(serverGroupID));
			}
		}

		public ServerNode ServerNode(int serverID)
		{
			return ToClient(SvServerNode(serverID));
		}

		/// <summary>
		/// The node of the level and ID: the root, a group or a server.
		/// </summary>
		public Node Find(RmTargetNodeLevel level, int id)
		{
			switch (level)
			{
				case RmTargetNodeLevel.Root:
					return Root;
				case RmTargetNodeLevel.ServerGroup:
					return SvServerGroupNode(id);
				case RmTargetNodeLevel.Server:
					return SvServerNode(id);
				default:
					throw new SvResourceException(RmServer.ErrNotExistNodeInLevel + " [" + level + ":" + id + "]");
			}
		}

		/// <summary>
		/// The node of the path (host, host\group or host\group\server: the first name is the
		/// service's host, as the consoles and ssc_perf name it).
		/// </summary>
		public Node Find(string path)
		{
			string[] folders;
			// GetLevel splits the path into folders. folders[0] is the host and is not compared;
			// folders[1] names the group and folders[2] the server, both compared
			// case-insensitively. For host\Web\sv01, sv01 is looked for in group Web, and if
			// nothing matches the lookup throws SvResourceException.
			RmTargetNodeLevel level = Node.GetLevel(path, out folders);
			if (level == RmTargetNodeLevel.Root)
				return Root;
			foreach (Node group in Root.Nodes)
			{
				if (string.Compare(group.Name, folders[1], true) != 0)
					continue;
				if (level == RmTargetNodeLevel.ServerGroup)
					return group;
				foreach (Node server in ((GroupNode)group).Nodes)
				{
					if (string.Compare(server.Name, folders[2], true) == 0)
						return server;
				}
			}
			throw new SvResourceException(RmServer.ErrNotExistNode + " [" + path + "]");
		}

		/// <summary>
		/// The removed server of that name in the group.
		/// </summary>
		public ServerNode FindRemovedServer(string serverName, int groupID)
		{
			lock (_RemovedServers)
			{
				foreach (SvServerNode server in _RemovedServers)
				{
					// Removed servers without a parent never match a group; names compare
					// case-insensitively, and the first match is returned.
					if (server.Parent != null && server.Parent.ID == groupID && string.Compare(server.Name, serverName, true) == 0)
						return server;
				}
			}
			throw new SvResourceException(RmServer.ErrNotExistNode + " [" + serverName + "]");
		}

		public ServerNode FindRemovedServer(int serverID)
		{
			lock (_RemovedServers)
			{
				foreach (SvServerNode server in _RemovedServers)
				{
					if (server.ID == serverID)
						return server;
				}
			}
			throw new SvResourceException(RmServer.ErrNotExistNode + " [ServerID:" + serverID + "]");
		}

		public ServerNode[] RemovedServersForClient
		{
			get
			{
				lock (_RemovedServers)
				{
					List<ServerNode> list = new List<ServerNode>();
					// Each removed server is handed out as a client copy, with its plain account
					// names and passwords cleared.
					foreach (SvServerNode server in _RemovedServers)
						list.Add(ToClient(server));
					return list.ToArray();
				}
			}
		}

		/// <summary>
		/// The virtual machines PVM places on the host.
		/// </summary>
		public SvServerNode[] FindVM(Guid hostIdentifier)
		{
			List<SvServerNode> list = new List<SvServerNode>();
			foreach (SvServerNode server in AllServers)
			{
				// An empty identifier matches nothing, so it always yields an empty array.
				if (hostIdentifier != Guid.Empty && server.VMManagerDetail.VMServerHostIdentifier == hostIdentifier)
					list.Add(server);
			}
			return list.ToArray();
		}

		/// <summary>
		/// The host server of that PVM identifier, or null.
		/// </summary>
		public SvServerNode FindVMServer(Guid hostIdentifier)
		{
			foreach (SvServerNode server in AllServers)
			{
				// As in FindVM, an empty identifier never matches; the first server whose own
				// Identifier equals it is returned.
				if (hostIdentifier != Guid.Empty && server.Identifier == hostIdentifier)
					return server;
			}
			return null;
		}

		/// <summary>
		/// The servers under the node whose connection setting comes from it: for the root,
		/// those with no setting of their own or of their group.
		/// </summary>
		public SvServerNode[] GetServersUsingParentSetting(Node node)
		{
			List<SvServerNode> list = new List<SvServerNode>();
			foreach (SvServerNode server in AllServers)
			{
				// Servers with their own setting are skipped. For the root, the remaining servers
				// count only when their group has no setting of its own either. For a group, they
				// count only when it is their group and it has its own setting. Any other kind of
				// node yields an empty array.
				if ((server.GetConnectionRule & MireZa.Performance.SvServerNode.OwnSetting) != 0)
					continue;
				ServerGroupNode group = (ServerGroupNode)server.Parent;
				bool groupOwn = (group.GetConnectionRule & MireZa.Performance.SvServerNode.OwnSetting) != 0;
				if ((node is RootNode && !groupOwn) || (node is ServerGroupNode && node.ID == group.ID && groupOwn))
					list.Add(server);
			}
			return list.ToArray();
		}

		/// <summary>
		/// PVM paths of the groups and servers against their paths here (reverse: the other way).
		/// </summary>
		public IDictionary GetPvmToPfmPathMapping(bool reverse)
		{
			Hashtable map = new Hashtable();
			foreach (Node g in Root.Nodes)
			{
				SvServerGroupNode group = (SvServerGroupNode)g;
				// Only groups flagged SysPvFlag with a PVM group name are mapped. That name maps
				// to the group path, and the name plus Node.PathSeparator plus the server name
				// maps to the server path; a later entry overwrites an earlier one with the same
				// key.
				if (!group.SysPvFlag || string.IsNullOrEmpty(group.SysPvGroupName))
					continue;
				AddMapping(map, group.SysPvGroupName, group.Path, reverse);
				foreach (Node s in group.Nodes)
					AddMapping(map, group.SysPvGroupName + Node.PathSeparator + s.Name, s.Path, reverse);
			}
			return map;
		}

		private static void AddMapping(Hashtable map, string pvmPath, string pfmPath, bool reverse)
		{
			if (reverse)
				map[pfmPath] = pvmPath;
			else
				map[pvmPath] = pfmPath;
		}

		#endregion

		#region console calls

		/// <summary>
		/// The tree as the consoles read it: plain nodes, accounts only encrypted.
		/// </summary>
		public object GetSetting()
		{
			lock (this)
			{
				// The tree copy and the removed-server list are both built under lock(this), with
				// _RemovedServers locked inside it in the same order that MarkRemoved uses.
				ClientResourceManager setting = new ClientResourceManager();
				setting.Root.ID = Root.ID;
				setting.Root.Name = Root.Name;
				setting.Root.Type = Root.Type;
				setting.Root.ConnectionSettingInformation = ToClient(Root.ConnectionSettingInformation);
				foreach (Node g in Root.Nodes)
					setting.Root.Add(ToClientWithServers((SvServerGroupNode)g));
				setting.RemovedServersSet(RemovedServersForClient);
				return setting;
			}
		}

		private static ConnectionSetting ToClient(ConnectionSetting setting)
		{
			ConnectionSetting ret = (ConnectionSetting)setting.Clone();
			// The plain user name and password are blanked on the object that Clone returns, for
			// both the Windows and the Linux account.
			foreach (AccountSetting account in new AccountSetting[] { ret.WindowsAccount, ret.LinuxAccount })
			{
				account.UserName = "";
				account.Password = "";
			}
			return ret;
		}

		private static ServerGroupNode ToClient(SvServerGroupNode node)
		{
			ServerGroupNode ret = new ServerGroupNode();
			ret.SetSettings(node);
			ret.ID = node.ID;
			ret.ConnectionSettingInformation = ToClient(node.ConnectionSettingInformation);
			return ret;
		}

		private static ServerGroupNode ToClientWithServers(SvServerGroupNode node)
		{
			ServerGroupNode group = ToClient(node);
			foreach (Node s in node.Nodes)
				group.Add(ToClient((SvServerNode)s));
			return group;
		}

		private static ServerNode ToClient(SvServerNode node)
		{
			ServerNode ret = new ServerNode();
			ret.Set(node);
			ret.ID = node.ID;
			ret.ConnectionSettingInformation = ToClient(node.ConnectionSettingInformation);
			return ret;
		}

		/// <summary>
		/// Decodes the accounts a console sent encrypted; an empty encrypted password keeps the
		/// one stored.
		/// </summary>
		private static void DecodeAccounts(ConnectionSetting setting, ConnectionSetting stored)
		{
			// Walks the Windows and Linux accounts in step with the stored ones. A null
			// CryptUserName means the name arrived in plain text, so its crypt form is made from
			// it. When nothing is stored, as for new nodes, a null CryptPassword leaves the plain
			// password as it was sent.
			AccountSetting[] accounts = { setting.WindowsAccount, setting.LinuxAccount };
			AccountSetting[] olds = { stored == null ? null : stored.WindowsAccount, stored == null ? null : stored.LinuxAccount };
			for (int i = 0; i < accounts.Length; i++)
			{
				AccountSetting account = accounts[i];
				if (account.CryptUserName != null)
					account.UserName = Cryptography.DecodeCryptoString(account.CryptUserName);
				else
					account.CryptUserName = Cryptography.EncodeCryptoString(account.UserName ?? "");
				if (account.CryptPassword != null)
					account.Password = Cryptography.DecodeCryptoString(account.CryptPassword);
				else if (olds[i] != null)
					account.Password = olds[i].Password;
			}
		}

		public void ChangeRoot(RootNode node)
		{
			ServiceRegistry.Service.WriteTrace("SvResourceManager.ChangeRoot", true);
			try
			{
				lock (this)
				{
					// Decoding against the current root setting lets a console send no password
					// and keep the stored one.
					DecodeAccounts(node.ConnectionSettingInformation, Root.ConnectionSettingInformation);
					// The root's connection setting is stored under the ConnectionID of the first
					// ServiceSetting row.
					int connectionID = (int)ServiceRegistry.DataBase.ServiceSetting.GetTable().Rows[0]["ConnectionID"];
					RmDBConnectionSettingUtil.UpdateConnectionSettingToDB(ServiceRegistry.DataBase.ConnectionSettingForServiceSetting,
						node.ConnectionSettingInformation, connectionID);
					// Root and the service configuration receive the same object, so a later read
					// through either one sees the change.
					Root.ConnectionSettingInformation = node.ConnectionSettingInformation;
					ServiceRegistry.Service.Config.ConnectionSettingInformation = node.ConnectionSettingInformation;
					// Only servers that inherit from the root get InitProvider; servers using
					// their own setting or their group's setting are left alone.
					foreach (SvServerNode server in GetServersUsingParentSetting(Root))
						server.InitProvider();
				}
				// The task is queued after the lock is released.
				ServiceRegistry.TaskManager.Add(new TFChangeRoot());
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.ChangeRoot", false);
			}
		}

		public void AddServerGroup(ServerGroupNode node, bool fromPvm)
		{
			ServiceRegistry.Service.WriteTrace("SvResourceManager.AddServerGroup", true);
			try
			{
				SvServerGroupNode group;
				lock (this)
				{
					// selfID -1 matches no group, so any existing name, compared
					// case-insensitively, is rejected.
					CheckGroupName(node.Name, -1);
					// Nothing is stored yet, so a null crypt password leaves the password as it
					// was sent.
					DecodeAccounts(node.ConnectionSettingInformation, null);
					group = InsertGroup(node);
					Root.Add(group);
				}
				ServiceRegistry.TaskManager.Add(new TFAddServerGroup(group.ID, fromPvm));
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.AddServerGroup", false);
			}
		}

		public void RemoveServerGroup(int serverGroupID, bool fromPvm)
		{
			ServiceRegistry.Service.WriteTrace("SvResourceManager.RemoveServerGroup", true);
			try
			{
				SvServerGroupNode group;
				lock (this)
				{
					group = SvServerGroupNode(serverGroupID);
					foreach (Node s in group.Nodes)
					{
						// The servers stay under the removed group object with their rows flagged,
						// so their data can still be read until DeleteOldRemovedServer runs; only
						// the group row is deleted.
						MarkRemoved(group.ID, (SvServerNode)s);
					}
					ServiceRegistry.DataBase.ServerGroup.Delete("GroupID = " + group.ID);
					Root.Remove(group);
				}
				ServiceRegistry.TaskManager.Add(new TFRemoveServerGroup(group, fromPvm));
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.RemoveServerGroup", false);
			}
		}

		public void ChangeServerGroup(int serverGroupID, ServerGroupNode node, bool fromPvm)
		{
			SvServerGroupNode group = ChangeServerGroupWithNoTask(serverGroupID, node);
			ServiceRegistry.TaskManager.Add(new TFChangeServerGroup(group, fromPvm));
		}

		public SvServerGroupNode ChangeServerGroupWithNoTask(int serverGroupID, ServerGroupNode node)
		{
			lock (this)
			{
				SvServerGroupNode group = SvServerGroupNode(serverGroupID);
				CheckGroupName(node.Name, serverGroupID);
				// When the caller passes the live node itself, its values are already in place, so
				// decoding and copying are skipped and only the row and the connection setting are
				// written.
				if (!object.ReferenceEquals(group, node))
				{
					DecodeAccounts(node.ConnectionSettingInformation, group.ConnectionSettingInformation);
					group.Set(node);
				}
				UpdateGroup(group);
				// Only servers that inherit this group's own setting get InitProvider.
				foreach (SvServerNode server in GetServersUsingParentSetting(group))
					server.InitProvider();
				return group;
			}
		}

		public void AddServer(int serverGroupID, ServerNode node, bool fromPvm)
		{
			ServiceRegistry.Service.WriteTrace("SvResourceManager.AddServer", true);
			try
			{
				SvServerNode server;
				lock (this)
				{
					SvServerGroupNode group = SvServerGroupNode(serverGroupID);
					CheckServerName(group, node.Name, -1);
					DecodeAccounts(node.ConnectionSettingInformation, null);
					// node.ID is passed through, so a caller can keep an existing ServerID; Init
					// runs once the server is in the group.
					server = InsertServer(group.ID, node, node.ID);
					group.Add(server);
					server.Init();
				}
				ServiceRegistry.TaskManager.Add(new TFAddServer(server, fromPvm));
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.AddServer", false);
			}
		}

		public void MoveServer(int fromServerGroupID, int toServerGroupID, int serverID, bool fromPvm)
		{
			ServiceRegistry.Service.WriteTrace("SvResourceManager.MoveServer", true);
			try
			{
				SvServerGroupNode from, to;
				SvServerNode server;
				lock (this)
				{
					from = SvServerGroupNode(fromServerGroupID);
					to = SvServerGroupNode(toServerGroupID);
					server = (SvServerNode)from.Node(serverID);
					// The name must be free in the target group. The old row is deleted, and the
					// server is inserted into the new group with the same ID, getting a new row
					// and a new connection ID there.
					CheckServerName(to, server.Name, -1);
					ServiceRegistry.DataBase.Server.Delete("GroupID = " + from.ID + " AND ServerID = " + server.ID);
					SvServerNode moved = InsertServer(to.ID, server, server.ID);
					// Only the connection ID is taken from the inserted copy; the tree keeps the
					// same server object and moves it from one group to the other.
					server.ConnectionID = moved.ConnectionID;
					from.Remove(server);
					to.Add(server);
				}
				ServiceRegistry.TaskManager.Add(new TFMoveServer(from, to, server, fromPvm));
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.MoveServer", false);
			}
		}

		public void RemoveServer(int serverGroupID, int serverID, bool fromPvm)
		{
			ServiceRegistry.Service.WriteTrace("SvResourceManager.RemoveServer", true);
			try
			{
				SvServerGroupNode group;
				SvServerNode server;
				lock (this)
				{
					group = SvServerGroupNode(serverGroupID);
					server = (SvServerNode)group.Node(serverID);
					MarkRemoved(group.ID, server);
					group.Remove(server);
					// Parent is set back after Remove so that the removed server still carries its
					// group ID for FindRemovedServer and DeleteOldRemovedServer.
					server.Parent = group;
				}
				ServiceRegistry.TaskManager.Add(new TFRemoveServer(group, server, fromPvm));
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SvResourceManager.RemoveServer", false);
			}
		}

		public void ChangeServer(int serverGroupID, int serverID, ServerNode node, bool fromPvm)
		{
			SvServerNode server = ChangeServerWithNoTask(serverGroupID, serverID, node);
			ServiceRegistry.TaskManager.Add(new TFChangeServer(server, fromPvm, false));
		}

		public SvServerNode ChangeServerWithNoTask(int serverGroupID, int serverID, ServerNode node)
		{
			lock (this)
			{
				SvServerGroupNode group = SvServerGroupNode(serverGroupID);
				SvServerNode server = (SvServerNode)group.Node(serverID);
				CheckServerName(group, node.Name, serverID);
				if (!object.ReferenceEquals(server, node))
				{
					DecodeAccounts(node.ConnectionSettingInformation, server.ConnectionSettingInformation);
					server.Set(node);
				}
				UpdateServer(group.ID, server);
				// InitProvider runs on every change, even when the live node itself was passed in.
				server.InitProvider();
				return server;
			}
		}

		private void CheckGroupName(string name, int selfID)
		{
			foreach (Node group in Root.Nodes)
			{
				// Names compare case-insensitively, so Web and web clash; selfID lets a group keep
				// its own name when it is changed.
				if (group.ID != selfID && string.Compare(group.Name, name, true) == 0)
					throw new SvResourceException(RmServer.ErrExistNode + " [" + name + "]");
			}
		}

		private static void CheckServerName(GroupNode group, string name, int selfID)
		{
			foreach (Node server in group.Nodes)
			{
				if (server.ID != selfID && string.Compare(server.Name, name, true) == 0)
					throw new SvResourceException(RmServer.ErrExistNode + " [" + name + "]");
			}
		}

		public void ReflectPvmResources()
		{
			ServiceRegistry.TaskManager.Add(new TFReflectPvmResources(false));
		}

		public void GetPvmInformation(string uri)
		{
			ServiceRegistry.TaskManager.Add(new TFGetPvmInformation(uri));
		}

		#endregion

		#region PVM reflection

		/// <summary>
		/// Writes what a PVM reflection found: groups added, changed and removed, and the servers
		/// added, changed and removed in each group (servers in adds keep their ServerID when
		/// they move). The groups and servers added join the tree here, so that the collect and
		/// threshold settings saved next find them; the rest of the tree changes in
		/// ReflectPvmGroupsAndServers.
		/// </summary>
		public void SavePvmGroupsAndServers(ReflectRootInfo refRootInfo, List<ReflectServerGroupInfo> refGroupInfos,
			Dictionary<int, ServerNode> adds,
			out List<SvServerGroupNode> dboGroups, out List<SvServerGroupNode> adGroups, out List<SvServerGroupNode> changeGroups,
			out List<SvServerNode> dboServers, out List<SvServerNode> changeServers, out List<RemoveServerData> removeServers,
			MonitorResourceType targetType)
		{
			dboGroups = new List<SvServerGroupNode>();
			adGroups = new List<SvServerGroupNode>();
			changeGroups = new List<SvServerGroupNode>();
			dboServers = new List<SvServerNode>();
			changeServers = new List<SvServerNode>();
			removeServers = new List<RemoveServerData>();
			lock (this)
			{
				// New groups are keyed by name here, and refGroupInfos is matched against these
				// names first, falling back to the group ID.
				Dictionary<string, SvServerGroupNode> added = new Dictionary<string, SvServerGroupNode>();
				foreach (ServerGroupNode node in refRootInfo.AddGroups)
				{
					SvServerGroupNode group = InsertGroup(node);
					dboGroups.Add(group);
					added[group.Name] = group;
					Root.Add(group);
				}
				foreach (ServerGroupNode node in refRootInfo.ChangeGroups)
				{
					SvServerGroupNode group = FindGroup(node.ID);
					// Unknown groups are skipped. The changes go onto a copy that carries the live
					// group's IDs, and only the row is written, so the tree keeps its old values
					// until ReflectPvmGroupsAndServers applies the copy.
					if (group == null)
						continue;
					SvServerGroupNode changed = new SvServerGroupNode();
					changed.Set(node);
					changed.ID = group.ID;
					changed.ConnectionID = group.ConnectionID;
					DataRow row = GroupRow(group.ID);
					SetGroupRow(row, changed);
					ServiceRegistry.DataBase.ServerGroup.Update();
					changeGroups.Add(changed);
				}
				foreach (ReflectServerGroupInfo info in refGroupInfos)
				{
					SvServerGroupNode group;
					if (!added.TryGetValue(info.GroupNode.Name, out group))
						group = FindGroup(info.GroupNode.ID);
					if (group == null)
						continue;
					// Existing groups that receive server changes go into adGroups; new groups are
					// already in dboGroups.
					if (!dboGroups.Contains(group))
						adGroups.Add(group);
					foreach (ServerNode node in info.AddServers)
					{
						int id = 0;
						// The ServerID to keep is the key whose value is this very node object;
						// with no match, 0 is passed and InsertServer assigns the next ID.
						foreach (KeyValuePair<int, ServerNode> pair in adds)
						{
							if (object.ReferenceEquals(pair.Value, node))
								id = pair.Key;
						}
						SvServerNode server = InsertServer(group.ID, node, id);
						group.Add(server);
						dboServers.Add(server);
					}
					foreach (ServerNode node in info.ChangeServers)
					{
						// Changed servers are written from a copy whose Parent is the live group;
						// ReflectPvmGroupsAndServers uses that Parent to find the live server.
						SvServerNode server = new SvServerNode();
						server.Set(node);
						server.ID = node.ID;
						server.Parent = group;
						DataRow row = ServerRow(group.ID, node.ID);
						SetServerRow(row, group.ID, server);
						ServiceRegistry.DataBase.Server.Update();
						changeServers.Add(server);
					}
					foreach (ServerNode node in info.RemoveServers)
					{
						SvServerNode server = null;
						foreach (Node s in group.Nodes)
						{
							if (s.ID == node.ID)
								server = (SvServerNode)s;
						}
						if (server == null)
							continue;
						// A server whose ID is in adds is being moved: its row in this group is
						// deleted outright, and the add keeps its ID in the other group. Any other
						// removal is only flagged.
						if (adds.ContainsKey(server.ID))
							ServiceRegistry.DataBase.Server.Delete("GroupID = " + group.ID + " AND ServerID = " + server.ID);
						else
							MarkRemoved(group.ID, server);
						removeServers.Add(new RemoveServerData(group, server));
					}
				}
				foreach (ServerGroupNode node in refRootInfo.RemoveGroups)
				{
					SvServerGroupNode group = FindGroup(node.ID);
					if (group == null)
						continue;
					// Servers of a removed group are flagged and listed for removal, and the group
					// row is deleted. The group leaves the tree in ReflectPvmGroupsAndServers once
					// it has no servers and no row.
					foreach (Node s in group.Nodes)
					{
						MarkRemoved(group.ID, (SvServerNode)s);
						removeServers.Add(new RemoveServerData(group, (SvServerNode)s));
					}
					ServiceRegistry.DataBase.ServerGroup.Delete("GroupID = " + group.ID);
				}
			}
		}

		/// <summary>
		/// Puts what SavePvmGroupsAndServers wrote into the tree and hands each change to the
		/// task manager (no console notice per node; the reflection tells them once).
		/// </summary>
		public void ReflectPvmGroupsAndServers(List<SvServerGroupNode> dboGroups, List<SvServerGroupNode> adGroups,
			List<SvServerGroupNode> changeGroups, List<SvServerNode> dboServers, List<SvServerNode> changeServers,
			List<RemoveServerData> removeServers)
		{
			List<TaskFactory> tasks = new List<TaskFactory>();
			lock (this)
			{
				// Removals come first so that empty groups can be dropped at the end; each server
				// is taken out of its group and pointed back at it.
				foreach (RemoveServerData data in removeServers)
				{
					data.Group.Remove(data.Server);
					data.Server.Parent = data.Group;
					tasks.Add(new TFRemoveServer(data.Group, data.Server, true));
				}
				foreach (SvServerGroupNode group in dboGroups)
				{
					tasks.Add(new TFAddServerGroup(group.ID, true));
				}
				foreach (SvServerGroupNode changed in changeGroups)
				{
					// The live group takes on the values of the copy written earlier; a group that
					// vanished in the meantime is skipped.
					SvServerGroupNode group = FindGroup(changed.ID);
					if (group == null)
						continue;
					group.Set(changed);
					tasks.Add(new TFChangeServerGroup(group, true));
				}
				foreach (SvServerNode server in dboServers)
				{
					// Added servers already joined their groups in SavePvmGroupsAndServers; only
					// Init runs here.
					server.Init();
					tasks.Add(new TFAddServer(server, true));
				}
				foreach (SvServerNode changed in changeServers)
				{
					SvServerGroupNode group = (SvServerGroupNode)changed.Parent;
					// The live server is found through the copy's Parent, which is the live group.
					SvServerNode server = (SvServerNode)group.Node(changed.ID);
					server.Set(changed);
					server.InitProvider();
					tasks.Add(new TFChangeServer(server, true, false));
				}
				foreach (Node g in Root.Nodes)
				{
					// A group is dropped only when it has no servers and no row, the state a
					// removed group reaches once its servers were taken out above.
					if (((GroupNode)g).Count == 0 && ServiceRegistry.DataBase.ServerGroup.GetTable().Select("GroupID = " + g.ID).Length == 0)
						Root.Remove(g);
				}
			}
			// The tasks are queued outside the lock, each with fromPvm set to true, followed by
			// one TFReflectPVMServerGroup for the whole reflection.
			foreach (TaskFactory task in tasks)
				ServiceRegistry.TaskManager.Add(task);
			ServiceRegistry.TaskManager.Add(new TFReflectPVMServerGroup());
		}

		#endregion

		#region status

		public void SvSetAccessError(SvServerNode node)
		{
			// Counts the failure, stamps it in UTC, and lets the node work out its access status
			// from all of its counters.
			node.AccessErrors++;
			node.AccessErrorTime = DateTime.UtcNow;
			node.ChangeAccessStatus();
		}

		public void SvSetAccessRecover(SvServerNode node)
		{
			// Recovery clears the Windows SSH and WMI counters as well as the general one.
			node.AccessErrors = 0;
			node.WindowsSSHAccessErrors = 0;
			node.WindowsWMIAccessErrors = 0;
			node.ChangeAccessStatus();
		}

		public void SvInitAccessErrors(SvServerNode node)
		{
			// Resets the count without recomputing the status, unlike SvSetAccessRecover.
			node.AccessErrors = 0;
		}

		public void SvSetWindowsSSHAccessError(SvServerNode node)
		{
			node.WindowsSSHAccessErrors++;
			node.WindowsSSHAccessErrorTime = DateTime.UtcNow;
			node.ChangeAccessStatus();
		}

		public void SvSetWindowsSSHAccessRecover(SvServerNode node)
		{
			node.WindowsSSHAccessErrors = 0;
			node.ChangeAccessStatus();
		}

		public void SvInitWindowsSSHAccessErrors(SvServerNode node)
		{
			node.WindowsSSHAccessErrors = 0;
		}

		public void SvSetWMIAccessError(SvServerNode node)
		{
			node.WindowsWMIAccessErrors++;
			node.WindowsWMIAccessErrorTime = DateTime.UtcNow;
			node.ChangeAccessStatus();
		}

		public void SvSetWMIAccessRecover(SvServerNode node)
		{
			node.WindowsWMIAccessErrors = 0;
			node.ChangeAccessStatus();
		}

		public void SvInitWindowsWMIAccessErrors(SvServerNode node)
		{
			node.WindowsWMIAccessErrors = 0;
		}

		public void SvSetHostAccessError(SvServerNode node, EsxAccessProvider provider)
		{
			// The failure is counted on the host's provider, and the server is flagged only once
			// that count reaches AllowGatheringErrorNum: with a value of 3, on the third failure.
			provider.AccessErrors++;
			provider.AccessErrorTime = DateTime.UtcNow;
			if (provider.IsAccessError())
				SetHostAccessError(node);
		}

		public void SetHostAccessError(SvServerNode node)
		{
			node.IsHostTypeError = true;
			node.ChangeAccessStatus();
		}

		public void SvSetHostAccessRecover(SvServerNode node)
		{
			node.IsHostTypeError = false;
			node.ChangeAccessStatus();
		}

		/// <summary>
		/// PVM does not answer: every server gathered through it is in error.
		/// </summary>
		public void SetPvmAccessError()
		{
			foreach (SvServerNode server in AllServers)
			{
				// Only servers that have PVM-based instances are flagged, and each only once, so
				// repeated failures do not recompute its status every time.
				if (server.PvmTypeInstanceCount > 0 && !server.IsPvmTypeError)
				{
					server.IsPvmTypeError = true;
					server.ChangeAccessStatus();
				}
			}
		}

		public void SvSetPvmAccessRecover()
		{
			// The PVM side is reset first, then every flagged server is cleared.
			PvmResource.GetPvmResources().InitPvmAccessError();
			foreach (SvServerNode server in AllServers)
			{
				if (server.IsPvmTypeError)
				{
					server.IsPvmTypeError = false;
					server.ChangeAccessStatus();
				}
			}
		}

		public void RefreshAllStatus()
		{
			foreach (SvServerNode server in AllServers)
				server.ChangeAccessStatus();
		}

		public void SetServerThresholdStatus(SvServerNode node, ErrorLevel level, bool on)
		{
			RmThresholdStatus old = node.ThreStatus;
			// Counts never drop below zero, and an error outranks a warning: with 1 error and 2
			// warnings the status is Error, and once the error clears it becomes Warning. A notice
			// is queued only when the status actually changes.
			if (level == ErrorLevel.Error)
				node.ThresholdErrors = Math.Max(0, node.ThresholdErrors + (on ? 1 : -1));
			else
				node.ThresholdWarnings = Math.Max(0, node.ThresholdWarnings + (on ? 1 : -1));
			node.ThreStatus = node.ThresholdErrors > 0 ? RmThresholdStatus.Error
				: node.ThresholdWarnings > 0 ? RmThresholdStatus.Warning : RmThresholdStatus.Normal;
			if (node.ThreStatus != old)
				ServiceRegistry.TaskManager.Add(new TFThresholdStatusChange(node.ID, RmTargetNodeLevel.Server));
		}

		public void SetServerGroupThresholdStatus(SvServerGroupNode node, ErrorLevel level, bool on)
		{
			RmThresholdStatus old = node.ThreStatus;
			// The counters are adjusted the same way as for a server; a notice is queued only when
			// ThreStatus differs from the value read beforehand.
			if (level == ErrorLevel.Error)
				node.ThresholdErrors = Math.Max(0, node.ThresholdErrors + (on ? 1 : -1));
			else
				node.ThresholdWarnings = Math.Max(0, node.ThresholdWarnings + (on ? 1 : -1));
			if (node.ThreStatus != old)
				ServiceRegistry.TaskManager.Add(new TFThresholdStatusChange(node.ID, RmTargetNodeLevel.ServerGroup));
		}

		/// <summary>
		/// The service stops gathering: what each server was gathering is kept to gather again.
		/// </summary>
		public void AddRegatherInfo()
		{
			// With no gathering instance manager there is nothing to keep; instances without a
			// server are skipped.
			if (ServiceRegistry.GatheringInstanceManager == null)
				return;
			foreach (PerformanceDataGatheringInstance instance in ServiceRegistry.GatheringInstanceManager.AllInstance())
			{
				SvServerNode server = instance.Server;
				if (server != null)
					server.AddRegatherInfo(instance.PfmInf, instance.PfmEntity, instance.GatheringTimeSpan);
			}
		}

		/// <summary>
		/// Drops the servers removed before the time, with their rows and data.
		/// </summary>
		public void DeleteOldRemovedServer(DateTime updated)
		{
			List<SvServerNode> olds = new List<SvServerNode>();
			lock (_RemovedServers)
			{
				// Picks the servers removed before the given time and takes them off the list
				// under its lock; the database work then runs without holding it.
				foreach (SvServerNode server in _RemovedServers)
				{
					if (server.DeleteTime < updated)
						olds.Add(server);
				}
				foreach (SvServerNode server in olds)
					_RemovedServers.Remove(server);
			}
			if (olds.Count == 0)
				return;
			foreach (SvServerNode server in olds)
			{
				string where = "GroupID = " + server.Parent.ID + " AND ServerID = " + server.ID;
				// DeleteFlag = 1 in the filter leaves a live row with the same group and server ID
				// untouched, while the performance data for that pair is deleted regardless.
				ServiceRegistry.DataBase.Server.Delete(where + " AND DeleteFlag = 1");
				ServiceRegistry.DataBase.PfmData.Delete(where);
			}
			// The task is queued only when at least one server was dropped.
			ServiceRegistry.TaskManager.Add(new TFDeleteOldRemovedServer());
		}

		public void End()
		{
			// Stops the reflecter and the deleter, then ends each server, and finally ends the PVM
			// resource.
			if (PVMResourcesReflecter != null)
				PVMResourcesReflecter.End();
			if (_RemovedServerDataDeleter != null)
				_RemovedServerDataDeleter.End();
			foreach (SvServerNode server in AllServers)
				server.End();
			PvmResource.End();
		}

		#endregion
	}
}
