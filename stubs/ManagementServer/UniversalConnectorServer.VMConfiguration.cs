// Part of the management-server stand-in: a VM's configuration as its reconfiguration leaves it in
// pvminf (its processor and memory parts), and the disk slots of a VM or of a new VM on a VM server:
// those of the controllers its hypervisor gives a VM, less the slots its disks take (its machine profile; a disk kept with none gets the first free; the disks kept in the order of their slots);
// the formats of the files a VM is imported from.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The machine's processor (count) and memory (MB) parts as the profile sets them.</summary>
        private static void SetConfigurationParts(Transaction t, Machine machine, MachineProfile profile)
        {
            SetConfigurationPart(t, machine, PartsType.Processor, profile.CpuProfile, (part, quantity) => part.Quantity = quantity);
            SetConfigurationPart(t, machine, PartsType.Memory, profile.MemoryProfile, (part, quantity) => part.Spec = quantity);
        }

        private static void SetConfigurationPart(Transaction t, Machine machine, PartsType type, ResourceAllocationBase allocation, Action<Parts, int> setQuantity)
        {
            if (allocation == null)
            {
                return;
            }
            Dao.Parts dao = t.GetDao<Dao.Parts>();
            List<Parts> parts = dao.Enumerate(machine, type).ToList();
            Parts part = parts.FirstOrDefault() ?? new Parts { Type = type, Name = type.ToString(), VirtualFlag = true };
            setQuantity(part, allocation.VirtualQuantity);
            part.Reservation = allocation.Reservation;
            part.Limit = allocation.Limit;
            part.ShareValue = allocation.Weight == 0 ? null : allocation.Weight.ToString();
            if (parts.Count == 0)
            {
                dao.Create(part);
                dao.Connect(machine, new[] { part });
            }
            else
            {
                dao.Update(part);
                dao.Delete(parts.Skip(1));
            }
        }

        /// <summary>The free disk slots of the VM (or of a new VM on the VM server): SCSI 0-3 at 0-15 but 7 on VMware, at 0-63 on Hyper-V, and IDE 0-1 at 0-1.</summary>
        public DeviceSlotInformation[] EnumerateDeviceSlots(Guid machineId)
        {
            return Read(t =>
            {
                // No machine (a profile of no VM yet): a VM of VMware's controllers.
                Machine machine = machineId == Guid.Empty ? new Machine { Type = MachineType.VMware } : ReadMachine(t, machineId);
                MachineProfile profile = (machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine
                    ? WithParts(t.GetDao<Dao.MachineProfile>().ReadByTargetId(machineId)) : null;
                return FreeSlots(machine, profile == null ? null : profile.StorageProfiles);
            });
        }

        /// <summary>The machine's slots that none of the disks takes.</summary>
        private static DeviceSlotInformation[] FreeSlots(Machine machine, StorageProfile[] disks)
        {
            List<DeviceSlotInformation> slots = new List<DeviceSlotInformation>();
            if ((machine.Type & MachineType.VMware) == MachineType.VMware)
            {
                AddSlots(slots, ControllerType.SCSI, 4, 16, 7);
            }
            else if ((machine.Type & MachineType.HyperV) == MachineType.HyperV)
            {
                AddSlots(slots, ControllerType.SCSI, 4, 64, -1);
            }
            AddSlots(slots, ControllerType.IDE, 2, 2, -1);
            foreach (StorageProfile disk in disks ?? new StorageProfile[0])
            {
                slots.RemoveAll(s => s.ControllerType == disk.ControllerType && s.BusNumber == disk.BusNumber && s.Position == disk.Position);
            }
            return slots.ToArray();
        }

        /// <summary>
        /// Gives each disk of the VM's profile that has no slot the first free one (an optical drive an IDE one), and keeps the disks in the order
        /// of their slots, numbered so (the readers list them by their number, IndexId).
        /// </summary>
        private static void SetDeviceSlots(Machine machine, MachineProfile profile)
        {
            foreach (StorageProfile disk in (profile.StorageProfiles ?? new StorageProfile[0]).Where(d => d.ControllerType == ControllerType.Unknown))
            {
                DeviceSlotInformation slot = FreeSlots(machine, profile.StorageProfiles).First(s => disk.Type != StorageType.OpticalDrive || s.ControllerType == ControllerType.IDE);
                disk.ControllerType = slot.ControllerType;
                disk.BusNumber = slot.BusNumber;
                disk.Position = slot.Position;
            }
            if (profile.StorageProfiles != null)
            {
                profile.StorageProfiles = profile.StorageProfiles.OrderBy(d => d.ControllerType).ThenBy(d => d.BusNumber).ThenBy(d => d.Position).ToArray();
                for (int i = 0; i < profile.StorageProfiles.Length; i++)
                {
                    profile.StorageProfiles[i].IndexId = i;
                }
            }
        }

        private static void AddSlots(List<DeviceSlotInformation> slots, ControllerType type, int buses, int positions, int reserved)
        {
            for (int bus = 0; bus < buses; bus++)
            {
                for (int position = 0; position < positions; position++)
                {
                    if (position != reserved)
                    {
                        slots.Add(new DeviceSlotInformation { ControllerType = type, BusNumber = bus, Position = position });
                    }
                }
            }
        }

        /// <summary>The format of the file kind: OVF and OVA carry a descriptor the VM's profile is read from.</summary>
        public VirtualMachineFormat GetVirtualMachineFormatByType(FileExtensionType type)
        {
            return new VirtualMachineFormat { Type = type, IsConfigurable = type == FileExtensionType.Ovf || type == FileExtensionType.Ova };
        }
    }
}
