/*
 * Answers each request with a JSON object built in a Hashtable, for the machine whose id is in the
 * "id" parameter. With action "show" it sends the basic-info table, a page-size combo box, the
 * snapshot list, and either a node path or the landing-mode parameters passed back. Any other
 * action, including none, first runs revert, delete or deleteall through IVMManager and then sends
 * only the refreshed snapshot list. Snapshot row ids are URL-encoded snapshot names, and revert
 * and delete decode the names they receive the same way. Landing mode, a "nodePathFlag" of exactly
 * "false", is read again inside BaseInfoTableModel through the page's Request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;

using WebConsole.Business;
using WebConsole.Web.Model;
using WebConsole.Web.Util;

using WebConsole.Serialize;

using Resources;

public partial class Virtual_Action_SnapshotManagerAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Virtual_Action_SnapshotManagerAction).Name);

    #region the page action methods

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing action is null, which does not equal "show", so it takes the else branch;
        // there the switch falls to default and only the list is returned.
        String action = Request["action"];

        Hashtable responseData = new Hashtable();
        if (action == "show")
        {
            InitSnapshotManagerPage(responseData);
        }
        else
        {
            InitSnapshotListAfterDoAction(responseData, action);
        }

        // The whole Hashtable is written as one JSON object, and its keys are the names the client
        // reads.
        Response.Write(JsonSerializer.GetInstance().ToJson(responseData));
    }
    #endregion

    #region the init page content methods
    /**
     * The snapshot manager page init method
     * params responseData the page data
     * return void
     */
    private void InitSnapshotManagerPage(Hashtable responseData)
    {
        //Nodepath can't show in Landing mode
        bool nodePathFlag = String.Equals("false", Request["nodePathFlag"]);
        // The flag is true only when the parameter is exactly "false", case-sensitive; then no
        // node path is built and the three request values are sent back unchanged instead.
        if (nodePathFlag)
        {
            responseData.Add("nodePathFlag", Request["nodePathFlag"]);
            responseData.Add("returnId", Request["returnId"]);
            responseData.Add("isontree", Request["isontree"]);
        }
        else
        {
            InitPageNodePath(responseData);
        }
        // These three run in both modes; only the node path part depends on the flag.
        InitBasicInfoTable(responseData);
        InitPageSizeComboBox(responseData);
        // Passes no action, so the list is read without changing any snapshot.
        InitSnapshotList(responseData);
    }

    private void InitBasicInfoTable(Hashtable responseData)
    {
        Guid machineId = SSCUtility.StringToGuid(Request["id"]);

        IMachineManager machineManager = (SSCUtility.GetManagerByType(typeof(IMachineManager).Name)) as IMachineManager;

        // The detail feeds the table rows, and the ViewType-to-path dictionary gives the text of
        // the resource-path and group links.
        MachineDetail machine = machineManager.GetMachineDetailByMachineId(machineId);
        Dictionary<ViewType, string> pathDictionary =machineManager.GetMachineViewPath(machineId);
        responseData.Add("baseinfo",InitBasicInfoTable(machine,pathDictionary));
    }

    private SSCObjectTableView InitBasicInfoTable(MachineDetail machine, Dictionary<ViewType, string> fullPath)
    {
        // The page is passed so the model can read "nodePathFlag" from the same request.
        BaseInfoTableModel tableModel = new BaseInfoTableModel(this, fullPath);
        tableModel.SetObject(machine);
        return new SSCObjectTableView() { tableModel = tableModel };
    }

    private void InitPageNodePath(Hashtable responseData)
    {
        SSCMenu nodepath = SSCUtility.GetNodepath(Request["id"], Messages.MenuItem_SnapshotManager, null);
        responseData.Add("nodepath", nodepath);
    }

    private void InitPageSizeComboBox(Hashtable responseData)
    {
        // The same request key and the same "Virtual" / "SnapshotManager.PageSizes" pair are read
        // again in CreateSnapshotTable to get the page size, so the two calls must stay in step.
        SSCMenu pageSizeComboBox = SSCUtility.CreatePageSizeSelectComboBox("snapshotpagesizes", Request["snapshotpagesizes"], "Virtual", "SnapshotManager.PageSizes");
        responseData.Add("snapshotpagesizescombobox", pageSizeComboBox);
    }

    /// <summary>
    /// Turns one MachineDetail into label/value rows: VM name, resource path, host name, running
    /// group, power status and running status.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        private IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;

        /// <summary>
        /// The constructor replaces this empty dictionary with the caller's one.
        /// </summary>
        private Dictionary<ViewType, string> fullPath = new Dictionary<ViewType, string>();

                public BaseInfoTableModel(SSCPage page, Dictionary<ViewType, string> fullPath)
        {
            this.fullPath = fullPath;
            this.page = page;
        }

        #region implements the inherit method
        /// <summary>
        /// Returns null when obj is not a MachineDetail or its Machine is null; otherwise six rows,
        /// or five in landing mode, where the resource-path row is built but left out.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is MachineDetail)
            {
                MachineDetail machineDetail = obj as MachineDetail;
                Machine machine = machineDetail.Machine;

                if (machine != null)
                {
                    // One cell list is reused for every row; CreateSSCTableRow takes the cells
                    // added since the row before and empties it, so moving a CreateSSCTableRow
                    // call would put cells into the wrong row.
                    List<SSCTableCell> tableCell = new List<SSCTableCell>();
                    SSCTableCell cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_VMName);
                    cell.width = "30%";
                    tableCell.Add(cell);

                    cell = SSCTableCell.CreateTextCell(machine.Name);
                    cell.width = "70%";
                    tableCell.Add(cell);

                    SSCTableRow virtualMachineNameRow = SSCUtility.CreateSSCTableRow(tableCell);

                    cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Resource_Path);
                    tableCell.Add(cell);

                    // An empty identifier gets an empty text cell instead of a link. The link
                    // title stays empty when the dictionary has no ResourceView path.
                    if (machine.Identifier != Guid.Empty)
                    {
                        string title = "";
                        if (fullPath.ContainsKey(ViewType.ResourceView))
                        {
                            title = fullPath[ViewType.ResourceView];
                        }

                        // The link switches to the "Resource" perspective and passes the machine's
                        // identifier for both id arguments.
                        cell = SSCTableCell.CreateLinkCell(title, SSCUtility.GetChangePerspectiveActionUrlByGuid("Resource", machine.Identifier, machine.Identifier));
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(String.Empty);
                    }
                    tableCell.Add(cell);

                    SSCTableRow resourcePathRow = SSCUtility.CreateSSCTableRow(tableCell);


                    cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_HostName);
                    cell.width = "30%";
                    tableCell.Add(cell);

                    IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;

                    // Fetched once; the host-name link uses it, and in landing mode its
                    // OwnerGroupId is used to look up the group.
                    ServerDefinition serverDefinition = vmManager.GetServerDefinitionByMachineId(machine.Identifier);

                    SSCTableCell hostName = null;
                    // A missing or empty host name gives an empty text cell. Otherwise the name is
                    // plain text in landing mode and a link in normal mode.
                    if (machineDetail != null && !String.IsNullOrEmpty(machineDetail.HostName))
                    {
                        if (String.Equals("false", page.Request["nodePathFlag"]))
                        {
                            hostName = SSCTableCell.CreateTextCell(machineDetail.HostName);
                        }
                        else
                        {
                            hostName = SSCTableCell.CreateLinkCell(machineDetail.HostName, MachineUtility.GetHosNametLinkHref(machineDetail, serverDefinition));
                        }
                    }
                    else
                    {
                        hostName = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    hostName.width = "70%";
                    tableCell.Add(hostName);
                    SSCTableRow hostNameRow = SSCUtility.CreateSSCTableRow(tableCell);
    

                    //add Running Group
                    bool nodePathFlag = String.Equals("false", page.Request["nodePathFlag"]);
                    SSCTableCell cellOfServerGroupName = SSCTableCell.CreateTextCell(Resources.Messages.Text_RunningGroup);
                    tableCell.Add(cellOfServerGroupName);
                    string ownerGroupPath = "";
                    // In landing mode the group's own name is shown, not a full path; otherwise
                    // the GroupView path from the dictionary is used, or nothing if it has none.
                    if (nodePathFlag)
                    {
                        //If the nodepath dose not work, then no fullpath, Need to search by Server farm id.
                        IGroupManager groupManager = (SSCUtility.GetManagerByType(typeof(IGroupManager).Name)) as IGroupManager;
                        ServerGroup ownerGroup = groupManager.QueryGroupById(serverDefinition.OwnerGroupId);
                        // A group that is not found leaves the name empty, which produces the
                        // empty cell below.
                        ownerGroupPath = ownerGroup == null ? String.Empty : ownerGroup.Name;
                    }
                    else if (fullPath.ContainsKey(ViewType.GroupView))
                    {
                        ownerGroupPath = fullPath[ViewType.GroupView];
                    }


                    SSCTableCell cellOfServerGroupValue = null;
                    // The value cell is empty unless a name was found and the machine detail has a
                    // non-empty OwnerGroupId. The name comes from the server definition's group
                    // id, but this check and the link use the detail's id.
                    if (!String.IsNullOrEmpty(ownerGroupPath) && machineDetail != null && machineDetail.OwnerGroupId != Guid.Empty)
                    {
                        if (nodePathFlag)
                        {
                            cellOfServerGroupValue = SSCTableCell.CreateTextCell(ownerGroupPath);
                        }
                        else
                        {
                            // Links to the "Operating" perspective and passes the owner group id
                            // for both id arguments.
                            cellOfServerGroupValue = SSCTableCell.CreateLinkCell(ownerGroupPath, SSCUtility.GetChangePerspectiveActionUrlByGuid("Operating", machineDetail.OwnerGroupId, machineDetail.OwnerGroupId));
                        }
                    }
                    else
                    {
                        cellOfServerGroupValue = SSCTableCell.CreateTextCell(string.Empty);
                    }
                    tableCell.Add(cellOfServerGroupValue);
                    SSCTableRow ownerGroupRow = SSCUtility.CreateSSCTableRow(tableCell);

                    SSCTableCell powerStatusLable = SSCTableCell.CreateTextCell(Resources.Messages.Text_PowerStatus);
                    tableCell.Add(powerStatusLable);

                    SSCTableCell powerStatusValue = SSCTableCell.CreateTextCell(MachineUtility.GetPowerStatusOfMachineDetail(machine));
                    tableCell.Add(powerStatusValue);

                    SSCTableRow powerStatusRow = SSCUtility.CreateSSCTableRow(tableCell);

                    SSCTableCell runningStatusLable = SSCTableCell.CreateTextCell(Resources.Messages.Text_RunningStatus);
                    tableCell.Add(runningStatusLable);

                    SSCTableCell runningStatusValue = SSCTableCell.CreateTextCell(MachineUtility.GetRunningStatusOfMachine(machine.RunningStatus));
                    tableCell.Add(runningStatusValue);

                    SSCTableRow runningStatusRow = SSCUtility.CreateSSCTableRow(tableCell);

                    // The order of these Add calls is the order of the rows on the page.
                    List<SSCTableRow> tableRowList = new List<SSCTableRow>();
                    tableRowList.Add(virtualMachineNameRow);
                    if (!nodePathFlag)
                    {
                        tableRowList.Add(resourcePathRow);
                    }
                    tableRowList.Add(hostNameRow);
                    tableRowList.Add(ownerGroupRow);
                    tableRowList.Add(powerStatusRow);
                    tableRowList.Add(runningStatusRow);
                                return tableRowList.ToArray();
                }

            }
            return null;
        }
        #endregion
    }

    #region the impletementation of SnapshotInfoTabelModel inner class
    /// <summary>
    /// Five columns: a current-snapshot marker, name, creation time, path and an edit button;
    /// CreateSnapshotTable builds it with a column count of 5.
    /// </summary>
    private class SnapshotInfoTabelModel : SSCTableModel
    {
        public SnapshotInfoTabelModel(int columnCount) : base(columnCount) { }

        #region implements the inherited method
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            // Each row object is a SnapshotTableInfo, and only its wrapped Snapshot is read.
            SnapshotTableInfo table = obj as SnapshotTableInfo;
            Snapshot snapshot = table.Snapshot;
            SSCTableCell targetCell = null;
            switch (column)
            {
                case 0:
                    {
                        targetCell = SSCTableCell.CreateTextCell("");
                        // Only the current snapshot gets the image; every other row keeps an empty
                        // text cell. The sort key is then taken from whichever cell's text is
                        // left.
                        if (snapshot.Current)
                        {
                            targetCell = SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Current);
                        }
                        targetCell.css = "center";
                        targetCell.SetSortValue(targetCell.text);
                        break;
                    }
                case 1:
                    {
                        targetCell = SSCTableCell.CreateTextCell(snapshot.Name);
                        targetCell.title = snapshot.Name;
                        targetCell.SetSortValue(snapshot.Name);
                        break;
                    }
                case 2:
                    {
                        targetCell = SSCTableCell.CreateDateTimeCell(snapshot.CreateTime);
                        // Sorting uses the CreateTime value itself, not the formatted text, so the
                        // sort on this column follows time order.
                        targetCell.SetSortValue(snapshot.CreateTime);
                        break;
                    }
                case 3:
                    {
                        targetCell = SSCTableCell.CreateTextCell(snapshot.Path);
                        targetCell.title = snapshot.Path;
                        targetCell.SetSortValue(snapshot.Path);
                        break;
                    }
                case 4:
                    {
                        // No sort value is set for the edit-button column.
                        targetCell = CreatePropertyCell(snapshot.Name);
                        break;
                    }
                // A column index outside 0..4 returns null.
                default:
                    break;
            }
            return targetCell;
        }
        #endregion

        #region private implement methods
        /// <summary>
        /// Passes the snapshot's name, which the edit page's action reads, to the edit page script.
        /// </summary>
        private SSCTableCell CreatePropertyCell(String snapshotName)
        {
            // JavaScriptStringEncode escapes quotes and backslashes, so a name such as O'Brien's
            // snap cannot end the single-quoted script argument early.
            return new SSCTableCell()
            {
                type = "image",
                onclick = String.Format("javascript:openSnapshotEditPage('{0}');", HttpUtility.JavaScriptStringEncode(snapshotName)),
                src = Resources.Images.Img_Property,
                alt = Resources.Messages.Button_Edit
            };
        }

        #endregion
    #endregion
    }



    #region init the snapshot list table
    /// <summary>
    /// Pairs a snapshot with its position in the array returned by EnumerateSnapshotByMachineId.
    /// </summary>
    private class SnapshotTableInfo
    {
        private int rowFlagValue;

        public int RowFlagValue
        {
            get { return rowFlagValue; }
            set { rowFlagValue = value; }
        }

        private Snapshot snapshot;

        public Snapshot Snapshot
        {
            get { return snapshot; }
            set { snapshot = value; }
        }
    }
    /**
     * It's for init the snapshot list
     */
    private void InitSnapshotList(Hashtable responseData)
    {
        // A null action reaches the switch's default case, so no snapshot is changed before
        // listing.
        InitSnapshotListAfterDoAction(responseData, null);
    }

    /**
     * It's for init the snapshot list,  after the action shores
     * params responseData , the response param
     * params action , the page action shows
     * return void
     */
    private void InitSnapshotListAfterDoAction(Hashtable responseData, String action)
    {
        IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name)) as IVMManager;
        Guid machineId = SSCUtility.StringToGuid(Request["id"]);

        // Only "revert", "delete" and "deleteall" change snapshots; any other value, or null, only
        // lists them.
        switch (action)
        {
            case "revert":
                {
                    // Names arrive URL-encoded as row ids (see GetRowIds), so they are decoded
                    // first; for example "my+snap" decodes back to "my snap".
                    String snapshotName = HttpUtility.UrlDecode(Request["snapshotname"]);
                    vmManager.RevertSnapshot(machineId, snapshotName);
                    break;
                }
            case "delete":
                {
                    // Several selected names arrive in one parameter; each part is decoded on its
                    // own, and all of them go to DeleteSnapshot in a single call.
                    String[] names = SSCUtility.StringSplit(Request["snapshotname"]);
                    String[] temp = new String[names.Length];
                    for (int i = 0; i < names.Length; i++)
                    {
                        temp[i] = HttpUtility.UrlDecode(names[i]);

                    }
                    vmManager.DeleteSnapshot(machineId, temp);
                    break;
                }
            case "deleteall":
                {
                    vmManager.DeleteAllSnapshot(machineId);
                    break;
                }
            default:
                break;
        }
        // Listed after the action, so the response shows the result of the revert or delete.
        Snapshot[] snapshotCollection = vmManager.EnumerateSnapshotByMachineId(machineId);
        SSCTableView tableView = CreateSnapshotTable(snapshotCollection);
        responseData.Add("snapshotlist", tableView);
        // The same view sent in the response is also saved under "snapshotlisttable".
        SSCUtility.SaveDetailTableView(tableView, "snapshotlisttable");
    }

    /// <summary>
    /// A null collection gives an empty SSCTableView with no model or paging.
    /// </summary>
    private SSCTableView CreateSnapshotTable(Snapshot[] snapshotCollection)
    {
        SSCTableView tableView = new SSCTableView();
        if (snapshotCollection != null)
        {
            SnapshotInfoTabelModel tableModel = new SnapshotInfoTabelModel(5);
            SnapshotTableInfo[] snapshots = CreateSnapshotListTableInfo(snapshotCollection);
            // The objects and the row ids are parallel arrays: index i of each comes from
            // snapshotCollection[i].
            tableModel.SetObjects(snapshots, GetRowIds(snapshotCollection));

            // Sorts on column 2, creation time, before the view is built with the page size.
            tableModel.Sort(2, false);
            int pageSize = SSCUtility.GetCurrentPageSize(Request["snapshotpagesizes"], "Virtual", "SnapshotManager.PageSizes");
            tableView = SSCUtility.CreateSSCTableView(tableModel, pageSize);
        }

        return tableView;
    }

    /// <summary>
    /// Create SnapshotListTableInfo class
    /// </summary>
    private SnapshotTableInfo[] CreateSnapshotListTableInfo(Snapshot[] snapshotCollection)
    {
        // One wrapper per snapshot in the same order; RowFlagValue keeps the original index, so
        // the third snapshot gets 2.
        SnapshotTableInfo[] snapshotListTableInfo = new SnapshotTableInfo[snapshotCollection.Length];
        for (int i = 0; i < snapshotCollection.Length; i++)
        {
            snapshotListTableInfo[i] = new SnapshotTableInfo();
            snapshotListTableInfo[i].Snapshot = snapshotCollection[i];
            snapshotListTableInfo[i].RowFlagValue = i;
        }
        return snapshotListTableInfo;
    }
    private String[] GetRowIds(Snapshot[] snapshotCollection)
    {
        List<String> rowids = new List<String>();
        foreach (Snapshot snapshot in snapshotCollection)
        {
            // UrlEncode turns spaces into "+" and escapes other reserved characters; the revert
            // and delete branches undo this with UrlDecode.
            String rowid = HttpUtility.UrlEncode(snapshot.Name);
            rowids.Add(rowid);
        }

        return rowids.ToArray();
    }
    #endregion
    #endregion
}
