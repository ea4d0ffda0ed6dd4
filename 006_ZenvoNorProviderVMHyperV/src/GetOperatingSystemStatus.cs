/*
 * Reports the OS status of either a VM or a Hyper-V host. For a VM it looks the machine up and
 * asks it directly. For a host it connects to the host manager's scope and reads the status there.
 * Connection and initialization failures are reported as NA instead of being thrown, and a
 * certificate failure is reported as Up.
 */
using System;
using System.Threading;
using ZenvoNor.Provider.VM.HyperV;

using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    public class GetOperatingSystemStatus : HyperVPowerOperation, ZenvoNor.Provider.IGetOperatingSystemStatus
    {
        private OperatingSystemStatus osStatus;
        public OperatingSystemStatus OperatingSystemStatus
        {
            get { return osStatus; }
        }

        public GetOperatingSystemStatus(PublicModel::Manager manager, PublicModel::Machine machine)
            : base(manager, machine)
        { }

        protected override void WorkerImpl()
        {
            if (IsVM())
            {
                HyperVVM vm = SearchVM();
                osStatus = vm.GetOperatingSystemStatus();
                Debug.Log("OS: {0}({1}) is {2}", Machine.Name, vm.Scope.Hostname, osStatus);
            }
            else
            {
                try
                {
                    // The host machine is mapped to its host manager, and that manager's
                    // connection status is captured before GetScope runs.
                    PublicModel::Manager vmServer = DaoUtility.GetHostManagerByHost(Machine);
                    ConnectionStatus previousStatus = vmServer.ConnectionStatus;

                    Scope = GetScope(vmServer, true);

                    osStatus = Scope.GetOperatingSystemStatus();

                    // AdjustVMStatusStart runs only when the host was not in Normal connection
                    // state before this call, the scope has now answered, and this operation runs
                    // under a top-level VMManager.
                    if (previousStatus != ConnectionStatus.Normal &&
                            Manager.Type == ManagerType.VMManager)
                    {
                        AdjustVMStatusStart();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (ConnectionException)
                {
                    osStatus = OperatingSystemStatus.NA;
                }
                catch (VMServerInitializingException)
                {
                    osStatus = OperatingSystemStatus.NA;
                }
                catch (CertificationException)
                {
                    osStatus = OperatingSystemStatus.Up;
                }
                Debug.Log("OS: {0} is {1}", Machine.Name, osStatus);
            }
        }
    }
}
