/*
 * Runs WMI queries and method calls against a Hyper-V host. The query helpers build a SelectQuery
 * from a class name and a WQL condition, then return either the whole collection or, through
 * First, its first element or null. Most per-VM lookups start from the computer system's path:
 * they read its Name as a GUID and select the settings, devices or components whose SystemName or
 * InstanceID is built from that GUID in upper case. Every method call goes through Invoke, which
 * fills in the method's parameters, runs it, and returns the ReturnValue, with a HyperVJob only
 * when a job was started.
 */
using System;
using System.Collections.Generic;
using System.Management;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>
    /// The Hyper-V WMI calls on a host's VMs (the V1 provider's, and those both versions share):
    /// reads of a VM's computer system, settings and resources, its state and integration
    /// components, and the methods of the virtual system management service, each answering the
    /// method's ReturnValue with the job it started.
    /// </summary>
    internal partial class HyperVWMI : HyperVWMIBase
    {
        #region queries

        internal static ManagementObjectCollection GetSelectedInstances(ManagementScope scope, string className)
        {
            // A null condition gives a SelectQuery with no WHERE clause, so every instance of the
            // class is returned.
            return GetSelectedInstances(scope, className, null);
        }

        internal static ManagementObjectCollection GetSelectedInstances(ManagementScope scope, string className, string condition)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new SelectQuery(className, condition)))
            {
                return searcher.Get();
            }
        }

        /// <summary>The first object of the class that meets the condition, or null.</summary>
        internal static ManagementObject GetSelectedInstance(ManagementScope scope, string className, string condition)
        {
            // An empty result gives null here rather than an exception, so callers must check for
            // null themselves.
            return First(GetSelectedInstances(scope, className, condition));
        }

        internal static ManagementObjectCollection GetInstances(ManagementScope scope, ObjectQuery query)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                return searcher.Get();
            }
        }

        internal static ManagementObject GetInstance(ManagementScope scope, ObjectQuery query)
        {
            return First(GetInstances(scope, query));
        }

        internal static ManagementObject First(ManagementObjectCollection moc)
        {
            // The collection is disposed even when the loop returns early with the first element,
            // so callers never dispose it themselves.
            using (moc)
            {
                foreach (ManagementObject mo in moc)
                {
                    return mo;
                }
            }
            return null;
        }

        /// <summary>The VM's name (its GUID) in its computer system's path.</summary>
        internal static Guid GetName(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject cs = new ManagementObject(scope.Scope, cspath, null))
            {
                // The Guid constructor throws FormatException if the Name read here is not in GUID
                // form.
                return new Guid(GetString(cs, PROPERTY_NAME));
            }
        }

        /// <summary>The VM's computer system, found by its GUID; InvalidVMException when the host has none.</summary>
        internal static ManagementObject GetComputerSystem(HyperVScope scope, Guid name, string elementName)
        {
            // Guid.ToString yields lowercase hex, so the name is upper-cased before it goes into
            // the condition, as in every other GUID-based lookup in this class.
            ManagementObject cs = GetSelectedInstance(scope.Scope, CLASS_COMPUTER_SYSTEM, Condition(PROPERTY_NAME, name.ToString().ToUpper()));
            if (cs == null)
            {
                // With no elementName the message falls back to the GUID text, so GetEnabledState,
                // which passes null, still names the VM.
                throw new InvalidVMException(string.Format(Resources.MSG_NOT_FOUND_VM, elementName ?? name.ToString(), scope.Hostname));
            }
            return cs;
        }

        /// <summary>The VM's current settings (Msvm_VirtualSystemSettingData "Microsoft:&lt;GUID&gt;").</summary>
        internal static ManagementObject GetSettingData(HyperVScope scope, ManagementPath cspath)
        {
            // Costs two WMI reads: one to get the GUID from the computer system, then the select
            // on InstanceID built from that GUID.
            return GetSelectedInstance(scope.Scope, CLASS_SETTING_DATA,
                Condition(PROPERTY_INSTANCEID, string.Format(MICROSOFT_INSTANCE_ID_FORMAT, GetName(scope, cspath).ToString().ToUpper())));
        }

        /// <summary>The current settings as they are modified (ModifyVirtualSystem, ModifySystemSettings).</summary>
        internal static ManagementObject GetSettingDataBase(HyperVScope scope, ManagementPath cspath)
        {
            // This returns exactly the same object as GetSettingData.
            return GetSettingData(scope, cspath);
        }

        /// <summary>The VM's global settings (V1: Msvm_VirtualSystemGlobalSettingData).</summary>
        internal static ManagementObject GetGlobalSettingData(HyperVScope scope, ManagementPath cspath)
        {
            // Unlike GetSettingData, the match here is on SystemName, not InstanceID.
            return GetSelectedInstance(scope.Scope, CLASS_GLOBAL_SETTING_DATA, Condition(PROPERTY_SYSTEM_NAME, GetName(scope, cspath).ToString().ToUpper()));
        }

        private static string InstanceIdOf(HyperVScope scope, ManagementPath sdpath)
        {
            using (ManagementObject sd = new ManagementObject(scope.Scope, sdpath, null))
            {
                // Resources are selected under this InstanceID text, so the settings object is
                // fetched once just to read it.
                return GetString(sd, PROPERTY_INSTANCEID);
            }
        }

        private static string Under(string sdid)
        {
            // WQL string literals treat backslash as an escape, so every backslash in the id is
            // doubled, and a doubled backslash separates the id from the % wildcard. Only
            // instances whose InstanceID continues the settings' id with a backslash and more text
            // are matched, for example the id "X" gives InstanceID LIKE 'X\\%' in the query.
            return "InstanceID LIKE '" + sdid.Replace("\\", "\\\\") + "\\\\%'";
        }

        /// <summary>The resources (CIM_ResourceAllocationSettingData) of a VM's settings.</summary>
        internal static ManagementObjectCollection GetResources(HyperVScope scope, ManagementPath sdpath)
        {
            // The base class CIM_ResourceAllocationSettingData is queried, so resources of every
            // derived class come back together.
            return GetSelectedInstances(scope.Scope, "CIM_ResourceAllocationSettingData", Under(InstanceIdOf(scope, sdpath)));
        }

        internal static ManagementObjectCollection GetSpecifiedResourcesByClass(HyperVScope scope, ManagementPath sdpath, string className)
        {
            // Same prefix match as GetResources, narrowed to one resource class.
            return GetSelectedInstances(scope.Scope, className, Under(InstanceIdOf(scope, sdpath)));
        }

        internal static ManagementObjectCollection GetSpecifiedResourcesByCondition(HyperVScope scope, string sdid, string condition)
        {
            // Takes the settings' InstanceID directly, which saves the extra fetch that
            // GetResources makes through the path.
            return GetSpecifiedResourcesByClassNameAndCondition(scope, sdid, condition, "CIM_ResourceAllocationSettingData");
        }

        internal static ManagementObjectCollection GetSpecifiedResourcesByClassNameAndCondition(HyperVScope scope, string sdid, string condition, string className)
        {
            string under = Under(sdid);
            // A null or empty condition leaves only the prefix match; otherwise both must hold,
            // e.g. under + " AND ResourceType = 10".
            return GetSelectedInstances(scope.Scope, className, string.IsNullOrEmpty(condition) ? under : under + " AND " + condition);
        }

        /// <summary>Files of the host (CIM_DataFile) at the path.</summary>
        internal static ManagementObjectCollection GetFile(ManagementScope win32Scope, string path)
        {
            return GetSelectedInstances(win32Scope, CLASS_CIM_DATAFILE, Condition(PROPERTY_NAME, path));
        }

        /// <summary>A device of the VM (SystemName its GUID) of the class.</summary>
        internal static ManagementObject GetSystemDevice(HyperVScope scope, ManagementPath cspath, string className)
        {
            // Matching on the VM's GUID as SystemName selects a device or integration component of
            // that VM; if the VM has none of that class, the result is null.
            return GetSelectedInstance(scope.Scope, className, Condition(PROPERTY_SYSTEM_NAME, GetName(scope, cspath).ToString().ToUpper()));
        }

        #endregion

        #region state

        /// <summary>The VM's EnabledState as the host reports it now.</summary>
        internal static ushort GetEnabledState(HyperVScope scope, Guid name)
        {
            using (ManagementObject cs = GetComputerSystem(scope, name, null))
            {
                // Throws InvalidVMException through GetComputerSystem when the VM is not on the
                // host, instead of returning a state.
                return GetValue<ushort>(cs, PROPERTY_ENABLED_STATE);
            }
        }

        /// <summary>The heartbeat's first OperationalStatus (VM_HEARTBEAT_ACTIVE while the guest answers), 0 without one.</summary>
        internal static ushort GetHeartbeatStatus(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject heartbeat = GetSystemDevice(scope, cspath, CLASS_HEARTBEAT_COMPONENT))
            {
                ushort[] status = GetValue<ushort[]>(heartbeat, PROPERTY_OPERATIONAL_STATUS);
                // A missing or empty status array maps to 0, which never equals an active
                // heartbeat, so callers can treat 0 as no answer from the guest.
                return status == null || status.Length == 0 ? (ushort)0 : status[0];
            }
        }

        /// <summary>What the guest tells of itself (its KVP items: OS name, version, addresses).</summary>
        internal static string[] GetKvpExchangeComponent(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject kvp = GetSystemDevice(scope, cspath, CLASS_KVP_EXCHANGE_COMPONENT))
            {
                // Returns the raw exchange items as read; parsing them is left to the caller.
                return GetValue<string[]>(kvp, PROPERTY_GUEST_INTRINSIC_EXCHANGE_ITEMS);
            }
        }

        #endregion

        #region methods

        /// <summary>Runs a method of the object; the ReturnValue, and the job it started (else null).</summary>
        internal static uint Invoke(ManagementScope scope, ManagementObject target, string method, IDictionary<string, object> input,
            out ManagementBaseObject output, out HyperVJob job)
        {
            // Starts from the method's own parameter template, so only the keys in input are set
            // and all other parameters keep their defaults.
            ManagementBaseObject parameters = target.GetMethodParameters(method);
            if (input != null)
            {
                foreach (KeyValuePair<string, object> item in input)
                {
                    // Every key is written as given; the names must match the method's parameter
                    // names exactly.
                    parameters[item.Key] = item.Value;
                }
            }
            Trace.Log("{0}.{1}", target.ClassPath.ClassName, method);
            output = target.InvokeMethod(method, parameters, null);
            // ReturnValue is read from the output even when it is an error code; callers decide
            // what each code means.
            uint result = GetValue<uint>(output, PROPERTY_RETURN_VALUE);
            // A job is built only for JOB_STARTED, the only case where scope is read. For any
            // other code job is null and the result is final, so callers that get a job must wait
            // on it before the change takes effect.
            job = result == JOB_STARTED ? HyperVJob.FromOutput(scope, output) : null;
            return result;
        }

        private static uint Invoke(ManagementScope scope, ManagementObject target, string method, IDictionary<string, object> input, out HyperVJob job)
        {
            ManagementBaseObject output;
            // Drops the output object, for methods whose only result is the return code and the
            // job.
            return Invoke(scope, target, method, input, out output, out job);
        }

        /// <summary>A method of the host's virtual system management service.</summary>
        internal static uint InvokeService(HyperVScope scope, string method, IDictionary<string, object> input, out ManagementBaseObject output, out HyperVJob job)
        {
            // No condition is given, so the first management service instance found on the host is
            // used.
            using (ManagementObject service = GetSelectedInstance(scope.Scope, CLASS_MANAGEMENT_SERVICE, null))
            {
                return Invoke(scope.Scope, service, method, input, out output, out job);
            }
        }

        private static uint InvokeService(HyperVScope scope, string method, IDictionary<string, object> input, out HyperVJob job)
        {
            ManagementBaseObject output;
            return InvokeService(scope, method, input, out output, out job);
        }

        /// <summary>Asks the VM to change its state (start, turn off, reset, save).</summary>
        internal static uint RequestStateChange(HyperVScope scope, ManagementPath cspath, ushort state, out HyperVJob job)
        {
            using (ManagementObject cs = new ManagementObject(scope.Scope, cspath, null))
            {
                // The requested state goes in as a ushort; the number that stands for start, turn
                // off, reset or save comes from the caller.
                return Invoke(scope.Scope, cs, "RequestStateChange", new Dictionary<string, object> { { "RequestedState", state } }, out job);
            }
        }

        /// <summary>Asks the guest to shut down (its shutdown integration component).</summary>
        internal static uint InitiateShutdown(HyperVScope scope, Guid name)
        {
            using (ManagementObject shutdown = GetSelectedInstance(scope.Scope, CLASS_SHUTDOWN_COMPONENT, Condition(PROPERTY_SYSTEM_NAME, name.ToString().ToUpper())))
            {
                if (shutdown == null)
                {
                    // A VM without the shutdown component cannot be asked to shut down through
                    // this path, so this fails at once rather than falling back to turning the VM
                    // off.
                    throw new OperationException(Resources.MSG_VM_SHUTDOWN_ERROR);
                }
                HyperVJob job;
                // Force is set to true, and the job out value is dropped, so the caller only sees
                // the return code.
                return Invoke(scope.Scope, shutdown, "InitiateShutdown",
                    new Dictionary<string, object> { { "Force", true }, { "Reason", "Shutdown by the provider" } }, out job);
            }
        }

        internal static uint ModifyVirtualSystem(HyperVScope scope, ManagementPath cspath, ManagementObject settings, out HyperVJob job)
        {
            // The settings go to the service as an embedded instance, serialized to CIM DTD 2.0
            // XML text, while the computer system goes as its path string.
            return InvokeService(scope, "ModifyVirtualSystem", new Dictionary<string, object>
                { { "ComputerSystem", cspath.Path }, { "SystemSettingData", settings.GetText(TextFormat.CimDtd20) } }, out job);
        }

        internal static uint ModifyVirtualSystemResources(HyperVScope scope, ManagementPath cspath, string[] resources, out HyperVJob job)
        {
            // Each element of resources must already be embedded-instance text in the same form,
            // since the array is passed through as given.
            return InvokeService(scope, "ModifyVirtualSystemResources", new Dictionary<string, object>
                { { "ComputerSystem", cspath.Path }, { "ResourceSettingData", resources } }, out job);
        }

        internal static uint AddVirtualSystemResources(HyperVScope scope, ManagementPath cspath, string[] resources, out ManagementPath[] added, out HyperVJob job)
        {
            ManagementBaseObject output;
            // Unlike Modify, this method names the VM through TargetSystem rather than
            // ComputerSystem.
            uint result = InvokeService(scope, "AddVirtualSystemResources", new Dictionary<string, object>
                { { "TargetSystem", cspath.Path }, { "ResourceSettingData", resources } }, out output, out job);
            // NewResources is read right after the call; a null array becomes an empty one through
            // Paths, so added is never null.
            added = Paths(GetValue<string[]>(output, "NewResources"));
            return result;
        }

        internal static uint RemoveVirtualSystemResources(HyperVScope scope, ManagementPath cspath, ManagementPath[] resources, out HyperVJob job)
        {
            // The paths are turned back into strings, because the service takes references as path
            // text.
            return InvokeService(scope, "RemoveVirtualSystemResources", new Dictionary<string, object>
                { { "TargetSystem", cspath.Path }, { "ResourceSettingData", Strings(resources) } }, out job);
        }

        internal static ManagementPath[] Paths(string[] paths)
        {
            // Null gives an empty array rather than null, so callers can loop without a check; for
            // example, two path strings give two ManagementPath objects in the same order.
            return paths == null ? new ManagementPath[0] : Array.ConvertAll(paths, p => new ManagementPath(p));
        }

        internal static string[] Strings(ManagementPath[] paths)
        {
            // The reverse of Paths, with the same empty-array rule for null.
            return paths == null ? new string[0] : Array.ConvertAll(paths, p => p.Path);
        }

        #endregion

        #region snapshots

        /// <summary>The VM's snapshots (its settings other than the current ones).</summary>
        internal static ManagementObjectCollection GetSnapshots(HyperVScope scope, Guid name)
        {
            // The current settings share the VM's SystemName, so they are left out by excluding
            // their "Microsoft:<GUID>" InstanceID; every other settings object left is a snapshot.
            return GetSelectedInstances(scope.Scope, CLASS_SETTING_DATA, Condition(PROPERTY_SYSTEM_NAME, name.ToString().ToUpper())
                + " AND " + PROPERTY_INSTANCEID + " <> '" + string.Format(MICROSOFT_INSTANCE_ID_FORMAT, name.ToString().ToUpper()) + "'");
        }

        internal static ManagementObject GetSnapshotByName(HyperVScope scope, HyperVVM vm, string snapshotName)
        {
            // Matches on ElementName only, so if two snapshots share a name, whichever the host
            // returns first is chosen.
            return GetSelectedInstance(scope.Scope, CLASS_SETTING_DATA, Condition(PROPERTY_SYSTEM_NAME, vm.Name.ToString().ToUpper())
                + " AND " + Condition(PROPERTY_ELEMENT_NAME, snapshotName));
        }

        /// <summary>The snapshots that have no parent snapshot.</summary>
        internal static ManagementObjectCollection GetAllRootSnapshot(HyperVScope scope, Guid name)
        {
            // Adds the condition that Parent is empty to the snapshot query, leaving only
            // snapshots with no parent snapshot.
            return GetSelectedInstances(scope.Scope, CLASS_SETTING_DATA, Condition(PROPERTY_SYSTEM_NAME, name.ToString().ToUpper())
                + " AND " + PROPERTY_INSTANCEID + " <> '" + string.Format(MICROSOFT_INSTANCE_ID_FORMAT, name.ToString().ToUpper()) + "'"
                + " AND " + Condition(PROPERTY_PARENT, ""));
        }

        /// <summary>The snapshot the VM's current settings were made from (their Parent), or null.</summary>
        internal static ManagementObject GetCurrentSnapshot(HyperVScope scope, ManagementPath cspath)
        {
            using (ManagementObject current = GetSettingData(scope, cspath))
            {
                string parent = GetString(current, PROPERTY_PARENT);
                // Parent holds a full object path, so the snapshot is opened directly from it; the
                // caller owns and disposes the returned object.
                return string.IsNullOrEmpty(parent) ? null : new ManagementObject(scope.Scope, new ManagementPath(parent), null);
            }
        }

        internal static ManagementObjectCollection GetChildSnapshots(HyperVScope scope, ManagementPath snapshotPath)
        {
            // Children are found by an exact match of their Parent against the snapshot's full
            // path text, so the path must be in the same form the host stores.
            return GetSelectedInstances(scope.Scope, CLASS_SETTING_DATA, Condition(PROPERTY_PARENT, snapshotPath.Path));
        }

        internal static uint CreateSnapshot(HyperVScope scope, Guid name, out ManagementPath snapshotPath, out HyperVJob job)
        {
            ManagementBaseObject output;
            using (ManagementObject cs = GetComputerSystem(scope, name, null))
            {
                // The service is given the computer system's path string, so the VM is looked up
                // first and throws InvalidVMException when it is missing.
                uint result = InvokeService(scope, "CreateVirtualSystemSnapshot", new Dictionary<string, object> { { "SourceSystem", cs.Path.Path } }, out output, out job);
                string created = GetString(output, "SnapshotSettingData");
                // An empty SnapshotSettingData gives a null snapshotPath rather than an empty
                // path.
                snapshotPath = string.IsNullOrEmpty(created) ? null : new ManagementPath(created);
                return result;
            }
        }

        internal static uint RemoveSnapshot(HyperVScope scope, ManagementObject snapshot, out HyperVJob job)
        {
            // Removes just this snapshot, while RemoveSnapshotTree below removes the same snapshot
            // through the tree method.
            return InvokeService(scope, "RemoveVirtualSystemSnapshot", new Dictionary<string, object> { { "SnapshotSettingData", snapshot.Path.Path } }, out job);
        }

        internal static uint RemoveSnapshotTree(HyperVScope scope, ManagementObject snapshot, out HyperVJob job)
        {
            return InvokeService(scope, "RemoveVirtualSystemSnapshotTree", new Dictionary<string, object> { { "SnapshotSettingData", snapshot.Path.Path } }, out job);
        }

        internal static uint RevertVM(HyperVScope scope, ManagementPath cspath, ManagementObject snapshot, out HyperVJob job)
        {
            // Applies the snapshot's settings to the VM named by ComputerSystem; the snapshot is
            // passed as its path text.
            return InvokeService(scope, "ApplyVirtualSystemSnapshot", new Dictionary<string, object>
                { { "ComputerSystem", cspath.Path }, { "SnapshotSettingData", snapshot.Path.Path } }, out job);
        }

        #endregion

        #region devices, console and folders

        internal static uint GetButtonState(ManagementObject mouse, uint button, out bool state)
        {
            ManagementBaseObject output;
            HyperVJob job;
            // A null scope is enough, because Invoke reads scope only when the return value is
            // JOB_STARTED.
            uint result = Invoke(null, mouse, "GetButtonState", new Dictionary<string, object> { { "ButtonIndex", button } }, out output, out job);
            // State is read from the output whatever the return code, so it only holds meaning
            // when result reports success.
            state = GetValue<bool>(output, "State");
            return result;
        }

        internal static uint SetAbsolutePosition(ManagementObject mouse, int x, int y)
        {
            HyperVJob job;
            // The position is passed as two int values under the parameter names the method
            // expects, and no job is kept.
            return Invoke(null, mouse, "SetAbsolutePosition", new Dictionary<string, object> { { "horizontalPosition", x }, { "verticalPosition", y } }, out job);
        }

        internal static uint GetVirtualSystemThumbnailImage(HyperVScope scope, ManagementPath cspath, ushort width, ushort height, out byte[] image)
        {
            ManagementBaseObject output;
            HyperVJob job;
            // Width and height go in as ushort values, so their range is 0 to 65535 pixels.
            uint result = InvokeService(scope, "GetVirtualSystemThumbnailImage", new Dictionary<string, object>
                { { "TargetSystem", cspath.Path }, { "WidthPixels", width }, { "HeightPixels", height } }, out output, out job);
            // The image bytes are read even when result is an error code, so image can be null or
            // empty then.
            image = GetValue<byte[]>(output, "ImageData");
            return result;
        }

        /// <summary>The VLAN setting of a switch port (its endpoint's Msvm_VLANEndpointSettingData).</summary>
        internal static ManagementObject GetPortVLANEndPointSettingData(HyperVScope scope, string portName, string switchName)
        {
            // Both the switch name and the port name must match; if no endpoint setting matches,
            // the result is null.
            return GetSelectedInstance(scope.Scope, CLASS_VLAN_ENDPOINT_SETTING_DATA,
                Condition(PROPERTY_SYSTEM_NAME, switchName) + " AND " + Condition("PortName", portName));
        }

        /// <summary>Deletes a folder of the host (Win32_Directory.Delete); whether it is gone.</summary>
        internal static bool RemoveDirectoryByCondition(ManagementScope win32Scope, string directory, bool recursive)
        {
            using (ManagementObject dir = GetSelectedInstance(win32Scope, CLASS_WIN32_DIRECTORY, Condition(PROPERTY_NAME, directory)))
            {
                if (dir == null)
                {
                    // A folder that is not found counts as already gone, so removing it twice
                    // still reports true.
                    return true;
                }
                HyperVJob job;
                // Only a return of JOB_SUCCESS counts as deleted; any other code, including
                // JOB_STARTED, gives false.
                return Invoke(win32Scope, dir, "Delete", null, out job) == JOB_SUCCESS;
            }
        }

        #endregion
    }
}
