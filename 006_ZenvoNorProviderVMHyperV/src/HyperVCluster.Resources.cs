/*
 * Reaches a Hyper-V failover cluster through the cluster WMI namespace on the manager's host,
 * opening that connection on first use and keeping it for the object's life. VMs are found as
 * cluster resources of type Virtual Machine and matched to a VM by the VmID in their private
 * properties. IsClusteredVM and UpdateClusterConfig rely on that lookup, and callers of
 * TakeOffline get their resource from it. The same connection also answers node counts, the
 * shared-volume root and the shared volumes with their sizes.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// A cluster's VMs as its resources (MSCluster_Resource of type "Virtual Machine", their VmID
    /// among the private properties), its nodes and its shared volumes.
    /// </summary>
    internal partial class HyperVCluster
    {
        private const string RESOURCE_TYPE_VIRTUAL_MACHINE = "Virtual Machine";

        /// <summary>
        /// Cached cluster connection, null until Scope first opens it; nothing here resets it.
        /// </summary>
        private ManagementScope scope;

        private ManagementScope Scope
        {
            get
            {
                // Connects only once and later reads reuse the opened scope. The field is set only
                // after Connect succeeds, so a failed connect is retried on the next read.
                if (scope == null)
                {
                    string userName, domain, password;
                    new HyperVScope(Manager).GetManagerInfo(out userName, out domain, out password);
                    ManagementScope opened = new ManagementScope(@"\\" + Manager.HostName + @"\" + HyperVWMIBase.NAMESPACE_CLUSTER,
                        new ConnectionOptions { Username = GetUserID(Manager), Password = password, Authentication = AuthenticationLevel.PacketPrivacy });
                    opened.Connect();
                    scope = opened;
                }
                return scope;
            }
        }

        /// <summary>The folder the cluster mounts its shared volumes under (MSCluster_Cluster.SharedVolumesRoot), or null.</summary>
        public string CSVPath
        {
            get
            {
                using (ManagementObject cluster = HyperVWMI.GetSelectedInstance(Scope, "MSCluster_Cluster", null))
                {
                    return HyperVWMIBase.GetString(cluster, "SharedVolumesRoot");
                }
            }
        }

        /// <summary>The VM's cluster resource (resource named by the caller, else the one whose VmID is the VM's), or null.</summary>
        public ManagementObject GetVMResourceSelected(HyperVVM vm, string resourceName)
        {
            // The search is always restricted to VM resources; when a resource name is given, a
            // name match is ANDed onto the condition.
            string condition = HyperVWMIBase.Condition("Type", RESOURCE_TYPE_VIRTUAL_MACHINE);
            if (!string.IsNullOrEmpty(resourceName))
            {
                condition += " AND " + HyperVWMIBase.Condition(HyperVWMIBase.PROPERTY_NAME, resourceName);
            }
            using (ManagementObjectCollection moc = HyperVWMI.GetSelectedInstances(Scope, "MSCluster_Resource", condition))
            {
                foreach (ManagementObject resource in moc)
                {
                    ManagementBaseObject properties = HyperVWMIBase.GetValue<ManagementBaseObject>(resource, "PrivateProperties");
                    // With a resource name, the first resource returned is taken without checking
                    // VmID. Otherwise VmID must equal the VM's Name, compared ignoring case.
                    if (!string.IsNullOrEmpty(resourceName) || string.Equals(HyperVWMIBase.GetString(properties, "VmID"), vm.Name.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // The caller owns the returned object and disposes it.
                        return resource;
                    }
                }
            }
            return null;
        }

        public bool IsClusteredVM(HyperVVM vm)
        {
            // The resource found is disposed at once; only whether one exists matters.
            using (ManagementObject resource = GetVMResourceSelected(vm, null))
            {
                return resource != null;
            }
        }

        /// <summary>Takes the VM's resource offline with the action (save, turn off, shut down); whether it went offline in time.</summary>
        public bool TakeOffline(HyperVVM vm, OfflineAction action, ManagementObject resource, int timeoutSeconds)
        {
            ManagementBaseObject properties = HyperVWMIBase.GetValue<ManagementBaseObject>(resource, "PrivateProperties");
            // The offline action is written back with Put before TakeOffline is invoked, so the
            // cluster uses it for this call. Without private properties, the cluster's current
            // action stays.
            if (properties != null)
            {
                properties["OfflineAction"] = (uint)action;
                resource["PrivateProperties"] = properties;
                resource.Put();
            }
            ManagementBaseObject output;
            HyperVJob job;
            // Negative timeouts are clamped before the uint cast: -5 becomes 0.
            uint result = HyperVWMI.Invoke(Scope, resource, "TakeOffline", new Dictionary<string, object> { { "TimeOut", (uint)Math.Max(0, timeoutSeconds) } }, out output, out job);
            HyperVWMIBase.Debug.Log("TakeOffline({0}) {1}: {2}", action, vm.ElementName, result);
            // Only result 0 counts as success; the returned job is not waited on here.
            return result == 0;
        }

        /// <summary>Has the cluster read the VM's configuration again.</summary>
        public void UpdateClusterConfig(HyperVVM vm, bool refresh)
        {
            using (ManagementObject resource = GetVMResourceSelected(vm, null))
            {
                // A VM that is not clustered is left alone, without error.
                if (resource != null)
                {
                    ManagementBaseObject output;
                    HyperVJob job;
                    HyperVWMI.Invoke(Scope, resource, "UpdateVirtualMachine", null, out output, out job);
                }
            }
        }

        /// <summary>How many of the cluster's nodes are up (MSCluster_Node.State 0).</summary>
        public int GetUpNodeCount()
        {
            using (ManagementObjectCollection nodes = HyperVWMI.GetSelectedInstances(Scope, "MSCluster_Node", "State = 0"))
            {
                return nodes.Count;
            }
        }

        /// <summary>The cluster's shared volumes with their space.</summary>
        public List<VolumeInfo> GetCSVInfoList()
        {
            List<VolumeInfo> volumes = new List<VolumeInfo>();
            using (ManagementObjectCollection moc = HyperVWMI.GetSelectedInstances(Scope, "MSCluster_DiskPartition", "IsClusterSharedVolume = TRUE"))
            {
                foreach (ManagementObject partition in moc)
                {
                    string path = HyperVWMIBase.GetString(partition, "Path");
                    volumes.Add(new VolumeInfo
                    {
                        Name = path,
                        RemoteHostName = @"\\" + Manager.HostName,
                        MountPoint = path,
                        TotalSizeByte = (ulong)HyperVWMIBase.GetValue<uint>(partition, "TotalSize") * 1024 * 1024,
                        FreespaceByte = (ulong)HyperVWMIBase.GetValue<uint>(partition, "FreeSpace") * 1024 * 1024,
                    });
                }
            }
            return volumes;
        }
    }
}
