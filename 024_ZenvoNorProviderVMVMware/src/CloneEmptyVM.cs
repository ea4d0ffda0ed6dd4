/*
 * Creates a new VM from a source VM, reusing the CreateFromVMScenario flow and supplying
 * VMware-specific steps for it. Arguments must include a network profile. A powered-on source VM
 * is only logged, not rejected. The config spec is built, and its port groups are checked before
 * it is kept in confSpec. Before the CMDB write, the firmware type in confSpec decides the next
 * step: for EFI the new VM's boot order is set to the first NIC, otherwise the NVRAM is copied
 * from masterVM. PreWriteCMDB therefore depends on GetVirtualMachineConfig having filled confSpec.
 */
using System;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// ’ñ‹Ÿ‚³‚ê‚éƒCƒ“ƒ^[ƒtƒF[ƒX(OperationŒp³ƒNƒ‰ƒX)‚ğÀ‘•‚µ‚½ƒNƒ‰ƒX‚Å‚·B
    /// </summary>
    public class CloneEmptyVM : CreateFromVMScenario, ICloneEmptyVM
    {   /// <summary>
        /// ƒ^ƒCƒ€ƒAƒEƒg‚Ì’l [•bw’è]
        /// </summary>
		private const int TIMEOUT = 1800;//30•ª

        protected override string OperationName
        {
            get { return "HW Profile Clone"; }
        }

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^
        /// </summary>
        public CloneEmptyVM(
            Manager manager,
            Machine VM,
            Scenario Template,
            Machine SourceVM,
            MachineProfile machineProfile,
            Manager VMServerManager,
            Machine VMServerMachine,
            DiskPartition datastore
            )
            : base(manager, VM, Template, SourceVM, machineProfile, null,
                    VMServerManager, VMServerMachine, datastore, VMwareOperation.GetTimeout("CloneEmptyVM", TIMEOUT))
        {
        }

        /// <summary>
        /// Base checks run first. A null NetworkProfileModel then stops the operation with an
        /// OperationException built from Resource.VNetDefNoSpecified.
        /// </summary>
        protected override void ValidateArguments()
        {
            base.ValidateArguments();
            if (NetworkProfileModel == null)
            {
                throw new OperationException(Resource.VNetDefNoSpecified);
            }
            VMwareOperation.Trace.Log("ok : ");
        }

        /// <summary>
        /// A powered-on master VM is allowed. Only a verbose message naming sourceVM is written,
        /// and the clone continues.
        /// </summary>
        protected override void CheckSourceVMState()
        {
            if (masterVM.PowerState == VirtualMachinePowerState.poweredOn)
            {
                VMwareOperation.Verbose.Log(String.Format(Resource.VMPowerStatusOn, sourceVM.Name));
            }
        }

		protected override void PreWriteCMDB()
        {
			// For EFI firmware the NVRAM copy is skipped, and only the boot order of the created
			// VM is changed.
			if(VMwareEnum.ConvertToGuestOsDescriptorFirmwareType(confSpec.firmware) == GuestOsDescriptorFirmwareType.efi){
		        ChangeBootOrderToNicFirst();
          }else{
            string message;
            FileManagerUtils fmu;
            Task task;
            // LockCopyNVRAM is static, so NVRAM copies from every CloneEmptyVM instance in the
            // process run one at a time. WaitFor sits inside the lock, so the lock is held until
            // the copy task finishes.
            lock (LockCopyNVRAM)
            {
                message = String.Format(Resource.StartCopyNVRAM, masterVM.Name, createdVM.Name);
                NotifyMessage(message);
                VMwareOperation.Trace.Log(message);
                // The FileManager is taken from dstConn, the destination connection, because
                // createdVM lives there.
                fmu = new FileManagerUtils(new FileManager(dstConn, dstConn.ServiceContent.fileManager));
                task = fmu.CopyNVRAM(masterVM, createdVM);
                WaitFor(task);
            }
		}
		}	
	
        protected override void GetVirtualMachineConfig()
        {
            string message = String.Format(Resource.StartCreateVMConfig, this.vm.Name);
            NotifyMessage(message);
            VMwareOperation.Trace.Log(message);
            // The argument false is passed to GetConfigSpec. The resulting spec is checked by
            // CheckExistPortGroup before anything else uses it.
            confSpec = GetConfigSpec(false);
            // PortGroup‚ÌŒŸØ
            CheckExistPortGroup(confSpec);
        }
		
		/// <summary>
		/// Ethernet cards are sorted with VirtualEthernetCardObject.SortKey, and the first card
		/// after sorting becomes the sole boot device. With no cards the method returns and leaves
		/// the boot options unchanged. Sorting an empty array before the length check is harmless.
		/// </summary>
		private void ChangeBootOrderToNicFirst()
		{
			VirtualEthernetCard[] target = createdVM.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>();
            Array.Sort(target, VirtualEthernetCardObject.SortKey());

            if (target.Length == 0)
            {
                return;
            }
            VirtualMachineBootOptionsBootableEthernetDevice nic = new VirtualMachineBootOptionsBootableEthernetDevice();
            nic.deviceKey = target[0].key;
            VirtualMachineConfigSpec config = new VirtualMachineConfigSpec();
            config.bootOptions = new VirtualMachineBootOptions();
            // The boot order array holds only this one NIC entry, so no other device is listed in
            // the boot order sent to Reconfig.
            config.bootOptions.bootOrder = new VirtualMachineBootOptionsBootableDevice[] { nic };
            WaitFor(createdVM.Reconfig(config));
		}

        private static object LockCopyNVRAM = new object();
        protected override ManagedStatus MachineManagedstatus
        {
            get { return ManagedStatus.Managed; }
        }

        /// <summary>
        /// HW marks VMs made by this operation, where CopyVM reports SW.
        /// </summary>
        protected override MachineSubType MachineMachineSubType
        {
            get { return MachineSubType.HW; }
        }
    }
}
