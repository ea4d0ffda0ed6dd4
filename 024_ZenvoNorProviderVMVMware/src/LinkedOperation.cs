/*
 * Creates a virtual server as a linked clone by steering the scenario inherited from
 * CreateFromVMScenario through overrides. These require a network profile and a datastore, demand
 * a snapshot on the source VM, and point the new VM's disk devices at the disks of the source's
 * first root snapshot. A Base snapshot is taken once the VM exists. CheckSourceVMState stores the
 * snapshot configuration that GetVirtualMachineConfig later reads, so it must run first. A
 * cancelled creation is undone by unregistering the VM and deleting its files.
 */
using System;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.ConfigurationManagement;

using Dao = ZenvoNor.ConfigurationManagement.Dao;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// 仮想サーバの連携クローンを実行するクラスです。
    /// </summary>
    public class LinkedOperation : CreateFromVMScenario
    {
        /// <summary>
        /// Holds the hardware configuration of the source VM's first root snapshot. It stays null
        /// until CheckSourceVMState succeeds, and ChangeToMasterDisk dereferences it.
        /// </summary>
        VirtualMachineConfigInfo masterSnapshotConfig;

        // constructor

        /// <summary>
        /// このクラスのインスタンスを生成します。
        /// </summary>
        /// <param name="manager">構成情報管理マネージャー。</param>
        /// <param name="VM">作成する仮想サーバ。</param>
        /// <param name="Template">テンプレート。</param>
        /// <param name="SourceVM">複製元の仮想サーバ。</param>
        /// <param name="machineProfile">仮想サーバプロファイル。</param>
        /// <param name="customProfile">カスタマイズプロファイル</param>
        /// <param name="VMServerManager">VMServer[管理]</param>
        /// <param name="VMServerMachine">仮想サーバの格納先。</param>
        /// <param name="datastore">保存先決定に利用。</param>
        /// <param name="timeout">タイムアウト値。</param>
        public LinkedOperation(Manager manager, Machine VM, Scenario Template, Machine SourceVM,
                MachineProfile machineProfile, CustomProfile customProfile, Manager VMServerManager,
                Machine VMServerMachine, DiskPartition datastore, int timeout)
            : base(manager, VM, Template, SourceVM, machineProfile, customProfile, VMServerManager, VMServerMachine,
            datastore, timeout)
        {
        }

        // scenario

        /// <summary>
        /// 処理開始前の引数チェック
        /// </summary>
        protected override void ValidateArguments()
        {
            // Base checks run first, so their exceptions take precedence over the two below.
            base.ValidateArguments();

            if (this.NetworkProfileModel == null)
            {
                throw new OperationException(Resource.VNetDefNoSpecified);
            }
            if (this.Datastore == null)
            {
                throw new OperationException(Resource.DatastoreNotSpecified);
            }
            // パラメータチェック完了
            Trace.Log("ok : ");
        }

        /// <summary>
        /// Vcon接続が必要かどうかを判定する。
        /// </summary>
        /// <returns></returns>
        protected override bool CheckConnection()
        {
            // スタンドアロンは接続不要。
            if (this.Manager.Type == ManagerType.AloneVMServer)
            {
                // A standalone VM server manager needs no separate connection; other manager types
                // defer to the base decision.
                return false;
            }

            return base.CheckConnection();
        }

        /// <summary>
        /// VirtualMachine作成後の処理を取消した場合に仮想マシンを削除する
        /// </summary>
        protected override void DeleteVMByCancel()
        {
            this.createdVM.RefreshConfigFile();
            // The config file was just refreshed, so the paths read here are current; the first
            // two entries are handed to DeleteFile.
            string[] filePaths = this.createdVM.GetVmPathName();
            Datacenter dc = Datacenter.GetParentDatacenter(this.createdVM);

            if (dc == null)
            {
                // This is thrown before Unregister, so a VM without a parent datacenter stays
                // registered and its files are left untouched.
                throw new OperationException(string.Format(Resource.NotFoundDCManagedVM, this.vm.Name));
            }
            //仮想マシンの登録を解除(Deleteは非推奨のため)
            this.createdVM.Unregister();

            // 仮想マシンファイルの削除
            var fmu = new FileManagerUtils(new FileManager(this.dstConn, this.dstConn.ServiceContent.fileManager));
            Task task = fmu.DeleteFile(filePaths[0], filePaths[1], dc);
            Task result = this.WaitForTask(task);
            if (result.State != TaskInfoState.success)
            {
                // Any task state other than success is passed to HandleFault.
                this.HandleFault(result);
            }
        }

        /// <summary>
        /// スナップショットがあり、ハードウェアディスクデバイスがあるかチェックする
        /// </summary>
        protected override void CheckSourceVMState()
        {
            if (this.masterVM.IsSnapshoted == false)
            {
                throw new OperationException("Not Take Snapshot.");
            }
            // Only the first root snapshot is used as the clone's base, so it must exist and carry
            // a snapshot reference.
            if (this.masterVM.Snapshot.rootSnapshotList.Length == 0 ||
                this.masterVM.Snapshot.rootSnapshotList[0].snapshot == null)
            {
                throw new OperationException("Internal Error : Snapshot.");
            }

            var info = new VirtualMachineSnapshot(this.masterVM.Conn, this.masterVM.Snapshot.rootSnapshotList[0].snapshot);
            info.RefreshAll();
            if (info.Config == null)
            {
                throw new OperationException("Internal Error : Snapshot.Config.");
            }

            this.masterSnapshotConfig = info.Config;

            // Any device at all passes this check. ChangeToMasterDisk later keeps only VirtualDisk
            // devices and does nothing if none are found.
            if (this.masterSnapshotConfig.hardware == null ||
                this.masterSnapshotConfig.hardware.device == null ||
                this.masterSnapshotConfig.hardware.device.Length == 0)
            {
                throw new OperationException(string.Format(Resource.SnapshotHasNoDisk, this.masterVM.Name));
            }
        }

        /// <summary>
        /// 引数からVirtualMachineConfigSpecを作成するメソッド
        /// </summary>
        protected override void GetVirtualMachineConfig()
        {
            // Hddデバイスを指定ディスクの物に変更
            base.GetVirtualMachineConfig();

            // Runs after the base method has filled confSpec, whose device changes it rewrites.
            this.ChangeToMasterDisk();
        }

        /// <summary>
        /// 基本データ保護用のSnapshotを作成する
        /// </summary>
        protected override void PostVirtualMachineCreated()
        {
            string message = string.Format(Resource.StartSnaphotVM, this.vm.Name);
            this.NotifyMessage(message);

            Trace.Log(message);
            // The Base snapshot is created and waited on before base post-processing runs.
            this.task = this.createdVM.CreateSnapshot("Base",
                                                        "Do Not Touch",
                                                        true,
                                                        true);
            this.WaitFor(this.task);

            base.PostVirtualMachineCreated();
        }

        /// <summary>
        /// Scenario MachineManagedStatus
        /// </summary>
        protected override ManagedStatus MachineManagedstatus
        {
            get
            {
                return ManagedStatus.Operating;
            }
        }

        /// <summary>
        /// Scenario MachineMachineSubType
        /// </summary>
        protected override MachineSubType MachineMachineSubType
        {
            get
            {
                return MachineSubType.LinkedClone;
            }
        }

        /// <summary>
        /// 複製元の仮想マシンのHddデバイスを設定する
        /// </summary>
        private void ChangeToMasterDisk()
        {
            VirtualDeviceConfigSpec[] specs = this.confSpec.deviceChange;

            VirtualDevice[] masterDevice = this.GetReferenceDevice(this.masterSnapshotConfig.hardware.device);

            // With no disks in the snapshot, the device changes keep what the base class built.
            if (masterDevice == null || masterDevice.Length == 0)
            {
                return;
            }

            // Each device change whose device satisfies the VirtualMachine.IsEqualsKey predicate
            // against a snapshot disk gets that disk substituted in place. The first matching disk
            // wins, and unmatched entries stay as they are.
            Array.ForEach<VirtualDeviceConfigSpec>(specs, delegate(VirtualDeviceConfigSpec spec)
            {
                VirtualDevice d = Array.Find<VirtualDevice>(masterDevice,
                        VirtualMachine.IsEqualsKey<VirtualDevice>(spec.device));
                if (d != null)
                {
                    spec.device = d;
                }
            });
        }

        private VirtualDevice[] GetReferenceDevice(VirtualDevice[] devices)
        {
            // Keeps instances of VirtualDisk, subclasses included, in their original order;
            // Array.FindAll returns an empty array when none match.
            return Array.FindAll<VirtualDevice>(devices, delegate(VirtualDevice device)
            {
                if (device is VirtualDisk)
                {
                    return true;
                }

                return false;
            });
        }
    }
}
