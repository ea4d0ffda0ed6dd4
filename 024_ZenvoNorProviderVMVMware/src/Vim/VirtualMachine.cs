using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object VirtualMachine, read and called through its connection.
    /// </summary>
    public partial class VirtualMachine : ManagedEntity
    {
        public static new string CLASS { get { return "VirtualMachine"; } }

        internal VirtualMachine(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal VirtualMachine(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_Name = "name";
        public const string PROP_Uuid = "config.uuid";
        public const string PROP_PowerState = "runtime.powerState";
        public const string PROP_Host = "runtime.host";
        public const string PROP_RecentTask = "recentTask";
        public const string PROP_Template = "config.template";
        public const string PROP_ResourcePool = "resourcePool";
        public const string PROP_HeartbeatStatus = "guestHeartbeatStatus";
        public const string PROP_CPU = "summary.config";
        public const string PROP_QuickStats = "summary.quickStats";
        public const string PROP_Device = "config.hardware.device";
        public const string PROP_NicInfo = "guest.net";
        public const string PROP_IPAddress = "guest.ipAddress";
        public const string PROP_ConfigFile = "config.files.vmPathName";
        public const string PROP_GuestState = "guest.guestState";
        public const string PROP_ToolsStatus = "guest.toolsStatus";
        public const string PROP_Snapshot = "snapshot";

        public string Name { get { return (string)this.GetProperty(PROP_Name); } }

        public string Uuid { get { return (string)this.GetProperty(PROP_Uuid); } }

        public VirtualMachinePowerState PowerState
        {
            get
            {
                object state = this.GetProperty(PROP_PowerState);
                return state == null ? VirtualMachinePowerState.poweredOff : (VirtualMachinePowerState)state;
            }
        }

        /// <summary>
        /// The guest OS state VMware Tools report; unknown when they report none.
        /// </summary>
        public GuestState GuestState
        {
            get
            {
                GuestState state;
                return System.Enum.TryParse((string)this.GetProperty(PROP_GuestState), out state) ? state : GuestState.unknown;
            }
        }

        public ManagedEntityStatus HeartbeatStatus
        {
            get
            {
                object status = this.GetProperty(PROP_HeartbeatStatus);
                return status == null ? ManagedEntityStatus.gray : (ManagedEntityStatus)status;
            }
        }

        public VirtualMachineToolsStatus ToolsStatus
        {
            get
            {
                object status = this.GetProperty(PROP_ToolsStatus);
                return status == null ? VirtualMachineToolsStatus.toolsNotInstalled : (VirtualMachineToolsStatus)status;
            }
        }

        /// <summary>
        /// The host the VM runs on.
        /// </summary>
        internal ManagedObjectReference Host
        {
            get { return this.GetProperty(PROP_Host) as ManagedObjectReference; }
        }

        internal Task[] RecentTasks
        {
            get
            {
                ManagedObjectReference[] mors = this.GetProperty(PROP_RecentTask) as ManagedObjectReference[] ?? new ManagedObjectReference[0];
                return System.Array.ConvertAll(mors, this.Conn.CreateTask);
            }
        }

        internal Task Suspend()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.SuspendVM_Task(this.Self)));
        }

        internal Task Reset()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.ResetVM_Task(this.Self)));
        }

        /// <summary>
        /// Whether the VM is a template, as the server holds it now.
        /// </summary>
        internal bool RefreshTemplate()
        {
            object template = this.Refresh(PROP_Template);
            return template != null && (bool)template;
        }

        internal Task Destroy()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.Destroy_Task(this.Self)));
        }

        internal Task Rename(string newName)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.Rename_Task(this.Self, newName)));
        }

        internal void MarkAsTemplate()
        {
            this.InvokeMethod(() => this.Conn.VimService.MarkAsTemplate(this.Self));
        }

        /// <summary>
        /// Makes the template a VM again, in the resource pool and on the host it was on.
        /// </summary>
        internal void MarkAsVirtualMachine()
        {
            this.Refresh(new string[] { PROP_ResourcePool, PROP_Host });
            ManagedObjectReference pool = this.GetProperty(PROP_ResourcePool) as ManagedObjectReference;
            ManagedObjectReference host = this.GetProperty(PROP_Host) as ManagedObjectReference;
            this.InvokeMethod(() => this.Conn.VimService.MarkAsVirtualMachine(this.Self, pool, host));
        }

        /// <summary>
        /// The VM's power and OS status and, when its host's hardware is given and its quick
        /// statistics were read, its CPUs and their and its memory's usage in percent.
        /// </summary>
        internal MachineStatus GetMachineStatus(HostSystem host)
        {
            MachineStatus status = new MachineStatus();
            status.PowerStatus = VMwareVirtualMachine.ConvertPS(this.PowerState);
            status.OperatingSystemStatus = VMwareVirtualMachine.ConvertOSS(this.PowerState, this.GuestState, this.ToolsStatus);
            VirtualMachineConfigSummary config = this.GetProperty(PROP_CPU) as VirtualMachineConfigSummary;
            VirtualMachineQuickStats stats = this.GetProperty(PROP_QuickStats) as VirtualMachineQuickStats;
            HostHardwareSummary hardware = host == null ? null : host.HardwareSummary;
            if (config != null && stats != null && hardware != null)
            {
                status.CpuCount = config.numCpu;
                if (config.numCpu > 0 && hardware.cpuMhz > 0)
                {
                    status.CpuUsage = (int)(100L * stats.overallCpuUsage / ((long)hardware.cpuMhz * config.numCpu));
                }
                if (config.memorySizeMB > 0)
                {
                    status.MemoryUsage = (int)(100L * stats.hostMemoryUsage / config.memorySizeMB);
                }
            }
            return status;
        }

        internal GuestState RefreshGuestState()
        {
            this.Refresh(PROP_GuestState);
            return this.GuestState;
        }

        internal ManagedEntityStatus RefreshHeartbeatStatus()
        {
            this.Refresh(PROP_HeartbeatStatus);
            return this.HeartbeatStatus;
        }

        internal VirtualMachineToolsStatus RefreshToolsStatus()
        {
            this.Refresh(PROP_ToolsStatus);
            return this.ToolsStatus;
        }

        /// <summary>
        /// The guest's primary address as VMware Tools report it now; null when none.
        /// </summary>
        internal string RefreshIPAddress()
        {
            return (string)this.Refresh(PROP_IPAddress);
        }

        /// <summary>
        /// The guest's NICs as VMware Tools report them now; null when none.
        /// </summary>
        internal GuestNicInfo[] RefreshNicInfo()
        {
            return this.Refresh(PROP_NicInfo) as GuestNicInfo[];
        }

        /// <summary>
        /// The VM's network cards.
        /// </summary>
        internal VirtualEthernetCard[] GetNicDeviceInfo()
        {
            VirtualDevice[] devices = this.Refresh(PROP_Device) as VirtualDevice[] ?? new VirtualDevice[0];
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<VirtualEthernetCard>(devices));
        }

        /// <summary>
        /// Whether every network card of the VM has its MAC address.
        /// </summary>
        internal bool IsFilledMacAddress()
        {
            return System.Array.TrueForAll(this.GetNicDeviceInfo(), card => !string.IsNullOrEmpty(card.macAddress));
        }

        /// <summary>
        /// The path of the VM's configuration file on its datastore.
        /// </summary>
        internal string RefreshConfigFile()
        {
            return (string)this.Refresh(PROP_ConfigFile);
        }

        /// <summary>
        /// Takes the VM out of the inventory, leaving its files.
        /// </summary>
        internal void Unregister()
        {
            this.InvokeMethod(() => this.Conn.VimService.UnregisterVM(this.Self));
        }

        /// <summary>
        /// Reads what the VM's record is built from: its CPUs and memory, its devices and its
        /// configuration file.
        /// </summary>
        internal void Scan()
        {
            this.Refresh(new string[] { PROP_CPU, PROP_Device, PROP_ConfigFile });
        }

        internal string ConfigFile { get { return (string)this.GetProperty(PROP_ConfigFile); } }

        internal VirtualMachineConfigSummary ConfigSummary { get { return this.GetProperty(PROP_CPU) as VirtualMachineConfigSummary; } }

        internal VirtualDevice[] Device { get { return this.GetProperty(PROP_Device) as VirtualDevice[] ?? new VirtualDevice[0]; } }

        internal void RefreshSnapshot()
        {
            this.Refresh(PROP_Snapshot);
        }

        /// <summary>
        /// Whether the VM has a snapshot, as last read.
        /// </summary>
        internal bool IsSnapshoted
        {
            get
            {
                VirtualMachineSnapshotInfo info = this.Snapshot;
                return info != null && info.rootSnapshotList != null && info.rootSnapshotList.Length > 0;
            }
        }

        /// <summary>
        /// The VM's snapshot tree and current snapshot, as last read; null when it has none.
        /// </summary>
        internal VirtualMachineSnapshotInfo Snapshot
        {
            get { return this.GetProperty(PROP_Snapshot) as VirtualMachineSnapshotInfo; }
        }

        internal Task CreateSnapshot(string name, string description, bool memory, bool quiesce)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.CreateSnapshot_Task(this.Self, name, description, memory, quiesce)));
        }

        internal Task RemoveAllSnapshots()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.RemoveAllSnapshots_Task(this.Self)));
        }
    }
}
