/*
 * Two job operations add and remove a port group on a virtual switch of a VM server, each
 * returning the job ID from Client. Both reject a missing body, log and validate the request, and
 * resolve the server by host designator and the switch by name and by the SwitchType text parsed
 * to WebSwitchType. CreatePortGroup refuses a name that already exists on the switch.
 * DeletePortGroup refuses a port group that carries flags beyond the VirtualPortGroup and
 * VirtualMachine pair that CreatePortGroup assigns.
 */
using System;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20151201)]
    class CreatePortGroup : ExecuteJobOperationBase
    {
        public Models.Requests.Jobs.v20131013.PortGroup Request { get; set; }

        public CreatePortGroup(Models.Requests.Jobs.v20131013.PortGroup req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (this.Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            this.Logger.Info("PortGroup: {0} (VLANID={1})", Request.Name, Request.VLANID);
            this.Logger.Info("Switch: {0} (Type={1})", Request.Switch, Request.SwitchType);
            this.Logger.Info("HostSystem: {0}", Request.HostSystem);

            PortGroupValidator.Validate(this.Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var networkLogic = LogicFactory.Get<INetworkLogic>();

            var vms = hostLogic.GetVMServerByHostDesignator(this.Request.HostSystem).Machine;
            var switchDevice = networkLogic.GetSwitch(vms, this.Request.Switch, this.Request.SwitchType.ToEnum<Base.WebSwitchType>("SwitchType"));

            // A name already present on the chosen switch is a conflict, reported with the
            // switch's name and type.
            if (networkLogic.FindPortGroup(switchDevice, this.Request.Name) != null)
            {
                throw new HttpPortGroupConflictException(switchDevice.Name, switchDevice.Type, this.Request.Name);
            }

            // New port groups get exactly VirtualPortGroup|VirtualMachine, the only flags
            // DeletePortGroup accepts. SetVlanId applies the requested VLAN ID against the switch
            // before the create call.
            var vlan = new Model.DeviceVlan() { PortGroupType = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine, Name = this.Request.Name };
            networkLogic.SetVlanId(switchDevice, vlan, this.Request.VLANID);

            return this.Client.CreateVLAN(vlan, null, switchDevice.Identifier);
        }
    }

    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20151201)]
    class DeletePortGroup : ExecuteJobOperationBase
    {
        public Models.Requests.Jobs.v20131013.PortGroup Request { get; set; }

        public DeletePortGroup(Models.Requests.Jobs.v20131013.PortGroup req)
        {
            this.Request = req;
            // VLANID is cleared here, so the shared validator and the rest of the delete path see
            // no VLAN ID, whatever the caller sent.
            if (this.Request != null)
            {
                this.Request.VLANID = null;
            }
        }

        protected override string ExecuteJob()
        {
            if (this.Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            this.Logger.Info("PortGroup: {0}", Request.Name);
            this.Logger.Info("Switch: {0} (Type={1})", Request.Switch, Request.SwitchType);
            this.Logger.Info("HostSystem: {0}", Request.HostSystem);

            PortGroupValidator.Validate(this.Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var networkLogic = LogicFactory.Get<INetworkLogic>();

            var vms = hostLogic.GetVMServerByHostDesignator(this.Request.HostSystem).Machine;
            var switchDevice = networkLogic.GetSwitch(vms, this.Request.Switch, this.Request.SwitchType.ToEnum<Base.WebSwitchType>("SwitchType"));

            var portGroup = networkLogic.GetPortGroup(switchDevice, this.Request.Name);
            // Masks off the two VM port group flags, and anything left marks the port group as
            // read-only. For example, VirtualPortGroup|VirtualMachine masks to 0 and may be
            // deleted, while the same pair plus any other flag leaves a non-zero value and throws.
            if ((portGroup.PortGroupType & ~(NetworkType.VirtualPortGroup | NetworkType.VirtualMachine)) > 0)
            {
                throw new HttpPortGroupReadOnlyException("delete", switchDevice.Name, switchDevice.Type, this.Request.Name);
            }

            return this.Client.DeleteVLAN(new Guid[]{portGroup.Identifier}, switchDevice.Identifier);
        }
    }
}
