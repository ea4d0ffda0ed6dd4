/*
 * Extends the host detail with the virtual machine's VM server. FetchData finds the server hosting
 * the VM and that server's designator, and stores both in properties. The later hooks in the same
 * CreateHostDetail call read those properties. For VMs, network profiles also carry MAC addresses.
 * The machine profile receives the VM server's virtual view path. SetExtra adds the host system
 * designator and the datastore path.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
    using ZenvoNor.Model;
    using ZenvoNor.WebConnector.Models.Responses.Hosts;
    using ZenvoNor.WebConnector.Base.Extensions;
    using ZenvoNor.WebConnector.Base.ModelExtensions;

    internal class HostDetailLogic : v20130406.HostDetailLogic
    {
        /// <summary>
        /// Host model of the server running the current VM. It is null for machines that are not
        /// VMs and when no VM server was found.
        /// </summary>
        protected ZenvoNor.WebConnector.Models.HostModels VMServer { get;set; }
        protected Models.Base.v20131013.HostDesignators VMServerDesignator { get;set; }

        internal override HostDetailBase CreateHostDetail()
        {
            return new ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail();
        }

        internal override void SetNetworkProfiles(HostDetailBase r, Machine machine, MachineProfile machineProfile, MachineProfile machineConfiguration, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail)(r)).NetworkProfiles = 
                    CreateNetworkProfiles2(machine, machineProfile, machineConfiguration, hostProfile, addressDefinitions);
        }

        internal Models.Base.v20131013.NetworkProfiles CreateNetworkProfiles2(Machine machine, MachineProfile machineProfile, MachineProfile machineConfiguration, CustomProfile hostProfile, System.Collections.Generic.IEnumerable<IpAddressDefinition> addressDefinitions)
        {
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            // macs stays null for machines that are not VMs, and null is what is passed on to
            // CreateNetworkProfilesFromCmdbModel2.
            System.Collections.Generic.Dictionary<int, string> macs = null;
            if (machine.IsVM())
            {
                macs = hostLogic.GetMacAddress(machine);
            }
            return profileLogic.CreateNetworkProfilesFromCmdbModel2(machineProfile, machineConfiguration, hostProfile, addressDefinitions, macs);
        }

        internal override void SetMachineProfile(HostDetailBase r, MachineProfile machineProfile, MachineProfile machineConfiguration)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail)(r)).MachineProfile = CreateMachineProfile2(machineConfiguration);
        }

        internal Models.Base.v20131013.MachineProfile CreateMachineProfile2(MachineProfile machineConfiguration)
        {
            var profileLogic = LogicFactory.Get<IProfileLogic>();
            return profileLogic.CreateMachineProfileFromCmdbModel2(machineConfiguration, GetVMServerVirtualViewPath());
        }

        /// <summary>
        /// Returns null when FetchData found no VM server, so the machine profile is built with a
        /// null virtual view path.
        /// </summary>
        internal string GetVMServerVirtualViewPath()
        {
            if (VMServerDesignator == null)
            {
                return null;
            }
            return VMServerDesignator.VirtualViewPath;
        }

        internal override void SetExtra(HostDetailBase r, Models.HostModels details)
        {
            // HostSystem and Datastore are left unset unless the machine is a VM and FetchData
            // found its VM server.
            if (!details.Machine.IsVM())
            {
                return;
            }

            if (VMServer == null)
            {
                return;
            }
            var dsLogic = LogicFactory.Get<IDatastoreLogic>();
            // VMServerDesignator was set from VMServer in FetchData. GetDatastoreFullPath
            // dereferences it, so this method relies on the null checks above.
            SetHostSystem(r, VMServerDesignator);
            SetDatastore(r, details.Machine);
        }

        internal virtual void SetHostSystem(HostDetailBase r, Models.Base.v20131013.HostDesignators hostDesignators)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail)(r)).HostSystem = hostDesignators;
        }

        internal virtual void SetDatastore(HostDetailBase r, Machine machine)
        {
            ((ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail)(r)).Datastore = GetDatastoreFullPath(machine);
        }

        /// <summary>
        /// Reads VMServerDesignator.VirtualViewPath without a null check, so call it only after
        /// FetchData has found a VM server.
        /// </summary>
        internal string GetDatastoreFullPath(Machine machine)
        {
            var dsLogic = LogicFactory.Get<IDatastoreLogic>();
            return dsLogic.GetDatastoreFullPath(VMServer, VMServerDesignator.VirtualViewPath, machine);
        }

        /// <summary>
        /// Both properties are reset on every call; the designator is cleared when no VM server
        /// is found.
        /// </summary>
        internal override void FetchData(Models.HostModels details)
        {
            VMServer = GetVMServer(details);
            if (VMServer == null)
            {
                VMServerDesignator = null;
                return;
            }

            var hostLogic = LogicFactory.Get<IHostLogic>();
            VMServerDesignator = hostLogic.GetHostDesignator(VMServer);
        }

        /// <summary>
        /// Returns null for machines that are not VMs and when the VM server lookup throws
        /// HttpVMServerNotFoundException.
        /// </summary>
        internal Models.HostModels GetVMServer(Models.HostModels details)
        {
            if (!details.Machine.IsVM())
            {
                return null;
            }

            var vmsLogic = LogicFactory.Get<IVmsLogic>();
            // Only the not-found exception is caught and logged, turning into a null server. Any
            // other exception from the lookup propagates out of FetchData and aborts the host
            // detail build.
            try
            {
                return vmsLogic.GetVMServerModels(details.Machine.ToCmdbModel());
            }
            catch (Base.HttpVMServerNotFoundException e)
            {
                Logger.Exception(e, "VM server not found: {0}", details);
                return null;
            }
        }
    }
}
