/*
 * Carries out V2-namespace Hyper-V operations on top of HyperVWMIBase and the query and invoke
 * helpers of HyperVWMI. Lookups turn a VM's Guid into upper-case ID text, find its
 * Msvm_ComputerSystem or realized Msvm_VirtualSystemSettingData, and then find its resources and
 * port features by InstanceID prefix. Changes go through two services: the virtual system
 * management service for settings, resources and features, and the snapshot service for snapshots.
 * Each call fetches its service instance afresh, passes embedded instances as CIM DTD 2.0 text,
 * and hands back the return code and any HyperVJob for the caller to wait on. Path outputs such as
 * ResultingResourceSettings feed later calls, for example a port allocation path into
 * AddFeatureSettings.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// The Hyper-V WMI calls of the V2 provider (root\virtualization\v2, WS2012 and later): a VM's
    /// settings and resources, the management service's Modify/Add/Remove*Settings, snapshots
    /// through the snapshot service, port features and the guest's network adapters.
    /// </summary>
    internal class HyperVWMIV2 : HyperVWMIBase
    {
        /// <summary>The feature IDs of Msvm_EthernetSwitchPort*SettingData's default settings.</summary>
        internal const string FEATURE_ID_SECURITY = "776E0BA7-94A1-41C8-8F28-951F524251B5";
        internal const string FEATURE_ID_BANDWIDTH = "24AC3F2D-D3BC-4FA0-8AD6-0D1A7F9E9D9C";
        internal const string FEATURE_ID_OFFLOAD = "C885BFD1-ABB7-418F-8163-9F379C9F7166";

        /// <summary>
        /// The keys are the feature classes searched, case-insensitively, both for a port's current
        /// features and for default settings. The values tell callers which kind each class holds.
        /// </summary>
        private static readonly Dictionary<string, PortFeatureType> FeatureClasses = new Dictionary<string, PortFeatureType>(StringComparer.OrdinalIgnoreCase)
        {
            { "Msvm_EthernetSwitchPortSecuritySettingData", PortFeatureType.Security },
            { CLASS_MSVM_BANDWIDTH_SETTING_DATA, PortFeatureType.Bandwidth },
            { "Msvm_EthernetSwitchPortOffloadSettingData", PortFeatureType.Offload },
        };

        /// <summary>
        /// Guid.ToString() gives lowercase hyphenated text with no braces; every Name, InstanceID
        /// and VirtualSystemIdentifier built in this class uses this upper-cased form.
        /// </summary>
        private static string Id(Guid name)
        {
            return name.ToString().ToUpper();
        }

        internal static ManagementObject GetVirtualSystemSettingData(Guid name, ManagementScope scopeV2)
        {
            // Matches the realized settings exactly, with InstanceID = 'Microsoft:<ID>'; snapshot
            // settings carry other InstanceIDs, so they are not picked up.
            return HyperVWMI.GetSelectedInstance(scopeV2, CLASS_SETTING_DATA, Condition(PROPERTY_INSTANCEID, string.Format(MICROSOFT_INSTANCE_ID_FORMAT, Id(name))));
        }

        internal static ManagementObject GetComputerSystem(HyperVScope scope, Guid name, string elementName)
        {
            ManagementObject cs = HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_COMPUTER_SYSTEM, Condition(PROPERTY_NAME, Id(name)));
            if (cs == null)
            {
                // A missing VM is an InvalidVMException naming the host; with no element name
                // given, the message shows the Guid instead.
                throw new InvalidVMException(string.Format(Resources.MSG_NOT_FOUND_VM, elementName ?? name.ToString(), scope.Hostname));
            }
            return cs;
        }

        internal static ManagementObject GetSettingDataBase(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject cs = new ManagementObject(scope.ScopeV2, cspath, null))
            {
                // The computer system's Name is parsed as a Guid, so a Name that is not a Guid
                // throws here. The computer system is disposed, and only the setting data object
                // goes back to the caller.
                return GetVirtualSystemSettingData(new Guid(GetString(cs, PROPERTY_NAME)), scope.ScopeV2);
            }
        }

        private static string Under(string sdid)
        {
            // Builds a prefix match for children of a setting data: sdid "Microsoft:X" gives
            // InstanceID LIKE 'Microsoft:X\\%', whose doubled backslash stands for the one
            // backslash that separates parent and child IDs.
            return "InstanceID LIKE '" + sdid.Replace("\\", "\\\\") + "\\\\%'";
        }

        internal static ManagementObjectCollection GetSpecifiedResourcesByClass(HyperVScope scope, ManagementPath sdpath, string className)
        {
            using (ManagementObject sd = new ManagementObject(scope.ScopeV2, sdpath, null))
            {
                // The setting data is opened only to read its InstanceID, then disposed; the
                // returned collection is the caller's to dispose.
                return HyperVWMI.GetSelectedInstances(scope.ScopeV2, className, Under(GetString(sd, PROPERTY_INSTANCEID)));
            }
        }

        internal static ManagementObjectCollection GetSpecifiedResourcesByClassNameAndCondition(HyperVScope scope, string sdid, string condition, string className)
        {
            // An empty or null condition leaves only the prefix test; otherwise it is ANDed on, so
            // it must be valid WQL in its own right.
            return HyperVWMI.GetSelectedInstances(scope.ScopeV2, className, string.IsNullOrEmpty(condition) ? Under(sdid) : Under(sdid) + " AND " + condition);
        }

        internal static ManagementObjectCollection GetSpecifiedStorageResourcesByCondition(HyperVScope scope, string sdid, string condition)
        {
            return GetSpecifiedResourcesByClassNameAndCondition(scope, sdid, condition, CLASS_MSVM_STORAGE_ALLOCATION_SETTING_DATA);
        }

        #region management service

        private static uint Service(HyperVScope scope, string method, IDictionary<string, object> input, out ManagementBaseObject output, out HyperVJob job)
        {
            // The service is looked up on every call and disposed after invoking. The return code,
            // output parameters and job come from HyperVWMI.Invoke unchanged.
            using (ManagementObject service = HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_MANAGEMENT_SERVICE, null))
            {
                return HyperVWMI.Invoke(scope.ScopeV2, service, method, input, out output, out job);
            }
        }

        private static uint SnapshotService(HyperVScope scope, string method, IDictionary<string, object> input, out ManagementBaseObject output, out HyperVJob job)
        {
            using (ManagementObject service = HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_SNAPSHOT_SERVICE, null))
            {
                return HyperVWMI.Invoke(scope.ScopeV2, service, method, input, out output, out job);
            }
        }

        internal static uint ModifySystemSettings(HyperVScope scope, ManagementObject settings, out HyperVJob job)
        {
            ManagementBaseObject output;
            // Msvm methods take embedded instances as text, so the locally edited settings object
            // is serialized, and only that text reaches the host.
            return Service(scope, "ModifySystemSettings", new Dictionary<string, object> { { "SystemSettings", settings.GetText(TextFormat.CimDtd20) } }, out output, out job);
        }

        internal static uint ModifyResourceSettings(HyperVScope scope, string[] resources, out HyperVJob job)
        {
            ManagementPath first;
            // For callers that don't need the resulting path, which is discarded here.
            return ModifyResourceSettings(scope, resources, out first, out job);
        }

        /// <summary>Modifies the resources; the path of the first one as the host stores it.</summary>
        internal static uint ModifyResourceSettings(HyperVScope scope, string[] resources, out ManagementPath resultPath, out HyperVJob job)
        {
            ManagementBaseObject output;
            uint result = Service(scope, "ModifyResourceSettings", new Dictionary<string, object> { { "ResourceSettings", resources } }, out output, out job);
            // The service reports the stored resources as path strings, which are converted to
            // ManagementPath objects.
            ManagementPath[] paths = HyperVWMI.Paths(GetValue<string[]>(output, "ResultingResourceSettings"));
            // Only the first resulting path is returned, and null when none came back.
            resultPath = paths.Length > 0 ? paths[0] : null;
            return result;
        }

        internal static uint AddResourceSettings(HyperVScope scope, ManagementPath cspath, string[] resources, out ManagementPath[] added, out HyperVJob job)
        {
            ManagementBaseObject output;
            // AffectedConfiguration must be the VM's realized settings, resolved here from the
            // computer system path.
            using (ManagementObject settings = GetSettingDataBase(scope, cspath))
            {
                uint result = Service(scope, "AddResourceSettings", new Dictionary<string, object>
                    { { "AffectedConfiguration", settings.Path.Path }, { "ResourceSettings", resources } }, out output, out job);
                added = HyperVWMI.Paths(GetValue<string[]>(output, "ResultingResourceSettings"));
                return result;
            }
        }

        internal static uint RemoveResourceSettings(HyperVScope scope, ManagementPath[] resources, out HyperVJob job)
        {
            ManagementBaseObject output;
            return Service(scope, "RemoveResourceSettings", new Dictionary<string, object> { { "ResourceSettings", HyperVWMI.Strings(resources) } }, out output, out job);
        }

        /// <summary>Connects the NIC to the switch: a port allocation whose parent is the NIC and host resource the switch.</summary>
        internal static uint AddEthernetPortAllocationSettingData(HyperVScope scope, ManagementPath cspath, string portName, ManagementPath nicPath,
            ManagementPath switchPath, out ManagementPath portPath, out HyperVJob job)
        {
            // Starts from the host's default port allocation, fetched by a fixed Definition
            // InstanceID, and fills it in as the new port. The edits touch only this local copy;
            // the host sees them only through the text passed to AddResourceSettings.
            using (ManagementObject port = HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_MSVM_ETHERNET_PORT_ALLOCATION_SETTING_DATA,
                Condition(PROPERTY_INSTANCEID, "Microsoft:Definition\\72027EF5-C1C7-4F9E-A6EF-D2ED2B7CD0A0\\Default")))
            {
                port[PROPERTY_PARENT] = nicPath.Path;
                // HostResource is an array property, so the switch path is wrapped in a
                // one-element array.
                port[PROPERTY_HOSTRESOURCE] = new[] { switchPath.Path };
                // Without a port name, the default's ElementName is kept.
                if (!string.IsNullOrEmpty(portName))
                {
                    port[PROPERTY_ELEMENT_NAME] = portName;
                }
                ManagementPath[] added;
                uint result = AddResourceSettings(scope, cspath, new[] { port.GetText(TextFormat.CimDtd20) }, out added, out job);
                // The new port's path, or null when the service returned none; callers can pass it
                // to AddFeatureSettings.
                portPath = added.Length > 0 ? added[0] : null;
                return result;
            }
        }

        #endregion

        #region port features

        private static ManagementObject Port(HyperVScope scope, ManagementObject nic)
        {
            // The port is found by its Parent equal to the NIC's path text, so the match depends
            // on that text being identical to what the host stored.
            return HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_MSVM_ETHERNET_PORT_ALLOCATION_SETTING_DATA,
                Condition(PROPERTY_PARENT, nic.Path.Path));
        }

        /// <summary>The NIC's port features by kind, and its port allocation's path.</summary>
        internal static Dictionary<PortFeatureType, ManagementObject> GetFeatureSettingByNIC(HyperVScope scope, ManagementObject nic, out ManagementPath portPath)
        {
            Dictionary<PortFeatureType, ManagementObject> features = new Dictionary<PortFeatureType, ManagementObject>();
            portPath = null;
            using (ManagementObject port = Port(scope, nic))
            {
                // A NIC not connected to a port yields an empty map and a null portPath.
                if (port == null)
                {
                    return features;
                }
                portPath = port.Path;
                string instance = GetString(port, PROPERTY_INSTANCEID);
                foreach (KeyValuePair<string, PortFeatureType> feature in FeatureClasses)
                {
                    // Features hang under the port's InstanceID, so each class is searched with
                    // the same prefix; at most one instance per class is kept. A kind with no
                    // instance is simply absent from the map. The kept objects are left open for
                    // the caller to dispose.
                    ManagementObject setting = HyperVWMI.GetSelectedInstance(scope.ScopeV2, feature.Key, Under(instance));
                    if (setting != null)
                    {
                        features[feature.Value] = setting;
                    }
                }
            }
            return features;
        }

        internal static ManagementObject GetBandwidthSettingByNIC(HyperVScope scope, ManagementObject nic)
        {
            ManagementPath portPath;
            ManagementObject bandwidth;
            // Reuses the full feature lookup and returns only the bandwidth entry, or null when
            // the port has none or the NIC has no port.
            return GetFeatureSettingByNIC(scope, nic, out portPath).TryGetValue(PortFeatureType.Bandwidth, out bandwidth) ? bandwidth : null;
        }

        /// <summary>The default setting of a port feature (the InstanceID ends with its feature ID).</summary>
        internal static ManagementObject GetDefaultFeatureSetting(HyperVScope scope, string featureId)
        {
            foreach (string className in FeatureClasses.Keys)
            {
                // The feature ID may appear anywhere in the InstanceID. Classes are tried one by
                // one, and the first class with a match wins.
                ManagementObject setting = HyperVWMI.GetSelectedInstance(scope.ScopeV2, className, "InstanceID LIKE '%" + featureId + "%'");
                if (setting != null)
                {
                    return setting;
                }
            }
            // No class holding the ID is an OperationException rather than a null.
            throw new OperationException(string.Format(Resources.MSG_VM_RESOURCE_ERROR, "DefaultFeatureSetting", featureId));
        }

        internal static uint AddFeatureSettings(HyperVScope scope, ManagementPath portPath, string[] settings, out HyperVJob job)
        {
            ManagementBaseObject output;
            // AffectedConfiguration is the port allocation path, as returned by
            // GetFeatureSettingByNIC or AddEthernetPortAllocationSettingData.
            return Service(scope, "AddFeatureSettings", new Dictionary<string, object> { { "AffectedConfiguration", portPath.Path }, { "FeatureSettings", settings } }, out output, out job);
        }

        internal static uint ModifyFeatureSettings(HyperVScope scope, string[] settings, out HyperVJob job)
        {
            ManagementBaseObject output;
            // Each setting is embedded instance text whose InstanceID names the existing feature
            // to change.
            return Service(scope, "ModifyFeatureSettings", new Dictionary<string, object> { { "FeatureSettings", settings } }, out output, out job);
        }

        internal static uint RemoveFeatureSettings(HyperVScope scope, ManagementPath[] settings, out HyperVJob job)
        {
            ManagementBaseObject output;
            // Features are removed by path, converted to strings for the call.
            return Service(scope, "RemoveFeatureSettings", new Dictionary<string, object> { { "FeatureSettings", HyperVWMI.Strings(settings) } }, out output, out job);
        }

        #endregion

        #region snapshots

        private static string SnapshotCondition(Guid name)
        {
            // Gives VirtualSystemIdentifier = '<ID>' AND VirtualSystemType =
            // 'Microsoft:Hyper-V:Snapshot:Realized'. This selects every snapshot of one VM and
            // excludes its realized settings.
            return Condition(PROPERTY_VIRTUAL_SYSTEM_IDENTIFIER, Id(name)) + " AND " + Condition(PROPERTY_VIRTUAL_SYSTEM_TYPE, VIRTUAL_SYSTEM_TYPE_SNAPSHOT);
        }

        internal static ManagementObjectCollection GetSnapshots(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject cs = new ManagementObject(scope.ScopeV2, cspath, null))
            {
                // As in GetSettingDataBase, the computer system's Name must parse as a Guid.
                return HyperVWMI.GetSelectedInstances(scope.ScopeV2, CLASS_SETTING_DATA, SnapshotCondition(new Guid(GetString(cs, PROPERTY_NAME))));
            }
        }

        internal static ManagementObject GetSnapshotByName(HyperVScope scope, HyperVVM vm, string snapshotName)
        {
            // Narrows the VM's snapshots to one ElementName. Names are not forced to be unique, so
            // only the single instance HyperVWMI selects is returned.
            return HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_SETTING_DATA, SnapshotCondition(vm.Name) + " AND " + Condition(PROPERTY_ELEMENT_NAME, snapshotName));
        }

        internal static ManagementObjectCollection GetAllRootSnapshot(HyperVScope scope, Guid name)
        {
            // A root snapshot has an empty Parent, matched with Parent = ''.
            return HyperVWMI.GetSelectedInstances(scope.ScopeV2, CLASS_SETTING_DATA, SnapshotCondition(name) + " AND " + Condition(PROPERTY_PARENT, ""));
        }

        internal static ManagementObject GetCurrentSnapshot(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject current = GetSettingDataBase(scope, cspath))
            {
                // The realized settings' Parent is the path of the snapshot the VM currently
                // derives from; when it is empty or null, the VM has no current snapshot.
                string parent = GetString(current, PROPERTY_PARENT);
                // Builds a new object on the stored path; the caller owns and disposes it.
                return string.IsNullOrEmpty(parent) ? null : new ManagementObject(scope.ScopeV2, new ManagementPath(parent), null);
            }
        }

        internal static uint CreateSnapshot(HyperVScope scope, Guid name, out ManagementPath snapshotPath, out HyperVJob job)
        {
            ManagementBaseObject output;
            // A missing VM throws InvalidVMException before the snapshot service is called.
            using (ManagementObject cs = GetComputerSystem(scope, name, null))
            {
                uint result = SnapshotService(scope, "CreateSnapshot", new Dictionary<string, object>
                    { { "AffectedSystem", cs.Path.Path }, { "SnapshotType", (ushort)2 } }, out output, out job);
                string created = GetString(output, "ResultingSnapshot");
                // The snapshot path, or null when the output carried none.
                snapshotPath = string.IsNullOrEmpty(created) ? null : new ManagementPath(created);
                return result;
            }
        }

        internal static uint DestroySnapshot(HyperVScope scope, ManagementObject snapshot, out HyperVJob job)
        {
            ManagementBaseObject output;
            // The parameter names differ per method (AffectedSnapshot, SnapshotSettingData,
            // Snapshot) and must match the snapshot service exactly.
            return SnapshotService(scope, "DestroySnapshot", new Dictionary<string, object> { { "AffectedSnapshot", snapshot.Path.Path } }, out output, out job);
        }

        internal static uint DestroySnapshotTree(HyperVScope scope, ManagementObject snapshot, out HyperVJob job)
        {
            ManagementBaseObject output;
            return SnapshotService(scope, "DestroySnapshotTree", new Dictionary<string, object> { { "SnapshotSettingData", snapshot.Path.Path } }, out output, out job);
        }

        internal static uint ApplySnapshot(HyperVScope scope, ManagementObject snapshot, out HyperVJob job)
        {
            ManagementBaseObject output;
            return SnapshotService(scope, "ApplySnapshot", new Dictionary<string, object> { { "Snapshot", snapshot.Path.Path } }, out output, out job);
        }

        #endregion

        #region disks and guest

        /// <summary>A virtual hard disk's settings as the image management service describes them (embedded instance text).</summary>
        internal static string GetVirtualHardDiskSettingData(HyperVScope scope, string path)
        {
            using (ManagementObject service = HyperVWMI.GetSelectedInstance(scope.ScopeV2, "Msvm_ImageManagementService", null))
            {
                ManagementBaseObject output;
                HyperVJob job;
                // The return code is not checked; a started job is waited on for up to 60000 ms,
                // which is one minute, before SettingData is read from the output.
                HyperVWMI.Invoke(scope.ScopeV2, service, "GetVirtualHardDiskSettingData", new Dictionary<string, object> { { "Path", path } }, out output, out job);
                if (job != null)
                {
                    job.WaitForCompleted(60000);
                }
                return GetString(output, "SettingData");
            }
        }

        /// <summary>The guest's view of a NIC (Msvm_GuestNetworkAdapterConfiguration "Microsoft:GuestNetwork\&lt;NIC's InstanceID&gt;").</summary>
        internal static ManagementObject GetSpecifiedGuestNetworkAdapter(HyperVScope scope, string nicInstanceId)
        {
            // Removes every "Microsoft:" occurrence and then re-adds one head. "Microsoft:ABC\DEF"
            // becomes "Microsoft:GuestNetwork\ABC\DEF", and Condition escapes its backslashes.
            string id = nicInstanceId.Replace(MICROSOFT_INSTANCE_ID_HEAD, "");
            return HyperVWMI.GetSelectedInstance(scope.ScopeV2, CLASS_MSVM_GUEST_NETWORK_ADAPTER_CONFIGURATION,
                Condition(PROPERTY_INSTANCEID, MICROSOFT_INSTANCE_ID_HEAD + "GuestNetwork\\" + id));
        }

        internal static ManagementObjectCollection GetSpecifiedGuestNetworkAdapterByCondition(HyperVScope scope, Guid name, string condition)
        {
            // In the C# text, the four backslashes become two in WQL, which stand for one literal
            // backslash. This matches every guest adapter whose ID starts with the VM's upper-case
            // ID.
            string under = "InstanceID LIKE 'Microsoft:GuestNetwork\\\\" + Id(name) + "%'";
            return HyperVWMI.GetSelectedInstances(scope.ScopeV2, CLASS_MSVM_GUEST_NETWORK_ADAPTER_CONFIGURATION,
                string.IsNullOrEmpty(condition) ? under : under + " AND " + condition);
        }

        #endregion
    }
}
