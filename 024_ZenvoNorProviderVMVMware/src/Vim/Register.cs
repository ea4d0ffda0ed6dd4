using System;
using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What the moves of a VM between standalone ESX hosts over a shared datastore read: the
    /// hosts, their datastores, the VM registered from its configuration file and the VM server
    /// marked as the one that runs it.
    /// </summary>
    public partial class VirtualMachine
    {
        /// <summary>The VM's extra setting naming the VM server (its machine's UUID) that runs it.</summary>
        internal const string VmsAffinityKey = "pvm.vmserver.uuid";

        internal bool HasUuid { get { return !string.IsNullOrEmpty(this.Refresh(PROP_Uuid) as string); } }

        /// <summary>Whether the VM has its files on the datastore.</summary>
        internal bool CheckCorresponding(Datastore datastore)
        {
            ManagedObjectReference[] stores = this.Refresh("datastore") as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            return stores.Any(s => s.Value == datastore.Self.Value);
        }

        /// <summary>
        /// Marks the VM as run by the VM server of the UUID; null when it is marked so already.
        /// </summary>
        internal Task SetVmsAffinity(string vmServerUuid)
        {
            OptionValue[] settings = this.Refresh("config.extraConfig") as OptionValue[] ?? new OptionValue[0];
            if (settings.Any(s => s.key == VmsAffinityKey && (string)s.value == vmServerUuid))
            {
                return null;
            }
            return this.SetExtraConfig(VmsAffinityKey, vmServerUuid);
        }
    }

    public partial class HostSystem
    {
        /// <summary>Every host the connection's service holds.</summary>
        internal static HostSystem[] FindAll(Connection conn)
        {
            return conn.RetrieveHostSystem(new string[] { PROP_Name }).Select(conn.CreateHostSystem).ToArray();
        }

        /// <summary>Whether the host mounts every datastore the VM has files on.</summary>
        internal bool HasAllVmDatastores(VirtualMachine vm)
        {
            ManagedObjectReference[] stores = vm.Refresh("datastore") as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            string[] names = stores.Select(s => (string)vm.Conn.CreateDatastore(s).Refresh(Datastore.PROP_Name)).ToArray();
            string[] mounted = this.GetDatastores().Select(ds => ds.Summary.name).ToArray();
            return names.All(n => mounted.Contains(n, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>The host must mount the datastore of the configuration file "[datastore] path".</summary>
        internal void HasConfigFileDatastore(string vmx)
        {
            this.GetDatastore(SdkUtils.GetVmxPath(vmx)[0]);
        }

        /// <summary>The datastore of the name that the host mounts; OperationException when none.</summary>
        internal Datastore GetDatastore(string name)
        {
            return this.FindDatastoreByName(name);
        }
    }

    public partial class Datastore
    {
        /// <summary>The datastore of the name that the connection's service holds; null when none.</summary>
        internal static Datastore FindByName(Connection conn, string name)
        {
            return conn.RetrieveDatastore(new string[] { PROP_Name }).Select(conn.CreateDatastore)
                .FirstOrDefault(ds => string.Equals(ds.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Whether the datastore is an NFS share.</summary>
        internal static bool IsNfsDatastore(Datastore datastore)
        {
            return datastore.Refresh(PROP_Info) is NasDatastoreInfo;
        }
    }

    public partial class Task
    {
        /// <summary>The VM the ended task made or registered.</summary>
        internal VirtualMachine GetVirtualMachineResult()
        {
            ManagedObjectReference result = this.Info.result as ManagedObjectReference;
            if (result == null)
            {
                throw new OperationException(Resource.InternalError);
            }
            VirtualMachine vm = this.Conn.CreateVirtualMachine(result);
            vm.Refresh(new string[] { VirtualMachine.PROP_Name, VirtualMachine.PROP_Uuid });
            return vm;
        }
    }
}
