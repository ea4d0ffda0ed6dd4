using System.Management;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>A failover cluster of Hyper-V hosts, reached through root\MSCluster.</summary>
    internal partial class HyperVCluster
    {
        public Manager Manager { get; set; }

        public static string GetUserID(Manager manager)
        {
            return HyperVScope.GetUserID(manager);
        }

        /// <summary>The cluster's core group.</summary>
        public static ManagementObject GetClusterGroup(ManagementScope scope)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope,
                new SelectQuery("MSCluster_ResourceGroup", "IsCoreGroup = TRUE")))
            {
                foreach (ManagementObject group in searcher.Get())
                {
                    return group;
                }
            }
            return null;
        }

        /// <summary>Runs a cluster control code on the group and returns its output buffer.</summary>
        public static byte[] ExecuteGroupResourceControl(ManagementObject group, uint controlCode, byte[] input)
        {
            ManagementBaseObject parameters = group.GetMethodParameters("ExecuteGroupControl");
            parameters["ControlCode"] = controlCode;
            parameters["InputBuffer"] = input ?? new byte[0];
            ManagementBaseObject result = group.InvokeMethod("ExecuteGroupControl", parameters, null);
            return (byte[])result["OutputBuffer"];
        }

        /// <summary>Drops what was read from the cluster, so the next call reconnects.</summary>
        public void Clear()
        {
            scope = null;
        }
    }
}
