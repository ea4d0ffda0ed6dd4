using System;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>Manager checks and lookups of the commands.</summary>
    internal static class ManagerUtility
    {
        /// <summary>A manager that is a virtual machine server.</summary>
        public static bool IsVmserverManager(Manager manager)
        {
            switch (manager.Type)
            {
                case ManagerType.Esx:
                case ManagerType.StandaloneEsxManager:
                case ManagerType.AloneVMServer:
                case ManagerType.HyperVHost:
                case ManagerType.XenHost:
                case ManagerType.KvmHost:
                case ManagerType.VmServer:
                case ManagerType.Vms:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The manager's host name or address is name (case-insensitive).</summary>
        public static bool IsManagerByName(Manager manager, string name)
        {
            return string.Equals(Utility.GetManagerName(manager), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(manager.HostName, name, StringComparison.OrdinalIgnoreCase)
                || (manager.IpAddress != null && manager.IpAddress.ToString() == name);
        }

        /// <summary>The machine of the virtual machine server named vmsName; Guid.Empty when there is none.</summary>
        public static Guid GetVmsIdentifier(string vmsName)
        {
            Manager manager = Context.Instance.Proxy.EnumerateManager()
                .FirstOrDefault(each => IsVmserverManager(each) && IsManagerByName(each, vmsName));
            return manager == null ? Guid.Empty : manager.InstalledMachineId;
        }

        /// <summary>A DPM server manager has the address or host name.</summary>
        public static bool IsDpmManager(string address)
        {
            return Context.Instance.Proxy.EnumerateManager()
                .Any(each => each.Type == ManagerType.DpmServer && IsManagerByName(each, address));
        }
    }
}
