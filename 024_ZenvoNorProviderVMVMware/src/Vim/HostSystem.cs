using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object HostSystem, read and called through its connection.
    /// </summary>
    public partial class HostSystem : ManagedEntity
    {
        public static new string CLASS { get { return "HostSystem"; } }

        internal HostSystem(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        internal HostSystem(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        public const string PROP_Name = "name";
        public const string PROP_ConnectionState = "runtime.connectionState";
        public const string PROP_HardwareSummary = "summary.hardware";
        public const string PROP_QuickStats = "summary.quickStats";

        public string Name { get { return (string)this.GetProperty(PROP_Name); } }

        public HostSystemConnectionState ConnectionState
        {
            get
            {
                object state = this.GetProperty(PROP_ConnectionState);
                return state == null ? HostSystemConnectionState.disconnected : (HostSystemConnectionState)state;
            }
        }

        public HostHardwareSummary HardwareSummary { get { return this.GetProperty(PROP_HardwareSummary) as HostHardwareSummary; } }

        /// <summary>
        /// The compute resource (a standalone host's or a cluster) the host is in.
        /// </summary>
        internal ComputeResource GetParentComputeResource()
        {
            return this.Conn.CreateComputeResource((ManagedObjectReference)this.Refresh("parent"));
        }

        internal HostSystemConnectionState RefreshConnectionState()
        {
            this.Refresh(PROP_ConnectionState);
            return this.ConnectionState;
        }

        /// <summary>
        /// Reconnects the host to its vCenter with the account the vCenter holds.
        /// </summary>
        internal Task ReconnectHost()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.ReconnectHost_Task(this.Self, null)));
        }

        /// <summary>
        /// Reconnects the host to its vCenter with the account given.
        /// </summary>
        internal Task ReconnectHost(string user, string password)
        {
            HostConnectSpec spec = new HostConnectSpec { userName = user, password = password };
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.ReconnectHost_Task(this.Self, spec)));
        }

        internal void RefreshHardwareSummary()
        {
            this.Refresh(PROP_HardwareSummary);
        }

        /// <summary>
        /// The host's power and OS status by its connection and, when its hardware and quick
        /// statistics were read, its cores and their and its memory's usage in percent.
        /// </summary>
        internal MachineStatus GetMachineStatus()
        {
            MachineStatus status = new MachineStatus();
            status.PowerStatus = this.ConnectionState == HostSystemConnectionState.connected ? PowerStatus.On : PowerStatus.Unknown;
            status.OperatingSystemStatus = VMwareHostMachine.ConvertOSS(this.ConnectionState);
            HostHardwareSummary hardware = this.HardwareSummary;
            HostListSummaryQuickStats stats = this.GetProperty(PROP_QuickStats) as HostListSummaryQuickStats;
            if (hardware != null && stats != null)
            {
                status.CpuCount = hardware.numCpuCores;
                if (hardware.numCpuCores > 0 && hardware.cpuMhz > 0)
                {
                    status.CpuUsage = (int)(100L * stats.overallCpuUsage / ((long)hardware.cpuMhz * hardware.numCpuCores));
                }
                if (hardware.memorySize > 0)
                {
                    status.MemoryUsage = (int)(100L * stats.overallMemoryUsage * 1024 * 1024 / hardware.memorySize);
                }
            }
            return status;
        }

        /// <summary>
        /// Whether the VIM service at the URL answers (its service content, before any log-in).
        /// </summary>
        internal static bool IsAlive(string url)
        {
            try
            {
                using (VimService service = new VimService())
                {
                    service.Url = url;
                    service.RetrieveServiceContent(new ManagedObjectReference { type = "ServiceInstance", Value = "ServiceInstance" });
                }
                return true;
            }
            catch (System.Exception ex)
            {
                VMwareLogger.Trace5.Log(url + " : " + ex.Message);
                return false;
            }
        }
    }
}
