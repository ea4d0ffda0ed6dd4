/*
 * Resolves host designators (path strings, machine UUIDs) into HostModels and checks that each one
 * exists, is assigned and has the requested machine type. It creates and deletes host definitions
 * and writes their profiles, IP address definitions and software relations through Client. Machine
 * and host profiles are read from the CMDB inside short transactions, and CPU and memory values
 * are filled in from the machine when the stored profile lacks them. View paths are built per view
 * type, and group full paths are reused through the instance-wide GroupPathCache. Host search
 * queries take the form "key:value" and are handed to a logic chosen by the key.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Condition.ConditionUtility;
using ZenvoNor.DataAccess;
using Machine = ZenvoNor.Model.Machine;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using ZenvoNor.Model;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Logics.Impl.v20131013;

namespace ZenvoNor.WebConnector.Logics
{
	public partial class HostLogic : LogicBase, IHostLogic
	{
		/// <summary>
		/// Holds group full paths keyed by group id for this instance. It is used for both owner
		/// groups and parent resource groups, so repeated view-path lookups for hosts in the same
		/// group reuse one computed path.
		/// </summary>
		private ObjectCache<Guid, string> GroupPathCache = new ObjectCache<Guid, string>();

		#region Host Detail
		/// <summary>
		/// The numbered GetHostDetail variants differ only in which dated HostDetailLogic they get
		/// from LogicFactory. The caller picks the response shape by picking the variant, and every
		/// variant receives the same host string.
		/// </summary>
		public Models.Responses.Hosts.HostDetailBase GetHostDetail(string host)
		{
			var logic = LogicFactory.Get<Logics.Impl.v20110902.HostDetailLogic>();
			return logic.CreateHostDetail(host);
		}
		public Models.Responses.Hosts.HostDetailBase GetHostDetail2(string host)
		{
			var logic = LogicFactory.Get<Logics.Impl.v20130406.HostDetailLogic>();
			return logic.CreateHostDetail(host);
		}
		public Models.Responses.Hosts.HostDetailBase GetHostDetail3(string host)
		{
			var logic = LogicFactory.Get<Logics.Impl.v20131013.HostDetailLogic>();
			return logic.CreateHostDetail(host);
		}
		public Models.Responses.Hosts.HostDetailBase GetHostDetail4(string host)
		{
			var logic = LogicFactory.Get<Logics.Impl.v20140410.HostDetailLogic>();
			return logic.CreateHostDetail(host);
		}
		public Models.Responses.Hosts.HostDetailBase GetHostDetail5(string host)
		{
			var logic = LogicFactory.Get<Logics.Impl.v20151201.HostDetailLogic>();
			return logic.CreateHostDetail(host);
		}
		#endregion

		#region Host Designator
		/// <summary>
		/// Requires a host assignment and applies no machine-type filter. Whether a machine must be
		/// assigned is left to the caller.
		/// </summary>
		public IEnumerable<HostModels> EnumerateHostDetailByHostDesignator(IEnumerable<string> hosts, bool ensureMachineAssigned)
		{
			return this.EnumerateHostDetailByHostDesignator(hosts, MachineType.None, ensureMachineAssigned, true);
		}
		public IEnumerable<HostModels> EnumerateHostDetailByHostDesignator(IEnumerable<string> hosts, MachineType machineType, bool ensureMachineAssigned, bool ensureHostAssigned)
		{
			var hostDesignators = HostDesignator.Create(hosts);
			return this.EnumerateHostDetailByHostDesignator(hostDesignators, machineType, ensureMachineAssigned, ensureHostAssigned);
		}
		public IEnumerable<HostModels> EnumerateHostDetailByMachineUuid(IEnumerable<Guid> machineUuids, MachineType machineType, bool ensureMachineAssigned, bool ensureHostAssigned)
		{
			var hostDesignators = HostDesignator.Create(machineUuids);
			return this.EnumerateHostDetailByHostDesignator(hostDesignators, machineType, ensureMachineAssigned, ensureHostAssigned);
		}
		/// <summary>
		/// Validation runs eagerly because this method is not an iterator, so the first bad
		/// designator throws before anything is returned. The checks run in this order: not found,
		/// host not assigned, machine not assigned, wrong machine type.
		/// </summary>
		public IEnumerable<HostModels> EnumerateHostDetailByHostDesignator(IEnumerable<HostDesignator> hostDesignators, MachineType machineType, bool ensureMachineAssigned, bool ensureHostAssigned)
		{
			var retMap = this.SearchHostDetailByHostDesignator(hostDesignators);
			var retList = new List<HostModels>();
			foreach (var hd in hostDesignators)
			{
				if (!retMap.ContainsKey(hd))
					throw new HttpHostNotFoundException(hd.Designator);

				var HostModels = retMap[hd];
				if (ensureHostAssigned && !HostModels.IsHostAssigned)
					throw new HttpHostNotAssignedException(HostModels.MachineName, HostModels.MachineUuid);

				if (ensureMachineAssigned && !HostModels.IsMachineAssigned)
					throw new HttpMachineNotAssignedException(hd.Designator);

				// MachineType.None turns the type check off, and the check is skipped for hosts
				// without a machine. Otherwise it throws when the machine's type flags lack the
				// requested flag.
				if (HostModels.IsMachineAssigned && machineType != MachineType.None && HostModels.Machine.Type.IsNotSet(machineType))
					throw new HttpInvalidMachineTypeException(hd.Designator, machineType, HostModels.Machine.Type);

				retList.Add(HostModels);
			}
			// Two designators that resolve to equal HostModels, such as a path and a UUID for the
			// same machine, yield one entry.
			return retList.Distinct();
		}
		internal void BuildSearchConditionByMachineUuid(List<TargetCondition> conds, IEnumerable<Machine> machines)
		{
			// Empty UUIDs and duplicates are dropped first. If nothing remains, conds is left
			// unchanged instead of receiving an empty condition.
			var uuids = machines.Select(e => e.Uuid).Where(e => e.IsNotEmpty()).Distinct().ToList();
			if (uuids.IsEmpty()) return;
			this.BuildSearchConditionByMachineUuid(conds, uuids);
		}
		internal void BuildSearchConditionByMachineId(List<TargetCondition> conds, IEnumerable<Machine> machines)
		{
			var ids = machines.Select(e => e.Identifier).Where(e => e.IsNotEmpty()).Distinct().ToList();
			if (ids.IsEmpty()) return;
			this.BuildSearchConditionByMachineId(conds, ids);
		}
		internal void BuildSearchConditionByMachineUuid(List<TargetCondition> conds, IEnumerable<HostDesignator> hostDesignators)
		{
			// Only MachineUuid designators contribute here. Path designators are handled
			// elsewhere.
			hostDesignators = hostDesignators.Where(e => e.Type == HostDesignatorType.MachineUuid);
			if (hostDesignators.IsEmpty()) return;
			var uuids = hostDesignators.Select(e => e.MachineUuid).Where(e => e.IsNotEmpty()).Distinct().ToList();
			if (uuids.IsEmpty()) return;
			this.BuildSearchConditionByMachineUuid(conds, uuids);
		}
		internal void BuildSearchConditionByVirtualViewPath(List<TargetCondition> conds, IEnumerable<HostDesignator> hostDesignators)
		{
			// Any virtual-view-path designator fails the whole request, and the message lists
			// every such designator.
			hostDesignators = hostDesignators.Where(e => e.Type == HostDesignatorType.VirtualViewPath);
			if (hostDesignators.IsEmpty()) return;
			throw new HttpInvalidArgumentException(string.Format("Virtual view path not supported: {0}", hostDesignators.Join(", ")));
		}
		/// <summary>
		/// Both host and machine assignment are required, so the returned ids have the same order
		/// and length as the validated, de-duplicated hosts.
		/// </summary>
		public Guid[] EnumerateHostIdByHostDesignator(IEnumerable<string> hosts)
		{
			return this.EnumerateHostDetailByHostDesignator(hosts, true)
				.Select(e => e.HostId)
				.ToArray();
		}
		public Guid[] EnumerateMachineIdByHostDesignator(IEnumerable<string> hosts)
		{
			return this.EnumerateHostDetailByHostDesignator(hosts, true)
				.Select(e => e.MachineId)
				.ToArray();
		}
		public HostModels GetHostDetailByHostDesignator(string hostDesignator)
		{
			return this.GetHostDetailByHostDesignator(hostDesignator, true);
		}
		public HostModels GetHostDetailByHostDesignator(string hostDesignator, bool ensureMachineAssigned)
		{
			return this.GetHostDetailByHostDesignator(hostDesignator, MachineType.None, ensureMachineAssigned, true);
		}
		public HostModels GetVMByHostDesignator(string hostDesignator)
		{
			return this.GetHostDetailByHostDesignator(hostDesignator, MachineType.VirtualMachine, true, true);
		}
		public HostModels GetVMServerByHostDesignator(string hostDesignator)
		{
			return this.GetHostDetailByHostDesignator(hostDesignator, MachineType.VMServer, true, true);
		}
		public HostModels GetHostDetailByHostDesignator(string hostDesignator, MachineType machineType, bool ensureMachineAssigned, bool ensureHostAssigned)
		{
			// First cannot fail on an empty result here, because a single designator either yields
			// one model or throws during validation.
			return this.EnumerateHostDetailByHostDesignator(new[] { hostDesignator }, machineType, ensureMachineAssigned, ensureHostAssigned).First();
		}
		public HostModels GetHostDetail(Machine machine)
		{
			// Returns null when EnumerateHostDetail yields nothing for the machine.
			return this.EnumerateHostDetail(new[] { machine }).FirstOrDefault();
		}
		public string GetHostStatus(Machine machine)
		{
			// A powered-on machine reports "running" only when its operating system is also on,
			// and "poweron" otherwise. Power states not listed here map to "unknown".
			switch (machine.PowerStatus)
			{
				case PowerStatus.On:
					return machine.OperatingSystemStatus == OperatingSystemStatus.On ? "running" : "poweron";
				case PowerStatus.Suspend:
					return "suspend";
				case PowerStatus.Off:
					return "poweroff";
			}
			return "unknown";
		}

		/// <summary>
		/// Order matters here: a stale definition at the same path is removed, then the host is
		/// created with its first address, reloaded by path to get its identifier, and only then
		/// given profiles and its remaining addresses.
		/// </summary>
		public ServerDefinition CreateHostDefinition(string hostName, string groupPath, ServerGroup group,
			MachineProfile machineProfile,
			CustomProfile hostProfile,
			IEnumerable<IpAddressDefinition> addressDefinitions,
			Dictionary<string, bool> updatePassword)
		{
			var fullpath = PathUtils.Join(groupPath, hostName);
			var host = new ServerDefinition { HostName = hostName, AutoAssignFlag = true };

			// Throws a conflict if the path is already used by a host with a machine or one
			// creating a VM, so no new definition is created in that case.
			DeleteExistingHostDefinition(fullpath);

			// The NIC 1 index 1 address goes in with the create call. If no such entry exists,
			// null is passed and every address is added afterwards.
			var firstAddress = addressDefinitions
			.FirstOrDefault(e => e.NicNumber == 1 && e.NicIndex == 1);
			Client.CreateHost(group.Identifier, host, 1, firstAddress, null);
			// Machine assignment is not required because a freshly created definition has no
			// machine yet.
			var hostModel = GetHostDetailByHostDesignator(fullpath, false).ServerDefinition;

			Logger.Trace("Create host definition: Name={0}, Id={1}", hostModel.HostName, hostModel.Identifier);
			SetMachineProfile(hostModel, machineProfile);
			SetHostProfile(hostModel, hostProfile, updatePassword);
			// The exclusion uses reference identity, so only the exact object sent with CreateHost
			// is skipped. Another entry with equal values is still created.
			SetIpAddressDefinitions(hostModel, addressDefinitions.Where(e => !ReferenceEquals(e, firstAddress)));

			return hostModel;
		}

		/// <summary>
		/// A missing host is not an error and is silently ignored. Only a definition with no
		/// machine and no VM being created is deleted.
		/// </summary>
		internal void DeleteExistingHostDefinition(string fullpath)
		{
			try
			{
				var hostModel = GetHostDetailByHostDesignator(fullpath, false);
				if (hostModel.IsMachineAssigned)
					throw new HttpHostConflictException(fullpath);
				if (hostModel.IsCreatingVM)
					throw new HttpHostConflictException(fullpath);
				DeleteHostDefinition(hostModel.ServerDefinition);
			}
			catch (HttpHostNotFoundException)
			{
			}
		}

		public void DeleteHostDefinition(ServerDefinition host)
		{
			Logger.Trace("Delete host definition: Name={0}, Id={1}", host.HostName, host.Identifier);
			Client.DeleteServerDefinition(host.Identifier);
		}

		/// <summary>
		/// Nothing is sent when there is neither a template nor software. When a template is given,
		/// its relation goes first in the list, at the DefaultOnlineServerDef point with priority
		/// 1.
		/// </summary>
		public void SetSoftwares(ServerDefinition host, Scenario template, IEnumerable<ScenarioModels> softwares)
		{
			if (template == null && softwares.IsEmpty()) return;
			var requests = new List<ScenarioModels>();

			if (template != null)
			{
				var relation = new ScenarioRelation
				{
					ScenarioId = template.Identifier,
					ScenarioPoint = ScenarioPoint.DefaultOnlineServerDef,
					Priority = 1,
				};
				requests.Add(new ScenarioModels(template, relation));
			}

			if (softwares.IsNotEmpty())
				requests.AddRange(softwares);

			var logic = LogicFactory.Get<ISoftwareLogic>();
			logic.SetScenarioRelations(host, requests);
		}

		#endregion

		#region Profiles
		public MachineProfile GetMachineProfile(Machine machine)
		{
			// The transaction scope covers only the profile read. The CPU and memory fill-in below
			// may still add values not stored in the CMDB.
			using (var session = Cmdb.Default.GetTransaction())
			{
				var dao = session.GetDao<ConfigurationManagement.Dao.MachineProfile>();
				dao.ExtendedParameterFlag = false;
				var model = dao.GetMachineProfile(machine.ToCmdbModel()).ToUcModel();
				// When no profile is stored, the result is a blank profile with source Unknown
				// named after the machine, so callers always get a ComputerSystemProfile.
				if (model == null)
				{
					model = new MachineProfile();
					model.ComputerSystemProfile = new ComputerSystemProfile();
					model.ComputerSystemProfile.SourceName = machine.Name;
					model.ComputerSystemProfile.Source = ProfileSource.Unknown;
				}
				SetCpuProfileIfNeed(machine, model);
				SetMemoryProfileIfNeed(machine, model);
				return model;
			}
		}
		internal void SetCpuProfileIfNeed(Machine machine, MachineProfile r)
		{
			// The fill-in is skipped for virtual machines and for profiles that already have a
			// positive CPU quantity. For example, a physical machine with no CpuProfile and 4 CPUs
			// gets a new CpuProfile with source Machine and VirtualQuantity 4.
			if (machine.Type.IsSet(MachineType.VirtualMachine) || (r.CpuProfile != null && r.CpuProfile.VirtualQuantity > 0))
				return;

			var cpus = GetCpuCount(machine);
			// A count of zero leaves the profile untouched, so a missing CpuProfile stays null.
			if (cpus == 0) return;

			if (r.CpuProfile == null) r.CpuProfile = new ResourceAllocationBase { Source = ProfileSource.Machine };
			r.CpuProfile.VirtualQuantity = cpus;
		}
		internal void SetMemoryProfileIfNeed(Machine machine, MachineProfile r)
		{
			// Same rule as for CPU. Virtual machines and profiles with a positive memory quantity
			// are left alone, and a size of zero adds nothing.
			if (machine.Type.IsSet(MachineType.VirtualMachine) || (r.MemoryProfile != null && r.MemoryProfile.VirtualQuantity > 0))
				return;

			var size = GetMemorySize(machine);
			if (size == 0) return;

			if (r.MemoryProfile == null) r.MemoryProfile = new ResourceAllocationBase { Source = ProfileSource.Machine };
			r.MemoryProfile.VirtualQuantity = size;
		}

		public CustomProfile GetHostProfile(ServerDefinition host)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				var dao = session.GetDao<ConfigurationManagement.Dao.CustomProfile>();
				dao.ExtendedParameterFlag = false;
				var model = dao.GetCustomProfile(host.ToCmdbModel()).ToUcModel();
				// The fallback profile is marked as sourced from the host itself and named after
				// the host name.
				if (model == null)
				{
					model = new CustomProfile();
					model.OsCustomSetting = new OsCustomSetting();
					model.OsCustomSetting.SourceName = host.HostName;
					model.OsCustomSetting.Source = ProfileSource.Host;
				}
				return model;
			}
		}

		public IEnumerable<IpAddressDefinition> GetIPAddressDefinitions(ServerDefinition host)
		{
			return Client.EnumerateIPAddressDefinitionByServerDefinitionId(host.Identifier);
		}

		public void SetMachineProfile(ServerDefinition host, MachineProfile machineProfile)
		{
			// A null profile means "leave unchanged", not "clear".
			if (machineProfile == null) return;

			Client.SetMachineProfile(ElementType.ServerDefinition, host.Identifier, machineProfile);
		}

		public void SetHostProfile(ServerDefinition host, CustomProfile hostProfile, Dictionary<string, bool> updatePassword)
		{
			// A null profile means "leave unchanged". updatePassword is passed through as given.
			if (hostProfile == null) return;

			Client.SetHostProfile(ElementType.ServerDefinition, host.Identifier, hostProfile, updatePassword);
		}

		internal void SetIpAddressDefinitions(ServerDefinition host, IEnumerable<IpAddressDefinition> addressDefinitions)
		{
			// Each address is created with a separate call. An exception stops the loop, and
			// definitions already created stay in place.
			foreach (var def in addressDefinitions)
				Client.CreateIPAddressDefinition(host.Identifier, def);
		}

		public void UpdateIPAddressDefinitions(ServerDefinition host, NetworkProfileRequests networkProfiles, ApiVersion ver)
		{
			if (networkProfiles.IsEmpty()) return;
			// Each network profile becomes one NIC-number/address-list pair. Two profiles with the
			// same NicNumber stay separate pairs and are both processed.
			var addresses = networkProfiles.Select(e =>
				new KeyValuePair<int, IEnumerable<Models.Base.IPAddressDefinition>>(e.NicNumber, e.IPAddresses));

			this.UpdateIPAddressDefinitions(host, addresses, ver);
		}

		internal void UpdateIPAddressDefinitions(ServerDefinition host, IEnumerable<KeyValuePair<int, IEnumerable<Models.Base.IPAddressDefinition>>> addressesByNicNumbers, ApiVersion ver)
		{
			if (addressesByNicNumbers.IsEmpty()) return;
			// This snapshot is taken once. Every request in the loop below is matched against it,
			// not against definitions created or changed earlier in the same loop.
			var baseDefinitions = GetIPAddressDefinitions(host);

			// Requests are applied by ascending NIC number, then ascending address index, which
			// makes the outcome deterministic when entries touch the same slot.
			foreach (var pair in addressesByNicNumbers.OrderBy(e => e.Key))
			{
				if (pair.Value.IsEmpty()) continue;

				foreach (var addr in pair.Value.OrderBy(e => e.Index))
				{
					var logmsg = string.Format("RequestType={0}, NicNumber={1}, Index={2}, IPAddress={3}, ManagementLan={4}",
						addr.RequestType, pair.Key, addr.Index, addr.IPAddress, addr.ManagementLan);

					// A failing address is logged and skipped, so the remaining requests for this
					// host still run.
					try
					{
						Logger.Trace("Updating IPAddress definitions: {0}", logmsg);
						UpdateIPAddressDefinition(host, baseDefinitions, pair.Key, addr, ver);
					}
					catch (Exception e)
					{
						Logger.Exception(e, "Failed to update IPAddress definitions: {0}", logmsg);
					}
				}
			}

			// After the updates, only the first monitoring address in NicNumber/NicIndex order
			// keeps its flag. For example, if NIC 1 index 2 and NIC 2 index 1 are both monitoring,
			// the NIC 2 entry is cleared and saved.
			string monitoringIP = null;
			foreach (var def in GetIPAddressDefinitions(host).OrderBy(e => e.NicNumber).ThenBy(e => e.NicIndex))
			{
				if (!def.Monitoring) continue;
				if (monitoringIP != null)
				{
					Logger.Warn("Updating duplicated monitoring IPAddress definitions: (NicNumber={0}, Index={1}, IPAddress={2}, current monitoring IPAddress={3})",
						def.NicNumber, def.NicIndex - 1, def.IpAddress, monitoringIP);
					def.Monitoring = false;
					Client.UpdateIPAddressDefinition(def);
				}
				else
				{
					monitoringIP = def.IpAddress.SafeToString();
					continue;
				}
			}
		}

		/// <summary>
		/// The existing definition is matched on the NIC number and NIC index of the converted
		/// request, not on the raw web model.
		/// </summary>
		internal void UpdateIPAddressDefinition(ServerDefinition host, IEnumerable<IpAddressDefinition> baseDefinitions, int nicNumber, Models.Base.IPAddressDefinition addr, ApiVersion ver)
		{
			var logic = LogicFactory.Get<IProfileLogic>();
			var request = logic.CreateIPAddressDefinitionFromWebModel(nicNumber, addr, ver);
			var baseRequest = baseDefinitions.FirstOrDefault(e => e.NicNumber == request.NicNumber && e.NicIndex == request.NicIndex);
			var type = addr.RequestType.ToEnum<WebNetworkProfileRequest>("NetworkProfiles.IPAddresses.RequestType");

			// A None request type is a no-op.
			if (type == WebNetworkProfileRequest.None) return;

			// Add and Modify are treated alike. The request creates the address when no definition
			// exists at that slot and overwrites the existing one otherwise, logging a warning
			// when the requested type does not match.
			if (type == WebNetworkProfileRequest.Add || type == WebNetworkProfileRequest.Modify)
			{
				if (request.IpAddress != null)
				{
					if (baseRequest == null)
					{
						if (type == WebNetworkProfileRequest.Modify) Logger.Warn("Treat modify request as add request because base IPAddressDefinition does not exists.");
						Client.CreateIPAddressDefinition(host.Identifier, request);
					}
					else
					{
						if (type == WebNetworkProfileRequest.Add) Logger.Warn("Treat add request as modify request because base IPAddressDefinition exists.");
						baseRequest.IpVersion = request.IpVersion;
						baseRequest.IpAddress = request.IpAddress;
						baseRequest.Gateway = request.Gateway;
						baseRequest.Monitoring = request.Monitoring;
						// IPv6 clears the netmask and keeps the prefix length. IPv4 keeps the
						// netmask and sets the prefix length to 0, so the unused form is never
						// left stale.
						if (request.IpVersion.IsIPv6())
						{
							baseRequest.NetMask = null;
							baseRequest.SubnetPrefixLength = request.SubnetPrefixLength;
						}
						else
						{
							baseRequest.NetMask = request.NetMask;
							baseRequest.SubnetPrefixLength = 0;
						}
						Client.UpdateIPAddressDefinition(baseRequest);
					}
					return;
				}
			}

			// This branch is also reached by an Add or Modify whose converted address is null.
			// That deletes the existing slot, or only warns if the slot is empty.
			if (type == WebNetworkProfileRequest.Delete || request.IpAddress == null)
			{
				if (baseRequest == null)
				{
					Logger.Warn("Ignore delete request with deleted IPAddress.");
				}
				else
				{
					Client.DeleteIPAddressDefinition(baseRequest.Identifier);
				}
			}
		}

		#endregion

		#region View Path
		/// <summary>
		/// Opens its own transaction for callers that have none. The overload below takes an open
		/// one.
		/// </summary>
		public Dictionary<ViewType, string> GetMachineViewPath(HostModels details)
		{
			using (var session = Cmdb.Default.GetTransaction())
				return this.GetMachineViewPath(session, details);
		}
		/// <summary>
		/// Views are added cumulatively. VirtualView is added for VMs and VM servers, ResourceView
		/// only for managed machines, and GroupView only when the machine is also running. For
		/// example, a managed VM server that is not running gets VirtualView and ResourceView. A
		/// value can be null when the host or machine is not assigned.
		/// </summary>
		public Dictionary<ViewType, string> GetMachineViewPath(Transaction session, HostModels details)
		{
			var ret = new Dictionary<ViewType, string>();
			if (details.Machine.IsVM() || details.Machine.IsVMServer())
				ret[ViewType.VirtualView] = GetMachineVirtualViewPath(session, details);
			if (details.Machine.ManagedStatus != ManagedStatus.Managed)
				return ret;

			ret[ViewType.ResourceView] = GetMachineResourceViewPath(session, details);
			if (details.Machine.RunningStatus != RunningStatus.On)
				return ret;

			ret[ViewType.GroupView] = GetMachineGroupViewPath(session, details);
			return ret;
		}
		internal string GetMachineGroupViewPath(Transaction session, HostModels details)
		{
			if (!details.IsHostAssigned) return null;
			var logic = LogicFactory.Get<IGroupLogic>();
			// The lambda computes the path with the caller's session. A path already cached for
			// this owner group is reused without querying.
			var groupPath = this.GroupPathCache.Get(details.ServerDefinition.OwnerGroupId, (id) => logic.GetGroupFullPath(session, id));
			return PathUtils.Join(groupPath, details.HostName);
		}
		internal string GetMachineResourceViewPath(Transaction session, HostModels details)
		{
			if (!details.IsMachineAssigned) return null;

			// A machine with no parent resource group is joined to an empty group path, and the
			// result still gets the "resource:" prefix.
			var groupPath = "";
			var logic = LogicFactory.Get<IPhysicalGroupLogic>();
			var parent = logic.FindParentResourceGroup(session, details.MachineId);
			if (parent != null)
			{
				groupPath = this.GroupPathCache.Get(parent.Identifier, id => logic.GetGroupFullPath(session, id));
			}
			return "resource:" + PathUtils.Join(groupPath, details.MachineName);
		}
		internal string GetMachineVirtualViewPath(Transaction session, HostModels details)
		{
			if (!details.IsMachineAssigned) return null;
			var logic = LogicFactory.Get<IVirtualViewLogic>();
			return logic.GetMachineVirtualViewPath(session, details.Machine);
		}

		public HostDesignators GetHostDesignator(HostModels details)
		{
			using (var session = Cmdb.Default.GetTransaction())
				return this.GetHostDesignator(session, details);
		}
		public HostDesignators GetHostDesignator(Transaction session, HostModels details)
		{
			var path = this.GetMachineViewPath(session, details);

			// UUID is always filled from MachineUuid. Each path comes from the views
			// GetMachineViewPath produced for this host.
			return new HostDesignators
			{
				UUID = details.MachineUuid.ToString(),
				Path = path.SafeGetValue(ViewType.GroupView),
				ResourceViewPath = path.SafeGetValue(ViewType.ResourceView),
				VirtualViewPath = path.SafeGetValue(ViewType.VirtualView),
			};
		}

		public string GetHostFullPath(ServerDefinition host)
		{
			// A null host or one without an identifier yields null without a group lookup.
			if (host == null || host.Identifier.IsEmpty())
				return null;

			return this.GetHostFullPath(host.OwnerGroupId, host.HostName);
		}

		public string GetHostFullPath(Guid groupId, string hostName)
		{
			var logic = this.LogicFactory.Get<IGroupLogic>();
			var groupPath = logic.GetGroupFullPath(groupId);
			// An unknown group yields null, not a path made of the host name alone.
			if (groupPath == null) return null;

			return PathUtils.Join(groupPath, hostName);
		}

		/// <summary>
		/// Same as the overload above, but reads the group path inside the caller's transaction.
		/// </summary>
		public string GetHostFullPath(Transaction session, Guid groupId, string hostName)
		{
			var logic = this.LogicFactory.Get<IGroupLogic>();
			var groupPath = logic.GetGroupFullPath(session, groupId);
			if (groupPath == null) return null;

			return PathUtils.Join(groupPath, hostName);
		}

		public string GetHostFullPath(string groupPath, string hostName)
		{
			// Joins the given path without any lookup. A null group path yields null.
			if (groupPath == null) return null;

			return PathUtils.Join(groupPath, hostName);
		}
		#endregion

		public Models.Responses.Hosts.v20131013.HostSearchResults SearchHost(string query)
		{
			if (query.IsBlank())
				throw new HttpInvalidArgumentException("Empty Host search query");

			// The query is split at the first colon only, so the value may contain colons. For
			// example, "key:a:b" selects the logic for "key" and searches for "a:b".
			var tokens = query.Split(new[] { ':' }, 2);
			if (tokens.Length != 2)
				throw new HttpInvalidArgumentException(string.Format("Invalid Host search query format: {0}", query));

			var factory = this.LogicFactory.Get<HostSearchLogicFactory>();
			var logic = factory.Create(tokens[0]);
			// The factory returns null for a key it does not support, which is reported as an
			// invalid argument and not as an empty result.
			if (logic == null)
				throw new HttpInvalidArgumentException(string.Format("Unsupported Host search query: {0}", query));

			return logic.Search(tokens[1]);
		}
	}
}
