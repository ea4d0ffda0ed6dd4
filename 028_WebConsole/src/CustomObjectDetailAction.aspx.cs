/*
 * Serves JSON for a custom object detail view, choosing the work by the "action" request
 * parameter. For "show" it reads the object's detail and the policies that target it through
 * managers looked up by interface name. It then builds a base-info table, a relation-setting
 * table, a paged node list whose rows carry their relations as sub-rows, and an event history
 * table, all gathered in the serializerData field. "errorreset" resets the object's hardware
 * status and echoes the id, and "integratedtopology" adds topology data. Every request ends by
 * writing serializerData as JSON, so an unknown action writes an empty table.
 */
using System;
using System.Collections;
using ZenvoNor.FunctionEntity.Client;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using Caltetix.Nss.Logging;
using ZenvoNor.UniversalConnector;
using ZenvoNor;
using System.Collections.Generic;
using System.Web.Security;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

public partial class Resource_CustomObject_Action_CustomObjectDetailAction : SSCPage
{
    /// <summary>
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Resource_CustomObject_Action_CustomObjectDetailAction).Name);

    /// <summary>
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    /// <summary>
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        // Hides the base Profile with a typed view of the request's profile; the cast throws
        // InvalidCastException if the profile is not a DefaultProfile.
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        // Same pattern as Profile: a typed view of the running application instance, valid only
        // while it is the generated global_asax class.
        get { return (global::ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing "action" parameter gives null, which matches no case, so nothing is added and
        // the response is the serialized empty table.
        switch (Request["action"])
        {
            #region Show custom object
            case "show":
                // Hashtable.Add throws on a duplicate key, so each key may be added only once per
                // request; the branches never share keys.
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));

                // manager
                ICustomObjectManager manager = SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
                
                // query data
                CustomObjectDetail customObjectDetail = manager.QueryCustomObjectDetail(SSCUtility.StringToGuid(Request["id"]));
                // Policies are looked up by the same id with ElementType.CustomObject, so only
                // policies whose target is this object feed the base-info rows.
                IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
                PolicyCollection policy = policyManager.EnumeratePolicyOfTarget(SSCUtility.StringToGuid(Request["id"]), ElementType.CustomObject);

                // customObjectDetail is not checked for null, so the query is expected to return a
                // detail for any id that reaches this branch.
                serializerData.Add("baseinfotable", InitBaseInfoTable(customObjectDetail, policy));
                serializerData.Add("relationsettingtable", InitRelationSettingTable(customObjectDetail.RelationSetting));
                // This call writes its two keys, "nodelistpagesizecombobox" and "nodelisttable",
                // straight into serializerData instead of returning a value.
                InitNodeListTable(customObjectDetail.NodeDetailList);
                
                // event history list
                serializerData.Add("eventhistorytable", StorageUtility.InitEventHistoryListTable(SSCUtility.StringToGuid(Request["id"]), ElementType.CustomObject));
                
                // The event history table goes in last; the key order in serializerData has no
                // effect because Hashtable does not keep insertion order.
                break;
            #endregion
            
            #region Error reset custom object
            case "errorreset":
                // The reset runs before the id is added, so if the reset throws, no JSON is
                // written for this request.
                ErrorResetCustomObject();
                serializerData.Add("id", Request["id"]);
                break;
            #endregion

            #region Topology data for integrated display
            case "integratedtopology":
                // The node path is added only when the request says it came from the topology
                // view; other callers get just the topology data.
                if (Request["from"] == "topology")
                {
                    // from topology page
                    serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                }
                Guid uuid = SSCUtility.StringToGuid(Request["id"]);
                // The id is parsed once into uuid and passed with the CustomObject node type so
                // the topology is built for this object.
                serializerData.Add("sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology(uuid, IntegratedTopologyNodeType.CustomObject));	// for integrated display topology
                break;
            #endregion
        }

        // The single exit point for all branches: whatever serializerData holds by now becomes the
        // whole response body.
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// </summary>
    /// <param name="relationSetting"></param>
    /// <returns></returns>
    private SSCTableView InitRelationSettingTable(RelationSetting[] relationSetting)
    {
        // The table view made here is replaced by the one CreateSSCTableView returns; the
        // two-column model supplies direction in column 0 and relation name with type in column 1.
        SSCTableView tableView = new SSCTableView();

        RelationSettingModel model = new RelationSettingModel(2);
        model.SetObjects(relationSetting);
        tableView = SSCUtility.CreateSSCTableView(model);

        return tableView;
    }

    /// <summary>
    /// The combobox and the page size read the same "maxRow" value and the same resource key, so
    /// the selected entry and the rows per page stay in step.
    /// </summary>
    private void InitNodeListTable(CustomObjectNodeDetail[] nodeDetailArray)
    {
        // append combobox for select table row count
        serializerData.Add("nodelistpagesizecombobox", SSCUtility.CreatePageSizeSelectComboBox("nodeListDisplayCountCombBox", Request["maxRow"], "Resource", "CustomObject.NodeList.PageSizes"));

        SSCTableView tableView = new SSCTableView();
        // Three columns: the node name, then two columns that stay empty on node rows and are
        // filled by the direction and relation cells of the sub-rows.
        NodeListTableModel model = new NodeListTableModel(3);
        CreateNodeTableRow(nodeDetailArray, model);
        // Get selected value
        int nodelistcurrentpagesize = SSCUtility.GetCurrentPageSize(Request["maxRow"], "Resource", "CustomObject.NodeList.PageSizes");
        SSCTableView nodeListTableView = SSCUtility.CreateSSCTableView(model, nodelistcurrentpagesize);
        // The view is saved under "nodelisttable", the same name used as its JSON key below.
        SSCUtility.SaveDetailTableView(nodeListTableView, "nodelisttable");

        serializerData.Add("nodelisttable", nodeListTableView);
    }

    /// <summary>
    /// </summary>
    /// <param name="customObjectNodeDetailArray"></param>
    /// <param name="tableModel"></param>
    private void CreateNodeTableRow(CustomObjectNodeDetail[] customObjectNodeDetailArray, SSCTableModel tableModel)
    {
        // A null or empty array adds no rows, so the node list is sent as an empty table rather
        // than failing.
        if (customObjectNodeDetailArray != null && customObjectNodeDetailArray.Length > 0)
        {
            foreach (CustomObjectNodeDetail detail in customObjectNodeDetailArray)
            {
                // Each node gets its own sub-row list; a node with no relations still gets a row,
                // with an empty sub-row array.
                List<SSCTableRow> subRowList = new List<SSCTableRow>();

                RelationSetting[] relationSetting = detail.RelationSetting;
                if (relationSetting != null && relationSetting.Length > 0)
                {
                    foreach (RelationSetting relation in relationSetting)
                    {
                        SSCTableRow subRow = CreateNodeRow(relation);
                        subRowList.Add(subRow);
                    }
                }

                // A fresh Guid string serves as the row id that expandable rows need; it is new on
                // every request, so row ids are not stable between loads.
                tableModel.AddRow(detail,
                                  SSCUtility.GuidToString(Guid.NewGuid()), /* create a id for expanabled marks */
                                  false /*hidden*/,
                                  subRowList.ToArray());
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="relationSetting"></param>
    /// <returns></returns>
    private SSCTableRow CreateNodeRow(RelationSetting relationSetting)
    {
        // direction
        SSCTableCell directionCell = SSCTableCell.CreateTextCell(CustomObjectUtility.GetDirection(relationSetting.Bound));
        // The direction cell is centered like column 0 of the relation-setting table, so both
        // tables show direction the same way.
        directionCell.css = "center";

        // relation name & type
        SSCTableCell relationcell = new SSCTableCell();
        string href = "";
        // The link target depends on the relation type: a device port opens showRelationPortDetail
        // and a custom object opens showRelationNodeDetail, both with identifier and parent id;
        // any other type opens openDetailView with the identifier alone and true.
        if (relationSetting.RelationType == IntegratedTopologyNodeType.DevicePort)
        {
            href = "javascript:showRelationPortDetail('" + SSCUtility.GuidToString(relationSetting.Identifier) + "','" + SSCUtility.GuidToString(relationSetting.ParentId) + "')";
        }
        else if (relationSetting.RelationType == IntegratedTopologyNodeType.CustomObject)
        {
            href = "javascript:showRelationNodeDetail('" + SSCUtility.GuidToString(relationSetting.Identifier) + "','" + SSCUtility.GuidToString(relationSetting.ParentId) + "')";
        }
        else
        {
            href = "javascript:openDetailView('" + SSCUtility.GuidToString(relationSetting.Identifier) + "','',true);";
        }

        // The container cell holds a link with the relation name followed by a text cell with the
        // type in parentheses, e.g. a name link then "(type)".
        relationcell.type = "container";

        SSCTableCell linkCell = new SSCTableCell();
        linkCell.text = relationSetting.RelationName;
        linkCell.type = "link";
        linkCell.href = href;

        SSCTableCell textCell = new SSCTableCell();
        textCell.type = "text";
        textCell.text = "(" + CustomObjectUtility.GetRelationType(relationSetting.RelationType) + ")";
        relationcell.cells = new SSCTableCell[] { linkCell, textCell };

        // The leading empty cell places direction and relation under columns 1 and 2 of the node
        // list, whose node rows leave those columns blank.
        SSCTableCell[] cells = new SSCTableCell[]{
                    new SSCTableCell(),
                    directionCell,
                    relationcell
                   };
        // The row is sized to three cells to match the three-column NodeListTableModel it is
        // nested under.
        SSCTableRow tableRow = new SSCTableRow(3);
        tableRow.cells = cells;

        return tableRow;
    }


    /// <summary>
    /// </summary>
    /// <param name="customObj"></param>
    /// <param name="customPolicy"></param>
    /// <returns></returns>
    private SSCObjectTableView InitBaseInfoTable(CustomObjectDetail customObj, PolicyCollection customPolicy)
    {
        // The page is passed in so the model can read "Messages" resource strings, and the
        // policies so it can append one row per policy.
        BaseInfoTableModel model = new BaseInfoTableModel(this, customPolicy);
        model.SetObject(customObj);

        return new SSCObjectTableView() { tableModel = model };
    }

    /// <summary>
    /// </summary>
    private void ErrorResetCustomObject()
    {
        // The id is wrapped in a one-element array because ResetObjectHardwareStatus takes an
        // array of ids with the element type.
        ICustomObjectManager manager = SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
        Guid deviceUuid = SSCUtility.StringToGuid(Request["id"]);
        Guid[] deviceUuids = new Guid[] { deviceUuid };
        manager.ResetObjectHardwareStatus(deviceUuids, ElementType.CustomObject);
    }

    /// <summary>
    /// </summary>
    private class RelationSettingModel : SSCTableModel
    {
        /// <summary>
        /// </summary>
        /// <param name="column"></param>
        public RelationSettingModel(int column)
            : base(column)
        {
        }

        /// <summary>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            // The cast uses as, so a non-RelationSetting object becomes null and the property
            // reads below would throw NullReferenceException.
            RelationSetting relationSetting = obj as RelationSetting;

            SSCTableCell cell = new SSCTableCell();
            // Only columns 0 and 1 are filled; any other index falls through and returns the blank
            // cell made above.
            switch (column)
            {

                case 0:
                    // Direction
                    string directionLabel = CustomObjectUtility.GetDirection(relationSetting.Bound);
                    cell = SSCTableCell.CreateTextCell(directionLabel);
                    cell.css = "center";
                    // Sorting on the direction column uses the same label that is shown.
                    cell.SetSortValue(directionLabel);
                    break;

                case 1:
                    // Relation Name & Type
                    string href = "";
                    // The same three-way link choice as CreateNodeRow, so a relation opens the
                    // same view from either table.
                    if (relationSetting.RelationType == IntegratedTopologyNodeType.DevicePort)
                    {
                        href = "javascript:showRelationPortDetail('" + SSCUtility.GuidToString(relationSetting.Identifier) + "','" + SSCUtility.GuidToString(relationSetting.ParentId) + "')";
                    }
                    else if (relationSetting.RelationType == IntegratedTopologyNodeType.CustomObject)
                    {
                        href = "javascript:showRelationNodeDetail('" + SSCUtility.GuidToString(relationSetting.Identifier) + "','" + SSCUtility.GuidToString(relationSetting.ParentId) + "')";
                    }
                    else
                    {
                        href = "javascript:openDetailView('" + SSCUtility.GuidToString(relationSetting.Identifier) + "','',true);";
                    }
                    cell.type = "container";
                    SSCTableCell linkCell = new SSCTableCell();
                    linkCell.text = relationSetting.RelationName;
                    linkCell.type = "link";
                    linkCell.href = href;

                    SSCTableCell textCell = new SSCTableCell();
                    textCell.type = "text";
                    textCell.text = "(" + CustomObjectUtility.GetRelationType(relationSetting.RelationType) + ")";
                    cell.cells = new SSCTableCell[] { linkCell, textCell };
                    // The column sorts by relation name alone, so the "(type)" suffix does not
                    // change the order.
                    cell.SetSortValue(relationSetting.RelationName);
                    break;
            }
            return cell;
        }
    }

    private class NodeListTableModel : SSCTableModel
    {
        public NodeListTableModel(int column) : base(column) { }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            // RelationSetting is read before the switch but not used by any column.
            CustomObjectNodeDetail detail = obj as CustomObjectNodeDetail;
            SSCTableCell cell = new SSCTableCell();
            RelationSetting[] relationSetting = detail.RelationSetting;
            switch (column)
            {

                // With a node the cell is a link to showNodeDetailPage with the node's identifier;
                // without one it is an empty text cell so the row still renders.
                case 0:
                    // custom object name
                    if (detail.CustomObjectNode != null)
                    {
                        cell = SSCTableCell.CreateLinkCell(detail.CustomObjectNode.Name, "javascript:showNodeDetailPage('" + SSCUtility.GuidToString(detail.CustomObjectNode.Identifier) + "')");
                    } 
                    else 
                    {
                        cell = SSCTableCell.CreateTextCell("");
                    }

                    break;

                // Columns 1 and 2 are blank on node rows; the sub-rows built by CreateNodeRow fill
                // these positions.
                case 1:
                    cell = new SSCTableCell();
                    break;

                case 2:
                    cell = new SSCTableCell();
                    break;

            }

            return cell;
        }
    }
    /// <summary>
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// </summary>
        private SSCPage page;
        /// <summary>
        /// The initial empty collection is replaced by the constructor argument, which may be null;
        /// ConvertToRows checks for that.
        /// </summary>
        private PolicyCollection policy = new PolicyCollection();
        
        /// <summary>
        /// </summary>
        /// <param name="page"></param>
        /// <param name="policy"></param>
        public BaseInfoTableModel(SSCPage page, PolicyCollection policy)
        {
            this.page = page;
            this.policy = policy;
        }

        /// <summary>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // Each row pairs a "Messages" resource label with its value, both at 50% width, in a
            // fixed order ending with the policy rows.
            CustomObjectDetail customObj = obj as CustomObjectDetail;

            // cellList is shared by all rows. CreateSSCTableRow takes each row's cells from it and
            // empties it, so each row holds only its own cells.
            List<SSCTableCell> cellList = new List<SSCTableCell>();
            List<SSCTableRow> rowList = new List<SSCTableRow>();

            SSCTableCell cell = new SSCTableCell();
            cell = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Name"));
            cell.width = "50%";
            cellList.Add(cell);

            SSCTableCell cell2 = SSCTableCell.CreateTextCell(customObj.CustomObject.Name);
            cell2.width = "50%";
            cellList.Add(cell2);

            SSCTableRow row = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row);


            SSCTableCell cell3 = new SSCTableCell();
            cell3 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Type"));
            cell3.width = "50%";
            cellList.Add(cell3);

            SSCTableCell cell4 = SSCTableCell.CreateTextCell(CustomObjectUtility.GetCustomObjectType(customObj.CustomObject.Type));
            cell4.width = "50%";
            cellList.Add(cell4);

            SSCTableRow row2 = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row2);


            SSCTableCell cell5 = new SSCTableCell();
            cell5 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_SerialNumber"));
            cell5.width = "50%";
            cellList.Add(cell5);

            SSCTableCell cell6 = SSCTableCell.CreateTextCell(customObj.CustomObject.IPAddress.ToString());
            cell6.width = "50%";
            cellList.Add(cell6);

            SSCTableRow row3 = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row3);

            SSCTableCell cell7 = new SSCTableCell();
            cell7 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_ProductName"));
            cell7.width = "50%";
            cellList.Add(cell7);

            SSCTableCell cell8 = SSCTableCell.CreateTextCell(customObj.CustomObject.ProductName);
            cell8.width = "50%";
            cellList.Add(cell8);

            SSCTableRow row4 = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row4);

            SSCTableCell cell9 = new SSCTableCell();
            cell9 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_ManagementStatus"));
            cell9.width = "50%";
            cellList.Add(cell9);

            SSCTableCell cell10 = SSCTableCell.CreateTextCell(MachineUtility.GetManagedStatusOfMachine(customObj.CustomObject.ManagedStatus));
            cell10.width = "50%";
            cellList.Add(cell10);

            SSCTableRow row5 = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row5);

            SSCTableCell cell11 = new SSCTableCell();
            cell11 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_SummaryStatus"));
            cell11.width = "50%";
            cellList.Add(cell11);

            // The status cells come from SSCUtility helpers and get no width, so their width is
            // left to those helpers or the view.
            SSCTableCell cell12 = SSCUtility.CreateSummaryStatusCell(customObj.CustomObject.SummaryStatus);
            cellList.Add(cell12);

            SSCTableRow row6 = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row6);

            SSCTableCell cell13 = new SSCTableCell();
            cell13 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_HardwareStatus"));
            cell13.width = "50%";
            cellList.Add(cell13);

            SSCTableCell cell14 = SSCUtility.CreateHardwareStatusCell(customObj.CustomObject.HardwareStatus);
            cellList.Add(cell14);

            SSCTableRow row7 = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row7);

            // Policy Name
            if (this.policy != null && this.policy.Count > 0)
            {
                for (int i = 0; i < this.policy.Count; i++)
                {
                    SSCTableCell cell15 = new SSCTableCell();
                    // Labels are numbered from 1, e.g. with two policies the rows read label#1 and
                    // label#2, each followed by that policy's name.
                    cell15 = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "PolicyName_Label") + "#" + (i + 1).ToString());
                    cell15.width = "50%";
                    cellList.Add(cell15);

                    SSCTableCell cell16 = SSCTableCell.CreateTextCell(this.policy[i].Name);
                    cellList.Add(cell16);

                    SSCTableRow row8 = SSCUtility.CreateSSCTableRow(cellList);
                    rowList.Add(row8);
                }
            }
            // The result has seven rows plus one per policy.
            return rowList.ToArray();
        }
    }
}
