/*
 * Reverts a VM to a named snapshot and then refreshes its configuration record. The revert task
 * runs outside any lock. Only the rescan, the conversion to VMwareVirtualMachine and the record
 * update run under VMwareMutex.Machine, after which the VM property returns the converted model.
 */
using System;
using System.Text;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public class RevertVM : EntityOperation, IRevertVM
    {
        private Machine vm;
        private Snapshot snapshot;
        /// <summary>
        /// Default handed to VMwareOperation.GetTimeout under the key "RevertVM".
        /// </summary>
        private const int TIMEOUT = 3600;

        /// <summary>
        /// 操作対象のVMを取得します。
        /// </summary>
        /// <value>IRevertVM.VMに実装しているクラスを返します。</value>
        public Machine VM
        {
            get { return this.vm; }
        }


        /// <summary>
        /// 戻す対象になるスナップショットを取得します。
        /// </summary>
        /// <value>IRevertVM.Snapshotに実装しているクラスを返します。</value>
        public Snapshot Snapshot
        {
            get { return this.snapshot; }
        }


        /// <summary>
        /// スナップショットへのリバート操作のインスタンスを作成します。
        /// </summary>
        /// <param name="manager">操作対象のVMを管理するVirtual_Centerを指定します。</param>
        /// <param name="vm">操作対象とするVM</param>
        /// <param name="snapshot">操作対象とするスナップショット</param>		
        public RevertVM(Manager manager, Machine vm, Snapshot snapshot)
            : base(manager, VMwareOperation.GetTimeout("RevertVM", TIMEOUT))
        {
            this.vm = vm;
            this.snapshot = snapshot;
        }

        /// <summary>
        /// 操作の処理を行います。
        /// </summary>
        protected override void WorkerImpl()
        {
            // Captured before the vm field is replaced at the end, so both trace lines name the
            // same machine.
            string id = this.VM.Name;
            VMwareOperation.Trace.Log("called : " + id);
            Connection conn = this.GetConnection(this.Manager);

            // 5%:接続完了
            this.ProgressPercentage = 5;

            // 実行中のタスクがないかどうか判定
            VirtualMachine vm = this.FindVirtualMachine(conn, this.VM);
            // Stops before the revert if another task is active on the VM.
            this.CheckNoActiveTask(vm);

            // 指定したスナップショットを取得
            VirtualMachineSnapshotObject obj = VirtualMachineSnapshotObject.FindByName(conn, vm, this.Snapshot.Name);
            // The snapshot is found by name among the VM's snapshots, so the Snapshot model only
            // contributes its Name.
            VirtualMachineSnapshot target = obj.Snapshot; // 戻したいスナップショット
            // リバートタスク開始
            Task task = target.RevertToSnapshot(null, false);
            // A null host and suppressPowerOn set to false are passed, so the power state after
            // the revert follows what the snapshot recorded.
            this.WaitFor(task);

            // タイムアウト延長の基準時刻
            DateTime baseTime = DateTime.Now;

            // 10%：リバート完了
            this.ProgressPercentage = 10;

            VMwareVirtualMachine model;
            // baseTime is taken before waiting for the lock and given to ExtendTimeout once the
            // lock is held, so the time spent blocked is measured.
            lock (VMwareMutex.Machine)
            {
                // タイムアウト延長
                this.ExtendTimeout(baseTime);

                vm.RefreshAll();
                // Refresh and scan come before Convert, so the model reflects the reverted state.
                vm.Scan();
                model = VMwareVirtualMachine.Convert(vm, true);
                CmdbUtility.UpdateVM(this.VM, model, ManagerType.VM_SERVER, this.NotifyMessage);
                // The field now points at the converted model, so VM returns the updated machine
                // once the operation finishes.
                this.vm = model.Model;
            }

            // 100%：システム構成情報格納完了
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + id);
        }

    }
}
