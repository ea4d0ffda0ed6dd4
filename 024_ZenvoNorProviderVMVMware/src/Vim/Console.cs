using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VirtualMachine
    {
        internal void RefreshPowerState()
        {
            this.Refresh(PROP_PowerState);
        }

        /// <summary>
        /// A ticket of the VM's console (its host, port and configuration file).
        /// </summary>
        internal VirtualMachineMksTicket AcquireMksTicket()
        {
            return this.InvokeMethod(() => this.Conn.VimService.AcquireMksTicket(this.Self));
        }
    }

    public partial class HostSystem
    {
        public const string PROP_Config = "config";

        /// <summary>The host's configuration, as last read.</summary>
        internal HostConfigInfo Config { get { return this.GetProperty(PROP_Config) as HostConfigInfo; } }

        internal void RefreshConfig()
        {
            this.Refresh(PROP_Config);
        }
    }

    public partial class SessionManager
    {
        /// <summary>
        /// A one-time ticket that opens a session like this one (a console's log-in).
        /// </summary>
        internal string AcquireCloneTicket()
        {
            return this.InvokeMethod(() => this.Conn.VimService.AcquireCloneTicket(this.Self));
        }
    }
}
