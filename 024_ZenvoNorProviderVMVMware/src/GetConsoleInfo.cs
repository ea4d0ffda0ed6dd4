/*
 * Gathers what a client needs to open a VMware console to a powered-on virtual machine. WorkerImpl
 * finds the VM's host from the database, requires the host to be connected and the VM powered on,
 * and then picks a ticket source by the host's product version and a registry switch. One path
 * takes an MKS ticket from the VM. The other two take a clone ticket from a session manager,
 * either over a direct connection to the ESX host or over the management connection. The
 * convertInfo overloads turn the ticket into consoleInfo, which the ConsoleInfo property exposes.
 */
using System;
using System.Xml.Serialization;
using VimApi;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Model;


namespace ZenvoNor.Provider.VM.VMware
{
	/// <summary>
	/// VMｺﾝｿｰﾙ情報取得
	/// </summary>
    public partial class GetConsoleInfo : EntityOperation, IGetConsoleInfo
	{
        #region "変数定義"

	    protected Machine machine;
	    protected ConsoleInfo consoleInfo;

        /// <summary>
        /// WorkerImpl may replace this with the management server's Manager, so
        /// convertInfo(SessionManager) reports the address of whichever server issued the clone
        /// ticket.
        /// </summary>
        private Manager esxManager;
        private HostSystem host;
        /// <summary>
        /// Must be set before convertInfo(SessionManager) runs, because that method reads its
        /// ConfigFile and managed object ID.
        /// </summary>
        private VirtualMachine vmFromEsx;
        #endregion
        #region "プロパティ"

        /// <summary>
        /// VMﾏｼﾝ情報
        /// </summary>
        public Machine Machine
        {
            get { return machine; }
        }

        /// <summary>
        /// VMｺﾝｿｰﾙ情報
        /// </summary>
        public ConsoleInfo ConsoleInfo
        {
            get { return consoleInfo; }
        }

        #endregion

        #region "メソッド"

        /// <summary>
        /// VMｺﾝｿｰﾙ情報の初期化
        /// </summary>
        /// <param name="manager">本体管理情報</param>
        /// <param name="machine">VMﾏｼﾝ情報</param>
        public GetConsoleInfo(Manager manager, Machine machine)
            : base(manager, VMwareOperation.GetTimeout("GetConsoleInfo", 60))
        {
            this.Logger = ZenvoNor.Provider.VM.VMware.Logger.Information;
            this.machine = machine;
            // Loaded at construction for the direct ESX connection made in WorkerImpl.
            this.DEFAULT_PASSWD = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, string.Empty);
        }

        /// <summary>
        /// VMｺﾝｿｰﾙ情報の取得実行
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : vm = " + machine.Name);

            Connection conn = GetConnection(Manager);     
      

            // The host is taken from the VM's database record, not from the VM's live association.
            esxManager = DbUtil.FindManagerByVirtualMachine(machine);
            host = FindHostSystem(conn, esxManager);
            
            // Any state other than connected fails early, and the state name goes into the
            // message.
            if (host.RefreshConnectionState() != HostSystemConnectionState.connected)
            {
                VMwareOperation.Trace.Log(string.Format("Connection Status : {0}", Enum.GetName(typeof(HostSystemConnectionState), host.ConnectionState)));
                throw new InvalidStateException(string.Format(Resource.EsxConnectionFailed,
                    Enum.GetName(typeof(HostSystemConnectionState), host.ConnectionState)));
            }

            // targetが別ホストにあっても、taskは同一の物理ホスト同一VMである必要があるので、VirtualMachineを再取得していない
            VirtualMachine vm = FindVirtualMachine(conn, machine);

            vm.RefreshPowerState();
            // A console ticket is only requested for a VM whose power state is poweredOn;
            // suspended and powered-off VMs are rejected.
            if (vm.PowerState != VirtualMachinePowerState.poweredOn)
            {
                VMwareOperation.Trace.Log(string.Format("Power Status : {0}", Enum.GetName(typeof(VirtualMachinePowerState), vm.PowerState)));
                var message = string.Format(Resource.PowerStatusNotOn, Machine.Name);
                throw new InvalidStateException(message);
            }
            // The host configuration is refreshed because both the version checks and
            // consoleInfo.Version read host.Config.product.
            host.RefreshConfig();
            try
            {
                // The branches are tried in order; the second is also taken whenever
                // DirectConnectForVmConsole is nonzero (default 1), so the third runs only when
                // that value is 0.
                if (conn.ValidateManagerVersion40Under(host.Config.product))
                {
                    convertInfo(vm.AcquireMksTicket());
                }
                else if (conn.ValidateManagerVersion50Under(host.Config.product) ||
                         RegistryUtility.TryGetDword("DirectConnectForVmConsole", 1) != 0)
                {
                    // The direct connection uses the default user and the password loaded in the
                    // constructor; the VM is then looked up again on that connection.
                    Connection connFromEsx =
                        TryGetConnection(esxManager, null, DEFAULT_USER, DEFAULT_PASSWD);
                    vmFromEsx = FindVirtualMachine(connFromEsx, machine);
                    vmFromEsx.RefreshAll();

                    convertInfo(new SessionManager(connFromEsx, connFromEsx.ServiceContent.sessionManager));
                }
                else
                {
                    vmFromEsx = vm;
                    vmFromEsx.RefreshAll();

                    // Here the clone ticket comes from the management server, so its Manager
                    // replaces the ESX record as the reported host.
                    esxManager = Manager;
                    convertInfo(new SessionManager(conn, conn.ServiceContent.sessionManager));
                }
            }
            catch (Exception ex)
            {
                VMwareOperation.Trace.Log(ex.Message);
                // Any failure while getting the ticket is wrapped in OperationException with the
                // original message as the reason.
                throw new OperationException(string.Format(Resource.OperationReason, ex.Message), ex);
            }

            VMwareOperation.Trace.Log("ok");
        }

        /// <summary>
        /// 情報変換
        /// </summary>
        /// <param name="mks">情報</param>
        private void convertInfo(VirtualMachineMksTicket mks)
        {
            // The MKS ticket carries the host, port and config file, and the ticket is used as
            // both account and password; TargetId is not set, so it logs as its default.
            consoleInfo = new ConsoleInfo();
            consoleInfo.Type = ConsoleType.VMware;
            consoleInfo.IsGui = true;
            consoleInfo.HostName = mks.host;
            consoleInfo.PortNo = mks.port;
            consoleInfo.Target = mks.cfgFile;
            consoleInfo.Account = mks.ticket;
            consoleInfo.Password = mks.ticket;
            consoleInfo.Version = host.Config.product.version;

            VMwareOperation.Verbose.Log(string.Format("Connect : {0}:{1}", consoleInfo.HostName, consoleInfo.PortNo));
            VMwareOperation.Verbose.Log(string.Format("Target  : {0}:{1}", consoleInfo.Target, consoleInfo.TargetId));
            VMwareOperation.Verbose.Log(string.Format("User    : {0}", "********"));
            VMwareOperation.Verbose.Log(string.Format("Version : {0}", consoleInfo.Version));
        }

        /// <summary>
        /// 情報変換
        /// </summary>
        /// <param name="sm">情報</param>
        private void convertInfo(SessionManager sm)
        {
            consoleInfo = new ConsoleInfo();

            var cloneTicket = sm.AcquireCloneTicket();

            consoleInfo.Type = ConsoleType.VMware;
            consoleInfo.IsGui = true;
            // The IP address is used when the record has one; otherwise the host name is used.
            if (esxManager.IpAddress != null)
            {
                consoleInfo.HostName = esxManager.IpAddress.ToString();
            }
            else
            {
                consoleInfo.HostName = esxManager.HostName;
            }
            consoleInfo.PortNo = 0; // invalid
            consoleInfo.Target = vmFromEsx.ConfigFile;
            // The managed object ID identifies the VM on the server that issued the clone ticket.
            consoleInfo.TargetId = vmFromEsx.Self.Value;
            consoleInfo.Account = cloneTicket;
            consoleInfo.Password = cloneTicket;
            consoleInfo.Version = host.Config.product.version;

            VMwareOperation.Verbose.Log(string.Format("Connect : {0}:{1}", consoleInfo.HostName, consoleInfo.PortNo));
            VMwareOperation.Verbose.Log(string.Format("Target  : {0}:{1}", consoleInfo.Target, consoleInfo.TargetId));
            VMwareOperation.Verbose.Log(string.Format("User    : {0}", "********"));
            VMwareOperation.Verbose.Log(string.Format("Version : {0}", consoleInfo.Version));
        }

        #endregion

    }
}
