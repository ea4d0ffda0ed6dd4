// Stand-in for the WMI service of the machines the Hyper-V provider (006) reaches: no Windows host
// here. It holds the WMI namespaces of those machines ("\\host\root\ns"), each with the account that
// may connect and its objects (class name and properties), and the methods of their classes; a test
// or the host's example sets it. ManagementScope, ManagementObjectSearcher and ManagementObject act
// on it.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.Management
{
    public static class ManagementInventory
    {
        private static readonly Dictionary<string, WmiNamespace> namespaces =
            new Dictionary<string, WmiNamespace>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Puts up (or replaces) a namespace that the account may connect to.</summary>
        public static WmiNamespace Add(string path, string userName, string password)
        {
            WmiNamespace ns = new WmiNamespace { Path = path, UserName = userName, Password = password };
            lock (namespaces) namespaces[path] = ns;
            return ns;
        }

        public static void Remove(string path)
        {
            lock (namespaces) namespaces.Remove(path);
        }

        internal static WmiNamespace Find(string path)
        {
            WmiNamespace ns;
            lock (namespaces) return namespaces.TryGetValue(path, out ns) ? ns : null;
        }

        internal static bool HostExists(string host)
        {
            lock (namespaces)
            {
                foreach (string path in namespaces.Keys)
                {
                    if (path.StartsWith(@"\\" + host + @"\", StringComparison.OrdinalIgnoreCase)) return true;
                }
            }
            return false;
        }

        /// <summary>Runs a method of an object's class: what the inventory's classes do.</summary>
        internal static ManagementBaseObject Invoke(ManagementObject target, string method, ManagementBaseObject input)
        {
            ManagementBaseObject output = HyperVHost.Invoke(target, method, input);
            if (output != null) return output;
            output = new ManagementBaseObject("__PARAMETERS");
            if (target.ClassName == "MSCluster_ResourceGroup" && method == "ExecuteGroupControl")
            {
                // CLUSCTL_GROUP_GET_ID: the group's Id, a null-terminated UTF-16 string.
                if (Convert.ToUInt32(input["ControlCode"]) != 0x03000039)
                {
                    throw new ManagementException(ManagementStatus.NotSupported);
                }
                output["OutputBuffer"] = Encoding.Unicode.GetBytes(target["Id"] + "\0");
                output["ReturnValue"] = 0u;
                return output;
            }
            throw new ManagementException(ManagementStatus.InvalidMethod);
        }
    }

    /// <summary>One WMI namespace of a machine: who may connect and its objects.</summary>
    public class WmiNamespace
    {
        private int lastId;

        public string Path { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>The machine is down: it does not answer.</summary>
        public bool Down { get; set; }

        public List<ManagementObject> Objects { get; } = new List<ManagementObject>();

        /// <summary>Adds an object; its path names it by its first key property (InstanceID, Name, DeviceID, Id).</summary>
        public ManagementObject Add(string className, IDictionary<string, object> properties)
        {
            ManagementObject item = new ManagementObject(className) { Namespace = this };
            foreach (KeyValuePair<string, object> property in properties) item[property.Key] = property.Value;
            string key = new[] { "InstanceID", "Name", "DeviceID", "Id" }.FirstOrDefault(k => item.Has(k) && item[k] != null);
            lock (Objects)
            {
                item.Key = key == null ? "__ID=" + (++lastId) : key + "=\"" + Convert.ToString(item[key]).Replace("\\", "\\\\") + "\"";
                Objects.Add(item);
            }
            return item;
        }

        internal ManagementObject Find(string relativePath)
        {
            lock (Objects)
            {
                return Objects.FirstOrDefault(o => string.Equals(o.ClassName + "." + o.Key, relativePath, StringComparison.OrdinalIgnoreCase));
            }
        }

        internal void Remove(ManagementObject item)
        {
            lock (Objects) Objects.Remove(item);
        }
    }
}
