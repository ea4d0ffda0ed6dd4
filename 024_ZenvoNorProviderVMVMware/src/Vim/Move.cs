using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VirtualMachine
    {
        /// <summary>The resource pool the VM is in, as last read.</summary>
        internal ManagedObjectReference Pool { get { return this.GetProperty(PROP_ResourcePool) as ManagedObjectReference; } }

        /// <summary>The host the VM runs on, as it reports it now.</summary>
        internal HostSystem GetAssociatedHost()
        {
            return this.Conn.CreateHostSystem((ManagedObjectReference)this.Refresh(PROP_Host));
        }

        /// <summary>The VM's devices of the kind, in its configuration now (not a snapshot's).</summary>
        internal T[] GetVirtualDevicesWithoutSnapshot<T>() where T : VirtualDevice
        {
            return (this.Refresh(PROP_Device) as VirtualDevice[] ?? new VirtualDevice[0]).OfType<T>().ToArray();
        }

        /// <summary>
        /// The names of the resource pools the VM's pool is in, from its compute resource's root
        /// pool (left out) down to the VM's pool (on top).
        /// </summary>
        internal Stack<ResourcePoolTreeElement> GetResourcePoolStack()
        {
            List<ResourcePoolTreeElement> path = new List<ResourcePoolTreeElement>();
            ManagedObjectReference pool = this.Refresh(PROP_ResourcePool) as ManagedObjectReference;
            while (pool != null && pool.type == ResourcePool.CLASS)
            {
                ResourcePool rp = new ResourcePool(this.Conn, pool);
                rp.Refresh(new string[] { "name", "parent" });
                ManagedObjectReference parent = rp.Parent;
                if (parent == null || parent.type != ResourcePool.CLASS)
                {
                    break;
                }
                path.Add(new ResourcePoolTreeElement(rp.Name));
                pool = parent;
            }
            return new Stack<ResourcePoolTreeElement>(path);
        }

        internal Task Relocate(VirtualMachineRelocateSpec spec)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.RelocateVM_Task(this.Self, spec)));
        }

        internal Task Migrate(ResourcePool pool, HostSystem host)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.MigrateVM_Task(this.Self, pool == null ? null : pool.Self, host == null ? null : host.Self,
                VirtualMachineMovePriority.defaultPriority, VirtualMachinePowerState.poweredOn, false)));
        }
    }

    /// <summary>One resource pool of a VM's pool path, by name.</summary>
    public class ResourcePoolTreeElement
    {
        internal readonly string Name;

        internal ResourcePoolTreeElement(string name)
        {
            this.Name = name;
        }
    }

    public partial class ResourcePool
    {
        internal string Name { get { return (string)this.GetProperty("name"); } }

        internal ManagedObjectReference Parent { get { return this.GetProperty("parent") as ManagedObjectReference; } }

        /// <summary>The pools directly in this one, as they are now.</summary>
        internal ResourcePool[] GetChildren()
        {
            ManagedObjectReference[] children = this.Refresh("resourcePool") as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            return children.Select(c =>
            {
                ResourcePool child = new ResourcePool(this.Conn, c);
                child.Refresh("name");
                return child;
            }).ToArray();
        }
    }

    public partial class HostSystem
    {
        /// <summary>What the host can do, as last read (nothing when it reported none).</summary>
        internal HostCapability Capability { get { return this.GetProperty(PROP_Capability) as HostCapability ?? new HostCapability(); } }

        internal void RefreshName()
        {
            this.Refresh(PROP_Name);
        }

        /// <summary>The datastores the host mounts, as it reports them now.</summary>
        internal Datastore[] GetDatastores()
        {
            ManagedObjectReference[] stores = this.Refresh("datastore") as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            return stores.Select(mor =>
            {
                Datastore ds = this.Conn.CreateDatastore(mor);
                ds.RefreshSummary();
                return ds;
            }).ToArray();
        }

        /// <summary>The datastore of the name the host mounts; OperationException when none.</summary>
        internal Datastore FindDatastoreByName(string name)
        {
            Datastore found = this.GetDatastores().FirstOrDefault(ds => string.Equals(ds.Summary.name, name, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new OperationException(string.Format(Resource.DatastoreNotFound, name));
            }
            return found;
        }

        internal bool HasDatastore(Datastore datastore)
        {
            return datastore != null && this.GetDatastores().Any(ds => Datastore.IsSame(ds, datastore));
        }

        internal bool InSameDatacenter(ManagedObject entity)
        {
            return Datacenter.GetParentDatacenter(this).Self.Value == Datacenter.GetParentDatacenter(entity).Self.Value;
        }
    }

    public partial class Datacenter
    {
        /// <summary>The datacenter's root folder of VMs, as last read.</summary>
        internal ManagedObjectReference VmFolder { get { return this.GetProperty(PROP_VmFolder) as ManagedObjectReference; } }

        internal void RefreshVmFolder()
        {
            this.Refresh(PROP_VmFolder);
        }
    }

    public partial class ComputeResource
    {
        /// <summary>The root resource pool, as last read.</summary>
        internal ManagedObjectReference RootPool { get { return this.GetProperty("resourcePool") as ManagedObjectReference; } }

        internal void RefreshRootPool()
        {
            this.Refresh("resourcePool");
        }
    }

    public partial class Datastore
    {
        public const string PROP_Summary = "summary";

        internal DatastoreSummary Summary { get { return this.GetProperty(PROP_Summary) as DatastoreSummary ?? new DatastoreSummary { name = this.Name }; } }

        internal void RefreshSummary()
        {
            this.Refresh(new string[] { PROP_Summary, PROP_Name });
        }

        internal static bool IsSame(Datastore a, Datastore b)
        {
            return a != null && b != null && a.Self.Value == b.Self.Value;
        }
    }
}
