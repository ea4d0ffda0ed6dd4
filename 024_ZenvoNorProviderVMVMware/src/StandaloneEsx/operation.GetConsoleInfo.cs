/*
 * Produces connection details for the graphical console of a running VM. WorkerImpl connects to
 * the manager, finds and refreshes the VM, and requires it to be powered on. It then picks the
 * ticket source by host version: an MKS ticket from the VM under 4.0, otherwise a clone ticket
 * from the session manager. Each convertInfo overload fills a new ConsoleInfo, which the
 * ConsoleInfo property returns, and writes the ticket to the log only as a masked user.
 */
using System;

using VimApi;

using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;

using Model = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class GetConsoleInfo : EntityOperation, IGetConsoleInfo
    {
        protected Model.Machine machine;
        protected ConsoleInfo consoleInfo;
        private Connection conn;
        private VirtualMachine vm;

        public Model.Machine Machine { get { return this.machine; } }
        public ConsoleInfo ConsoleInfo { get { return this.consoleInfo; } }

        /// <summary>
        /// The timeout comes from the "GetConsoleInfo" setting, with 60 s as the fallback, and
        /// logging runs at information level.
        /// </summary>
        public GetConsoleInfo(Model.Manager manager, Model.Machine machine)
            : base(manager, VMwareOperation.GetTimeout("GetConsoleInfo", 60))	// 60s
        {
            this.Logger = ZenvoNor.Provider.VM.VMware.Logger.Information;
            this.machine = machine;
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : vm = " + this.machine.Name);

            // conn and vm are kept in fields because both convertInfo overloads read them.
            this.conn = GetConnection(this.Manager);
            this.vm = FindVirtualMachine(this.conn, this.machine);
            this.vm.RefreshAll();

            // A VM in any other power state throws InvalidStateException before any ticket is
            // requested.
            if (this.vm.PowerState != VirtualMachinePowerState.poweredOn)
            {
                VMwareOperation.Trace.Log(string.Format("Power Status : {0}", Enum.GetName(typeof(VirtualMachinePowerState), this.vm.PowerState)));
                string message = string.Format(Resource.PowerStatusNotOn, this.Machine.Name);
                throw new InvalidStateException(message);
            }

            // Ticket failures are logged and rethrown as OperationException, with the original
            // exception as the inner one.
            try
            {
                if (conn.ValidateManagerVersion40Under(conn.ServiceContent.about))
                {
                    convertInfo(this.vm.AcquireMksTicket());
                }
                else
                {
                    convertInfo(new SessionManager(conn, conn.ServiceContent.sessionManager));
                }
            }
            catch (Exception e)
            {
                VMwareOperation.Trace.Log(e.Message);
                throw new OperationException(string.Format(Resource.OperationReason, e.Message), e);
            }
            VMwareOperation.Trace.Log("ok");
        }

        private void convertInfo(VirtualMachineMksTicket mks)
        {
            this.consoleInfo = new ConsoleInfo();

            this.consoleInfo.Type = ConsoleType.SshTelnet;
            this.consoleInfo.IsGui = true;
            // The manager's IP address is preferred; the host name is used only when no address is
            // stored.
            if (this.Manager.IpAddress != null)
            {
                this.consoleInfo.HostName = this.Manager.IpAddress.ToString();
            }
            else
            {
                this.consoleInfo.HostName = this.Manager.HostName;
            }
            // Port and config file come from the MKS ticket, and TargetId is not set on this path.
            this.consoleInfo.PortNo = mks.port;
            this.consoleInfo.Target = mks.cfgFile;
            // The ticket fills both Account and Password.
            this.consoleInfo.Account = mks.ticket;
            this.consoleInfo.Password = mks.ticket;
            this.consoleInfo.Version = this.conn.ServiceContent.about.version;

            VMwareOperation.Verbose.Log(string.Format("Connect : {0}:{1}", this.consoleInfo.HostName, this.consoleInfo.PortNo));
            VMwareOperation.Verbose.Log(string.Format("Target  : {0}:{1}", this.consoleInfo.Target, this.consoleInfo.TargetId));
            VMwareOperation.Verbose.Log("User    : ********");
            VMwareOperation.Verbose.Log(string.Format("Version : {0}", this.consoleInfo.Version));
        }

        private void convertInfo(SessionManager sm)
        {
            this.consoleInfo = new ConsoleInfo();

            string ticket = sm.AcquireCloneTicket();

            this.consoleInfo.Type = ConsoleType.SshTelnet;
            this.consoleInfo.IsGui = true;
            if (this.Manager.IpAddress != null)
            {
                this.consoleInfo.HostName = this.Manager.IpAddress.ToString();
            }
            else
            {
                this.consoleInfo.HostName = this.Manager.HostName;
            }
            // The clone-ticket path uses port 0 and names the VM by its config file and its
            // managed object id.
            this.consoleInfo.PortNo = 0;
            this.consoleInfo.Target = this.vm.ConfigFile;
            this.ConsoleInfo.TargetId = this.vm.Self.Value;
            this.consoleInfo.Account = ticket;
            this.consoleInfo.Password = ticket;
            this.consoleInfo.Version = this.conn.ServiceContent.about.version;

            VMwareOperation.Verbose.Log(string.Format("Connect : {0}:{1}", this.consoleInfo.HostName, this.consoleInfo.PortNo));
            VMwareOperation.Verbose.Log(string.Format("Target  : {0}:{1}", this.consoleInfo.Target, this.consoleInfo.TargetId));
            VMwareOperation.Verbose.Log("User    : ********");
            VMwareOperation.Verbose.Log(string.Format("Version : {0}", this.consoleInfo.Version));
        }
    }
}
