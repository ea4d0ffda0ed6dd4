using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Base.ModelExtensions
{
    /// <summary>
    /// Conversions between the web API's values and the models of the configuration database and
    /// the management server. Both sides use the one ZenvoNor.Model, so a model converts to
    /// itself.
    /// </summary>
    internal static class ModelExtensions
    {
        public static T ToCmdbModel<T>(this T model) where T : class { return model; }

        public static T ToUcModel<T>(this T model) where T : class { return model; }

        // machines

        public static bool IsVM(this Machine machine) { return machine.Type.IsSet(MachineType.VirtualMachine); }

        public static bool IsVMServer(this Machine machine) { return machine.Type.IsSet(MachineType.VMServer); }

        public static bool IsKvm(this Machine machine) { return machine.Type.IsSet(MachineType.Kvm); }

        /// <summary>
        /// The virtualization platform of a machine type (VMware, HyperV, Xen or Kvm; None for none).
        /// </summary>
        public static MachineType ToVirtualManagerType(this MachineType type) { return type & (MachineType.VMware | MachineType.HyperV | MachineType.Xen | MachineType.Kvm); }

        /// <summary>
        /// The web API's kind of a switch device: virtual, distributed virtual, physical (a general
        /// switch or switch blade), else unknown.
        /// </summary>
        public static WebSwitchType ToWebSwitchType(this NetworkDeviceType type)
        {
            switch (type)
            {
                case NetworkDeviceType.VirtualSwitch: return WebSwitchType.VirtualSwitch;
                case NetworkDeviceType.DistributedVirtualSwitch: return WebSwitchType.DistributedVirtualSwitch;
                case NetworkDeviceType.GeneralSwitch:
                case NetworkDeviceType.SwitchBlade: return WebSwitchType.PhysicalSwitch;
                default: return WebSwitchType.Unknown;
            }
        }

        /// <summary>
        /// The web API's name of the machine type: VMServer, VM or Physical.
        /// </summary>
        public static string ToName(this MachineType type)
        {
            if (type.IsSet(MachineType.VMServer)) return WebMachineType.VMServer.ToString();
            if (type.IsSet(MachineType.VirtualMachine)) return WebMachineType.VM.ToString();
            return WebMachineType.Physical.ToString();
        }

        /// <summary>
        /// The group type's name, with its sub type when it has one ("Category/Container").
        /// </summary>
        public static string ToName(this ServerGroupType type, ServerGroupSubType subType)
        {
            return subType == ServerGroupSubType.None ? type.ToString() : type + "/" + subType;
        }

        // operating systems

        public static bool IsWindowsFamily(this OperatingSystemType type)
        {
            return type == OperatingSystemType.WindowsServer || type == OperatingSystemType.WindowsClient || type == OperatingSystemType.WindowsIpf;
        }

        public static bool IsWindowsServer(this OperatingSystemType type)
        {
            return type == OperatingSystemType.WindowsServer || type == OperatingSystemType.WindowsIpf;
        }

        public static bool IsLinuxFamily(this OperatingSystemType type)
        {
            return type == OperatingSystemType.Linux || type == OperatingSystemType.LinuxIpf;
        }

        // disks

        public static bool IsRaw(this DiskType type)
        {
            return (type & (DiskType.Raw | DiskType.Raw_Physical | DiskType.Raw_Virtual)) != 0;
        }

        public static bool IsRaw(this WebDiskType type) { return ((DiskType)type).IsRaw(); }

        /// <summary>The disk type by the web API's name (as a request gives it: "Thick"; the model's flags name their aliases too).</summary>
        public static string ToJsonString(this DiskType type) { return Enum.IsDefined(typeof(WebDiskType), (int)type) ? ((WebDiskType)type).ToString() : type.ToString(); }

        /// <summary>
        /// "ControllerType:BusNumber:Position" (e.g. "SCSI:0:1"); blank when the disk has no
        /// controller.
        /// </summary>
        public static string GetDeviceSlot(this StorageProfile profile)
        {
            if (profile.ControllerType == default(ControllerType)) return "";
            return string.Format("{0}:{1}:{2}", profile.ControllerType, profile.BusNumber, profile.Position);
        }

        public static void SetDeviceSlot(this StorageProfile profile, string slot)
        {
            if (slot.IsBlank()) return;
            var parts = slot.Split(':');
            ControllerType controllerType;
            int bus, position;
            if (parts.Length != 3 || !Enum.TryParse(parts[0], true, out controllerType)
                || !int.TryParse(parts[1], out bus) || !int.TryParse(parts[2], out position))
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid DeviceSlot: {0}", slot));
            }
            profile.ControllerType = controllerType;
            profile.BusNumber = bus;
            profile.Position = position;
        }

        // software

        public static WebSoftwareType ToWebSoftwareType(this ScenarioType type)
        {
            if (type.IsSet(ScenarioType.Template)) return WebSoftwareType.Template;
            if (type.IsSet(ScenarioType.IncludeOSImage)) return WebSoftwareType.OsImage;
            if (type.IsSet(ScenarioType.Application)) return WebSoftwareType.Application;
            if (type.IsSet(ScenarioType.Update)) return WebSoftwareType.Update;
            if (type.IsSet(ScenarioType.Backup)) return WebSoftwareType.Backup;
            if (type.IsSet(ScenarioType.Restore)) return WebSoftwareType.Restore;
            if (type.IsSet(ScenarioType.LocalScript)) return WebSoftwareType.LocalScript;
            if (type.IsSet(ScenarioType.Script)) return WebSoftwareType.Script;
            if (type.IsSet(ScenarioType.DeployFile)) return WebSoftwareType.DeployFile;
            return WebSoftwareType.Unknown;
        }

        /// <summary>
        /// The performance monitor's "address:port"; a malformed one is a bad request.
        /// </summary>
        public static Models.SysmonEndPoint ToSysmonEndPoint(this string s, string paramName)
        {
            try
            {
                return Models.SysmonEndPoint.Parse(s);
            }
            catch (ArgumentException e)
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, s), e);
            }
        }

        // request lists

        /// <summary>
        /// Drops the blank entries of the list in place.
        /// </summary>
        public static void RemoveEmpty(this List<string> items)
        {
            if (items != null) items.RemoveAll(e => e.IsBlank());
        }

        public static bool IsIPv6(this IpVersionType type) { return type == IpVersionType.IPv6; }

        public static bool IsIPv4(this IpVersionType type) { return type == IpVersionType.IPv4; }

        /// <summary>
        /// TCP and UDP, the protocols whose rules carry ports.
        /// </summary>
        public static bool IsTransportLayer(this ProtocolType type) { return type == ProtocolType.Tcp || type == ProtocolType.Udp; }

        /// <summary>
        /// The web API's name of a group's OS type (the model's type names several values alike).
        /// </summary>
        public static string ToWebName(this OperatingSystemType type) { return ((WebOSType)type).ToString(); }

        /// <summary>
        /// The web API's name of a model's machine type: Physical, VM, VMServer, else Unknown.
        /// </summary>
        public static string ToWebName(this ServerGroupType type)
        {
            return Enum.IsDefined(typeof(WebMachineType), (int)type) ? ((WebMachineType)type).ToString() : "Unknown";
        }

        // resource pools

        /// <summary>
        /// A root pool has no parent pool; a sub pool names its root as its parent.
        /// </summary>
        public static bool IsRootResourcePool(this ResourcePoolCompound pool) { return pool.ParentId == Guid.Empty; }

        // groups

        /// <summary>
        /// The web API's kind of the group: a category of sub type Organization is a tenant, another
        /// category a category, anything else a group.
        /// </summary>
        public static WebGroupType GetWebGroupType(this ServerGroup group)
        {
            if (group.Type != ServerGroupType.Category) return WebGroupType.Group;
            return group.SubType == ServerGroupSubType.Organization ? WebGroupType.Tenant : WebGroupType.Category;
        }
    }
}
