/*
 * Changes the configuration of one virtual machine and returns the string from the client call, in
 * three variants picked by API version. ExecuteJob resolves the VM and its owning group and first
 * refreshes the stored host settings through UpdateHost. It then builds a machine profile from the
 * current one plus the request and submits it. ReconfigureHost2 also rebuilds the host profile and
 * merges the host and machine profiles. ReconfigureHost3 adds custom properties to the submitted
 * profile. Failures while refreshing host settings are logged and ignored, so the machine change
 * still goes ahead.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using MachineProfile = ZenvoNor.Model.MachineProfile;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20140410;
using ZenvoNor.WebConnector.Models.Requests.v20140410;
using ZenvoNor.WebConnector.Models.Validator;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20130406)]
    internal class ReconfigureHost : ExecuteJobOperationBase
    {
        /// <summary>Get/Set the ReconfigureHost request</summary>
        public Requests.v20140410.ReconfigureHost Request { get; set; }

        public ReconfigureHost(Requests.v20140410.ReconfigureHost req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (Request == null) throw new HttpBadRequestException("Missing request body.");

            ReconfigureHostValidator.Validate(Request);

            var groupLogic = LogicFactory.Get<IGroupLogic>();
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var host = hostLogic.GetVMByHostDesignator(Request.Host);

            Logger.Info("Host = {0}", host);
            Logger.Info("PowerStatus = {0}, OperatingSystemStatus = {1}, MaintenanceStatus = {2}",
                host.Machine.PowerStatus, host.Machine.OperatingSystemStatus, host.Machine.MaintenanceStatus);

            var group = groupLogic.GetVMGroup(host.OwnerGroupId);

            // UpdateHost runs before the machine profile is read and built. It swallows its own
            // exceptions, so a failure here never stops the submission below.
            UpdateHost(group, host);

            // The current profile is logged before the request is applied and again after, so the
            // log shows both sides of the change.
            var baseMachineProfile = hostLogic.GetMachineProfile(host.Machine);
            profileLogic.LogMachineProfile("Before", baseMachineProfile);
            var machineProfile = CreateMachineModifyRequest(group, host, baseMachineProfile);
            profileLogic.LogMachineProfile("After", machineProfile);

            var jobId = Client.ChangeMachineConfigurationWithInfo(new Guid[] { host.MachineId }, machineProfile, ApiParameter);

            return jobId;
        }

        /// <summary>
        /// Shared by every call from this class and its subclasses; passes Sync=0 and Force=1
        /// alongside the new profile.
        /// </summary>
        static Dictionary<string, int> ApiParameter = new Dictionary<string, int>()
        {
            { "Sync", 0 },
            { "Force", 1 },
        };

        internal virtual MachineProfile CreateMachineModifyRequest(ServerGroup group, HostModels detail, MachineProfile baseMachineProfile)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            return profileLogic.CreateMachineProfileFromWebModel(ProfileSource.Machine, group, detail.Machine, baseMachineProfile,
                Request.MachineProfile, Request.NetworkProfiles);
        }

        /// <summary>
        /// Refreshes the host's server definition from the request in order: build the host machine
        /// profile, write the IP address definitions, then write that profile. All steps sit inside
        /// one try, so an exception at any step is logged and the later steps are skipped.
        /// </summary>
        internal virtual void UpdateHost(ServerGroup group, HostModels detail)
        {
            // Hostの情報を最新の値に更新
            try
            {
                var hostLogic = LogicFactory.Get<IHostLogic>();

                var hostMachineProfile = CreateHostMachineProfile(group, detail);

                hostLogic.UpdateIPAddressDefinitions(detail.ServerDefinition, Request.NetworkProfiles, MinSupportedApiVersion);
                hostLogic.SetMachineProfile(detail.ServerDefinition, hostMachineProfile);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Failed to update Host setting. Ignored");
            }
        }

        /// <summary>
        /// Starts from the profile stored on the server definition, not the one on the machine, and
        /// tags the result as host-sourced.
        /// </summary>
        internal virtual MachineProfile CreateHostMachineProfile(ServerGroup group, HostModels detail)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var baseMachineProfile = hostLogic.GetMachineProfile(detail.ServerDefinition);

            // NOTE: ホストは変更後の値を既にMachineに持っている前提
            return profileLogic.CreateMachineProfileFromWebModel(ProfileSource.Host, group, detail.Machine, baseMachineProfile,
                Request.MachineProfile, Request.NetworkProfiles);
        }
    }

    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
    internal class ReconfigureHost2 : ReconfigureHost
    {
        public ReconfigureHost2(Requests.v20140410.ReconfigureHost req)
            : base(req)
        {
        }

        /// <summary>
        /// Unlike the base version, passes both the server definition's profile and the machine's
        /// current profile to CreateMachineProfileFromWebModel2.
        /// </summary>
        internal override MachineProfile CreateHostMachineProfile(ServerGroup group, HostModels detail)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            var hostMachineProfile = hostLogic.GetMachineProfile(detail.ServerDefinition);
            var baseMachineProfile = hostLogic.GetMachineProfile(detail.Machine);

            return profileLogic.CreateMachineProfileFromWebModel2(ProfileSource.Host, group, detail.Machine, hostMachineProfile,
                baseMachineProfile, Request.MachineProfile, Request.NetworkProfiles);
        }

        /// <summary>
        /// Extends the base update by also writing a host profile, built from the new host machine
        /// profile and the stored host profile. The host profile is set, with an empty dictionary,
        /// before the machine profile is written. As in the base, any exception is logged and the
        /// remaining writes are skipped.
        /// </summary>
        internal override void UpdateHost(ServerGroup group, HostModels detail)
        {
            try
            {
                var hostLogic = LogicFactory.Get<IHostLogic>();
                var profileLogic = LogicFactory.Get<IProfileLogic>();

                var hostMachineProfile = CreateHostMachineProfile(group, detail);
                var baseHostProfile = hostLogic.GetHostProfile(detail.ServerDefinition);

                var hostProfile = profileLogic.CreateHostProfileFromWebModel(hostMachineProfile, baseHostProfile, Request.NetworkProfiles);

                hostLogic.UpdateIPAddressDefinitions(detail.ServerDefinition, Request.NetworkProfiles, MinSupportedApiVersion);

                hostLogic.SetHostProfile(detail.ServerDefinition, hostProfile, new Dictionary<string, bool>());
                hostLogic.SetMachineProfile(detail.ServerDefinition, hostMachineProfile);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Failed to update Host setting. Ignored");
            }
        }
    }

    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    internal class ReconfigureHost3 : ReconfigureHost2
    {
        public ReconfigureHost3(Requests.v20140410.ReconfigureHost req)
            : base(req)
        {
        }

        /// <summary>
        /// Builds the profile through the inherited path, which is ReconfigureHost's version
        /// because ReconfigureHost2 does not override it. It then updates custom properties on that
        /// same object for this machine before returning it.
        /// </summary>
        internal override MachineProfile CreateMachineModifyRequest(ServerGroup group, HostModels detail, MachineProfile baseMachineProfile)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();

            // 基底
            var machineProfile = base.CreateMachineModifyRequest(group, detail, baseMachineProfile);

            // カスタムプロパティ
            profileLogic.UpdateCustomProperties(machineProfile, detail.MachineId, ElementType.MachineProfile, Request.MachineProfile);

            return machineProfile;
        }
    }

}
