/*
 * Turns the Hyper-V data read from a host into CMDB machine structures. HyperVVMMachine maps one
 * VM to a VM structure with its OS, configurations and hardware parts. HyperVHostMachine builds
 * the host's server structure from the scope's host facts and nests one converted VM per
 * dictionary entry under the host's manager.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>A Hyper-V VM as the CMDB records it: the machine with its OS, configuration and hardware.</summary>
    internal static class HyperVVMMachine
    {
        /// <summary>
        /// The VM's record: name, UUID, power and OS status, its OS, its configuration paths and
        /// its CPUs, memory (MB) and network cards by MAC address.
        /// </summary>
        public static MachineStructureBase Convert(HyperVVM vm)
        {
            Machine machine = new Machine
            {
                Name = vm.ElementName,
                Uuid = vm.Uuid,
                Type = MachineType.VirtualMachine | MachineType.HyperV,
                PowerStatus = vm.PowerStatus,
                OperatingSystemStatus = vm.OperatingSystemStatus,
            };
            VMStructure structure = new VMStructure(machine);
            // The OS software entry is added only when the VM reports an OS name; otherwise
            // InstalledSoftware stays unset.
            if (!string.IsNullOrEmpty(vm.OSName))
            {
                structure.InstalledSoftware = new SoftwareStructure(new InstalledSoftware
                {
                    Name = vm.OSName,
                    Version = vm.OSVersion,
                    Type = SoftwareType.OperatingSystem,
                });
            }
            // Null configuration and NIC lists are treated as empty, so a VM read without those
            // parts still converts.
            foreach (MachineConfiguration configuration in vm.MachineConfigurations ?? new List<MachineConfiguration>())
            {
                structure.MachineConfigurationCollection.Add(new MachineConfigurationStructure(configuration));
            }
            structure.PartsGroup = new PartsGroupStructure(new PartsGroup
            {
                Name = vm.ElementName,
                Type = PartsGroupType.HwInventory,
                LogicalCpus = (int)vm.ProcessorVirtualQuantity,
            });
            // The virtual processor count is cast to int for both the group's logical CPUs and the
            // processor part.
            structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.Processor, Name = "CPU", Quantity = (int)vm.ProcessorVirtualQuantity }));
            // The VM's memory size fills both Quantity and Spec.
            structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.Memory, Name = "Memory", Quantity = vm.MemorySize, Spec = vm.MemorySize }));
            // Emulated NICs are named by their index and synthetic NICs by their GUID. Both carry
            // their MAC address and network and are flagged virtual.
            foreach (EmulatedNIC nic in vm.EmulatedNICList ?? new List<EmulatedNIC>())
            {
                structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.NIC, Name = nic.index, Address = nic.address, ConnectedDevice = nic.network, VirtualFlag = true }));
            }
            foreach (SyntheticNIC nic in vm.SyntheticNICList ?? new List<SyntheticNIC>())
            {
                structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.NIC, Name = nic.guid, Address = nic.address, ConnectedDevice = nic.network, VirtualFlag = true }));
            }
            return structure;
        }
    }

    /// <summary>A Hyper-V host as the CMDB records it: the machine, its host manager and its VMs.</summary>
    internal static class HyperVHostMachine
    {
        public static VMServerMachineStructure Convert(Manager hostManager, HyperVScope scope, Dictionary<Guid, HyperVVM> vms)
        {
            // Power and OS status are fixed at On and Up rather than read from the host.
            Machine host = new Machine
            {
                Name = scope.Hostname,
                Uuid = scope.Uuid,
                Type = MachineType.VMServer | MachineType.HyperV,
                PowerStatus = PowerStatus.On,
                OperatingSystemStatus = OperatingSystemStatus.Up,
            };
            VMServerMachineStructure structure = new VMServerMachineStructure(host);
            structure.InstalledSoftware = new SoftwareStructure(new InstalledSoftware
            {
                Name = scope.OSName,
                Type = SoftwareType.OperatingSystem,
            });
            structure.PartsGroup = new PartsGroupStructure(new PartsGroup
            {
                Name = scope.Hostname,
                Type = PartsGroupType.HwInventory,
                LogicalCpus = scope.CPUNumberOfLogicalProcessors,
            });
            structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.Processor, Name = "CPU", Quantity = scope.CPUNumberOfLogicalProcessors }));
            // Bytes become whole megabytes with the remainder dropped: 17179869184 bytes gives
            // 16384 MB.
            int memoryMB = (int)(scope.TotalPhysicalMemory / (1024 * 1024));
            structure.PartsGroup.PartsCollection.Add(new PartsStructure(new Parts { Type = PartsType.Memory, Name = "Memory", Quantity = memoryMB, Spec = memoryMB }));

            // Marks the caller's own manager object as normally connected; the caller sees this
            // change after return.
            hostManager.ConnectionStatus = ConnectionStatus.Normal;
            structure.VMServerManager = new VMServerManagerStructure(hostManager);
            // VMs are added in the dictionary's enumeration order.
            foreach (HyperVVM vm in vms.Values)
            {
                // The cast holds because HyperVVMMachine.Convert always returns a VMStructure.
                structure.VMServerManager.VMCollection.Add((VMStructure)HyperVVMMachine.Convert(vm));
            }
            return structure;
        }
    }
}
