/*
 * Removes every snapshot of one virtual machine, then rebuilds the stored machine record.
 * WorkerImpl locates the machine and stops if another task is active. It returns early when the
 * refreshed machine reports no snapshots. Otherwise it waits for the remove-all task and converts
 * the machine under the shared machine lock, replacing the VM property with the result.
 */
using System;
using System.Text;
using System.Threading;
using VimApi;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Annotation;
using ZenvoNor.Interface;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public class DeleteAllSnapshots : EntityOperation, IDeleteAllSnapshots
    {
        private Machine vm;

        public Machine VM
        {
            get { return this.vm; }
        }

        public DeleteAllSnapshots(Manager manager, Machine vm)
            : base(manager, VMwareOperation.GetTimeout("DeleteAllSnapshots", 3600))
        {
            this.vm = vm;
        }

        protected override void WorkerImpl()
        {
            string name = this.VM.Name;
            VMwareOperation.Trace.Log("called : " + name);

            var con = GetConnection(this.Manager);

            this.ProgressPercentage = 5;

            VirtualMachine vm = this.FindVirtualMachine(con, this.VM);
            this.CheckNoActiveTask(vm);
            vm.RefreshSnapshot();
            if (!vm.IsSnapshoted)
            {
                // 1つもスナップショットがない場合は正常終了とし、CMDB を更新しない
                this.ProgressPercentage = 100;
                VMwareOperation.Trace.Log("ok : " + name);
                return;
            }

            Task task = vm.RemoveAllSnapshots();
            // After the task, the machine is looked up again, so the refresh below starts from a
            // fresh lookup rather than the object read before the removal.
            this.WaitFor(task);

            // スナップショットを全て削除完了後、最後に取った静的な情報をキャッシュへ格納する
            vm = this.FindVirtualMachine(con, this.VM);

            // NOTE
            // VMware が備えている排他エラーの回復機構を考慮して lock の対象を小さくする
            var beginTime = DateTime.Now;
            // beginTime is read before waiting for the lock, so ExtendTimeout receives the moment
            // the wait began.
            bool lockTaken = false;
            object syncRoot = null;
            try
            {
                // lockTaken becomes true only once Monitor.Enter holds the lock, and the finally
                // block releases it only in that case.
                Monitor.Enter(syncRoot = VMwareMutex.Machine, ref lockTaken);
                this.ExtendTimeout(beginTime);
                vm.RefreshAll();
                vm.Scan();
                VMwareVirtualMachine converted = VMwareVirtualMachine.Convert(vm, true);
                CmdbUtility.UpdateVM(this.VM, converted, ManagerType.VMware, this.NotifyMessage);
                this.vm = converted.Model;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncRoot);
                }
            }

            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + name);
        }
    }
}
