/*
 * Serves the detail view of one disk array as JSON, choosing what to do from the "action" request
 * value. Page_Load checks the id and gets the storage manager. It handles releasing the array
 * before anything else is loaded, then loads the array detail. A few actions write their own small
 * JSON reply and return. The others fall through and rebuild the full set of tables: storage pool
 * tags, disk volumes, storage pools, event history, base info, usage and ports. Order matters in
 * that rebuild: building the storage pool list adds pool totals and capacity flags into page
 * fields, and the usage table copies those fields when it is created. Each list view is saved by
 * name so a later "regularlyupdate" request can read it back and compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using ZenvoNor;
using ZenvoNor.Model;

using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Perspective.Resource;

using Model = ZenvoNor.Model;

using WebConsole.Web.Auth.ASP;

public class Resource_Storage_Action_DiskArrayDetailAction : SSCPage
{
    /// <summary>
    /// Named after the page type's short name, so log entries from this page share one logger name.
    /// </summary>
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Storage_Action_DiskArrayDetailAction).Name);
    private int spCount = 0;
    /// <summary>
    /// Totals summed over the array's storage pools by InitStoragePoolListTable. They start at zero
    /// for each page instance and are only ever added to. InitUsageInfoTable reads them, so they
    /// hold real totals only after the pool list has been built.
    /// </summary>
    private long spsize = 0;
    private long spusage = 0;
    private long physicalsize = 0;
    private long consumedsize = 0;
    /// <summary>
    /// These flags turn on when any single pool reaches 60 or 80 percent consumed of its physical
    /// size, and they never turn off. They track individual pools, not the totals.
    /// </summary>
    private bool isExist_Over60 = false;
    private bool isExist_Over80 = false;
    /// <summary>
    /// Total disk volume count of the array, managed or not. It is set in Page_Load from the detail
    /// and shown next to the managed count in the usage table.
    /// </summary>
    private int allDvCount = 0;

    /// <summary>
    /// Typed view of the request's profile object. The cast fails if the context holds a different
    /// profile type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// Typed view of the running application instance, cast from the request context.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    #region System event handler

    /// <summary>
    /// Entry point for every request to this page. Failures to find the array surface as
    /// SSCWebException with the "does not exist" message, logged first.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Guid id = Guid.Empty;
        IStorageManager manager = null;

        Hashtable table = new Hashtable();
        Hashtable registTable = new Hashtable();

        // A missing or unconvertible id is treated the same as an id that equals Guid.Empty: no
        // array is looked up and the request ends with an exception.
        id = SSCUtility.StringToGuid(Request["id"]);
        if (id == Guid.Empty)
        {
            logger.Error("Can not get the specified disk array.");
            string message = Resources.Messages.Msg_Error_NoExsit;
            throw new SSCWebException(message);
        }

        // The manager is looked up by the interface's short name, and the "as" cast gives null if
        // the registered object has another type. Every later storage call in this request goes
        // through it.
        manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        // change managed status
        string action = Request["action"];
        // Releasing is handled before the detail is loaded, so it works even if no detail could be
        // loaded. The array is set back to Discovered, and the reply carries only the tree node id
        // for the disk array category, so the client can move to that node.
        if ("releasediskarray".Equals(action))
        {
            manager.ChangeDiskArrayManagedStatus(ManagedStatus.Discovered, new Guid[] { id });
            table.Add("returnid", TreeNodeIdUtility.GetNodeIdByType((int)ResourceTreeNodeType.DiskArray));
            Response.Write(JsonSerializer.GetInstance().ToJson(table));
            return;
        }

        // enumerate disk array detail
        Model.DiskArrayDetail diskArrayDetail = null;
        // The detail lookup can return null for an id that parses but matches nothing. That case
        // gets the same error as a bad id.
        diskArrayDetail = manager.GetDiskArrayDetail(id);
        if (diskArrayDetail == null)
        {
            logger.Error("Can not get the specified disk array.");
            string message = Resources.Messages.Msg_Error_NoExsit;
            throw new SSCWebException(message);
        }

        DiskArray diskArray = null;
        // The plain array record is used only for the storage pool tag list below; every other
        // table uses the detail.
        diskArray = manager.QueryDiskArray(id);

        // Must be set before InitUsageInfoTable runs, because the usage model copies the value
        // when it is built.
        allDvCount = diskArrayDetail.AllDiskVolumeCount;

        // A null or unknown action matches no case and goes straight to the full rebuild below.
        // "share", "unshare", "releasediskvolume", "deleteDiskVolume", "show" and "treetopology"
        // also fall through after their own step. The edit, tag, integrated topology and error
        // reset cases write their own reply and return.
        switch (action)
        {
            // Periodic refresh returns only change information for the two list tables. It works
            // from the views saved by an earlier full build and does not save new ones.
            case "regularlyupdate":
                registTable.Add("diskvolumelist", RegularlyUpdate(diskArrayDetail, "diskvolumelisttable"));
                registTable.Add("storagepoollist", RegularlyUpdate(diskArrayDetail, "storagepoollisttable"));
                Response.Write(JsonSerializer.GetInstance().ToJson(registTable));
                return;

            case "show":
                // The page-size combo boxes are seeded from the request so the chosen sizes
                // survive the reload. The edit flag tells the client whether the array allows
                // editing.
                table.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                table.Add("displayCountCombBoxPortList", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBoxPortList", Request["displayCountCombBoxPortList"], "Resource", "Storage.List.Port.PageSizes"));
                table.Add("displayCountCombBoxStoragePoolTag", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBoxStoragePoolTag", Request["displayCountCombBoxStoragePoolTag"], "Resource", "Storage.List.StoragePoolTag.PageSizes"));
                table.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", Request["maxRow"], "Resource", "Storage.Detail.PageSizes"));
                table.Add("displayCountCombBoxStoragePool", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBoxStoragePool", Request["StoragePoolmaxRow"], "Resource", "Storage.Detail.StoragePool.PageSizes"));
                table.Add("diskarraytype", diskArrayDetail.Type);
                table.Add("editdiskarrayflag", GetDiskarrayEditFlag(diskArrayDetail));

                break;
            // Header data is added only when the request comes from the topology view. The tree
            // itself is added for every request of this type.
            case "treetopology":
                if (Request["from"] == "topology")
                {
                    table.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    table.Add("diskarraytype", diskArrayDetail.Type);
                    table.Add("editdiskarrayflag", GetDiskarrayEditFlag(diskArrayDetail));
                }
                table.Add("topologyTree", GetTopologyTree(diskArrayDetail));
                break;
            // The release runs before the tree is built, and GetTopologyTree re-queries the array,
            // so the tree already leaves out the released volumes. The detail is fetched again so
            // the base and usage tables below also show the new state.
            case "releasediskvolume":
                ReleaseDiskVolume();
                table.Add("topologyTree", GetTopologyTree(diskArrayDetail));
                // Replaces the detail loaded earlier; the tables built after the switch use this
                // fresh object.
                diskArrayDetail = manager.GetDiskArrayDetail(id);
                break;
            // Both share and unshare take a comma-style id list from "selected". After it, the
            // tables are rebuilt, and the volume and pool lists query the manager again.
            case "share":
                Guid[] volumeids = SSCUtility.StringToGuidArray(Request["selected"]);
                StorageUtility.ShareDiskVolume(volumeids);
                break;
            case "unshare":
                Guid[] volumeid = SSCUtility.StringToGuidArray(Request["selected"]);
                StorageUtility.UnShareDiskVolume(volumeid);
                break;
            // The four edit actions each write their own JSON and return, so no list views are
            // rebuilt or saved for them.
            case "editstoragepool":
                initStoragePoolEditPage(diskArrayDetail);
                return;
            case "editdiskvolume":
                initDiskVolumeEditPage(diskArrayDetail);
                return;
            case "editstoragepooltag":
                UpdateStoragePoolTag(diskArrayDetail);
                return;
            case "editdiskvolumetag":
                UpdateDiskVolumeTag(diskArrayDetail);
                return;
            // The array id is parsed again from the same "id" parameter, so it equals id. Volumes
            // to delete come from "diskVolumeIds".
            case "deleteDiskVolume":
                Guid[] diskVolumeId = SSCUtility.StringToGuidArray(Request["diskVolumeIds"]);
                var objectId = SSCUtility.StringToGuid(Request["id"]);
                manager.DeleteDiskVolume(objectId, diskVolumeId);
                break;
            // Same header rule as "treetopology". The reply carries the integrated topology for
            // this array and none of the list tables.
            case "integratedtopology":
                if (Request["from"] == "topology")
                {
                    table.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    table.Add("diskarraytype", diskArrayDetail.Type);
                    table.Add("editdiskarrayflag", GetDiskarrayEditFlag(diskArrayDetail));
                }
                table.Add("sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology(id, IntegratedTopologyNodeType.DiskArray));
                Response.Write(JsonSerializer.GetInstance().ToJson(table));
                return;
            // Resets the array's hardware status and echoes the raw id string back, so the client
            // can tell which array was reset.
            case "errorreset":
                ErrorResetDiskArray();
                table.Add("id", Request["id"]);
                Response.Write(JsonSerializer.GetInstance().ToJson(table));
                return;
        }

        // Each page size comes from a request value checked against a named size list in the
        // "Resource" settings. These sizes set how many rows each list view pages.
        int maxRow = SSCUtility.GetCurrentPageSize(Request["displayCountCombBoxPortList"], "Resource", "Storage.List.StoragePoolTag.PageSizes");
        int maxRow2 = SSCUtility.GetCurrentPageSize(Request["displayCountCombBoxStoragePoolTag"], "Resource", "Storage.List.StoragePoolTag.PageSizes");
        int maxRow3 = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.Detail.PageSizes");
        int maxRow4 = SSCUtility.GetCurrentPageSize(Request["StoragePoolmaxRow"], "Resource", "Storage.Detail.StoragePool.PageSizes");

        // Only this list uses the plain array record; the two lists after it use the detail.
        SSCTableView storagePoolTagListTable = CreateStoragePoolTagListView(diskArray, maxRow2);
        SSCTableView diskVolumeListView = CreateDiskVolumeListView(diskArrayDetail, maxRow3);
        // Must run before the usage table is built. Building the pool list fills spsize, spusage,
        // physicalsize, consumedsize and the over-60 and over-80 flags, and the usage model takes
        // a copy of them when it is created.
        SSCTableView storagePoolListView = CreateStoragePoolListView(diskArrayDetail, maxRow4);

        table.Add("eventhistorytable", StorageUtility.InitEventHistoryListTable(id, ElementType.DiskArray));

        table.Add("storagepooltaglisttable", storagePoolTagListTable);
        table.Add("diskvolumelisttable", diskVolumeListView);
        table.Add("storagepoollisttable", storagePoolListView);

        //set policy info
        {
            IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
            PolicyCollection policy = policyManager.EnumeratePolicyOfTarget(id, ElementType.DiskArray);
            table.Add("baseinformationtable", InitBaseInfoTable(diskArrayDetail, policy));
        }

        // create usage information table
        table.Add("usageinformationtable", InitUsageInfoTable(diskArrayDetail));

        // Saving with the flag set stores the views under these names. A later "regularlyupdate"
        // request finds them through GetCurrentPageRows and GetDetailTableView under
        // "diskvolumelisttable" and "storagepoollisttable".
        SSCUtility.SaveDetailTableView(storagePoolTagListTable, "stroagepooltaglisttable", true);
        SSCUtility.SaveDetailTableView(diskVolumeListView, "diskvolumelisttable", true);
        SSCUtility.SaveDetailTableView(storagePoolListView, "storagepoollisttable", true);

        // create the port list table
        if (diskArrayDetail.Type != "NetAppStorage")
        {
            // Ports are listed for every array type except this one named type. For that type the
            // reply has no "portlisttable" entry, so the client must allow for it being missing.
            DevicePort[] devicePorts = manager.EnumerateDevicePortByDiskArrayId(id);
            SSCTableView portListView = CreatePortListView(devicePorts, maxRow);

            table.Add("portlisttable", portListView);
        }

        // Single JSON reply holding every table and header value gathered in this request.
        Response.Write(JsonSerializer.GetInstance().ToJson(table));
    }

    /// <summary>
    /// Edit permission depends on the array type and the parsed manufacturer. The detail object is
    /// passed in as a DiskArray.
    /// </summary>
    private bool GetDiskarrayEditFlag(Model.DiskArray diskArray)
    {
        ManufacturerId manufactuerId = ManufacturerId.Unknown;

        // On failure Enum.TryParse leaves default(ManufacturerId), which need not be Unknown, so
        // Unknown is set again here. A numeric string that happens to match an enum value also
        // parses.
        if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufactuerId))
        {
            manufactuerId = ManufacturerId.Unknown;
        }

        // The answer comes entirely from StorageUtility.IsEditDiskArray. The if/else only passes
        // its boolean through.
        if (StorageUtility.IsEditDiskArray(diskArray.Type, manufactuerId))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// get disk array topology tree
    /// </summary>
    /// <param name="diskArray"></param>
    /// <returns></returns>
    private SSCTreeNode GetTopologyTree(DiskArrayDetail diskArray)
    {
        // The array is looked up again by identifier, so the tree shows the current state even if
        // the detail was loaded before a change in this request. The root node is the hierarchy's
        // top entry.
        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        DiskArray array = manager.QueryDiskArray(diskArray.Identifier);
        StorageTopologyHierarchy topologyHierarchy = manager.EnumerateStorageTopologyHierarchyByDiskArray(array);
        SSCTreeNode parentNode = CreateTreeNode(topologyHierarchy);
        CreateTreeNodeByStorageTopologyHierarchy(parentNode, topologyHierarchy.NestedNodeList);
        return parentNode;
    }

    /// <summary>
    /// create topology node tree
    /// </summary>
    /// <param name="parentNode"></param>
    /// <param name="topologyChildren"></param>
    private void CreateTreeNodeByStorageTopologyHierarchy(SSCTreeNode parentNode, StorageTopologyHierarchy[] topologyChildren)
    {
        // Recursive depth-first walk. A null child list marks a leaf, and the recursion ends at
        // the depth of the hierarchy.
        if (topologyChildren != null)
        {
            foreach (StorageTopologyHierarchy child in topologyChildren)
            {
                // Only children with the Managed flag are added. When a child lacks it, its whole
                // subtree is dropped as well, even if nodes below it are managed.
                if ((child.NodeStatus & NodeStatus.Managed) == NodeStatus.Managed)
                {
                    SSCTreeNode childNode = CreateTreeNode(child);
                    parentNode.Add(childNode);
                    CreateTreeNodeByStorageTopologyHierarchy(childNode, child.NestedNodeList);
                }
            }
        }
    }

    /// <summary>
    /// create a node
    /// </summary>
    /// <param name="diskArrayTopology"></param>
    /// <returns></returns>
    private SSCTreeNode CreateTreeNode(StorageTopologyHierarchy diskArrayTopology)
    {
        // Builds one tree node from a hierarchy entry. A node type not listed in the switch gives
        // a node with only the no-op action set.
        SSCTreeNode node = new SSCTreeNode();
        switch (diskArrayTopology.NodeType)
        {
            case StorageTopologyNodeType.DiskArray:
                node.text = diskArrayTopology.NodeData.ArrayName;
                // The status flags are tested in order, and the first match wins: Normal, then
                // Error, then Warning, then DeletePending. So a status with both Normal and Error
                // shows the normal icon. DeletePending shares the warning icon, and no matching
                // flag gives the unknown icon.
                if ((diskArrayTopology.NodeStatus & NodeStatus.Normal) == NodeStatus.Normal)
                {
                    node.icon = (string)GetGlobalResourceObject("Images", "Img_DiskArray");
                }
                else if ((diskArrayTopology.NodeStatus & NodeStatus.Error) == NodeStatus.Error)
                {
                    node.icon = (string)GetGlobalResourceObject("Images", "Img_DiskArray_Error");
                }
                else if ((diskArrayTopology.NodeStatus & NodeStatus.Warning) == NodeStatus.Warning)
                {
                    node.icon = (string)GetGlobalResourceObject("Images", "Img_DiskArray_Warning");
                }
                else if ((diskArrayTopology.NodeStatus & NodeStatus.DeletePending) == NodeStatus.DeletePending)
                {
                    node.icon = (string)GetGlobalResourceObject("Images", "Img_DiskArray_Warning");
                }
                else
                {
                    node.icon = (string)GetGlobalResourceObject("Images", "Img_DiskArray_Unknown");
                }
                node.id = "DiskArray" + diskArrayTopology.NodeData.ArrayIdentifier.ToString("N");
                break;
            case StorageTopologyNodeType.DiskVolume:
                // The volume label suffix uses the first matching flag, tested datastore, then
                // RDM, then VVOL. For example, a volume flagged both DataStore and Rdm is shown as
                // "name(datastoreName)".
                if ((diskArrayTopology.NodeData.PartitionType & DiskType.DataStore) == DiskType.DataStore)
                {
                    node.text = diskArrayTopology.NodeData.VolumeName + "(" + diskArrayTopology.NodeData.DatastoreName + ")";
                }
                else if ((diskArrayTopology.NodeData.PartitionType & DiskType.Rdm) == DiskType.Rdm)
                {
                    node.text = diskArrayTopology.NodeData.VolumeName + "(RDM)";
                }
                else if ((diskArrayTopology.NodeData.PartitionType & DiskType.Vvol) == DiskType.Vvol)
                {
                    node.text = diskArrayTopology.NodeData.VolumeName + "(VVOL)";
                }
                else
                {
                    node.text = diskArrayTopology.NodeData.VolumeName;
                }
                node.icon = (string)GetGlobalResourceObject("Images", "Img_DiskVolume");
                node.id = "DiskVolume" + diskArrayTopology.NodeData.VolumeIdentifier.ToString("N");
                break;
            case StorageTopologyNodeType.PhysicalMachine:
                node.text = diskArrayTopology.NodeData.MachineName;
                node.icon = (string)GetGlobalResourceObject("Images", "Img_Unitary_Normal");
                // Machine node ids join the volume id and the machine id. The same machine shown
                // under two volumes therefore gets two different ids, for example
                // "<volume-hex>-<machine-hex>". Volume, pool and array ids instead use a type
                // prefix.
                node.id = diskArrayTopology.NodeData.VolumeIdentifier.ToString("N") + "-" + diskArrayTopology.NodeData.MachineIdentifier.ToString("N");
                break;
            case StorageTopologyNodeType.StoragePool:
                node.text = diskArrayTopology.NodeData.PoolName;
                node.icon = (string)GetGlobalResourceObject("Images", "Img_StoragePool");
                node.id = "StoragePool" + diskArrayTopology.NodeData.PoolIdentifier.ToString("N");
                break;
            case StorageTopologyNodeType.VirtualMachine:
                node.text = diskArrayTopology.NodeData.VmName;
                GetNodeIconByType(node, diskArrayTopology.NodeData.VmMachineType, "VM");
                node.id = diskArrayTopology.NodeData.VolumeIdentifier.ToString("N") + "-" + diskArrayTopology.NodeData.VmIdentifier.ToString("N");
                break;
            case StorageTopologyNodeType.VirtualMachineServer:
                node.text = diskArrayTopology.NodeData.MachineName;
                GetNodeIconByType(node, diskArrayTopology.NodeData.MachineType, "VMS");
                node.id = diskArrayTopology.NodeData.VolumeIdentifier.ToString("N") + "-" + diskArrayTopology.NodeData.MachineIdentifier.ToString("N");
                break;
        }

        // Every node gets a no-op JavaScript link, so clicking it does not navigate.
        node.action = "JavaScript:void(0)";

        return node;
    }

    /// <summary>
    /// set node icon by machine type
    /// </summary>
    /// <param name="node"></param>
    private void GetNodeIconByType(SSCTreeNode node, MachineType machine_type, string virtualType)
    {
        // The image resource key is "Img_" plus the first matching hypervisor flag name, plus
        // virtualType ("VM" or "VMS"), plus "_Normal". When no flag matches, it falls back to the
        // same key as the first tested flag.
        if ((machine_type & MachineType.VMware) == MachineType.VMware)
        {
            node.icon = (string)GetGlobalResourceObject("Images", "Img_Vmware" + virtualType + "_Normal");
        }
        else if ((machine_type & MachineType.HyperV) == MachineType.HyperV)
        {
            node.icon = (string)GetGlobalResourceObject("Images", "Img_HyperV" + virtualType + "_Normal");
        }
        else if ((machine_type & MachineType.Kvm) == MachineType.Kvm)
        {
            node.icon = (string)GetGlobalResourceObject("Images", "Img_Kvm" + virtualType + "_Normal");
        }
        else if ((machine_type & MachineType.Xen) == MachineType.Xen)
        {
            node.icon = (string)GetGlobalResourceObject("Images", "Img_Xen" + virtualType + "_Normal");
        }
        else
        {
            node.icon = (string)GetGlobalResourceObject("Images", "Img_Vmware" + virtualType + "_Normal");
        }
    }

    /// <summary>
    /// update storagepool comment
    /// </summary>
    /// <param name="diskArray">disk array</param>
    private void UpdateStoragePoolTag(DiskArray diskArray)
    {
        // Saves a storage pool's tag, and for arrays with IOPS control also sends changed IOPS
        // settings. Afterwards it rebuilds and returns only the storage pool list.
        Hashtable table = new Hashtable();

        string tag = Request["tag"];
        Guid id = SSCUtility.StringToGuid(Request["targetId"]);

        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        // The tag is saved before, and apart from, any IOPS change, so it is kept even if the IOPS
        // update that follows throws.
        manager.SetTagByStoragePoolId(id, tag);

        bool isiopsEqual = true;
        ManufacturerId manufactuerId = ManufacturerId.Unknown;

        if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufactuerId))
        {
            manufactuerId = ManufacturerId.Unknown;
        }

        Model.StorageProfile storageProfile = new ZenvoNor.Model.StorageProfile();

        // IOPS settings are handled only when both conditions hold: one specific manufacturer, and
        // the array reports IOPS capability. Otherwise isiopsEqual stays true and
        // UpdateStoragePool is never called.
        if (manufactuerId == ManufacturerId.CALTETIX && (diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {
            //update storagepool iops value
            Guid guid = SSCUtility.StringToGuid(Request["targetId"]);
            Model.StoragePool storagePool = manager.GetStoragePoolForResource(guid);
            // The profile was just created, so this only guards against its constructor leaving
            // the dictionary null. Each Add below therefore goes into a fresh dictionary and
            // cannot hit a duplicate key.
            if (storageProfile.ExtendedParameters == null)
            {
                storageProfile.ExtendedParameters = new Dictionary<string, string>();
            }
            storageProfile.PoolId = storagePool.PoolId;
            storageProfile.TargetGuid = diskArray.Identifier;
            storageProfile.ExtendedParameters.Add("IOPS", "UPDATE");
            // Empty guide, limit and reservation values become "0" before they are compared. A
            // missing parameter gives null rather than "", which stays null. The three enable and
            // threshold values are stored exactly as sent, so they must be present for the Equals
            // calls below to work.
            string guide = Request["iopsguid"] == "" ? "0" : Request["iopsguid"];
            storageProfile.ExtendedParameters.Add("IOPSGuide", guide);
            storageProfile.ExtendedParameters.Add("LimitEnable", Request["iopslimitenable"]);
            storageProfile.ExtendedParameters.Add("ReservationEnable", Request["iopsreservationenable"]);
            storageProfile.ExtendedParameters.Add("ReservationControlThreshold", Request["iopsthreshold"]);
            string defaultLimit = Request["iopslimit"] == "" ? "0" : Request["iopslimit"];
            storageProfile.ExtendedParameters.Add("LimitDefault", defaultLimit);
            string defaultReservation = Request["iopsreservation"] == "" ? "0" : Request["iopsreservation"];
            storageProfile.ExtendedParameters.Add("ReservationDefault", defaultReservation);
            storageProfile.ExtendedParameters.Add("StoragePoolIdentifier", storagePool.Identifier.ToString());

            // Each submitted value is compared as text with ToString() of the pool's current
            // value. The first mismatch marks the settings as changed. Because this is a text
            // comparison, "010" against a stored 10 counts as a change.
            if (storageProfile.ExtendedParameters["IOPSGuide"].Equals(storagePool.IOPSGuide.ToString()))
            {
                if (storageProfile.ExtendedParameters["LimitEnable"].Equals(storagePool.LimitEnable.ToString()))
                {
                    if (storageProfile.ExtendedParameters["ReservationEnable"].Equals(storagePool.ReservationEnable.ToString()))
                    {
                        if (storageProfile.ExtendedParameters["ReservationControlThreshold"].Equals(storagePool.ReservationControlThreshold.ToString()))
                        {
                            if (storageProfile.ExtendedParameters["LimitDefault"].Equals(storagePool.LimitDefault.ToString()))
                            {
                                if (storageProfile.ExtendedParameters["ReservationDefault"].Equals(storagePool.ReservationDefault.ToString()))
                                {
                                    isiopsEqual = true;
                                }
                                else
                                {
                                    isiopsEqual = false;
                                }
                            }
                            else
                            {
                                isiopsEqual = false;
                            }
                        }
                        else
                        {
                            isiopsEqual = false;
                        }
                    }
                    else
                    {
                        isiopsEqual = false;
                    }
                }
                else
                {
                    isiopsEqual = false;
                }
            }
            else
            {
                isiopsEqual = false;
            }
        }
        
        // The update is sent only when at least one IOPS value differs from the pool. A call from
        // this branch always carries the IOPS "UPDATE" marker.
        if (!isiopsEqual)
        {
            manager.UpdateStoragePool(storageProfile);
        }

        // create the storagepool list table
        int maxRow = SSCUtility.GetCurrentPageSize(Request["StoragePoolmaxRow"], "Resource", "Storage.Detail.StoragePool.PageSizes");

        // Rebuilding the list goes through InitStoragePoolListTable, which adds to the page totals
        // again. That does not matter here, because no usage table is built on this path.
        SSCTableView poollistview = CreateStoragePoolListView(diskArray, maxRow);
        table.Add("storagepoollisttable", poollistview);
        // save view in session
        SSCUtility.SaveDetailTableView(poollistview, "storagepoollisttable", true);

        Response.Write(JsonSerializer.GetInstance().ToJson(table));
    }

    /// <summary>
    /// update disk volume comment
    /// </summary>
    /// <param name="diskArray">disk array</param>
    private void UpdateDiskVolumeTag(DiskArray diskArray)
    {
        // Saves a disk volume's tag, then possibly renames, resizes or changes the volume's IOPS
        // settings, depending on the array type. Afterwards it rebuilds and returns only the disk
        // volume list.
        Hashtable table = new Hashtable();

        string tag = Request["tag"];
        Guid id = SSCUtility.StringToGuid(Request["targetId"]);

        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        // Like the pool tag, the volume tag is saved before any volume update is tried.
        manager.SetTagByDiskVolumeId(id, tag);


        //update diskvolume name
        Model.DiskVolumeDetail diskVolumeDetail = manager.GetDiskVolumeDetail(id);

        Model.StorageProfile storageProfile = new ZenvoNor.Model.StorageProfile();
        if (storageProfile.ExtendedParameters == null)
        {
            storageProfile.ExtendedParameters = new Dictionary<string, string>();
        }

        // The current name and size go in as "old" values, along with the volume number, so the
        // update can identify the volume it is changing.
        storageProfile.ExtendedParameters.Add("OldVolumeName", diskVolumeDetail.Name);
        storageProfile.ExtendedParameters.Add("OldVolumeSize", diskVolumeDetail.Size.ToString());
        storageProfile.Number = diskVolumeDetail.Number;

        bool isEquals = false;
        if (diskArray != null)
        {
            storageProfile.TargetGuid = diskArray.Identifier;
            // The first group of types can only be renamed; their size is copied unchanged and
            // only the name is compared. SMI-S arrays can also be resized. Any other type sets
            // isEquals true, so a name or size change alone never triggers an update for it.
            switch (diskArray.Type)
            {
                case "iStorage":
                case "CaltetixStorage":
                case "CLARiX":
                case "CLARiiON":
                    storageProfile.Name = Request["volumename"];
                    storageProfile.Size = diskVolumeDetail.Size;
                    isEquals = diskVolumeDetail.Name.Equals(storageProfile.Name);
                    break;
                case "SMI-S":
                    storageProfile.Name = Request["volumename"];
                    // For SMI-S the submitted size is multiplied by 1024 before it is compared
                    // with the stored Size. For example, "5" becomes 5120, and a stored Size of
                    // 5120 counts as unchanged.
                    storageProfile.Size = SSCUtility.ParseStringToInt(Request["volumesize"]) * 1024;
                    isEquals = diskVolumeDetail.Name.Equals(storageProfile.Name) && diskVolumeDetail.Size == storageProfile.Size;
                    break;
                default:
                    isEquals = true;
                    break;
            }
        }
        else
        {
            // With no array, the profile keeps the volume's existing name and size.
            storageProfile.Name = diskVolumeDetail.Name;
            storageProfile.Size = diskVolumeDetail.Size;
        }

        ManufacturerId manufactuerId = ManufacturerId.Unknown;

        if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufactuerId))
        {
            manufactuerId = ManufacturerId.Unknown;
        }

        bool isiopsequals = true;
        if (manufactuerId == ManufacturerId.CALTETIX && (diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {

            // Empty limit or reservation values count as 0 and are then compared as text with the
            // stored values. "iopsrecord" must be present, because Equals is called on it
            // directly.
            int iopslimit = Request["iopslimit"] == "" ? 0 : SSCUtility.ParseStringToInt(Request["iopslimit"]);
            int iopsreservation = Request["iopsreservation"] == "" ? 0 : SSCUtility.ParseStringToInt(Request["iopsreservation"]);
            string iopsreport = Request["iopsrecord"];

            if (iopslimit.ToString().Equals(diskVolumeDetail.Limit.ToString()))
            {
                if (iopsreservation.ToString().Equals(diskVolumeDetail.Reservation.ToString()))
                {
                    if (iopsreport.Equals(diskVolumeDetail.LimitReport.ToString()))
                    {
                        isiopsequals = true;
                    }
                    else
                    {
                        isiopsequals = false;
                    }
                }
                else
                {
                    isiopsequals = false;
                }
            }
            else
            {
                isiopsequals = false;
            }

            // IOPS fields are added to the profile only when something differs. This keeps a
            // rename-only update from carrying IOPS changes.
            if (!isiopsequals)
            {
                storageProfile.ExtendedParameters.Add("IOPS", "UPDATE");
                storageProfile.Limit = iopslimit;
                storageProfile.Reservation = iopsreservation;
                storageProfile.ExtendedParameters.Add("LimitReport", iopsreport);
            }
        }

        // One update call covers both kinds of change. For example, an SMI-S volume with the same
        // name, the same size and no IOPS difference causes no call at all.
        if (!isEquals || !isiopsequals)
        {
            manager.UpdateDiskVolume(storageProfile);
        }

        // create the diskvolume list table
        int maxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.List.PageSizes");

        // Only managed volumes of the array are listed, because the list view is rebuilt through
        // GetManagedDiskVolume.
        SSCTableView diskvolumelisttable = CreateDiskVolumeListView(diskArray, maxRow);
        table.Add("diskvolumelisttable", diskvolumelisttable);
        // save view in session
        SSCUtility.SaveDetailTableView(diskvolumelisttable, "diskvolumelisttable", true);

        Response.Write(JsonSerializer.GetInstance().ToJson(table));
    }

    #endregion

    #region Port list view

    /// <summary>
    /// The port view is sorted on its first column. It is saved under "portlisttable" through the
    /// two-argument overload, unlike the three views Page_Load saves with the extra flag.
    /// </summary>
    private SSCTableView CreatePortListView(DevicePort[] devicePorts, int maxRow)
    {
        SSCTableView view = InitPortListTable(devicePorts, maxRow);
        view.tableModel.Sort(0, true);

        SSCUtility.SaveDetailTableView(view, "portlisttable");

        return view;
    }
    #endregion

    #region storagepoolTag view

    /// <summary>
    /// create storage pool tag list view
    /// </summary>
    /// <param name="diskArray">disk array data</param>
    /// <param name="maxRow">max row</param>
    /// <returns>list view</returns>
    private SSCTableView CreateStoragePoolTagListView(DiskArray diskArray, int maxRow)
    {
        // This instance is passed to the utility along with the row limit. The literal 6 is passed
        // through unchanged.
        SSCTableView tableView = StorageUtility.InitStoragePoolTagListTable(diskArray, this, maxRow, 6);
        tableView.tableModel.Sort(0, true);

        SSCUtility.SaveDetailTableView(tableView, "storagepooltaglisttable");

        return tableView;
    }
    #endregion

    #region Disk volume list view

    /// <summary>
    /// create disk volume list view
    /// </summary>
    /// <param name="diskArray">diskArray data</param>
    /// <param name="maxRow">max row</param>
    /// <returns>list view</returns>
    private SSCTableView CreateDiskVolumeListView(DiskArray diskArray, int maxRow)
    {
        // The list holds only volumes in the Managed state. Released or discovered volumes do not
        // appear even though they belong to the array.
        List<DiskVolumeDetail> diskVolumeDetailList = GetManagedDiskVolume(diskArray);

        SSCTableView tableView = StorageUtility.InitDiskVolumeListTable(diskVolumeDetailList, maxRow, 9, Request["id"]);

        SSCTableRowSorter sorter = new SSCTableRowSorter();
        sorter.SetModel(tableView.tableModel);
        IntComparator resultComparator = new IntComparator();
        // Column 3 gets a numeric comparator, so 10 sorts after 9 instead of between 1 and 2. The
        // sorter is attached before the first sort so that this sort already uses it.
        sorter.SetComparator(resultComparator, 3);
        tableView.tableModel.SetSorter(sorter);

        tableView.tableModel.Sort(0, true);

        return tableView;
    }

    /// <summary>
    /// Get Disk Volume data
    /// </summary>
    /// <param name="diskArray">disk array</param>
    /// <returns>disk volumes</returns>
    private List<DiskVolumeDetail> GetManagedDiskVolume(DiskArray diskArray)
    {
        // Volumes are queried fresh by the array identifier with a Managed filter. Nothing is read
        // from the passed object except its Identifier.
        List<DiskVolumeDetail> diskVolumeDetailList = null;
        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        diskVolumeDetailList = manager.EnumerateDiskVolumeDetailByDiskArrayId(diskArray.Identifier, ManagedStatus.Managed);

        return diskVolumeDetailList;
    }

    #endregion

    #region Storage Pool JSON

    /// <summary>
    /// create Storage Pool json data
    /// </summary>
    /// <param name="diskArray">disk array</param>
    private void initStoragePoolEditPage(ZenvoNor.Model.DiskArray diskArray)
    {
        // Returns the current settings of one storage pool for the edit form, taking the pool from
        // "storagepoolid". The iopsflag result tells the client whether to show the IOPS fields.
        Hashtable table = new Hashtable();

        Guid guid = SSCUtility.StringToGuid(Request["storagepoolid"]);
        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        Model.StoragePool storagePool = manager.GetStoragePoolForResource(guid);
        bool iopsflag = false;
        ManufacturerId manufactuerId = ManufacturerId.Unknown;

        if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufactuerId))
        {
            manufactuerId = ManufacturerId.Unknown;
        }

        // Same manufacturer and capability test as UpdateStoragePoolTag, so the form shows IOPS
        // fields exactly when the update path will process them.
        if (manufactuerId == ManufacturerId.CALTETIX && (diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {
            iopsflag = true;
        }
        table.Add("storagepoolordiskvolumeinfo", StorageUtility.initStoragePoolInfo(storagePool, iopsflag));
        table.Add("iopsflag", iopsflag);
        Response.Write(JsonSerializer.GetInstance().ToJson(table));
    }
    #endregion

    #region Disk Volume JSON

    /// <summary>
    /// Returns one disk volume's current settings for the edit form, taking the volume from
    /// "diskvolumeid". The IOPS gate is the same one that UpdateDiskVolumeTag applies.
    /// </summary>
    private void initDiskVolumeEditPage(ZenvoNor.Model.DiskArray diskArray)
    {
        Hashtable table = new Hashtable();

        Guid guid = SSCUtility.StringToGuid(Request["diskvolumeid"]);
        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        Model.DiskVolumeDetail diskVolumeDetail = manager.GetDiskVolumeDetail(guid);
        bool iopsflag = false;
        ManufacturerId manufactuerId = ManufacturerId.Unknown;

        if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufactuerId))
        {
            manufactuerId = ManufacturerId.Unknown;
        }

        if (manufactuerId == ManufacturerId.CALTETIX && (diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
        {
            iopsflag = true;
        }

        table.Add("storagepoolordiskvolumeinfo", StorageUtility.initDiskVolumeInfo(diskVolumeDetail, iopsflag));
        table.Add("iopsflag", iopsflag);
        Response.Write(JsonSerializer.GetInstance().ToJson(table));
    }
    #endregion

    /// <summary>
    /// release diskvolume
    /// </summary>
    private void ReleaseDiskVolume()
    {
        // An empty selection returns without calling the manager. Selected volumes are set back to
        // Discovered, which removes them from the managed volume list built later in the request.
        Guid[] diskVolumeIds = SSCUtility.StringToGuidArray(Request["selected"]);
        if (diskVolumeIds.Length == 0)
        {
            return;
        }

        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        manager.ChangeDiskVolumeManagedStatus(ManagedStatus.Discovered, diskVolumeIds);
    }

    private string[] GetSelectedId(string selected)
    {
        string[] ids = null;
        ids = SSCUtility.StringSplit(selected);

        return ids;
    }

    /// <summary>
    /// The policy collection is handed to the model, which appends one row per policy after the
    /// fixed rows.
    /// </summary>
    private SSCObjectTableView InitBaseInfoTable(DiskArray diskArray, PolicyCollection policy)
    {
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this, policy);
        tableModel.SetObject(diskArray);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    /// <summary>
    /// Value-type fields are copied into the model when it is constructed. Any pool totals added
    /// after this call are not seen by the usage table.
    /// </summary>
    private SSCObjectTableView InitUsageInfoTable(DiskArray diskArray)
    {
        UsageInfoTableModel tableModel = new UsageInfoTableModel(this, spsize, spusage, physicalsize, consumedsize, isExist_Over60, isExist_Over80, allDvCount);
        tableModel.SetObject(diskArray);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    /// <summary>
    /// Two-column name/value table describing the array, with any assigned policies added at the
    /// end.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private Resource_Storage_Action_DiskArrayDetailAction page;
        /// <summary>
        /// The initializer is replaced in the constructor, so policy can end up null. ConvertToRows
        /// checks for that.
        /// </summary>
        private PolicyCollection policy = new PolicyCollection();

        public BaseInfoTableModel(Resource_Storage_Action_DiskArrayDetailAction page, PolicyCollection policy)
        {
            this.page = page;
            this.policy = policy;
        }
        /// <summary>
        /// Anything other than a DiskArrayDetail gives an empty row array. Otherwise the fixed rows
        /// come in this order: name, serial number, type, number, management status, summary
        /// status, hardware status and operational status. Policy rows follow them.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is DiskArrayDetail)
            {
                DiskArrayDetail diskArray = obj as DiskArrayDetail;
                List<SSCTableCell> cells = new List<SSCTableCell>();
                List<SSCTableRow> rows = new List<SSCTableRow>();

                SSCTableCell nameTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_Name); //Name
                nameTag.width = "50%";
                cells.Add(nameTag);
                SSCTableCell name = SSCTableCell.CreateTextCell(diskArray.Name);
                name.width = "50%";
                cells.Add(name);
                SSCTableRow nameRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(nameRow);

                SSCTableCell addressTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_SerialNumber);//SerialNumber
                cells.Add(addressTag);
                SSCTableCell address = SSCTableCell.CreateTextCell(diskArray.SerialNumber);
                cells.Add(address);
                SSCTableRow addressRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(addressRow);

                SSCTableCell vendorTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_Type2);//Type
                cells.Add(vendorTag);
                SSCTableCell vendor = SSCTableCell.CreateTextCell(diskArray.Type);
                cells.Add(vendor);
                SSCTableRow vendorRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(vendorRow);

                SSCTableCell dvNumTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_Number);
                cells.Add(dvNumTag);
                SSCTableCell dvNum = SSCTableCell.CreateTextCell(diskArray.Number);
                cells.Add(dvNum);
                SSCTableRow dvNumRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(dvNumRow);

                SSCTableCell managedStatusTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_ManagementStatus); //management status
                cells.Add(managedStatusTag);
                SSCTableCell managedStatus = SSCUtility.CreateResourceManageStatusCell(diskArray.ManagedSubStatus, diskArray.ManagedStatus);
                cells.Add(managedStatus);
                SSCTableRow managedstatusRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(managedstatusRow);

                SSCTableCell sumStatusTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_SummaryStatus);  //aggregate status
                cells.Add(sumStatusTag);
                SSCTableCell sumStatus = SSCUtility.CreateSummaryStatusCell(diskArray.SummaryStatus);
                cells.Add(sumStatus);
                SSCTableRow sumStauteRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(sumStauteRow);

                SSCTableCell hwStatusTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_HardwareStatus);//hardware status
                cells.Add(hwStatusTag);
                SSCTableCell hwStatus = SSCUtility.CreateHardwareStatusCell(diskArray.HardwareStatus);
                cells.Add(hwStatus);
                SSCTableRow hwStatusRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(hwStatusRow);

                SSCTableCell opsStatusTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_OperationalStatus); //run State
                cells.Add(opsStatusTag);
                SSCTableCell opsStatus = SSCUtility.CreateOperationalStatusCell(diskArray.OperationalStatus);
                cells.Add(opsStatus);
                SSCTableRow opsStatuRow = SSCUtility.CreateSSCTableRow(cells);
                rows.Add(opsStatuRow);

                //policy info
                if (policy != null && policy.Count > 0)
                {
                    List<SSCTableRow> policyRows = new List<SSCTableRow>();

                    // Policy rows are numbered from 1 in collection order. For example, two
                    // policies give labels ending in "#1" and "#2".
                    for (int i = 0; i < policy.Count; i++)
                    {
                        SSCTableRow policyRow = new SSCTableRow(1);
                        SSCTableCell cell1 = SSCTableCell.CreateTextCell(Resources.Messages.Text_PolicyName + "#" + (i + 1));
                        SSCTableCell cell2 = SSCTableCell.CreateTextCell(policy[i].Name);
                        policyRow.cells = new SSCTableCell[2] { cell1, cell2 };
                        policyRows.Add(policyRow);
                    }
                    rows.AddRange(policyRows);
                }

                return rows.ToArray();
            }
            else
            {
                return new SSCTableRow[0];
            }
        }
    }

    /// <summary>
    /// Usage summary for the array, built from the pool totals and flags copied out of the page.
    /// </summary>
    private class UsageInfoTableModel : SSCObjectTableModel
    {
        private Resource_Storage_Action_DiskArrayDetailAction page;
        private long spoolsize;
        private long spoolusage;
        private long spoolphysicalsize;
        private long spoolconsumedsize;
        private bool isexist_over60;
        private bool isexist_over80;
        private int alldvcount;

        public UsageInfoTableModel(Resource_Storage_Action_DiskArrayDetailAction page, long spsize, long spusage, long physicalsize, long consumedsize, bool isExist_Over60, bool isExist_Over80, int allDvCount)
        {
            this.page = page;
            this.spoolsize = spsize;
            this.spoolusage = spusage;
            this.spoolphysicalsize = physicalsize;
            this.spoolconsumedsize = consumedsize;
            this.isexist_over60 = isExist_Over60;
            this.isexist_over80 = isExist_Over80;
            this.alldvcount = allDvCount;
        }

        /// <summary>
        /// Anything other than a DiskArrayDetail gives an empty row array. Otherwise it returns six
        /// rows, plus a seventh warning row when either capacity flag is set.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // Placeholder values; both are overwritten before they are first read.
            float percent = float.Epsilon;
            string unit = "";

            if (obj is DiskArrayDetail)
            {
                DiskArrayDetail diskArray = obj as DiskArrayDetail;
                List<SSCTableCell> cells = new List<SSCTableCell>();

                SSCTableCell spNumTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_StoragePoolNumber);
                cells.Add(spNumTag);
                int spnum = diskArray.StoragePoolCount;
                SSCTableCell spNum = SSCTableCell.CreateTextCell(spnum.ToString());
                cells.Add(spNum);
                SSCTableRow spNumRow = SSCUtility.CreateSSCTableRow(cells);


                SSCTableCell dvNumTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_DiskVolumeNumber + "(" + Resources.Messages.Text_ManagedStatus + ")");
                cells.Add(dvNumTag);
                // Shows the total count with the managed count in brackets. For example, 12
                // volumes with 8 managed reads "12(8)".
                SSCTableCell dvNum = SSCTableCell.CreateTextCell(alldvcount + "(" + diskArray.DiskVolumeCount.ToString() + ")");
                cells.Add(dvNum);
                SSCTableRow dvNumRow = SSCUtility.CreateSSCTableRow(cells);


                SSCTableCell limitSizeTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_LimitSize);
                cells.Add(limitSizeTag);
                SSCTableCell limitSize = SSCTableCell.CreateTextCell(StorageUtility.GetOptimizedSizeAndUnits(spoolsize));
                cells.Add(limitSize);
                SSCTableRow limitSizeRow = SSCUtility.CreateSSCTableRow(cells);


                SSCTableCell usedTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_AllocatedSize);
                cells.Add(usedTag);
                // The allocated percentage relates usage to the summed pool size. The text shown
                // in the cell is the percentage formatted with the page's local "Text_Format_F0"
                // format.
                percent = SSCUtility.GetRatePercent(spoolusage, spoolsize);
                unit = StorageUtility.GetOptimizedSizeAndUnits(spoolusage);
                SSCTableCell used = SSCTableCell.CreateProgressCell(
                    string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), percent)
                    , 50, unit, "#00BFFF", string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), percent));
                cells.Add(used);
                SSCTableRow usedRow = SSCUtility.CreateSSCTableRow(cells);


                SSCTableCell volumeTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_PhysicsVolume);
                cells.Add(volumeTag);
                SSCTableCell volume = SSCTableCell.CreateTextCell(StorageUtility.GetOptimizedSizeAndUnits(spoolphysicalsize));
                cells.Add(volume);
                SSCTableRow volumeRow = SSCUtility.CreateSSCTableRow(cells);

                SSCTableCell unallocateTag = SSCTableCell.CreateTextCell(Resources.Messages.Text_RealUsage);
                cells.Add(unallocateTag);
                // The real-usage percentage relates consumed size to physical size, summed over
                // all pools. This total can stay below 60 even when the per-pool warning flags are
                // set.
                percent = SSCUtility.GetRatePercent(spoolconsumedsize, spoolphysicalsize);
                unit = StorageUtility.GetOptimizedSizeAndUnits(spoolconsumedsize);
                SSCTableCell unallocate = StorageUtility.CreateProgressCell(percent, unit, StorageUtility.Vector.Positive);
                cells.Add(unallocate);
                SSCTableRow unallocateRow = SSCUtility.CreateSSCTableRow(cells);

                // The warning spans both columns. The over-80 message takes priority. A pool that
                // reaches 80 has also reached 60, so whenever the over-80 flag is set the over-60
                // flag is set too.
                if (isexist_over60 || isexist_over80)
                {
                    SSCTableRow warningRow = new SSCTableRow(1);
                    SSCTableCell warning = null;
                    if (isexist_over80)
                    {
                        warning = SSCTableCell.CreateImageTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Warning_Capacity_Over80"), Resources.Images.Img_Resource_Error, "");
                    }
                    else
                    {
                        warning = SSCTableCell.CreateImageTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Warning_Capacity_Over60"), Resources.Images.Img_Resource_Warning, "");
                    }
                    warning.colSpan = "2";
                    warningRow.cells = new SSCTableCell[] { warning };

                    return new SSCTableRow[] { spNumRow, dvNumRow, limitSizeRow, usedRow, volumeRow, unallocateRow, warningRow };
                }
                else
                {
                    return new SSCTableRow[] { spNumRow, dvNumRow, limitSizeRow, usedRow, volumeRow, unallocateRow };
                }
            }
            else
            {
                return new SSCTableRow[] { };
            }
        }
    }

    /// <summary>
    /// Sorted on the first column after the model is filled.
    /// </summary>
    private SSCTableView CreateStoragePoolListView(DiskArray diskArray, int maxRow)
    {
        SSCTableView tableView = InitStoragePoolListTable(diskArray, maxRow);

        tableView.tableModel.Sort(0, true);

        return tableView;
    }

    #region List Table Initialize

    /// <summary>
    /// Enumerates the array's pools, sums their sizes into the page fields, and sets the capacity
    /// flags. It then wraps the pools in a table model using their identifiers as row ids.
    /// </summary>
    private SSCTableView InitStoragePoolListTable(DiskArray diskArray, int maxRow)
    {
        IStorageManager manager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        List<StoragePool> spList = manager.EnumerateStoragePoolForResourceByDiskArrayId(diskArray.Identifier);

        spCount = spList.Count;

        // Worked example: two pools with consumed/physical of 30/100 and 85/100 give physicalsize
        // 200 and consumedsize 115, and if GetRatePercent yields 30 and 85 for them, both flags
        // become true.
        foreach (StoragePool sp in spList)
        {
            long size = sp.Size;
            long usage = sp.Usage;
            long physicalSize = sp.PhysicalSize;
            long consumedSize = sp.ConsumedSize;

            spsize += size;
            spusage += usage;
            physicalsize += physicalSize;
            consumedsize += consumedSize;

            // The 60 and 80 tests are separate rather than else-if, so a pool at 85 sets both
            // flags.
            if (SSCUtility.GetRatePercent(consumedSize, physicalSize) >= 60)
            {
                isExist_Over60 = true;
            }

            if (SSCUtility.GetRatePercent(consumedSize, physicalSize) >= 80)
            {
                isExist_Over80 = true;
            }
        }

        SSCTableView tableView = new SSCTableView();
        StoragePoolListTableModel tableModel = new StoragePoolListTableModel(this);
        tableModel.SetObjects(spList.ToArray(), setRowId(spList));

        tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);
        return tableView;
    }

    /// <summary>
    /// Row ids are the pool identifiers in "N" format, which is 32 hex digits without hyphens. That
    /// is the same form the Property column passes to editStoragePool.
    /// </summary>
    private string[] setRowId(List<StoragePool> poolList)
    {
        string[] ids = new string[poolList.Count];

        for (int i = 0; i < poolList.Count; i++)
        {
            ids[i] = poolList[i].Identifier.ToString("N");
        }

        return ids;
    }

    #endregion

    #region Regularly update

    /// <summary>
    /// Regularly Update
    /// </summary>
    /// <param name="diskArray">disk array</param>
    /// <param name="tableName">table name</param>
    /// <returns>update params</returns>
    private Hashtable RegularlyUpdate(DiskArray diskArray, string tableName)
    {
        // Rows of the current page and the previous view are read back by the table's saved name.
        // A fresh view is built only when the saved page has rows. It keeps the previous view's
        // page size so that the row positions line up.
        SSCTableRow[] rows = SSCUtility.GetCurrentPageRows(tableName);

        SSCTableView preTableView = SSCUtility.GetDetailTableView(tableName);
        SSCTableView tableView = null;
        // When there are rows, a view saved under the same name must exist, because its maxRows is
        // read without a null check.
        if (rows != null && rows.Length > 0)
        {
            if (tableName == "diskvolumelisttable")
            {
                tableView = CreateDiskVolumeListView(diskArray, preTableView.maxRows);

            }
            else
            {
                tableView = CreateStoragePoolListView(diskArray, preTableView.maxRows);
            }
        }

        // With no saved rows the new view stays null, and GetAutoUpdateInfo gets null for it.
        return SSCUtility.GetAutoUpdateInfo(tableName, tableView, rows);
    }
    #endregion

    #region Port List table initialize

    /// <summary>
    /// initialization of Port list table
    /// </summary>
    /// <param name="devicePort">the list of devicePort</param>
    private static SSCTableView InitPortListTable(DevicePort[] devicePort, int maxRow)
    {
        // A null or empty port array leaves the model without objects, so the view is created
        // empty.
        SSCTableView tableView = new SSCTableView();

        PortListTableModel tableModel = new PortListTableModel((int)PortListTableColumn.ColumnCount);
        // Objects and row ids are set together; row ids come from GetPortRowId in the same order
        // as the ports.
        if (devicePort != null && devicePort.Length > 0)
        {
            tableModel.SetObjects(devicePort, GetPortRowId(devicePort));
        }
        tableView = SSCUtility.CreateSSCTableView(tableModel, maxRow);

        return tableView;
    }

    /// <summary>
    /// get the row ids of the port list
    /// </summary>
    /// <param name="devicePorts">the list of devicePort</param>
    private static string[] GetPortRowId(DevicePort[] devicePorts)
    {
        // One id for each port, index for index, so row i of the table maps to devicePorts[i].
        string[] ids = new string[devicePorts.Length];

        for (int i = 0; i < devicePorts.Length; i++)
        {
            ids[i] = SSCUtility.GuidToString(devicePorts[i].Identifier);
        }

        return ids;
    }
    #endregion

    /// <summary>
    /// Cell factory for the storage pool list. Each column comes from one StoragePool property, and
    /// the display text can differ from the value the column sorts by.
    /// </summary>
    private class StoragePoolListTableModel : SSCTableModel
    {
        /// <summary>
        /// Ten columns, one for each case handled in ConvertToCell.
        /// </summary>
        public const int COLUMN_COUNT = 10;

        private WebConsole.Business.IStorageManager storageManager;
        private Resource_Storage_Action_DiskArrayDetailAction page;

        public StoragePoolListTableModel(Resource_Storage_Action_DiskArrayDetailAction page)
            : base(COLUMN_COUNT)
        {
            this.page = page;
            storageManager = SSCUtility.GetManagerByType(typeof(WebConsole.Business.IStorageManager).Name) as WebConsole.Business.IStorageManager;
        }
        /// <summary>
        /// A column value outside the handled cases gives an empty default cell. The obj argument
        /// is expected to be a StoragePool; anything else leaves sp null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            StoragePool sp = obj as StoragePool;

            float percent = float.Epsilon;
            string unit = "";

            switch (column)
            {
                case (int)StoragePoolListTableColumn.Name:
                    cell.type = "text";
                    cell.text = sp.Name;
                    cell.SetSortValue(sp.Name);
                    break;

                case (int)StoragePoolListTableColumn.RaidType:
                    cell.type = "text";
                    cell.text = sp.RaidType;
                    cell.SetSortValue(sp.RaidType);
                    break;

                case (int)StoragePoolListTableColumn.DiskStandardType:
                    cell.type = "text";
                    cell.text = sp.DiskStandardType;
                    cell.SetSortValue(sp.DiskStandardType);
                    break;

                // Size columns display scaled text but sort by the raw long value, so a smaller
                // size is not placed after a larger one just because its unit differs.
                case (int)StoragePoolListTableColumn.Size:
                    cell.type = "number";
                    cell.text = StorageUtility.GetOptimizedSizeAndUnits(sp.Size);
                    cell.SetSortValue(sp.Size);
                    break;

                // Progress columns sort by their percentage, not by the absolute size shown in the
                // unit text.
                case (int)StoragePoolListTableColumn.Usage:
                    percent = SSCUtility.GetRatePercent(sp.Usage, sp.Size);
                    unit = StorageUtility.GetOptimizedSizeAndUnits(sp.Usage);
                    cell = SSCTableCell.CreateProgressCell(
                        string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), percent)
                        , 50, unit, "#00BFFF", string.Format(page.GetLocalResourceObject("Text_Format_F0").ToString(), percent));
                    cell.SetSortValue(percent);
                    break;

                case (int)StoragePoolListTableColumn.PhysicalSize:
                    cell.type = "number";
                    cell.text = StorageUtility.GetOptimizedSizeAndUnits(sp.PhysicalSize);
                    cell.SetSortValue(sp.PhysicalSize);
                    break;

                case (int)StoragePoolListTableColumn.ConsumedSize:
                    percent = SSCUtility.GetRatePercent(sp.ConsumedSize, sp.PhysicalSize);
                    unit = StorageUtility.GetOptimizedSizeAndUnits(sp.ConsumedSize);
                    cell = StorageUtility.CreateProgressCell(percent, unit, StorageUtility.Vector.Positive);
                    cell.SetSortValue(percent);
                    break;

                case (int)StoragePoolListTableColumn.DiskVolumeCount:
                    cell.type = "number";
                    cell.text = sp.DiskVolumeCount;
                    cell.SetSortValue(sp.DiskVolumeCount);
                    break;

                case (int)StoragePoolListTableColumn.Tag:
                    cell = SSCTableCell.CreateTextCell(sp.Tag, sp.Tag);
                    cell.SetSortValue(sp.Tag);
                    break;

                // The property column is an edit icon that calls editStoragePool with the pool id
                // in "N" format. It gets no sort value.
                case (int)StoragePoolListTableColumn.Property:
                    cell.type = "image";
                    cell.onclick = "javascript:editStoragePool('" + sp.Identifier.ToString("N") + "')";
                    cell.src = Resources.Images.Img_Property;
                    cell.alt = Resources.Messages.Text_Property;
                    break;
            }

            return cell;
        }
    }

    #region Table Model implement

    /// <summary>
    /// The class of Port list table model
    /// </summary>
    private class PortListTableModel : SSCTableModel
    {
        public PortListTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// Only the Name and PermanentAddress columns are filled; any other column index gives an
        /// empty default cell.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            DevicePort port = obj as DevicePort;
            switch ((PortListTableColumn)column)
            {
                case PortListTableColumn.Name:
                    cell = SSCTableCell.CreateTextCell(port.Name);
                    cell.SetSortValue(port.Name);
                    break;

                case PortListTableColumn.PermanentAddress:
                    cell = SSCTableCell.CreateTextCell(port.PermanentAddress);
                    cell.SetSortValue(port.PermanentAddress);
                    break;

            }

            return cell;
        }

    }
    #endregion

    #region Error resete
    /// <summary>
    /// Clears the hardware status of this one array through the custom object manager, using the id
    /// from the request again.
    /// </summary>
    private void ErrorResetDiskArray()
    {
        ICustomObjectManager manager = SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
        Guid id = SSCUtility.StringToGuid(Request["id"]);
        Guid[] ids = new Guid[] { id };
        manager.ResetObjectHardwareStatus(ids, ElementType.DiskArray);
    }
    #endregion
}
