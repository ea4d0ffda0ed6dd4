using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>What the Hyper-V provider turns host data into for the CMDB.</summary>
    internal static class Converter
    {
        /// <summary>The product a Hyper-V VM manager is stored as.</summary>
        public const string MANAGER_PRODUCT_NAME = "Hyper-V";
        public const string MANAGER_PRODUCT_VERSION = "2.0";

        /// <summary>A property's value in an embedded instance's CIM-XML (INSTANCE/PROPERTY[@NAME]/VALUE), or null.</summary>
        public static string GetProperty(XmlNode instance, string name)
        {
            foreach (XmlNode property in instance.ChildNodes)
            {
                XmlElement element = property as XmlElement;
                if (element != null && element.GetAttribute("NAME") == name)
                {
                    XmlNode value = element.SelectSingleNode("VALUE");
                    return value == null ? null : value.InnerText;
                }
            }
            return null;
        }

        /// <summary>A VM's EnabledState as its power status.</summary>
        public static PowerStatus ConvertPowerStatus(ushort enabledState)
        {
            switch (enabledState)
            {
                case 2: // Enabled
                    return PowerStatus.On;
                case 3: // Disabled
                    return PowerStatus.Off;
                case 6: // Enabled but Offline (V2: saved)
                case 9: // Quiesce (V2: paused)
                case 32768: // Paused
                case 32769: // Suspended (saved)
                    return PowerStatus.Suspend;
                case 10: // Starting
                case 32770:
                case 32776: // Resuming
                    return PowerStatus.Starting;
                case 4: // Shutting down
                case 32773: // Saving
                case 32774: // Stopping
                case 32777: // Pausing
                    return PowerStatus.Stopping;
                default:
                    return PowerStatus.Unknown;
            }
        }

        /// <summary>A MAC address of 12 hex digits as "AA:BB:CC:DD:EE:FF" (with the separator given).</summary>
        public static string ToMacAddress(string mac, string separator)
        {
            if (string.IsNullOrEmpty(mac) || mac.Length != 12)
            {
                return mac;
            }
            List<string> parts = new List<string>();
            for (int i = 0; i < 12; i += 2)
            {
                parts.Add(mac.Substring(i, 2).ToUpperInvariant());
            }
            return string.Join(separator, parts.ToArray());
        }

        public static ulong HexNumberToUInt64(string hex)
        {
            return Convert.ToUInt64(hex, 16);
        }

        /// <summary>
        /// The UUID the guest's firmware reports for a BIOS GUID: the first three fields have
        /// their bytes in the other order.
        /// </summary>
        public static string GUIDOrderChange(string biosGuid)
        {
            string[] fields = biosGuid.Trim('{', '}').Split('-');
            for (int i = 0; i < 3; i++)
            {
                char[] swapped = new char[fields[i].Length];
                for (int j = 0; j < fields[i].Length; j += 2)
                {
                    swapped[fields[i].Length - 2 - j] = fields[i][j];
                    swapped[fields[i].Length - 1 - j] = fields[i][j + 1];
                }
                fields[i] = new string(swapped);
            }
            return string.Join("-", fields);
        }

        /// <summary>The guest's addresses as its KVP items list them (";" between).</summary>
        public static IPAddress[] AnalyzeIP(string ipv4, string ipv6)
        {
            List<IPAddress> addresses = new List<IPAddress>();
            foreach (string list in new[] { ipv4, ipv6 })
            {
                foreach (string item in (list ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    IPAddress address;
                    if (IPAddress.TryParse(item.Trim(), out address))
                    {
                        addresses.Add(address);
                    }
                }
            }
            return addresses.ToArray();
        }
    }
}
