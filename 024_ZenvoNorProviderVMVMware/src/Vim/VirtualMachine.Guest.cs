using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A VM's power-on and power-off, its extra settings, and its guest OS as VMware Tools report
    /// it (family, id, whether guest operations are ready).
    /// </summary>
    public partial class VirtualMachine
    {
        public const string PROP_GuestId = "config.guestId";
        public const string PROP_GuestFamily = "guest.guestFamily";
        public const string PROP_OperationsReady = "guest.guestOperationsReady";

        internal string GuestId { get { return (string)this.GetProperty(PROP_GuestId); } }

        /// <summary>The guest's OS family: "windowsGuest", "linuxGuest", ...</summary>
        internal string GuestFamily { get { return (string)this.GetProperty(PROP_GuestFamily); } }

        internal bool IsWindowsGuest
        {
            get { return this.GuestFamily == "windowsGuest" || (this.GuestId ?? "").StartsWith("win"); }
        }

        /// <summary>Whether the guest accepts guest operations, as last read.</summary>
        internal bool OperationsReady
        {
            get
            {
                object ready = this.GetProperty(PROP_OperationsReady);
                return ready != null && (bool)ready;
            }
        }

        internal bool RefreshOperationsReady()
        {
            this.Refresh(PROP_OperationsReady);
            return this.OperationsReady;
        }

        /// <summary>The guest's primary address, as last read.</summary>
        internal string IPAddress { get { return (string)this.GetProperty(PROP_IPAddress); } }

        internal Task PowerOn()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.PowerOnVM_Task(this.Self, null)));
        }

        internal Task PowerOff()
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.PowerOffVM_Task(this.Self)));
        }

        /// <summary>
        /// Shuts the guest down through VMware Tools; when that cannot be done, powers the VM off
        /// and answers that task. Null when the guest shutdown was started.
        /// </summary>
        internal Task TryShutdownAndPowerOff()
        {
            try
            {
                this.InvokeMethod(() => this.Conn.VimService.ShutdownGuest(this.Self));
                return null;
            }
            catch (VmwareSdkException ex)
            {
                VMwareOperation.Trace.Log("ShutdownGuest : " + ex.Message);
            }
            catch (VimFault ex)
            {
                VMwareOperation.Trace.Log("ShutdownGuest : " + ex.Message);
            }
            return this.PowerOff();
        }

        /// <summary>
        /// Sets one of the VM's extra settings (config.extraConfig) through a reconfiguration.
        /// </summary>
        internal Task SetExtraConfig(string key, string value)
        {
            VirtualMachineConfigSpec spec = new VirtualMachineConfigSpec { extraConfig = new OptionValue[] { new OptionValue { key = key, value = value } } };
            return this.Reconfig(spec);
        }

        internal Task Reconfig(VirtualMachineConfigSpec spec)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.ReconfigVM_Task(this.Self, spec)));
        }
    }
}
