/*
 * Builds the host detail response for one host designator. It loads the host record and collects
 * its machine and server profiles, IP address definitions, installed software and, for virtual
 * machines only, snapshots. It gets each of these from logic objects supplied by LogicFactory.
 * CreateHostDetail(string) runs the virtual hooks in a fixed order: FetchData, then the
 * parameterless CreateHostDetail factory, then SetMachineProfile, SetNetworkProfiles, SetPath and
 * SetExtra. Subclasses can therefore change the response type and add fields, and anything
 * FetchData stores on the instance is available to every later hook.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20110902
{
    using ZenvoNor.Model;
    using ZenvoNor.WebConnector.Models.Responses.Hosts;
    using ZenvoNor.WebConnector.Base.Extensions;

    internal class HostDetailLogic : LogicBase, ILogic
    {
        internal HostDetailBase CreateHostDetail(string hostDesignator)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            var snapshotLogic = LogicFactory.Get<ISnapshotLogic>();

            var details = hostLogic.GetHostDetailByHostDesignator(hostDesignator);

            Logger.Info("Host = {0}", details);
            var server = details.ServerDefinition;
            var machine = details.Machine;

            var machineProfile = hostLogic.GetMachineProfile(machine);
            // This profile comes from the server definition, while machineProfile comes from the
            // machine. The Set* calls below pass these two positionally: this one fills
            // SetMachineProfile's machineProfile parameter and SetNetworkProfiles' machineProfile
            // parameter, and the machine profile fills the other slot.
            var machineConfigration = hostLogic.GetMachineProfile(server);
            var hostProfile = hostLogic.GetHostProfile(server);
            var addressDefinitions = hostLogic.GetIPAddressDefinitions(server);

            var hp = profileLogic.CreateHostProfileFromCmdbModel(hostProfile);
            var os = softwareLogic.GetInstalledSoftware(machine);

            Snapshots ss = null;
            // Snapshots are loaded only when the machine type has the VirtualMachine flag, so ss
            // stays null and the response's Snapshots is null for other machines.
            if (details.Machine.Type.IsSet(MachineType.VirtualMachine))
            {
                ss = snapshotLogic.GetSnapshots(machine);
            }

            // FetchData has to run before the response is created and filled, because subclass
            // hooks read the state it stores.
            FetchData(details);

            var hostDetail = CreateHostDetail();
            hostDetail.UUID = machine.Uuid.ToString();
            hostDetail.Status = hostLogic.GetHostStatus(machine);
            hostDetail.ExecuteStatus = machine.ExecuteStatus.ToLowerString();
            hostDetail.Pooled = false;
            hostDetail.OperatingSystem = os.Key;
            hostDetail.InstalledSoftware = os.Value;
            hostDetail.HostProfile = hp;
            hostDetail.Snapshots = ss;
            SetMachineProfile(hostDetail, machineConfigration, machineProfile);
            SetNetworkProfiles(hostDetail, machine, machineConfigration, machineProfile, hostProfile, addressDefinitions);
            SetPath(hostDetail, details);
            SetExtra(hostDetail, details);

            return hostDetail;
        }

        /// <summary>
        /// This is the factory hook. Each version's Set* overrides cast the result to that
        /// version's HostDetail, so an override of this method must return the type those casts
        /// expect, or an InvalidCastException is thrown.
        /// </summary>
        internal virtual HostDetailBase CreateHostDetail()
        {
            return new HostDetail();
        }

        /// <summary>
        /// Uses a single path: the full host path of the server definition.
        /// </summary>
        internal virtual void SetPath(HostDetailBase r, Models.HostModels details)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            r.Path = hostLogic.GetHostFullPath(details.ServerDefinition);
        }

        internal virtual void SetNetworkProfiles(HostDetailBase r, Machine machine, MachineProfile machineProfile, MachineProfile dummy, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            ((HostDetail)(r)).NetworkProfiles = CreateNetworkProfiles(machineProfile, hostProfile, addressDefinitions);
        }

        internal Models.Base.NetworkProfiles CreateNetworkProfiles(MachineProfile machineProfile, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.CreateNetworkProfilesFromCmdbModel(machineProfile, hostProfile, addressDefinitions);
        }

        internal virtual void SetMachineProfile(HostDetailBase r, MachineProfile machineProfile, MachineProfile machineConfiguration)
        {
            ((HostDetail)(r)).MachineProfile = CreateMachineProfile(machineConfiguration);
        }

        internal Models.Base.MachineProfile CreateMachineProfile(MachineProfile machineConfiguration)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.CreateMachineProfileFromCmdbModel(machineConfiguration);
        }

        /// <summary>
        /// This hook is empty here; v20131013 overrides it to add host system and datastore for
        /// virtual machines.
        /// </summary>
        internal virtual void SetExtra(HostDetailBase r, Models.HostModels details)
        {
        }

        /// <summary>
        /// This hook is empty here; v20131013 overrides it to look up the VM server before the
        /// response is built.
        /// </summary>
        internal virtual void FetchData(Models.HostModels details)
        {
        }
    }
}
