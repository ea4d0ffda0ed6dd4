/*
 * Serves JSON for one custom object node, chosen by the "action" request parameter. For "show" it
 * queries the node by the "id" parameter and builds a node path that ends in the node's name under
 * the "parentid" entry, then a base-info table and a relation-setting table. The relation table
 * uses the same two columns and link rules as the custom object detail view, so relations open the
 * same views from both pages. Any other action writes an empty table as JSON.
 */
using System;
using System.Collections;
using ZenvoNor.FunctionEntity.Client;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using System.Collections.Generic;
using ZenvoNor;
using WebConsole.Business;
using ZenvoNor.UniversalConnector;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

public partial class Resource_CustomObject_Action_NodeDetailAction : SSCPage
{
    /// <summary>
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Resource_CustomObject_Action_NodeDetailAction).Name);

    /// <summary>
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        // A typed view of the request's profile; the cast fails if the profile is not a
        // DefaultProfile.
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (global::ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable htResult = new Hashtable();
        // A missing "action" gives null, which falls to default, so only an empty result is
        // written.
        switch (Request["action"])
        {
            case "show":
                
                ICustomObjectManager manager = SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
                Guid customObjectNodeUuid = SSCUtility.StringToGuid(Request["id"]);
                // customNode and its CustomObjectNode are not checked for null before their name
                // is read for the node path.
                CustomObjectNodeDetail customNode = manager.QueryCustomObjectNodeDetail(customObjectNodeUuid);
                // The last path entry uses a link that does nothing, since it names the node
                // already on screen.
                htResult.Add("nodepath", SSCUtility.GetNodepath(Request["parentid"], customNode.CustomObjectNode.Name, "javascript:return void(0);"));
                // Each key is added once; Hashtable.Add would throw on a duplicate.
                htResult.Add("baseinfotable", InitBaseInfoTable(customNode));
                htResult.Add("relationsettingtable", InitRelationSettingTable(customNode.RelationSetting));
                break;
            default:
                break;
        }

        // Every branch ends here, writing htResult as the whole response body.
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(htResult));
    }

    /// <summary>
    /// </summary>
    /// <param name="relationSetting"></param>
    /// <returns></returns>
    private SSCTableView InitRelationSettingTable(RelationSetting[] relationSetting)
    {
        SSCTableView tableView = new SSCTableView();

        // Two columns: the centered direction label, then a container with the relation name link
        // and its type in parentheses.
        RelationSettingModel model = new RelationSettingModel(2);
        model.SetObjects(relationSetting);
        // No page size is passed, unlike the paged node list on the detail page.
        tableView = SSCUtility.CreateSSCTableView(model);

        return tableView;
    }

    /// <summary>
    /// </summary>
    /// <param name="customNode"></param>
    /// <returns></returns>
    private SSCObjectTableView InitBaseInfoTable(CustomObjectNodeDetail customNode)
    {
        // The page is passed so the model can read the "Messages" resource label for its row.
        BaseInfoTableModel model = new BaseInfoTableModel(this);
        model.SetObject(customNode);

        return new SSCObjectTableView() { tableModel = model };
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
            // The cast uses as, so any other object type becomes null and the property reads below
            // would throw.
            RelationSetting relationSetting = obj as RelationSetting;

            SSCTableCell cell = new SSCTableCell();
            switch (column)
            {

                case 0:
                    // Direction
                    string directionLabel = CustomObjectUtility.GetDirection(relationSetting.Bound);
                    cell = SSCTableCell.CreateTextCell(directionLabel);
                    cell.css = "center";
                    cell.SetSortValue(directionLabel);
                    break;

                case 1:
                    // Relation Name & Type
                    string href = "";
                    // A device port opens showRelationPortDetail and a custom object opens
                    // showRelationNodeDetail, both with identifier and parent id; any other type
                    // opens openDetailView with the identifier only.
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
                    // Sorting uses the relation name only, not the "(type)" text.
                    cell.SetSortValue(relationSetting.RelationName);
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
        /// </summary>
        /// <param name="page"></param>
        public BaseInfoTableModel(SSCPage page)
        {
            // Kept for resource lookups in ConvertToRows.
            this.page = page;
        }

        /// <summary>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // The as cast gives null for any other type, and the name read below would then throw.
            CustomObjectNodeDetail customNode = obj as CustomObjectNodeDetail;

            List<SSCTableCell> cellList = new List<SSCTableCell>();
            List<SSCTableRow> rowList = new List<SSCTableRow>();

            SSCTableCell cell = new SSCTableCell();
            cell = SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Name"));
            cell.width = "50%";
            cellList.Add(cell);

            // A single row pairs the "Text_Name" label with the node's name, each at 50% width.
            SSCTableCell cell2 = SSCTableCell.CreateTextCell(customNode.CustomObjectNode.Name);
            cell2.width = "50%";
            cellList.Add(cell2);

            SSCTableRow row = SSCUtility.CreateSSCTableRow(cellList);
            rowList.Add(row);
            
            // The table always has exactly one row.
            return rowList.ToArray();
        }
    }
}
