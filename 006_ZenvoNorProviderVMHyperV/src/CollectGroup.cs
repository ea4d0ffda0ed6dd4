using System;
using System.Collections.Generic;
using System.Threading;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// Collects a datacenter of a Hyper-V VM manager (every datacenter without one): each host is
    /// read again with its VMs and recorded; a host that does not answer has its manager recorded
    /// disconnected and the others go on.
    /// </summary>
    public class CollectGroup : HyperVMachineOperation, ICollectGroup
    {
        private readonly PhysicalGroup datacenter;

        public CollectGroup(Manager manager, PhysicalGroup physicalGroup)
            : base(manager)
        {
            datacenter = physicalGroup;
        }

        protected override void WorkerImpl()
        {
            List<Manager> hosts = datacenter == null ? DaoUtility.GetHostManagers(Manager) : DaoUtility.GetHostManagers(datacenter);
            int done = 0;
            foreach (Manager host in hosts)
            {
                Machine hostMachine = DaoUtility.GetHostMachine(host);
                try
                {
                    Scope = GetScope(host, true);
                    lock (Scope)
                    {
                        Dictionary<Guid, HyperVVM> vms = Scope.GetVMList(RequiredVMInfo.Collect);
                        VMServerMachineStructure structure = HyperVHostMachine.Convert(host, Scope, vms);
                        structure.Model.Identifier = hostMachine.Identifier;
                        CmdbUtility.UpdateVMServer(hostMachine, structure, new NotifyMessageDelegate(this.NotifyMessage));
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (ConnectionException e)
                {
                    Warning.Log("{0}: {1}", host.HostName, e.Message);
                    NotifyMessage(EventHistoryLevel.User, e.Message);
                    UpdateManagerConnectionStatus(host, ConnectionStatus.Disconnect);
                }
                done++;
                ProgressPercentage = done * 100 / Math.Max(1, hosts.Count);
            }
        }
    }
}
