/*
 * Fails a virtual machine over from a downed source host to a chosen destination host, then
 * records the move in the management database. WorkerImpl finds the VM and the destination through
 * the management connection and checks that both share a datacenter and all datastores. It saves
 * the VM's auto-start entry from the source host and requires the source host to be disconnected.
 * If the source is still alive and is a different host with cluster HA host monitoring on, the VM
 * is only recorded as up on the source host. Otherwise the VM is relocated by a migrate task or
 * re-registered from its vmx file, both throttled by a process-wide semaphore. The code then waits
 * for the VM to reconnect, resets NICs and traffic shaping, restores auto-start, and records the
 * VM under the destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ResourceControl;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Bean;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;
using VimApi;
using System.Diagnostics;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// 仮想マシンを別サーバへフェイルオーバする処理を表します。
    /// </summary>
    public partial class FailoverVM : EntityOperation, IFailoverVM
    {
        #region "定数/変数"

        /// <summary>
        /// VMwareが切断するまでのタイムアウト間隔です。
        /// </summary>
        const int TIMEOUT = 300;

        /// <summary>
        /// 未処理の Migrate タスクがある場合の初期 timeout 終了時間[秒]
        /// </summary>
        const int semaphoreDefaultTimeout = 1800;

        /// <summary>
        /// semaphore の同時実行最大値です。
        /// </summary>
        const int maxParallelDefault = 5;

        /// <summary>
        /// フェイルオーバ対象となる仮想マシンです。
        /// </summary>
        Machine targetVm;

        /// <summary>
        /// フェイルオーバ先となるESXです。
        /// </summary>
        Manager toEsx;

        /// <summary>
        /// フェイルオーバ先ESXの物理マシン情報です。
        /// </summary>
        Machine toEsxMachine;

        /// <summary>
        /// Filled by InitDefaultLoginInfomation from the environment value; InvokeRegisterVM uses
        /// it with DEFAULT_USER to connect directly to the destination host.
        /// </summary>
        string defaultPassword;

        /// <summary>
        /// Migrate タスクの同時実行制御の為のセマフォオブジェクトです。
        /// </summary>
        static Semaphore semaphore = null;

        /// <summary>
        /// セマフォの利用 timeout 終了時間[milli 秒]です。
        /// </summary>
        static int semaphoreTimeout = 0;

        /// <summary>
        /// auto start manager API 用ロックオブジェクトです。
        /// </summary>
        static object lockAutoStartManager = new object();

        /// <summary>
        /// フェイルオーバ対象となる仮想マシンを取得します。
        /// </summary>
        public Machine VM
        {
            get
            {
                return targetVm;
            }
        }

        /// <summary>
        /// フェイルオーバ先となるESXを取得します。
        /// </summary>
        public Manager VMServerManager
        {
            get
            {
                return toEsx;
            }
        }

        /// <summary>
        /// フェイルオーバ先ESXの物理マシン情報を取得します。
        /// </summary>
        public Machine VMServerMachine
        {
            get
            {
                return toEsxMachine;
            }
        }

        /// <summary>
        /// クラスの static フィールドを初期化します。
        /// </summary>
        static FailoverVM()
        {
            // Runs once per process, so every FailoverVM instance shares one semaphore; the
            // configured limit falls back to 5.
            int nParallel = VMwareOperation.GetMaxParallelFailover(maxParallelDefault);
            // Initial and maximum counts are equal, so all nParallel slots start free; with the
            // default 5, a sixth concurrent migrate or register waits in InvokeTaskWithSemaphore.
            semaphore = new Semaphore(nParallel, nParallel);
            // The registry value is in seconds and WaitOne needs milliseconds; the default 1800
            // becomes 1,800,000 ms.
            semaphoreTimeout = (RegistryUtility.TryGetDword("FailoverSemaphoreTimeout", semaphoreDefaultTimeout) * 1000);
        }
        #endregion

        #region "コンストラクタ"

        /// <summary>
        /// 初期化子です。
        /// </summary>
        /// <param name="manager">物理マシン管理情報</param>
        /// <param name="vm">フェイルオーバ対象となる仮想マシン</param>
        /// <param name="esx">フェイルオーバ先となるESX</param>
        /// <param name="esxMachine">フェイルオーバ先ESXの物理マシン情報</param>
        public FailoverVM(Manager manager, Machine vm, Manager esx, Machine esxMachine)
            : base(manager, VMwareOperation.GetTimeout("Failover", TIMEOUT))
        {
            targetVm = vm;
            toEsx = esx;
            toEsxMachine = esxMachine;

            // Loaded here because InvokeRegisterVM needs the password for its direct connection to
            // the destination host.
            InitDefaultLoginInfomation();
        }

        #endregion

        #region "サブプロシージャ"

        /// <summary>
        /// 仮想マシンのフェイルオーバーを実行します。
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : vm = " + targetVm.Name);
            VMwareOperation.Trace.Log("called : esx = " + VMServerMachine.Name);
            VMwareOperation.Trace.Log("called : Semaphore = " + semaphoreTimeout);

            // This connection goes to the management server in Manager; the destination host gets
            // its own connection only in InvokeRegisterVM.
            var conn = GetConnection(Manager);
            ProgressPercentage = 5;

            VirtualMachine vm = null;
            try
            {
                // A lookup failure surfaces as InvalidVMException naming the VM, so callers can
                // tell a missing VM from other failover errors.
                vm = FindVirtualMachine(conn, targetVm);
                vm.RefreshAll();
            }
            catch (OperationException ex)
            {
                string message = string.Format(Resource.VMNotFoundWithName, VM.Name);
                VMwareOperation.Trace.Log(message);
                throw new InvalidVMException(message, ex);
            }

            // The resource pool path is read now, while the VM still sits in its source pool;
            // GetDstResourcePool later matches it by name on the destination.
            var stack = vm.GetResourcePoolStack();
            ProgressPercentage = 10;

            HostSystem toHost = null;
            try
            {
                // Any failure here, not only OperationException, is reported as
                // destination-not-found with the destination's name.
                toHost = FindHostSystem(conn, toEsx);
            }
            catch
            {
                throw new OperationException(
                    string.Format(Resource.VMServerNotFoundWithName, VMServerMachine.Name));
            }

            // Both checks run before anything changes on the hosts; re-registration reuses the
            // VM's existing vmx path, so the destination must see the same datastores.
            if (toHost.InSameDatacenter(vm) == false)
            {
                string message =
                    string.Format(Resource.DifferentDatacenter, VMServerMachine.Name, VM.Name);
                throw new OperationException(message);
            }
            if (toHost.HasAllVmDatastores(vm) == false)
            {
                string message =
                    string.Format(Resource.DifferentDatastore, VMServerMachine.Name, VM.Name);
                throw new OperationException(message);
            }

            // This stays null when the destination has no auto-start manager, and
            // SetAutoStartPowerInfo is then skipped.
            HostAutoStartManager toHostAutoStartManager = null;
            HostConfigManager toHostConfigManager = toHost.RefreshConfigManager();
            if (toHostConfigManager.autoStartManager.IsNotNull())
            {
                toHostAutoStartManager
                    = new HostAutoStartManager(conn, toHostConfigManager.autoStartManager);
            }

            ProgressPercentage = 20;

            // The source is the host the VM is currently associated with; without one there is no
            // host to test for disconnection.
            var fromHost = vm.GetAssociatedHost();
            if (fromHost == null)
            {
                throw new OperationException(Resource.VMServerNotFound);
            }

            AutoStartPowerInfo info = null;
            // info stays null when the source has no auto-start manager, no auto-start config, or
            // no entry for this VM; auto-start is then not restored.
            HostConfigManager configManager = fromHost.RefreshConfigManager();
            if (configManager.autoStartManager.IsNotNull())
            {
                var fromHostAutoStartManager
                    = new HostAutoStartManager(conn, configManager.autoStartManager);

                fromHostAutoStartManager.RefreshAll();
                if (fromHostAutoStartManager.Config.IsNotNull())
                {
                    // OrEmpty covers a null powerInfo array, and entries are matched by managed
                    // object reference.
                    info = fromHostAutoStartManager.Config.powerInfo
                        .OrEmpty()
                        .FirstOrDefault(i => vm.MorEquals(i.key));
                }
            }

            ProgressPercentage = 50;

            // The database record of the source host supplies the URL probed in
            // CheckSourceHostConnectivity and the target of the HA-path database update.
            var fromEsx = DbUtil.FindManagerByHostSystem(fromHost);
            var replaceMode = false;
            try
            {
                // Returns normally only when the source host is or becomes disconnected; it throws
                // InvalidVMServerException when the host still answers.
                CheckSourceHostConnectivity(fromHost, fromEsx);
            }
            catch (InvalidVMServerException)
            {
                VMwareOperation.Trace.Log(
                    string.Format("Host is alive(tohost = [{0}] fromHost = [{1}])",
                    toHost.Self.Value, fromHost.Self.Value));
                // When the live source host is the destination itself, no migration is needed, so
                // replaceMode skips to the reconnection check and database update.
                if (toHost.MorEquals(fromHost.Self) == false)
                { // 同一VMサーバーで無いなら
                    // With HA host monitoring on, the VM is taken as restarted by HA, so it is
                    // recorded as up on the source host and the method returns; otherwise the
                    // original exception is rethrown.
                    if (EnableVMwareHaHostMonitoring(conn, fromHost))
                    {

                        var message = string.Format(Resource.StartOnAnotherEsx, targetVm.Name, fromEsx.HostName);
                        VMwareOperation.Trace.Log(message);
                        NotifyMessage(message);

                        // The time is taken before the lock so ExtendTimeout can cover any time
                        // spent waiting for VMwareMutex.Machine.
                        var tempTime = DateTime.Now;

                        lock (VMwareMutex.Machine)
                        {
                            ExtendTimeout(tempTime);
                            CmdbUtility.MoveVM(targetVm, fromEsx, ManagerType.VmServer);
                            targetVm.PowerStatus = PowerStatus.Up;
                            targetVm.OperatingSystemStatus = OperatingSystemStatus.Up;
                            CmdbUtility.UpdateMachine(targetVm);
                        }
                        ProgressPercentage = 100;
                        VMwareOperation.Trace.Log("ok");
                        return;

                    }
                    else
                    {
                        throw;
                    }
                }
                replaceMode = true;
            }
            if (replaceMode == false)
            {
                // ProgressLimit is set before each long step and ProgressPercentage is raised
                // after it completes.
                ProgressLimit = 60;

                CheckDestinationHostConnectivity(toHost, vm);
                ProgressPercentage = 60;

                // Runs just before a migrate or register task is started on the VM.
                CheckNoActiveTask(vm);

                // EnableMigrateVM chooses the path; for example, with EnableRelocateVMForFailver
                // set to 0 the VM is re-registered from its vmx file instead.
                if (EnableMigrateVM(vm))
                {
                    InvokeRelocateVM(conn, vm, toHost, stack);
                }
                else
                {
                    InvokeRegisterVM(vm, toHost, stack);
                }

            }

            // The state is refreshed after migration or re-registration, and also in replaceMode,
            // and the code waits only while the VM is still not valid.
            vm.RefreshConnectionState();
            if (vm.IsValid == false)
            {
                WaitForVmConnected(vm);
            }

            // If the VM is still not valid after waiting, the database record is moved to the
            // destination anyway before InvalidVMServerException is thrown.
            if (vm.IsValid == false) // 別サーバにいて、なおかつ、戻って居なければエラー。
            {
                var tempTime = DateTime.Now;
                lock (VMwareMutex.Machine)
                {
                    ExtendTimeout(tempTime);
                    CmdbUtility.MoveVM(targetVm, toEsx, ManagerType.VmServer);
                }
                throw new InvalidVMServerException(string.Format(Resource.AnotherEsxHasVm, targetVm.Name));
            }

            ProgressLimit = 80;
            

            // Sets the VMX option uuid.action to keep, which keeps the VM's UUID after the move; a
            // null task means nothing has to be awaited.
            var task = vm.SetExtraConfig("uuid.action", "keep");
            if(task != null)
                WaitFor(task);

            // The model is built from the VM's network profiles in the database; its validation
            // result decides below whether traffic shaping is reapplied.
            var table = DbUtil.GetMachineProfile(VM);
            var model = new NetworkDeviceConfigBuilderModel(repository: table.NetworkProfiles.ToArray(),
                displayMAC: false, notifier: NotifyMessage);
                
            model.PrepareObject();

            // Runs whether or not the model validated; it reconfigures NICs and refreshes the VM
            // before the traffic-shaping mapping reads it.
            RevertDVSConnection(vm);

            if (model.SuccessValidate) 
            {
                var mapping = CreateTrafficShapingMapping(vm, model);
                UpdateDvPortTrafficShaping(conn, mapping);
            }
            // The static lock lets only one failover in this process at a time do the
            // read-modify-write of a host's auto-start config, so concurrent additions are not
            // lost.
            if (info.IsNotNull() && toHostAutoStartManager.IsNotNull())
            {
                lock(lockAutoStartManager) { SetAutoStartPowerInfo(toHostAutoStartManager, info, vm); }
            }

            // Same pattern as the HA path, but the VM is recorded under the destination host.
            var tempTime1 = DateTime.Now;
            lock (VMwareMutex.Machine)
            {
                ExtendTimeout(tempTime1);
                CmdbUtility.MoveVM(targetVm, toEsx, ManagerType.VmServer);
                targetVm.PowerStatus = PowerStatus.Up;
                targetVm.OperatingSystemStatus = OperatingSystemStatus.Up;
                CmdbUtility.UpdateMachine(targetVm);
            }
            ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok");
        }

        /// <summary>
        /// 仮想NICの設定情報をDBのものにリセットします。
        /// </summary>
        /// <param name="vm">仮想マシン</param>
        /// <remarks>
        /// フェイルオーバーした仮想マシンは見かけが変わらないのに通信が途絶するという問題を
        /// ESX側の設定を自動で行い回避するコードです。
        /// 仕様として変更する方法が見つかれば削除しても構いません。(2011-08-09)
        /// </remarks>
        private void RevertDVSConnection(VirtualMachine vm)
        {
            // ResetDVSConnection defaults to 1; only an explicit 0 turns off the NIC reset.
            if (RegistryUtility.TryGetDword("ResetDVSConnection", 1 /* default on */) == 0)
            {
                // disabled
                return;
            }

            // Builds one reset spec per virtual Ethernet card, excluding snapshot devices; OfType
            // also drops null results, so cards without a reset spec are skipped.
            var configSpecList = vm.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>()
                .Select(n => VirtualEthernetCardObject.CreateResetConfigSpec(n))
                .OfType<VirtualDeviceConfigSpec>()
                .ToArray();

            // A VM with no resettable NIC needs no reconfiguration task.
            if (configSpecList.Length == 0)
                return;

            var spec = new VirtualMachineConfigSpec();
            spec.deviceChange = configSpecList;

            // All NIC changes go into one reconfigure task, and it is awaited before the VM is
            // refreshed.
            WaitFor(vm.Reconfig(spec));

            // The refresh lets later steps, such as CreateTrafficShapingMapping, see the
            // reconfigured devices.
            vm.RefreshAll();
        }

        /// <summary>
        /// 指定したホストの接続状態を検査し、正しい状態でない場合にはエラーをスローします。
        /// </summary>
        /// <param name="host">検査するホスト</param>
        /// <param name="vm">仮想マシン</param>
        private void CheckDestinationHostConnectivity(HostSystem host, VirtualMachine vm)
        {
            VMwareOperation.Trace.Log("called : destination check");
            HostConnectInfo info = host.GetHostConnectionInfo();
            if (info == null || info.host == null || info.host.runtime == null)
            { 
                // runtime: 上記のプロパティでnullが返却されることを
                // 想定し、上記の条件式で確認を行っている。
                throw new OperationException(Resource.VimApiUnexpectedNullError);
            }
            // Maintenance mode is checked before connection state, so a connected host in
            // maintenance mode still fails with its own message.
            if (info.host.runtime.inMaintenanceMode)
            {
                VMwareOperation.Trace.Log("Host is in maintenance mode");
                string message = string.Format(Resource.InMaintenanceMode, VMServerMachine.Name);
                throw new OperationException(message);
            }

            // Any state other than connected, such as disconnected or notResponding, means the
            // destination cannot receive the VM.
            if (info.host.runtime.connectionState != HostSystemConnectionState.connected)
            {
                string message =
                    string.Format(Resource.FailoverDstDown, VMServerMachine.Name);
                throw new OperationException(message);
            }
            VMwareOperation.Trace.Log("ok : destination check");
        }

        /// <summary>
        /// 指定したホストの接続状態を検査し、切れていなければエラーをスローします。
        /// </summary>
        /// <param name="host">検査するホスト</param>
        /// <param name="esx">そのホストの管理情報</param>
        private void CheckSourceHostConnectivity(HostSystem host, Manager esx)
        {
            VMwareOperation.Trace.Log("called : source check");
            HostConnectInfo info = host.GetHostConnectionInfo();
            // The name is only logged, and info or its members may be null, so a failure here is
            // logged and ignored.
            try
            {
                VMwareOperation.Trace.Log("Source host = " + info.host.config.name);
            }
            catch { VMwareOperation.Trace.Log("Source host logging failed"); }
            // When the management server already reports the source as not connected, no probe or
            // wait is needed.
            if (info != null && info.host != null && info.host.runtime != null)
            {
                if (info.host.runtime.connectionState != HostSystemConnectionState.connected)
                {
                    VMwareOperation.Trace.Log("Host is already disconnected");
                    return;
                }
            }

            // The source host's own URL is probed directly; an answer means the host is not down,
            // and WorkerImpl handles the resulting InvalidVMServerException.
            var url = VMwareOperation.BuildUrl(esx).ToString();
            if (HostSystem.IsAlive(url))
            {
                VMwareOperation.Trace.Log("Host is alive");
                string message =
                    string.Format(Resource.FailoverSrcNotDown, url);
                throw new InvalidVMServerException(message);
            }

            VMwareOperation.Trace.Log("Waiting for disconnection");
            // The host is unreachable but not yet marked disconnected, so this waits, within
            // TimeLeft, for the management server to report the disconnection.
            VMwareWatcher watcher1 = new VMwareWatcher(this,
                new HostConnectionWatcher(host, true), Manager, TimeLeft);

            OperationWait(watcher1);
            // A wait that used up all remaining time means the disconnection was never seen, so a
            // TimeoutException naming the URL is thrown.
            if (TimeLeft <= 0)
            {
                string message =
                    string.Format(Resource.FailoverTimeout, url);
                VMwareOperation.Trace.Log(message);
                throw new TimeoutException(message);
            }
            VMwareOperation.Trace.Log("ok : source check");
        }

        /// <summary>
        /// 初期接続で利用するログイン情報を初期化します。
        /// </summary>
        private void InitDefaultLoginInfomation()
        {
            defaultPassword = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, string.Empty);
        }

        /// <summary>
        /// 指定した物理マシン情報を元に VMware の HA の HostMonitoring が設定されているか判定を行います。
        /// </summary>
        /// <param name="conn">通信コネクション</param>
        /// <param name="host">物理マシン情報</param>
        /// <returns>
        /// 設定されていると判定した場合は true です。
        /// 未設定と判定した場合、または判定できなかった場合は false です。
        /// </returns>
        private bool EnableVMwareHaHostMonitoring(Connection conn, HostSystem host)
        {
            // HA host monitoring exists only on cluster compute resources, so a standalone host
            // always yields false.
            ComputeResource computeResource = FindComputeResource(conn, host);
            if (computeResource.IsClusterComputeResource == false)
            {
                return false; // cluster でなければ、host monitoringは見ない
            }
            // The cast gives null when the extended configuration is not cluster configuration,
            // which is treated as not enabled.
            var configEx = computeResource.RefreshConfigurationEx() as ClusterConfigInfoEx;

            if (configEx == null || configEx.dasConfig == null)
            {
                return false;
            }
            
            // HA must be enabled and hostMonitoring must equal the enum name enabled; either one
            // alone yields false.
            return configEx.dasConfig.enabled &&
                configEx.dasConfig.hostMonitoring == ClusterDasConfigInfoServiceStateType.enabled.ToString();
            
        }

        /// <summary>
        /// 指定した仮想マシンがクラスタ上で MigrationVM が実施可能なら true を返します。
        /// </summary>
        /// <param name="vm">仮想マシン情報</param>
        /// <returns>仮想マシンが MigrationVM 可能なら true です。</returns>
        private bool EnableMigrateVM(VirtualMachine vm)
        {
            // The disabled-method list is refreshed first so the check reflects the VM's current
            // state.
            vm.RefreshDisabledMethod();
            // Both conditions must hold: the registry switch (default 1, so on) is nonzero, and
            // MigrateVM_Task is not disabled on the VM.
            return RegistryUtility.TryGetDword("EnableRelocateVMForFailver", 1 /* default on */) != 0 
                && vm.IsDisabled("MigrateVM_Task") == false;
        }
        /// <summary>
        /// 仮想マシンの移行先リソースプールを取得します。
        /// </summary>
        /// <param name="conn">通信コネクション</param>
        /// <param name="dstHost">移行先仮想ホスト</param>
        /// <param name="srcResourcePoolStack">移行元リソースプールの階層</param>
        private ResourcePool GetDstResourcePool(Connection conn, HostSystem dstHost,
            Stack<ResourcePoolTreeElement> srcResourcePoolStack)
        {
            ComputeResource computeResource = FindComputeResource(conn, dstHost);
            // The root pool is loaded before the lookup so the fallback below has a pool to
            // return.
            computeResource.RefreshRootPool();
            try
            {
                // Looks for a destination pool matching the source pool hierarchy by name; if none
                // is found, the VM goes into the compute resource's root pool.
                return FindCorrespondByName(conn, computeResource, srcResourcePoolStack);
            }
            catch (OperationException)
            {
                return new ResourcePool(conn, computeResource.RootPool);
            }
        }
        /// <summary>
        /// 指定した移行先VMServerに指定したVMのVmxファイルを使って登録を行います。
        /// </summary>
        /// <param name="vm">仮想マシン情報</param>
        /// <param name="toHost">移行先物理ホスト情報</param>
        /// <param name="srcResourcePoolStack">移行元リソースプールの階層</param>
        private void InvokeRegisterVM(VirtualMachine vm, HostSystem toHost,
            Stack<ResourcePoolTreeElement> srcResourcePoolStack)
        {
            // Registration uses a separate connection straight to the destination host, with the
            // default user and the password from the environment.
            Connection toHostConnection
                = TryGetConnection(toEsx, VMServerMachine, DEFAULT_USER, defaultPassword);

            HostSystem operatingHost = null;
            var hosts = HostSystem.FindAll(toHostConnection);
            // A connection that lists exactly one HostSystem uses it directly; otherwise,
            // including when the list is null, the host is looked up by the destination's manager
            // record.
            if (hosts == null || hosts.Length != 1)
            {
                try
                {
                    operatingHost = FindHostSystem(toHostConnection, toEsx);
                }
                catch (OperationException ex)
                {
                    VMwareOperation.Error.Log(string.Format("Not Found VMserver.Detail:{0}", ex.Message));
                    throw new OperationException(
                        string.Format(Resource.VMServerNotFoundWithNameNotMatch, VMServerMachine.Name));
                }
            }
            else
            {
                operatingHost = hosts[0];
            }

            // The VM is registered into the VM root folder of the datacenter that contains the
            // chosen host.
            Folder vmFolder = Datacenter.GetParentDatacenter(operatingHost).GetVmRootFolder();
            ResourcePool pool
                = GetDstResourcePool(toHostConnection, operatingHost, srcResourcePoolStack);

            InvokeTaskWithSemaphore(() =>
            {
                // The vmx path is read inside the semaphore, just before registration.
                string vmConfigPath = vm.RefreshConfigFile();
                return vmFolder.RegisterVM(pool, operatingHost, vmConfigPath);
            });
            ProgressLimit = 75;

            // Completion is watched through toHost from the management connection, not the direct
            // connection, and is bounded by the operation's remaining time.
            IWatcherHelper completionWatcher = new FailoverCompletionWatcher(toHost, vm);
            WaitFor(completionWatcher, TimeLeft);
        }

        /// <summary>
        /// 指定した移行先VMServerへ指定したVMを移行します。
        /// </summary>
        /// <param name="conn">通信コネクション</param>
        /// <param name="vm">仮想マシン情報</param>
        /// <param name="toHost">移行先物理ホスト情報</param>
        /// <param name="srcResourcePoolStack">移行元リソースプールの階層</param>
        private void InvokeRelocateVM(Connection conn, VirtualMachine vm, HostSystem toHost,
            Stack<ResourcePoolTreeElement> srcResourcePoolStack)
        {
            ResourcePool pool = GetDstResourcePool(conn, toHost, srcResourcePoolStack);
            // The migrate task is created only after a semaphore slot is held, so it shares the
            // concurrency limit with registration.
            InvokeTaskWithSemaphore(() => { return vm.Migrate(pool, toHost); });
            ProgressLimit = 75;
        }

        /// <summary>
        /// VMware Migrate タスクを排他実行します。
        /// Migrate タスクの重複実行は、Provider サーバで実行されている他のタスクの実行に影響を与えます。
        /// そこで Migrate タスクは同時実行するタスク数を制限します。
        /// </summary>
        /// <param name="createTask">タスクを作る関数です。</param>
        /// <exception cref="TimeoutException">セマフォ利用 timeout 終了時間を超えて利用できなかった時</exception>
        private void InvokeTaskWithSemaphore(Func<Task> createTask)
        {
            // The start time is taken before waiting, so ExtendTimeout can cover the time spent
            // queued for a slot.
            DateTime tempTime = DateTime.Now;
            // If no slot frees up within semaphoreTimeout milliseconds, a TimeoutException is
            // thrown; nothing was acquired, so nothing is released.
            if (semaphore.WaitOne(semaphoreTimeout, false) == false)
            {
                VMwareOperation.Error.Log("Semaphore timeout.");
                throw new TimeoutException(Resource.SemaphoreTimeout);
            }
            // The finally block releases the slot even when creating or waiting for the task
            // throws, so a failed task cannot permanently take one of the slots.
            try
            {
                ExtendTimeout(tempTime);
                ProgressLimit = 70;
                Task task = createTask();
                WaitFor(task);
            }
            finally { semaphore.Release(); }
        }

        /// <summary>
        /// 一定時間ESXに仮想マシンが接続する事を待機します。
        /// </summary>
        /// <param name="vm">仮想マシン情報</param>
        private void WaitForVmConnected(VirtualMachine vm)
        {
            // The registry value is in seconds, defaulting to TIMEOUT (300).
            int WaitForVmConnectedTimeout =
                RegistryUtility.TryGetDword("WaitForVmConnectedTimeout", TIMEOUT);

            DateTime start = DateTime.UtcNow;
            DateTime limit = start.AddSeconds(WaitForVmConnectedTimeout);
            // Polls every 3 seconds until the VM is valid or the limit passes; with 300 seconds
            // that is at most about 100 polls, and the last poll may end just past the limit.
            while (vm.IsValid == false && limit > DateTime.UtcNow)
            {
                Thread.Sleep(3000);
                vm.Reload();
                vm.RefreshConnectionState();
            }
            TimeSpan span = DateTime.UtcNow - start;
            // The elapsed time is passed to ExtendTimeout in whole seconds, truncated; for
            // example, 31.8 seconds passes 31.
            ExtendTimeout((int)span.TotalSeconds);

            Logger.Out.Trace1("Wait for connected {0} [s]", span.TotalSeconds);
        }

        /// <summary>
        /// 自動起動設定をVMに対して設定します。
        /// </summary>
        /// <param name="manager">自動起動管理オブジェクト</param>
        /// <param name="info">自動起動情報</param>
        /// <param name="vm">仮想マシンオブジェクト</param>
        private void SetAutoStartPowerInfo(
            HostAutoStartManager manager, AutoStartPowerInfo info, VirtualMachine vm)
        {
            // The entry taken from the source host is changed in place; its start order is
            // replaced with -1 before it is added to the destination.
            info.startOrder = -1;
            HostAutoStartManagerConfig config = manager.RefreshConfig();
            if (config.powerInfo.IsNotNull())
            {
                // If the destination already has an entry for this VM, that entry is kept and the
                // source entry is dropped.
                var conflict = config.powerInfo.OrEmpty().FirstOrDefault(i => vm.MorEquals(i.key));
                if (conflict.IsNull())
                {
                    config.powerInfo = config.powerInfo.Append(info).ToArray();
                }
            }
            else
            {
                // A destination with no entries gets a list containing just this VM's entry.
                config.powerInfo = new[] { info };
            }

            try
            {
                // A failed reconfiguration is logged and reported as an application event instead
                // of being thrown, so the failover still completes.
                manager.ReconfigureAutostart(config);
            }
            catch (Exception ex)
            {
                Logger.Out.Exception(ex);
                NotifyMessage(EventHistoryLevel.Application, ex.Message);
            }
        }

        #endregion
    }
}
