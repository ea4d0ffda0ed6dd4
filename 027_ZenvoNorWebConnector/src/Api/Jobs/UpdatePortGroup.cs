/*
 * Changes the VLAN id of an existing port group and returns the id of the job that applies the
 * change. It resolves the VM server by host designator, the switch on that server by name and
 * type, and then the port group on that switch. Port groups whose type has bits outside an allowed
 * mask are refused as read-only. Otherwise the VLAN id is set through INetworkLogic and UpdateVLAN
 * is called with the switch id.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// PUT /v20131013/jobs/PortGroups
    /// </summary>
    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20151201)]
    internal class UpdatePortGroup
        : ExecuteJobOperationBase {

        /// <summary>
        /// Request model.
        /// </summary>
        public Models.Requests.Jobs.v20131013.PortGroup Request { get; set; }
        /// <summary>
        /// Stores the body as given; ExecuteJob handles null.
        /// </summary>
        public UpdatePortGroup(Models.Requests.Jobs.v20131013.PortGroup req) {
            Request = req;
        }

        /// <summary>
        /// Execute job internally.
        /// </summary>
        /// <returns>Job Id.</returns>
        protected override string ExecuteJob() {
            // Here the logging happens before validation, so an invalid request is still logged.
            if (Request == null) {
                throw new HttpBadRequestException("Missing request body.");
            }

            // log input
            this.Logger.Info("PortGroup: {0} (VLANID={1})", Request.Name, Request.VLANID);
            // SwitchType is logged as the raw string; it is parsed further down.
            this.Logger.Info("Switch: {0} (Type={1})", Request.Switch, Request.SwitchType);
            this.Logger.Info("HostSystem: {0}", Request.HostSystem);

            // validation
            Models.Validator.PortGroupValidator.Validate(Request);

            // resolve target VM server and port group and switch?
            var host = LogicFactory.Get<IHostLogic>();
            var network = LogicFactory.Get<INetworkLogic>();
            // The designator must name a VM server, and its Machine is the context for the switch
            // lookup.
            var machine = host.GetVMServerByHostDesignator(Request.HostSystem).Machine;
            // SwitchType is parsed into WebSwitchType, with "SwitchType" as the field name.
            var sw = network.GetSwitch(machine, Request.Switch, Request.SwitchType.ToEnum<WebSwitchType>("SwitchType"));
            var pg = network.GetPortGroup(sw, Request.Name);

            // Masks out bits 0x10002 and rejects the port group if any other bit remains set. For
            // example, 0x2 and 0x10000 both give 0 and pass, while 0x4 gives 4 and throws.
            if (((int)pg.PortGroupType & ~0x10002) > 0) {
                // readonly
                throw new HttpPortGroupReadOnlyException("update", sw.Name, sw.Type, Request.Name);
            }

            // update port group
            network.SetVlanId(sw, pg, Request.VLANID);

            // execute
            return Client.UpdateVLAN(pg,
                null,
                sw.Identifier,
                null // Force = false;
                );
        } // UpdatePortGroup.ExecuteJob
    } // internal class UpdatePortGroup : ExecuteJobOperationBase


} // namespace ZenvoNor.WebConnector.Api.Jobs
