using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Logics
{
	/// <summary>
	/// The host searches of HostLogic: hosts by path (group path and host name) from the groups'
	/// host lists of the management server, and machines by UUID or identifier with the host each
	/// is assigned to in the configuration database; a machine's settings, NICs and profile.
	/// </summary>
	public partial class HostLogic
	{
		public Dictionary<HostDesignator, HostModels> SearchHostDetailByHostDesignator(IEnumerable<HostDesignator> hostDesignators)
		{
			var conds = new List<TargetCondition>();
			BuildSearchConditionByVirtualViewPath(conds, hostDesignators);
			BuildSearchConditionByMachineUuid(conds, hostDesignators);

			var ret = new Dictionary<HostDesignator, HostModels>();
			var byUuid = Search(conds).ToList();
			var groupLogic = LogicFactory.Get<IGroupLogic>();
			var hostsByGroup = new Dictionary<string, List<HostModels>>(StringComparer.OrdinalIgnoreCase);
			foreach (var hd in hostDesignators.Distinct())
			{
				HostModels found = null;
				if (hd.Type == HostDesignatorType.MachineUuid)
				{
					found = byUuid.FirstOrDefault(e => e.Machine.Uuid == hd.MachineUuid);
				}
				else if (hd.Type == HostDesignatorType.FullPath)
				{
					List<HostModels> hosts;
					if (!hostsByGroup.TryGetValue(hd.GroupPath ?? "", out hosts))
					{
						try
						{
							var group = groupLogic.GetServerGroup(hd.GroupPath);
							hosts = groupLogic.EnumerateHostDetailByGroup(group).ToList();
						}
						catch (HttpGroupNotFoundException)
						{
							hosts = new List<HostModels>();
						}
						hostsByGroup[hd.GroupPath ?? ""] = hosts;
					}
					found = hosts.FirstOrDefault(e => string.Equals(e.HostName, hd.HostName, StringComparison.OrdinalIgnoreCase));
				}
				if (found != null)
				{
					ret[hd] = found;
				}
			}
			return ret;
		}

		public IEnumerable<HostModels> EnumerateHostDetail(IEnumerable<Machine> machines)
		{
			var conds = new List<TargetCondition>();
			BuildSearchConditionByMachineId(conds, machines);
			return Search(conds).ToList();
		}

		internal void BuildSearchConditionByMachineUuid(List<TargetCondition> conds, List<Guid> uuids)
		{
			conds.Add(new TargetCondition(m => m.Uuid, uuids));
		}

		internal void BuildSearchConditionByMachineId(List<TargetCondition> conds, List<Guid> ids)
		{
			conds.Add(new TargetCondition(m => m.Identifier, ids));
		}

		/// <summary>
		/// The machines that meet any condition, each with the host it is assigned to (none when it
		/// has no host).
		/// </summary>
		internal IEnumerable<HostModels> Search(List<TargetCondition> conds)
		{
			if (conds.Count == 0)
			{
				return Enumerable.Empty<HostModels>();
			}
			var machines = Client.EnumerateMachine().AsSafeEnumerable().Where(m => conds.Any(c => c.Match(m))).ToList();
			using (var session = Cmdb.Default.GetTransaction())
			{
				var dao = session.GetDao<Dao.ServerDefinition>();
				return machines.Select(m => new HostModels(dao.Read(m), m)).ToList();
			}
		}

		/// <summary>
		/// The host of the identifier with the machine assigned to it, or null.
		/// </summary>
		public HostModels GetHostDetail(Transaction session, Guid hostId)
		{
			var host = session.GetDao<Dao.ServerDefinition>().Read(hostId);
			if (host == null)
			{
				return null;
			}
			var machine = host.MachineId.IsEmpty() ? null : session.GetDao<Dao.Machine>().Read(host.MachineId);
			return new HostModels(host, machine);
		}

		public MachineSettings GetMachineSettings(Machine machine)
		{
			return Client.GetMachineSettingsByMachineId(machine.Identifier);
		}

		/// <summary>
		/// The MAC addresses of the machine's NICs, numbered from 1 in the order of their location.
		/// </summary>
		public Dictionary<int, string> GetMacAddress(Machine machine)
		{
			var nics = EnumerateParts(machine, PartsType.Nic).OrderBy(e => e.Location, StringComparer.Ordinal).ToList();
			return Enumerable.Range(0, nics.Count).ToDictionary(i => i + 1, i => nics[i].Address);
		}

		/// <summary>
		/// The machine's processors, summed over its processor parts (0 when it has none).
		/// </summary>
		internal int GetCpuCount(Machine machine)
		{
			return EnumerateParts(machine, PartsType.Processor).Sum(e => e.Quantity);
		}

		/// <summary>
		/// The machine's memory (MB), summed over its memory parts, as the web console shows it.
		/// </summary>
		internal int GetMemorySize(Machine machine)
		{
			return EnumerateParts(machine, PartsType.Memory).Sum(e => e.Spec);
		}

		private List<Parts> EnumerateParts(Machine machine, PartsType type)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				return session.GetDao<Dao.Parts>().Enumerate(machine.ToCmdbModel(), type).ToList();
			}
		}

		/// <summary>
		/// The profile stored for the host (the definition's own, with its source).
		/// </summary>
		public MachineProfile GetMachineProfile(ServerDefinition host)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				var dao = session.GetDao<Dao.MachineProfile>();
				dao.ExtendedParameterFlag = false;
				var model = dao.GetMachineProfile(host.ToCmdbModel()).ToUcModel();
				if (model == null)
				{
					model = new MachineProfile();
					model.ComputerSystemProfile = new ComputerSystemProfile();
					model.ComputerSystemProfile.SourceName = host.HostName;
					model.ComputerSystemProfile.Source = ProfileSource.Host;
				}
				return model;
			}
		}
	}
}
