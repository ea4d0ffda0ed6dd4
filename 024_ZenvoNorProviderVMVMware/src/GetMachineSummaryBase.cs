/*
 * Reads summaries of VMs and VM servers. The machines are grouped by manager, then each manager is
 * connected to and one summary is built per machine by a builder that matches the machine's kind.
 * Each builder first adds the managed objects it needs (the VM, its host, datastores) to a shared
 * pack. The pack refreshes them together, and only then are the values read from the refreshed
 * objects. The scope flags decide whether datastores are gathered. A manager whose connection
 * fails, or a machine whose building throws OperationException, is logged and left out of
 * MachineSummary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What part of a machine's summary is read: its summary (state, CPUs, memory, load), its
    /// storages, or both.
    /// </summary>
    internal class MachineSummaryScopeUtils
    {
        internal readonly MachineSummaryScope Scope;

        internal MachineSummaryScopeUtils(MachineSummaryScope scope)
        {
            this.Scope = scope;
        }

        /// <summary>
        /// Each property tests one bit of the flag set, whatever else is set, so a scope combining
        /// Summary and Storages makes both properties true.
        /// </summary>
        internal bool Summary { get { return (this.Scope & MachineSummaryScope.Summary) != 0; } }

        internal bool Storages { get { return (this.Scope & MachineSummaryScope.Storages) != 0; } }
    }

    /// <summary>
    /// Base of the reading of machines' summaries: the derived class sorts the machines by the
    /// manager that runs them (CreateMachineList, AddMachineList); each manager is then connected
    /// to, and each of its VMs and VM servers summarized (MachineSummary, by machine id). A machine
    /// that cannot be read has no summary.
    /// </summary>
    public abstract class GetMachineSummaryBase : EntityOperation, IGetMachineSummary
    {
        protected readonly ICollection<Machine> Machines;
        private readonly MachineSummaryScopeUtils scope;

        /// <summary>
        /// Keyed by manager identifier; the two machine lists below need an entry for every manager
        /// here, since AddMachineList and WorkerImpl index them directly and a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        protected readonly Dictionary<Guid, Manager> TargetManagerList = new Dictionary<Guid, Manager>();
        protected readonly Dictionary<Guid, List<Machine>> TargetVirtualMachineList = new Dictionary<Guid, List<Machine>>();
        protected readonly Dictionary<Guid, List<Machine>> TargetEsxMachineList = new Dictionary<Guid, List<Machine>>();

        /// <summary>
        /// Keyed by machine identifier and filled only for machines that were read successfully.
        /// </summary>
        public Dictionary<Guid, MachineSummary> MachineSummary { get; private set; }

        protected GetMachineSummaryBase(Manager manager, ICollection<Machine> machines, MachineSummaryScope scope)
            : base(manager, VMwareOperation.GetTimeout("GetMachineSummary", 300))
        {
            // A null collection becomes an empty list, so Machines is never null.
            this.Machines = machines ?? new List<Machine>();
            this.scope = new MachineSummaryScopeUtils(scope);
            this.MachineSummary = new Dictionary<Guid, MachineSummary>();
        }

        /// <summary>Sorts the machines by their managers (AddMachineList).</summary>
        protected abstract void CreateMachineList();

        /// <summary>Adds the machine to its manager's VMs or VM servers.</summary>
        protected void AddMachineList(Manager manager, Machine machine)
        {
            // VM servers go to the ESX list and every other machine is treated as a VM; the
            // manager's entries in both dictionaries must already exist.
            if (IsVMwareVMServer(machine))
            {
                this.TargetEsxMachineList[manager.Identifier].Add(machine);
            }
            else
            {
                this.TargetVirtualMachineList[manager.Identifier].Add(machine);
            }
        }

        protected override void WorkerImpl()
        {
            this.CreateMachineList();
            // A connection failure skips only that manager's machines; the other managers are
            // still read.
            foreach (Manager manager in this.TargetManagerList.Values)
            {
                Connection conn;
                try
                {
                    conn = this.GetConnection(manager);
                }
                catch (Exception ex)
                {
                    VMwareOperation.Trace.Log(manager.HostName + " : " + ex.Message);
                    continue;
                }
                foreach (Machine machine in this.TargetVirtualMachineList[manager.Identifier])
                {
                    // The builder is created inside Summarize's try block, so an
                    // OperationException while finding the VM is logged for this machine alone.
                    this.Summarize(machine, () => new VirtualMachineSummaryBuilder(machine, this.scope, this.FindVirtualMachine(conn, machine)));
                }
                foreach (Machine machine in this.TargetEsxMachineList[manager.Identifier])
                {
                    this.Summarize(machine, () => new HostSystemSummaryBuilder(machine, this.scope, this.FindHostSystem(conn, machine)));
                }
            }
            // Set to 100 only after every manager has been processed.
            this.ProgressPercentage = 100;
        }

        private void Summarize(Machine machine, Func<MachineSummaryBuilder> create)
        {
            try
            {
                // The order matters: every object is added to the pack first, RefreshAll is called
                // once for all of them, and only after that does Create read their properties.
                MachineSummaryBuilder builder = create();
                ManagedObjectPack pack = new ManagedObjectPack(builder.Self.Conn);
                builder.ScanVirtualMachines(pack);
                builder.ScanHostSystems(pack);
                builder.ScanDatastores(pack);
                pack.RefreshAll();
                // A machine listed twice keeps the result of its last read, since the entry is
                // overwritten.
                this.MachineSummary[machine.Identifier] = builder.Create();
            }
            catch (OperationException ex)
            {
                VMwareOperation.Trace.Log(machine.Name + " : " + ex.Message);
            }
        }
    }

    /// <summary>The summary of a VM: its state, guest addresses, CPUs, memory, load and datastores.</summary>
    internal class VirtualMachineSummaryBuilder : MachineSummaryBuilder
    {
        private readonly VirtualMachine vm;
        private HostSystem host;
        /// <summary>
        /// Stays empty unless ScanDatastores runs with the Storages scope, and GetStoragesImpl then
        /// returns no storages.
        /// </summary>
        private Datastore[] datastores = new Datastore[0];

        internal VirtualMachineSummaryBuilder(Machine machine, MachineSummaryScopeUtils scope, VirtualMachine vm)
            : base(machine, scope)
        {
            this.vm = vm;
        }

        internal override ManagedEntity Self { get { return this.vm; } }

        internal override void ScanVirtualMachines(ManagedObjectPack pack)
        {
            pack.Add(this.vm);
        }

        internal override void ScanHostSystems(ManagedObjectPack pack)
        {
            // Only the host property is refreshed now, because the host reference has to be known
            // before the host can be added to the pack for RefreshAll.
            this.vm.Refresh(VirtualMachine.PROP_Host);
            if (this.vm.Host != null)
            {
                // A VM without a host leaves host null, and GetPhysicalCpuImpl then returns null.
                this.host = this.vm.Conn.CreateHostSystem(this.vm.Host);
                pack.Add(this.host);
            }
        }

        internal override void ScanDatastores(ManagedObjectPack pack)
        {
            if (this.Scope.Storages)
            {
                this.datastores = this.vm.GetAssociatedDatastores();
                System.Array.ForEach(this.datastores, pack.Add);
            }
        }

        protected override IPAddress[] GetIPAddressesImpl()
        {
            IPAddress address;
            // Null NIC info or a NIC without addresses gives an empty array rather than null, and
            // strings that do not parse as IP addresses are dropped.
            return (this.vm.RefreshNicInfo() ?? new GuestNicInfo[0]).SelectMany(n => n.ipAddress ?? new string[0])
                .Select(a => IPAddress.TryParse(a, out address) ? address : null).Where(a => a != null).ToArray();
        }

        protected override MachineBasic GetMachineBasicImpl()
        {
            return new MachineBasic
            {
                Name = this.vm.Name,
                PowerStatus = VMwareVirtualMachine.ConvertPS(this.vm.PowerState),
                OperatingSystemStatus = VMwareVirtualMachine.ConvertOSS(this.vm.PowerState, this.vm.GuestState, this.vm.ToolsStatus),
            };
        }

        protected override HardwareResource GetMemoryImpl()
        {
            VirtualMachineConfigSummary config = this.vm.ConfigSummary;
            return config == null ? null : new HardwareResource { VirtualQuantity = config.memorySizeMB };
        }

        protected override PhysicalProcessor GetPhysicalCpuImpl()
        {
            HostHardwareSummary hardware = this.host == null ? null : this.host.HardwareSummary;
            return hardware == null ? null : new PhysicalProcessor { NumCores = hardware.numCpuCores, MaxClockSpeed = hardware.cpuMhz, CurrentClockSpeed = hardware.cpuMhz };
        }

        protected override QuickStats GetQuickStatsImpl()
        {
            MachineStatus status = this.vm.GetMachineStatus(this.host);
            return new QuickStats { CpuUsage = this.Round100(this.ConvertFloat(status.CpuUsage)), MemoryUsage = this.Round100(this.ConvertFloat(status.MemoryUsage)) };
        }

        protected override Storage[] GetStoragesImpl()
        {
            // Size divides capacity by 1024 * 1024, so 10737418240 becomes 10240. Usage is the
            // used share in percent before Round100: capacity 200 and free space 50 give 100 * 150
            // / 200 = 75. A zero capacity gives 0 instead of dividing by zero.
            return this.datastores.Select(ds => new Storage { Name = ds.Summary.name, Size = this.ConvertInt(ds.Summary.capacity / (1024 * 1024)),
                Usage = ds.Summary.capacity > 0 ? this.Round100(100f * (ds.Summary.capacity - ds.Summary.freeSpace) / ds.Summary.capacity) : 0f }).ToArray();
        }

        protected override HardwareResource GetVirtualCpuImpl()
        {
            VirtualMachineConfigSummary config = this.vm.ConfigSummary;
            return config == null ? null : new HardwareResource { VirtualQuantity = config.numCpu };
        }
    }

    /// <summary>The summary of a VM server: its state, CPUs, memory, load and datastores.</summary>
    internal class HostSystemSummaryBuilder : MachineSummaryBuilder
    {
        private readonly HostSystem host;
        private Datastore[] datastores = new Datastore[0];

        internal HostSystemSummaryBuilder(Machine machine, MachineSummaryScopeUtils scope, HostSystem host)
            : base(machine, scope)
        {
            this.host = host;
        }

        internal override ManagedEntity Self { get { return this.host; } }

        /// <summary>
        /// A VM server adds no VMs to the pack.
        /// </summary>
        internal override void ScanVirtualMachines(ManagedObjectPack pack)
        {
        }

        internal override void ScanHostSystems(ManagedObjectPack pack)
        {
            pack.Add(this.host);
        }

        internal override void ScanDatastores(ManagedObjectPack pack)
        {
            if (this.Scope.Storages)
            {
                // Unlike the VM builder, these datastores are not added to the pack, so RefreshAll
                // does not cover them.
                this.datastores = this.host.GetDatastores();
            }
        }

        protected override IPAddress[] GetIPAddressesImpl()
        {
            IPAddress address;
            // The server's name becomes its address only when it parses as an IP address; a host
            // name gives an empty array.
            return IPAddress.TryParse(this.host.Name, out address) ? new[] { address } : new IPAddress[0];
        }

        protected override MachineBasic GetMachineBasicImpl()
        {
            MachineStatus status = this.host.GetMachineStatus();
            return new MachineBasic { Name = this.host.Name, PowerStatus = status.PowerStatus, OperatingSystemStatus = status.OperatingSystemStatus };
        }

        protected override HardwareResource GetMemoryImpl()
        {
            HostHardwareSummary hardware = this.host.HardwareSummary;
            // memorySize is divided by 1024 * 1024, so 68719476736 becomes 65536.
            return hardware == null ? null : new HardwareResource { VirtualQuantity = this.ConvertInt(hardware.memorySize / (1024 * 1024)) };
        }

        protected override PhysicalProcessor GetPhysicalCpuImpl()
        {
            HostHardwareSummary hardware = this.host.HardwareSummary;
            return hardware == null ? null : new PhysicalProcessor { NumCores = hardware.numCpuCores, MaxClockSpeed = hardware.cpuMhz, CurrentClockSpeed = hardware.cpuMhz };
        }

        protected override QuickStats GetQuickStatsImpl()
        {
            MachineStatus status = this.host.GetMachineStatus();
            // A server's load fills the Host fields of QuickStats, where the VM builder fills
            // CpuUsage and MemoryUsage.
            return new QuickStats { HostCpuUsage = this.Round100(this.ConvertFloat(status.CpuUsage)), HostMemoryUsage = this.Round100(this.ConvertFloat(status.MemoryUsage)) };
        }

        protected override Storage[] GetStoragesImpl()
        {
            return this.datastores.Select(ds => new Storage { Name = ds.Summary.name, Size = this.ConvertInt(ds.Summary.capacity / (1024 * 1024)),
                Usage = ds.Summary.capacity > 0 ? this.Round100(100f * (ds.Summary.capacity - ds.Summary.freeSpace) / ds.Summary.capacity) : 0f }).ToArray();
        }

        protected override HardwareResource GetVirtualCpuImpl()
        {
            HostHardwareSummary hardware = this.host.HardwareSummary;
            // A server's core count stands in for its virtual CPU count.
            return hardware == null ? null : new HardwareResource { VirtualQuantity = hardware.numCpuCores };
        }
    }
}
