using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object VirtualMachine, read and called through its connection.
    /// </summary>
    public partial class VirtualMachine : ManagedObject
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
        public const string PROP_GuestState = "guest.guestState";
        public const string PROP_ToolsStatus = "guest.toolsStatus";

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

        public VirtualMachineToolsStatus ToolsStatus
        {
            get
            {
                object status = this.GetProperty(PROP_ToolsStatus);
                return status == null ? VirtualMachineToolsStatus.toolsNotInstalled : (VirtualMachineToolsStatus)status;
            }
        }

        internal HostSystem Host
        {
            get
            {
                ManagedObjectReference mor = this.GetProperty(PROP_Host) as ManagedObjectReference;
                return mor == null ? null : this.Conn.CreateHostSystem(mor);
            }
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
    }
}
