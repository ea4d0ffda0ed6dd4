/*
 * Deletes one named snapshot of a virtual machine, then rebuilds the stored machine record.
 * WorkerImpl locates the machine, stops if another task is active, finds the snapshot by its name
 * and waits for the remove task. It then looks the machine up again and converts it under the
 * shared machine lock. The VM property is replaced by the converted model, while the Snapshot
 * property keeps the caller's input.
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
    public class DeleteSnapshot : EntityOperation, IDeleteSnapshot
    {
        private Machine vm;
        private Snapshot snapshot;

        public Machine VM
        {
            get { return this.vm; }
        }

        public Snapshot Snapshot
        {
            get { return this.snapshot; }
        }

        public DeleteSnapshot(Manager manager, Machine vm, Snapshot snapshot)
            : base(manager, VMwareOperation.GetTimeout("DeleteSnapshot", 3600))
        {
            this.vm = vm;
            this.snapshot = snapshot;
        }

        protected override void WorkerImpl()
        {
            string name = this.VM.Name;
            VMwareOperation.Trace.Log("called : " + name);

            var con = GetConnection(this.Manager);

            this.ProgressPercentage = 5;

            VirtualMachine vm = this.FindVirtualMachine(con, this.VM);
            this.CheckNoActiveTask(vm);
            // Unlike creation and renaming, this operation does not validate the name, and
            // FindByName receives it as given.
            VirtualMachineSnapshotObject vmssh = VirtualMachineSnapshotObject.FindByName(con, vm, this.Snapshot.Name);
            VirtualMachineSnapshot snapshot = vmssh.Snapshot;
            Task task = snapshot.RemoveSnapshot(false);
            // The machine is looked up again after this wait, so the refresh works on a lookup
            // made after the removal.
            this.WaitFor(task);

            // スナップショットを削除完了後、最後に取った静的な情報をキャッシュへ格納する
            vm = this.FindVirtualMachine(con, this.VM);

            // NOTE
            // VMware が備えている排他エラーの回復機構を考慮して lock の対象を小さくする
            var beginTime = DateTime.Now;
            // beginTime is read before waiting for the lock, so ExtendTimeout receives the moment
            // the wait began, not the moment the lock was acquired.
            bool lockTaken = false;
            object syncRoot = null;
            try
            {
                Monitor.Enter(syncRoot = VMwareMutex.Machine, ref lockTaken);
                this.ExtendTimeout(beginTime);
                vm.RefreshAll();
                vm.Scan();
                VMwareVirtualMachine converted = VMwareVirtualMachine.Convert(vm, true);
                CmdbUtility.UpdateVM(this.VM, converted, ManagerType.VMware, this.NotifyMessage);
                // From here the VM property returns the model built from the refreshed server
                // state instead of the caller's input.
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
