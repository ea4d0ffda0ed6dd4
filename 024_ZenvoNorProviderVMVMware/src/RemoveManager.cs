/*
 * Removes a VM manager. It stops its event monitor, then, while holding the Datacenter, Machine
 * and Template locks in that order, disconnects its connection and deletes every VM the CMDB links
 * to it, reporting through NotifyMessage. Connection errors are ignored, so the CMDB cleanup still
 * runs when the manager cannot be reached.
 */
using System;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public class RemoveManager : ManagerOperation, IRemoveManager
    {
        public RemoveManager(Manager manager)
            : base(manager, 180) { }

        /// <summary>
        /// オペレーションの実装部です
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + ManagerString);

            // The monitor is removed before the locks are taken, so no events for this manager
            // arrive during deletion.
            EventManage.Instance.RemoveEventMonitor(this.Manager);
            Connection conv;
            // Holding all three locks keeps machine, template and datacenter operations from
            // running against this manager while its data is deleted. The order shown here is the
            // one the nested locks take.
            lock (VMwareMutex.Datacenter)
            {
                lock (VMwareMutex.Machine)
                {
                    lock (VMwareMutex.Template)
                    {
                        try
                        {
                            conv = this.GetConnection(this.Manager);

                            // Progress reaches 10 only when a connection was obtained. A failure
                            // jumps straight to 50.
                            this.ProgressPercentage = 10;

                            conv.Disconnect();
                        }
                        catch (Exception)
                        {
                            // do nothing
                        }

                        this.ProgressPercentage = 50;

                        // Managerが関連したVMを全て削除
                        CmdbUtility.DeleteVMManager(this.Manager, this.NotifyMessage);
                    }
                }
            }

            this.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok : " + ManagerString);
        }
    }
}
