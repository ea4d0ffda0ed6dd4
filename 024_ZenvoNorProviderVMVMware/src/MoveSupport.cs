using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The kind of a VM's disk for a move: its system disk (the first of its disks) or an
    /// extended one; and the layout of a disk's file for a copy (unknown: the source's).
    /// </summary>
    public enum VirtualDiskType
    {
        SYSTEM,
        EXTENDED,
        unknown,
        thin,
        preallocated,
        eagerZeroedThick,
    }

    internal static partial class VirtualDiskObject
    {
        /// <summary>
        /// The system disk is the VM's first disk (the lowest device key); the others are extended.
        /// </summary>
        internal static VirtualDiskType GetDiskType(VirtualDisk disk, VirtualMachine vm, bool refresh)
        {
            VirtualDisk[] disks = refresh ? vm.GetVirtualDevicesWithoutSnapshot<VirtualDisk>() : vm.Device.OfType<VirtualDisk>().ToArray();
            return disks.Length > 0 && disks.Min(d => d.key) == disk.key ? VirtualDiskType.SYSTEM : VirtualDiskType.EXTENDED;
        }
    }

    /// <summary>
    /// The datastore a VM moved to a host is to go to when none is named: none while the host
    /// mounts every datastore of the VM; else the host's accessible datastore with the most free
    /// space.
    /// </summary>
    internal class DatastoreRecommender
    {
        private readonly Machine vmServerMachine;
        private readonly HostSystem host;
        private readonly VirtualMachine vm;

        internal DatastoreRecommender(Machine vmServerMachine, HostSystem host, VirtualMachine vm, bool includeLocal, bool keepWhenShared)
        {
            this.vmServerMachine = vmServerMachine;
            this.host = host;
            this.vm = vm;
        }

        internal Datastore GetRecommendDatastore()
        {
            Datastore[] mounted = this.host.GetDatastores();
            if (this.vm.GetAssociatedDatastores().All(ds => mounted.Any(m => Datastore.IsSame(m, ds))))
            {
                return null;
            }
            Datastore best = mounted.Where(ds => ds.Summary.accessible).OrderByDescending(ds => ds.Summary.freeSpace).FirstOrDefault();
            if (best == null)
            {
                throw new OperationException(string.Format(Resource.NoDatastoreForVM, this.vmServerMachine.Name));
            }
            return best;
        }
    }

    /// <summary>
    /// What a VM's relocation is built from: the pool and host it goes to, and the datastore its
    /// files go to (none: they stay).
    /// </summary>
    internal abstract class VirtualMachineRelocateSpecBuilderParam
    {
        internal readonly ResourcePool Pool;
        internal readonly HostSystem Host;
        internal readonly Datastore Datastore;
        internal readonly VirtualMachine Vm;

        protected VirtualMachineRelocateSpecBuilderParam(ResourcePool pool, HostSystem host, Datastore datastore, VirtualMachine vm)
        {
            this.Pool = pool;
            this.Host = host;
            this.Datastore = datastore;
            this.Vm = vm;
        }

        /// <summary>Whether the disk's file goes to the datastore with the VM's files.</summary>
        internal abstract bool Moves(VirtualDisk disk);

        public override string ToString()
        {
            return string.Format("{0} : host {1}, pool {2}, datastore {3}", this.GetType().Name, this.Host == null ? "" : this.Host.Name,
                this.Pool == null ? "" : this.Pool.Self.Value, this.Datastore == null ? "" : this.Datastore.Summary.name);
        }
    }

    /// <summary>A move to another host, its files staying.</summary>
    internal class MigrateRelocateSpec : VirtualMachineRelocateSpecBuilderParam
    {
        internal MigrateRelocateSpec(ResourcePool pool, HostSystem host, VirtualMachine vm)
            : base(pool, host, null, vm)
        {
        }

        internal override bool Moves(VirtualDisk disk)
        {
            return false;
        }
    }

    /// <summary>A move of the VM's files and all its disks to one datastore.</summary>
    internal class ConsolidateRelocateSpec : VirtualMachineRelocateSpecBuilderParam
    {
        internal ConsolidateRelocateSpec(ResourcePool pool, HostSystem host, Datastore datastore, VirtualMachine vm, bool thin)
            : base(pool, host, datastore, vm)
        {
        }

        internal override bool Moves(VirtualDisk disk)
        {
            return true;
        }
    }

    /// <summary>A move of the VM's files and its system disk to one datastore, its extended disks staying.</summary>
    internal class ConsolidateExcludeExtendedDiskRelocateSpec : VirtualMachineRelocateSpecBuilderParam
    {
        internal ConsolidateExcludeExtendedDiskRelocateSpec(ResourcePool pool, HostSystem host, Datastore datastore, VirtualMachine vm, bool thin)
            : base(pool, host, datastore, vm)
        {
        }

        internal override bool Moves(VirtualDisk disk)
        {
            return VirtualDiskObject.GetDiskType(disk, this.Vm, false) == VirtualDiskType.SYSTEM;
        }
    }

    /// <summary>
    /// The relocate spec of a param: the host, the pool, the datastore, and for each disk that
    /// stays, its own datastore.
    /// </summary>
    internal class VirtualMachineRelocateSpecBuilder
    {
        private readonly VirtualMachineRelocateSpecBuilderParam param;

        internal VirtualMachineRelocateSpecBuilder(VirtualMachineRelocateSpecBuilderParam param)
        {
            this.param = param;
        }

        internal VirtualMachineRelocateSpec Create()
        {
            VirtualMachineRelocateSpec spec = new VirtualMachineRelocateSpec
            {
                host = this.param.Host == null ? null : this.param.Host.Self,
                pool = this.param.Pool == null ? null : this.param.Pool.Self,
                datastore = this.param.Datastore == null ? null : this.param.Datastore.Self,
            };
            if (this.param.Datastore != null)
            {
                spec.disk = this.param.Vm.GetVirtualDevicesWithoutSnapshot<VirtualDisk>()
                    .Where(d => !this.param.Moves(d) && d.backing is VirtualDeviceFileBackingInfo)
                    .Select(d => new VirtualMachineRelocateSpecDiskLocator { diskId = d.key, datastore = ((VirtualDeviceFileBackingInfo)d.backing).datastore })
                    .ToArray();
            }
            return spec;
        }
    }
}
