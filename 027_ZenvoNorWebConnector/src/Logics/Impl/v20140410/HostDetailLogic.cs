/*
 * Fills the v20140410 host detail response using the same flow and VM server lookup as v20131013.
 * Every hook that writes to the response is overridden so that its cast targets the v20140410
 * HostDetail. The machine profile is built from both profiles plus the VM server's virtual view
 * path.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    using ZenvoNor.Model;
    using ZenvoNor.WebConnector.Models.Responses.Hosts;

    internal class HostDetailLogic : v20131013.HostDetailLogic
    {
        internal override HostDetailBase CreateHostDetail()
        {
            return new ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail();
        }

        internal override void SetNetworkProfiles(HostDetailBase r, Machine machine, MachineProfile machineProfile, MachineProfile machineConfiguration, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail)(r)).NetworkProfiles = 
                    CreateNetworkProfiles2(machine, machineProfile, machineConfiguration, hostProfile, addressDefinitions);
        }

        /// <summary>
        /// Unlike v20131013, this passes both profiles. Given the argument order in
        /// CreateHostDetail(string), machineProfile here is the one from the server definition and
        /// machineConfiguration is the one from the machine.
        /// </summary>
        internal override void SetMachineProfile(HostDetailBase r, MachineProfile machineProfile, MachineProfile machineConfiguration)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail)(r)).MachineProfile = CreateMachineProfile3(machineProfile, machineConfiguration);
        }

        internal Models.Base.v20140410.MachineProfile CreateMachineProfile3(MachineProfile machineProfile, MachineProfile machineConfiguration)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.CreateMachineProfileFromCmdbModel3(machineProfile, machineConfiguration, GetVMServerVirtualViewPath());
        }

        /// <summary>
        /// Reached only through SetExtra, so it runs only for VMs whose VM server was found.
        /// </summary>
        internal override void SetHostSystem(HostDetailBase r, Models.Base.v20131013.HostDesignators hostDesignators)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail)(r)).HostSystem = hostDesignators;
        }

        internal override void SetDatastore(HostDetailBase r, Machine machine)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail)(r)).Datastore = GetDatastoreFullPath(machine);
        }
    }
}
