/*
 * Fails a VM over to a target ESX host when its current host is down, then records the move in the
 * CMDB. WorkerImpl first checks three things: the VM has exactly one managing host, that source
 * host is Down or is the target itself, and both hosts share a datacenter. It then finds the VM on
 * the target or registers its vmx there, sets the VM's affinity to the target, and moves it in the
 * CMDB under the machine mutex. A process-wide semaphore caps how many registrations run at once.
 * CleanUpOperation rolls back a failed failover by unregistering the VM from the target
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using VMw = VimApi;
using VimApi;

using ProvisioningProvider = ZenvoNor.Provider;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;

using ZenvoNor;

using ZenvoNor.Model;
using DefaultMutex = ZenvoNor.Provider.VM.VMware.VMwareMutex;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class FailoverVM : EntityOperation, IFailoverVM
    {
        /// <summary>
        /// In seconds; used as the fallback for the "Failover" timeout setting.
        /// </summary>
        private const int TIMEOUT = 300; //failover処理のタイムアウト時間（5分に設定！）
        /// <summary>
        /// In seconds; the static constructor turns it into milliseconds.
        /// </summary>
        private const int semaphoreDefaultTimeout = 1800; //セマフォのデフォルトタイムアウト時間（レジストリ設定）

        public Machine VM { get { return this.targetVm; } }
        public Manager VMServerManager { get { return this.toEsx; } }
        public Machine VMServerMachine { get { return toEsxMachine; } }

        private Machine targetVm;
        private Manager toEsx;
        private Machine toEsxMachine;
        /// <summary>
        /// Read once from the environment table, empty if unset, and used with DEFAULT_USER to log
        /// in to the target host.
        /// </summary>
        private string defaultPassword;
        private Manager srcESX;
        private Connection toConn;
        private const int maxParallelDefault = 5; //同時に実行できるデフォルトの最大数
        /// <summary>
        /// Shared by every instance; its count is the limit on parallel failover registrations.
        /// </summary>
        static Semaphore semaphore; //フェールオーバーの最大並行処理数を制御するセマフォ
        static int semaphoreTimeout; //フェールオーバーの最大並行処理数を制御するセマフォのタイムアウト

        static FailoverVM()
        {
            // The initial and maximum counts are both the configured limit, 5 by default. The
            // registry timeout is in seconds, so the default 1800 becomes 1,800,000 ms.
            int maxParallel = VMwareOperation.GetMaxParallelFailover(maxParallelDefault);
            semaphore = new Semaphore(maxParallel, maxParallel);
            semaphoreTimeout = (RegistryUtility.TryGetDword("FailoverSemaphoreTimeout", semaphoreDefaultTimeout)) * 1000;
        }

        public FailoverVM(Manager manager, Machine vm, Manager esx, Machine esxMachine)
            : base(manager, VMwareOperation.GetTimeout("Failover", TIMEOUT))
        {
            this.targetVm = vm;
            this.toEsx = esx;
            this.toEsxMachine = esxMachine;
            this.defaultPassword = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "");
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : vm = " + this.VM.Name);
            VMwareOperation.Trace.Log("called : esx = " + this.VMServerMachine.Name);
            VMwareOperation.Trace.Log("called : Semaphore = " + semaphoreTimeout.ToString());

            CheckManagerConnectionStatus(this.VMServerManager);

            // VMサーバ取得
            List<Manager> managers = DbUtil.GetManagers(this.VM, ManagerType.Vms);

            // A VM with zero VM server managers, or with several, cannot be failed over.
            if (managers.Count != 1)
            {
                throw new InvalidVMException(string.Format(Resource.VMServerNotFoundManageVM, this.VM.Name));
            }



            this.srcESX = managers[0];

            string host = VMwareOperation.BuildUrl(srcESX).ToString();

            #region 切替元ESXの確認
            // The source must be Down unless it is the target itself. A different source that is
            // not Down stops the failover before anything changes.
            if (this.srcESX.ConnectionStatus != ConnectionStatus.Down &&
                 this.VMServerManager.Identifier != this.srcESX.Identifier)
            {
                string message = string.Format(Resource.VMServerNotDisconnected, host);

                VMwareOperation.Trace.Log(message);

                throw new OperationException(message);
            }
            #endregion // 切替元ESXの確認


            Machine msm = DbUtil.ReadMachine(this.srcESX.InstalledMachineId);
            // Source and target hosts must belong to the same datacenter.
            CheckSameDatacenter(msm, this.toEsxMachine);
            this.ProgressPercentage = 10;

            // If the source still answers, only a same-host request goes on, and then only the
            // affinity is reset. Any other target throws FailoverSrcNotDown.
            if (HostSystem.IsAlive(host))
            {
                VMwareOperation.Trace.Log("Host is alive");
                if (this.VMServerManager.Identifier == this.srcESX.Identifier)
                {
                    #region 生きているホストなのかつ管理元ESXと指定ESXが同じ場合は、VMのAffinity更新だけを実施する
                    toConn = TryGetConnection(this.VMServerManager, this.VMServerMachine, DEFAULT_USER, this.defaultPassword);
                    VirtualMachine vsvm = FindVirtualMachine(toConn, this.VM);

                    Task task = vsvm.SetVmsAffinity(VMServerMachine.Uuid.ToString());
                    if (task != null)
                    {
                        WaitFor(task);
                    }

                    this.ProgressPercentage = 100;
                    VMwareOperation.Trace.Log("ok same host : " + this.VM.Name);
                    return; // フェールオーバ完了。
                    #endregion // 生きているホストなのかつ管理元ESXと指定ESXが同じ場合は、VMのAffinity更新だけを実施する
                }
                else
                {
                    string message = string.Format(Resource.FailoverSrcNotDown, host);
                    throw new InvalidVMServerException(message);
                }
            }

            this.ProgressPercentage = 20;
            try
            {
                // Any failure to connect to the target is rewrapped as InvalidVMServerException.
                toConn = TryGetConnection(this.VMServerManager, this.VMServerMachine, DEFAULT_USER, this.defaultPassword);
            }
            catch (Exception ex)
            {
                throw new InvalidVMServerException(ex.Message, ex);
            }

            this.ProgressPercentage = 30;
            // This local VirtualMachine is the vSphere handle. this.targetVm, which the CMDB
            // update uses later, is the model machine.
            VirtualMachine targetVm = null;

            try
            {
                // If the VM is not found on the target (OperationException), it is registered
                // there from its vmx path.
                targetVm = FindVirtualMachine(toConn, this.VM);
            }
            catch (OperationException)
            {
                HostSystem[] hsts = HostSystem.FindAll(toConn);

                // The target connection must expose exactly one host.
                if ((hsts == null) || (hsts.Length != 1))
                {
                    throw new InvalidVMServerException(string.Format(Resource.VMServerNotFoundWithName, VMServerMachine.Name));
                }

                HostSystem hst = hsts[0];

                string vmx = this.VM.Path;

                if (string.IsNullOrEmpty(vmx))
                {
                    throw new InvalidVMException(Resource.CanNotGetVMXPath);
                }

                // Checks that the host can reach the datastore holding the vmx before registering.
                hst.HasConfigFileDatastore(vmx);		// 置き場検査

                // The first part of the vmx path names the datastore, and NFS datastores are
                // rejected.
                string[] parts = SdkUtils.GetVmxPath(vmx);
                Datastore targetDs = hst.GetDatastore(parts[0]);
                if (Datastore.IsNfsDatastore(targetDs))
                {
                    throw new InvalidVMException(string.Format(Resource.NotSupportedByNFS, this.VM.Name));
                }

                this.ProgressPercentage = 40;
                // Registration goes into the datacenter's root VM folder and into the compute
                // resource's root pool, refreshed first.
                Folder vmFolder = Datacenter.GetParentDatacenter(hst).GetVmRootFolder();

                ComputeResource cr = FindComputeResource(toConn, hst);
                cr.RefreshRootPool();
                ResourcePool rtPool = new ResourcePool(toConn, cr.RootPool);
                Task tsk;
                DateTime dtStart;

                dtStart = DateTime.Now;
                // Waiting longer than semaphoreTimeout throws TimeoutException without
                // registering. Once a slot is held, the time the wait began is passed to
                // ExtendTimeout.
                if (!semaphore.WaitOne(semaphoreTimeout, false))
                {
                    VMwareOperation.Error.Log("Semaphore timeout.");
                    throw new TimeoutException(Resource.SemaphoreTimeout);
                }
                try
                {
                    ExtendTimeout(dtStart);
                    tsk = WaitForTask(vmFolder.RegisterVM(rtPool, hst, vmx));
                    CheckTaskResult(tsk);

                    targetVm = tsk.GetVirtualMachineResult();
                }
                finally
                {
                    // The slot is released in finally, so a failed registration still frees it.
                    semaphore.Release();
                }
                
                this.ProgressPercentage = 50;
                // A result without a UUID is looked up again. If that lookup fails, the assignment
                // never happens, so targetVm still holds the just-registered VM; it is
                // unregistered and AnotherEsxHasVm is thrown.
                if (!targetVm.HasUuid)
                {
                    try
                    {
                        targetVm = TryFindVirtualMachine(toConn, this.VM);
                    }
                    catch (OperationException)
                    {
                        targetVm.Unregister();
                        throw new InvalidVMServerException(string.Format(Resource.AnotherEsxHasVm, this.VM.Name));
                    }
                }
            }

            this.ProgressPercentage = 80;
            // The found and the registered paths meet here: the VM's affinity is set to the target
            // host's UUID, waiting only when a task is returned.
            Task t = targetVm.SetVmsAffinity(VMServerMachine.Uuid.ToString());
            if (t != null)
            {
                WaitFor(t);
            }

            this.ProgressPercentage = 90;
            DateTime recoveryStart = DateTime.Now;
            // CMDB changes are serialized on the shared machine mutex. The VM is moved under the
            // target ESX and marked as started with a normal OS status.
            lock (DefaultMutex.Machine)
            {

                ExtendTimeout(recoveryStart);
                // リカバリ対象のマシンコンポーネントを移動、マシン情報更新。
                CmdbUtility.MoveVM(this.targetVm, this.toEsx, ManagerType.Vms);
                this.targetVm.PowerStatus = PowerStatus.Start;
                this.targetVm.OperatingSystemStatus = OperatingSystemStatus.Nomal;
                CmdbUtility.UpdateMachine(this.targetVm);
            }

            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.VM.Name);
        }

        protected override void CleanUpOperation()
        {
            // Rollback is skipped when no source was resolved, when source and target are the same
            // host, or when no target connection was made. Otherwise the connection is
            // health-checked and the VM found on the target is unregistered. Any failure is only
            // logged as RollbackFailed, so cleanup does not throw.
            try
            {
                if (this.srcESX == null)
                {
                    // 管理対象が見つからなかった場合（そもそも不正）
                    return;
                }

                if (this.toEsx.Identifier == this.srcESX.Identifier)
                {
                    // 切り替え先のESXが切り替え元と一緒と言うことは
                    // 立ち上がっている切り替え元上のVMのはず。
                    // ゆえに、ここには入らないはず・・・。
                    return;
                }

                if (this.toConn == null)
                {
                    // 要は何にも接続できていないので巻き戻しようがない。
                    return;
                }

                VirtualMachine targetVm = null;

                this.toConn.HealthCheck();

                targetVm = FindVirtualMachine(this.toConn, this.VM);
                targetVm.Unregister();
            }
            catch (Exception e)
            {
                string message = string.Format(Resource.RollbackFailed, e.Message);
                VMwareOperation.Trace.Log(message);
            }
        }
    }
}
