using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class Folder
    {
        /// <summary>Makes a VM of the configuration in the folder, on the host and in the pool given.</summary>
        internal Task CreateVM(VirtualMachineConfigSpec config, ManagedObjectReference pool, ManagedObjectReference host)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.CreateVM_Task(this.Self, config, pool, host)));
        }
    }

    public partial class VirtualMachine
    {
        public const string PROP_Firmware = "config.firmware";

        /// <summary>The VM's configuration file as its datastore, folder and file name.</summary>
        internal string[] GetVmPathName()
        {
            string path = this.RefreshConfigFile() ?? "";
            int close = path.IndexOf(']');
            string dsName = close < 0 ? "" : path.Substring(1, close - 1);
            string rest = close < 0 ? path : path.Substring(close + 1).Trim();
            int slash = rest.LastIndexOf('/');
            return new[] { dsName, slash < 0 ? "" : rest.Substring(0, slash), slash < 0 ? rest : rest.Substring(slash + 1) };
        }

        /// <summary>The VM's configuration: its name, guest OS, firmware, files, CPUs, memory and devices.</summary>
        internal VirtualMachineConfigInfo GetVirtualMachineConfigInfo()
        {
            this.Refresh(new string[] { PROP_Name, PROP_Uuid, PROP_GuestId, PROP_Firmware, PROP_ConfigFile, PROP_CPU, PROP_Device });
            VirtualMachineConfigSummary summary = this.ConfigSummary;
            return new VirtualMachineConfigInfo
            {
                name = this.Name,
                uuid = this.Uuid,
                guestId = this.GetProperty(PROP_GuestId) as string,
                firmware = this.GetProperty(PROP_Firmware) as string,
                files = new VirtualMachineFileInfo { vmPathName = this.ConfigFile },
                hardware = new VirtualHardware { numCPU = summary == null ? 1 : summary.numCpu, memoryMB = summary == null ? 0 : summary.memorySizeMB, device = this.Device },
            };
        }

        /// <summary>The VM's controllers, each with the devices on it.</summary>
        internal Dictionary<VirtualController, List<VirtualDevice>> GetCtrlDeviceMap()
        {
            VirtualDevice[] devices = this.GetVirtualDevicesWithoutSnapshot<VirtualDevice>();
            return devices.OfType<VirtualController>().ToDictionary(c => c, c => devices.Where(d => d.controllerKey == c.key && !(d is VirtualController)).ToList());
        }

        /// <summary>A match of the devices of the key of the one given.</summary>
        internal static Predicate<T> IsEqualsKey<T>(VirtualDevice device) where T : VirtualDevice
        {
            return d => device != null && d.key == device.key;
        }
    }

    public partial class VirtualMachineSnapshot
    {
        public const string PROP_Config = "config";

        /// <summary>The VM's configuration when the snapshot was taken.</summary>
        internal VirtualMachineConfigInfo Config { get { return this.GetProperty(PROP_Config) as VirtualMachineConfigInfo; } }
    }

    public partial class HostSystem
    {
        /// <summary>The names of the networks (port groups) the host has.</summary>
        internal string[] GetNetworkNames()
        {
            ManagedObjectReference[] networks = this.Refresh("network") as ManagedObjectReference[] ?? new ManagedObjectReference[0];
            return networks.Select(n => (string)new Network(this.Conn, n).Refresh("name")).ToArray();
        }
    }

    public partial class FileManager
    {
        internal Task CopyDatastoreFile(string source, ManagedObjectReference sourceDc, string destination, ManagedObjectReference destinationDc, bool force)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.CopyDatastoreFile_Task(this.Self, source, sourceDc, destination, destinationDc, force)));
        }

        internal Task DeleteDatastoreFile(string name, ManagedObjectReference dc)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.DeleteDatastoreFile_Task(this.Self, name, dc)));
        }
    }

    public partial class VirtualDiskManager
    {
        internal Task CopyVirtualDisk(string source, ManagedObjectReference sourceDc, string destination, ManagedObjectReference destinationDc, VirtualDiskSpec spec, bool force)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.CopyVirtualDisk_Task(this.Self, source, sourceDc, destination, destinationDc, spec, force)));
        }

        internal Task DeleteVirtualDisk(string name, ManagedObjectReference dc)
        {
            return this.Conn.CreateTask(this.InvokeMethod(() => this.Conn.VimService.DeleteVirtualDisk_Task(this.Self, name, dc)));
        }
    }

    /// <summary>The adapter a disk's controller is, for a copy of the disk.</summary>
    public enum VirtualDiskAdapterType
    {
        unknown,
        ide,
        busLogic,
        lsiLogic,
    }

    /// <summary>Copies and deletes datastore files through a file manager.</summary>
    internal class FileManagerUtils
    {
        private readonly FileManager manager;

        internal FileManagerUtils(FileManager manager)
        {
            this.manager = manager;
        }

        /// <summary>Copies the master's NVRAM file beside the new VM's configuration file, as the new VM's.</summary>
        internal Task CopyNVRAM(VirtualMachine master, VirtualMachine created)
        {
            string source = System.IO.Path.ChangeExtension(master.RefreshConfigFile(), ".nvram");
            string destination = System.IO.Path.ChangeExtension(created.RefreshConfigFile(), ".nvram");
            ManagedObjectReference sourceDc = Datacenter.GetParentDatacenter(master).Self;
            ManagedObjectReference destinationDc = Datacenter.GetParentDatacenter(created).Self;
            return this.manager.CopyDatastoreFile(source, sourceDc, destination, destinationDc, true);
        }

        /// <summary>Deletes the folder (or file) path of the datastore.</summary>
        internal Task DeleteFile(string datastore, string path, Datacenter dc)
        {
            string name = "[" + datastore + "] " + path;
            return this.manager.DeleteDatastoreFile(name, dc.Self);
        }
    }

    /// <summary>Copies and deletes virtual disks through a virtual disk manager.</summary>
    internal class VirtualDiskManagerUtils
    {
        private readonly VirtualDiskManager manager;

        internal VirtualDiskManagerUtils(VirtualDiskManager manager)
        {
            this.manager = manager;
        }

        /// <summary>The adapter of the controller the disk is on; unknown when none is found.</summary>
        internal static VirtualDiskAdapterType GetAdapterType(Dictionary<VirtualController, List<VirtualDevice>> map, VirtualDisk disk)
        {
            VirtualController controller = map.Keys.FirstOrDefault(c => c.key == disk.controllerKey);
            return controller is VirtualIDEController ? VirtualDiskAdapterType.ide
                : controller is VirtualSCSIController ? VirtualDiskAdapterType.lsiLogic
                : VirtualDiskAdapterType.unknown;
        }

        /// <summary>Copies the disk, of the adapter and type given (unknown: the source's type).</summary>
        internal Task CopyFile(string source, string destination, Datacenter dc, VirtualDiskAdapterType adapter, VirtualDiskType type, bool force)
        {
            VirtualDiskSpec spec = type == VirtualDiskType.unknown ? null : new VirtualDiskSpec { adapterType = adapter.ToString(), diskType = type.ToString() };
            return this.manager.CopyVirtualDisk(source, dc.Self, destination, dc.Self, spec, force);
        }

        internal Task DeleteFile(string path, Datacenter dc)
        {
            return this.manager.DeleteVirtualDisk(path, dc.Self);
        }
    }

    /// <summary>The change that puts copied disks on a new VM, each on its controller of the same kind and bus.</summary>
    internal class VirtualMachineConfigSpecMaker
    {
        internal VirtualMachineConfigSpec Output(VirtualMachine created, Dictionary<VirtualController, List<VirtualDevice>> masterControllers, List<VirtualDisk> disks)
        {
            VirtualController[] controllers = created.GetVirtualDevicesWithoutSnapshot<VirtualController>();
            return new VirtualMachineConfigSpec
            {
                deviceChange = (disks ?? new List<VirtualDisk>()).Select(disk =>
                {
                    VirtualController master = masterControllers.Keys.FirstOrDefault(c => c.key == disk.controllerKey);
                    VirtualController own = master == null ? null : controllers.FirstOrDefault(c => c.GetType() == master.GetType() && c.busNumber == master.busNumber);
                    if (own != null)
                    {
                        disk.controllerKey = own.key;
                    }
                    disk.key = -1 - disk.key;
                    return new VirtualDeviceConfigSpec { operation = VirtualDeviceConfigSpecOperation.add, device = disk };
                }).ToArray(),
            };
        }
    }

    internal static partial class VMwareEnum
    {
        /// <summary>The firmware a VM's configuration names (bios when it names none).</summary>
        internal static GuestOsDescriptorFirmwareType ConvertToGuestOsDescriptorFirmwareType(string firmware)
        {
            GuestOsDescriptorFirmwareType type;
            return Enum.TryParse(firmware, true, out type) ? type : GuestOsDescriptorFirmwareType.bios;
        }
    }
}
