/*
 * Extension methods that derive values from model and VMware API objects: a bracketed datastore
 * file path, sub-type flag tests for machines, a refresh of one virtual machine into the CMDB, a
 * map from controller kind to API type, and a null-tolerant power-state check. UpdateCmdb is the
 * only one with side effects. It refreshes and scans the live VM, converts it, and writes the
 * result to the CMDB while holding a shared machine lock, with optional callbacks at each stage.
 */
using System;

namespace ZenvoNor.Provider.VM.VMware
{
    internal static class StorageProfileExtension
    {
        /// <summary>
        /// Yields null if either part is blank. Otherwise Location "ds1" and Name "vm1/vm1.vmx"
        /// give "[ds1] vm1/vm1.vmx".
        /// </summary>
        public static string GetRequestedFilePath(this Model.StorageProfile self)
        {
            if (string.IsNullOrWhiteSpace(self.Location))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(self.Name))
            {
                return null;
            }
            return string.Format("[{0}] {1}", self.Location, self.Name);
        }
    }

    internal static class MachineExtension
    {
        public static bool IsSscApp(this Model.Machine self)
        {
            // MachineSubType is treated as a flag set, so this tests only the SSC bit. A machine
            // carrying both SSC and VCENTER_APP passes both checks.
            return ((int)self.MachineSubType & (int)MachineSubType.SSC) == (int)MachineSubType.SSC;
        }

        public static bool IsVCenterApp(this Model.Machine self)
        {
            return ((int)self.MachineSubType & (int)MachineSubType.VCENTER_APP) == (int)MachineSubType.VCENTER_APP;
        }

        public static Model.Machine UpdateCmdb(this Model.Machine self, VirtualMachine vm, Model.Manager esxManager, NotifyMessageDelegate notify, Action<DateTime> afterLock = null, Action<VirtualMachine> afterScan = null, Action<VMStructure> afterBuild = null)
        {
            // Missing callbacks become no-ops, so the locked section can call them
            // unconditionally.
            afterLock  = afterLock.IsNotNull()  ? afterLock  : _ => { };
            afterScan  = afterScan.IsNotNull()  ? afterScan  : _ => { };
            afterBuild = afterBuild.IsNotNull() ? afterBuild : _ => { };

            // Taken before the lock is entered, so afterLock receives the time the lock was
            // requested, not the time it was acquired.
            DateTime lockedTime = DateTime.Now;
            VMStructure structure;
            // Refresh, scan, conversion and the CMDB write run as one unit under
            // VMwareMutex.Machine. Another caller locking the same object cannot slip its own
            // update in between the scan and the write.
            lock (VMwareMutex.Machine)
            {
                afterLock(lockedTime);
                vm.RefreshAll();
                vm.Scan();
                afterScan(vm);
                structure = VMwareVirtualMachine.Convert(vm, true);
                afterBuild(structure);
                CmdbUtility.UpdateVM(self, structure, esxManager, ManagerType.VSPHERE, notify);
            }
            return structure.Model;
        }
    }

    internal static class ControllerTypeExtension
    {
        internal static Type GetControllerType(this ControllerType self)
        {
            // Controller kinds not listed below map to null.
            if (self == ControllerType.IDE)
            {
                return typeof(VimApi.VirtualIDEController);
            }
            else if (self == ControllerType.PCI)
            {
                return typeof(VimApi.VirtualPCIController);
            }
            else if (self == ControllerType.SATA)
            {
                return typeof(VimApi.VirtualSATAController);
            }
            else if (self == ControllerType.SCSI)
            {
                return typeof(VimApi.VirtualSCSIController);
            }
            return null;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static class InvalidPowerStateExtension
    {
        public static bool IsExistingState(this VimApi.InvalidPowerState self, VimApi.VirtualMachinePowerState state)
        {
            // A null fault yields false instead of throwing.
            return self.IsNotNull() && self.existingState == state;
        }
    }
}
