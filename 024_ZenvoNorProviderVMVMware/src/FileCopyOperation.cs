/*
 * Copies the virtual disks of a source machine into a newly created VM's folder and then attaches
 * them, as a base for operations whose subclasses choose the source devices and a lock name.
 * GetVirtualMachineConfig removes the disk entries from the creation spec, so the VM is first
 * created without disks. PostVirtualMachineCreated then takes a slot from a named system
 * semaphore, copies each file-backed disk on the destination host, builds a spec with the copies
 * and reconfigures the VM. Copied paths are recorded as they finish, so a failure in copying or
 * reconfiguring deletes them before the error is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// リリース展開時のファイルコピーの抽象クラス
    /// </summary>
    public abstract class FileCopyOperation : CreateFromVMScenario
    {
        //セマフォ取得待ちのタイムアウト
        private const int semaphoreTimeout = 1800000;

        #region Properties
        /// <summary>
        /// Copied disks whose backing paths already point at the destination. CopyVmdk fills this
        /// and MakeConfigSpec reads it, so the copy must finish first.
        /// </summary>
        private List<VirtualDisk> dstDisks;

        /// <summary>
        /// Named semaphore opened anew by each WaitOne and returned by Release after the copy step.
        /// </summary>
        private Semaphore semaphore;

        /// <summary>
        /// Destination paths of disks whose copy task finished; the rollback in
        /// PostVirtualMachineCreated deletes exactly these. It is created at the start of
        /// PostVirtualMachineCreated, and CopyVmdk relies on that.
        /// </summary>
        private List<string> successedCopyDiskList;

        /// <summary>
        /// Disk devices taken out of the creation spec by GetAndRemoveDisk.
        /// </summary>
        private List<VirtualDisk> vDiskList = new List<VirtualDisk>();

        /// <summary>
        /// Base names (without ".vmdk") already given out in the current copy round. CopyVmdk
        /// clears it, so each round starts again from the VM's name.
        /// </summary>
        private List<string> vmdkNameList = new List<string>();

        /// <summary>
        /// Source controllers mapped to their attached devices. It is set before the base config is
        /// built and is used for each disk's adapter type and for the reconfiguration spec.
        /// </summary>
        protected Dictionary<VirtualController, List<VirtualDevice>> ctrlDeviceMap;
        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャオブジェクト</param>
        /// <param name="vm">変更対象のインスタンスモデル</param>
        /// <param name="Template">テンプレートシナリオ</param>
        /// <param name="masterVM">展開元のインスタンス</param>
        /// <param name="machineProfile">カスタムしたマシンプロファイル</param>
        /// <param name="customProfile">カスタムプロファイル</param>
        /// <param name="vmServerManager">作成先hypervisorのマネージャオブジェクト</param>
        /// <param name="vmServerMachine">作成先hypervisorの物理ノードマシンオブジェクト</param>
        /// <param name="datastore">上書きを行うデータストア</param>
        /// <param name="timeout">タイムアウト時間</param>
        public FileCopyOperation(Manager manager, Machine VM, Scenario Template, Machine SourceVM, MachineProfile machineProfile,
            CustomProfile customProfile, Manager VMServerManager, Machine VMServerMachine, DiskPartition datastore,
            int timeout)
            : base(manager, VM, Template, SourceVM, machineProfile, customProfile, VMServerManager, VMServerMachine, datastore, timeout)
        {
            // The password used by both connection methods below comes from the environment
            // setting named by PASSWORD_ENV_KEY.
            this.DEFAULT_PASSWD = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "");
        }
        #endregion

        #region Methods
        /// <summary>
        /// 接続情報退避オブジェクトにデスティネーションのハイパーバイザー情報を設定します。
        /// </summary>
        protected override void GetDstManagerConnection()
        {
            // The destination manager's status is checked before a connection to the destination
            // node is opened with the default credentials.
            this.CheckManagerConnectionStatus(this.VMServerManager);
            this.dstConn = this.TryGetConnection(this.VMServerManager, this.VMServerMachine,
                this.DEFAULT_USER, this.DEFAULT_PASSWD);
        }

        /// <summary>
        /// The source manager is looked up in the database from the source VM rather than passed
        /// in, and its connection is opened without a machine.
        /// </summary>
        protected override void GetSrcManagerConnection()
        {
            this.srcManager = DbUtil.FindManagerByVirtualMachine(this.SourceVM);
            this.CheckManagerConnectionStatus(srcManager);
            this.srcConn = this.TryGetConnection(srcManager, null, this.DEFAULT_USER, this.DEFAULT_PASSWD);
        }

        /// <summary>
        /// VirtualCenterへのレジストリにおいて仮想マシン名の重複チェックを行います。
        /// </summary>
        /// <param name="target">指定する仮想マシン情報</param>
        /// <returns>重複がない場合はtrue、重複がある場合はfalse</returns>
        protected override Boolean CheckDuplicateVmNameByVC(Machine target)
        {
            // For a VirtualCenter manager the name check runs over that manager's connection;
            // otherwise the base check is used.
            if (Object.Equals(this.Manager.Type, ManagerType.VMWARE_VIRTUAL_CENTER))
            {
                Connection conn = this.GetConnection(this.Manager);
                return base.CheckDuplicateVmNameByVC(conn, target);
            }
            else
            {
                //VMServerへの重複名のレジストリ
                return base.CheckDuplicateVmNameByVC(target);
            }
        }
        #endregion

        /// <summary>
        /// 仮想ディスク取得メソッド
        /// </summary>
        /// <param name="confSpec">デバイスチェンジスペック</param>
        private void GetAndRemoveDisk(VirtualMachineConfigSpec confSpec)
        {
            // With no device changes there is nothing to remove, and the spec stays as it is.
            if (confSpec.deviceChange == null)
                return;

            List<VirtualDeviceConfigSpec> deviceList = new List<VirtualDeviceConfigSpec>(confSpec.deviceChange);
            // Every entry whose device is a VirtualDisk moves from the spec into vDiskList, while
            // entries with no device or another device type stay. For example, changes [NIC, disk,
            // disk] leave only [NIC].
            deviceList.RemoveAll(spec =>
            {
                if (spec.device == null)
                    return false;

                if (spec.device as VirtualDisk == null)
                    return false;

                vDiskList.Add((VirtualDisk)spec.device);
                return true;
            });
            // Writing the filtered array back makes the VM be created without the source disks;
            // copies are attached later.
            confSpec.deviceChange = deviceList.ToArray();
        }

        /// <summary>
        /// 仮想マシン情報を取得する
        /// </summary>
        protected override void GetVirtualMachineConfig()
        {
            // The controller map has to be taken before the base builds confSpec, because CopyVmdk
            // and MakeConfigSpec depend on it.
            this.ctrlDeviceMap = this.masterVM.GetCtrlDeviceMap();

            base.GetVirtualMachineConfig();

            GetAndRemoveDisk(this.confSpec);
        }

        /// <summary>
        /// 同時コピーの上限まで待ち合わせを行う
        /// </summary>
        /// <param name="name">CVEの名前</param>
        /// <param name="count">同時コピーの上限</param>
        private void WaitOne(string name, int count)
        {
            // A named Windows semaphore is shared by every holder of the same name, so count caps
            // concurrent copies across operations with one lock string. If the name already
            // exists, the counts passed here are ignored.
            this.semaphore = new Semaphore(count, count, name);

            // Wait limit in milliseconds: 1800000 (30 minutes) unless the SemaphoreTimeout
            // registry value overrides it.
            int sphoreTimeout = RegistryUtility.TryGetDword("SemaphoreTimeout", semaphoreTimeout);

            // A timed-out wait holds no slot, so it is logged and raised as a TimeoutException
            // without Release.
            if (this.semaphore.WaitOne(sphoreTimeout, false) == false)
            {
                VMwareOperation.Error.Log("Semaphore timeout.");
                throw new TimeoutException(Resource.SemaphoreTimeout);
            }
        }

        /// <summary>
        /// セマフォを解放する
        /// </summary>
        private void Release()
        {
            // Returns one slot and must follow a successful WaitOne.
            this.semaphore.Release(1);
        }

        /// <summary>
        /// 仮想ディスクファイルのファイル名をセットする
        /// </summary>
        /// <param name="vm">Virtualマシン</param>
        /// <returns>仮想ディスクファイルのファイル名</returns>
        private string GetVmdkFileName(VirtualMachine vm)
        {
            // A suffix is appended and increased until the name is unused in this round. For a VM
            // "web", the first call gives "web.vmdk", the second gives "web_1.vmdk" and the third
            // gives "web_2.vmdk".
            int i = 1;
            string name = vm.Name;
            while (vmdkNameList.Contains(name))
            {
                name = vm.Name + "_" + i;
                i++;
                // Raises an error before the counter can overflow.
                if (i == int.MaxValue)
                    throw new OperationException("Over.");
            }
            vmdkNameList.Add(name);

            return name + ".vmdk";
        }

        /// <summary>
        /// Picks the copy's provisioning from the first system storage profile. It is thin when
        /// DiskType has the ThinDiskProvisioning flag, else eagerZeroedThick when eagerZeroed is
        /// true, else preallocated. It stays unknown when there is no profile model or profile.
        /// </summary>
        protected virtual VirtualDiskType GetCopyDiskType(bool eagerZeroed)
        {
            VirtualDiskType diskType = VirtualDiskType.unknown;

            if (this.SystemStorageProfleModel != null)
            {
                StorageProfile storageProfile = this.SystemStorageProfleModel.GetFirstSystemStorageProfile();

                if (storageProfile != null)
                {
                    // ThinDiskProvisioning
                    if ((storageProfile.DiskType & DiskLayout.ThinDiskProvisioning) == DiskLayout.ThinDiskProvisioning)
                        diskType = VirtualDiskType.thin;
                    else if (eagerZeroed)
                        diskType = VirtualDiskType.eagerZeroedThick;
                    else
                        diskType = VirtualDiskType.preallocated;
                }
            }

            return diskType;
        }

        /// <summary>
        /// 仮想ディスクをコピーする
        /// </summary>
        /// <returns>コピーした仮想ディスクのリスト</returns>
        private List<VirtualDisk> CopyVmdk(VirtualMachine dst)
        {
            List<VirtualDisk> vDisks = new List<VirtualDisk>();
            List<VirtualDisk> retVDisks = new List<VirtualDisk>();
            VirtualDevice[] srcHardware = GetCopySrcDevices();

            // Only disks backed by a file with a non-empty name are copied; any other device is
            // skipped.
            Array.ForEach(srcHardware, vDevice =>
            {
                if ((vDevice as VirtualDisk) == null)
                    return;

                if ((vDevice.backing as VirtualDeviceFileBackingInfo) == null)
                    return;

                VirtualDeviceFileBackingInfo vBacking = vDevice.backing as VirtualDeviceFileBackingInfo;
                if (vBacking == null || String.IsNullOrEmpty(vBacking.fileName))
                    return;

                vDisks.Add(vDevice as VirtualDisk);
            });

            // With no disk to copy, an empty list is returned and no copy starts.
            if (vDisks == null || vDisks.Count == 0)
                return retVDisks;

            bool eagerZeroed = this.GetCustomVdiskDeviceZeroed(this.MachineProfile);
            VirtualDiskType diskType = this.GetCopyDiskType(eagerZeroed);

            this.vmdkNameList.Clear();

            VirtualDiskManagerUtils vdmUtil = new VirtualDiskManagerUtils(
                new VirtualDiskManager(this.dstConn, this.dstConn.ServiceContent.virtualDiskManager));

            // ベースディスクのコピー
            foreach (VirtualDisk vDisk in vDisks)
            {
                string fileName = this.GetVmdkFileName(dst);

                // For example, path parts "ds1" and "vm01" with the file "vm01.vmdk" give "[ds1]
                // vm01/vm01.vmdk".
                String[] dstPathNameParams = dst.GetVmPathName();
                // DataStoreの展開先指定
                string dstPath = String.Format("[{0}] {1}/{2}", dstPathNameParams[0], dstPathNameParams[1], fileName);

                // The copy needs the adapter type of the disk's controller. A disk whose
                // controller is not in the map stops the whole operation.
                VirtualDiskAdapterType vDiskType = VirtualDiskManagerUtils.GetAdapterType(this.ctrlDeviceMap, vDisk);
                if (vDiskType == VirtualDiskAdapterType.unknown)
                    throw new OperationException("Not Found Controller Type.");

                VirtualDeviceFileBackingInfo vBacking = vDisk.backing as VirtualDeviceFileBackingInfo;

                String message = String.Format(Resource.StartCopyVirtualDisk, vBacking.fileName, dstPath);
                base.NotifyMessage(message);
                VMwareOperation.Trace.Log(message);

                try
                {
                    // CancelLock is held across the copy and its bookkeeping, so other code taking
                    // this lock waits until the path is recorded for rollback.
                    Monitor.Enter(this.CancelLock);

                    this.WaitFor(vdmUtil.CopyFile(vBacking.fileName, dstPath, this.dstDC, vDiskType, diskType, false));

                    // The source disk object is changed in place to point at the copy, and that
                    // object is what gets attached.
                    vBacking.fileName = dstPath;
                    vDisk.backing = vBacking;
                    retVDisks.Add(vDisk);

                    // A path is added only after its copy task finished, so the rollback never
                    // deletes the target of a failed copy.
                    successedCopyDiskList.Add(dstPath);
                }
                finally
                {
                    Monitor.Exit(this.CancelLock);
                }
            }

            return retVDisks;
        }

        /// <summary>
        /// 設定情報を作成する
        /// </summary>
        /// <returns>設定情報</returns>
        private VirtualMachineConfigSpec MakeConfigSpec()
        {
            VirtualMachineConfigSpecMaker confManager = new VirtualMachineConfigSpecMaker();
            VirtualMachineConfigSpec confSpec = confManager.Output(this.createdVM, this.ctrlDeviceMap, this.dstDisks);

            return confSpec;
        }

        /// <summary>
        /// Hook that runs after the copy and reconfiguration succeed and before the base
        /// post-processing; it is empty here.
        /// </summary>
        protected virtual void ReloadManagedObject()
        {
        }

        /// <summary>
        /// VM作成後の処理
        /// </summary>
        protected override void PostVirtualMachineCreated()
        {
            try
            {
                this.successedCopyDiskList = new List<string>();

                DateTime start = DateTime.Now;

                // Parallel copies allowed per lock string come from the DiskCloneMaxParallel
                // registry value; the default of 1 allows one at a time.
                int copyMaxParallel = RegistryUtility.TryGetDword("DiskCloneMaxParallel", 1);
                // The wait is outside the inner try, so a timeout skips Release and goes to the
                // outer rollback while the copied list is still empty.
                this.WaitOne(this.GetLockString(), copyMaxParallel);

                try
                {
                    this.ExtendTimeout(start);
                    this.dstDisks = CopyVmdk(this.createdVM);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The slot is returned as soon as copying ends, whether or not it succeeded,
                    // so others can copy while this VM is reconfigured.
                    this.Release();
                }

                string message = String.Format(Resource.NicConfigStartMessage, vm.Name);
                base.NotifyMessage(message);
                VMwareOperation.Trace.Log(message);

                VirtualMachineConfigSpec confSpec = MakeConfigSpec();

                // Reconfiguring the created VM attaches the copied disks.
                this.task = this.createdVM.Reconfig(confSpec);
                this.WaitFor(task);
            }
            catch
            {
                // ベースディスク削除
                VirtualDiskManagerUtils vdmUtil = new VirtualDiskManagerUtils(
                    new VirtualDiskManager(this.dstConn, this.dstConn.ServiceContent.virtualDiskManager));

                // Each disk copied before the failure is deleted. A failed delete is only logged,
                // so the remaining files are still tried, and the original error is rethrown
                // afterwards.
                foreach (string dstPath in this.successedCopyDiskList)
                {
                    try
                    {
                        this.WaitFor(vdmUtil.DeleteFile(dstPath, this.dstDC));
                    }
                    catch (Exception ex)
                    {
                        VMwareOperation.Trace.Log(ex.Message);
                    }
                }
                throw;
            }

            this.ReloadManagedObject();

            base.PostVirtualMachineCreated();
        }

        /// <summary>
        /// Device list whose file-backed disks are copied to the new VM.
        /// </summary>
        protected abstract VirtualDevice[] GetCopySrcDevices();

        /// <summary>
        /// Semaphore name; operations that return the same string share one copy limit.
        /// </summary>
        protected abstract String GetLockString();
    }
}
