/*
 * Lists the snapshots of one virtual machine as model objects. WorkerImpl refreshes the machine's
 * snapshot data, wraps it in snapshot objects and converts each one. The result is stored in a
 * field that is exposed only through the IGetSnapshots interface.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VimApi;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Annotation;
using ZenvoNor.Interface;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public class GetSnapshots : EntityOperation, IGetSnapshots
    {
        private Machine vm;
        private IList<Snapshot> snapshots;

        public Machine VM
        {
            get { return this.vm; }
        }

        IList<Snapshot> IGetSnapshots.Snapshots
        {
            get { return this.snapshots; }
        }

        public GetSnapshots(Manager manager, Machine vm)
            : base(manager, VMwareOperation.GetTimeout("GetSnapshots", 3600))
        {
            this.Logger = ZenvoNor.Provider.VM.VMware.Logger.Information;
            this.vm = vm;
        }

        protected override void WorkerImpl()
        {
            string name = this.VM.Name;
            VMwareOperation.Trace.Log("called : " + name);

            var con = GetConnection(this.Manager);

            this.ProgressPercentage = 5;

            VirtualMachine vm = this.FindVirtualMachine(con, this.VM);
            vm.RefreshSnapshot();
            VirtualMachineSnapshotObject[] snapshotObjects = VirtualMachineSnapshotObject.CreateSnapshotObject(con, vm.Snapshot);
            // With no snapshots the method returns before assigning the list. Snapshots then stays
            // null rather than empty, and ProgressPercentage stays at 5.
            if (snapshotObjects == null || snapshotObjects.Length == 0)
            {
                VMwareOperation.Trace.Log("ok : nothing : " + name);
                return;
            }

            var shots = new List<Snapshot>();
            foreach (VirtualMachineSnapshotObject shot in snapshotObjects)
            {
                var converted = VMwareVirtualMachineSnapshot.Convert(this.VM, shot);
                shots.Add(converted.Model);
            }
            // The list is stored as an array, so the IList that callers receive has a fixed size,
            // and Add or Remove throw NotSupportedException.
            this.snapshots = shots.ToArray();

            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + name);
        }
    }
}
