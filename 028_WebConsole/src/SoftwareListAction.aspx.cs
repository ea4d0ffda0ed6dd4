/*
 * Answers a console request with JSON by first running an optional "action" from the query and
 * then rebuilding a software summary table that goes into every response. "show" adds the node
 * path for the given id, and "collect" asks the scenario manager to gather software of one
 * scenario type. The summary counts come from the scenario manager and are wrapped as
 * SoftwareSummary rows. The nested two-column SummaryTableModel turns each row into an icon, a
 * localized link and a count. Each link points at the matching top-level group node in the
 * resource tree held by the current session's perspective.
 */
using System;
using log4net;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;

public partial class Resource_Software_Action_SoftwareListAction : SSCPage
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Resource_Software_Action_SoftwareListAction).Name);

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Holds the JSON payload: "nodepath" is added only for "show", while
        // "summaryinformationtable" is added on every request.
        System.Collections.Hashtable results = new System.Collections.Hashtable();
        string action = Request["action"];
        // With no action the response carries only the summary table.
        if (action != null)
        {
            switch (action)
            {
                case "show":
                    results.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    break;

                case "collect":
                    // Collection adds nothing to the results; the caller sees its effect through
                    // the summary table rebuilt below.
                    CollectSoftware(Request["type"]);
                    break;

                // Unrecognised actions are ignored rather than rejected, so the summary is still
                // returned.
                default:
                    break;
            }
        }
        // Built after the action runs, so a "collect" request gets counts read after collection
        // was started.
        var sscTableView = InitSummaryInformationTable();
        results.Add("summaryinformationtable", sscTableView);

        Response.Write(JsonSerializer.GetInstance().ToJson(results));
    }

    private WebConsole.Serialize.SSCTableView InitSummaryInformationTable()
    {
        var resultTable = new WebConsole.Serialize.SSCTableView();
        // Two columns: column 0 holds the icon and name link, and column 1 holds the count,
        // matching the cases in ConvertToCell.
        SummaryTableModel summaryTabelModel = new SummaryTableModel(this, 2);
        summaryTabelModel.SetObjects(CreateSummaryInfo());
        resultTable = SSCUtility.CreateSSCTableView(summaryTabelModel);
        return resultTable;
    }

    private void CollectSoftware(String type)
    {
        var manager = SSCUtility.GetManagerByType(typeof(WebConsole.Business.IScenarioManager).Name) as WebConsole.Business.IScenarioManager;
        // Types other than the two listed fall through without collecting anything.
        switch (type)
        {
            case "DeploymentManager":
                manager.CollectSoftware(ZenvoNor.ScenarioType.DeploymentManager);
                break;

            case "Script":
                // The flags are combined so one call covers both Script and LocalScript scenarios.
                manager.CollectSoftware(ZenvoNor.ScenarioType.Script | ZenvoNor.ScenarioType.LocalScript);
                break;
        }
    }

    /// <summary>
    /// Keeps the page so that cell text can be read from the "Messages" global resources.
    /// </summary>
    private class SummaryTableModel : WebConsole.Serialize.SSCTableModel
    {
        private SSCPage sscpage;

        public SummaryTableModel(SSCPage sscpage, int columnCount)
            : base(columnCount)
        {
            this.sscpage = sscpage;
        }

        /// <summary>
        /// Expects each object to be a SoftwareSummary; a column other than 0 or 1 yields an empty
        /// cell with no type.
        /// </summary>
        public override WebConsole.Serialize.SSCTableCell ConvertToCell(object obj, int column)
        {

            SoftwareSummary node = obj as SoftwareSummary;

            WebConsole.Serialize.SSCTableCell cell = new WebConsole.Serialize.SSCTableCell();
            switch (column)
            {
                case 0:
                    cell.type = "container";
                    WebConsole.Serialize.SSCTableCell cellImage = new WebConsole.Serialize.SSCTableCell();
                    cellImage.src = GetIcon(node.Type);
                    cellImage.isTextOnRight = "true";
                    cellImage.type = "image";

                    WebConsole.Serialize.SSCTableCell cellname = new WebConsole.Serialize.SSCTableCell();
                    cellname.type = "link";
                    String onclick = "";
                    var groupId = "";
                    // A type not listed here leaves the link text unset, while GetIcon and
                    // GetGroupId still fall back to their defaults.
                    switch (node.Type)
                    {
                        case "OSImage":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "TreeNode_Resource_OsImage");
                            break;
                        case "Template":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "Text_Template");
                            break;
                        case "CreateBackup":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "TreeNode_Resource_BackupTask");
                            break;
                        case "BackupImage":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "TreeNode_Resource_BackupImage");
                            break;
                        case "DPM(Other)":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "TreeNode_Resource_AppUpdate");
                            break;
                        case "Script":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "Text_Script");
                            break;
                        case "DeployFile":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "Text_File");
                            break;
                        case "Other":
                            cellname.text = (String)sscpage.GetGlobalResourceObject("Messages", "TreeNode_Resource_Other");
                            break;
                    }
                    groupId = GetGroupId(node.Type);
                    // The link target comes from the tree group's identifier, so clicking a row
                    // selects that group.
                    onclick = WebConsole.Web.Util.SSCUtility.GetActionSelectedUrl(groupId);

                    cellname.onclick = onclick;
                    // Sorting uses the localized name shown to the user rather than the raw type
                    // key.
                    cellname.SetSortValue(cellname.text);

                    cell.cells = new WebConsole.Serialize.SSCTableCell[] { cellImage, cellname };
                    break;
                case 1:
                    cell.type = "number";
                    // The count column is typed "number" so it is shown and handled as a count
                    // rather than text.
                    cell.text = node.Total;
                    break;
            }
            return cell;
        }

        /// <summary>
        /// "Other" has no case of its own and, like any unknown type, gets the generic category
        /// image.
        /// </summary>
        private String GetIcon(String resourceType)
        {
            switch (resourceType)
            {
                case "OSImage":
                    return Resources.Images.Img_OSImage;
                case "Template":
                    return Resources.Images.Img_Category_Template;
                case "DPM(Other)":
                    return Resources.Images.Img_AppUpdate;
                case "CreateBackup":
                    return Resources.Images.Img_BackupTask;
                case "BackupImage":
                    return Resources.Images.Img_BackupImage;
                case "Script":
                    return Resources.Images.Img_Category_Script;
                case "DeployFile":
                    return Resources.Images.Img_Category_File;
                default:
                    return Resources.Images.Img_Category;
            }
        }

        /// <summary>
        /// Walks from the session's perspective manager to the CENTER view, then its WEST tree,
        /// then the root node for id type 5. It scans that root's children for the group whose node
        /// type matches resourceType and returns that group's identifier as 32 hex digits without
        /// hyphens.
        /// </summary>
        private String GetGroupId(String resourceType)
        {
            var psm = System.Web.HttpContext.Current.Session["PerspectiveManager"] as WebConsole.Plugins.IPerspectiveManager;
            var cp = psm.CurrentPerspective;
            var dview = cp.Views["CENTER"] as WebConsole.Plugins.DefaultView;
            var treeView = dview.Views["WEST"] as WebConsole.Perspective.Common.SSCTreeView;
            var rootNode = treeView.GetTreeNode(WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(5));

            foreach(var node in rootNode.children)
            {
                var sscNode = node.Value as ZenvoNor.UniversalConnector.SSCNode;
                // Only top-level groups count; nested groups of the same type are skipped, so the
                // first top-level match wins.
                if(sscNode.ParentId == Guid.Empty)
                {
                    if (ZenvoNor.NodeType.OSImageGroup.Equals(sscNode.NodeType) && "OSImage".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.TemplateGroup.Equals(sscNode.NodeType) && "Template".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.BackupTaskGroup.Equals(sscNode.NodeType) && "CreateBackup".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.BackupImageGroup.Equals(sscNode.NodeType) && "BackupImage".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.AppAndUpdateGroup.Equals(sscNode.NodeType) && "DPM(Other)".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.ScriptGroup.Equals(sscNode.NodeType) && "Script".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.DeployFileGroup.Equals(sscNode.NodeType) && "DeployFile".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                    if (ZenvoNor.NodeType.OtherSoftwareGroup.Equals(sscNode.NodeType) && "Other".Equals(resourceType))
                    {
                        return sscNode.Identifier.ToString("N");
                    }
                }
            }
            // With no matching group the empty Guid is returned in the same "N" format, so callers
            // always get a string.
            return Guid.Empty.ToString("N");
        }
    }

    /// <summary>
    /// The manager returns counts as strings keyed by type; each is parsed and only positive counts
    /// become rows. For example, {"Script":"3","OSImage":"0"} yields one Script row with Total 3,
    /// and OSImage is hidden. A non-numeric value makes int.Parse throw.
    /// </summary>
    private object[] CreateSummaryInfo()
    {
        var manager = SSCUtility.GetManagerByType(typeof(WebConsole.Business.IScenarioManager).Name) as WebConsole.Business.IScenarioManager;
        var result = new System.Collections.Generic.List<SoftwareSummary>();
        var data = manager.GetSoftwareSummary();
        foreach (var key in data.Keys)
        {
            var value = data[key];
            if (int.Parse(value) > 0)
            {
                var summary = new SoftwareSummary(int.Parse(value), key);
                result.Add(summary);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Read-only pair of a count and a type key, set once in the constructor and read by the table
    /// model.
    /// </summary>
    private class SoftwareSummary
    {
        private int TotalFiled = 0;
        private string TypeFiled = "";
        public SoftwareSummary(int count, String type)
        {
            this.TotalFiled = count;
            this.TypeFiled = type;
        }

        public int Total { get { return TotalFiled; } }
        public String Type { get { return TypeFiled; } }
    }
}
