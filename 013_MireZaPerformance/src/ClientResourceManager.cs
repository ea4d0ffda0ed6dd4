using System;
using System.Collections;
using System.Runtime.Remoting;

namespace MireZa.Performance
{
	/// <summary>
	///	ResourceManager class for Rm Client System.
	///	<para>&nbsp;</para>
	///	<para>
	///		This class has the head mode of the tree structure which handles data of
	///		the Performance resource.
	///	</para>
	///	<para>
	///		The instance of this class can be acquired by ManagementServerManager.<BR/>
	///		When getting the instance of this class from ManagementServerManager,
	///		acquire the instance from the member to which clientResourceManager of ManagementServerManager is set.<BR/>
	///		Generate new the instance of this class when acquiring the instance from
	///		the member of ClientResourceManager.
	///	</para>
	///	<para>
	///		The edition of this class described below can be done by using the function of this class.<BR/>
	///		(The addition and deletion of the module host, setting of the threshold, notice setting, and other edition) <BR/>
	///		When executing the edition, an error occurs when there is no communication with the server again.
	///	</para> 
	///	<para>
	///		In the edition of the instance of the node, the value mentioned in the remarks column in a document comment
	///		must not be changed.
	///	</para> 
	///	<para>
	///		In this class, the node of the fixed tree structure below is handled.
	///		<list type="number">
	///			<item>
	///				<description>1. The root node</description>
	///			</item>
	///			<item>
	///				<description>2. Server group node</description>
	///			</item>
	///			<item>
	///				<description>3. Server node</description>
	///			</item>
	///		</list>
	///	</para> 
	/// </summary>
	/// <example>
	///	<code>
	///	//Get the instance of the ManagementServerManager.
	///	ManagementServerManager manager = ManagementServerManager.GetInstance("Management Server Name");
	///	//Get the instance of the Resource Manager.
	///	ClientResourceManager resource = manager.ClientResourceManager;
	///	</code>
	///	<code>
	///		foreach(Node servergroup in resource.Root.Nodes)
	///		{
	///			foreach(Node server in servergroup.Nodes)
	///			{
	///			}
	///		}
	///	</code>
	/// </example>
	[Serializable]
	public class ClientResourceManager
	{
		/// <summary>
		/// The removed-server list is read and replaced under lock(this) everywhere except in
		/// RemovedServersSet itself. Callers of that method must hold the lock.
		/// </summary>
		private ArrayList _RemovedServers;

		/// <summary>
		///	The root node of the resource tree.
		/// </summary>
		public RootNode Root;

		/// <summary>
		///	ManagementServerManager.
		/// </summary>
		[NonSerialized]
		public ManagementServerManager ManagementServerManager;

		/// <summary>
		///	A constructor. ResourceManager with the specified management server is created.
		/// </summary>
		/// <param name="manager">Management server instance.</param>
		public ClientResourceManager(
			ManagementServerManager manager)
		{
			// This field is NonSerialized and comes back null after deserialization; every server
			// call dereferences it.
			this.ManagementServerManager = manager;
			Root = new RootNode();
			_RemovedServers = new ArrayList();
		}

		/// <summary>
		///	A constructor. An instance with empty ManagementServerManager is created.
		/// </summary>
		public ClientResourceManager()
			: this(null as ManagementServerManager)
		{
		}


		/// <summary>
		///	Initialization of this instance.
		///	Get instance from server and set in own field.
		/// </summary>
		internal void Init()
		{
			try
			{
				// Replaces the local tree and removed list with the server's copy. On failure,
				// ErrorConnect is told first and the exception is then rethrown unchanged.
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				Set((ClientResourceManager)remoteObj.GetSetting());
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	Command for forcing to reflect agents of PVM hosts information.
		///	This method requires the RM Administrator rights.
		/// </summary>
		public void ReflectPvmResources()
		{
			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.ReflectPvmResources();
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		public void GetPvmInformation()
		{
			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.GetPvmInformation(ClientRegistry.Client.Uri);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	A method to get a node of tree in the specified node level and ID.
		/// </summary>
		/// <returns>The node specified by the argument per the ResourceManager.</returns>
		/// <param name="targetNodeLevel">The target node level to get the node under the RM.</param>
		/// <param name="id">The intended ID to get the node under the RM.</param>
		/// <exception cref="ClientResourceException">
		///	When the node in the specified designation level and ID doesn't exist in the ResourceManager.
		/// </exception>
		public Node Find(
			RmTargetNodeLevel targetNodeLevel,
			int id)
		{
			switch (targetNodeLevel)
			{
				case RmTargetNodeLevel.Root:
					return Root;

				case RmTargetNodeLevel.ServerGroup:
					try
					{
						return Root.Node(id);
					}
					catch
					{
						throw new ClientResourceException(String.Format(RmClient.ErrNotExistNodeInLevel, RmClient.ServerGroup));
					}

				case RmTargetNodeLevel.Server:
					foreach (ServerGroupNode serverEnum in Root.Nodes)
					{
						try
						{
							// Each group's Node(id) throws when the ID is absent, so the exception
							// is swallowed and the next group is tried. Only after every group
							// misses is the not-found error thrown.
							return serverEnum.Node(id);
						}
						catch
						{
						}
					}
					throw new ClientResourceException(String.Format(RmClient.ErrNotExistNodeInLevel, RmClient.Server));

			}

			// Reached only for a level not handled above.
			return null;
		}

		/// <summary>
		///	The node path acquisition method
		/// </summary>
		/// <param name="node">The node for acquiring the path.</param>
		/// <returns>The node path of the argument per the ResourceManager.</returns>
		public string GetPath(Node node)
		{
			if (node is RootNode)
			{
				return this.ManagementServerManager.Server;
			}
			else if (node is ServerGroupNode)
			{
				return this.ManagementServerManager.Server + "\\" + node.Name;
			}
			else if (node is ServerNode)
			{
				return this.ManagementServerManager.Server + "\\" + node.Parent.Name + "\\" + node.Name;
			}
			return null;
		}

		/// <summary>
		///	The method to get the node of the specified path.
		/// </summary>
		/// <returns>The node specified by the argument per the ResourceManager.</returns>
		/// <param name="path">
		///	The target path to get the node under the RM.<BR/>
		///	The path has to start with "/" and be connected with the ancestor node name of the node and
		///	the node name with "/".<BR/>
		///	The node name is cased-sensitive.<BR/>
		///	The tail of the string can be "/" (no effects).
		/// </param>
		/// <exception cref="SvResourceException">
		///	The node in the specified path doesn't exist as node in the ResourceManager.
		/// </exception>
		/// <exception cref="ArgumentException">
		///	When the node name in the path doesn't satisfy the limitation rule of the node.
		/// </exception>
		public Node Find(
			string path)
		{
			lock (this)
			{

				if (path == null || path == "")
				{
					throw new ArgumentException(RmClient.ErrIllegalNodeName);
				}

				string[] arr;
				// arr holds the split path segments: arr[1] is the group name and arr[2] is the
				// server name, matching the levels GetLevel returns.
				RmTargetNodeLevel level = Node.GetLevel(path, out arr);

				switch (level)
				{
					case RmTargetNodeLevel.Root:
						return Root;

					case RmTargetNodeLevel.ServerGroup:
						try
						{
							return Root.Node(arr[1]);
						}
						catch
						{
							throw new SvResourceException(
								String.Format(RmClient.ErrNotExistNodeInLevel, RmClient.ServerGroup));
						}

					case RmTargetNodeLevel.Server:
						ServerGroupNode group = null;
						try
						{
							group = (ServerGroupNode)Root.Node(arr[1]);
						}
						catch
						{
							throw new SvResourceException(
								String.Format(RmClient.ErrNotExistNodeInLevel, RmClient.ServerGroup));
						}

						// Reached when Node returns null instead of throwing; both outcomes are
						// reported as a missing group.
						if (group == null)
						{
							throw new SvResourceException(
								String.Format(RmClient.ErrNotExistNodeInLevel, RmClient.ServerGroup));
						}
						try
						{
							return group.Node(arr[2]);
						}
						catch
						{
							throw new SvResourceException(
								String.Format(RmClient.ErrNotExistNodeInLevel, RmClient.Server));
						}
				}
				return null;
			}
		}

		/// <summary>
		///	A method to get the RemovedServerList with the ID of the ServerNode.
		/// </summary>
		/// <returns>The ServerNode specified by the ID of the ServerNode in this instance.</returns>
		/// <param name="id">The intended ID to get the ServerNode from the list.</param>
		/// <exception cref="ClientResourceException">
		///	When the ServerNode in the specified ID doesn't exist in the ResourceManager.
		/// </exception>
		public ServerNode FindRemovedServer(
			int id)
		{
			lock (this)
			{
				foreach (ServerNode serverEnum in this._RemovedServers)
				{
					if (serverEnum.ID == id)
					{
						return serverEnum;
					}
				}
			}
			// The throw is outside the lock; a match returns from inside the lock.
			throw new ClientResourceException(RmClient.ErrNotExistNode);
		}

		/// <summary>
		///	The acquisition method of all existing ServerNode array.
		/// </summary>
		/// <returns>A ServerNode array that exists in the ResourceManager.</returns>
		public ServerNode[] AllServers
		{
			get
			{
				lock (this)
				{
					ArrayList listNode = new ArrayList();
					foreach (ServerGroupNode sg in Root.Nodes)
					{
						foreach (ServerNode s in sg.Nodes)
						{
							listNode.Add(s);
						}
					}
					ServerNode[] arr = new ServerNode[listNode.Count];
					for (int i = 0; i < listNode.Count; i++)
					{
						arr[i] = (ServerNode)listNode[i];
					}
					return arr;
				}
			}
		}

		/// <summary>
		///	A method to get the RemovedServerList.
		/// </summary>
		/// <returns>A ServerNode array that is included in the RemovedServerList in this instance.</returns>
		public ServerNode[] RemovedServers
		{
			get
			{
				lock (this)
				{
					ServerNode[] arr = new ServerNode[this._RemovedServers.Count];
					for (int i = 0; i < this._RemovedServers.Count; i++)
					{
						arr[i] = (ServerNode)this._RemovedServers[i];
					}
					return arr;
				}
			}
		}


		/// <summary>
		///	Name checking method on the Server Group node level.
		/// </summary>
		/// <param name="nodeLevel">The level of node acting as a check.</param>
		/// <param name="name">The target node name.</param>
		/// <param name="msg">The name of host object (character string name) used for the generation of the message.</param>
		/// <remarks>
		///	The specified character string is at most 256 bytes.
		///	If a node level is a "ServerGroup", the node names are not allowed to be duplicated (case-insensitive).
		/// </remarks>
		/// <exception cref="ClientResourceException">
		///	A node name is duplicated.
		/// </exception>
		public void GroupNodeNameCheck(
			RmTargetNodeLevel nodeLevel,
			string name,
			string msg)
		{
			// Length and null checks run before the level test, so they apply even when nodeLevel
			// is not ServerGroup.
			RmString.Check(name, msg, 256, true);

			lock (this)
			{

				if (nodeLevel != RmTargetNodeLevel.ServerGroup)
				{
					return;
				}

				foreach (ServerGroupNode serverGroupEnum in Root.Nodes)
				{
					if (String.Compare(serverGroupEnum.Name, name, true) == 0)
					{
						throw new ClientResourceException(String.Format(RmClient.ErrExistNode, msg));
					}
				}
			}
		}

		/// <summary>
		///	Name checking method on Server node level.
		/// </summary>
		/// <param name="nodeLevel">The level of node acting as a check.</param>
		/// <param name="gnodeName">The name of parent node (Server Group level) of the target node.</param>
		/// <param name="name">The target node name.</param>
		/// <param name="msg">The name of host object (character string name) used for the generation of the message.</param>
		/// <remarks>
		///	The specified character string length is 256 bytes max.
		///	If the node level is specified as "Server", the names of the servers in the same group are not allowed
		///	to be duplicated (case-insensitive).
		///	There is no same node check between different groups.
		/// </remarks>
		/// <exception cref="ClientResourceException">
		///	A node name is duplicated.
		/// </exception>
		public void ServerNodeNameCheck(
			RmTargetNodeLevel nodeLevel,
			string gnodeName,
			string name,
			string msg)
		{
			RmString.Check(name, msg, 256, true);

			lock (this)
			{

				if (nodeLevel != RmTargetNodeLevel.Server)
				{
					return;
				}

				foreach (ServerGroupNode serverGroupEnum in Root.Nodes)
				{
					// The group is matched by exact, case-sensitive name, while server names
					// inside it are compared case-insensitively. If no group matches, no check is
					// made.
					if (serverGroupEnum.Name == gnodeName)
					{
						foreach (ServerNode serverEnum in serverGroupEnum.Nodes)
						{
							if (String.Compare(serverEnum.Name, name, true) == 0)
							{
								throw new ClientResourceException(String.Format(RmClient.ErrExistNode, msg));
							}
						}
					}
				}
			}
		}


		/// <summary>
		///	Server group name (character string name) checking method for the PVM host management.
		/// </summary>
		/// <param name="check">The node of checking target.</param>
		/// <remarks>
		///	The check is skipped when "SysPvFlag" of the checking target is false.
		///	The names aren't allowed to be the same (case-insensitive).
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///	The PVM host that uses "SysPvGroupName" as a character string is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		///	"SysPvGroupName" specified as an argument exceeds 768 bytes.
		/// </exception>
		/// <exception cref="ClientResourceException">
		///	"SysPvGroupName" is the same name.
		/// </exception>
		public void CheckSysPvGroupName(ServerGroupNode check)
		{

			// No length or duplicate check is made when SysPvFlag is off, whatever SysPvGroupName
			// holds.
			if (check.SysPvFlag == false)
			{
				return;
			}
			RmString.Check(check.SysPvGroupName, RmClient.SysPvServerGroupName, 768, true);

			foreach (ServerGroupNode s in Root.Nodes)
			{
				// Both a reference and an ID comparison are used, so the group being changed is
				// skipped even when a separate copy with the same ID is passed in.
				if (s != check && s.ID != check.ID)
				{
					if (s.SysPvFlag == true)
					{
						// Slash direction and leading or trailing backslashes are ignored before
						// the case-insensitive compare, so "/a/b/" and "a\b" count as the same
						// name.
						string n = s.SysPvGroupName.Replace('/', '\\').Trim('\\');
						string check_str = check.SysPvGroupName.Replace('/', '\\').Trim('\\');
						if (String.Compare(n, check_str, true) == 0)
						{
							throw new ClientResourceException(String.Format(RmClient.ErrExistPvmGroup, s.Name));
						}
					}
				}
			}
		}

		/// <summary>
		///	The method to change the "RootNode" class.
		/// </summary>
		/// <param name="rNode">The new "RootNode" class.</param>
		/// <remarks>
		///	When the value of the new RootNode isn't changed, this method does the processing nothing and ends.<BR/>
		///	The value to change per the root node is only "Name".<BR/>
		///	When reflecting the change, it is necessary to execute the "ChangeRoot" method on "ServerResourceManager"
		///	of the server after the edition.
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///	"Name" of the "RootNode" in the specified argument is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		///	"Name" of the "RootNode" in the specified arguments is over the limited value.
		/// </exception>
		public void ChangeRoot(RootNode rNode)
		{
			// An unchanged name returns before any validation or server call.
			if (Root.Name == rNode.Name)
			{
				return;
			}

			RmString.Check(rNode.Name, RmClient.Root, 256, true);

			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.ChangeRoot(rNode);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	The method to add the new Server Group node based on the "ServerGroupNode" class of argument.
		/// </summary>
		/// <param name="gNode">The new Server Group Node to add.</param>
		/// <remarks>
		///	The 3 parameters of the node are ignored and do not need to be set whether the node is recorded anyway.<BR/>
		///	(The settings of the HOST node are null/The parent of the group node is null/The type of the node has to be "Group")
		/// <para>
		///	The parameter of "ConnectionSettingsInformation" will be ignored when the rule of connection is not
		///	"Setting of the node itself".
		///	The value can be null.
		/// </para>
		/// </remarks>
		/// <exception cref="ClientResourceException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The value of "Name" in the the new "ServerGroupNode" is the same as the
		///				one of other group nodes under the RootNode.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The "SysPvGroupName" of the "ServerGroupNode" with "SysPvFlag" as true is the same as
		///				the one of another "ServerGroupNode".
		///				(Including when "SysPvGroupName" differs only by leading or trailing "\\")
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		/// <exception cref="ArgumentException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The length of value of "Name" in the new "ServerGroupNode" exceeds the
		///				specification limitation value (256 bytes).
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The length of value of "Memo" in the new "ServerGroupNode" exceeds the specification
		///				limitation value (256 bytes).
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The length of value of "SysPvGroupName" in the new "ServerGroupNode" exceeds the specification
		///				limitation value (768 bytes).
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		public void AddServerGroup(ServerGroupNode gNode)
		{
			RmString.Check(gNode.Memo, RmClient.Memo, 256, false);
			GroupNodeNameCheck(RmTargetNodeLevel.ServerGroup, gNode.Name, RmClient.ServerGroupName);
			CheckSysPvGroupName(gNode);

			// Accounts are encoded only under SelfSetting; with other rules
			// ConnectionSettingInformation is passed on without being encoded.
			if ((gNode.GetConnectionRule & ConnectionRule.SelfSetting) == ConnectionRule.SelfSetting)
			{
				EncodeAccountSettingInfo(gNode.ConnectionSettingInformation.LinuxAccount);
				EncodeAccountSettingInfo(gNode.ConnectionSettingInformation.WindowsAccount);
			}

			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.AddServerGroup(gNode, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	The methods to remove the Server Group Node with specifying the ID value.
		/// </summary>
		/// <param name="severGroupID">ID of the Server Group Node to remove.</param>
		/// <exception cref="ClientResourceException">
		///	The Server Group node with specified ID value doesn't exist.
		/// </exception>
		public void RemoveServerGroup(
			int severGroupID)
		{
			// Called only to throw ClientResourceException when the ID is unknown; the result is
			// unused.
			Find(RmTargetNodeLevel.ServerGroup, severGroupID);

			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.RemoveServerGroup(severGroupID, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	The method to change the values of "ServerGroupNode" class that is specified with the Server Group node id.
		/// </summary>
		/// <param name="severGroupID">The ID value of the Server Group node for change.</param>
		/// <param name="gNode">The values for changing the properties of the Server Group node.</param>
		/// <remarks>
		///	When all of the values in the new node (except ID) are identical to the values in the exist instance,
		///	the processing will be canceled.<BR/>
		///	Please note that the parameter of "ConnectionSettingInformation" will be ignored when the rule of connection is
		///	neither "Setting of the node itself" nor "Setting of child nodes".
		/// </remarks>
		/// <exception cref="ClientResourceException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The Server Group node isn't in this ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The value of "Name" in the new instance "ServerGroupNode" is the same as the name
		///				of other group nodes under the RootNode.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The changed "SysPvGroupName" of the new instance "ServerGroupNode" with "SysPvFlag" as true
		///				is the same as the one of another Server Group node.<BR/>
		///				Please note that this method treats names differing only by leading or trailing "\\"
		///				as the same.
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		/// <exception cref="ArgumentException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The value of "Name" in the new instance "ServerGroupNode" is longer than limitation value
		///				(256 bytes).
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				Value of "SysPvGroupName" which is changed exceeds the limitation (768 bytes).
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		public void ChangeServerGroup(int severGroupID, ServerGroupNode gNode)
		{
			ServerGroupNode newGroupNode = (ServerGroupNode)(Find(RmTargetNodeLevel.ServerGroup, severGroupID));

			// Check returning true means nothing differs, so no request is sent to the server.
			if (newGroupNode.Check(gNode))
			{
				return;
			}

			// The duplicate-name check is skipped when only the case of the name changes.
			// Otherwise the group's own name would match itself in GroupNodeNameCheck.
			if (String.Compare(newGroupNode.Name, gNode.Name, true) != 0)
			{
				GroupNodeNameCheck(RmTargetNodeLevel.ServerGroup, gNode.Name, RmClient.ServerGroupName);
			}

			// SysPv is re-checked only when the name text differs, ignoring case; turning
			// SysPvFlag on without changing the name skips the check.
			if (String.Compare(newGroupNode.SysPvGroupName, gNode.SysPvGroupName, true) != 0)
			{
				CheckSysPvGroupName(gNode);
			}

			// Group changes encode accounts for both SelfSetting and ChildNodeSetting.
			// AddServerGroup encodes only for SelfSetting.
			if ((gNode.GetConnectionRule & ConnectionRule.SelfSetting) == ConnectionRule.SelfSetting ||
				(gNode.GetConnectionRule & ConnectionRule.ChildNodeSetting) == ConnectionRule.ChildNodeSetting)
			{
				EncodeAccountSettingInfo(gNode.ConnectionSettingInformation.LinuxAccount);
				EncodeAccountSettingInfo(gNode.ConnectionSettingInformation.WindowsAccount);
			}

			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.ChangeServerGroup(severGroupID, gNode, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		private void EncodeAccountSettingInfo(AccountSetting account)
		{
			RmString.Check(account.UserName, RmClient.UserName, 256, false);
			// A null Password is tolerated here: the ArgumentNullException is swallowed and
			// CryptPassword is set to null below, so an account with no password passes. UserName
			// and IdentityFile get no such allowance.
			try
			{
				RmString.Check(account.Password, RmClient.Password, 256, false);
			}
			catch (ArgumentNullException)
			{
			}
			RmString.Check(account.IdentityFile, RmClient.KeyFile, 256, false);

			// Only the encrypted forms are sent to the server; the plain UserName and Password are
			// cleared to "" afterwards, so callers must not reuse the node expecting the plain
			// values to still be set.
			account.CryptUserName = Cryptography.EncodeCryptoString(account.UserName);
			if (account.Password != null)
			{
				account.CryptPassword = Cryptography.EncodeCryptoString(account.Password);
			}
			else
			{
				account.CryptPassword = null;
			}
			// Clearing happens only after both encodings succeed. If a check above throws, the
			// account keeps its plain values and no Crypt field has been changed for it.
			account.UserName = "";
			account.Password = "";
		}

		/// <summary>
		///	The method to add the new Server Node.
		/// </summary>
		/// <param name="severGroupID">The ID of the Server Group which the new Server Node belongs to.</param>
		/// <param name="sNode">The new Server Node to add.</param>
		/// <remarks>
		///	A unique ID that is allocated to the Server Group (above 1) and measuring node by the ResourceManager is
		///	set to the ID of the new node in the block argument (the value that was set in
		///	the ID is ignored when the server node is added).
		///	The added Server Node is the state including Host Parameter and all of the value of the threshold.
		/// </remarks>
		/// <exception cref="ClientResourceException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				Server Group Node specified by the "severGroupID" isn't in the ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				In the Server Group Node specified by the "severGroupID" is the same name with other Server Node.
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		/// <exception cref="ArgumentException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				Length of the "Name" in new Server Node exceeds the limitation (256 bytes).
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		public void AddServer(
			int severGroupID,
			ServerNode sNode)
		{
			RmString.Check(sNode.Memo, RmClient.Memo, 256, false);
			RmString.Check(sNode.IPAddress, RmClient.IPAddress, 64, false);

			ServerGroupNode group = (ServerGroupNode)(Find(RmTargetNodeLevel.ServerGroup, severGroupID));
			ServerNodeNameCheck(RmTargetNodeLevel.Server, group.Name, sNode.Name, RmClient.ServerName);

			if ((sNode.GetConnectionRule & ConnectionRule.SelfSetting) == ConnectionRule.SelfSetting)
			{
				// Unix-like OS types use only the Linux account. Windows and Other encode both
				// accounts. Any other OSType value falls through, and no account is encoded.
				switch (sNode.OSType)
				{
					case (OSType.Linux):
					case (OSType.Solaris):
					case (OSType.AIX):
						EncodeAccountSettingInfo(sNode.ConnectionSettingInformation.LinuxAccount);
						break;
					case (OSType.Other):
					case (OSType.Windows):
						EncodeAccountSettingInfo(sNode.ConnectionSettingInformation.WindowsAccount);
						EncodeAccountSettingInfo(sNode.ConnectionSettingInformation.LinuxAccount);
						break;
				}
			}
			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.AddServer(severGroupID, sNode, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	The method to move the Server Node between the Server Groups.
		/// </summary>
		/// <param name="fromSeverGroupID">The source Server Group ID.</param>
		/// <param name="toSeverGroupID">The destination Server Group ID.</param>
		/// <param name="serverID">The ID of Server Node which Server Node to be moved.</param>
		/// <exception cref="ClientResourceException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The source Server Group Node (specified by "fromSeverGroupID") isn't in
		///				the ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The destination Server Group Node (specified by "toSeverGroupID") isn't in
		///				the ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The Server Node (specified by "serverID") isn't in the ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				A Server Node with same name exists in the destination Server Group.
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		public void MoveServer(
			int fromSeverGroupID,
			int toSeverGroupID,
			int serverID)
		{
			Find(RmTargetNodeLevel.ServerGroup, fromSeverGroupID);
			Node group = Find(RmTargetNodeLevel.ServerGroup, toSeverGroupID);
			Node server = Find(RmTargetNodeLevel.Server, serverID);
			// The moved server's current name is checked against the target group. Moving a server
			// within its own group therefore fails as a duplicate.
			ServerNodeNameCheck(RmTargetNodeLevel.Server, group.Name, server.Name, RmClient.ServerName);

			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.MoveServer(fromSeverGroupID, toSeverGroupID, serverID, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	The method to remove the Server Node specifying the ID value.
		/// </summary>
		/// <param name="severGroupID">The Server Group ID to remove.</param>
		/// <param name="serverID">ID of the Server Node.</param>
		/// <exception cref="ClientResourceException">
		///	The Server Group Node specified by the "severGroupID" or the Server Node specified by the "serverID"
		///	isn't in the ResourceManager.
		/// </exception>
		public void RemoveServer(
			int severGroupID,
			int serverID)
		{
			Find(RmTargetNodeLevel.ServerGroup, severGroupID);
			Find(RmTargetNodeLevel.Server, serverID);

			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.RemoveServer(severGroupID, serverID, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		///	The method which changes the properties of the Server Node.
		/// </summary>
		/// <param name="severGroupID">The ID of the Server Group node which Server Node is belonging to.</param>
		/// <param name="serverID">The ID value of the Server Node to change.</param>
		/// <param name="sNode">The values of properties of node to change.</param>
		/// <remarks>
		///	<para>
		///	When the values in the new node (except ID) are identical to the values in the exist instance,
		///	the processing will be canceled.
		///	</para>
		///	<para>
		///		Please note that the parameter of "ConnectionSettingsInformation" will be ignored when the rule of
		///		connection is neither "Setting of the node itself" nor "Setting of child nodes".
		///	</para>
		/// </remarks>
		/// <exception cref="ClientResourceException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The Server Group Node specified by the "severGroupID" isn't in the ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The Server Node specified by the "serverID" isn't in the ResourceManager.
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				In the Server Group Node specified by the "severGroupID" is the same name with
		///				other Server Node in the parameter of "sNode".
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		/// <exception cref="ArgumentException">
		///	<list type="bullet">
		///		<item>
		///			<description>
		///				The value of "Name" in the "sNode" is longer than limitation value (256 bytes).
		///			</description>
		///		</item>
		///		<item>
		///			<description>
		///				The value of "IPAddress" in the "sNode" is longer than limitation value (64 bytes).
		///			</description>
		///		</item>
		///	</list>
		/// </exception>
		public void ChangeServer(
			int severGroupID,
			int serverID,
			ServerNode sNode)
		{
			RmString.Check(sNode.Name, RmClient.ServerName, 256, true);
			RmString.Check(sNode.IPAddress, RmClient.IPAddress, 64, false);

			ServerGroupNode newGroupNode = (ServerGroupNode)(Find(RmTargetNodeLevel.ServerGroup, severGroupID));
			ServerNode newNode = (ServerNode)(Find(RmTargetNodeLevel.Server, serverID));

			if (newNode.Check(sNode))
			{
				return;
			}

			// As with groups, a rename that only changes case skips the duplicate check so the
			// server does not collide with itself.
			if (String.Compare(newNode.Name, sNode.Name, true) != 0)
			{
				ServerNodeNameCheck(RmTargetNodeLevel.Server, newGroupNode.Name, sNode.Name, RmClient.ServerName);
			}

			if ((sNode.GetConnectionRule & ConnectionRule.SelfSetting) == ConnectionRule.SelfSetting ||
				(sNode.GetConnectionRule & ConnectionRule.ChildNodeSetting) == ConnectionRule.ChildNodeSetting)
			{
				switch (sNode.OSType)
				{
					case (OSType.Linux):
					case (OSType.Solaris):
					case (OSType.AIX):
						EncodeAccountSettingInfo(sNode.ConnectionSettingInformation.LinuxAccount);
						break;
					case (OSType.Other):
					case (OSType.Windows):
						EncodeAccountSettingInfo(sNode.ConnectionSettingInformation.WindowsAccount);
						EncodeAccountSettingInfo(sNode.ConnectionSettingInformation.LinuxAccount);
						break;
				}
			}
			try
			{
				ResourceManagerInterface remoteObj = this.ManagementServerManager.RemoteService.GetResources();
				remoteObj.ChangeServer(severGroupID, serverID, sNode, false);
			}
			catch (Exception ex)
			{
				this.ManagementServerManager.ErrorConnect(ex, true);
				throw;
			}
		}
		#region REMOTING
		/// <summary>
		///	Setter method entirely done to the ResourceManager tree structure and the Remove server list.
		/// </summary>
		/// <param name="wk">The new ResourceManager to be set.</param>
		public void Set(ClientResourceManager wk)
		{
			lock (this)
			{
				Root.Set(wk.Root);
				// The tree arrives with only encrypted user names; decoding here restores UserName
				// for every group and server. This must run after Root.Set so that the newly set
				// nodes are the ones decoded.
				DecodingCryptoAccoutOfNode(Root);
				RemovedServersSet(wk.RemovedServers);
			}
		}
		/// <summary>
		///	The information of account involved in the connection setting of recovered encrypted instance is decrypted
		/// </summary>
		/// <param name="Setting">The object which contains the information of connection setting.</param>
		private void DecodingCryptoAccount(ConnectionSetting Setting)
		{
			// Only user names are decoded back; passwords stay in CryptPassword on the client.
			Setting.LinuxAccount.UserName = Cryptography.DecodeCryptoString(Setting.LinuxAccount.CryptUserName);
			Setting.WindowsAccount.UserName = Cryptography.DecodeCryptoString(Setting.WindowsAccount.CryptUserName);
		}
		/// <summary>
		///	The information which is involved in the connection setting account under a specified node is decrypted recursively.
		/// </summary>
		/// <param name="node">The target node of decoding.</param>
		private void DecodingCryptoAccoutOfNode(Node node)
		{
			if (node == null)
			{
				return;
			}
			if (node is ServerNode)
			{
				DecodingCryptoAccount(((ServerNode)node).ConnectionSettingInformation);
				return;
			}
			if (node is ServerGroupNode)
			{
				DecodingCryptoAccount(((ServerGroupNode)node).ConnectionSettingInformation);
				foreach (Node child in ((ServerGroupNode)node).Nodes)
				{
					DecodingCryptoAccoutOfNode(child);
				}
				return;
			}
			if (node is RootNode)
			{
				DecodingCryptoAccount(((RootNode)node).ConnectionSettingInformation);
				foreach (Node child in ((RootNode)node).Nodes)
				{
					DecodingCryptoAccoutOfNode(child);
				}
				return;
			}
		}
		/// <summary>
		///	An internal method which correct the Removed Servers by new Removed Servers.
		/// </summary>
		/// <param name="newlist">
		///	A new ServerNode array included in the RemovedServerList(RemovedServers).
		/// </param>
		public void RemovedServersSet(ServerNode[] newlist)
		{
			ArrayList removelist = new ArrayList();
			ArrayList addlist = new ArrayList();

			// The work lists are copied first because _RemovedServers cannot be changed while the
			// loop below enumerates it.
			foreach (ServerNode s in this._RemovedServers)
			{
				removelist.Add(s);
			}
			foreach (ServerNode s in newlist)
			{
				addlist.Add(s);
			}
			// Entries are matched by ID. A matched entry keeps its object and is updated in place
			// through Set, so references held elsewhere stay valid. Unmatched old entries are
			// dropped and unmatched new ones appended. For example, old IDs {1,2} and new IDs
			// {2,3} give: 2 updated, 1 removed, 3 added.
			foreach (ServerNode s in this._RemovedServers)
			{
				foreach (ServerNode n in newlist)
				{
					if (s.ID == n.ID)
					{
						removelist.Remove(s);
						addlist.Remove(n);
						s.Set(n);
						break;
					}
				}
			}
			foreach (ServerNode s in removelist)
			{
				this._RemovedServers.Remove(s);
			}
			foreach (ServerNode s in addlist)
			{
				this._RemovedServers.Add(s);
			}
		}

		/// <summary>
		///	The method to generate new copies of the original instance and Copy.
		/// </summary>
		/// <returns>The copied ClientResourceManager.</returns>
		public ClientResourceManager Copy()
		{
			ClientResourceManager resource;

			lock (this)
			{
				// The copy is bound to the same ManagementServerManager.
				resource = new ClientResourceManager(ManagementServerManager);
				// The tree is copied, but the removed list shares the same ServerNode objects with
				// this instance.
				resource.Root = (RootNode)(Root.Copy());

				foreach (ServerNode s in this._RemovedServers)
				{
					resource._RemovedServers.Add(s);
				}
				return resource;
			}
		}
		#region For ReflectionServer
		/// <summary>
		///	The internal method to correct the ServerGroupNode included in the XML document.
		/// </summary>
		/// <param name="group">
		///	The ServerGroupNode included in the XML document.
		///	(The ServerGroupNode that is a head of the server node to modify.)
		///	Nothing is done after the change to Removed Server when this argument is null.
		/// </param>
		/// <param name="newlist">
		///	A new ServerNode array included in the RemovedServerList(RemovedServers).
		/// </param>
		internal void RSChangeRemovedServers(ServerGroupNode group,
									ServerNode[] newlist)
		{
			lock (this)
			{
				try
				{
					// Failures while updating the removed list are swallowed so that the group
					// update below still runs.
					RemovedServersSet(newlist);
				}
				catch { }
				if (group == null)
				{
					return;
				}

				ServerGroupNode newGroup = null;
				try
				{
					newGroup = (ServerGroupNode)Find(RmTargetNodeLevel.ServerGroup, group.ID);
				}
				catch { }
				// The pushed group is decoded before it is either stored or merged, so the tree
				// never holds an undecoded group.
				DecodingCryptoAccoutOfNode(group);
				if (newGroup == null)
				{
					Root.Add(group);
				}
				else
				{
					newGroup.Set(group);
				}
			}
		}

		/// <summary>
		///	The internal method to change the RootNode included in the XML document.
		///	This will be recalled through the server command before the setter method "root.Name(String)" completes.
		/// </summary>
		/// <param name="name">The root node name to reflect the change on server side.</param>
		internal void RSChangeRoot(string name)
		{
			lock (this)
			{
				// Applied directly without the name checks used by ChangeRoot, since the value
				// comes from the server.
				Root.Name = name;
			}
		}

		/// <summary>
		///	The internal method to correct the ServerGroupNode included in the XML document.
		///	This will be recalled through the server command before the method "RemoveServerGroup(String)" completes.
		/// </summary>
		/// <param name="id">The value of the ID property in the Server Group node to be removed.</param>
		/// <param name="removelist">
		///	Server nodes array for correcting the RemovedServerList.
		/// </param>
		internal void RSRemoveServerGroup(int id,
									ServerNode[] removelist)
		{

			lock (this)
			{

				try
				{
					RemovedServersSet(removelist);
				}
				catch { }

				ServerGroupNode group = null;
				try
				{
					// A missing group makes Find throw and the catch ends the call quietly, so
					// repeated notifications are harmless.
					group = (ServerGroupNode)Find(RmTargetNodeLevel.ServerGroup, id);
					Root.Remove(group);
				}
				catch { }

			}
		}

		/// <summary>
		///	The internal method to change the ServerGroupNode included in the XML document.
		///	This will be recalled through the server command before the setter method of each object completes.
		/// </summary>
		/// <param name="group">
		///	The new ServerGroupNode for correcting the ServerGroupNode specified with ID value.
		///	(If the specified Server Group node doesn't exist, add it.)
		/// </param>
		/// <returns>The ServerGroupNode. Return null if the specified node is added newly.</returns>
		internal ServerGroupNode RSChangeServerGroup(ServerGroupNode group)
		{
			lock (this)
			{
				ServerGroupNode newGroup = null;
				try
				{
					newGroup = (ServerGroupNode)(Find(RmTargetNodeLevel.ServerGroup, group.ID));
				}
				catch { }
				DecodingCryptoAccoutOfNode(group);
				if (newGroup == null)
				{
					Root.Add(group);
				}
				else
				{
					newGroup.Set(group);
				}

				// Null means the group was newly added. Otherwise the existing node, now updated
				// in place, is returned.
				return newGroup;
			}
		}

		/// <summary>
		///	The internal method to correct the ServerNode included in the XML document which is moved.
		///	This will be recalled through the server command before the method "Move(ServerGroupNode, ServerNode)"
		///	of ServerGroupNode completes.
		/// </summary>
		/// <param name="group1">
		///	The ServerGroupNode included in the XML document.
		///	( The new ServerGroupNode to correct the group node to be changed.)
		/// </param>
		/// <param name="group2">
		///	The Server Group Node to move the Server Node to.
		/// </param>
		internal void RSMoveServer(ServerGroupNode group1, ServerGroupNode group2)
		{
			lock (this)
			{
				ServerGroupNode newGroup = null;
				try
				{
					// Both the source and destination groups are refreshed, each added when
					// missing, so the server shows up under its new parent.
					newGroup = (ServerGroupNode)(Find(RmTargetNodeLevel.ServerGroup, group1.ID));
				}
				catch { }
				DecodingCryptoAccoutOfNode(group1);
				if (newGroup == null)
				{
					Root.Add(group1);
				}
				else
				{
					newGroup.Set(group1);
				}

				newGroup = null;
				try
				{
					newGroup = (ServerGroupNode)(Find(RmTargetNodeLevel.ServerGroup, group2.ID));
				}
				catch { }
				DecodingCryptoAccoutOfNode(group2);
				if (newGroup == null)
				{
					Root.Add(group2);
				}
				else
				{
					newGroup.Set(group2);
				}

			}
		}

		/// <summary>
		///	The internal method to correct the ServerNode included in the XML document.
		///	This will be recalled through the server command before the each node method completes.
		/// </summary>
		/// <param name="server">
		///	The ServerNode included in the XML document.
		///	The new ServerNode to correct the rectifying server node.
		/// </param>
		/// <returns>The existing ServerNode that was updated, or null if it doesn't exist.</returns>
		internal ServerNode RSChangeServer(ServerNode server)
		{
			lock (this)
			{
				ServerNode ret = null;
				try
				{
					ret = (ServerNode)(Find(RmTargetNodeLevel.Server, server.ID));
				}
				catch { }
				DecodingCryptoAccoutOfNode(server);
				// An unknown server is not added; the notification is ignored and null returned.
				if (ret != null)
				{
					ret.Set(server);
				}
				return ret;
			}
		}
		#endregion
		#endregion
	}


}
