/*
 * Serves the web API for server groups: it builds detail responses, creates, updates and deletes
 * groups, and resolves slash paths to groups, categories, tenants and models. The detail entry
 * points find a group first. They then fill one response object in layers: SetGroups and
 * SetGroupDetail2 fill the older fields, and SetGroupDetail3 adds the 20130406 fields. Create and
 * update derive the group type and machine type from the request and set DPM manager, optimized
 * startup and resource pool on a ServerGroup. They persist it through Client and, for ordinary
 * groups, then write the load balancer and monitoring settings. Lookups report a missing path or a
 * wrong group type by throwing HTTP exceptions, and several helpers open their own Cmdb
 * transaction for each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Logging;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Cache;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Responses.Groups;
using ZenvoNor.WebConnector.Models.Validator;
using ZenvoNor.WebConnector.Utils;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using UpdateOrCreateGroup = ZenvoNor.WebConnector.Models.Requests.Groups.v20130406.UpdateOrCreateGroup;
using GroupDetail2 = ZenvoNor.WebConnector.Models.Responses.Groups.v20120304.GroupDetail;
using GroupDetail3 = ZenvoNor.WebConnector.Models.Responses.Groups.v20130406.GroupDetail;

namespace ZenvoNor.WebConnector.Logics
{
	public partial class GroupLogic : LogicBase, IGroupLogic
	{
		/// <summary>
		/// Key in group.ExtendedParameters that holds the optimized-startup setting. The three
		/// values below are the only forms written by ParseOptimizedStartupParameter, apart from
		/// null for groups where the setting does not apply.
		/// </summary>
		private const string KeyOptimizedStartup = "OptimizedStartup";
		private const string ValueOptimizedStartupEnabled = "Enabled";
		private const string ValueOptimizedStartupDisabled = "Disabled";
		private const string ValueOptimizedStartupNone = "";

		/// <summary>
		/// Oldest detail response. GetVMGroup requires a General group that has a VM model and
		/// throws otherwise. Load balancers are reported by name here, while SetGroupDetail2
		/// reports them by path.
		/// </summary>
		public GroupDetail GetGroupDetail(string groupPath)
		{
			var loadBalancerLogic = LogicFactory.Get<ILoadBalancerLogic>();

			var group = GetVMGroup(groupPath);

			var ret = new GroupDetail ()
			{
				Hosts = new Hosts ()
			};

			ret.OSType = group.OperatingSystemType.ToWebName ();
			ret.LoadBalancers = loadBalancerLogic.EnumerateLoadBalancerGroupNames (group);

			SetMonitoringProfile (ret, group);
			SetHosts (ret, group, groupPath);

			return ret;
		}

		/// <summary>
		/// A blank path leaves group null, so the response lists all groups, restricted to VM
		/// groups because onlyVMGroup is true, and the other fields stay empty. A path may name a
		/// Category or a General group; any other type throws from GetGroup.
		/// </summary>
		public GroupDetail2 GetGroupDetail2(string groupPath)
		{
			var ret = new GroupDetail2 ();
			ServerGroup group = null;

			if (groupPath.IsNotBlank ())
			{
				group = GetGroup (groupPath, ServerGroupType.Category, ServerGroupType.General);
			}
				
			SetGroups (ret, group, true);
			SetGroupDetail2 (ret, group, groupPath);

			return ret;
		}

		/// <summary>
		/// Same as GetGroupDetail2, except the group list is not limited to VM groups and
		/// SetGroupDetail3 then adds the newer fields to the same object, which is passed as a
		/// GroupDetail2 first.
		/// </summary>
		public GroupDetail3 GetGroupDetail3(string groupPath)
		{
			var ret = new GroupDetail3 ();
			ServerGroup group = null;

			if (groupPath.IsNotBlank ())
			{
				group = GetGroup (groupPath, ServerGroupType.Category, ServerGroupType.General);
			}

			SetGroups (ret, group, false);
			SetGroupDetail2 (ret, group, groupPath);
			SetGroupDetail3 (ret, group, groupPath);

			return ret;
		}

		/// <summary>
		/// Hosts and LoadBalancers are set to empty collections before the null check, so the
		/// response carries lists even when no group was given. A Category only gets
		/// DeploymentManager; the OS, load balancer, monitoring and host fields are filled for
		/// other group types.
		/// </summary>
		internal void SetGroupDetail2(GroupDetail2 r, ServerGroup group, string groupPath)
		{
			var loadBalancerLogic = LogicFactory.Get<ILoadBalancerLogic> ();

			r.Hosts = new Hosts ();
			r.LoadBalancers = new StringCollection ();

			if (group == null)
			{
				return;
			}

			r.DeploymentManager = group.DpmManagerIpAddress.SafeToString ();
			if (group.Type == ServerGroupType.Category)
			{
				return;
			}

			r.OSType = group.OperatingSystemType.ToWebName ();
			r.LoadBalancers = loadBalancerLogic.EnumerateLoadBalancerGroupPaths (group);

			SetMonitoringProfile (r, group);
			SetHosts (r, group, groupPath);
		}

		/// <summary>
		/// Unlike SetGroupDetail2, this does not stop at categories, so all three setters run for
		/// them too. SetMachineType returns early for any type other than General.
		/// </summary>
		internal void SetGroupDetail3(GroupDetail3 r, ServerGroup group, string groupPath)
		{
			if (group == null)
			{
				return;
			}
			
			var type = group.GetWebGroupType ();
			r.Type = type.ToString ();
			// Only tenants report a TenantID; other types leave it unset.
			if (type == WebGroupType.Tenant)
			{
				r.TenantID = group.TenantId;
			}

			SetMachineType (r, group, groupPath);
			SetResourcePool (r, group, groupPath);
			SetOptimizedStartup (r, group, groupPath);
		}

		/// <summary>
		/// With no group, every group name is listed; for a Category, its sub-group names are
		/// listed; any other type gets an empty list.
		/// </summary>
		internal virtual void SetGroups(GroupDetail2 r, ServerGroup group, bool onlyVMGroup)
		{
			if (group == null)
			{
				r.Groups = EnumerateAllGroupNames (onlyVMGroup);
				return;
			}

			if (group.Type == ServerGroupType.Category)
			{
				r.Groups = EnumerateSubGroupNames (group, onlyVMGroup);
				return;
			}

			r.Groups = new StringCollection ();
		}

		/// <summary>
		/// Only hosts with an assigned machine are listed. Each path is built from the group path
		/// and the host name, and Pooled is always false in this method.
		/// </summary>
		internal virtual void SetHosts(GroupDetail r, ServerGroup group, string groupPath)
		{
			var hostLogic = LogicFactory.Get<IHostLogic>();

			var models = EnumerateHostDetailByGroup (group);

			foreach (var model in models)
			{
				if (model.IsMachineAssigned)
				{
					var serverDefinition = model.ServerDefinition;
					var machine = model.Machine;
					var path = hostLogic.GetHostFullPath (groupPath, serverDefinition.HostName);

					var h = new Models.Responses.Groups.Host ()
					{
						Path = path,
						UUID = machine.Uuid.ToString (),
						Status = hostLogic.GetHostStatus (machine),
						ExecuteStatus = machine.ExecuteStatus.ToLowerString (),
						Pooled = false
					};

					r.Hosts.Add (h);
				}
			}
		}

		/// <summary>
		/// Older response: the interval string is set whether or not monitoring is enabled. The
		/// GroupDetail2 overload below sets it only when monitoring is enabled.
		/// </summary>
		internal virtual void SetMonitoringProfile(GroupDetail r, ServerGroup group)
		{
			var monitoringLogic = this.LogicFactory.Get<IMonitoringLogic> ();

			var monitoringProfile = monitoringLogic.GetMonitoringProfile (group);

			r.EnableMonitoring = monitoringLogic.IsMonitoringEnabled (monitoringProfile);
			r.MonitoringInterval = monitoringLogic.GetMonitoringIntervalString (monitoringProfile);
		}

		/// <summary>
		/// サーバグループの状態取得（バージョン20120304用）
		/// AdvanceMachineMonitoringプロファイル関連項目追加
		/// </summary>
		internal void SetMonitoringProfile(GroupDetail2 r, ServerGroup group)
		{
			var monitoringLogic = this.LogicFactory.Get<IMonitoringLogic> ();

			var monitoringProfile = monitoringLogic.GetMonitoringProfile (group);

			r.EnableMonitoring = monitoringLogic.IsMonitoringEnabled (monitoringProfile);
			// When monitoring is off, the interval, profile name, manager address and credentials
			// keep their default values.
			if (r.EnableMonitoring)
			{
				r.MonitoringInterval = monitoringLogic.GetMonitoringIntervalString (monitoringProfile);

				if (monitoringProfile != null && monitoringProfile.Name.IsNotBlank ())
				{
					r.MonitoringProfile = monitoringProfile.Name;
				}

				var endPoint = new SysmonEndPoint (monitoringProfile);
				r.MonitoringManager = endPoint.GetEndPointAddress ();
				r.MonitoringAccount = endPoint.Account;
				r.MonitoringPassword = endPoint.Password;
			}
		}

		/// <summary>
		/// Only General groups report a machine type, taken from the first model that
		/// EnumerateModel returns. With no model, a warning is logged and Unknown is reported.
		/// Physical, VM and VMServer pass through; any other model type is logged and reported as
		/// Unknown.
		/// </summary>
		internal void SetMachineType(GroupDetail3 r, ServerGroup group, string groupPath)
		{
			if (group.Type != ServerGroupType.General)
			{
				return;
			}

			var modelGroup = EnumerateModel (group).FirstOrDefault ();
			if (modelGroup == null)
			{
				Logger.Warn ("Model not found: group={0} ({1})", groupPath, group.Identifier);
				r.MachineType = ServerGroupType.Unknown.ToWebName ();
				return;
			}

			ServerGroupType machineType;
			switch (modelGroup.Type)
			{
				case ServerGroupType.Physical:
				case ServerGroupType.VM:
				case ServerGroupType.VMServer:
					machineType = modelGroup.Type;
					break;
				default:
					Logger.Warn ("Invalid model type: {0}", modelGroup.Type);
					machineType = ServerGroupType.Unknown;
					break;
			}
			r.MachineType = machineType.ToWebName ();
		}

		internal void SetResourcePool(GroupDetail3 r, ServerGroup group, string groupPath)
		{
			var resourcePoolLogic = LogicFactory.Get<IResourcePoolLogic> ();
			r.ResourcePool = resourcePoolLogic.GetResourcePoolPath (group.ResourceGroupId);
		}

		/// <summary>
		/// With no ExtendedParameters, OptimizedStartup is left as it is. Stored "Enabled" and
		/// "Disabled" map to the lower-case web values; a missing, blank or other stored value sets
		/// the field to null.
		/// </summary>
		internal void SetOptimizedStartup(GroupDetail3 r, ServerGroup group, string groupPath)
		{
			if (group.ExtendedParameters == null)
			{
				return;
			}

			var optimizedStartup = group.ExtendedParameters.SafeGetValue(KeyOptimizedStartup);
			switch (optimizedStartup)
			{
				case ValueOptimizedStartupEnabled:
					r.OptimizedStartup = WebOptimizedStartupType.Enable.ToLowerString();
					break;
				case ValueOptimizedStartupDisabled:
					r.OptimizedStartup = WebOptimizedStartupType.Disable.ToLowerString();
					break;
				default:
					r.OptimizedStartup = null;
					break;
			}
		}

		/// <summary>
		/// Opens a transaction only for this lookup and disposes it afterwards. Through the
		/// overload below, only General groups are accepted.
		/// </summary>
		public ServerGroup GetGroup (Guid groupId)
		{
			using (var session = Cmdb.Default.GetTransaction ())
			{
				return GetGroup (session, groupId);
			}
		}

		public ServerGroup GetGroup (Transaction session, Guid groupId)
		{
			return GetGroup (session, groupId, ServerGroupType.General);
		}

		public ServerGroup GetGroup(string fullPath)
		{
			return GetGroup (fullPath, ServerGroupType.General);
		}

		/// <summary>
		/// GetServerGroup already throws for a missing path; this adds the type check. For example,
		/// a Category path passed through GetGroup(string), which accepts only General, throws
		/// HttpGroupNotFoundException carrying the actual type and subtype.
		/// </summary>
		internal ServerGroup GetGroup(string fullPath, params ServerGroupType[] expectedGroupTypes)
		{
			var group = GetServerGroup (fullPath);

			if (!expectedGroupTypes.Contains (group.Type))
			{
				throw new HttpGroupNotFoundException (fullPath, group.Type, group.SubType);
			}

			return group;
		}

		/// <summary>
		/// A group that is missing, or that is not a Category, is reported as a missing category.
		/// This is how GetParentGroupId reports a bad parent path.
		/// </summary>
		internal ServerGroup GetCategory(string fullPath)
		{
			ServerGroup group = null;

			try
			{
				group = GetServerGroup (fullPath);
			}
			catch (HttpGroupNotFoundException)
			{
				throw new HttpCategoryNotFoundException (fullPath);
			}

			if (group.Type != ServerGroupType.Category)
			{
				throw new HttpCategoryNotFoundException (fullPath, group.Type, group.SubType);
			}
			return group;
		}

		/// <summary>
		/// Accepts either the path of a VMServer model itself or the path of a General group; for a
		/// General group it returns that group's VMServer model through GetModel.
		/// </summary>
		public ServerGroup GetVMServerModel(string fullPath)
		{
			var group = GetServerGroup (fullPath);

			if (group.Type == ServerGroupType.VMServer)
			{
				return group;
			}

			if (group.Type == ServerGroupType.General)
			{
				return GetVMServerModel (group);
			}

			throw new HttpGroupNotFoundException (fullPath, group.Type, group.SubType);
		}

		public ServerGroup GetVMServerModel(ServerGroup group)
		{
			return GetModel (group, ServerGroupType.VMServer);
		}

		/// <summary>
		/// Among models of the requested type, one with the Container subtype is preferred,
		/// otherwise the first is taken. With no match, other-typed models give a type-mismatch
		/// error and no models give not-configured. For example, a group whose only model is VM,
		/// asked for VMServer, throws HttpGroupNotFoundException(path, VMServer, VM).
		/// </summary>
		internal ServerGroup GetModel(ServerGroup group, ServerGroupType modelType)
		{
			var models = this.EnumerateModel (group);

			var models2 = models.Where (e => e.Type == modelType);
			if (models2.IsNotEmpty())
			{
				return models2.FirstOrDefault (e => e.SubType == ServerGroupSubType.Container) ?? models2.FirstOrDefault();
			}

			var fullPath = GetGroupFullPath (group);
			var model2 = models.FirstOrDefault(e => e.Type != modelType);
			if (model2 != null)
			{
				throw new HttpGroupNotFoundException (fullPath, modelType, model2.Type);
			}

			throw new HttpModelNotConfiguredException (fullPath, modelType);
		}

		/// <summary>
		/// Picks any model type: the first Container-subtype model if there is one, else the first
		/// model. With no models it throws not-configured, naming the group's own type.
		/// </summary>
		public ServerGroup GetDefaultModel(ServerGroup group)
		{
			var models = this.EnumerateModel (group);

			if (models.Count() == 0)
			{
				throw new HttpModelNotConfiguredException (GetGroupFullPath (group.Identifier), group.Type);
			}

			var model = models.FirstOrDefault (e => e.SubType == ServerGroupSubType.Container);
			if (model != null)
			{
				return model;
			}

			return models.First ();
		}

		/// <summary>
		/// Web paths use forward slashes; they are mapped to backslashes before the lookup, and an
		/// ArgumentException from the data layer is reported as group not found.
		/// </summary>
		public ServerGroup GetServerGroup (string fullPath)
		{
			try
			{
				return DataAccess.ServerGroup.GetGroupFromFullPath (fullPath.MapSlashToBackSlash()).ToUcModel ();
			}
			catch (ArgumentException e)
			{
				throw new HttpGroupNotFoundException (fullPath, e);
			}
		}

		public ServerGroup GetVMGroup (string groupPath)
		{
			var group = GetGroup (groupPath);
			ValidateVMModelGroup (groupPath, group);
			return group;
		}

		/// <summary>
		/// Passes a null path so that ValidateGroupModel looks up the full path only when it has to
		/// throw.
		/// </summary>
		public ServerGroup GetVMGroup (Guid groupId)
		{
			var group = GetGroup (groupId);
			ValidateVMModelGroup (null, group);
			return group;
		}

		/// <summary>
		/// The root group of the path counts as a tenant only if it is a Category with a non-blank
		/// TenantId; otherwise HttpTenantNotFoundException is thrown.
		/// </summary>
		public ServerGroup GetTenant(string groupPath)
		{
			var group = GetRootGroupByGroupFullPath (groupPath);

			if (group.Type != ServerGroupType.Category || group.TenantId.IsBlank())
			{
				throw new HttpTenantNotFoundException (groupPath, group.Type, group.SubType);
			}

			return group;
		}

		public ServerGroup GetRootGroupByGroupFullPath(string groupPath)
		{
			using (var session = Cmdb.Default.GetTransaction ())
			{
				return GetRootGroupByGroupFullPath (session, groupPath);
			}
		}

		/// <summary>
		/// The steps run in this order: parse the types, reject a change of group type, rename with
		/// a conflict check, apply the DPM manager, then, from 20130406 on, optimized startup and
		/// resource pool. Load balancer ids and the monitoring endpoint are resolved before any
		/// Client write. Base fields and extended parameters are saved by separate Client calls,
		/// each only when its flag was raised.
		/// </summary>
		public void UpdateGroup(ServerGroup currentGroup, string groupPath, UpdateOrCreateGroup req, ApiVersion ver)
		{
			WebGroupType type;
			ServerGroupType modelType;
			ParseGroupAndModelType (req, ver, out type, out modelType);

			this.Logger.Info ("Update {0}: {1}", type, groupPath);

			var currentType = currentGroup.GetWebGroupType ();
			if (type != currentType)
			{
				throw new HttpInvalidArgumentException (string.Format ("Cannot modify group type: {0} => {1}", currentType, type));
			}

			// Update basic parameters
			var needUpdate = false;
			// The new path is a sibling of the old one with the new name. If GetServerGroup finds
			// a group there, the name is taken; the not-found exception is the expected outcome.
			// groupPath keeps the new path so that UpdateGroupSetting receives it.
			if (req.Name.IsNotBlank () && currentGroup.Name != req.Name)
			{
				groupPath = PathUtils.Join (PathUtils.GetParentPath (groupPath), req.Name);
				try
				{
					var existingGroup = GetServerGroup (groupPath);
					throw new HttpGroupConflictException (groupPath, existingGroup.Type, existingGroup.SubType);
				}
				catch (HttpGroupNotFoundException)
				{
					// ok
				}

				currentGroup.Name = req.Name;
				needUpdate = true;
			}

			if (SetDpmManagerIpAddress (currentGroup, type, modelType, req))
			{
				needUpdate = true;
			}

			var needUpdateParameter = false;
			// ApiVersion values are compared as integers, so the optimized startup and resource
			// pool fields are applied only for requests at or after 20130406.
			if (20130406 <= (int)ver)
			{
				if (SetOptimizedStartup (currentGroup, type, modelType, req))
				{
					needUpdateParameter = true;
				}
				if (SetResourcePool (currentGroup, type, modelType, req))
				{
					needUpdate = true;
				}
			}

			Guid[] lbgroupIds = null;
			SysmonEndPoint endpoint = null;
			if (type == WebGroupType.Group)
			{
				lbgroupIds = GetLoadBalancerGroupIds (req.LoadBalancers);
				endpoint = GetSysmonEndPoint (req);
			}

			if (needUpdate)
			{
				Client.UpdateGroup (currentGroup, false);
			}

			if (needUpdateParameter)
			{
				Client.SetOptimizedPlacement (currentGroup.Identifier, currentGroup.ExtendedParameters);
			}

			if (type == WebGroupType.Group)
			{
				UpdateGroupSetting (groupPath, currentGroup, lbgroupIds, endpoint, req);
			}
		}

		/// <summary>
		/// The group name is the last segment of the path, and the group type decides which fields
		/// are set. An ordinary group is created together with its model and then read back by
		/// path, so that the load balancer and monitoring settings are written against the stored
		/// group. Tenants and categories are created alone.
		/// </summary>
		public void CreateGroup(string groupPath, UpdateOrCreateGroup req, ApiVersion ver)
		{
			WebGroupType type;
			ServerGroupType modelType;
			ParseGroupAndModelType (req, ver, out type, out modelType);

			this.Logger.Info("Create {0}: {1}", type, groupPath);

			var name = PathUtils.GetBaseName(groupPath);
			var group = new ServerGroup() { Name = name };

			if (type == WebGroupType.Tenant)
			{
				BaseValidator.ValidateNotBlank (req.TenantID, "TenantID");
				SetTenant	(groupPath, group, req);
			}
			else if (type == WebGroupType.Category)
			{
				SetCategory (groupPath, group, req);
			}
			else
			{
				BaseValidator.ValidateNotBlank (req.OSType, "OSType");
				SetGeneralGroup (groupPath, group, req);
			}

			SetDpmManagerIpAddress (group, type, modelType, req);

			if (20130406 <= (int)ver)
			{
				SetOptimizedStartup (group, type, modelType, req);
				SetResourcePool (group, type, modelType, req);
			}

			if (type == WebGroupType.Group)
			{
				var lbgroupIds = GetLoadBalancerGroupIds (req.LoadBalancers);
				var endpoint = GetSysmonEndPoint(req);

				var model = new ServerGroup {
					Type = modelType,
				};
				Client.CreateGroupAndModel (group, model);

				// Read back by path because the load balancer and monitoring settings need the
				// stored group's Identifier.
				var createdGroup = GetGroup (groupPath);
				UpdateGroupSetting (groupPath, createdGroup, lbgroupIds, endpoint, req);
			}
			else
			{
				Client.CreateGroup (group);
			}
		}

		/// <summary>
		/// Before 20130406 the request carries no type, so every request is treated as a Group with
		/// a VM model. From then on Type must parse, and a Group also needs MachineType. That value
		/// is cast from WebMachineType to ServerGroupType, so the two enums must share numeric
		/// values.
		/// </summary>
		private void ParseGroupAndModelType(UpdateOrCreateGroup req, ApiVersion ver, out WebGroupType type, out ServerGroupType modelType)
		{
			// default -> group
			type = WebGroupType.Group;
			modelType = ServerGroupType.VM;

			if ((int)ver < 20130406)
			{
				return;
			}

			type = req.Type.ToEnum<WebGroupType>("Type");
			if (type == WebGroupType.Group)
			{
				BaseValidator.ValidateNotBlank (req.MachineType, "MachineType");
				modelType = (ServerGroupType)req.MachineType.ToEnum<WebMachineType>("MachineType");
			}
		}

		/// <summary>
		/// A tenant may only sit directly under the root. It is stored as a Category with the
		/// Organization subtype, carrying the request's tenant id; ParentGroupId is left unset.
		/// </summary>
		internal void SetTenant(string groupPath, ServerGroup group, UpdateOrCreateGroup req)
		{
			var parentPath = PathUtils.GetParentPath (groupPath);
			if (parentPath != "/")
			{
				throw new HttpInvalidArgumentException (string.Format ("Cannot create Tenant under {0}", parentPath));
			}

			group.Type = ServerGroupType.Category;
			group.SubType = ServerGroupSubType.Organization;
			group.TenantId = req.TenantID;
		}

		/// <summary>
		/// Through GetParentGroupId, the parent must be the root or an existing category, or a
		/// category-not-found exception is thrown.
		/// </summary>
		internal void SetCategory(string groupPath, ServerGroup group, UpdateOrCreateGroup req)
		{
			group.Type = ServerGroupType.Category;
			group.ParentGroupId = GetParentGroupId (groupPath);
		}

		/// <summary>
		/// Priority 1 and group-only pool search are fixed for new groups. ScaleOutGroup is true
		/// only for WindowsServer or Linux.
		/// </summary>
		internal void SetGeneralGroup(string groupPath, ServerGroup group, UpdateOrCreateGroup req)
		{
			var osType = (OperatingSystemType)req.OSType.ToEnum<WebOSType>("OSType");

			group.Type = ServerGroupType.General;
			group.ParentGroupId = GetParentGroupId (groupPath);
			group.OperatingSystemType = osType;
			group.Priority = 1;
			group.PoolServerSearchMode = PoolRange.GroupOnly;
			group.ScaleOutGroup = (osType == OperatingSystemType.WindowsServer || osType == OperatingSystemType.Linux);
		}

		/// <summary>
		/// The interval is parsed only when monitoring is enabled, and a zero or negative value is
		/// rejected. For example, an interval that parses to zero throws
		/// HttpInvalidIntervalException. When parsing gives no value, a null interval is passed on.
		/// </summary>
		internal void UpdateGroupSetting(string groupPath, ServerGroup group, Guid[] lbgroupIds, SysmonEndPoint sysmonEndPoint, Models.Requests.Groups.v20120304.UpdateOrCreateGroup req)
		{
			// Update SvrGroupLBGroupDefinition
			Client.UpdateServerGroupLoadBalancerGroupSetting (group.Identifier, lbgroupIds);

			TimeSpan? interval = null;
			if (req.EnableMonitoring)
			{
				var ts = req.MonitoringInterval.SafeToTimeSpan ("MonitoringInterval");
				if (ts.HasValue && ts <= TimeSpan.Zero)
				{
					throw new HttpInvalidIntervalException ("MonitoringInterval", ts.Value);
				}
				interval = ts;
			}

			var monitoringLogic = this.LogicFactory.Get<IMonitoringLogic> ();
			monitoringLogic.SetMonitoringProfile (group, req.EnableMonitoring, req.MonitoringProfile, interval, sysmonEndPoint);
		}

		/// <summary>
		/// Creates the dictionary if it is missing, then stores the parsed value. It returns false
		/// when the stored value already equals the parsed one and true after overwriting. For
		/// example, stored "Enabled" with a blank request becomes the None value and returns true.
		/// </summary>
		internal bool SetOptimizedStartup(ServerGroup group, WebGroupType type, ServerGroupType modelType, UpdateOrCreateGroup req)
		{
			if (group.ExtendedParameters == null)
			{
				group.ExtendedParameters = new Dictionary<string, string> ();
			}

			var value = ParseOptimizedStartupParameter (type, modelType, req.OptimizedStartup);
			if (group.ExtendedParameters.SafeGetValue (KeyOptimizedStartup) == value)
			{
				return false;
			}

			group.ExtendedParameters[KeyOptimizedStartup] = value;
			return true;
		}

		/// <summary>
		/// For a Group whose model is not VM the setting does not apply and null is returned.
		/// Tenants and categories always parse the request. A blank request gives None, Enable and
		/// Disable map to their stored words, and any other enum member also gives None.
		/// </summary>
		internal string ParseOptimizedStartupParameter(WebGroupType type, ServerGroupType modelType, string req)
		{
			if (type == WebGroupType.Group && modelType != ServerGroupType.VM)
			{
				return null;
			}
			if (req.IsBlank())
			{
				return ValueOptimizedStartupNone;
			}

			switch (req.ToEnum<WebOptimizedStartupType>(KeyOptimizedStartup))
			{
				case WebOptimizedStartupType.Enable:
					return ValueOptimizedStartupEnabled;
				case WebOptimizedStartupType.Disable:
					return ValueOptimizedStartupDisabled;
			}

			return ValueOptimizedStartupNone;
		}

		/// <summary>
		/// The DPM manager applies to tenants, categories and VM groups. Groups with other machine
		/// types get null, which replaces any address already set. It returns false when the
		/// comparison finds the new value equal to the current one.
		/// </summary>
		internal bool SetDpmManagerIpAddress(ServerGroup group, WebGroupType type, ServerGroupType modelType, UpdateOrCreateGroup req)
		{
			System.Net.IPAddress ipAddress = null;
			if (type != WebGroupType.Group || modelType == ServerGroupType.VM)
			{
				ipAddress = GetDpmManagerIpAddress (req.DeploymentManager);
			}
			if (group.DpmManagerIpAddress == ipAddress)
			{
				return false;
			}

			group.DpmManagerIpAddress = ipAddress;
			return true;
		}

		/// <summary>
		/// Same rule as the DPM manager: Guid.Empty is used where the pool does not apply or none
		/// is found, and true is returned when the id changed.
		/// </summary>
		internal bool SetResourcePool(ServerGroup group, WebGroupType type, ServerGroupType modelType, UpdateOrCreateGroup req)
		{
			Guid id = Guid.Empty;
			if (type != WebGroupType.Group || modelType == ServerGroupType.VM)
			{
				id = GetAvailableResourcePoolId (group.ParentGroupId, req.ResourcePool, type);
			}
			if (group.ResourceGroupId == id)
			{
				return false;
			}
			group.ResourceGroupId = id;
			return true;
		}

		/// <summary>
		/// Groups directly under the root get Guid.Empty as parent. Deeper paths need the parent to
		/// be a category, or GetCategory throws.
		/// </summary>
		internal Guid GetParentGroupId(string groupPath)
		{
			var path = PathUtils.GetParentPath (groupPath);
			if (path == "/")
			{
				return Guid.Empty;
			}
			return GetCategory (path).Identifier;
		}

		/// <summary>
		/// Tenants never get a pool and a blank path gives Guid.Empty. A pool that
		/// GetAvailableResourcePool does not return also gives Guid.Empty instead of an error. The
		/// last argument is true only for categories.
		/// </summary>
		internal Guid GetAvailableResourcePoolId(Guid parentGroupId, string resourcePoolPath, WebGroupType type)
		{
			if (type == WebGroupType.Tenant || resourcePoolPath.IsBlank())
			{
				return Guid.Empty;
			}

			var resourcePoolLogic = LogicFactory.Get<IResourcePoolLogic> ();

			var getAvailablePool = resourcePoolLogic.GetAvailableResourcePool (parentGroupId, resourcePoolPath, type == WebGroupType.Category);
			if (getAvailablePool != null)
			{
				return getAvailablePool.Identifier;
			}

			return Guid.Empty;
		}

		/// <summary>
		/// A blank name means no manager, so the result is null. Otherwise the manager is looked up
		/// by name and its IpAddress is returned.
		/// </summary>
		internal System.Net.IPAddress GetDpmManagerIpAddress(string name)
		{
			if (name.IsBlank ())
			{
				return null;
			}
			var managerLogic = LogicFactory.Get<IManagerLogic>();
			return managerLogic.GetDpmManager (name).IpAddress;
		}

		internal SysmonEndPoint GetSysmonEndPoint(Models.Requests.Groups.v20120304.UpdateOrCreateGroup req)
		{
			var monitoringLogic = this.LogicFactory.Get<IMonitoringLogic> ();
			return monitoringLogic.GetSysmonEndPoint (req.EnableMonitoring, req.MonitoringManager, req.MonitoringAccount, req.MonitoringPassword);
		}

		public void ValidateVMServerModelGroup(string parentPath, ServerGroup parent)
		{
			ValidateGroupModel (parentPath, parent, ServerGroupType.VMServer);
		}

		internal void ValidateVMModelGroup(string parentPath, ServerGroup parent)
		{
			ValidateGroupModel (parentPath, parent, ServerGroupType.VM);
		}

		/// <summary>
		/// Passes if any model has the wanted type. Otherwise it builds the path when none was
		/// given, then throws a type mismatch naming the first other-typed model, or not-configured
		/// when the group has no models.
		/// </summary>
		internal void ValidateGroupModel(string parentPath, ServerGroup parent, ServerGroupType modelType)
		{
			var models = EnumerateModel (parent);
			if (models.Any(e => e.Type == modelType))
			{
				return;
			}

			if (parentPath == null)
			{
				parentPath = GetGroupFullPath (parent);
			}

			var model = models.FirstOrDefault(e => e.Type != modelType);
			if (model != null)
			{
				throw new HttpGroupNotFoundException (parentPath, modelType, model.Type);
			}

			throw new HttpModelNotConfiguredException (parentPath, modelType);
		}

		/// <summary>
		/// Deleting a missing group is logged and treated as done, so repeated deletes do not fail.
		/// An ExecuteException fault from Client is logged and reported as group in use.
		/// </summary>
		public void DeleteGroup(string groupPath)
		{
			ServerGroup group = null;
			try
			{
				group = GetServerGroup (groupPath);
			}
			catch (HttpGroupNotFoundException)
			{
				Logger.Info ("Group not found: {0}", groupPath);
				return;
			}

			try
			{
				Client.DeleteGroup(group.Identifier);
			}
			catch (System.ServiceModel.FaultException<UniversalConnector.ExecuteException> e)
			{
				Logger.Exception (e, "Failed to delete group: {0}", groupPath);
				throw new HttpGroupInUseException (groupPath);
			}
		}

		internal IEnumerable<ServerGroup> EnumerateVMModel(ServerGroup group)
		{
			return EnumerateModel (group).Where (e => e.Type == ServerGroupType.VM);
		}

		/// <summary>
		/// A null group or empty identifier returns null without a transaction or cache lookup.
		/// </summary>
		public string GetGroupFullPath(ServerGroup group)
		{
			if (group == null || group.Identifier.IsEmpty())
			{
				return null;
			}
			return GetGroupFullPath (group.Identifier);
		}

		public string GetGroupFullPath(Guid groupId)
		{
			using (var session = Cmdb.Default.GetTransaction ())
			{
				return GetGroupFullPath (session, groupId);
			}
		}

		/// <summary>
		/// Resolves the path through CmdbCache inside the caller's transaction.
		/// </summary>
		public string GetGroupFullPath(Transaction session, Guid groupId)
		{
			return CmdbCache.Of<ZenvoNor.WebConnector.Cache.ServerGroup> ().GetGroupFullPath (session, groupId);
		}

		public IEnumerable<HostModels> EnumerateHostDetailByGroup(ServerGroup group)
		{
			var models = Client.EnumerateHostDetailByGroupId (group.Identifier);
			// ToList runs the query once, so the HostModels wrappers are built a single time for
			// the caller.
			return models.Select (e => new HostModels (e)).ToList();
		}

		/// <summary>
		/// ExtendedParameterFlag is turned off before the lookup. When no profile is stored, a new,
		/// unsaved profile is returned, named after the group. Its source is ServerGroup for
		/// General groups and Model for any other type.
		/// </summary>
		public MachineProfile GetMachineProfile(ServerGroup group)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				var machineProfileDao = session.GetDao<ConfigurationManagement.Dao.MachineProfile>();
				machineProfileDao.ExtendedParameterFlag = false;

				var profile = machineProfileDao.GetMachineProfile(group.ToCmdbModel()).ToUcModel();
				if (profile == null)
				{
					profile = new MachineProfile();
					profile.ComputerSystemProfile = new ComputerSystemProfile();
					profile.ComputerSystemProfile.SourceName = group.Name;
					profile.ComputerSystemProfile.Source = group.Type == ServerGroupType.General ? ProfileSource.ServerGroup : ProfileSource.Model;
				}
				return profile;
			}
		}
	}
}
