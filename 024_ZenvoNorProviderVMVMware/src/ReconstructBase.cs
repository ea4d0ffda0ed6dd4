/*
 * Rebuilds a powered-off VM on top of a replica's disks. WorkerImpl checks the inputs, has the
 * derived class open its connections and find both VMs, and then makes one reconfiguration. That
 * reconfiguration deletes the VM's disks and adds a child of each file-backed replica disk. It
 * then runs PostProcess, rescans the VM and writes the VM's record again under the shared machine
 * lock, moving progress through 5, 10, 50, 90 and 100. The Task partial exposes the state and
 * error of a task's info.
 */
using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the rebuild of a VM from a replica (a VM cloned from its template): the VM, powered
    /// off, gives up its disks and takes new ones on top of the replica's (each a child of the
    /// replica's disk, in the VM's own folder); then what the derived class does after (PostProcess),
    /// and the VM's record is written again. The derived class gives the connections (procConn for
    /// the VM and the replica, destroyConn for its VM server) and finds the two VMs.
    /// </summary>
    public abstract partial class ReconstructBase : EntityOperation, IReconstructVM
    {
        protected Manager vmServerManager;
        protected Connection procConn;
        protected Connection destroyConn;
        /// <summary>
        /// The reconfiguration task started by WorkerImpl; it stays set after the wait ends.
        /// </summary>
        protected Task task;

        private readonly Machine vm;
        private readonly Machine replicaVM;
        private readonly MachineProfile machineProfile;
        private readonly CustomProfile customProfile;
        private readonly Scenario template;

        protected ReconstructBase(Manager manager, Manager vmServerManager, Machine vm, Machine replicaVM,
            MachineProfile machineProfile, CustomProfile customProfile, Scenario template)
            : base(manager, VMwareOperation.GetTimeout("Reconstruct", 3600))
        {
            this.vmServerManager = vmServerManager;
            this.vm = vm;
            this.replicaVM = replicaVM;
            this.machineProfile = machineProfile;
            this.customProfile = customProfile;
            this.template = template;
            // The network model is built only when a machine profile is given; PrepareObject sorts
            // its profiles by index and reports any index used twice.
            if (machineProfile != null)
            {
                this.NetworkProfileModel = new NetworkDeviceConfigBuilderModel(machineProfile.NetworkProfiles, false, this.NotifyMessage);
                this.NetworkProfileModel.PrepareObject();
            }
        }

        /// <summary>The VM rebuilt.</summary>
        public Machine VM { get { return this.vm; } }

        /// <summary>The replica whose disks the VM takes.</summary>
        public Machine ReplicaVM { get { return this.replicaVM; } }

        public MachineProfile MachineProfile { get { return this.machineProfile; } }

        public CustomProfile CustomProfile { get { return this.customProfile; } }

        public Scenario Template { get { return this.template; } }

        /// <summary>The VM being rebuilt, once found.</summary>
        protected ReconstructTarget Target { get; private set; }

        /// <summary>The VM and its replica must be given, and the template they come from.</summary>
        protected virtual void Validate()
        {
            // The machine and custom profiles may be null; only these three are required.
            if (this.vm == null || this.replicaVM == null || this.template == null)
            {
                throw new ArgumentException(Resource.InternalError);
            }
        }

        protected abstract void GetConnection();

        protected abstract VirtualMachine FindReplicaVirtualMachine();

        protected abstract VirtualMachine FindTargetVirtualMachine();

        /// <summary>What follows the change of disks (nothing here).</summary>
        protected virtual void PostProcess()
        {
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.vm.Name);
            this.Validate();
            // The finders run after this call, so the connections the derived class opens here are
            // in place when it looks up the two VMs.
            this.GetConnection();
            this.ProgressPercentage = 5;

            VirtualMachine replica = this.FindReplicaVirtualMachine();
            // The replica and the target are both refreshed before their power state and devices
            // are read, so the checks below see the server's current view.
            replica.RefreshAll();
            VirtualMachine target = this.FindTargetVirtualMachine();
            target.RefreshAll();
            this.CheckNoActiveTask(target);
            if (target.PowerState != VirtualMachinePowerState.poweredOff)
            {
                throw new OperationException(string.Format(Resource.ReconstructVMPoweredOn, this.vm.Name));
            }
            // Only file-backed disks are kept, because each new disk takes its backing as its
            // parent; the cast on the backing further down relies on this filter.
            VirtualDisk[] replicaDisks = replica.GetVirtualDevicesWithoutSnapshot<VirtualDisk>().Where(d => d.backing is VirtualDeviceFileBackingInfo).ToArray();
            // A replica with no such disk stops the rebuild before anything on the target is
            // changed.
            if (replicaDisks.Length == 0)
            {
                throw new OperationException(string.Format(Resource.SnapshotHasNoDisk, replica.Name));
            }
            // Target is set only after every check has passed, so PostProcess can rely on it.
            this.Target = new ReconstructTarget(target);
            this.ProgressPercentage = 10;

            string message = string.Format(Resource.ReconstructStartMessage, this.replicaVM.Name, this.vm.Name);
            this.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);
            string folder = target.RefreshConfigFile();
            // The folder keeps the trailing slash, e.g. "[ds1] web/web.vmx" gives "[ds1] web/";
            // with no slash in the path the folder is empty.
            folder = folder.Substring(0, folder.LastIndexOf('/') + 1);
            // Every disk of the target is removed, and its files are destroyed.
            VirtualDeviceConfigSpec[] removed = target.GetVirtualDevicesWithoutSnapshot<VirtualDisk>().Select(d => new VirtualDeviceConfigSpec
            {
                operation = VirtualDeviceConfigSpecOperation.remove,
                fileOperation = VirtualDeviceConfigSpecFileOperation.destroy,
                fileOperationSpecified = true,
                device = d,
            }).ToArray();
            // The first new disk is named after the VM and the rest get its index, e.g. for VM
            // "web" and three replica disks: web.vmdk, web_1.vmdk, web_2.vmdk. Each keeps the
            // replica disk's capacity, device info and datastore.
            VirtualDeviceConfigSpec[] added = replicaDisks.Select((d, i) => new VirtualDeviceConfigSpec
            {
                operation = VirtualDeviceConfigSpecOperation.add,
                fileOperation = VirtualDeviceConfigSpecFileOperation.create,
                fileOperationSpecified = true,
                device = new VirtualDisk
                {
                    capacityInKB = d.capacityInKB,
                    deviceInfo = d.deviceInfo,
                    backing = new VirtualDiskFlatVer2BackingInfo
                    {
                        fileName = folder + this.vm.Name + (i == 0 ? "" : "_" + i) + ".vmdk",
                        datastore = ((VirtualDeviceFileBackingInfo)d.backing).datastore,
                        diskMode = "persistent",
                        parent = (VirtualDeviceFileBackingInfo)d.backing,
                    },
                },
            }).ToArray();
            this.ProgressLimit = 50;
            // Removals and additions go in a single spec, so a single task applies them.
            this.task = target.Reconfig(new VirtualMachineConfigSpec { deviceChange = removed.Concat(added).ToArray() });
            this.WaitFor(this.task);
            this.ProgressPercentage = 50;

            this.PostProcess();
            this.ProgressPercentage = 90;

            // Taking the shared machine lock keeps the refresh, the conversion and the record
            // update from interleaving with other code that holds the same lock.
            lock (VMwareMutex.Machine)
            {
                target.RefreshAll();
                target.Scan();
                VMwareVirtualMachine model = VMwareVirtualMachine.Convert(target, true);
                CmdbUtility.UpdateVM(this.vm, model, ManagerType.VM_SERVER, this.NotifyMessage);
            }
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.vm.Name);
        }

        /// <summary>The VM a rebuild works on.</summary>
        protected class ReconstructTarget
        {
            internal ReconstructTarget(VirtualMachine vm)
            {
                this.Vm = vm;
            }

            internal VirtualMachine Vm { get; private set; }
        }
    }

    public partial class Task
    {
        /// <summary>
        /// The state of the task's info, read anew on each access.
        /// </summary>
        internal TaskInfoState State { get { return this.Info.state; } }

        /// <summary>
        /// The fault recorded in the task's info when the task has failed.
        /// </summary>
        internal LocalizedMethodFault Fault { get { return this.Info.error; } }
    }
}
