/*
 * Implements the "update vmproperty" command (alias "vmproperty"). It takes one resource path and
 * a set of options, and sends one MachineProfile of requested changes through
 * ChangeMachineConfiguration. ParseParams must run first. It resolves the path to a tree node,
 * checks every option, and fills the shared fields profile, virtualMachineId, computerName,
 * policies and isRemoveDrive; its helpers report failure by setting ParameterCheckErrorString and
 * returning false or null. Disk, NIC, optical-drive and custom-property requests are worked out
 * against the target machine's current state, read through the proxy. Invoke then sends the
 * profile to the one virtual machine, or to every managed virtual machine found under a VM server,
 * datacenter, rack or user-setting group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.VM
{
    using CustomProperty = ZenvoNor.Model.CustomProperty;

    /// <summary>
    /// updates vm setting
    /// </summary>
    [Command("update vmproperty",
        Help = "COMMANDUpdateVMProperty",
        Description = "TargetUpdateVMProperty")]
    [Command("vmproperty", Alias = "update vmproperty")]
    [CommandConstants(
        MinParamNumber = 2,
        MaxParamNumber = -1,
        PollingInterval = 3000,
        Options = new[]
        {
            "-name","-cost", "-cpu", "-mem", "-disk", "-sysdisk"
            , "-vnet", "-extdisk", "-systemdisk", "-opticaldrive"
            , "-bandcontrol", "-property"
        })]
    
    internal class UpdateVMSetting : CommandBase
    {
        #region private methods

        /// <summary>
        /// keyword -name 
        /// </summary>
        private const string keyName = "-name";
        /// <summary>
        /// keyword -cost 
        /// </summary>
        private const string keyCost = "-cost";
        /// <summary>
        /// keyword -cpu
        /// </summary>
        private const string keyCpu = "-cpu";
        /// <summary>
        /// keyword -mem
        /// </summary>
        private const string keyMem = "-mem";
        /// <summary>
        /// keyword -extdisk
        /// </summary>
        private string keyDisk = "-extdisk";
        /// <summary>
        /// keyword -systemdisk
        /// </summary>
        private string keySysDisk = "-systemdisk";
        /// <summary>
        /// keyword -disk
        /// </summary>
        private const string keyExtDiskOld = "-disk";
        /// <summary>
        /// keyword -sysdisk
        /// </summary>
        private const string keySystemDiskOld = "-sysdisk";
        /// <summary>
        /// keyword -extdisk
        /// </summary>
        private const string keyExtDisk = "-extdisk";
        /// <summary>
        /// keyword -systemdisk
        /// </summary>
        private const string keySystemDisk = "-systemdisk";
        /// <summary>
        /// key word -vnet
        /// </summary>
        private const string keyVnet = "-vnet";
        /// <summary>
        /// key word -opticaldrive
        /// </summary>
        private const string keyOpticaldrive = "-opticaldrive";
        /// <summary>
        /// key word -bandcontrol
        /// </summary>
        private const string keyBandControl = "-bandcontrol";
        /// <summary>
        /// key word -property
        /// </summary>
        private const string keyProperty = "-property";
        /// <summary>
        /// Default Share value
        /// </summary>
        private const int defaultShare = 1000;





        /// <summary>
        /// resource specified by the user
        /// </summary>
        private string path;
        /// <summary>
        /// Specify whether a CPU count.
        /// </summary>
        private bool isCpuCount = false;
        /// <summary>
        /// Specify whether a Memory count.
        /// </summary>
        private bool isMemSize = false;
        /// <summary>
        /// Specify whether the option -opticaldrive is empty of parameters.
        /// </summary>
        private bool isRemoveDrive = false;
        /// <summary>
        /// Universal Connecter server
        /// </summary>
        private UniversalConnectorServerClient proxy;
        /// <summary>
        /// TreeNodeItem of the node specified by a user
        /// </summary>
        private TreeNodeItem treeNodeItem;
        /// <summary>
        /// MachineProfile object
        /// </summary>
        private MachineProfile profile = new MachineProfile();
        /// <summary>
        /// Computer name specified by -name
        /// </summary>
        private string computerName = String.Empty;
        /// <summary>
        /// Identifier of the target virtual machine
        /// </summary>
        private Guid virtualMachineId = Guid.Empty;
        /// <summary>
        /// TrafficShapingPolicy
        /// </summary>
        Dictionary<string,List<TrafficShapingPolicy>> policies;

        #endregion

        #region override private methods

        /// <summary>
        /// Analyze parameters.
        /// </summary>
        /// <param name="args">
        /// Command line parameters.
        /// </param>
        /// <returns>true : normality/false : abnormal</returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly one positional argument, the resource path, is accepted. Every other input
            // arrives as an option through OptionParamTable, so two positional values fail here
            // before anything is looked up.
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // The proxy is cached in a field because the helpers below, and Invoke, all query and
            // update through it after parsing has finished.
            proxy = Context.Instance.Proxy;
            // Forward slashes become backslashes, so both separators are handled by the single
            // split below; for example "grp/vm1" becomes "grp\vm1".
            path = CommandParams[0].Replace('/', '\\');
            ViewType viewType;
            // GetFullPath also reports the view the path belongs to, and that view chooses which
            // node tree is enumerated next.
            string root = Util.Utility.GetFullPath(path, out viewType);

            // RemoveEmptyEntries drops empty segments, so leading, trailing or doubled separators
            // are harmless; "\a\\b\" yields the two segments "a" and "b".
            string[] nodeArr = root.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            // The whole tree of the view is fetched once. Each segment is then matched inside this
            // array, with no further server call per segment.
            TreeNodeItem[] allNodeList = proxy.EnumerateTreeNodeItemAll(viewType);
            Guid parentID = Guid.Empty;
            int count = 0;

            // Walks the path from the root. The value SearchNode returns is passed as the parent
            // for the next segment, so "a\b\vm1" looks up a under the root, then b under a, then
            // vm1 under b. The loop stops at the first segment that has no match.
            foreach (string node in nodeArr)
            {
                parentID = Util.Utility.SearchNode(node, parentID, allNodeList, out count, out treeNodeItem);
                if (treeNodeItem == null)
                {
                    break;
                }
            }
            // A segment with no match leaves treeNodeItem null. That case throws an exception
            // instead of returning a parameter error string.
            if (treeNodeItem == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", path));
            }

            // count holds what the last SearchNode call reported for the final segment; a value
            // above one is treated as an ambiguous path.
            if (count > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "Path", path));
            }
            // Only a node whose MachineType includes the VirtualMachine flag sets
            // virtualMachineId. For servers and groups it stays Guid.Empty, and every per-machine
            // option below (disks, -vnet, -opticaldrive, -bandcontrol, -property) is refused on
            // that empty id.
            if ((treeNodeItem.MachineType & MachineType.VirtualMachine) == MachineType.VirtualMachine)
            {
                virtualMachineId = treeNodeItem.Guid;
            }

            // -name is used only when it carries exactly one value; with none or several it is
            // ignored without an error. The name is put into the profile later, in Invoke, and
            // only when the target is a virtual machine.
            if(OptionParamTable.ContainsKey(keyName) && OptionParamTable[keyName].Length == 1){
                computerName = OptionParamTable[keyName][0];
            }
            // -cost is read only when it has exactly one value. It must parse as an integer from 0
            // to defaultShare (1000) inclusive: "1000" passes, while "1001", "-1" or "abc" fail
            // with IllegalValueError.
            if (OptionParamTable.ContainsKey(keyCost) && OptionParamTable[keyCost].Length == 1)
            {
                int cost=0;
                if (!int.TryParse(OptionParamTable[keyCost][0], out cost) || cost< 0 || cost >defaultShare)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Cost", OptionParamTable[keyCost][0]);
                    return false;
                }
                // A valid cost creates the ComputerSystemProfile marked Modify. Invoke reuses this
                // object if -name is also given, so both changes go out in one request.
                profile.ComputerSystemProfile = new ComputerSystemProfile();
                profile.ComputerSystemProfile.Cost = cost;
                profile.ComputerSystemProfile.Request = ProfileRequest.Modify;
            }


            // GetParameter resets limit, reservation and share to their defaults and then applies
            // each key=value pair. isCpuCount is set only when a count= pair passed, so "-cpu
            // share=h" alone is rejected even though its share value is valid.
            if (OptionParamTable.ContainsKey(keyCpu) && OptionParamTable[keyCpu].Length >0)
            {
                profile.CpuProfile = new ResourceAllocationBase();
                if (!GetParameter(OptionParamTable[keyCpu], keyCpu, profile.CpuProfile))
                {
                    return false;
                }
                if (!isCpuCount)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "cpu count");
                    return false;
                }
            }
            // Same flow for memory: the pairs are parsed into MemoryProfile, and a size= pair is
            // required through isMemSize.
            if (OptionParamTable.ContainsKey(keyMem) && OptionParamTable[keyMem].Length > 0)
            {
                profile.MemoryProfile = new ResourceAllocationBase();
                if (!GetParameter(OptionParamTable[keyMem], keyMem, profile.MemoryProfile))
                {
                    return false;
                }
                if (!isMemSize)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "memory size");
	                return false;
                }
            }

            // The older spelling -sysdisk is accepted in place of -systemdisk, but not both at
            // once. When it is used, keySysDisk is pointed at "-sysdisk", so every later lookup
            // and error message uses the spelling the user typed.
            if (OptionParamTable.ContainsKey(keySystemDiskOld))
            {
                if (OptionParamTable.ContainsKey(keySystemDisk))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, keySystemDiskOld);
                    return false;
                }
                else
                {
                    keySysDisk = keySystemDiskOld;
                }
            }

            // Same synonym handling for -disk in place of -extdisk; keyDisk is pointed at the
            // spelling that was actually given.
            if (OptionParamTable.ContainsKey(keyExtDiskOld))
            {
                if (OptionParamTable.ContainsKey(keyExtDisk))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, keyExtDiskOld);
                    return false;
                }
                else
                {
                    keyDisk = keyExtDiskOld;
                }
            }

            // Disk options need a single virtual machine. A server or group path fails here before
            // any disk request is parsed.
            if (OptionParamTable.ContainsKey(keyDisk) || OptionParamTable.ContainsKey(keySysDisk))
            {
                if ( virtualMachineId == Guid.Empty)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyDisk + " or " + keySysDisk);
                    return false;
                }
            }
            // Extended-disk, system-disk and optical-drive requests are gathered into this one
            // list. It is stored in profile.StorageProfiles once all three have been processed.
            List<StorageProfile> storageList = new List<StorageProfile>();
            // GetDiskParameter returns the machine's extended disks with the requested changes
            // merged in, or null after setting ParameterCheckErrorString.
            if(OptionParamTable.ContainsKey(keyDisk) && OptionParamTable[keyDisk].Length > 0){
            	StorageProfile[] extDisk = GetDiskParameter(keyDisk, OptionParamTable[keyDisk], virtualMachineId);
                if (extDisk == null)
                {
                    return false;
                }
                storageList.AddRange(extDisk);
            }
            if (OptionParamTable.ContainsKey(keySysDisk) && OptionParamTable[keySysDisk].Length > 0)
            {
                List<string> array = new List<string>();
                // The system disk can only be modified. The operation words add, delete,
                // disconnect and connect are refused, compared in lower case, so "Delete" is
                // refused as well.
                foreach (var item in OptionParamTable[keySysDisk])
                {
                    if (item.ToLower() == "add" || item.ToLower() == "delete" || item.ToLower() == "disconnect" || item.ToLower() == "connect")
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keySysDisk + " " + item);
                        return false;
                    }
                    array.Add(item);
                }
                // A trailing "modify" is appended as the operation word, so the user passes only
                // attributes; for example ["size=40"] becomes ["size=40", "modify"] before it
                // reaches GetDiskParameter.
                array.Add("modify");

                StorageProfile[] sysDisk = GetDiskParameter(keySysDisk, array.ToArray(), virtualMachineId);
                if (sysDisk == null)
                {
                    return false;
                }
                storageList.AddRange(sysDisk);
            }
            // -vnet needs a virtual machine. GetNetworkParameter returns the complete NIC list:
            // the machine's current NICs with the requested changes applied.
            if (OptionParamTable.ContainsKey(keyVnet))
            {
                if (virtualMachineId == Guid.Empty)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyVnet);
                    return false;
                }
                NetworkProfile[] networkProfiles = GetNetworkParameter(OptionParamTable[keyVnet], virtualMachineId);
                // A null or empty NIC list counts as failure and ends parsing.
                if (networkProfiles == null || networkProfiles.Length == 0)
                {
                    return false;
                }
                profile.NetworkProfiles = networkProfiles;
            }
            // -opticaldrive needs a virtual machine as well, because the ISO check and the current
            // drive list are both read for treeNodeItem.
            if (OptionParamTable.ContainsKey(keyOpticaldrive))
            {
                if (virtualMachineId == Guid.Empty)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyOpticaldrive);
                    return false;
                }
                // The option given with no values means that every existing optical drive is
                // removed. GetDevicePath reads this flag, and the loop below then has nothing to
                // check.
                if (OptionParamTable[keyOpticaldrive].Length == 0)
                {
                    isRemoveDrive = true;
                }
                List<string> isoList = new List<string>();
                foreach (string ISOFileName in OptionParamTable[keyOpticaldrive])
                {
                    // Each ISO name must exist on the VM server's ISO datastore. CheckISOFile
                    // throws instead of returning false, and it fetches the ISO list again for
                    // every name.
                    CheckISOFile(ISOFileName);
                    isoList.Add(ISOFileName);
                }
                // GetDevicePath pairs the names with the machine's current optical drives and
                // produces add, modify or remove requests.
                List<StorageProfile> opticaldrive = GetDevicePath(isoList);
                storageList.AddRange(opticaldrive);
            }
            // This is set even when no storage option was given, so StorageProfiles is then an
            // empty array, not null.
            profile.StorageProfiles = storageList.ToArray();

            // Band-control values are turned into policies by BuildBandControl, which splits on
            // commas. They are merged into NIC profiles only in Invoke, because the NIC list may
            // come either from -vnet or from the machine's current profile.
            if (OptionParamTable.ContainsKey(keyBandControl))
            {
                if (virtualMachineId == Guid.Empty)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyBandControl);
                    return false;
                }
                policies =
                    Utility.BuildBandControl(
                    keyBandControl,
                    this,
                    OptionParamTable[keyBandControl],
                    ',');
                // A null or empty policy set counts as failure.
                if (policies == null || policies.Count == 0)
                {
                    return false;
                }
            }

            // -property edits the virtual machine's custom properties. GetPropertyParameter writes
            // the full resulting property list into profile.CustomSettingProfile.
            if (OptionParamTable.ContainsKey(keyProperty))
            {
                if (virtualMachineId == Guid.Empty)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyProperty);
                    return false;
                }
                if (!GetPropertyParameter(OptionParamTable[keyProperty]))
                {
                    return false;
                }
            }
            // All given options passed. Invoke uses the filled profile and fields exactly as they
            // are left here.
            return true;
        }

        /// <summary>
        /// Change the machine configuration.
        /// </summary>
        /// <returns>The character string for the output.</returns>
        protected override string Invoke()
        {
            // Starts empty and is filled only on the server and group branches below; the
            // virtual-machine branch returns before it is used.
            MachineDetailCollection machineDetails = new MachineDetailCollection();
            // Band control only applies to a single virtual machine with parsed policies.
            if (virtualMachineId != Guid.Empty && policies != null)
            {
                // When -vnet supplied no NIC list, the machine's current network profiles are
                // fetched, so the policies have NICs to attach to.
                if (profile.NetworkProfiles == null || profile.NetworkProfiles.Length == 0)
                {
                    profile.NetworkProfiles = proxy.GetMachineProfile(ElementType.Machine, virtualMachineId, Guid.Empty).NetworkProfiles;
                }
                // MergeNeworkProfile returns the NIC list with the traffic-shaping policies
                // applied, or null on failure.
                profile.NetworkProfiles =
                    Utility.MergeNeworkProfile(
                    keyBandControl, this, profile.NetworkProfiles, policies);
                if (profile.NetworkProfiles == null)
                {
                    // Invoke returns a string, not a flag, so a merge failure is raised as an
                    // exception that carries ParameterCheckErrorString as its message.
                    throw new ArgumentException(ParameterCheckErrorString);
                }
            }
            // A virtual-machine target gets the profile directly. Here -name is added to the
            // system profile, which is created when -cost did not already create it.
            if ((treeNodeItem.MachineType & MachineType.VirtualMachine) == MachineType.VirtualMachine)
            {
                // An empty or missing computer name leaves the system profile as ParseParams built
                // it.
                if (!string.IsNullOrEmpty(computerName))
                {
                    if (profile.ComputerSystemProfile == null)
                    {
                        profile.ComputerSystemProfile = new ComputerSystemProfile();
                    }
                    profile.ComputerSystemProfile.Name = computerName;
                    profile.ComputerSystemProfile.Request = ProfileRequest.Modify;
                }

                // The whole profile is logged just before it is sent, so the debug log shows the
                // final request.
                PrintDebugLog();
                // The string returned by ChangeMachineConfiguration becomes the command's output.
                return proxy.ChangeMachineConfiguration(new[] { treeNodeItem.Guid }, profile);
            }
            // For a VM server node, the machines hosted on that server are listed.
            if ((treeNodeItem.MachineType & MachineType.VMServer) == MachineType.VMServer)
            {
                Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * VMServer : {0}, type : {1}", treeNodeItem.Name, treeNodeItem.MachineType));
                machineDetails = proxy.EnumerateMachineDetailByVMServerMachineId(treeNodeItem.Guid);
            }
            else if (treeNodeItem.PhysicalGroupType == PhysicalGroupType.Datacenter)
            {
                // For a datacenter, the machines in the group are listed first, and each one's
                // identifier is then used to list the machines it hosts. The results are combined
                // into one collection.
                Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Datacenter : {0}, type : {1}", treeNodeItem.Name, treeNodeItem.PhysicalGroupType));
                MachineDetail[] machineProfiles = proxy.EnumerateMachineDetailByPhysicalGroupId(treeNodeItem.Guid);
                foreach (MachineDetail machineProfile in machineProfiles)
                {
                    machineDetails.AddRange(proxy.EnumerateMachineDetailByVMServerMachineId(machineProfile.Machine.Identifier));
                }
            }
            else if (treeNodeItem.PhysicalGroupType == PhysicalGroupType.Rack || treeNodeItem.PhysicalGroupType == PhysicalGroupType.UserSetting)
            {
                // A rack or user-setting group lists its machines directly, without the second
                // per-server lookup.
                Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Resource : {0}, type : {1}", treeNodeItem.Name, treeNodeItem.PhysicalGroupType));
                machineDetails = proxy.EnumerateMachineDetailByPhysicalGroupId(treeNodeItem.Guid);
            }
            else
            {
                // Any other node kind, such as a view folder, is reported as a path that was not
                // found.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", path));
            }
            // Collects the targets; the detail lists above may also hold servers and unmanaged
            // machines, which are filtered out next.
            List<Guid> guidList = new List<Guid>();
            foreach (MachineDetail machineDetail in machineDetails)
            {
                Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Machine : {0}, type : {1}", machineDetail.Machine.Name, machineDetail.Machine.Type));
                // Only entries that have the VirtualMachine flag and Managed status are kept.
                if ((machineDetail.Machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine &&
                    machineDetail.Machine.ManagedStatus == ManagedStatus.Managed)
                {
                    guidList.Add(machineDetail.Machine.Identifier);
                }
            }

            // A group that holds no managed virtual machine ends in an exception rather than in an
            // empty update.
            if (guidList.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Machine", path));
            }
            // With more than one target the storage part of the profile is cleared, so only the
            // other parts, such as cost, cpu and memory, are sent to each machine.
            if (guidList.Count > 1)
            {
                profile.StorageProfiles = null;
            }

            PrintDebugLog();
            // One call carries every target identifier together with the same shared profile.
            return proxy.ChangeMachineConfiguration(guidList.ToArray(), profile);

        }
        #endregion

        #region 共通メソッド
        #region 共通
        /// <summary>
        /// Pre-check Input ISO file
        /// </summary>
        /// <param name="FileName">ISO file name</param>
        private void CheckISOFile(string FileName)
        {
            // The ISO list belongs to the VM server that hosts the target machine, found from
            // treeNodeItem.Guid. This only works once the path has resolved to a virtual machine.
            MachineDetail detail = Context.Instance.Proxy.GetVMServerMachineByVMMachineId(treeNodeItem.Guid);
            // The three empty GUIDs are passed unchanged; only the server's ElementId narrows the
            // datastore file listing.
            DatastoreFile[] files = Context.Instance.Proxy.EnumerateISODatastoreFileWithVmAgent(Guid.Empty, Guid.Empty, Guid.Empty, detail.ElementId);
            bool isFoundFile = false;
            foreach (DatastoreFile file in files)
            {
                // Names are compared with case-sensitive equality. An empty name counts as found
                // whenever the server lists at least one ISO file.
                if (file.Name == FileName || String.IsNullOrEmpty(FileName))
                {
                    isFoundFile = true;
                    break;
                }
            }

            // A missing ISO throws an exception instead of setting ParameterCheckErrorString, so
            // the error leaves ParseParams as an exception.
            if (!isFoundFile)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "ISOFile", FileName));
            }
        }

        /// <summary>
        /// Get Storage Profiles to Optical Drive
        /// </summary>
        private List<StorageProfile> GetDevicePath(List<string> isoList)
        {
            // Result list of optical-drive requests; every path below returns it, possibly empty.
            List<StorageProfile> resultstorageProfilesList = new List<StorageProfile>();
            // The machine's current profile is read so that requests can refer to existing drives
            // by their controller, bus and position.
            MachineProfile machineProfile = proxy.GetMachineProfile(ElementType.Machine, treeNodeItem.Guid, Guid.Empty);
            List<StorageProfile> storageProfilesList = new List<StorageProfile>();
            // Keeps only the optical drives, in the order the profile lists them. That order
            // decides which drive receives which ISO below.
            if (machineProfile.StorageProfiles != null)
            {
                foreach (StorageProfile model in machineProfile.StorageProfiles)
                {
                    if (model.Type == StorageType.OpticalDrive)
                        storageProfilesList.Add(model);
                }
            }

            // An -opticaldrive option given without values turns every existing drive into a
            // remove request and ignores the ISO list.
            if (isRemoveDrive)
            {
                foreach (StorageProfile model in storageProfilesList)
                {
                    resultstorageProfilesList.Add(GetRemoveStorageProfile(model));
                }
                return resultstorageProfilesList;
            }
            else
            {
                // With no existing drive, each ISO becomes a new drive with an add request.
                if (storageProfilesList.Count == 0)
                {
                    foreach (string iso in isoList)
                    {
                        resultstorageProfilesList.Add(GetAddStorageProfile(iso));
                    }
                    return resultstorageProfilesList;
                }
                else
                {
                    // Pairs drives and ISOs in order: drive i is modified to hold ISO i. Extra
                    // ISOs become adds and extra drives become removes. For example, 2 drives and
                    // 3 ISOs give 2 modifies and 1 add, while 3 drives and 1 ISO give 1 modify and
                    // 2 removes.
                    int count = 0;
                    foreach (StorageProfile model in storageProfilesList)
                    {
                        // Stops as soon as every ISO has been assigned. count then equals the
                        // number of modify requests made.
                        if (count == isoList.Count)
                        {
                            break;
                        }
                        resultstorageProfilesList.Add(GetModifyStorageProfile(model, isoList[count++]));
                    }

                    // More ISOs than drives: the remaining names, starting at index count, are
                    // added as new drives.
                    if (count < isoList.Count)
                    {
                        for (int index = count; index < isoList.Count; index++)
                        {
                            resultstorageProfilesList.Add(GetAddStorageProfile(isoList[index]));
                        }
                    }
                    else if (isoList.Count < storageProfilesList.Count)
                    {
                        for (int index = isoList.Count; index < storageProfilesList.Count; index++)
                        {
                            resultstorageProfilesList.Add(GetRemoveStorageProfile(storageProfilesList[index]));
                        }
                    }
                }
                return resultstorageProfilesList;
            }
        }

        /// <summary>
        /// create remove storage profile
        /// </summary>
        private StorageProfile GetRemoveStorageProfile(StorageProfile storageProfile)
        {
            // A new object is built, not the fetched one. It carries only the request, the type
            // and the slot address (controller, bus, position) that identify which existing drive
            // to remove.
            StorageProfile setStorageProfile = new StorageProfile();
            setStorageProfile.Request = ProfileRequest.Remove;
            setStorageProfile.Type = StorageType.OpticalDrive;
            setStorageProfile.ResourceType = ResourceType.DvdDrive;
            setStorageProfile.ControllerType = storageProfile.ControllerType;
            setStorageProfile.BusNumber = storageProfile.BusNumber;
            setStorageProfile.Position = storageProfile.Position;
            return setStorageProfile;
        }


        /// <summary>
        /// create add storage profile
        /// </summary>
        private StorageProfile GetAddStorageProfile(string iso)
        {
            // An add request has no slot address; only the ISO name is set.
            StorageProfile setStorageProfile = new StorageProfile();
            setStorageProfile.Request = ProfileRequest.Add;
            setStorageProfile.Type = StorageType.OpticalDrive;
            setStorageProfile.ResourceType = ResourceType.DvdDrive;
            setStorageProfile.Name = iso;
            return setStorageProfile;
        }

        /// <summary>
        /// create modify storage profile
        /// </summary>
        private StorageProfile GetModifyStorageProfile(StorageProfile storageProfile, string iso)
        {
            // A modify request combines the existing drive's slot address with the new ISO name,
            // so the drive stays in place and only its media changes.
            StorageProfile setStorageProfile = new StorageProfile();
            setStorageProfile.Request = ProfileRequest.Modify;
            setStorageProfile.Type = StorageType.OpticalDrive;
            setStorageProfile.ResourceType = ResourceType.DvdDrive;
            setStorageProfile.ControllerType = storageProfile.ControllerType;
            setStorageProfile.BusNumber = storageProfile.BusNumber;
            setStorageProfile.Position = storageProfile.Position;
            setStorageProfile.Name = iso;
            return setStorageProfile;
        }

        /// <summary>
        /// PREquired parameter 
        /// </summary>
        private bool GetParameter(string[] param, string key, ResourceAllocationBase property)
        {
            // Between one and four values are accepted, matching the four recognized keys. The
            // same key may appear more than once; the later value overwrites the earlier one.
            if (param.Length < 1 || param.Length > 4)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", key);
                return false;
            }

            // Defaults are set before any pair is read: limit 0, reservation 0, weight
            // defaultShare (1000). A key that is left out keeps these values, not the machine's
            // current ones.
            if (property != null)
            {
                property.Limit = 0;
                property.Reservation = 0;
                property.Weight = defaultShare;
            }

            foreach (var item in param)
            {
                // Each value must be exactly "key=value" with both sides non-empty. "count=2=3",
                // "count=" and "=2" fail the format check.
                string[] paramValue = item.Split('=');
                if (paramValue.Length != 2 || string.IsNullOrEmpty(paramValue[0]) || string.IsNullOrEmpty(paramValue[1]))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, key, item);
                    return false;
                }
                // GetCpuAndMemoryParameter checks the key and its range and writes into property.
                // The key passed in tells it which option's rules to apply.
                if (!GetCpuAndMemoryParameter(paramValue, key, property))
                {
                    return false;
                }
                // Request is marked Modify after each accepted pair. A failed pair returns first,
                // and the whole parse then fails.
                property.Request = ProfileRequest.Modify;
            }
            return true;
        }

        /// <summary>
        /// GetCpuAndMemoryParameter
        /// </summary>
        private bool GetCpuAndMemoryParameter(string[] paramArray, string key, ResourceAllocationBase property)
        {
            // Ranges and share levels. Counts go up to 9999, memory sizes up to 9999999, and
            // limits and reservations up to 99999. The named shares are le=250, l=500, n=1000,
            // h=2000 and he=4000; numeric shares go up to 99999 for cpu and 10000 for memory.
            const int maxCpuCount = 9999;
            const int maxMemorySize = 9999999;
            const int maxReservation = 99999;
            const int maxLimit = 99999;
            const int nShare = defaultShare;
            const int lShare = 500;
            const int leShare = 250;
            const int hShare = 2000;
            const int heShare = 4000;
            const int maxShare = 10000;
            const int maxCpuShare = 99999;

            int paramNum = 0;

            // This repeats the shape check from GetParameter and returns false without a message.
            if (paramArray == null || paramArray.Length != 2 || String.IsNullOrEmpty(paramArray[0]) || String.IsNullOrEmpty(paramArray[1]))
            {
                return false;
            }
            // Only -cpu and -mem are handled here; any other key fails with InvalidValueError.
            if (key != keyCpu && key != keyMem)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, paramArray[0]);
                return false;
            }
            
            // Key names are compared without regard to case. "count" belongs only to -cpu and
            // "size" only to -mem; "size" under -cpu falls through to the unknown-key error.
            if ((key == keyCpu && paramArray[0].Equals("count", StringComparison.InvariantCultureIgnoreCase)) || (key == keyMem && paramArray[0].Equals("size", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Count must be 1 to 9999 and size 1 to 9999999; zero, negative values and
                // non-numbers fail. Either value goes into VirtualQuantity.
                if (!int.TryParse(paramArray[1], out paramNum) || (key == keyCpu && (paramNum < 1 || paramNum > maxCpuCount)) || (key == keyMem && (paramNum < 1 || paramNum > maxMemorySize)))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, paramArray[0], paramArray[1]);
                    return false;
                }
                property.VirtualQuantity = paramNum;
                // Sets the flag that ParseParams checks afterwards, which makes count or size
                // mandatory.
                if (key == keyCpu)
                {
                    isCpuCount = true;
                }
                if (key == keyMem)
                {
                    isMemSize = true;
                }
            }
            else if (paramArray[0].Equals("limit", StringComparison.InvariantCultureIgnoreCase))
            {
                // Limit accepts 0 to 99999 for both cpu and memory, and overwrites the default of
                // 0.
                if (!int.TryParse(paramArray[1], out paramNum) || paramNum < 0 || paramNum > maxLimit)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, paramArray[0], paramArray[1]);
                    return false;
                }
                property.Limit = paramNum;
            }
            else if (paramArray[0].Equals("share", StringComparison.InvariantCultureIgnoreCase))
            {
                //MemProfile Share does not use the following character string.
                if (key == keyMem)
                {
                    // Memory share accepts only the levels l, n and h, or a number; the extreme
                    // levels he and le are refused for -mem.
                    if (paramArray[1].ToLower() == "he" || paramArray[1].ToLower() == "le")
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key, paramArray[0]);
                        return false;
                    }
                }

                // Named levels are matched in lower case, so "share=H" gives 2000. Anything else
                // must be a number: cpu allows 1 to 99999 and memory 0 to 10000, so "share=0" is
                // valid for memory but not for cpu.
                switch (paramArray[1].ToLower())
                {
                    case "he":
                        paramNum = heShare;
                        break;
                    case "h":
                        paramNum = hShare;
                        break;
                    case "n":
                        paramNum = nShare;
                        break;
                    case "l":
                        paramNum = lShare;
                        break;
                    case "le":
                        paramNum = leShare;
                        break;
                    default:
                        if (!int.TryParse(paramArray[1], out paramNum) || (key==keyCpu && (paramNum < 1 || paramNum > maxCpuShare)) || (key == keyMem && (paramNum < 0 || paramNum > maxShare)))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, paramArray[0], paramArray[1]);
                            return false;
                        }
                        break;
                }
                // The resolved share is stored as Weight, replacing the default of 1000.
                property.Weight = paramNum;
            }
            else if (paramArray[0].Equals("reservation", StringComparison.InvariantCultureIgnoreCase))
            {
                // Reservation accepts 0 to 99999 for both cpu and memory.
                if (!int.TryParse(paramArray[1], out paramNum) || paramNum < 0 || paramNum > maxReservation)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, paramArray[0], paramArray[1]);
                    return false;
                }
                property.Reservation = paramNum;
            }
            else
            {
                // Any other key name, for example "speed", is rejected.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, paramArray[0]);
                return false;
            }
            return true;

        }
        #endregion

        #region disk

        /// <summary>
        /// Get -extdisk or -sysdisk parameters
        /// </summary>
        /// <param name="key">[in]Key name</param>
        /// <param name="parameterArray">[in]Parameter value</param>
        /// <param name="vmId">[in]vmId </param>
        /// <returns>The storage profiles in case of success, null in case of failure.</returns>
        private StorageProfile[] GetDiskParameter(string key, string[] parameterArray, Guid vmId)
        {
            // Disk size must be from 10 to 99999999 inclusive, for both add and modify requests.
            const int minSize = 10;
            const int maxSize = 99999999;
            int size = 0;
            int index = -1;

            // The machine record is needed for its type and subtype flags, which decide whether
            // independent mode, type changes and size changes are allowed.
            ZenvoNor.Model.Machine machine = proxy.QueryMachine(vmId);
            if (machine == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, path);
                return null;
            }
            // An option given with no values is a parameter-count error.
            if (parameterArray == null || parameterArray.Length <= 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return null;
            }
            StorageProfile returnStorageProfile = null;
            // These three keys are forwarded to Utility.SetDiskAllocation for add, connect and
            // modify requests alike.
            string[] allocationParam = { "share", "limit", "reservation" };

            // idePrf is the working list: the machine's current disks of the requested kind. Each
            // request either appends to it (add, connect) or replaces an entry in place (delete,
            // disconnect, modify). The whole list is returned, so disks that were not touched are
            // included as they were fetched.
            var idePrf = new List<StorageProfile>();

            if (key == keyDisk)
            {
                // For extended disks, every extended disk in the current profile is collected, in
                // profile order.
                StorageProfile[] srcPrfs = proxy.GetMachineProfile(ElementType.Machine, vmId, Guid.Empty).StorageProfiles;
                foreach (StorageProfile prof in srcPrfs)
                {
                    if (prof.Type == StorageType.ExtendedDisk)
                    {
                        idePrf.Add(prof);
                    }
                }
            }
            else if (key == keySysDisk)
            {
                // For the system disk only the first system disk found is kept, so idePrf holds at
                // most one entry.
                StorageProfile[] srcPrfs = proxy.GetMachineProfile(ElementType.Machine, vmId, Guid.Empty).StorageProfiles;
                foreach (StorageProfile prof in srcPrfs)
                {
                    if (prof.Type == StorageType.SystemDisk)
                    {
                        idePrf.Add(prof);
                        break;
                    }
                }
            }
            // A system-disk request needs an existing system disk to modify.
            if (key == keySysDisk && idePrf.Count==0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Disk", "SystemDisk");
                return null;
            }

            // Each entry of argValue is one request. Its comma-separated parts are one bare
            // operation word plus key=value attributes, such as "add,size=20,type=thin".
            string[] argValue = Utility.GetJoinedStringArrayByComma(parameterArray, ',');
            // orderArray records the idePrf indices already touched by this call, so one disk
            // cannot be deleted, disconnected or modified twice in one command.
            List<int> orderArray = new List<int>();
            foreach (string param in argValue)
            {
                string strParamValue = string.Empty;
                bool isGetType = false;
                string[] paramValues = param.Split(',');
                List<string> keyValues = new List<string>();
                keyValues.AddRange(paramValues);

                // The first part with no '=' after its first character is taken as the operation
                // word, in lower case. If there is none, strParamValue stays empty and ends at the
                // TypeError branch.
                foreach (string item in keyValues)
                {
                    if (item.IndexOf('=') <= 0)
                    {
                        strParamValue = item.ToLower();
                        break;
                    }
                }
                // Delete, disconnect and modify need at least one existing disk of this kind.
                if (strParamValue == "delete" || strParamValue == "disconnect" || strParamValue == "modify")
                {
                    if (idePrf.Count == 0)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, strParamValue);
                        return null;
                    }
                }

                if (strParamValue == "add")
                {
                    string ctrlItemValue, positionItemValue;
                    ControllerType controller;
                    int busNumber, position;

                    // GetStorageProfileByParameter turns ctrl= and position= into a slot. On
                    // failure the checks below work out which combination was wrong: ctrl without
                    // position (other than AutoDetect), position without ctrl, AutoDetect together
                    // with position, or a slot that could not be resolved.
                    if (!GetStorageProfileByParameter(key, keyValues, idePrf, vmId, out ctrlItemValue, out positionItemValue, out controller, out busNumber, out position, out index))
                    {
                        if (ctrlItemValue != null && !ctrlItemValue.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItemValue == null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "ctrl", "position");
                            return null;
                        }
                        else if (ctrlItemValue == null && positionItemValue != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "position", "ctrl");
                            return null;
                        }
                        else if (ctrlItemValue != null && ctrlItemValue.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItemValue != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, "position");
                            return null;
                        }
                        else
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, ctrlItemValue + " , " + positionItemValue);
                            return null;
                        }
                    }
                    else
                    {
                        // On success, an index of 0 or more means an existing disk already sits in
                        // the requested slot, so adding there is refused. With neither ctrl nor
                        // position given, the index is not checked.
                        if ((ctrlItemValue != null || positionItemValue != null) && index >= 0)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, key, ctrlItemValue + " , " + positionItemValue);
                            return null;
                        }
                    }

                    // A new extended disk starts with weight defaultShare. Attributes are applied
                    // in the order typed, so checks against earlier attributes only see what came
                    // before: "size=20,type=rdm-p" fails at type, and "type=rdm-p,size=20" fails
                    // at size.
                    returnStorageProfile = new StorageProfile();
                    returnStorageProfile.Type = StorageType.ExtendedDisk;
                    returnStorageProfile.Weight = defaultShare;
                    foreach (string item in keyValues)
                    {
                        string[] keyValue = new string[2];
                        int equalPos = item.IndexOf("=");
                        // Parts with no '=' after the first character, such as the operation word,
                        // are skipped.
                        if (equalPos > 0)
                        {
                            keyValue[0] = item.Substring(0, equalPos);
                            keyValue[1] = item.Substring(equalPos + 1);

                            // Size is refused on a disk already marked raw, and must be in the 10
                            // to 99999999 range.
                            if (keyValue[0].ToLower() == "size")
                            {
                                if (((returnStorageProfile.DiskType & DiskType.Raw_Physical) == DiskType.Raw_Physical) ||
                                    ((returnStorageProfile.DiskType & DiskType.Raw_Virtual) == DiskType.Raw_Virtual))
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " size");
                                    return null;
                                }

                                size = 0;
                                if (!int.TryParse(keyValue[1], out size) || size < minSize || size > maxSize)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key + " size", keyValue[1]);
                                    return null;
                                }
                                returnStorageProfile.Size = size;
                            }
                            else if (keyValue[0].ToLower() == "type")
                            {
                                // thin and thick clear the other allocation flag and both raw
                                // flags before setting their own. rdm-p and rdm-v are allowed only
                                // for extended disks. They are refused once location or size has
                                // been set; rdm-p is also refused once an independent mode has
                                // been set.
                                if (keyValue[1].ToLower() == "thin")
                                {
                                    returnStorageProfile.DiskType &= ~DiskType.Thick;
                                    returnStorageProfile.DiskType &= ~(DiskType.Raw | DiskType.Raw_Virtual);
                                    returnStorageProfile.DiskType &= ~(DiskType.Raw | DiskType.Raw_Physical);
                                    returnStorageProfile.DiskType |= DiskType.Thin;
                                }
                                else if (keyValue[1].ToLower() == "thick")
                                {
                                    returnStorageProfile.DiskType &= ~DiskType.Thin;
                                    returnStorageProfile.DiskType &= ~(DiskType.Raw | DiskType.Raw_Virtual);
                                    returnStorageProfile.DiskType &= ~(DiskType.Raw | DiskType.Raw_Physical);
                                    returnStorageProfile.DiskType |= DiskType.Thick;
                                }
                                else if (key == keyDisk && keyValue[1].ToLower() == "rdm-p")
                                {
                                    if ((returnStorageProfile.DiskType & DiskType.Independent_RW) == DiskType.Independent_RW ||
                                        (returnStorageProfile.DiskType & DiskType.Independent_RO) == DiskType.Independent_RO ||
                                        !string.IsNullOrEmpty(returnStorageProfile.Location) || returnStorageProfile.Size > 0)
                                    {
                                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, item);
                                        return null;
                                    }
                                    returnStorageProfile.DiskType &= ~DiskType.Thick;
                                    returnStorageProfile.DiskType &= ~DiskType.Thin;
                                    returnStorageProfile.DiskType &= ~DiskType.Raw_Physical;
                                    returnStorageProfile.DiskType |= DiskType.Raw;
                                    returnStorageProfile.DiskType |= DiskType.Raw_Physical;
                                }
                                else if (key == keyDisk && keyValue[1].ToLower() == "rdm-v")
                                {
                                    if (!string.IsNullOrEmpty(returnStorageProfile.Location) || returnStorageProfile.Size > 0)
                                    {
                                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, item);
                                        return null;
                                    }
                                    returnStorageProfile.DiskType &= ~DiskType.Thick;
                                    returnStorageProfile.DiskType &= ~DiskType.Thin;
                                    returnStorageProfile.DiskType &= ~DiskType.Raw_Virtual;
                                    returnStorageProfile.DiskType |= DiskType.Raw;
                                    returnStorageProfile.DiskType |= DiskType.Raw_Virtual;
                                }
                                else
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key + " type", keyValue[1]);
                                    return null;
                                }

                                // Records that a type= was given. Type is mandatory for add and is
                                // checked after the loop.
                                isGetType = true;
                            }
                            else if (keyValue[0].ToLower() == "location")
                            {
                                // Location may be given once, and not on a raw disk.
                                if (!string.IsNullOrEmpty(returnStorageProfile.Location))
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, key + " location");
                                    return null;
                                }
                                if ((returnStorageProfile.DiskType & DiskType.Raw_Physical) == DiskType.Raw_Physical ||
                                    (returnStorageProfile.DiskType & DiskType.Raw_Virtual) == DiskType.Raw_Virtual)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " location");
                                    return null;
                                }
                                
                                DiskPartition diskPartition = null;
                                Dictionary<string, DiskPartition> partitions = new Dictionary<string, DiskPartition>();
                                // Datastores are listed from the VM server that hosts this
                                // machine. A missing server, a null result and an empty result all
                                // give the same not-found message.
                                MachineDetail vmServer = proxy.GetVMServerMachineByVMMachineId(vmId);
                                if (vmServer == null || vmServer.Machine == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "location");
                                    return null;
                                }
                                partitions = StorageUtility.EnumerateDataStoreByVMServerId(vmServer.Machine.Identifier);
                                if (partitions == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "location");
                                    return null;
                                }
                                if (partitions.Count == 0)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "location");
                                    return null;
                                }
                                // The loop variable hides the path field inside this block. The
                                // match is exact and case-sensitive against the datastore
                                // dictionary keys.
                                foreach (string path in partitions.Keys)
                                {
                                    if (path == keyValue[1])
                                    {
                                        diskPartition = partitions[path];
                                        break;
                                    }
                                }
                                if (diskPartition == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, " location", keyValue[1]);
                                    return null;
                                }
                                returnStorageProfile.Location = keyValue[1];
                            }
                            else if (keyValue[0].ToLower() == "independent")
                            {
                                // Independent mode needs the MachineType.VMware flag on the
                                // machine and is refused on a raw-physical disk. persistent sets
                                // Independent_RW, nonpersistent sets Independent_RO, and none
                                // clears both.
                                if ((machine.Type & MachineType.VMware) != MachineType.VMware)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, "independent");
                                    return null;
                                }

                                if ((returnStorageProfile.DiskType & DiskType.Raw_Physical) == DiskType.Raw_Physical)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " independent");
                                    return null;
                                }

                                if (keyValue[1].ToLower() == "persistent")
                                {
                                    returnStorageProfile.DiskType &= ~DiskType.Independent_RO;
                                    returnStorageProfile.DiskType |= DiskType.Independent_RW;
                                }
                                else if (keyValue[1].ToLower() == "nonpersistent")
                                {
                                    returnStorageProfile.DiskType &= ~DiskType.Independent_RW;
                                    returnStorageProfile.DiskType |= DiskType.Independent_RO;
                                }
                                else if (keyValue[1].ToLower() == "none")
                                {
                                    returnStorageProfile.DiskType &= ~DiskType.Independent_RW;
                                    returnStorageProfile.DiskType &= ~DiskType.Independent_RO;
                                }
                                else
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key + " independent", keyValue[1]);
                                    return null;
                                }
                            }
                            else if (keyValue[0].ToLower() == "ctrl")
                            {
                                // The ctrl and position parts store the slot values resolved
                                // earlier by GetStorageProfileByParameter, not the raw text;
                                // ControllerId is left empty.
                                returnStorageProfile.ControllerType = controller;
                                returnStorageProfile.ControllerId = Guid.Empty;
                                returnStorageProfile.BusNumber = busNumber;
                            }
                            else if (keyValue[0].ToLower() == "position")
                            {
                                returnStorageProfile.Position = position;
                            }
                            else if (keyValue[0].ToLower() == "lun")
                            {
                                // lun may be given once, and only after a raw type. It is matched
                                // by name, ignoring case, against the LUNs of the hosting VM
                                // server.
                                if (!string.IsNullOrEmpty(returnStorageProfile.UniqueId))
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, key + " lun");
                                    return null;
                                }
                                if (((returnStorageProfile.DiskType & DiskType.Raw_Physical) != DiskType.Raw_Physical) &&
                                    ((returnStorageProfile.DiskType & DiskType.Raw_Virtual) != DiskType.Raw_Virtual))
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " lun");
                                    return null;
                                }

                                MachineDetail vmServer = proxy.GetVMServerMachineByVMMachineId(vmId);
                                if (vmServer == null || vmServer.Machine == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "lun");
                                    return null;
                                }
                                var luns = proxy.EnumerateLunSetting(vmServer.Machine.Identifier);
                                if (luns.Length == 0)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "lun");
                                    return null;
                                }
                                var lunList = new List<LunSetting>(luns);
                                LunSetting target =
                                    lunList.Find(
                                    lun => (keyValue[1].Equals(lun.Name, StringComparison.OrdinalIgnoreCase))
                                    );
                                if (target == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, " lun", keyValue[1]);
                                    return null;
                                }

                                // A LUN whose status is InUse or Dirty cannot be attached.
                                if (target.LunStatus == LunStatus.InUse || target.LunStatus == LunStatus.Dirty)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotUsed, item);
                                    return null;
                                }

                                // A LUN whose name matches a disk already in idePrf, including one
                                // added earlier in this call, is a duplicate.
                                if (idePrf.Exists(model => target.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, key, item);
                                    return null;
                                }
                                // The LUN's identity fields are copied onto the disk, and UniqueId
                                // being set is what satisfies the lun requirement checked after
                                // the loop.
                                returnStorageProfile.UniqueId = target.UniqueId;
                                returnStorageProfile.DeviceName = target.DeviceName;
                                returnStorageProfile.DiskPartitionId = target.DiskPartitionId;
                                returnStorageProfile.Name = target.Name;
                            }
                            else if(Array.Exists(allocationParam,k=>k==keyValue[0].ToLower()))
                            {
                                // SetDiskAllocation returns false on a bad share, limit or
                                // reservation, and this method then returns null without writing
                                // its own message.
                                if(!Utility.SetDiskAllocation(this, returnStorageProfile,keyValue[0],keyValue[1]))
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                // Any other attribute name is rejected for add.
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key + " add", keyValue[0]);
                                return null;
                            }
                        }
                    }
                    // isThickCheck is true for the system disk and for a thin or thick extended
                    // disk. Such disks need a size and get a location. Raw disks, which are
                    // neither thin nor thick, need a lun instead.
                    bool isThickCheck = false;
                    if (key == keySysDisk ||
                        (key == keyDisk && ((returnStorageProfile.DiskType & DiskType.Thick) == DiskType.Thick ||
                                            (returnStorageProfile.DiskType & DiskType.Thin) == DiskType.Thin)))
                    {
                        isThickCheck = true;
                    }
                    if (isThickCheck && returnStorageProfile.Size <= 0)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, key + " size");
                        return null;
                    }
                    // The type check comes after the size check, so "add,location=ds" reports a
                    // missing size before a missing type.
                    if (!isGetType)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, key + " type");
                        return null;
                    }
                    // A thin or thick disk with no location gets the location of the machine's
                    // current system disk. If that location is empty too, the request fails.
                    if (isThickCheck && string.IsNullOrEmpty(returnStorageProfile.Location))
                    {
                        string location = "";
                        foreach (StorageProfile prof in proxy.GetMachineProfile(ElementType.Machine, vmId, Guid.Empty).StorageProfiles)
                        {
                            if (prof.Type == StorageType.SystemDisk)
                            {
                                location = prof.Location;
                                break;
                            }
                        }
                        if (string.IsNullOrEmpty(location))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "location");
                            return null;
                        }
                        returnStorageProfile.Location = location;
                    }
                    if (!isThickCheck && string.IsNullOrEmpty(returnStorageProfile.UniqueId))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, key + " lun");
                        return null;
                    }
                    // The add request is marked only after every check has passed.
                    returnStorageProfile.Request = ProfileRequest.Add;
                }
                else if (strParamValue == "connect")
                {
                    string ctrlItemValue, positionItemValue;
                    ControllerType controller;
                    int busNumber, position;

                    // Connect uses the same slot rules as add: a requested slot must be valid and
                    // must not already hold a disk.
                    if (!GetStorageProfileByParameter(key, keyValues, idePrf, vmId, out ctrlItemValue, out positionItemValue, out controller, out busNumber, out position, out index))
                    {
                        if (ctrlItemValue != null && !ctrlItemValue.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItemValue == null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "ctrl", "position");
                            return null;
                        }
                        else if (ctrlItemValue == null && positionItemValue != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "position", "ctrl");
                            return null;
                        }
                        else if (ctrlItemValue != null && ctrlItemValue.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItemValue != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, "position");
                            return null;
                        }
                        else
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, ctrlItemValue + " , " + positionItemValue);
                            return null;
                        }
                    }
                    else
                    {
                        if ((ctrlItemValue != null || positionItemValue != null) && index >= 0)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, key, ctrlItemValue + " , " + positionItemValue);
                            return null;
                        }
                    }

                    // A connect request builds a new extended disk marked Connect, from location,
                    // file, slot and allocation attributes; size and type are not accepted.
                    returnStorageProfile = new StorageProfile();
                    returnStorageProfile.Type = StorageType.ExtendedDisk;
                    returnStorageProfile.Weight = defaultShare;
                    returnStorageProfile.Request = ProfileRequest.Connect;
                    foreach (string item in keyValues)
                    {
                        string[] keyValue = new string[2];
                        int equalPos = item.IndexOf("=");
                        if (equalPos > 0)
                        {
                            keyValue[0] = item.Substring(0, equalPos);
                            keyValue[1] = item.Substring(equalPos + 1);

                            if (keyValue[0].ToLower() == "location")
                            {
		                        // As with add, location may appear once and must exactly match a
		                        // datastore of the hosting VM server.
		                        if (!string.IsNullOrEmpty(returnStorageProfile.Location))
        		                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, key + " location");
		                            return null;
        		                }

                                DiskPartition diskpartition = null;
                                Dictionary<string, DiskPartition> partitions = new Dictionary<string, DiskPartition>();
                                MachineDetail vmServer = proxy.GetVMServerMachineByVMMachineId(vmId);
                                if (vmServer == null || vmServer.Machine == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "location");
                                    return null;
                                }
                                partitions = StorageUtility.EnumerateDataStoreByVMServerId(vmServer.Machine.Identifier);
                                if (partitions == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "location");
                                    return null;
                                }
                                if (partitions.Count == 0)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "location");
                                    return null;
                                }
                                foreach (string path in partitions.Keys)
                                {
                                    if (path == keyValue[1])
                                    {
                                        diskpartition = partitions[path];
                                        break;
                                    }
                                }

                                if (diskpartition == null)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, " location", keyValue[1]);
                                    return null;
                                }

                                returnStorageProfile.Location = keyValue[1];
                            }
                            else if (keyValue[0].ToLower() == "file")
                            {
                                // file= gives the name of the disk file to attach. The text is
                                // stored as given, without a check here.
                                returnStorageProfile.Name = keyValue[1];
                            }
                            else if (keyValue[0].ToLower() == "ctrl")
                            {
                                returnStorageProfile.ControllerType = controller;
                                returnStorageProfile.ControllerId = Guid.Empty;
                                returnStorageProfile.BusNumber = busNumber;
                            }
                            else if (keyValue[0].ToLower() == "position")
                            {
                                returnStorageProfile.Position = position;
                            }
                            else if (Array.Exists(allocationParam, k => k == keyValue[0].ToLower()))
                            {
                                if (!Utility.SetDiskAllocation(this, returnStorageProfile, keyValue[0], keyValue[1]))
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key + " connect", keyValue[0]);
                                return null;
                            }
                        }
                    }
                    // Both location and file are mandatory for connect.
                    if (string.IsNullOrEmpty(returnStorageProfile.Location))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "location");
                        return null;
                    }
                    if (string.IsNullOrEmpty(returnStorageProfile.Name))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "file");
                        return null;
                    }
		        }
                else if (strParamValue == "delete")
                {
                    string ctrlItemValue, positionItemValue;
                    ControllerType controller;
                    int busNumber, position;

                    // Delete reports any slot problem with a single generic message.
                    if (!GetStorageProfileByParameter(key, keyValues, idePrf, vmId, out ctrlItemValue, out positionItemValue, out controller, out busNumber, out position, out index))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, ctrlItemValue + " , " + positionItemValue);
                        return null;
                    }

                    // With neither ctrl nor position, the first disk in idePrf is chosen; for the
                    // system disk this is its only entry.
                    if (ctrlItemValue == null && positionItemValue == null)
                    {
                        index = 0;
                    }

                    // A valid slot that holds no disk gives -1 and is reported as not defined.
                    if (index < 0)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, key, ctrlItemValue + " , " + positionItemValue);
                        return null;
                    }
                    // The same disk cannot be handled twice in one command, for example deleted
                    // and then modified.
                    if (orderArray.Contains(index))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyPart, key);
                        return null;
                    }
                    // The fetched profile object itself is changed and put back in place, rather
                    // than a copy.
                    returnStorageProfile = idePrf[index];
                    // Disks with the Raw flag cannot be deleted.
                    if ((returnStorageProfile.DiskType & DiskType.Raw) == DiskType.Raw)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " " + strParamValue);
                        return null;
                    }
                    returnStorageProfile.Request = ProfileRequest.Remove;
                }
                else if (strParamValue == "disconnect")
                {
                    string ctrlItemValue, positionItemValue;
                    ControllerType controller;
                    int busNumber, position;

                    // Disconnect chooses the disk the same way delete does, but does not refuse
                    // raw disks.
                    if (!GetStorageProfileByParameter(key, keyValues, idePrf, vmId, out ctrlItemValue, out positionItemValue, out controller, out busNumber, out position, out index))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, ctrlItemValue + " , " + positionItemValue);
                        return null;
                    }


                    if (ctrlItemValue == null && positionItemValue == null)
                    {
                        index = 0;
                    }

                    if (index < 0)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, key, ctrlItemValue + " , " + positionItemValue);
                        return null;
                    }

                    if (orderArray.Contains(index))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyPart, key);
                        return null;
                    }
                    returnStorageProfile = idePrf[index];
                    returnStorageProfile.Request = ProfileRequest.Disconnect;
                }
                else if (strParamValue == "modify")
                {
                    string ctrlItemValue, positionItemValue;
                    ControllerType controller;
                    int busNumber, position;

                    // On a slot failure, the specific ctrl and position messages apply only to
                    // extended disks. Other failures fall to the generic message.
                    if (!GetStorageProfileByParameter(key, keyValues, idePrf, vmId, out ctrlItemValue, out positionItemValue, out controller, out busNumber, out position, out index))
                    {
                        if (key == keyDisk && (ctrlItemValue != null && !ctrlItemValue.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItemValue == null))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "ctrl", "position");
                            return null;
                        }
                        else if (key == keyDisk && (ctrlItemValue == null && positionItemValue != null))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "position", "ctrl");
                            return null;
                        }
                        else if (key == keyDisk && (ctrlItemValue.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItemValue != null))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, "position");
                            return null;
                        }
                        else
                        {
                            // The message lists whichever of the ctrl and position items were
                            // given, joined by " , " only when both exist.
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, (!string.IsNullOrEmpty(ctrlItemValue) ? ctrlItemValue : "") + (!string.IsNullOrEmpty(positionItemValue) ? !string.IsNullOrEmpty(ctrlItemValue) ? " , " + positionItemValue : positionItemValue : ""));
                            return null;
                        }
                    }

                    if (ctrlItemValue == null && positionItemValue == null)
                    {
                        index = 0;
                    }

                    if (index < 0)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, key, ctrlItemValue + " , " + positionItemValue);
                        return null;
                    }

                    if (orderArray.Contains(index))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyPart, key);
                        return null;
                    }
                    // The existing disk object is changed in place.
                    returnStorageProfile = idePrf[index];

                    // newType collects only the flags named by this request. oldType is the
                    // current type without the independent bits, and oldIndependent holds just
                    // those bits.
                    DiskType newType = DiskType.None;
                    DiskType oldType = returnStorageProfile.DiskType & ~(DiskType.Independent_RW | DiskType.Independent_RO);
                    bool isTypeModify = false;
                    bool isIndependentModify = false;
                    bool isSizeChg = false;
                    DiskType oldIndependent = returnStorageProfile.DiskType & (DiskType.Independent_RW | DiskType.Independent_RO);


                    foreach (string item in keyValues)
                    {
                        string[] keyValue = new string[2];
                        int equalPos = item.IndexOf("=");
                        if (equalPos > 0)
                        {
                            keyValue[0] = item.Substring(0, equalPos);
                            keyValue[1] = item.Substring(equalPos + 1);

                            if (keyValue[0].ToLower() == "size")
                            {
                                size = 0;
                                if (!int.TryParse(keyValue[1], out size) || size < minSize || size > maxSize)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key + " size", keyValue[1]);
                                    return null;
                                }
                                // A change of size on the system disk of a DiffClone machine is
                                // refused unless the machine has the Xen flag. Giving the same
                                // size again is allowed.
                                if (returnStorageProfile.Size != size && returnStorageProfile.Type == StorageType.SystemDisk && ((machine.MachineSubType & MachineSubType.DiffClone) == MachineSubType.DiffClone) && ((machine.Type & MachineType.Xen) != MachineType.Xen))
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key, "size");
                                    return null;
                                }
                                returnStorageProfile.Size = size;
                                isSizeChg = true;
                            }
                            else if (keyValue[0].ToLower() == "type")
                            {
                                // The type words map to flags just as they do for add, but the
                                // conflict checks run after merging, below.
                                if (keyValue[1].ToLower() == "thin")
                                {
                                    newType &= ~DiskType.Thick;
                                    newType &= ~(DiskType.Raw | DiskType.Raw_Virtual);
                                    newType &= ~(DiskType.Raw | DiskType.Raw_Physical);
                                    newType |= DiskType.Thin;
                                }
                                else if (keyValue[1].ToLower() == "thick")
                                {
                                    newType &= ~DiskType.Thin;
                                    newType &= ~(DiskType.Raw | DiskType.Raw_Virtual);
                                    newType &= ~(DiskType.Raw | DiskType.Raw_Physical);
                                    newType |= DiskType.Thick;
                                }
                                else if (key == keyDisk && keyValue[1].ToLower() == "rdm-p")
                                {
                                    newType &= ~DiskType.Thick;
                                    newType &= ~DiskType.Thin;
                                    newType &= ~DiskType.Raw_Physical;
                                    newType |= DiskType.Raw;
                                    newType |= DiskType.Raw_Physical;
                                }
                                else if (key == keyDisk && keyValue[1].ToLower() == "rdm-v")
                                {
                                    newType &= ~DiskType.Thick;
                                    newType &= ~DiskType.Thin;
                                    newType &= ~DiskType.Raw_Virtual;
                                    newType |= DiskType.Raw;
                                    newType |= DiskType.Raw_Virtual;
                                }
                                else
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key + " type", keyValue[1]);
                                    return null;
                                }
                                isTypeModify = true;
                            }
                            else if (keyValue[0].ToLower() == "independent")
                            {
                                if ((machine.Type & MachineType.VMware) != MachineType.VMware)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, machine.Name, "independent");
                                    return null;
                                }

                                if (keyValue[1].ToLower() == "persistent")
                                {
                                    newType &= ~DiskType.Independent_RO;
                                    newType |= DiskType.Independent_RW;
                                }
                                else if (keyValue[1].ToLower() == "nonpersistent")
                                {
                                    newType &= ~DiskType.Independent_RW;
                                    newType |= DiskType.Independent_RO;
                                }
                                else if (keyValue[1].ToLower() == "none")
                                {
                                    newType &= ~DiskType.Independent_RW;
                                    newType &= ~DiskType.Independent_RO;
                                }
                                else
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, key + " independent", keyValue[1]);
                                    return null;
                                }
                                isIndependentModify = true;
                            }
                            else if (keyValue[0].ToLower() == "ctrl")
                            {
                                // The system disk cannot take ctrl or position. For extended disks
                                // these parts only choose the disk and are otherwise ignored here.
                                if (key == keySysDisk)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyValue[0]);
                                    return null;
                                }
                            }
                            else if (keyValue[0].ToLower() == "position")
                            {
                                if (key == keySysDisk)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", keyValue[0]);
                                    return null;
                                }
                            }
                            else if (Array.Exists(allocationParam, k => k == keyValue[0].ToLower()))
                            {
                                if (!Utility.SetDiskAllocation(this, returnStorageProfile, keyValue[0], keyValue[1]))
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, key + " modify", keyValue[0]);
                                return null;
                            }
                        }
                    }

                    // Merging: when only type was given, the old independent bits are kept; when
                    // only independent was given, the old type bits are kept. For example, current
                    // Thick|Independent_RW with "independent=none" becomes Thick.
                    if (isTypeModify || isIndependentModify)
                    {
                        if (!isTypeModify)
                            newType |= oldType;

                        if (!isIndependentModify)
                            newType |= oldIndependent;

                        // ChangeDiskType replaces only the seven type and independent flags, so
                        // any other bits of the current disk type survive.
                        returnStorageProfile.DiskType = ChangeDiskType(returnStorageProfile.DiskType, newType);

                        // If any old type flag is missing from the result, the type changed. That
                        // change is refused on a DiffClone system disk, on machines with neither
                        // the VMware nor the HyperV flag, from thick to thin on VMware machines,
                        // from thin or thick to raw, and from raw to anything.
                        if ((oldType & returnStorageProfile.DiskType) != oldType)
                        {
                            if (returnStorageProfile.Type == StorageType.SystemDisk && ((machine.MachineSubType & MachineSubType.DiffClone) == MachineSubType.DiffClone))
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotModified, key + " type");
                                return null;
                            }
                            else if ((machine.Type & MachineType.VMware) != MachineType.VMware && (machine.Type & MachineType.HyperV) != MachineType.HyperV)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, machine.Name, "type");
                                return null;
                            }

                            if ((returnStorageProfile.DiskType & DiskType.Thin) == DiskType.Thin &&
                                ((machine.Type & MachineType.VMware) == MachineType.VMware) &&
                                ((oldType & DiskType.Thick) == DiskType.Thick))
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotModified, key + " type");
                                return null;
                            }

                            if (((oldType & DiskType.Thick) == DiskType.Thick) || ((oldType & DiskType.Thin) == DiskType.Thin))
                            {
                                if ((returnStorageProfile.DiskType & DiskType.Raw_Physical) == DiskType.Raw_Physical ||
                                    (returnStorageProfile.DiskType & DiskType.Raw_Virtual) == DiskType.Raw_Virtual)
                                {
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotModified, key + " type");
                                    return null;
                                }
                            }
                            if ((oldType & DiskType.Raw_Physical) == DiskType.Raw_Physical ||
                                (oldType & DiskType.Raw_Virtual) == DiskType.Raw_Virtual)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotModified, key + " type");
                                return null;
                            }
                        }

                        DiskType newIndependent = oldType & (DiskType.Independent_RW | DiskType.Independent_RO);
                        DiskType oldIndependent2 = returnStorageProfile.DiskType & (DiskType.Independent_RW | DiskType.Independent_RO);

                        if ((newIndependent != DiskType.None) && (newIndependent != oldIndependent2) && ((machine.Type & MachineType.HyperV) == MachineType.HyperV))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotModified, key + " independent");
                            return null;
                        }

                        if ((newIndependent != oldIndependent2) && ((returnStorageProfile.DiskType & DiskType.Raw_Physical) == DiskType.Raw_Physical))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " independent");
                            return null;
                        }
                    }

                    // A size change is refused when the resulting disk is raw, even if size was
                    // given before type in the request.
                    if (isSizeChg)
                    {
                        if (((returnStorageProfile.DiskType & DiskType.Raw_Physical) == DiskType.Raw_Physical) ||
                            ((returnStorageProfile.DiskType & DiskType.Raw_Virtual) == DiskType.Raw_Virtual))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, key + " size");
                            return null;
                        }
                    }

                    // Modify is marked only after every check has passed.
                    returnStorageProfile.Request = ProfileRequest.Modify;
                    

                }
                else
                {
                    // An unknown or missing operation word names both option spellings in the
                    // message.
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TypeError, keyDisk + " or " + keySysDisk + " Operation Type", strParamValue);
                    return null;
                }

                // New disks are appended and their new index recorded. Changed disks replace their
                // entry and record its index, which feeds the duplicate check above.
                if (strParamValue == "add" || strParamValue == "connect")
                {
                    idePrf.Add(returnStorageProfile);
                    orderArray.Add(idePrf.Count - 1);
                }
                else
                {
                    idePrf[index] = returnStorageProfile;
                    orderArray.Add(index);
                }
            }
            // Returns every disk of this kind, both changed and unchanged.
            return idePrf.ToArray();
        }

        private bool GetStorageProfileByParameter(string key, List<string> paramList, List<StorageProfile> profileList, Guid vmId, out string ctrlItem, out string positionItem, out ControllerType controller, out int busNumber, out int position, out int index)
        {
            // Every out value is reset first, so callers can read ctrlItem and positionItem for
            // messages even when this returns false.
            ctrlItem = null;
            positionItem = null;
            index = -1;
            position = 0;
            busNumber = 0;
            controller = ControllerType.Unknown;

            // Finds the first part whose text before the first '=' is "ctrl", ignoring case; parts
            // with no '=' never match.
            ctrlItem = paramList.Find(item => {
                string[] keyValue = item.Split('=');
                if (keyValue.Length == 1)
                {
                    return false;
                }
                return keyValue[0].Equals("ctrl", StringComparison.OrdinalIgnoreCase);
            });
            positionItem = paramList.Find(item =>
            {
                string[] keyValue = item.Split('=');
                if (keyValue.Length == 1)
                {
                    return false;
                }
                return keyValue[0].Equals("position", StringComparison.OrdinalIgnoreCase);
            });

            // For extended disks the valid forms are ctrl and position together, ctrl=AutoDetect
            // alone, or neither. The AutoDetect test compares the whole part ignoring case, so
            // "CTRL=autodetect" matches.
            if (key == keyDisk)
            {
                if ((ctrlItem != null && !ctrlItem.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItem == null) ||
                    (ctrlItem == null && positionItem != null) ||
                    (ctrlItem != null && ctrlItem.Equals("ctrl=AutoDetect", StringComparison.OrdinalIgnoreCase) && positionItem != null))
                {
                    return false;
                }
            }
            // The system disk allows neither ctrl nor position.
            if (key == keySysDisk)
            {
                if (ctrlItem != null || positionItem != null)
                {
                    return false;
                }
            }

            string ctrlValue = null;
            string positionValue = null;

            // A ctrl or position part holding a second '=' fails.
            if (ctrlItem != null)
            {
                string[] keyValue  = ctrlItem.Split('=');
                if (keyValue.Length != 2)
                {
                    return false;
                }
                ctrlValue = keyValue[1];
            }
            if (positionItem != null)
            {
                string[] keyValue = positionItem.Split('=');
                if (keyValue.Length != 2)
                {
                    return false;
                }
                positionValue = keyValue[1];
            }

            // Omitted values are passed as null. GetDeviceSlotInformation decides the controller,
            // bus and position, or fails.
            if (!Utility.GetDeviceSlotInformation(ctrlValue, positionValue, vmId, out controller, out busNumber, out position))
            {
                return false;
            }

            // These are copied to locals because C# lambdas cannot capture out parameters.
            ControllerType cntrl = controller;
            int busNum = busNumber;
            int posi = position;
            // index is the first disk in profileList at exactly this slot, or -1 when none is
            // there.
            index = profileList.FindIndex(profile =>
                                             {
                                                 if (profile.ControllerType == cntrl && profile.BusNumber == busNum && profile.Position == posi)
                                                     return true;
                                                 return false;
                                             });

            return true;
        }
        #endregion

        #region band
        /// <summary>
        /// GetNetworkParameter
        /// </summary>
        private NetworkProfile[] GetNetworkParameter(string[] param, Guid vmId)
        {
            // An option given without values returns null without setting a message.
            if (param == null || param.Length <= 0)
            {
                return null;
            }
            // check maps each nic number, as text, to its operation and network in the order
            // given. The expected order is nic=N, then operation=..., then optionally network=...,
            // for example "nic=2", "operation=modify", "network=net1".
            var check = new Dictionary<string, string[]>();
            bool setOprer = false;
            string currNetworkNumber = string.Empty;
            string[] item = null;

            #region PARAM CHECKING AND MAKE CHECK DICTIONARY
            foreach (string param1 in param)
            {
                item = param1.Split('=');
                if (item.Length != 2)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, keyVnet, param1);
                    return null;
                }
                // Keys are matched case-sensitively, because item[0] is not lowered.
                switch (item[0])
                {
                    case "nic":
                        // && binds tighter than ||. A new nic= fails when an earlier nic has no
                        // operation yet, or when the same nic number appears again.
                        if (check.Count > 0 && !setOprer || check.ContainsKey(item[1]))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyVnet);
                            return null;
                        }
                        currNetworkNumber = item[1];
                        check[currNetworkNumber] = new string[2];
                        check[currNetworkNumber][0] = null;
                        check[currNetworkNumber][1] = null;
                        setOprer = false;
                        break;
                    case "operation":
                        // operation and network each need a preceding nic= and may be given only
                        // once per nic.
                        if (!check.ContainsKey(currNetworkNumber) || check[currNetworkNumber][0] != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyVnet);
                            return null;
                        }
                        check[currNetworkNumber][0] = item[1];
                        setOprer = true;
                        break;
                    case "network":
                        if (!check.ContainsKey(currNetworkNumber) || check[currNetworkNumber][1] != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyVnet);
                            return null;
                        }
                        check[currNetworkNumber][1] = item[1];
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyVnet, item[0]);
                        return null;
                }
            }
            // The last nic given must also have an operation.
            if (!setOprer)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyVnet);
                return null;
            }
            #endregion


            #region  GatherInformation
            NetworkProfile[] result= null;
            if (vmId != Guid.Empty)
            {
                // The current NICs of the machine are the starting list, so the result describes
                // every NIC, not only the changed ones.
                result = proxy.GetMachineProfile(ElementType.Machine, vmId, Guid.Empty).NetworkProfiles;
            }
            List<NetworkProfile> networkList = result != null ? new List<NetworkProfile>(result) : new List<NetworkProfile>();
            foreach (KeyValuePair<string, string[]> kvp in check)
            {
                int nicno;
                // The nic value must be an integer; it is matched against IndexId. An unknown
                // number creates a new profile, which is added to the list at the end of the
                // iteration.
                if (!int.TryParse(kvp.Key, out nicno))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-vnet nic", kvp.Key);
                    return null;
                }
                var target = networkList.Find(p =>
                {
                    return p.IndexId.Equals(nicno);
                }
                );

                bool isExist = false;
                if (target == null)
                {
                    target = new NetworkProfile();
                    target.IndexId = nicno;
                }
                else
                {
                    isExist = true;
                }

                switch (kvp.Value[0].ToLower())
                {
                    case "modify":
                        // modify without a network detaches the NIC: the device is set empty and
                        // inactive, with Add for a new NIC or Modify for an existing one.
                        if (string.IsNullOrEmpty(kvp.Value[1]))
                        {
                            target.ConnectedDevice = string.Empty;
                            target.ActiveState = false;
                            target.Request = isExist ? ProfileRequest.Modify : ProfileRequest.Add;
                        }
                        else
                        {
                            // Naming the device the NIC already uses leaves it unchanged, and its
                            // Request is not touched.
                            if (kvp.Value[1] == target.ConnectedDevice)
                            {
                                break;
                            }
                            string name = null;
                            // The network must equal, case-sensitively, a VLAN name known to the
                            // hosting VM server. A new NIC also gets the NetworkAdapter type.
                            MachineDetail vmServer = proxy.GetVMServerMachineByVMMachineId(vmId);
                            foreach (DeviceVlan network in proxy.EnumerateDeviceVlanByVMServerId(vmServer.Machine.Identifier))
                            {
                                Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, "Network Name = {0}", network.Name));
                                if (kvp.Value[1].Equals(network.Name, StringComparison.CurrentCulture))
                                {
                                    name = network.Name;
                                    break;
                                }
                            }
                            if (name == null)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "-vnet network", kvp.Value[1]);
                                return null;
                            }
                            target.ConnectedDevice = name;
                            if (!isExist)
                            {
                                target.Type = NetworkType.NetworkAdapter;
                            }
                            target.ActiveState = true;
                            target.Request = isExist ? ProfileRequest.Modify : ProfileRequest.Add;
                        }
                        break;
                    // delete, connect and disconnect need an existing NIC and refuse a network=
                    // value.
                    case "delete":
                        if (!isExist)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-vnet operation", kvp.Value[0]);
                            return null;
                        }
                        if (!string.IsNullOrEmpty(kvp.Value[1]))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyVnet, "network");
                            return null;
                        }
                        target.Request = ProfileRequest.Remove;
                        break;
                    case "connect":
                        if (!isExist)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-vnet operation", kvp.Value[0]);
                            return null;
                        }
                        if (!string.IsNullOrEmpty(kvp.Value[1]))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyVnet, "network");
                            return null;
                        }
                        target.ActiveState = true;
                        target.Request = ProfileRequest.Connect;
                        break;
                    case "disconnect":
                        if (!isExist)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-vnet operation", kvp.Value[0]);
                            return null;
                        }
                        if (!string.IsNullOrEmpty(kvp.Value[1]))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyVnet, "network");
                            return null;
                        }
                        target.ActiveState = false;
                        target.Request = ProfileRequest.Disconnect;
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-vnet operation", kvp.Value[0]);
                        return null;
                }
                if (!isExist)
                {
                    networkList.Add(target);
                }
            }
            #endregion
            // Sorted ascending, the NIC numbers must run 1, 2, 3 and on without gaps and must not
            // exceed MaxNICNumber. With NICs 1 and 2, adding nic=4 fails at 4 because counter is
            // then 3.
            networkList.Sort((p1, p2) => p1.IndexId.CompareTo(p2.IndexId));
            var counter = 1;
            foreach (var net in networkList)
            {
                if (counter > Utility.MaxNICNumber)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-vnet nic", counter);
                    return null;
                }
                if (counter != net.IndexId)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-vnet nic", net.IndexId);
                    return null;
                }
                counter++;
            }
            // Sorted descending, removals must form an unbroken run from the highest number down.
            // With NICs 1 to 3, deleting 3 passes, but deleting 2 alone fails, because NIC 3 is
            // met first and is not removed.
            networkList.Sort((p1, p2) => p2.IndexId.CompareTo(p1.IndexId));
            var deleteFlg = ProfileRequest.Remove;
            foreach (var net in networkList)
            {
                if (deleteFlg != ProfileRequest.Remove)
                {
                    if (net.Request != ProfileRequest.Remove)
                    {
                        continue;
                    }
                    else
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-vnet operation", "delete");
                        return null;
                    }
                }
                deleteFlg = net.Request;
            }
            // The returned array is in descending IndexId order.
            return networkList.ToArray();
        }

        /// <summary>
        /// Debug log
        /// </summary>
        private void PrintDebugLog()
        {
            // Any exception during logging is caught and printed to the console, so debug output
            // can never stop the update.
            try
            {
                Logger.DebugLogging(string.Format(" * Resource Path : {0}", path));
                if (profile.ComputerSystemProfile != null)
                {
                    Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Machine Request : {0}, Name : {1}, Cost : {2}", profile.ComputerSystemProfile.Request.ToString(), profile.ComputerSystemProfile.Name, profile.ComputerSystemProfile.Cost));
                }
                if (profile.CpuProfile != null)
                {
                    Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Cpu Request : {0}, Count : {1}, Share : {2}, limit : {3}", profile.CpuProfile.Request.ToString(), profile.CpuProfile.VirtualQuantity, profile.CpuProfile.Weight, profile.CpuProfile.Limit));
                }
                if (profile.MemoryProfile != null)
                {
                    Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Mem Request : {0}, Size : {1}, Share : {2}", profile.MemoryProfile.Request.ToString(), profile.MemoryProfile.VirtualQuantity, profile.MemoryProfile.Weight));
                }
                if (profile.StorageProfiles != null)
                {
                    foreach (StorageProfile storage in profile.StorageProfiles)
                    {
                        // One line per storage request, including the slot address and the
                        // allocation values.
                        Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * Storage Request : {0}, Size : {1}, DiskType : {2}, Location : {3}, datastoretag : {4}, Contoller : {5}, BusNumber {6}, Position {7}, Share : {8}, Reservation : {9}, limit : {10}", storage.Request.ToString(), storage.Size.ToString(), storage.DiskType.ToString(), storage.Location, storage.Condition, storage.ControllerType, storage.BusNumber, storage.Position, storage.Weight, storage.Reservation, storage.Limit));
                    }
                }
                if (profile.NetworkProfiles != null && profile.NetworkProfiles.Length > 0)
                {
                    foreach (NetworkProfile nw in profile.NetworkProfiles)
                    {
                        Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, " * NIC No. : {0} ConnectedDevice : {1}, Request : {2}, Type : {3}, ActiveState : {4}", nw.IndexId, nw.ConnectedDevice,nw.Request,nw.Type,nw.ActiveState));
                        if (nw.TrafficShapingPolicies != null)
                        {
                            // Traffic-shaping policies are logged under their NIC, so the output
                            // shows the band-control merge done in Invoke.
                            foreach (TrafficShapingPolicy tsp in nw.TrafficShapingPolicies)
                            {
                                Logger.DebugLogging(string.Format(CultureInfo.CurrentCulture, "                 BandControl : {0}, Type : {1}, Ave : {2}, Peak : {3}, Burst : {4}",
                                    tsp.BandControl, tsp.Type, tsp.AverageBandwidth, tsp.PeakBandwidth, tsp.BurstSize
                                ));
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Debug logging failed. {0}", ex.Message);
            }
        }
        #endregion
        #region property
        /// <summary>
        /// ChangeDiskType
        /// </summary>
        /// <returns>The disk type with the changeable flags taken from the new type.</returns>
        private DiskType ChangeDiskType(DiskType oldType, DiskType newType)
        {
            // These seven flags are the only ones a disk modification may change.
            DiskType[] changeFieldArray = {
                DiskType.Thin,
                DiskType.Thick,
                DiskType.Raw,
                DiskType.Raw_Physical,
                DiskType.Raw_Virtual,
                DiskType.Independent_RO,
                DiskType.Independent_RW
            };

            // First clears all seven from the current value, then sets those present in newType.
            // For example, current Thick plus some unrelated flag, with newType Thin, gives Thin
            // plus that unrelated flag.
            foreach (DiskType changeField in changeFieldArray)
            {
                oldType &= ~changeField;
            }

            foreach (DiskType changeField in changeFieldArray)
            {
                if ((newType & changeField) == changeField)
                {
                    oldType |= changeField;
                }
            }

            return oldType;
        }
        /// <summary>
        /// Get -property parameters
        /// </summary>
        /// <param name="parameterArray">Parameter value</param>
        /// <returns>true in case of success, false in case of failure.</returns>
        private bool GetPropertyParameter(string[] parameterArray)
        {
            // The machine must still exist before its custom properties are read.
            ZenvoNor.Model.Machine machine = proxy.QueryMachine(virtualMachineId);
            if (machine == null)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, path);
                return false;
            }
            if (parameterArray == null || parameterArray.Length < 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            string operItem,name,value;

            //Set Machine's Custom Property to new profile
            List<CustomProperty> newProperties = new List<CustomProperty>();
            //get current custome properties
            var oldProperties = Context.Instance.Proxy.EnumerateCustomPropertyByType(virtualMachineId, CustomPropertyType.Virtualization);
            // The machine's current virtualization properties are copied into new objects targeted
            // at the machine profile. The full list, not only the changes, is written to the
            // profile at the end.
            foreach (var oldProp in oldProperties)
            {
                CustomProperty prop = new CustomProperty();
                prop.TargetType = ElementType.MachineProfile; ;
                prop.Name = oldProp.Name;
                prop.Value = oldProp.Value;
                prop.Type = oldProp.Type;
                newProperties.Add(prop);
            }
            CustomProperty targetProp = null;

            // Each entry is one request of two or three comma parts: an operation word, name=...,
            // and an optional value=..., for example "add,name=owner,value=ops".
            var argValue = Utility.GetJoinedStringArrayByComma(parameterArray, ',');
            var nameList = new List<string>();

            foreach (string param in argValue)
            {
                Logger.DebugLogging(string.Format("parameter = {0}", param));
                operItem = string.Empty;
                var paramValues = param.Split(',');

                if (paramValues.Length !=2 && paramValues.Length!=3)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }

                foreach (var item in paramValues)
                {
                    // As with disks, the first part with no '=' after its first character is the
                    // operation word, in lower case.
                    if (item.IndexOf('=') <= 0)
                    {
                        operItem = item.ToLower();
                        break;
                    }
                }

                // A request that has no operation word fails here.
                if (string.IsNullOrEmpty(operItem))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "-property Operation Type", operItem);
                    return false;
                }

                name = null;
                value = null;
                //get operation paramerter
                foreach (var item in paramValues)
                {
                    // name and value keys ignore case. A value that contains '=' fails, because
                    // the split then gives more than two pieces.
                    if (item.IndexOf('=') > 0)
                    {
                        var keyValue = item.Split('=');
                        Logger.DebugLogging(string.Format("item = {0}", keyValue[0].ToLower()));
                        if (keyValue.Length != 2 || string.IsNullOrEmpty(keyValue[0]) || string.IsNullOrEmpty(keyValue[1]))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedOption, "name/value", keyProperty);
                            return false;
                        }
                        switch (keyValue[0].ToLower())
                        {
                            case "name":
                                name = keyValue[1];
                                Logger.DebugLogging(string.Format("name = {0}", name));
                                break;
                            case "value":
                                value = keyValue[1];
                                Logger.DebugLogging(string.Format("value = {0}", value));
                                break;
                            default:
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedOption, "name/value", keyProperty);
                                return false;
                        }
                    }
                }
                // Every request needs a name.
                if (string.IsNullOrEmpty(name))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedOption, "name/value", keyProperty);
                    return false;
                }
                // The same name may appear only once per command. That check is case-sensitive,
                // while the lookups below ignore case.
                if (nameList.Count != 0 && nameList.Contains(name))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "name",name);
                    return false;
                }
                nameList.Add(name);

                //operation
                switch (operItem)
                {
                    case "add":
                        // add needs a value and refuses a name that already exists, ignoring case.
                        if (string.IsNullOrEmpty(value))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedOption, "name/value", keyProperty);
                            return false;
                        }
                        foreach (CustomProperty addProp in newProperties)
                        {
                            if (string.Compare(addProp.Name, name, true) == 0)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "name", name);
                                return false;
                            }
                        }
                        // New properties are created with the Virtualization type and the
                        // MachineProfile target, matching the copied ones.
                        CustomProperty newProp = new CustomProperty();
                        newProp.TargetType = ElementType.MachineProfile;
                        newProp.Name = name;
                        newProp.Value = value;
                        newProp.Type = CustomPropertyType.Virtualization;
                        newProperties.Add(newProp);
                        break;
                    case "delete":
                    case "modify":
                        // delete and modify both need an existing property, found ignoring case.
                        targetProp = null;
                        foreach (CustomProperty delProp in newProperties)
                        {
                            if (string.Compare(delProp.Name, name, true) == 0)
                            {
                                targetProp = delProp;
                                break;
                            }
                        }
                        if (targetProp == null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, "name", name);
                            return false;
                        }

                        if (operItem == "delete")
                        {
                            // delete removes the property from the list that will be sent; modify
                            // needs a value and overwrites it in place.
                            newProperties.Remove(targetProp);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(value))
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedOption, "name/value", keyProperty);
                                return false;
                            }
                            targetProp.Value = value;
                        }
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "-property Operation Type", operItem);
                        return false;
                }
            }
            // More than 100 properties after all requests are applied is refused, even if the
            // machine already had them.
            if (newProperties.Count > 100)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.CountOverError, keyProperty);
                return false;
            }
            // The properties profile is created when this is the first property change.
            if (profile.CustomSettingProfile == null)
            {
                profile.CustomSettingProfile = new CustomSettingProfile();
            }
            profile.CustomSettingProfile.Properties = newProperties.ToArray();
            return true;
        }
        #endregion

        #endregion

        #region コンストラクタ
        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateVMSetting()
        {

        }
        #endregion

    }
}
