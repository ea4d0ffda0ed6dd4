/*
 * Serves the disk array registration screen of the storage console. It answers each request with
 * one JSON hashtable, picking a path from the "action" request value. On "register", the chosen
 * arrays become Managed, and a freshly built storage tree is merged into the tree kept in the
 * session and returned. On "delete", the chosen arrays are removed and the table of
 * still-Discovered arrays is rebuilt. Any other value returns the node path, the page size
 * selector and that same table. The table is also stored under "diskarraylist" through
 * SaveDetailTableView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Plugins;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;

public class Resource_Storage_Action_EditStorageAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{

    private static ILog logger = LogManager.GetLogger(typeof(Resource_Storage_Action_EditStorageAction).Name);

    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Each action branch writes its JSON and returns at once, so a response never carries more
    /// than one serialized hashtable.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;

        if ("register".Equals(Request["action"]))
        {
            RegisterStorage(Request["diskarraylist-checkbox"]);
            CreateStorageTree(serializerData);
            return;
        }

        if ("delete".Equals(Request["action"]))
        {
            // The delete runs before the Discovered list is enumerated again, so the returned
            // table no longer shows the removed arrays.
            Guid[] selected = SSCUtility.StringToGuidArray(Request["selected"]);
            storageManager.DeleteDiskArray(selected);

            List<DiskArray> diArrayList = storageManager.EnumerateDiskArrayByManageStatus(ManagedStatus.Discovered);
            // This path resolves the row count from the "Storage.List.PageSizes" setting, while
            // the show path uses "Storage.DiskArray.PageSizes".
            int maxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.List.PageSizes");
            SSCTableView discoveredDiskArrayView = InitDiskArrayListTable(diArrayList, maxRow);
            serializerData.Add("diskarrylist", discoveredDiskArrayView);

            // The view is stored only after it is added to the response data. The same object is
            // both stored and serialized.
            SSCUtility.SaveDetailTableView(discoveredDiskArrayView, "diskarraylist");
            Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));

            return;
        }

        initPageDataForShow(serializerData);
    }

    /// <summary>
    /// The tree is first merged into the session copy and only then written out, so the client and
    /// the session see the same children.
    /// </summary>
    private void CreateStorageTree(Hashtable serializerData)
    {
        SSCTree storageTree = StorageUtility.CreateStorageTree();
        updateTreeInSession(storageTree);                
        serializerData.Add("tree", storageTree);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));

    }

    private void initPageDataForShow(Hashtable serializerData)
    {
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], Resources.Messages.Text_DiskArray_Register, "javascript:void(0);"));

        int maxRow = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "Storage.DiskArray.PageSizes");
        serializerData.Add("rowsdata", SSCUtility.CreatePageSizeSelectComboBox("diskArrayTableMaxRow",
                                                                               Request["maxRow"],
                                                                               "Resource",
                                                                               "Storage.DiskArray.PageSizes"));
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        List<DiskArray> diArrayList = storageManager.EnumerateDiskArrayByManageStatus(ManagedStatus.Discovered);
        SSCTableView discoveredDiskArrayView = InitDiskArrayListTable(diArrayList, maxRow);
        serializerData.Add("diskarrylist", discoveredDiskArrayView);

        SSCUtility.SaveDetailTableView(discoveredDiskArrayView, "diskarraylist");
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Walks from the session's perspective manager to the CENTER view, then to its WEST tree view,
    /// and finds the node whose id matches the new tree's root. Each lookup is needed: a missing
    /// session entry or view gives null from the "as" casts and stops with an exception at the next
    /// member access.
    /// </summary>
    private void updateTreeInSession(SSCTree childStorageTree)
    {
        IPerspectiveManager perspectiveManager = Session["perspectiveManager"] as IPerspectiveManager;
        IPerspective perspective = perspectiveManager.CurrentPerspective;
        IView viewCenter = perspective.Views["CENTER"];
        DefaultTreeView defaultTreeView = viewCenter.Views["WEST"] as DefaultTreeView;

        SSCTree storageTree = (SSCTree)defaultTreeView["TreeModel"];
        SSCTreeNode storageNode = storageTree.GetTreeNodeById(childStorageTree.rootnode.id);

        // Old children are dropped before the new ones are added, so arrays that are no longer
        // listed disappear instead of piling up.
        if (storageNode.children != null && storageNode.children.Count > 0)
        {
            storageNode.children.Clear();
        }

        foreach (SSCTreeNode node in childStorageTree.rootnode.children)
        {
            storageNode.Add(node);
        }

        // The node was changed in place, and this write stores the tree model back into the view.
        defaultTreeView["TreeModel"] = storageTree;
    }

    /// <summary>
    /// Switching arrays to Managed takes them out of later
    /// EnumerateDiskArrayByManageStatus(Discovered) results.
    /// </summary>
    private void RegisterStorage(string selected)
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        Guid[] selectedGuidArray = SSCUtility.StringToGuidArray(selected);
        storageManager.ChangeDiskArrayManagedStatus(ManagedStatus.Managed, selectedGuidArray);
    }

    private SSCTableView InitDiskArrayListTable(List<DiskArray> diskArray, int maxRow)
    {
        // The column count of 4 matches cases 0 to 3 in ConvertToCell.
        DiskArrayListTableModel diskArrayTableModel = new DiskArrayListTableModel(4);
        // Row ids are built in the same order as the objects, so index i names array i.
        diskArrayTableModel.SetObjects(diskArray.ToArray(), GetRowId(diskArray));

        SSCTableView tableView = SSCUtility.CreateSSCTableView(diskArrayTableModel, maxRow);
        // Column 0 sorts on the array name, because that is the sort value ConvertToCell sets for
        // it.
        tableView.tableModel.Sort(0, true);

        return tableView;
    }

    private String[] GetRowId(List<DiskArray> diskArrayList)
    {
        // Each GUID uses the "N" format: 32 hex digits with no hyphens, for example
        // 0f8fad5bd9cb469fa16570867728950e.
        String[] rowids = new String[diskArrayList.Count];
        for (int i = 0; i < diskArrayList.Count; i++)
        {
            rowids[i] = diskArrayList[i].Identifier.ToString("N");
        }
        return rowids;
    }

    private class DiskArrayListTableModel : SSCTableModel
    {

        public DiskArrayListTableModel(int columnCount) : base(columnCount) { }

        /// <summary>
        /// A column index outside 0 to 3 falls through the switch and returns an empty cell.
        /// </summary>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            DiskArray diskArray = obj as DiskArray;

            switch (column)
            {
                case 0:
                    cell.type = "container";

                    // Column 0 is a container holding two cells: an icon chosen from
                    // SummaryStatus, then the name as text.
                    SSCTableCell IconCell = new SSCTableCell();
                    IconCell.src = StorageUtility.GetDiskArrayIcon(diskArray.SummaryStatus);
                    IconCell.alt = diskArray.Name;
                    IconCell.isTextOnRight = "true";
                    IconCell.type = "image";

                    SSCTableCell NameCell = new SSCTableCell();
                    NameCell.type = "text";
                    NameCell.text = diskArray.Name;

                    cell.SetSortValue(diskArray.Name);

                    cell.cells = new SSCTableCell[] { IconCell, NameCell };
                    break;

                case 1:
                    cell.type = "text";
                    cell.text = diskArray.Type;
                    cell.SetSortValue(diskArray.Type);
                    break;

                case 2:
                    cell.type = "number";
                    cell.text = diskArray.Number;
                    cell.SetSortValue(diskArray.Number);
                    break;

                case 3:
                    cell.type = "image";

                    // The manufacturer text is parsed by enum member name. When parsing fails, for
                    // example on "Foo", the id falls back to Unknown.
                    ManufacturerId id = ManufacturerId.Unknown;
                    if (!Enum.TryParse(diskArray.Manufacturer, out id))
                    {
                        id = ManufacturerId.Unknown;
                    }

                    // An editable array gets an onclick that passes its GUID in the default
                    // hyphenated format, unlike the "N" row ids. Arrays that cannot be edited get
                    // an error image and no handler.
                    if (StorageUtility.IsEditDiskArray(diskArray.Type, id))
                    {
                        cell.src = Resources.Images.Img_Property;
                        cell.alt = Resources.Messages.Button_Edit;
                        cell.onclick = string.Format("javascript:editDiskArray('{0}');", diskArray.Identifier.ToString());
                    }
                    else
                    {
                        cell.src = Resources.Images.Img_Edit_Error;
                        cell.alt = Resources.Messages.Text_Button_CannotEdit;
                    }
                    break;
            }

            return cell;
        }
    }
}
