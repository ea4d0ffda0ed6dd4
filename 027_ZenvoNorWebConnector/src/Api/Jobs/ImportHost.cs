/*
 * Starts a job that imports uploaded VM files into a server group as a new host and returns the
 * job ID. ExecuteJob validates the request and checks the file-ID directory. It resolves the
 * group, the optional resource pool, the VM server and the datastore, and lets IImportExportLogic
 * choose a format and keep only the files that format uses. It then builds the machine profile,
 * host profile, IP list and host definition before calling ImportVirtualMachineToGroup. Version
 * differences live in virtual hooks: ImportHost2 adds custom machine profile properties and
 * derives OS name info from the host profile, and ImportHost3 adds software assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;
using ZenvoNor.WebConnector.Models.Validator;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// In this base version GetSoftwares and SetSoftwares do nothing, and OS name info comes only
    /// from the group.
    /// </summary>
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20131013)]
    class ImportHost : ExecuteJobOperationBase
    {
        public Models.Requests.Jobs.v20151201.ImportHost Request { get; set; }

        public ImportHost(Models.Requests.Jobs.v20151201.ImportHost req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (this.Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            ImportHostValidator.Validate(this.Request);

            var loggerLogic = LogicFactory.Get<ILoggerLogic>();

            this.Logger.Info("Type = {0}", this.Request.Type);
            this.Logger.Info("FileID = {0}", this.Request.FileID);
            this.Logger.Info("Group = {0}", this.Request.Group);
            this.Logger.Info("HostName = {0}", this.Request.HostName);
            this.Logger.Info("VMName = {0}", this.Request.VMName);
            this.Logger.Info("ResourcePool = {0}", this.Request.ResourcePool);
            this.Logger.Info("HostSystem = {0}", this.Request.HostSystem);
            this.Logger.Info("Datastore = {0}", this.Request.Datastore);
            loggerLogic.LogSoftwares(this.Request.Softwares);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var groupLogic = LogicFactory.Get<IGroupLogic>();
            var resourcePoolLogic = LogicFactory.Get<IResourcePoolLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            var fileLogic = LogicFactory.Get<IFileLogic>();
            var impexpLogic = LogicFactory.Get<IImportExportLogic>();

            // ディレクトリの存在を確認する
            fileLogic.ValidateFileId(this.Request.FileID);

            // インポートフォルダのファイル一覧を取得する
            var files = fileLogic.GetDirectoryContents(this.Request.FileID);
            // A directory that exists but is empty is reported as file not found.
            if (files.RelativeFilePathList.IsEmpty())
            {
                throw new HttpFileNotFoundException(this.Request.FileID);
            }

            // グループ情報を取得する
            var group = groupLogic.GetVMGroup(this.Request.Group);

            //リソースプールIDを取得する
            Guid resourcePoolId = Guid.Empty;
            // A blank ResourcePool leaves Guid.Empty, which is passed on to the import call. A
            // given name is resolved within the chosen group.
            if (this.Request.ResourcePool.IsNotBlank())
            {
                resourcePoolId = resourcePoolLogic.GetResourcePoolId(group, this.Request.ResourcePool);
            }

            // Both values may be null when HostSystem or Datastore is blank. In that case the log
            // lines say auto select and the import call receives Guid.Empty for them.
            var vms = this.GetVMServer();
            var datastore = this.GetDatastore(vms);

            this.LogVMServer(vms);
            this.LogDatastore(datastore);

            // インポート対象の情報を取得する
            var format = impexpLogic.GetVirtualMachineImportFormat(group, vms, files, PathUtils.Join(this.Request.Group, this.Request.HostName), this.Request.Type, resourcePoolId);

            string[] ignoredFiles;
            // The filtered contents replace the originals, so only files the format uses are
            // imported; the rest come back in ignoredFiles for logging.
            files = impexpLogic.FilterDirectoryContents(files, format, out ignoredFiles);

            this.Logger.Info("Import Directory: {0}", files.BaseFullPath);
            foreach (var file in files.RelativeFilePathList)
            {
                this.Logger.Info("  Import File: {0}", file);
            }
            foreach (var file in ignoredFiles)
            {
                this.Logger.Info("  Ignored File: {0}", file);
            }

            // The check runs again because filtering can drop every file, for example from a
            // directory holding only files the format ignores.
            if (files.RelativeFilePathList.IsEmpty())
            {
                throw new HttpFileNotFoundException(this.Request.FileID);
            }

            // OS name info must exist before the host profile validation and creation below, which
            // use its OsType or the whole object.
            var osNameInfo = this.GetOsNameInfo(group);

            // ソフトウェアのパラメータをチェックして ScenarioModels のコレクションを取得
            var softwareModels = this.GetSoftwares();

            HostProfileValidator.Validate((Models.Base.HostProfile)this.Request.HostProfile, osNameInfo.OsType);

            // The same dictionary instance goes to both CreateHostProfileFromWebModel and
            // CreateHostDefinition, so anything the first records is visible to the second.
            Dictionary<string, bool> disableUsbNetworks = new Dictionary<string, bool>();

            // プロファイルの作成
            var machineProfile = CreateMachineProfile(group, files, format);
            var hostProfile = profileLogic.CreateHostProfileFromWebModel(this.Request.HostProfile, this.Request.NetworkProfiles, osNameInfo, disableUsbNetworks, MinSupportedApiVersion);
            var ipList = profileLogic.CreateIPAddressDefinitionsFromWebModel(this.Request.NetworkProfiles, MinSupportedApiVersion);

            // ホスト作成
            var host = hostLogic.CreateHostDefinition(this.Request.HostName, this.Request.Group, group, machineProfile, hostProfile, ipList, disableUsbNetworks);

            // ソフトウェアをホストに紐付けるー
            this.SetSoftwares(host, softwareModels);

            // The VM name defaults to the host name: VMName "" with HostName "web01" gives a VM
            // named "web01".
            var vmName = new Machine();

            if (this.Request.VMName.IsNotBlank())
            {
                vmName.Name = this.Request.VMName;
            }
            else
            {
                vmName.Name = this.Request.HostName;
            }

            // インポート実行
            string jobId = Client.ImportVirtualMachineToGroup(
                vmName,
                group.Identifier,
                vms == null ? Guid.Empty : vms.Identifier,
                datastore == null ? Guid.Empty : datastore.Identifier,
                new Guid[] { host.Identifier },
                resourcePoolId,
                files,
                null,
                format.Type,
                null);

            return jobId;
        }

        /// <summary>
        /// Builds the machine profile from the request's machine and network profiles together with
        /// the uploaded files and the chosen format; ImportHost2 extends the result with custom
        /// properties.
        /// </summary>
        virtual internal MachineProfile CreateMachineProfile(ServerGroup g, DirectoryContents files, VirtualMachineFormat format)
        {
            var impexpLogic = LogicFactory.Get<IImportExportLogic>();
            return impexpLogic.CreateMachineProfileFromWebModelAndOvfFile(g, this.Request.MachineProfile, this.Request.NetworkProfiles, this.Request.FileID, files, format);
        }

        /// <summary>
        /// Returns null when HostSystem is blank; that null is logged as auto select and sent to
        /// the import as Guid.Empty.
        /// </summary>
        private Machine GetVMServer()
        {
            if (this.Request.HostSystem.IsBlank())
            {
                return null;
            }

            var vmsLogic = LogicFactory.Get<IVmsLogic>();
            return vmsLogic.GetVMServer(this.Request.HostSystem);
        }

        /// <summary>
        /// Returns null for a blank Datastore. With a VM server, the datastore is looked up on that
        /// server; without one, it is looked up by name alone. Either result is converted to the
        /// DiskPartition model.
        /// </summary>
        private DiskPartition GetDatastore(Machine vms)
        {
            if (this.Request.Datastore.IsBlank())
            {
                return null;
            }

            var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();
            if (vms == null)
            {
                return datastoreLogic.GetDatastore(this.Request.Datastore).ToUcModel();
            }
            else
            {
                return datastoreLogic.GetDatastore(vms, this.Request.Datastore).ToUcModel();
            }
        }

        /// <summary>
        /// This base hook returns no software models; ImportHost3 overrides it together with
        /// SetSoftwares.
        /// </summary>
        virtual internal IEnumerable<ScenarioModels> GetSoftwares()
        {
            return null;
        }

        virtual internal void SetSoftwares(ServerDefinition host, IEnumerable<ScenarioModels> softwares)
        {
        }

        internal void LogVMServer(Machine vms)
        {
            if (vms == null)
            {
                this.Logger.Info("  VM server: auto select");
            }
            else
            {
                this.Logger.Info("  VM server: {0} ({1})", vms.Name, vms.Identifier);
            }
        }

        internal void LogDatastore(DiskPartition vmfs)
        {
            if (vmfs == null)
            {
                this.Logger.Info("  Datastore: auto select");
            }
            else
            {
                this.Logger.Info("  Datastore: {0} ({1}), Usage={2}/{3}", vmfs.Name, vmfs.Identifier, vmfs.Usage, vmfs.Size);
            }
        }

        /// <summary>
        /// Uses only the group's operating system type; ImportHost2 derives the info from the
        /// request's host profile instead.
        /// </summary>
        virtual internal OsNameInformation GetOsNameInfo(ServerGroup group)
        {
            return new OsNameInformation()
            {
                OsType = group.OperatingSystemType
            };
        }
    }

    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20141225)]
    class ImportHost2 : ImportHost
    {
        public ImportHost2(Models.Requests.Jobs.v20151201.ImportHost req)
            : base(req)
        {
        }

        /// <summary>
        /// Applies the request's MachineProfile custom properties to the profile the base built,
        /// keyed as MachineProfile properties with Guid.Empty.
        /// </summary>
        internal override MachineProfile CreateMachineProfile(ServerGroup g, DirectoryContents files, VirtualMachineFormat format)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            var profile = base.CreateMachineProfile(g, files, format);
            profileLogic.UpdateCustomProperties(profile, Guid.Empty, ElementType.MachineProfile, this.Request.MachineProfile);
            return profile;
        }

        /// <summary>
        /// OS name info is taken from the request's host profile together with the group, in place
        /// of the group's OS type alone.
        /// </summary>
        internal override OsNameInformation GetOsNameInfo(ServerGroup group)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.GetOsNameInfo(this.Request.HostProfile, null, group);
        }
    }

    /// <summary>
    /// The latest version adds software assignment on top of ImportHost2.
    /// </summary>
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class ImportHost3 : ImportHost2
    {
        public ImportHost3(Models.Requests.Jobs.v20151201.ImportHost req)
            : base(req)
        {
        }

        /// <summary>
        /// An empty Softwares list yields null and skips CreateScenarioModels; otherwise models are
        /// built from the request's entries before any host is defined.
        /// </summary>
        internal override IEnumerable<ScenarioModels> GetSoftwares()
        {
            if (this.Request.Softwares.IsEmpty())
            {
                return null;
            }

            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();
            return softwareLogic.CreateScenarioModels(this.Request.Softwares);
        }

        /// <summary>
        /// Uses the same emptiness test as GetSoftwares, so software is assigned only when models
        /// were built. The models are set on the host first, and then the request's software
        /// options are applied to it.
        /// </summary>
        internal override void SetSoftwares(ServerDefinition host, IEnumerable<ScenarioModels> softwares)
        {
            if (this.Request.Softwares.IsEmpty())
            {
                return;
            }

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();
            hostLogic.SetSoftwares(host, null, softwares);
            softwareLogic.UpdateSoftwareOptions(host, this.Request.Softwares);
        }
    }
}
