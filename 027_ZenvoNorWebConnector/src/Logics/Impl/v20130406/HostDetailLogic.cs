/*
 * Fills the v20130406 host detail response. It returns that version's HostDetail and overrides the
 * path, machine profile and network profile hooks so that they write through a cast to the new
 * type. The path hook sets three view paths instead of one.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20130406
{
    using ZenvoNor.Model;
    using ZenvoNor.WebConnector.Logics.Impl.v20121020;
    using ZenvoNor.WebConnector.Models.Responses.Hosts;
    using ZenvoNor.DataAccess;
    using Machine = ZenvoNor.Model.Machine;
    using ZenvoNor.WebConnector.Base.Extensions;

    internal class HostDetailLogic : v20110902.HostDetailLogic
    {
        internal override HostDetailBase CreateHostDetail()
        {
            return new ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetail();
        }

        /// <summary>
        /// Instead of one full path from the server definition, this reads the machine's view paths
        /// keyed by ViewType. It sets Path from the group view, plus separate resource view and
        /// virtual view paths.
        /// </summary>
        internal override void SetPath(HostDetailBase r, Models.HostModels details)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();

            var paths = hostLogic.GetMachineViewPath(details);
            var hd = (ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetailBase)r;
            hd.Path = paths.SafeGetValue(ViewType.GroupView);
            hd.ResourceViewPath = paths.SafeGetValue(ViewType.ResourceView);
            hd.VirtualViewPath = paths.SafeGetValue(ViewType.VirtualView);
        }

        internal override void SetMachineProfile(HostDetailBase r, MachineProfile machineProfile, MachineProfile machineConfiguration)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetail)(r)).MachineProfile = CreateMachineProfile(machineConfiguration);
        }

        internal override void SetNetworkProfiles(HostDetailBase r, Machine machine, MachineProfile machineProfile, MachineProfile dummy, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetail)(r)).NetworkProfiles = CreateNetworkProfiles(machineProfile, hostProfile, addressDefinitions);
        }
    }
}
