using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the making of a new VM from an existing one (the master: the template's VM, else
    /// the source VM): the new VM is made on the VM server and datastore given, in the datacenter of
    /// that VM server, from a configuration of the master's hardware (its CPUs, memory, guest OS,
    /// firmware, controllers and disks, and a NIC on the network of each network profile, else the
    /// master's), then what the derived class does after it (PostVirtualMachineCreated) and its record
    /// on that VM server with the managed status and sub type the derived class gives. A name another
    /// VM of the configuration DB or of the manager has is refused; a new VM whose making fails after
    /// it was made is deleted again.
    /// </summary>
    public abstract partial class CreateFromVMScenario : EntityOperation
    {
        protected Machine vm;
        protected Scenario template;
        protected Machine sourceVM;
        protected MachineProfile machineProfile;
        protected CustomProfile customProfile;
        protected Manager vmServerManager;
        protected Machine vmServerMachine;
        protected DiskPartition datastore;

        protected Manager srcManager;
        protected Connection srcConn;
        protected Connection dstConn;
        protected VirtualMachine masterVM;
        protected HostSystem dstHost;
        protected ComputeResource dstCR;
        protected Datacenter dstDC;
        protected Datastore ds;
        protected VirtualMachineConfigSpec confSpec;
        protected VirtualMachine createdVM;
        protected Task task;

        /// <summary>Held while a step that cancelling must not cut into runs.</summary>
        protected readonly object CancelLock = new object();

        protected CreateFromVMScenario(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile,
            CustomProfile customProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, int timeout)
            : base(manager, timeout)
        {
            this.vm = vm;
            this.template = template;
            this.sourceVM = sourceVM;
            this.machineProfile = machineProfile;
            this.customProfile = customProfile;
            this.vmServerManager = vmServerManager;
            this.vmServerMachine = vmServerMachine;
            this.datastore = datastore;
            if (machineProfile != null && machineProfile.NetworkProfiles != null)
            {
                this.NetworkProfileModel = new NetworkDeviceConfigBuilderModel(machineProfile.NetworkProfiles, false, this.NotifyMessage);
                this.NetworkProfileModel.PrepareObject();
            }
            if (machineProfile != null && machineProfile.StorageProfiles != null)
            {
                this.SystemStorageProfleModel = new SystemStorageProfileModel(machineProfile.StorageProfiles);
            }
        }

        /// <summary>The new VM (its record once made).</summary>
        public Machine VM { get { return this.vm; } }

        public Scenario Template { get { return this.template; } }

        public Machine SourceVM { get { return this.sourceVM; } }

        public MachineProfile MachineProfile { get { return this.machineProfile; } }

        public CustomProfile CustomProfile { get { return this.customProfile; } }

        public Manager VMServerManager { get { return this.vmServerManager; } }

        public Machine VMServerMachine { get { return this.vmServerMachine; } }

        public DiskPartition Datastore { get { return this.datastore; } }

        /// <summary>The machine profile's disks (null without a machine profile).</summary>
        internal SystemStorageProfileModel SystemStorageProfleModel { get; private set; }

        /// <summary>The machine of the configuration DB that has the new VM's name, once found.</summary>
        protected Machine DuplicateNameMachine { get; private set; }

        protected abstract ManagedStatus MachineManagedstatus { get; }

        protected abstract MachineSubType MachineMachineSubType { get; }

        /// <summary>The new VM needs a name and a VM server, and the template or the source VM.</summary>
        protected virtual void ValidateArguments()
        {
            if (this.vm == null || string.IsNullOrEmpty(this.vm.Name) || this.vmServerMachine == null || (this.template == null && this.sourceVM == null))
            {
                throw new ArgumentException(Resource.InternalError);
            }
        }

        /// <summary>Whether the manager must answer before the work starts.</summary>
        protected virtual bool CheckConnection()
        {
            return true;
        }

        /// <summary>The connection the master is read through: the manager's.</summary>
        protected virtual void GetSrcManagerConnection()
        {
            this.srcManager = this.Manager;
            this.srcConn = this.GetConnection(this.Manager);
        }

        /// <summary>The connection the new VM is made through: the manager's.</summary>
        protected virtual void GetDstManagerConnection()
        {
            this.dstConn = this.GetConnection(this.Manager);
        }

        /// <summary>Managers below version 4.0 are not supported.</summary>
        protected virtual void CheckManagerVersion(Connection conn)
        {
            if (conn.ValidateManagerVersion40Under(conn.ServiceContent.about))
            {
                throw new NotSupportedException(string.Format(Resource.NotSuportVersion, conn.ServiceContent.about.version));
            }
        }

        /// <summary>What the master must be to be copied (nothing here).</summary>
        protected virtual void CheckSourceVMState()
        {
        }

        /// <summary>
        /// No VM the configuration DB records under the manager may have the new VM's name: true when none has,
        /// DuplicateNameException otherwise (the machine kept as DuplicateNameMachine).
        /// </summary>
        protected virtual bool CheckDuplicateVmName()
        {
            this.DuplicateNameMachine = DbUtil.FindVMByName(this.Manager, this.vm.Name);
            if (this.DuplicateNameMachine != null)
            {
                throw new DuplicateNameException(string.Format(Resource.VMNameInUse, this.vm.Name));
            }
            return true;
        }

        /// <summary>No VM of the destination may have the new VM's name (see the overload).</summary>
        protected virtual bool CheckDuplicateVmNameByVC(Machine target)
        {
            return this.CheckDuplicateVmNameByVC(this.dstConn, target);
        }

        /// <summary>
        /// No VM of the connection's inventory may have the name: true when none has,
        /// DuplicateNameException otherwise.
        /// </summary>
        protected bool CheckDuplicateVmNameByVC(Connection conn, Machine target)
        {
            if (conn.RetrieveVirtualMachine(new string[] { VirtualMachine.PROP_Name }).Any(oc => conn.CreateVirtualMachine(oc).Name == target.Name))
            {
                throw new DuplicateNameException(string.Format(Resource.VMNameInUse, target.Name));
            }
            return true;
        }

        /// <summary>The datastore of the name given that the VM server mounts.</summary>
        protected virtual void FindDatastore(ComputeResource dstCR)
        {
            if (this.datastore == null)
            {
                throw new OperationException(Resource.DatastoreNotSpecified);
            }
            this.ds = ZenvoNor.Provider.VM.VMware.Datastore.FindByName(dstCR, this.dstHost, this.datastore.Name);
            if (this.ds == null)
            {
                throw new OperationException(string.Format(Resource.DatastoreNotFound, this.datastore.Name));
            }
        }

        /// <summary>The master's configuration the new VM's is made from.</summary>
        protected virtual VirtualMachineConfigInfo GetMasterConfigInfo()
        {
            return this.masterVM.GetVirtualMachineConfigInfo();
        }

        /// <summary>The new VM's configuration, with the master's disks.</summary>
        protected virtual void GetVirtualMachineConfig()
        {
            string message = string.Format(Resource.StartCreateVMConfig, this.vm.Name);
            this.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);
            this.confSpec = this.GetConfigSpec(true);
            this.CheckExistPortGroup(this.confSpec);
        }

        /// <summary>
        /// The new VM's configuration from the master's: its name and folder on the datastore, CPUs,
        /// memory, guest OS and firmware; its controllers; its disks, with masterDisks the master's
        /// own (their files), else new empty ones of their sizes; a NIC on the network of each active
        /// network profile (without network profiles, the master's NICs), each with a MAC address of
        /// its own; its other devices.
        /// </summary>
        protected VirtualMachineConfigSpec GetConfigSpec(bool masterDisks)
        {
            VirtualMachineConfigInfo master = this.GetMasterConfigInfo();
            string dsName = this.ds.Name;
            var changes = new List<VirtualDeviceConfigSpec>();
            VirtualDevice[] devices = master.hardware == null || master.hardware.device == null ? new VirtualDevice[0] : master.hardware.device;
            foreach (VirtualDevice device in devices.Where(d => !(d is VirtualEthernetCard)))
            {
                VirtualDisk disk = device as VirtualDisk;
                if (disk != null && !masterDisks)
                {
                    changes.Add(new VirtualDeviceConfigSpec
                    {
                        operation = VirtualDeviceConfigSpecOperation.add,
                        fileOperation = VirtualDeviceConfigSpecFileOperation.create,
                        fileOperationSpecified = true,
                        device = new VirtualDisk
                        {
                            key = disk.key,
                            controllerKey = disk.controllerKey,
                            unitNumber = disk.unitNumber,
                            capacityInKB = disk.capacityInKB,
                            deviceInfo = disk.deviceInfo,
                            backing = new VirtualDiskFlatVer2BackingInfo { fileName = "[" + dsName + "]", diskMode = "persistent", thinProvisioned = true },
                        },
                    });
                    continue;
                }
                changes.Add(new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.add, device = device });
            }
            NetworkProfile[] networks = this.NetworkProfileModel == null ? null : this.NetworkProfileModel.Profiles.Where(p => p.ActiveState).ToArray();
            if (networks != null && networks.Length > 0)
            {
                changes.AddRange(networks.Select((n, i) => new VirtualDeviceConfigSpec
                {
                    operation = VirtualDeviceConfigSpecOperation.add,
                    device = new VirtualVmxnet3 { key = -1 - i, deviceInfo = new Description { label = "Network adapter " + (i + 1), summary = n.Name } },
                }));
            }
            else
            {
                changes.AddRange(devices.OfType<VirtualEthernetCard>().Select(card => new VirtualDeviceConfigSpec
                {
                    operation = VirtualDeviceConfigSpecOperation.add,
                    device = new VirtualEthernetCard { key = card.key, deviceInfo = card.deviceInfo, backing = card.backing, controllerKey = card.controllerKey },
                }));
            }
            return new VirtualMachineConfigSpec
            {
                name = this.vm.Name,
                files = new VirtualMachineFileInfo { vmPathName = "[" + dsName + "]" },
                numCPUs = master.hardware == null ? 1 : master.hardware.numCPU,
                numCPUsSpecified = true,
                memoryMB = master.hardware == null ? 0 : master.hardware.memoryMB,
                memoryMBSpecified = true,
                guestId = master.guestId,
                firmware = master.firmware,
                deviceChange = changes.ToArray(),
            };
        }

        /// <summary>Each NIC's network must be one of the destination VM server's.</summary>
        protected void CheckExistPortGroup(VirtualMachineConfigSpec spec)
        {
            string[] networks = this.dstHost.GetNetworkNames();
            foreach (VirtualEthernetCard card in (spec.deviceChange ?? new VirtualDeviceConfigSpec[0]).Select(c => c.device).OfType<VirtualEthernetCard>())
            {
                string network = card.deviceInfo == null ? null : card.deviceInfo.summary;
                if (!networks.Contains(network))
                {
                    throw new OperationException(string.Format(Resource.PortGroupNotFound, network, this.vmServerMachine.Name));
                }
            }
        }

        /// <summary>Whether the machine profile asks for disks zeroed when made (its custom property VdiskEagerZeroed).</summary>
        protected bool GetCustomVdiskDeviceZeroed(MachineProfile profile)
        {
            string value;
            bool zeroed;
            return profile != null && profile.ExtendedParameters != null && profile.ExtendedParameters.TryGetValue("VdiskEagerZeroed", out value)
                && bool.TryParse(value, out zeroed) && zeroed;
        }

        /// <summary>A failed task: its fault thrown.</summary>
        protected void HandleFault(Task task)
        {
            LocalizedMethodFault fault = task.Fault;
            throw new VmwareSdkException(string.Format(Resource.VimApiExecutionError, fault == null ? task.Info.descriptionId : fault.localizedMessage));
        }

        /// <summary>What must be done before the new VM is recorded (nothing here).</summary>
        protected virtual void PreWriteCMDB()
        {
        }

        /// <summary>What follows the making of the new VM: PreWriteCMDB, then its record (VM is then its record).</summary>
        protected virtual void PostVirtualMachineCreated()
        {
            this.PreWriteCMDB();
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

        /// <summary>The new VM deleted again (with its files).</summary>
        protected virtual void DeleteVMByCancel()
        {
            this.WaitFor(this.createdVM.Destroy());
        }

        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + (this.vm == null ? "" : this.vm.Name));
            this.ValidateArguments();
            if (this.CheckConnection())
            {
                this.CheckManagerConnectionStatus();
            }
            this.GetSrcManagerConnection();
            this.CheckManagerVersion(this.srcConn);
            this.GetDstManagerConnection();
            this.ProgressPercentage = 5;

            this.masterVM = this.template != null ? this.FindTemplate(this.srcConn, this.template) : this.FindVirtualMachine(this.srcConn, this.sourceVM);
            this.masterVM.RefreshAll();
            this.CheckNoActiveTask(this.masterVM);
            this.CheckSourceVMState();
            this.CheckDuplicateVmName();
            this.CheckDuplicateVmNameByVC(this.vm);
            if (this.createdVM != null)
            {
                // A VM of the name that the derived class used again (registered and recorded) ends the job.
                this.ProgressPercentage = 100;
                return;
            }

            this.dstHost = this.FindHostSystem(this.dstConn, this.vmServerMachine);
            if (!IsHostConnected(this.dstHost))
            {
                throw new InvalidVMServerException(string.Format(Resource.VMServerNotConnected, this.vmServerMachine.Name));
            }
            this.dstCR = this.dstHost.GetParentComputeResource();
            this.dstDC = Datacenter.GetParentDatacenter(this.dstHost);
            this.FindDatastore(this.dstCR);
            this.ds.RefreshAll();
            this.ProgressPercentage = 10;

            this.GetVirtualMachineConfig();
            string message = string.Format(Resource.StartCreateVM, this.OperationName, this.vm.Name);
            this.NotifyMessage(message);
            VMwareOperation.Trace.Log(message);
            this.ProgressLimit = 50;
            this.task = this.dstDC.GetVmRootFolder().CreateVM(this.confSpec, this.dstCR.RefreshResourcePool(), this.dstHost.Self);
            this.WaitFor(this.task);
            this.createdVM = this.dstConn.CreateVirtualMachine((ManagedObjectReference)this.task.Info.result);
            this.createdVM.RefreshAll();
            this.ProgressPercentage = 50;
            try
            {
                this.PostVirtualMachineCreated();
            }
            catch (Exception ex)
            {
                VMwareOperation.Trace.Log(ex.Message);
                try
                {
                    this.DeleteVMByCancel();
                }
                catch (Exception cleanUp)
                {
                    VMwareOperation.Trace.Log(cleanUp.ToString());
                }
                throw;
            }
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.vm.Name);
        }
    }

    /// <summary>The disks of a machine profile.</summary>
    internal class SystemStorageProfileModel
    {
        private readonly StorageProfile[] profiles;

        internal SystemStorageProfileModel(StorageProfile[] profiles)
        {
            this.profiles = profiles ?? new StorageProfile[0];
        }

        /// <summary>The profile of the system disk (the first disk when none is marked so).</summary>
        internal StorageProfile GetFirstSystemStorageProfile()
        {
            return this.profiles.Where(p => p != null).OrderBy(p => p.IndexId)
                .FirstOrDefault(p => (p.DiskType & DiskType.SystemDisk) != 0) ?? this.profiles.Where(p => p != null).OrderBy(p => p.IndexId).FirstOrDefault();
        }
    }

    /// <summary>The layouts of a disk's file, as disk types of a storage profile.</summary>
    internal static class DiskLayout
    {
        internal const DiskType ThinDiskProvisioning = DiskType.Thin;
    }
}
