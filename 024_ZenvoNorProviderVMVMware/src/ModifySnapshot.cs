/*
 * Renames a snapshot and changes its description, skipping the server entirely when nothing
 * differs. WorkerImpl takes the target name and description from NewSnapshot, falling back to the
 * current name and to an empty description, and validates the name. Only then does it connect,
 * check for a duplicate name, find the snapshot by its current name and rename it. Afterwards it
 * waits until the machine shows the renamed snapshot, reads it back, and replaces NewSnapshot with
 * the converted model.
 */
using System;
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
    public class ModifySnapshot : EntityOperation, IModifySnapshot
    {
        private Machine vm;
        private Snapshot snapshot;
        private Snapshot newSnapshot;

        public Machine VM
        {
            get { return this.vm; }
        }

        public Snapshot Snapshot
        {
            get { return this.snapshot; }
        }

        public Snapshot NewSnapshot
        {
            get { return this.newSnapshot; }
        }

        public ModifySnapshot(Manager manager, Machine vm, Snapshot snapshot, Snapshot newSnapshot)
            : base(manager, VMwareOperation.GetTimeout("ModifySnapshot", 3600))
        {
            this.vm = vm;
            this.snapshot = snapshot;
            this.newSnapshot = newSnapshot;
        }

        protected override void WorkerImpl()
        {
            string name = this.VM.Name;
            VMwareOperation.Trace.Log("called : " + name);

            // An empty new name means the current name is kept, so the validation below then
            // checks the current name.
            string renameToValue = !string.IsNullOrEmpty(this.NewSnapshot.Name) ? this.NewSnapshot.Name : this.Snapshot.Name;

            this.ValidateParameters(renameToValue);

            string descriptionValue = !string.IsNullOrEmpty(this.NewSnapshot.Description) ? this.NewSnapshot.Description : "";

            // flgDiffMetadata : フラグスナップショットのメタデータを変更します。
            // isSnapshotEdited : スナップショット名を変更するか変更しないかのフラグ
            bool isSnapshotEdited = string.Compare(renameToValue, this.Snapshot.Name, true) != 0;
            bool flgDiffMetadata = string.Compare(descriptionValue, this.Snapshot.Description, true) != 0;

            // Both comparisons ignore case. Renaming "Daily" to "daily" with an unchanged
            // description counts as no change and returns without connecting. A stored null
            // description compared with "" counts as different, so that case does call the server.
            if (isSnapshotEdited || flgDiffMetadata)
            {
                var con = this.GetConnection(Manager);

                this.ProgressPercentage = 5;

                VirtualMachine vm = FindVirtualMachine(con, this.VM);
                // 重複チェック
                if (string.Compare(renameToValue, this.Snapshot.Name, true) != 0)
                {
                    // This uses the same test as isSnapshotEdited, so the duplicate check runs
                    // only when the name changes.
                    VirtualMachineSnapshotObject.CheckDuplicateName(con, vm, renameToValue);
                }
                VirtualMachineSnapshotObject vmssh = VirtualMachineSnapshotObject.FindByName(con, vm, this.Snapshot.Name);
                VirtualMachineSnapshot vms = vmssh.Snapshot;

                vms.RenameSnapshot(renameToValue, descriptionValue);

                // 変更成功時 new 値に Model 値を入れる
                this.NewSnapshot.Name = renameToValue;
                // These writes change the object the caller passed as newSnapshot, and
                // WaitForVmHasSnapshot receives that updated object.
                this.NewSnapshot.Description = descriptionValue;
                // スナップショットが取れるまで待つ
                this.WaitForVmHasSnapshot(vm, this.NewSnapshot);

                // スナップショットを更新完了後、最後に取った静的な情報をキャッシュへ格納する
                vm.RefreshAll();
                vmssh = VirtualMachineSnapshotObject.FindByName(con, vm, renameToValue);
                VMwareVirtualMachineSnapshot vmvmss = VMwareVirtualMachineSnapshot.Convert(this.VM, vmssh);
                newSnapshot = vmvmss.Model;
            }

            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + name);
        }

        private void ValidateParameters(string newName)
        {
            if (string.IsNullOrEmpty(newName))
            {
                throw new OperationException(Resource.SnapshotNameNotSpecified);
            }

            if (newName.Contains("%") || newName.Contains("/") || newName.Contains(@"\"))
            {
                throw new OperationException(Resource.SnapshotNameNotEscaped);
            }
        }
    }
}
