/*
 * Takes a snapshot of one virtual machine, then rebuilds the stored machine record. WorkerImpl
 * validates the requested name, locates the machine over the manager connection, and stops if
 * another task is active or the name is already taken. It then waits for the create task, reads
 * the new snapshot back by name, and converts the machine under the shared machine lock. The VM
 * and Snapshot properties start as the caller's inputs and end as models converted from server
 * state.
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
    public class CreateSnapshot : EntityOperation, ICreateSnapshot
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

        public CreateSnapshot(Manager manager, Machine vm, Snapshot snapshot)
            : base(manager, VMwareOperation.GetTimeout("CreateSnapshot", 3600))
        {
            this.vm = vm;
            this.snapshot = snapshot;
        }

        protected override void WorkerImpl()
        {
            string name = this.VM.Name;
            VMwareOperation.Trace.Log("called : " + name);

            // Validation runs before any connection is opened, so a bad name fails without
            // touching the server.
            this.ValidateParameters();

            var con = GetConnection(this.Manager);

            this.ProgressPercentage = 5;

            VirtualMachine vm = this.FindVirtualMachine(con, this.VM);
            this.CheckNoActiveTask(vm);
            VirtualMachineSnapshotObject.CheckDuplicateName(con, vm, this.Snapshot.Name);

            Task task = vm.CreateSnapshot(this.Snapshot.Name, this.Snapshot.Description, true, true);
            this.WaitFor(task);
            vm.RefreshSnapshot();
            // The snapshot data is refreshed first so that FindByName can see the snapshot the
            // task just created.
            VirtualMachineSnapshotObject vmssh = VirtualMachineSnapshotObject.FindByName(con, vm, this.Snapshot.Name);
            VMwareVirtualMachineSnapshot vmvmss = VMwareVirtualMachineSnapshot.Convert(this.VM, vmssh);
            this.snapshot = vmvmss.Model;

            // NOTE
            // VMware が備えている排他エラーの回復機構を考慮して lock の対象を小さくする

            // スナップショットの取得完了後、最後にとった静的な情報をキャッシュへ格納する

            var beginTime = DateTime.Now;
            bool lockTaken = false;
            object syncRoot = null;
            try
            {
                // Assigning syncRoot inside the call keeps the exact locked object for Exit.
                // lockTaken turns true only once the lock is held, so the finally block never
                // releases a lock it did not take.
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

        private void ValidateParameters()
        {
            if (string.IsNullOrEmpty(this.Snapshot.Name))
            {
                throw new OperationException(Resource.SnapshotNameNotSpecified);
            }

            // A name such as "daily/1" or "50%" is rejected here. A null or empty name was already
            // rejected by the check above.
            if (this.Snapshot.Name.Contains("%") || this.Snapshot.Name.Contains("/") || this.Snapshot.Name.Contains(@"\"))
            {
                throw new OperationException(Resource.SnapshotNameNotEscaped);
            }
        }
    }
}
