// Part of the management-server stand-in: the monitoring intervals the monitoring profiles hold, a
// policy's event settings turned valid or invalid (TBL_PolicySetting.InvalidFlag), and a virtual
// machine's definition (an OVF descriptor, alone or in an OVA archive) read into a machine profile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Encoding = System.Text.Encoding;
using System.Xml.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The monitoring settings the profiles hold, each with its interval.</summary>
        public Dictionary<string, int> EnumerateMonitoringInterval()
        {
            Dictionary<string, int> intervals = new Dictionary<string, int>();
            foreach (MonitoringSetting setting in EnumerateReferenceMonitoringProfile().SelectMany(p => p.MonitoringSettings ?? new MonitoringSetting[0]))
            {
                if (!string.IsNullOrEmpty(setting.Name))
                {
                    intervals[setting.Name] = setting.Interval;
                }
            }
            return intervals;
        }

        /// <summary>Each event setting named turns invalid when it is valid, valid when it is not.</summary>
        public void UpdatePolicySettingStatus(Guid[] eventIDs)
        {
            Change(t =>
            {
                foreach (Guid id in eventIDs ?? new Guid[0])
                {
                    PolicySetting setting = t.GetDao<Dao.PolicySetting>().Read(id);
                    if (setting == null)
                    {
                        throw NotFound("Policy event", id);
                    }
                    setting.InvalidFlag = !setting.InvalidFlag;
                    t.GetDao<Dao.PolicySetting>().Update(setting);
                }
            });
        }

        /// <summary>
        /// The machine profile an OVF descriptor defines (the file *.ovf given, or the one in the OVA
        /// archive given): the virtual system's name and OS, its CPUs, memory (MB), disks (MB) and
        /// network adapters with the networks they connect to.
        /// </summary>
        public MachineProfile ConvertToMachineProfileFromFile(FileContents[] fileContents, FileExtensionType type)
        {
            byte[] descriptor = null;
            foreach (FileContents file in fileContents ?? new FileContents[0])
            {
                if (type == FileExtensionType.Ovf && (file.FileName ?? "").EndsWith(".ovf", StringComparison.OrdinalIgnoreCase))
                {
                    descriptor = file.Contents;
                }
                else if (type == FileExtensionType.Ova && (file.FileName ?? "").EndsWith(".ova", StringComparison.OrdinalIgnoreCase))
                {
                    descriptor = OvfOfArchive(file.Contents ?? new byte[0]);
                }
            }
            if (descriptor == null)
            {
                string message = "No virtual machine definition (" + type + ") among the files given.";
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
            XElement envelope;
            using (MemoryStream stream = new MemoryStream(descriptor))
            {
                envelope = XDocument.Load(stream).Root;
            }
            Func<XElement, string, IEnumerable<XElement>> all = (e, name) => e.Descendants().Where(d => d.Name.LocalName == name);
            Func<XElement, string, string> value = (e, name) =>
            {
                XElement found = e.Elements().FirstOrDefault(d => d.Name.LocalName == name);
                XAttribute attribute = found == null ? e.Attributes().FirstOrDefault(a => a.Name.LocalName == name) : null;
                return found != null ? found.Value.Trim() : attribute == null ? null : attribute.Value;
            };
            XElement system = all(envelope, "VirtualSystem").FirstOrDefault() ?? envelope;
            XElement os = all(system, "OperatingSystemSection").FirstOrDefault();
            MachineProfile profile = new MachineProfile
            {
                ComputerSystemProfile = new ComputerSystemProfile
                {
                    Name = value(system, "Name") ?? value(system, "id"),
                    OperatingSystem = os == null ? null : value(os, "Description"),
                },
            };
            Dictionary<string, long> diskSizes = all(envelope, "Disk").ToDictionary(d => value(d, "diskId"),
                d => (long)(double.Parse(value(d, "capacity"), System.Globalization.CultureInfo.InvariantCulture) * OvfUnit(value(d, "capacityAllocationUnits"), 1)));
            List<StorageProfile> disks = new List<StorageProfile>();
            List<NetworkProfile> networks = new List<NetworkProfile>();
            foreach (XElement item in all(system, "Item"))
            {
                string quantity = value(item, "VirtualQuantity");
                switch (value(item, "ResourceType"))
                {
                    case "3":
                        profile.CpuProfile = new ResourceAllocationBase { VirtualQuantity = int.Parse(quantity) };
                        break;
                    case "4":
                        profile.MemoryProfile = new ResourceAllocationBase { VirtualQuantity = (int)(long.Parse(quantity) * OvfUnit(value(item, "AllocationUnits"), 1 << 20) >> 20) };
                        break;
                    case "10":
                        networks.Add(new NetworkProfile { IndexId = networks.Count + 1, Name = value(item, "ElementName"), ConnectedDevice = value(item, "Connection") });
                        break;
                    case "17":
                        string disk = (value(item, "HostResource") ?? "").Split('/').Last();
                        long size;
                        diskSizes.TryGetValue(disk, out size);
                        disks.Add(new StorageProfile { IndexId = disks.Count, Type = disks.Count == 0 ? StorageType.SystemDisk : StorageType.ExtendedDisk, Name = value(item, "ElementName"), Size = (int)(size >> 20) });
                        break;
                }
            }
            profile.StorageProfiles = disks.ToArray();
            profile.NetworkProfiles = networks.ToArray();
            return profile;
        }

        /// <summary>The bytes of an OVF allocation unit ("byte * 2^20", "MegaBytes", ...); the default when none is given.</summary>
        private static long OvfUnit(string units, long defaultUnit)
        {
            if (string.IsNullOrEmpty(units))
            {
                return defaultUnit;
            }
            string text = units.Replace(" ", "").ToLowerInvariant();
            int power = text.IndexOf("2^", StringComparison.Ordinal);
            if (power >= 0)
            {
                return 1L << int.Parse(new string(text.Substring(power + 2).TakeWhile(char.IsDigit).ToArray()));
            }
            return text.StartsWith("kilo") ? 1L << 10 : text.StartsWith("mega") ? 1L << 20 : text.StartsWith("giga") ? 1L << 30 : 1;
        }

        /// <summary>The OVF descriptor in an OVA archive (a tar file), or null.</summary>
        private static byte[] OvfOfArchive(byte[] archive)
        {
            for (int at = 0; at + 512 <= archive.Length;)
            {
                string name = Encoding.ASCII.GetString(archive, at, 100).TrimEnd('\0');
                if (name.Length == 0)
                {
                    break;
                }
                string octal = Encoding.ASCII.GetString(archive, at + 124, 12).Trim('\0', ' ');
                int size = octal.Length == 0 ? 0 : Convert.ToInt32(octal, 8);
                if (name.EndsWith(".ovf", StringComparison.OrdinalIgnoreCase))
                {
                    return archive.Skip(at + 512).Take(size).ToArray();
                }
                at += 512 + (size + 511) / 512 * 512;
            }
            return null;
        }
    }
}
