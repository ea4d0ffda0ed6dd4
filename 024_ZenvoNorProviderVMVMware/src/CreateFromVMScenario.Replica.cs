using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What the replicas of a standalone ESX host (copies of a master's disks that differential
    /// clones are made from) rest on: a VM of the new VM's name that exists already is used again
    /// (registered from its datastore when its host does not hold it, and recorded), and a replica
    /// carries the snapshot its clones are made from.
    /// </summary>
    public abstract partial class CreateFromVMScenario
    {
        /// <summary>The snapshot a replica carries (the base of its differential clones).</summary>
        protected const string REPLICA_SNAPSHOT_NAME = "Replica";
        protected const string REPLICA_SNAPSHOT_DESCRIPTION = "Do Not Touch";

        /// <summary>
        /// The VM of the configuration DB that has the new VM's name (DuplicateNameMachine) taken as
        /// the made VM: found by its UUID through the connection, else, when register, registered
        /// from its configuration file "[datastore] name/name.vmx" on the VM server's host. With
        /// mustHaveDisks a VM without a disk is not used.
        /// </summary>
        protected void RegisterDuplicateNameVm(Connection conn, Manager vmServerManager, Machine vmServerMachine, bool mustHaveDisks, DiskPartition datastore, bool register)
        {
            try
            {
                this.createdVM = this.FindVirtualMachine(conn, this.DuplicateNameMachine);
            }
            catch (InvalidVMException)
            {
                if (!register || datastore == null)
                {
                    throw;
                }
                HostSystem host = this.FindHostSystem(conn, vmServerMachine);
                ComputeResource cr = host.GetParentComputeResource();
                string path = string.Format("[{0}] {1}/{1}.vmx", datastore.Name, this.DuplicateNameMachine.Name);
                this.task = this.WaitForTask(Datacenter.GetParentDatacenter(host).GetVmRootFolder().RegisterVM(new ResourcePool(conn, cr.RefreshResourcePool()), host, path));
                this.CheckTaskResult(this.task);
                this.createdVM = this.task.GetVirtualMachineResult();
            }
            this.createdVM.RefreshAll();
            if (mustHaveDisks && this.createdVM.GetVirtualDevicesWithoutSnapshot<VirtualDisk>().Length == 0)
            {
                throw new OperationException(string.Format(Resource.SnapshotHasNoDisk, this.createdVM.Name));
            }
        }

        /// <summary>
        /// Records the VM used again as a made one (its record is the machine of its name), under
        /// the machine lock; the time waited for the lock is given back to the operation.
        /// </summary>
        protected void WriteCMDBWithLock()
        {
            DateTime start = DateTime.Now;
            lock (VMwareMutex.Machine)
            {
                this.ExtendTimeout(start);
                this.createdVM.RefreshAll();
                this.createdVM.Scan();
                VMwareVirtualMachine model = VMwareVirtualMachine.Convert(this.createdVM, true);
                model.Model.ManagedStatus = this.MachineManagedstatus;
                model.Model.MachineSubType = this.MachineMachineSubType;
                CmdbUtility.UpdateVM(this.DuplicateNameMachine, model, this.vmServerManager, ManagerType.VM_SERVER, this.NotifyMessage);
                this.vm = this.DuplicateNameMachine;
            }
        }

        /// <summary>Whether the made VM carries the replica snapshot (read again when refresh).</summary>
        protected bool CheckReplicaSnapshot(Connection conn, bool refresh)
        {
            if (refresh)
            {
                this.createdVM.RefreshSnapshot();
            }
            return (VirtualMachineSnapshotObject.CreateSnapshotObject(conn, this.createdVM.Snapshot) ?? new VirtualMachineSnapshotObject[0])
                .Any(s => s.Name == REPLICA_SNAPSHOT_NAME);
        }

        /// <summary>
        /// One replica a base: no other replica of the configuration DB may have the new VM's base
        /// name (its name up to its last "_") unless it is the new VM's name itself.
        /// </summary>
        protected void CheckSameBaseNameReplica(Machine source)
        {
            string baseName = BaseName(this.vm.Name);
            Machine other = DbUtil.FindReplicas().FirstOrDefault(r => !string.Equals(r.Name, this.vm.Name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(BaseName(r.Name), baseName, StringComparison.OrdinalIgnoreCase));
            if (other != null)
            {
                throw new DuplicateNameException(string.Format(Resource.SameBaseNameReplicaExists, other.Name));
            }
        }

        private static string BaseName(string name)
        {
            int end = name.LastIndexOf('_');
            return end > 0 ? name.Substring(0, end) : name;
        }
    }

    internal static partial class VirtualDiskObject
    {
        /// <summary>
        /// A new disk of the template's place and size whose file, made in the datastore
        /// ("[name]"), is a child (delta) of the parent's; null when the parent has no file.
        /// </summary>
        internal static VirtualDisk CreateNewDeltaDisk(VirtualDisk parent, VirtualDisk template, string datastore)
        {
            VirtualDeviceFileBackingInfo file = parent.backing as VirtualDeviceFileBackingInfo;
            if (file == null || string.IsNullOrEmpty(file.fileName))
            {
                return null;
            }
            VirtualDiskFlatVer2BackingInfo flat = file as VirtualDiskFlatVer2BackingInfo;
            return new VirtualDisk
            {
                key = template.key,
                controllerKey = template.controllerKey,
                unitNumber = template.unitNumber,
                capacityInKB = template.capacityInKB,
                deviceInfo = template.deviceInfo,
                backing = new VirtualDiskFlatVer2BackingInfo { fileName = datastore, diskMode = flat == null ? "persistent" : flat.diskMode, parent = file },
            };
        }

        /// <summary>Whether the disk is independent of the VM's snapshots.</summary>
        internal static bool IsIndependentDiskMode(VirtualDisk disk)
        {
            VirtualDiskFlatVer2BackingInfo flat = disk.backing as VirtualDiskFlatVer2BackingInfo;
            return flat != null && flat.diskMode != null && flat.diskMode.StartsWith("independent", StringComparison.Ordinal);
        }
    }
}
