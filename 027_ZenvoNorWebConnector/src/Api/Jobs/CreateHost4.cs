/*
 * Extends host creation with a manual install path and an explicit choice of VM server and
 * datastore. InstallManually now follows the request. When it is true, no template is loaded, the
 * base ExecuteJob skips host profile validation and creation, and an empty machine is created with
 * the OS name code instead of a deployed image. OS information comes from the requested host
 * profile and template, and the machine profile gets custom properties from the request.
 * HostSystem and Datastore, when not blank, pick the server and datastore that the base leaves to
 * automatic choice.
 */
using System;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ホストを作成する操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20141225)]
    class CreateHost4 : CreateHost3
    {
        /// <summary>
        /// サーバへの OS インストールを手動で行うかを取得します。
        /// <para>true の場合はイメージ配付は行われず、空の VM が作成されます。ノード割当前に PXE が有効になります。</para>
        /// <para>false の場合は従来どおり、イメージ配付が行われます。ノード割当後に OS のインストールと初期設定が行われます。</para>
        /// </summary>
        public override bool InstallManually
        {
            get
            {
                return Request.InstallManually;
            }
        }

        #region 公開メソッド

        /// <summary>
        /// CreateHost4 クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateHost4(Models.Requests.Jobs.v20151201.CreateHost req)
            : base(req)
        {
        }

        #endregion

        #region 保護されたメソッド / 非公開なメソッド

        internal override Scenario GetTemplate()
        {
            // With no template, GetOsNameInfo below receives null as its template.
            if (Request.InstallManually)
            {
                return null;
            }

            return base.GetTemplate();
        }

        internal override OsNameInformation GetOsNameInfo(Scenario template, ServerGroup group)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            return profileLogic.GetOsNameInfo(Request.HostProfile, template, group);
        }

        internal override MachineProfile CreateMachineProfile(ServerGroup group)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var profile = base.CreateMachineProfile(group);
            // Custom properties are applied on top of the profile the base built.
            profileLogic.UpdateCustomProperties(profile, Guid.Empty, ElementType.MachineProfile, Request.MachineProfile);

            return profile;
        }

        internal override string CreateVirtualMachine(Machine m, ServerGroup group, Machine vms, DiskPartition vmfs, ServerDefinition host, Guid poolId, CustomProfile hostProfile, OsNameInformation osInfo)
        {
            // Image deployment keeps the base path; only a manual install takes the empty-machine
            // call below.
            if (!Request.InstallManually)
            {
                return base.CreateVirtualMachine(m, group, vms, vmfs, host, poolId, hostProfile, osInfo);
            }

            Logger.Info("Create Empty VM: host=[{0}] ({1}), group=[{2}] ({3}), vm=[{4}], poolId={5}, os=[{6}] ({7})", host.HostName, host.Identifier, group.Name, group.Identifier, m.Name, poolId, osInfo.OsName, osInfo.OsNameCode);

            LogVMServer(vms);
            LogDatastore(vmfs);

            // Unlike the base call, this one also sends the OS name code from osInfo.
            return Client.CreateEmptyMachineToGroup(m, group.Identifier, vms == null ? Guid.Empty : vms.Identifier, vmfs == null ? Guid.Empty : vmfs.Identifier, new[] { host.Identifier }, poolId, osInfo.OsNameCode, null);
        }

        internal override Machine GetVMServer()
        {
            // A blank HostSystem leaves the server to automatic choice.
            if (Request.HostSystem.IsBlank())
            {
                return null;
            }

            var vmsLogic = LogicFactory.Get<IVmsLogic>();

            return vmsLogic.GetVMServer(Request.HostSystem);
        }

        internal override DiskPartition GetDatastore(Machine vms)
        {
            if (Request.Datastore.IsBlank())
            {
                return null;
            }

            var dsLogic = LogicFactory.Get<IDatastoreLogic>();

            // With no server chosen, the datastore is found by name alone; otherwise it is found
            // only within that server. In both cases the result is converted with ToUcModel.
            if (vms == null)
            {
                return dsLogic.GetDatastore(Request.Datastore).ToUcModel();
            }

            return dsLogic.GetDatastore(vms, Request.Datastore).ToUcModel();
        }

        #endregion
    }
}
