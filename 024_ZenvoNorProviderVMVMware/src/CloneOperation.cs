using System;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the copies of an existing VM (the master) as a new VM: on the VM server and the
    /// datastore given, in the master's datacenter, under the new VM's name (a name another VM of
    /// the manager has is refused). The new VM is then recorded on that VM server with the managed
    /// status and sub type the derived class gives.
    /// </summary>
    public abstract class CloneOperation : EntityOperation
    {
        protected Machine vm;
        protected MachineProfile machineProfile;
        protected CustomProfile customProfile;
        protected Manager vmServerManager;
        protected Machine vmServerMachine;
        protected DiskPartition datastore;

        /// <summary>"master --> new", for the messages.</summary>
        protected string paramString;
        protected string masterVmName;

        protected Connection conn;
        protected VirtualMachine masterVM;
        protected HostSystem dstHost;
        protected ComputeResource dstCR;
        protected Datastore ds;
        protected VirtualMachine createdVM;

        protected CloneOperation(Manager manager, Machine vm, MachineProfile machineProfile, CustomProfile customProfile,
            Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, int timeout)
            : base(manager, timeout)
        {
            this.vm = vm;
            this.machineProfile = machineProfile;
            this.customProfile = customProfile;
            this.vmServerManager = vmServerManager;
            this.vmServerMachine = vmServerMachine;
            this.datastore = datastore;
        }

        /// <summary>The new VM (its record once created).</summary>
        public Machine VM { get { return this.vm; } }

        public DiskPartition Datastore { get { return this.datastore; } }

        protected abstract ManagedStatus MachineManagedstatus { get; }

        protected abstract MachineSubType MachineMachineSubType { get; }

        /// <summary>
        /// The new VM needs a name and a VM server.
        /// </summary>
        protected virtual void ValidateArguments()
        {
            if (this.vm == null || string.IsNullOrEmpty(this.vm.Name) || this.vmServerMachine == null)
            {
                throw new ArgumentException(Resource.InternalError);
            }
        }

        protected abstract VirtualMachine FindMasterVirtualMachine();

        protected abstract void FindDatastore();

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.paramString);
            this.ValidateArguments();
            this.CheckManagerConnectionStatus();
            this.conn = this.GetConnection(this.Manager);
            this.masterVM = this.FindMasterVirtualMachine();
            this.masterVM.RefreshAll();
            this.CheckNoActiveTask(this.masterVM);
            if (this.conn.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_Name }).Any(oc => this.conn.CreateVirtualMachine(oc).Name == this.vm.Name))
            {
                throw new DuplicateNameException(string.Format(Resource.VMNameInUse, this.vm.Name));
            }
            this.dstHost = this.FindHostSystem(this.conn, this.vmServerMachine);
            if (!IsHostConnected(this.dstHost))
            {
                throw new InvalidVMServerException(string.Format(Resource.VMServerNotConnected, this.vmServerMachine.Name));
            }
            this.dstCR = this.dstHost.GetParentComputeResource();
            this.FindDatastore();
            this.ProgressPercentage = 10;

            Folder folder = Datacenter.GetParentDatacenter(this.masterVM).GetVmRootFolder();
            VirtualMachineCloneSpec spec = new VirtualMachineCloneSpec
            {
                location = new VirtualMachineRelocateSpec { host = this.dstHost.Self, datastore = this.ds == null ? null : this.ds.Self, pool = this.dstCR.RefreshResourcePool() },
                powerOn = false,
                template = false,
            };
            string message = string.Format(Resource.StartCloneVM, this.paramString);
            this.NotifyMessage(EventHistoryLevel.Information, message);
            this.ProgressLimit = 80;
            Task task = this.masterVM.Clone(folder, this.vm.Name, spec);
            this.WaitFor(task);
            this.createdVM = this.conn.CreateVirtualMachine((ManagedObjectReference)task.Info.result);
            this.createdVM.RefreshAll();
            this.ProgressPercentage = 80;

            this.PostVirtualMachineCreated();
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.paramString);
        }

        /// <summary>
        /// Records the new VM on its VM server (VM is then its record).
        /// </summary>
        protected virtual void PostVirtualMachineCreated()
        {
            lock (VMwareMutex.Machine)
            {
                this.createdVM.RefreshAll();
                this.createdVM.Scan();
                VMwareVirtualMachine model = VMwareVirtualMachine.Convert(this.createdVM, true);
                model.Model.ManagedStatus = this.MachineManagedstatus;
                model.Model.MachineSubType = this.MachineMachineSubType;
                Manager vmServer = this.vmServerManager ?? DbUtil.GetInstalledManager(this.vmServerMachine);
                CmdbUtility.CreateVM(model, this.Manager, vmServer, this.NotifyMessage);
                this.vm = model.Model;
            }
        }

        /// <summary>
        /// Takes the ISO images out of the VM's CD/DVD drives (each left as a client device).
        /// </summary>
        protected void UnmountAllIso(VirtualMachine target)
        {
            target.Refresh(VirtualMachine.PROP_Device);
            VirtualDeviceConfigSpec[] changes = target.Device.OfType<VirtualCdrom>()
                .Where(cd => cd.backing is VirtualCdromIsoBackingInfo)
                .Select(cd => new VirtualDeviceConfigSpec
                {
                    operation = VirtualDeviceConfigSpecOperation.edit,
                    device = new VirtualCdrom { key = cd.key, deviceInfo = cd.deviceInfo, backing = new VirtualCdromRemotePassthroughBackingInfo { deviceName = "" } },
                }).ToArray();
            if (changes.Length > 0)
            {
                this.WaitFor(target.Reconfig(new VirtualMachineConfigSpec { deviceChange = changes }));
            }
        }
    }
}
