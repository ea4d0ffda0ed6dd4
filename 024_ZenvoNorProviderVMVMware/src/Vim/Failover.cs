using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class HostSystem
    {
        internal HostConfigManager RefreshConfigManager()
        {
            return this.Refresh("configManager") as HostConfigManager;
        }

        /// <summary>The host's connection state, maintenance mode and name as its vCenter knows them.</summary>
        internal HostConnectInfo GetHostConnectionInfo()
        {
            return this.InvokeMethod(() => this.Conn.VimService.QueryHostConnectionInfo(this.Self));
        }
    }

    public partial class HostAutoStartManager
    {
        public const string PROP_Config = "config";

        internal HostAutoStartManagerConfig Config { get { return this.GetProperty(PROP_Config) as HostAutoStartManagerConfig; } }

        internal HostAutoStartManagerConfig RefreshConfig()
        {
            return this.Refresh(PROP_Config) as HostAutoStartManagerConfig ?? new HostAutoStartManagerConfig();
        }

        internal void ReconfigureAutostart(HostAutoStartManagerConfig config)
        {
            this.InvokeMethod(() => this.Conn.VimService.ReconfigureAutostart(this.Self, config));
        }
    }

    public partial class ComputeResource
    {
        /// <summary>The compute resource's settings (a cluster's: its HA settings).</summary>
        internal object RefreshConfigurationEx()
        {
            return this.Refresh("configurationEx");
        }
    }

    public partial class VirtualMachine
    {
        public const string PROP_ConnectionState = "runtime.connectionState";
        public const string PROP_DisabledMethod = "disabledMethod";

        internal void RefreshConnectionState()
        {
            this.Refresh(PROP_ConnectionState);
        }

        /// <summary>Whether the VM is connected, as last read (a VM that reports no state is).</summary>
        internal bool IsValid
        {
            get
            {
                object state = this.GetProperty(PROP_ConnectionState);
                return state == null || (VirtualMachineConnectionState)state == VirtualMachineConnectionState.connected;
            }
        }

        internal void Reload()
        {
            this.InvokeMethod(() => this.Conn.VimService.Reload(this.Self));
        }

        internal void RefreshDisabledMethod()
        {
            this.Refresh(PROP_DisabledMethod);
        }

        /// <summary>Whether the method is one the VM does not offer now, as last read.</summary>
        internal bool IsDisabled(string method)
        {
            return (this.GetProperty(PROP_DisabledMethod) as string[] ?? new string[0]).Contains(method);
        }
    }

    /// <summary>A failed-over VM is done once it runs on its new host and is connected there.</summary>
    internal class FailoverCompletionWatcher : IWatcherHelper
    {
        private readonly HostSystem host;
        private readonly VirtualMachine vm;

        internal FailoverCompletionWatcher(HostSystem host, VirtualMachine vm)
        {
            this.host = host;
            this.vm = vm;
        }

        public bool Check(VMwareOperation op)
        {
            this.vm.RefreshConnectionState();
            ManagedObjectReference on = this.vm.Refresh(VirtualMachine.PROP_Host) as ManagedObjectReference;
            return this.vm.IsValid && on != null && on.Value == this.host.Self.Value;
        }
    }

    internal static partial class DbUtil
    {
        /// <summary>The VM server manager of the host (by its name); null when there is none.</summary>
        public static Model.Manager FindManagerByHostSystem(HostSystem host)
        {
            host.RefreshName();
            return GetVMServerManager(host.Name);
        }
    }
}
