/*
 * Creates a host and its virtual machine as a job, for the oldest API versions, and is the base
 * that CreateHost2 and its subclasses extend. ExecuteJob fixes the order of steps: validate, log,
 * resolve the group, template, software, resource pool, VM server and datastore, derive OS
 * information, build the machine, host and address profiles, create the host definition, attach
 * software, name the machine and start VM creation. Each step that differs between API versions is
 * an internal virtual hook, so a subclass changes a step without touching the order. The hooks
 * here are minimal: no manual install, no software, and automatic choice of VM server and
 * datastore.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ZenvoNor.Command;
using ZenvoNor.Common;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20150217;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ホストを作成するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20120304)]
    class CreateHost : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public Models.Requests.Jobs.v20151201.CreateHost Request { get; set; }

        /// <summary>
        /// サーバへの OS インストールを手動で行うかを取得します。
        /// <para>true の場合はイメージ配付は行われず、空の VM が作成されます。ノード割当前に PXE が有効になります。</para>
        /// <para>false の場合は従来どおり、イメージ配付が行われます。ノード割当後に OS のインストールと初期設定が行われます。</para>
        /// </summary>
        public virtual bool InstallManually
        {
            // This is always false here, so the base class never skips image deployment;
            // CreateHost4 makes it follow the request.
            get { return false; }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// CreateHost クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateHost(Models.Requests.Jobs.v20151201.CreateHost req)
        {
            Request = req;
        }

        #endregion

        #region 保護されたメソッド / 非公開なメソッド

        /// <summary>
        /// ジョブの実行部を表します。
        /// </summary>
        /// <returns>実行に成功した際のジョブ ID を返します。</returns>
        /// <exception cref="WebConnector.Base.HttpBadRequestException">要求が不適切である場合にスローされます。</exception>
        protected override string ExecuteJob()
        {
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            CreateHostValidator.Validate(Request, MinSupportedApiVersion);

            var loggerLogic = LogicFactory.Get<ILoggerLogic>();

            Logger.Info("Group = {0}", Request.Group);
            Logger.Info("HostName = {0}", Request.HostName);
            Logger.Info("VMName = {0}", Request.VMName);
            Logger.Info("Template = {0}", Request.Template);
            Logger.Info("ResourcePool = {0}", Request.ResourcePool);
            Logger.Info("HostSystem = {0}", Request.HostSystem);
            Logger.Info("Datastore = {0}", Request.Datastore);
            // This logs the request's flag, but the steps below follow the InstallManually
            // property, which in this class stays false whatever the request says.
            Logger.Info("InstallManually = {0}", Request.InstallManually);

            loggerLogic.LogSoftwares(Request.Softwares);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var groupLogic = LogicFactory.Get<IGroupLogic>();
            var poolLogic = LogicFactory.Get<IResourcePoolLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var vmGroup = groupLogic.GetVMGroup(Request.Group);
            // The template is fetched before the OS information because GetOsNameInfo receives it,
            // even though the base hook ignores it.
            var template = GetTemplate();
            var scenarioModels = GetSoftwares();

            // Guid.Empty stands for no resource pool when ResourcePool is blank.
            var poolId = Guid.Empty;
            if (Request.ResourcePool.IsNotBlank())
            {
                poolId = poolLogic.GetResourcePoolId(vmGroup, Request.ResourcePool);
            }

            var vms = GetVMServer();
            // The datastore hook receives the resolved VM server. Here both hooks return null,
            // which the log helpers report as auto select and CreateVirtualMachine sends as
            // Guid.Empty.
            var vmfs = GetDatastore(vms);

            var osInfo = GetOsNameInfo(template, vmGroup);
            if (!InstallManually)
            {
                // The host profile is checked against the OS type only when an image is deployed;
                // a manual install ignores it.
                HostProfileValidator.Validate(Request.HostProfile, osInfo.OsType);
            }

            // The same dictionary is passed to host profile creation and then to the host
            // definition, so any entries the first call adds reach the second; keep that order.
            var predefinedVariables = new Dictionary<string, bool>();
            var machineProfile = CreateMachineProfile(vmGroup);

            // This stays null for a manual install, and is then logged and passed on as null.
            CustomProfile hostProfile = null;
            if (!InstallManually)
            {
                // InstallManually 指定時、要求されたプロファイルは参照されません。
                hostProfile = profileLogic.CreateHostProfileFromWebModel(Request.HostProfile, Request.NetworkProfiles, osInfo, predefinedVariables, MinSupportedApiVersion);
            }

            // Addresses are built from the network profiles whatever InstallManually says.
            var addrDefinitions = profileLogic.CreateIPAddressDefinitionsFromWebModel(Request.NetworkProfiles, MinSupportedApiVersion);
            var host = hostLogic.CreateHostDefinition(Request.HostName, Request.Group, vmGroup, machineProfile, hostProfile, addrDefinitions, predefinedVariables);

            // Software is attached only after the host definition exists, because the hook works
            // on that definition.
            SetSoftwares(host, template, scenarioModels);

            var vm = new Machine();

            // The machine carries only a name: the host name here, and VMName in CreateHost2 and
            // later when one is given.
            SetMachineName(vm);

            profileLogic.LogMachineProfile("MachineProfile", machineProfile);
            profileLogic.LogHostProfile("HostProfile", hostProfile, ProfileSource.Host);
            profileLogic.LogAddressDefinitions("AddressDefinition", addrDefinitions);

            return CreateVirtualMachine(vm, vmGroup, vms, vmfs, host, poolId, hostProfile, osInfo);
        }

        /// <summary>
        /// Takes the OS type from the group alone. The template argument is unused here and only
        /// matters to CreateHost4.
        /// </summary>
        internal virtual OsNameInformation GetOsNameInfo(Scenario template, ServerGroup group)
        {
            var osNameInfo = new OsNameInformation();
            osNameInfo.OsType = group.OperatingSystemType;

            return osNameInfo;
        }

        internal virtual MachineProfile CreateMachineProfile(ServerGroup group)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var machineProfile = profileLogic.CreateMachineProfileFromWebModel(group, Request.MachineProfile, Request.NetworkProfiles);

            return machineProfile;
        }

        internal virtual void SetMachineName(Machine m)
        {
            m.Name = Request.HostName;
        }

        internal virtual Scenario GetTemplate()
        {
            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();

            return softwareLogic.GetTemplate(Request.Template);
        }

        /// <summary>
        /// Null means no software was requested; CreateHost5 builds the list from the request.
        /// </summary>
        internal virtual IEnumerable<ScenarioModels> GetSoftwares()
        {
            // ソフトウェア指定なし。
            return null;
        }

        /// <summary>
        /// Null lets the VM server be chosen automatically; CreateHost4 resolves HostSystem
        /// instead.
        /// </summary>
        internal virtual Machine GetVMServer()
        {
            return null;
        }

        internal virtual DiskPartition GetDatastore(Machine vms)
        {
            return null;
        }

        internal virtual void SetSoftwares(ServerDefinition host, Scenario template, IEnumerable<ScenarioModels> softwares)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();

            hostLogic.SetSoftwares(host, template, softwares);
        }

        /// <summary>
        /// The host profile and OS information are ignored here; CreateHost4 uses the OS
        /// information for manual installs.
        /// </summary>
        internal virtual string CreateVirtualMachine(Machine m, ServerGroup group, Machine vms, DiskPartition vmfs, ServerDefinition host, Guid poolId, CustomProfile notUsed, OsNameInformation notUsed2)
        {
            Logger.Info("Create VM: host={0} ({1}), group={2} ({3}), vm={4}, poolId={5}", host.HostName, host.Identifier, group.Name, group.Identifier, m.Name, poolId);

            LogVMServer(vms);
            LogDatastore(vmfs);

            // A null server or datastore becomes Guid.Empty, and the host definition goes in as a
            // one-element array.
            return Client.CreateVirtualMachine(m, group.Identifier, vms == null ? Guid.Empty : vms.Identifier, vmfs == null ? Guid.Empty : vmfs.Identifier, new[] { host.Identifier }, poolId);
        }

        internal void LogVMServer(Machine vms)
        {
            if (vms == null)
            {
                Logger.Info("  VM server: auto select");

                return;
            }

            Logger.Info("  VM server: {0} ({1})", vms.Name, vms.Identifier);
        }

        internal void LogDatastore(DiskPartition vmfs)
        {
            if (vmfs == null)
            {
                Logger.Info("  Datastore: auto select");

                return;
            }

            Logger.Info("  Datastore: {0} ({1}), Usage={2}/{3}", vmfs.Name, vmfs.Identifier, vmfs.Usage, vmfs.Size);
        }

        #endregion
    }
}
