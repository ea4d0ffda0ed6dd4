/*
 * Moves a VM to another ESX host or datastore through MigrationOperation, adding only power
 * handling before the move. A running VM is either refused or shut down first, and nothing powers
 * it back on afterwards.
 */
using ProvisioningProvider = ZenvoNor.Provider;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;

using ex = ZenvoNor.Provider.VM.VMware;

using ZenvoNor;

using Model = ZenvoNor.Model;

using VMw = global::VimApi;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class MoveVM : MigrationOperation, IMoveVM
    {
        /// <summary>
        /// In seconds; used as the fallback for the "Move" timeout setting.
        /// </summary>
        private const int TIMEOUT = 1800;		// 30min。

        private bool withShutdown;
        /// <summary>
        /// Stored and exposed to callers; this class does not read it.
        /// </summary>
        private bool onlySystemDisk;

        public Model.DiskPartition Datastore
        {
            get { return this.datastore; }
        }
        public bool WithShutdown
        {
            get { return this.withShutdown; }
        }
        public bool OnlySystemDisk
        {
            get { return this.onlySystemDisk; }
        }

        public MoveVM(Model.Manager manager, Model.Machine vm,
                Model.Manager vmServerManager, Model.Machine vmServerMachine,
                Model.DiskPartition datastore,
                bool withShutdown, bool onlySystemDisk)
            : base(manager, vm, vmServerManager, vmServerMachine, datastore, VMwareOperation.GetTimeout("Move", TIMEOUT))
        {
            this.withShutdown = withShutdown;
            this.onlySystemDisk = onlySystemDisk;
        }

        protected override void PrePowerControll(VirtualMachine vm)
        {
            // A VM that is not powered on needs no handling.
            if (vm.PowerState != VirtualMachinePowerState.poweredOn)
            {
                return;
            }

            // Without withShutdown, a running VM is refused with VMPowerStatusOn.
            if (!this.WithShutdown)
            {
                throw new ProvisioningProvider.InvalidVMException(string.Format(Resource.VMPowerStatusOn, vm.Name));
            }

            // UpdateEventPolicyStatus is called with CheckOnly and Disable before the VM is
            // stopped.
            DbUtil.UpdateEventPolicyStatus(this.VM, Model.EventPolicyStatus.CheckOnly, Model.EventPolicyStatus.Disable);

            // 電源切断
            Task t = vm.TryShutdownAndPowerOff();
            // A returned task is awaited with ExpectedPowerOff, then the VM is waited on until
            // poweredOff. The CMDB is set to Stop only after that state is reached.
            if (t != null)
            {
                WaitFor(t, ExpectedPowerOff);
            }
            WaitFor(vm, VirtualMachinePowerState.poweredOff);

            // CMDB更新
            DbUtil.UpdateMachineStatus(this.VM, PowerStatus.Stop, OperatingSystemStatus.Nomal);
        }

        /// <summary>
        /// Left empty, and so is CleanUpPowerControll: the VM stays off after the move or after a
        /// failure.
        /// </summary>
        protected override void PostPowerControll(VirtualMachine vm)
        {
        }
        protected override void CleanUpPowerControll(VirtualMachine vm)
        {
        }
    }
}
