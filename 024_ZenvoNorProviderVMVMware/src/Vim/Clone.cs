using System;
using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VirtualMachine
    {
        /// <summary>
        /// Copies the VM as a new one of the name, into the folder, where the spec places it.
        /// </summary>
        internal Task Clone(Folder folder, string name, VirtualMachineCloneSpec spec)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.CloneVM_Task(this.Self, folder.Self, name, spec)));
        }
    }

    public partial class ComputeResource
    {
        /// <summary>The compute resource's root resource pool, as it reports it now.</summary>
        internal ManagedObjectReference RefreshResourcePool()
        {
            return this.Refresh("resourcePool") as ManagedObjectReference;
        }
    }

    public partial class Datastore
    {
        public const string PROP_Name = "name";

        public string Name { get { return (string)this.GetProperty(PROP_Name); } }

        /// <summary>
        /// The datastore of the name that the compute resource holds and (when given) the host
        /// mounts; null when there is none.
        /// </summary>
        internal static Datastore FindByName(ComputeResource cr, HostSystem host, string name)
        {
            ManagedObjectReference[] stores = cr.Refresh("datastore") as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            ManagedObjectReference[] mounted = host == null ? stores : (host.Refresh("datastore") as ManagedObjectReference[] ?? new ManagedObjectReference[0]);
            foreach (ManagedObjectReference mor in stores.Where(s => mounted.Any(m => m.Value == s.Value)))
            {
                Datastore ds = cr.Conn.CreateDatastore(mor);
                ds.Refresh(PROP_Name);
                if (string.Equals(ds.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return ds;
                }
            }
            return null;
        }
    }
}
