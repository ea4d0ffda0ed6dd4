using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>What the builders look up in the configuration DB: the managers, datacenters, hardware and templates around a model.</summary>
	internal sealed partial class CmdbController
	{
		private const int VMServerCapacity = 100;

		/// <summary>The capacity a new VM server gets: the environment setting VMSDefaultCapacity, else 100.</summary>
		public int DefaultVMServerCapacity
		{
			get
			{
				GeneralParameter parameter = session.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read("VMSDefaultCapacity");
				int capacity;
				return parameter != null && Int32.TryParse(parameter.Value, out capacity) ? capacity : VMServerCapacity;
			}
		}

		public bool IsVMManager(Manager manager)
		{
			switch (manager.Type)
			{
				case ManagerType.VirtualCenter:
				case ManagerType.StandaloneEsxManager:
				case ManagerType.HyperVManager:
				case ManagerType.HyperVCluster:
				case ManagerType.XenManager:
				case ManagerType.KvmManager:
				case ManagerType.VMManager:
				case ManagerType.VMWebManager:
					return true;
			}
			return false;
		}

		public bool IsVMServer(Manager manager)
		{
			switch (manager.Type)
			{
				case ManagerType.Esx:
				case ManagerType.Gsx:
				case ManagerType.AloneVMServer:
				case ManagerType.HyperVHost:
				case ManagerType.XenHost:
				case ManagerType.KvmHost:
				case ManagerType.VMHostManager:
				case ManagerType.VmServer:
				case ManagerType.Vms:
					return true;
			}
			return false;
		}

		/// <summary>The machine the VM server runs on.</summary>
		public Machine GetVMServerMachine(Manager vmServer)
		{
			return Dao.Machine.Read(vmServer.InstalledMachineId);
		}

		/// <summary>The VM server that runs on the machine.</summary>
		public Manager GetVMServerManager(Machine vmServerMachine)
		{
			foreach (Manager manager in Dao.Manager.Enumerate())
				if (manager.InstalledMachineId == vmServerMachine.Identifier && IsVMServer(manager)) return manager;
			return null;
		}

		/// <summary>The VM server the VM is on.</summary>
		public Manager GetVMServer(Machine vm)
		{
			foreach (Manager manager in Dao.Manager.Enumerate(vm))
				if (IsVMServer(manager)) return manager;
			return null;
		}

		/// <summary>The manager's id; for a VM, the id of the VM server it is on (or Guid.Empty).</summary>
		public Guid GetManagerId(Manager manager)
		{
			return manager.Identifier;
		}

		public Guid GetManagerId(Machine vm)
		{
			Manager vmServer = GetVMServer(vm);
			return vmServer == null ? Guid.Empty : vmServer.Identifier;
		}

		public IEnumerable<PhysicalGroup> EnumerateDatacenter(Machine machine)
		{
			List<PhysicalGroup> datacenters = new List<PhysicalGroup>();
			foreach (PhysicalGroup group in Dao.PhysicalGroup.Enumerate(machine))
				if (group.Type == PhysicalGroupType.DataCenter) datacenters.Add(group);
			return datacenters;
		}

		public PhysicalGroup GetDatacenter(Machine machine)
		{
			foreach (PhysicalGroup datacenter in EnumerateDatacenter(machine)) return datacenter;
			return null;
		}

		/// <summary>The VM manager of the datacenter.</summary>
		public Manager GetVMManager(PhysicalGroup datacenter)
		{
			foreach (Manager manager in Dao.Manager.Enumerate(datacenter))
				if (IsVMManager(manager)) return manager;
			return null;
		}

		/// <summary>The VM manager of the VM server's machine (through its datacenter).</summary>
		public Manager GetVMManager(Machine vmServerMachine)
		{
			foreach (PhysicalGroup datacenter in EnumerateDatacenter(vmServerMachine))
			{
				Manager vmManager = GetVMManager(datacenter);
				if (vmManager != null) return vmManager;
			}
			return null;
		}

		/// <summary>The VMs on the VM servers of the VM manager's datacenters.</summary>
		public IEnumerable<Machine> EnumerateVMFromVMServer(Manager vmManager)
		{
			List<Machine> vms = new List<Machine>();
			foreach (PhysicalGroup datacenter in Dao.PhysicalGroup.Enumerate(vmManager))
				foreach (Machine vmServerMachine in Dao.Machine.Enumerate(datacenter))
				{
					Manager vmServer = GetVMServerManager(vmServerMachine);
					if (vmServer == null) continue;
					foreach (Machine vm in Dao.Machine.Enumerate(vmServer))
						if ((vm.Type & MachineType.VM) == MachineType.VM) vms.Add(vm);
				}
			return vms;
		}

		/// <summary>The VMs related to the VM manager itself.</summary>
		public IEnumerable<Machine> EnumerateVMDirectly(Manager vmManager)
		{
			List<Machine> vms = new List<Machine>();
			foreach (Machine machine in Dao.Machine.Enumerate(vmManager))
				if ((machine.Type & MachineType.VM) == MachineType.VM) vms.Add(machine);
			return vms;
		}

		/// <summary>The machine's hardware inventory.</summary>
		public PartsGroup GetPartsGroup(Machine machine)
		{
			foreach (PartsGroup group in Dao.PartsGroup.Enumerate(machine, PartsGroupType.HwInventory)) return group;
			return null;
		}

		/// <summary>The parts group the part is in.</summary>
		public PartsGroup GetPartsGroup(Parts parts)
		{
			foreach (PartsGroup group in Dao.PartsGroup.Enumerate(parts)) return group;
			return null;
		}

		/// <summary>The HBA the disk partition is reached through.</summary>
		public Parts GetHba(DiskPartition diskPartition)
		{
			foreach (Parts parts in Dao.Parts.Enumerate(diskPartition))
				if (parts.Type == PartsType.Hba) return parts;
			return null;
		}

		/// <summary>The template image the (replica) VM belongs to.</summary>
		public ScenarioImage GetScenarioImage(Machine vm)
		{
			foreach (ScenarioImage image in Dao.ScenarioImage.Enumerate(vm)) return image;
			return null;
		}

		/// <summary>Takes over the image's new places (name, host, location, path) where given; true when it changed.</summary>
		public bool UpdateScenarioImage(ScenarioImage image, string name, string hostName, string location, string path)
		{
			ScenarioImage current = Dao.ScenarioImage.Read(image.Identifier);
			if (current == null) return false;
			bool changed = false;
			if (!String.IsNullOrEmpty(name) && current.Name != name) { current.Name = name; changed = true; }
			if (!String.IsNullOrEmpty(hostName) && current.HostName != hostName) { current.HostName = hostName; changed = true; }
			if (!String.IsNullOrEmpty(location) && current.Location != location) { current.Location = location; changed = true; }
			if (!String.IsNullOrEmpty(path) && current.Path != path) { current.Path = path; changed = true; }
			if (!changed) return false;
			Dao.ScenarioImage.Update(current);
			Logger.Cmdb.Trace(Resource.Cmdb_Updated, current);
			return true;
		}

		/// <summary>Gives each machine a summary and fills what it lacks from the configuration DB: name and statuses, sockets and cores, vCPUs and memory.</summary>
		public void ComplementMachineSummary(ICollection<Machine> machines, Dictionary<Guid, MachineSummary> machineSummary)
		{
			foreach (Machine machine in machines)
			{
				MachineSummary summary;
				if (!machineSummary.TryGetValue(machine.Identifier, out summary) || summary == null)
					machineSummary[machine.Identifier] = summary = new MachineSummary();
				Machine stored = Dao.Machine.Read(machine.Identifier) ?? machine;
				if (summary.MachineBasic == null)
					summary.MachineBasic = new MachineBasic { Name = stored.Name, PowerStatus = stored.PowerStatus, OperatingSystemStatus = stored.OperatingSystemStatus };
				PartsGroup group = GetPartsGroup(stored);
				if (group == null) continue;
				if (summary.PhysicalCpu == null)
					summary.PhysicalCpu = new PhysicalProcessor { NumSockets = group.CpuSockets, NumCores = group.CpuCores, NumLogicalProcessors = group.LogicalCpus };
				List<Parts> parts = new List<Parts>(Dao.Parts.Enumerate(group));
				if (summary.VirtualCpu == null) summary.VirtualCpu = GetHardwareResource(parts, PartsType.Processor);
				if (summary.Memory == null) summary.Memory = GetHardwareResource(parts, PartsType.Memory);
			}
		}

		private static HardwareResource GetHardwareResource(List<Parts> parts, PartsType type)
		{
			HardwareResource resource = new HardwareResource();
			foreach (Parts p in parts)
			{
				if (p.Type != type) continue;
				resource.VirtualQuantity += p.Quantity;
				resource.Limit += p.Limit;
			}
			return resource;
		}
	}
}
