/*
 * Serves the add/edit disk-array dialog as a JSON endpoint chosen by the action request field.
 * showforadd and showforedit return form data and the array-type menu. add creates an array under
 * the first manager of the matching type, then refreshes the storage branch of the navigation tree
 * kept in session. edit updates a stored array: for Caltetix arrays it changes only the IOPS
 * capability bit, for others the address, user, optional password and scope.
 */
using System;
using System.Collections;
using System.Net;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using WebConsole.Plugins;

public partial class Resource_Storage_Action_DiskArrayEditAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Storage_Action_DiskArrayEditAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        switch (Request["action"])
        {
            case "showforadd":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["storagenodeid"], Resources.Messages.Text_Title_DiskArray_Add, "javascript:void(0);"));
                // On a new array the manufacturer is not yet known, so only the non-Caltetix types
                // are offered, with CLARiX preselected.
                serializerData.Add("diskarraytypeCombobox", this.GetDiskArrayTypeCombox("CLARiX", ManufacturerId.Unknown));
                break;
            case "showforedit":
                initHashTableDataForEdit(serializerData, storageManager);
                break;
            case "add":
                // The tree is rebuilt only after AddDiskArray returns, so an exception while
                // adding skips the refresh.
                this.AddDiskArray();
                this.CreateStorageTree(serializerData);
                break;
            case "edit":
                // edit adds nothing to the table, so its response is the empty hashtable.
                this.UpdateDiskArray();
                break;
            default:
                break;
        }

        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private void initHashTableDataForEdit(Hashtable serializerData , IStorageManager StorageManager)
    {
        // The breadcrumb starts from storagenodeid when it is posted, otherwise from the array id.
        string parentTreeNodeId = Request["storagenodeid"] != null ? Request["storagenodeid"] : Request["id"];
        serializerData.Add("nodepath", SSCUtility.GetNodepath(parentTreeNodeId, Resources.Messages.Text_Title_DiskArray_Edit, "javascript:void(0);"));

        Guid diskArrayId = SSCUtility.StringToGuid(Request["id"]);
        // The queried array is used directly below, so a missing array fails on its first member
        // access.
        DiskArray diskarray = StorageManager.QueryDiskArray(diskArrayId);

        ManufacturerId manufacturerId = ManufacturerId.Unknown;

        // An unrecognised or missing manufacturer string falls back to Unknown, which hides the
        // Caltetix-only options.
        if (!Enum.TryParse<ManufacturerId>(diskarray.Manufacturer, out manufacturerId))
        {
            manufacturerId = ManufacturerId.Unknown;
        }

        serializerData.Add("diskarraytypeCombobox", this.GetDiskArrayTypeCombox(diskarray.Type, manufacturerId));
        // The IP address is sent only when one is set.
        if (diskarray.IpAddress != null)
        {
            serializerData.Add("ipaddress", diskarray.IpAddress.ToString());
        }
        serializerData.Add("username", diskarray.UserId);
        // The stored password is never sent; the client only gets a true flag when one exists.
        if (!string.IsNullOrEmpty(diskarray.Password))
        {
            serializerData.Add("password", true);
        }
        serializerData.Add("editstorage", true);
        serializerData.Add("scope", diskarray.Scope.ToString());

        // The IOPS switch is shown only for Caltetix arrays, matching the only case UpdateDiskArray
        // honours it.
        if (manufacturerId == ManufacturerId.CALTETIX)
        {
            serializerData.Add("manufacturer", "CALTETIX");
            if ((diskarray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS)
            {

                serializerData.Add("enableiops", true);
            }
            else
            {
                serializerData.Add("enableiops", false);
            }

        }
}

    /// <summary>
    /// Builds the array-type menu and preselects the item matching diskArrayType: iStorage also
    /// matches CaltetixStorage, and CLARiX also matches CLARiiON. Matching is an exact,
    /// case-sensitive string comparison. For example, a non-Caltetix array of type CLARiiON gets
    /// two items with CLARiX selected.
    /// </summary>
    private SSCMenu GetDiskArrayTypeCombox(string diskArrayType, ManufacturerId manufacturerId)
    {
        SSCMenu diskarraytype = new SSCMenu();
        diskarraytype.id = "diskarraytypecombox";
        diskarraytype.name = "diskarraytypecombox";

        SSCMenuItem smiMenu;
        SSCMenuItem storageMenu;
        // The iStorage and SMI-S entries appear only for Caltetix arrays; CLARiX and NetApp are
        // always listed.
        if(manufacturerId == ManufacturerId.CALTETIX)
        {
            storageMenu = new SSCMenuItem();
            storageMenu.id = "diskarraytype_iStorage";
            storageMenu.name = Resources.Messages.Text_StorageType_CaltetixStorage;
            storageMenu.selected = ("iStorage" == diskArrayType || "CaltetixStorage" == diskArrayType);
            storageMenu.action = "iStorage";
            diskarraytype.Add(storageMenu);

            smiMenu = new SSCMenuItem();
            smiMenu.id = "diskarraytype_SMI-S";
            smiMenu.name = Resources.Messages.Text_StorageType_SMIS;
            smiMenu.selected = ("SMI-S" == diskArrayType);
            smiMenu.action = "SMI-S";
            diskarraytype.Add(smiMenu);
        }

        SSCMenuItem clarixMenu = new SSCMenuItem();
        clarixMenu.id = "diskarraytype_CLARiX";
        clarixMenu.name = Resources.Messages.Text_StorageType_Clarix;
        clarixMenu.selected = ("CLARiX" == diskArrayType || "CLARiiON" == diskArrayType);
        clarixMenu.action = "CLARiX";
        diskarraytype.Add(clarixMenu);

        SSCMenuItem netAppMenu = new SSCMenuItem();
        netAppMenu.id = "diskarraytype_NetAppStorage";
        netAppMenu.name = Resources.Messages.Text_StorageType_NetAppStorage;
        netAppMenu.selected = ("NetAppStorage" == diskArrayType);
        netAppMenu.action = "NetAppStorage";

        diskarraytype.Add(netAppMenu);
        return diskarraytype;
    }

    /// <summary>
    /// Builds a fresh storage subtree, merges it into the tree held in session, and also returns it
    /// under the key tree.
    /// </summary>
    private void CreateStorageTree(Hashtable serializerData)
    {
        SSCTree childStorageTree = StorageUtility.CreateStorageTree();
        updateTreeInSession(childStorageTree);
        serializerData.Add("tree", childStorageTree);
    }

    /// <summary>
    /// Walks from the session's perspectiveManager through the current perspective, the CENTER view
    /// and the WEST tree view to TreeModel; a missing link throws. The node whose id equals the new
    /// root's id has its children replaced by the new root's children, and the model is written
    /// back.
    /// </summary>
    private void updateTreeInSession(SSCTree childStorageTree)
    {
        // load tree model from session
        IPerspectiveManager perspectiveMgr = Session["perspectiveManager"] as IPerspectiveManager;
        IPerspective currentPerspective = perspectiveMgr.CurrentPerspective;
        IView subsystemCenterView = currentPerspective.Views["CENTER"];
        DefaultTreeView leftTreeView = subsystemCenterView.Views["WEST"] as DefaultTreeView;
        SSCTree originalStorageTree = (SSCTree)leftTreeView["TreeModel"];

        // find storage node and update it's contents
        SSCTreeNode storageNode = originalStorageTree.GetTreeNodeById(childStorageTree.rootnode.id);
        if (storageNode.children != null
            && storageNode.children.Count > 0)
            storageNode.children.Clear();

        foreach (SSCTreeNode child in childStorageTree.rootnode.children)
            storageNode.Add(child);

        // update original tree to session
        leftTreeView["TreeModel"] = originalStorageTree;
    }

    /// <summary>
    /// add diskarray
    /// </summary>
    private void AddDiskArray()
    {
        DiskArray diskarray = new DiskArray();
        // Clarix is the default manager type and only NetAppStorage changes it. So iStorage, SMI-S
        // or an unlisted type is created under a Clarix manager, while Type keeps the posted
        // value.
        ManagerType managerType = ManagerType.Clarix;
        if (!string.IsNullOrEmpty(Request["managerType"]))
        {
            diskarray.Type = Request["managerType"];
            if ("NetAppStorage".Equals(Request["managerType"]))
            {
                managerType = ManagerType.NetAppStorage;
            }
            else if ("CLARiX".Equals(Request["managerType"]))
            {
                managerType = ManagerType.Clarix;
            }
        }
        // true here means the posted password is always stored when adding.
        diskarray = SetDiskArrayInfo(diskarray, true);

        // get managerIdentifier
        ILinkManagerManager linkManageManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        ManagerCollection managerCollection = linkManageManager.EnumerateManagerByType(managerType);

        // The first manager of the type is used. If none exists, the add fails with the
        // subsystem-not-found message.
        if (managerCollection != null && managerCollection.Count >= 1)
        {
            IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            storageManager.CreateDiskArray(diskarray, managerCollection[0].Identifier);
        }
        else
        {
            throw new SSCWebException(Resources.Messages.Text_Error_SubSystemNotFound);
        }
    }

    private void UpdateDiskArray()
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        Guid diskArrayGuid = SSCUtility.StringToGuid(Request["id"]);
        DiskArray diskArray = storageManager.QueryDiskArray(diskArrayGuid);

        ManufacturerId manufacturerId = ManufacturerId.Unknown;

        if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufacturerId))
        {
            manufacturerId = ManufacturerId.Unknown;
        }

        // For Caltetix arrays only the IOPS bit is changed; address, user, scope and password are
        // left as stored.
        if (manufacturerId == ManufacturerId.CALTETIX)
        {
            //Caltetix Only Use IOPS Edit
            if (Request["enableiops"] == "true")
            {
                // OR sets the IOPS bit and keeps the other capability bits.
                diskArray.UsesCapability = diskArray.UsesCapability | StorageCapability.IOPS;
            }
            else
            {
                // AND with the complement clears only the IOPS bit.
                diskArray.UsesCapability = diskArray.UsesCapability & ~StorageCapability.IOPS;//0xFFFFFFFE
            }

            // false leaves the stored password unchanged.
            storageManager.UpdateDiskArray(diskArray,false);
        }
        else
        {
            // The password is overwritten only when updatepassword is "true", and the same flag is
            // passed on to UpdateDiskArray.
            DiskArray updateDiskArray = SetDiskArrayInfo(diskArray, Request["updatepassword"] == "true");

            storageManager.UpdateDiskArray(updateDiskArray, Request["updatepassword"] == "true");
        }
    }

    /// <summary>
    /// Copies form fields onto the given array and returns the same object. A blank ipaddress keeps
    /// the current address, username is always overwritten (null when not posted), and a blank
    /// scope becomes 0. IPAddress.Parse and int.Parse throw FormatException on malformed input.
    /// </summary>
    private DiskArray SetDiskArrayInfo(DiskArray diskArray, bool updatePaW)
    {
        if (!string.IsNullOrEmpty(Request["ipaddress"]))
        {
            diskArray.IpAddress = IPAddress.Parse(Request["ipaddress"]);
        }
        diskArray.UserId = Request["username"];
        if (updatePaW)
        {
            diskArray.Password = Request["password"];
        }
        if (!string.IsNullOrEmpty(Request["scope"]))
        {
            diskArray.Scope = int.Parse(Request["scope"]);
        }
        else
        {
            diskArray.Scope = 0;
        }

        return diskArray;
    }
}
