/*
 * Answers requests from the control summary page by writing one JSON object straight to the
 * response. The "action" request parameter chooses the work. "show" adds the node path and a
 * two-column summary table of the control tree's sections, and "collectAll" asks the link manager
 * manager to collect everything. The request id is echoed back in every case. The table is built
 * by filling a private table model with string arrays of {title, description, node id}, and the
 * model turns each row into a link cell and a text cell.
 */
using ZenvoNor;
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using System.Web.UI.DataVisualization.Charting;
using WebConsole.Serialize.Chart;
using WebConsole.Perspective.Resource;

public partial class Control_Action_ControlInfoAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Control_Action_ControlInfoAction).Name);

    //Profile記述のためのプロパティ
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)(Context.Profile);
        }
    }

    //ApplicationInstance記述のためのプロパティ
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable o = new Hashtable();
        // The two checks are independent, and a given action value can match at most one of them.
        // A missing or unknown action still produces JSON, holding only "Id".
        if ("show".Equals(Request["action"]))
        {
            o.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
            o.Add("summaryinformationtable", InitSummaryInformationTable());
        }

        if ("collectAll".Equals(Request["action"]))
        {
            // Only the call is made here. Nothing from the collection is added to the response, so
            // the client gets just "Id" back.
            ILinkManagerManager managerManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
            managerManager.CollectAll();
        }
        // This is added after both branches, so every response carries "Id". Neither branch adds
        // that key, so Hashtable.Add cannot hit a duplicate here.
        o.Add("Id", Request["id"]);

        Response.Write(JsonSerializer.GetInstance().ToJson(o));
    }

    private SSCTableView InitSummaryInformationTable()
    {
        SSCTableView table = new SSCTableView();
        // The column count of 2 matches the two cases handled in ConvertToCell. The third element
        // of each row is never shown; it only becomes the link target.
        table.tableModel = new SummaryTableModel(2);
        ((SummaryTableModel)(table.tableModel)).SetObjects(CreateSummaryInfo());

        return table;
    }

    private object[] CreateSummaryInfo()
    {
        // Each row is {localized title, local-resource description, node id formatted with "N"},
        // and the array order is the display order. ConvertToCell reads positions 0, 1 and 2 of
        // each row, so all three elements are required.
        object[] result = new object[] { 
            new string[] { Resources.Messages.TreeNode_Control_License,GetLocalResourceObject("Msg_License_Description") as string,ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.LicenseNode).ToString("N") },
            new string[] { Resources.Messages.TreeNode_Control_User,GetLocalResourceObject("Msg_User_Description") as string,ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.UserNode).ToString("N") },
            new string[] { Resources.Messages.TreeNode_Control_Policy,GetLocalResourceObject("Msg_Policy_Description") as string,ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.PolicyNode).ToString("N") },
            new string[] { Resources.Messages.TreeNode_Control_LinkManager,GetLocalResourceObject("Msg_SubSystem_Description") as string,ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.SubSystemNode).ToString("N") },
            new string[] { Resources.Messages.TreeNode_Control_Options,GetLocalResourceObject("Msg_Environment_Description") as string,ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.EnvironmentNode).ToString("N") },
        };
        return result;
    }


    private class SummaryTableModel : SSCTableModel
    {
        public SummaryTableModel(int columnCount)
            : base(columnCount)
        {
        }

        /// <summary>
        /// This is called once per row and column. Column 0 becomes a link cell with the title as
        /// text and an href built from the node id, and column 1 becomes a text cell with the
        /// description. Any other column keeps the blank cell created at the top. If obj is not a
        /// string[], the "as" cast yields null and the indexing throws.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            string[] rowData = obj as string[];
            switch (column)
            {
                case 0:
                    cell = new SSCTableCell();
                    cell.type = "link";
                    cell.text = rowData[0];
                    cell.href = SSCUtility.GetActionSelectedUrl(rowData[2]);
                    break;
                case 1:
                    cell = SSCTableCell.CreateTextCell(rowData[1]);
                    break;
                default:
                    break;
            }

            return cell;
        }
    }
}
