/*
 * Produces v20140410 host system details by overriding hooks of the v20131013 host system logic.
 * The overrides set the response type, three view paths taken from the host designator, network
 * profiles, datastores and port groups. Each override casts r to this version's HostSystemDetail,
 * so CreateHostSystemDetail must keep returning that type.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    using ZenvoNor.Model;
    using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410;

    internal class HostSystemDetailLogic : v20131013.HostSystemDetailLogic
    {
        internal override Models.Responses.HostSystems.v20121020.HostSystemDetailBase CreateHostSystemDetail()
        {
            return new HostSystemDetail();
        }

        /// <summary>
        /// All three paths come from the host designator of the vms model, the same designator type
        /// that host detail uses for its HostSystem.
        /// </summary>
        internal override void SetPath(Models.Responses.HostSystems.v20121020.HostSystemDetailBase r, ZenvoNor.WebConnector.Models.HostModels vms)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var path = hostLogic.GetHostDesignator(vms);
            var hd = (ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410.HostSystemDetail)(r);
            hd.Path = path.Path;
            hd.ResourceViewPath = path.ResourceViewPath;
            hd.VirtualViewPath = path.VirtualViewPath;
        }

        internal override void SetNetworkProfiles(Models.Responses.HostSystems.v20121020.HostSystemDetailBase r, MachineProfile machineProfile, MachineProfile machineConfiguration, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            ((HostSystemDetail)(r)).NetworkProfiles = CreateNetworkProfiles2(machineProfile, machineConfiguration, hostProfile, addressDefinitions);
        }

        /// <summary>
        /// Passes null for the MAC address dictionary. Host detail, by contrast, passes MACs for
        /// virtual machines.
        /// </summary>
        internal Models.Base.v20131013.NetworkProfiles CreateNetworkProfiles2(MachineProfile machineProfile, MachineProfile machineConfiguration, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.CreateNetworkProfilesFromCmdbModel2(machineProfile, machineConfiguration, hostProfile, addressDefinitions, null);
        }

        internal override void SetDatastore(Models.Responses.HostSystems.v20121020.HostSystemDetailBase r, ZenvoNor.WebConnector.Models.HostModels vms)
        {
            ((HostSystemDetail)(r)).Datastores = EnumerateDatastores2(vms);
        }

        internal override void SetPortGroups(Models.Responses.HostSystems.v20121020.HostSystemDetailBase r, ZenvoNor.WebConnector.Models.HostModels vms)
        {
            ((HostSystemDetail)(r)).PortGroups = EnumeratePortGroups2(vms);
        }

        /// <summary>
        /// Port groups are enumerated from the host system's machine object, not from the host
        /// model.
        /// </summary>
        internal Models.Base.v20140410.PortGroups EnumeratePortGroups2(ZenvoNor.WebConnector.Models.HostModels vms)
        {
            var networkLogic = LogicFactory.Get<INetworkLogic>();
            return networkLogic.EnumeratePortGroups2(vms.Machine);
        }
    }
}
