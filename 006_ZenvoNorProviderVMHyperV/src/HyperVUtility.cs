using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>Helpers of the per-VM model: shares, traffic shaping, and the guest's service list as wmic writes it.</summary>
    internal static class HyperVUtility
    {
        /// <summary>Whether the volume is an SMB share (\\server\share).</summary>
        public static bool IsSMB(string name)
        {
            return name != null && name.StartsWith(HyperVWMIBase.DOUBLE_BACK_SLASH);
        }

        /// <summary>The NIC's outbound traffic shaping, or null.</summary>
        public static TrafficShapingPolicy GetOutTrafficShapingPolicy(NetworkProfile net)
        {
            return net.TrafficShapingPolicies == null ? null
                : net.TrafficShapingPolicies.FirstOrDefault(p => p.Type == TrafficShapingType.Outbound);
        }

        /// <summary>Whether another process still holds the file open (wmic still writing it).</summary>
        public static bool IsFileInUse(string path)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>What wmic wrote to its error output fails the call.</summary>
        public static void AnalyzeStdErr(string[] lines)
        {
            string error = string.Join(" ", lines.Where(l => !string.IsNullOrWhiteSpace(l)).Select(l => l.Trim()).ToArray());
            if (error.Length > 0)
            {
                throw new OperationException(error);
            }
        }

        /// <summary>
        /// The guest's services from wmic's list output (Name=value lines, cols a service): all of
        /// them into the VM's list, and the one asked for (null when none is asked).
        /// </summary>
        public static VMService AnalyzeServiceStdOutput(string[] lines, int cols, HyperVVM vm, OsServiceSetting service)
        {
            List<VMService> services = new List<VMService>();
            VMService current = null;
            foreach (string line in lines)
            {
                int equal = line.IndexOf('=');
                if (equal < 0)
                {
                    continue;
                }
                string key = line.Substring(0, equal).Trim();
                string value = line.Substring(equal + 1).Trim();
                if (current == null || (key.Equals("DisplayName", StringComparison.OrdinalIgnoreCase) && current.DisplayName != null)
                    || (cols == 2 && key.Equals("Name", StringComparison.OrdinalIgnoreCase) && current.Name != null))
                {
                    current = new VMService();
                    services.Add(current);
                }
                switch (key.ToLowerInvariant())
                {
                    case "name": current.Name = value; break;
                    case "displayname": current.DisplayName = value; break;
                    case "startmode": current.StartMode = value; break;
                    case "state": current.State = value; break;
                    case "delayedautostart":
                        if (value.Equals("TRUE", StringComparison.OrdinalIgnoreCase) && "Auto".Equals(current.StartMode, StringComparison.OrdinalIgnoreCase))
                        {
                            current.StartMode = ServiceStartupType.AutoDelayed.ToString();
                        }
                        break;
                }
            }
            if (service == null)
            {
                vm.ServicesList.Clear();
                vm.ServicesList.AddRange(services);
                return null;
            }
            return services.FirstOrDefault(s => string.Equals(s.Name, service.Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The accounts of a custom profile as a guest's setup names them.</summary>
    internal static class CustomizationIdentity
    {
        internal static class GuiUnattended
        {
            /// <summary>The built-in administrator.</summary>
            internal static bool IsBuiltinAdministrator(AccountProfile account)
            {
                return account != null && account.Builtin && account.RoleType == AccountRoleType.Administrator;
            }
        }
    }

    /// <summary>
    /// Gives VMs static MAC addresses from Hyper-V's range (00-15-5D-00-00-00 to 00-15-5D-FF-FF-FF):
    /// the lowest one no machine of the CMDB has and not given out before.
    /// </summary>
    internal class AssignMacAddress
    {
        private const ulong First = 0x00155D000000;
        private const ulong Last = 0x00155DFFFFFF;
        private static readonly AssignMacAddress instance = new AssignMacAddress();
        private ulong next = First;

        public static AssignMacAddress GetInstance()
        {
            return instance;
        }

        public ulong Allocate()
        {
            lock (this)
            {
                for (; next <= Last; next++)
                {
                    if (DaoUtility.GetMachinesByMacAddress(Converter.ToMacAddress(next.ToString("X12"), ":")).Count == 0)
                    {
                        return next++;
                    }
                }
            }
            throw new OperationException(string.Format(Resources.MSG_PARAMETER_INVALID, "MAC address range"));
        }
    }
}
