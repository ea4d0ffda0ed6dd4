/*
 * Reconfigures a VM from a MachineProfile, customizes its guest OS from a CustomProfile, waits for
 * the guest to finish and stores the result. The constructor builds the config spec builder over
 * models from the machine profile, plus a customization spec builder. WorkerImpl validates
 * arguments and applies a reconfiguration when a spec is produced. It then inflates disks, updates
 * traffic shaping on distributed switch ports, runs Customize, powers on and waits through status,
 * host name, IP address and sysprep completion. Finally the VM is rescanned and written to the
 * record reloaded from the database, and its CP list is finalized and saved.
 */
using ZenvoNor.Model;
using Connection = ZenvoNor.Provider.VM.VMware.Connection;
using ZenvoNor.Provider.VM.VMware.Configure;
using ZenvoNor.Provider.Ovf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// ISysprepVMの実装.SysprepVMの追加処理
    /// </summary>
    public class SysprepVM : EntityOperation, ISysprepVM
    {
        /// <summary>
        /// Default handed to VMwareOperation.GetTimeout under the key "Sysprep".
        /// </summary>
        private const int TIMEOUT = 1800;

        private Machine target;
        /// <summary>
        /// Filled by WaitForIpAddressConfigured through an out parameter and then passed to
        /// WaitForSysprepCompletion, so those two calls must stay in that order.
        /// </summary>
        private bool isDHCP;

        private CustomProfile customProfile;
        private MachineProfile machineProfile;

        //構成変更に使用するスペックとモデルをビルダーに集約
        internal VirtualMachineConfigSpecBuilder builder;
        /// <summary>
        /// Models are created in the constructor; the matching specs stay unset until
        /// MakeConfigSpec fills them in.
        /// </summary>
        internal ConfigSpecBuilderModel[] macheneProfileModels;
        internal ConfigSpecBuilderSpec[] macheneProfileSpecs;
        private CustomizationSpecBuilder csMaker;

        #region ISysprepVMの実装
        /// <summary>
        /// 対象のマシンを取得します。
        /// </summary>
        /// <value>ISysprepVM.VMに実装しているクラスを返します。</value>
        public Machine VM
        {
            get { return this.target; }
        }

        /// <summary>
        /// CustomizationSpecの作成に使用するProfileの取得
        /// </summary>
        public CustomProfile CustomProfile
        {
            get { return this.customProfile; }
        }

        /// <summary>
        /// VirtualMachineConfigSpecの作成に使用するProfileの取得
        /// </summary>
        public MachineProfile MachineProfile
        {
            get { return this.machineProfile; }
        }
        #endregion


        /// <summary>
        /// 無効なNIC一覧
        /// </summary>
        private int[] invalidNics = new int[0];


        /// <summary>
        /// Sysprep時の操作を行うクラスのインスタンスを作る
        /// </summary>
        /// <param name="manager">VirtualCenter</param>
        /// <param name="vm">対象マシン</param>
        /// <param name="customProfile">対象マシン に適用するカスタマイズ仕様</param>
        /// <param name="machineProfile">対象マシン に適用するマシン構成情報仕様</param>
        public SysprepVM(Manager manager, Machine vm, CustomProfile customProfile, MachineProfile machineProfile)
            : base(manager, VMwareOperation.GetTimeout("Sysprep", TIMEOUT))
        {
            //全体情報
            this.target = vm;
            this.customProfile = customProfile;
            this.machineProfile = machineProfile;

            // マシン構成情報からビルダーのモデルを生成する
            this.macheneProfileModels = this.CreateBuilderModelByMachineProfile(this.target, null, this.machineProfile, false);
            // The same builder is used by ValidateArguments for model checks and by MakeConfigSpec
            // for spec checks and spec creation.
            this.builder = new VirtualMachineConfigSpecBuilder(this.macheneProfileModels);

            // カスタマイズ仕様作成機を生成する
            this.csMaker = new CustomizationSpecBuilder(this.customProfile, "changeSIDforAllocate");
        }

        /// <summary>
        /// 操作の処理を行います。
        /// </summary>
        protected override void WorkerImpl()
        {
            string id = this.target.Name;
            VMwareOperation.Trace.Log("called : " + id);
            #region 接続準備
            Connection conn = this.GetConnection(this.Manager);

            // 5%：接続完了
            this.ProgressPercentage = 5;
            #endregion
            #region 引数検査
            //引数検査
            this.ValidateArguments();
            #endregion
            #region 本処理
            // Arguments are validated before this lookup, so a bad name or profile fails without
            // touching the VM.
            VirtualMachine vm = this.FindVirtualMachine(conn, this.target);
            vm.RefreshAll();
            //実行中のタスクがないことを確認する
            this.CheckNoActiveTask(vm);

            // Host of the VM, used to ask for recommended configuration options when the spec is
            // built.
            HostSystem host = new HostSystem(conn, vm.Host);

            //構成変更
            string message = string.Format(Resource.NicConfigStartMessage, this.target.Name);
            this.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);

            this.ProgressLimit = 40;

            // A null result means there is nothing to reconfigure, and the Reconfig task is
            // skipped.
            VimApi.VirtualMachineConfigSpec spec = MakeConfigSpec(host, vm);
            // スペックが作成された場合のみ再構成する
            if (null!=spec)
            {
                Task configProcessTask = vm.Reconfig(spec);
                this.WaitFor(configProcessTask);
            }
            //Inflate
            InflateVirtualDisk(builder);
            // Takes the first network device model in the builder; traffic shaping is applied only
            // if that model passed validation.
            NetworkDeviceConfigBuilderModel nicModel = builder.ModelSpecs.FirstOrDefault(s => s is NetworkDeviceConfigBuilderModel) as NetworkDeviceConfigBuilderModel;
            if (null != nicModel && nicModel.SuccessValidate)
            {
                Dictionary<DistributedVirtualSwitchPortConnection, NetworkProfile> modelMap = CreateTrafficShapingMapping(vm, nicModel);
                UpdateDvPortTrafficShaping(conn, modelMap);
                // Refreshed so the customization step below works with the VM's current state.
                vm.RefreshAll();

            }

            // ゲストOSのカスタマイズ
            WaitForPreBootBeforeSysprep(vm, this.machineProfile, this.customProfile);

            message = string.Format(Resource.SysprepStartMessage, this.target.Name);
            this.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);

            this.ProgressLimit = 50;

            // Also stores the invalid NIC indexes in invalidNics, which WaitForIpAddressConfigured
            // reads later, so this call must come first.
            VimApi.CustomizationSpec cspec = MakeCustomizationSpec(vm);
            // A missing product key only produces a notification; customization goes ahead.
            if (this.csMaker.HasProductKey == false)
            {
                this.NotifyMessage(string.Format(Resource.NotSpecifiedProductKey, this.target.Name));
            }
            Task customizeTask = vm.Customize(cspec);
            this.WaitFor(customizeTask);

            //電源オン
            message = string.Format(Resource.SysprepWaitMessage, this.target.Name);
            this.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);

            this.ProgressLimit = 60;
            // Customize is started before PowerOn, and the wait for power-on and later guest
            // checks come after this.
            this.WaitFor(vm.PowerOn(), this.ExpectedPowerOn);
            this.ProgressLimit = 70;

            // VMのステータスがgreenになるまで待つ
            this.WaitFor(vm, ManagedEntityStatus.green, true);
            this.ProgressLimit = 90;

            this.WaitForHostNameConfigured(vm, this.CustomProfile);
            // Skips the NICs listed in invalidNics and reports through isDHCP whether addresses
            // come from DHCP.
            this.WaitForIpAddressConfigured(vm, this.CustomProfile, this.invalidNics, out this.isDHCP);
            this.WaitForSysprepCompletion(vm, this.isDHCP);
            this.WaitForFixedTime(this.CustomProfile);

            this.ProgressPercentage = 90;
            #endregion
            #region 後処理
            // システム構成情報格納
            vm.RefreshAll();
            // Refresh and scan come before Convert, so the stored model reflects the customized
            // guest.
            vm.Scan();
            VMwareVirtualMachine model = VMwareVirtualMachine.Convert(vm, true);
            // 割当対象のマシンをDBから再取得
            Machine allocVm = DbUtil.FindById<Machine, global::ZenvoNor.ConfigurationManagement.Dao.Machine>(this.target.Identifier);
            // The machine is reloaded by identifier, so the update and the CP list are applied to
            // the database's current copy rather than the object passed in.
            CmdbUtility.UpdateVM(allocVm, model, ManagerType.VM_SERVER, this.NotifyMessage);
            // CPリストを確定する
            this.FinalizeCPList(allocVm.Identifier);
            // 割当対象のマシンにCPリストを保存する
            DbUtil.UpdateVmCPList(allocVm.Identifier, this.DetectedCPList);

            // 100%：カスタマイズ完了
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + id);
            #endregion
        }

        #region サブプロセス群

        /// <summary>
        /// ConfigのSpec作成
        /// </summary>
        /// <param name="host">コンフィグ対象のホスト</param>
        /// <param name="vm">マシン</param>
        /// <returns>ConfigのSpec or 何もないならnull</returns>
        private VirtualMachineConfigSpec MakeConfigSpec(HostSystem host,VirtualMachine vm)
        {
            //処理
            string[] path = vm.GetVmPathName();
            Datastore[] datastores = vm.GetAssociatedDatastores();
            // path[0] is compared with each datastore's name. Array.Find stops at the first match,
            // so only datastores up to that point are refreshed, and currentDatastore is null if
            // none matches.
            Datastore currentDatastore = Array.Find<Datastore>(datastores, delegate(Datastore target) { target.RefreshAll(); return string.Compare(path[0], target.DatastoreInfo.name) == 0; });
            // The same recommended option feeds both the builder specs and the custom firmware,
            // CPU, NIC and SCSI adjustments below.
            RecommendedReconfigOption option = vm.GetRecommendedGuestConfigOption(host);

            //モデルの各属性をビルダーのスペックに転送
            this.macheneProfileSpecs = this.CreateBuilderSpecByMachineProfile(this.machineProfile, host, vm, currentDatastore, option);

            //ビルダーにスペック書き込み
            this.builder.SetConfigSpec(this.macheneProfileSpecs);
            //スペックインスタンスが生成できるかのバリデート。これは書き込まれたスペックに依存するのでvmが必要
            builder.ValidateSpecParams(ErrorProcessType.Warning);

            //スペックの取得
            VimApi.VirtualMachineConfigSpec maked = builder.CreateVmConfigSpec();

            //カスタム属性を物理環境情報も踏まえてスペックに反映する
            SetCustomHwFirmware(ref maked, this.machineProfile, vm, option);
            SetCustomVcpuCoresPerSocket(ref maked, this.machineProfile, vm, option);
            SetCustomVnicDevice(ref maked, this.machineProfile, vm, option, false);
            SetCustomVscsiDevice(ref maked, this.machineProfile, vm, option);
            //一時的なカスタム属性を引き継ぐ
            InheritOneTimeCustomProperty(this.machineProfile);

            // The custom setters received this spec by ref after CreateVmConfigSpec, so what is
            // returned already includes their changes.
            return maked;
        }

        /// <summary>
        /// カスタム仕様作成
        /// </summary>
        /// <param name="vm">対象マシン</param>
        /// <returns>カスタム仕様</returns>
        private VimApi.CustomizationSpec MakeCustomizationSpec(VirtualMachine vm)
        {
            // Kept in a field so the later IP address wait excludes the same NICs the spec was
            // built without.
            this.invalidNics = NetworkProfileModel.GetInvalidNicIndexes();

            // 無効なNIC一覧を仕様作成機に引き渡す
            return this.csMaker.Output(vm, this.invalidNics);
        }
        #endregion

        #region 引数検査

        /// <summary>
        /// 引数検査をする。
        /// </summary>
        private void ValidateArguments()
        {
            // VM名称がNULL
            if (string.IsNullOrEmpty(this.VM.Name))
            {
                VMwareOperation.Trace.Log(Resource.VMNameNotPresent);
                // Null or empty names are rejected before the length check reads Length.
                throw new ArgumentException(Resource.VMNameNotPresent);
            }

            // VM名称が長すぎ（制限は80文字）
            if (this.VM.Name.Length > 80)
            {
                // More than 80 characters fails: a name of 81 characters is rejected and one of
                // exactly 80 passes.
                string message = string.Format(Resource.VMNameTooLong, this.VM.Name);
                VMwareOperation.Trace.Log(message);
                throw new ArgumentException(message);
            }

            // Model parameters are validated here in Exception mode, so a bad model stops the
            // operation; spec parameters are later checked in Warning mode.
            this.builder.ValidateModelParams(ErrorProcessType.Exception);

            // ネットワークの定義が未指定
            if (this.NetworkProfileModel == null)
            {
                // Reached only after the model check, so a missing network definition is reported
                // after any model error.
                throw new OperationException(Resource.VNetDefNoSpecified);
            }

            //カスタム属性のバリデート
            csMaker.ValidateParameters();
        }
        #endregion
    }
}
