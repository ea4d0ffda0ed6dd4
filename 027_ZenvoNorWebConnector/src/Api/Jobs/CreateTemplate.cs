/*
 * Starts a job that turns a master VM into a template and returns the job ID from
 * Client.CreateTemplate. ExecuteJob validates the request and maps its text type to a ScenarioType
 * flag set. It then finds the master VM, the VM server (the named host system or the master VM's
 * own location) and that server's manager. Each remaining argument is built by a helper that looks
 * at the template type: only a diffclone gets a snapshot and a fixed replica setting, and a
 * fullclone gets neither an image nor VM mode. CreateTemplate2 serves later API versions and
 * differs only in always sending a profile that carries the request's custom properties.
 */
using System;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20131013)]
    partial class CreateTemplate : ExecuteJobOperationBase
    {
        /// <summary>
        /// These are the three flag sets GetTemplateType can return. A fullclone is the bare
        /// Template flag, while diffclone and diskclone both add VMScenario and differ by
        /// LinkedClone versus FullClone.
        /// </summary>
        private const ScenarioType FullCloneTemplateType = ScenarioType.Template;
        private const ScenarioType DiffCloneTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone;
        private const ScenarioType DiskCloneTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.FullClone;
        /// <summary>
        /// GetImage falls back to this name for diffclone and diskclone templates.
        /// </summary>
        private const string DefaultImageName = "Image";

        public Models.Requests.Jobs.v20140410.CreateTemplate Request { get; set; }

        public CreateTemplate(Models.Requests.Jobs.v20140410.CreateTemplate req)
        {
            this.Request = req;
        }

        /// <summary>
        /// The master VM's template on its VM server (or the host system named), under the VM
        /// server's manager, with the image, snapshot and profile its type takes.
        /// </summary>
        protected override string ExecuteJob()
        {
            this.Request.Validate();

            this.Logger.Info("Name = {0}", this.Request.Name);
            this.Logger.Info("Type = {0}", this.Request.Type);
            this.Logger.Info("MasterVM = {0}", this.Request.MasterVM);
            this.Logger.Info("HostSystem = {0}", this.Request.HostSystem);

            // The type is decided first because the snapshot, image, fixed replica and VM mode
            // arguments all depend on it.
            var templateType = GetTemplateType();
            var masterVM = LogicFactory.Get<IHostLogic>().GetVMByHostDesignator(this.Request.MasterVM).Machine;
            // A named host system is used when given; otherwise the server hosting the master VM
            // is used. The manager is then looked up for whichever server was chosen.
            var vms = GetVMServer(masterVM);
            var manager = LogicFactory.Get<IManagerLogic>().GetVMServerManagerByVMServer(vms);
            var template = new Scenario { Name = this.Request.Name, Type = templateType, Cost = this.Request.Cost };

            // A server with no manager is passed as Guid.Empty. Arguments are evaluated left to
            // right, so for a diffclone the snapshot checks in GetSnapshot run while the call is
            // being assembled, before Client.CreateTemplate is invoked.
            return Client.CreateTemplate(template, GetProfile(templateType), masterVM, manager == null ? Guid.Empty : manager.Identifier, Guid.Empty,
                GetSnapshot(templateType, masterVM, vms), GetImage(templateType), GetFixedReplica(templateType), GetEnableVMMode(templateType), null);
        }

        private ScenarioType GetTemplateType()
        {
            // Matching ignores case: "DiffClone" and "DIFFCLONE" both become
            // Template|VMScenario|LinkedClone. Any other text, such as "clone", throws
            // HttpInvalidTemplateTypeException carrying the original value.
            var type = this.Request.Type.ToLower();

            if (type == "diffclone")
            {
                return ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone;
            }

            if (type == "fullclone")
            {
                return ScenarioType.Template;
            }

            if (type == "diskclone")
            {
                return ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.FullClone;
            }

            throw new HttpInvalidTemplateTypeException(this.Request.Type);
        }

        /// <summary>
        /// Returns null for a fullclone, whose type is exactly the Template flag. For a diffclone
        /// or diskclone it returns the request's Image, or DefaultImageName when that is blank; for
        /// example, a diskclone with Image "" gets "Image".
        /// </summary>
        private string GetImage(ScenarioType templateType)
        {
            if (templateType == ScenarioType.Template)
            {
                return null;
            }

            // イメージ名を指定していない場合のデフォルト値
            if (this.Request.Image.IsBlank())
            {
                return CreateTemplate.DefaultImageName;
            }

            return this.Request.Image;
        }

        /// <summary>
        /// A non-blank HostSystem wins. Otherwise the master VM is converted to the CMDB model to
        /// look up its server, and the result is converted back to the Machine model used here.
        /// </summary>
        private Machine GetVMServer(Machine masterVM)
        {
            if (this.Request.HostSystem.IsNotBlank())
            {
                var hostLogic = LogicFactory.Get<IHostLogic>();
                return hostLogic.GetVMServerByHostDesignator(this.Request.HostSystem).Machine;
            }

            this.Logger.Info("VM server not specified. Use master VM location instead.");
            var vmsLogic = LogicFactory.Get<IVmsLogic>();
            return vmsLogic.GetVMServer(masterVM.ToCmdbModel()).ToUcModel();
        }

        /// <summary>
        /// Only a diffclone takes a snapshot. On a KVM server it returns null even for a diffclone
        /// and skips the checks below. On any other server the name must be non-blank and must
        /// exist on the master VM, and it is then returned as given.
        /// </summary>
        private string GetSnapshot(ScenarioType templateType, Machine masterVM, Machine vms)
        {
            if (templateType != (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone))
            {
                return null;
            }

            if (vms.IsKvm())
            {
                return null;
            }

            // リンククローンの場合はスナップショットの指定が必須
            BaseValidator.ValidateNotBlank(this.Request.Snapshot, "Snapshot");

            // マスタ VM にスナップショットが存在しなければ NotFound を返す
            var snapshotLogic = LogicFactory.Get<ISnapshotLogic>();
            snapshotLogic.GetSnapshotByName(masterVM, this.Request.Snapshot);

            return this.Request.Snapshot;
        }

        /// <summary>
        /// The request's FixedReplica setting counts only for a diffclone; every other type sends
        /// false.
        /// </summary>
        private bool GetFixedReplica(ScenarioType templateType)
        {
            if (templateType != (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone))
            {
                return false;
            }

            return this.Request.FixedReplica;
        }

        /// <summary>
        /// Returns null when the request has no HostProfile, and otherwise a template profile built
        /// from it. It is virtual so that CreateTemplate2 can extend the result.
        /// </summary>
        virtual internal CustomProfile GetProfile(ScenarioType templateType)
        {
            if (this.Request.HostProfile == null)
            {
                return null;
            }

            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.CreateTemplateProfileFromWebModel(this.Request.HostProfile);
        }

        /// <summary>
        /// A fullclone always sends false; a diffclone or diskclone passes the request's
        /// EnableVMMode through.
        /// </summary>
        private bool GetEnableVMMode(ScenarioType templateType)
        {
            if (templateType == ScenarioType.Template)
            {
                return false;
            }

            return this.Request.EnableVMMode;
        }
    }

    /// <summary>
    /// Handles the later API versions with the same request model and inherits everything except
    /// GetProfile.
    /// </summary>
    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class CreateTemplate2 : CreateTemplate
    {
        public CreateTemplate2(Models.Requests.Jobs.v20140410.CreateTemplate req)
            : base(req)
        {
        }


        /// <summary>
        /// Always returns a profile. When the base finds no HostProfile, a blank CustomProfile is
        /// created so that the request's Properties can be applied either way, keyed as Scenario
        /// properties with Guid.Empty.
        /// </summary>
        internal override CustomProfile GetProfile(ScenarioType templateType)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var profile = base.GetProfile(templateType);
            if (profile == null)
            {
                profile = new CustomProfile();
            }

            profileLogic.UpdateCustomProperties(profile, Guid.Empty, ElementType.Scenario, this.Request.Properties);
            return profile;
        }
    }
}
