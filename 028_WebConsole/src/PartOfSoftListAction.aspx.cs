/*
 * Builds the JSON for a software-group list page, where the selected tree node decides which group
 * is listed. Page_Load first calls SetTypeAndTitle, which sets the scenarioType and title fields
 * that every later step reads. Depending on the action, it then adds a header table and paging
 * combo box ("show") or asks the scenario manager to collect software ("collect"). The list comes
 * from one of two nested table models: backup images from EnumerateBackupImage, and every other
 * group from EnumerateSoftware filtered by isCurrentScenario. The table is sorted on its name
 * column, saved and serialized to the response.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor;

public partial class Resource_Software_Action_PartOfSoftListAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_Software_Action_PartOfSoftListAction).Name);

    /// <summary>
    /// This field is set by SetTypeAndTitle from the selected node. Page_Load, CreateSoftwareInfo
    /// and the header table all read it, so it must be assigned before any of them run.
    /// </summary>
    private SoftwareGroupType scenarioType;

    /// <summary>
    /// This field is built in SetTypeAndTitle as the group's display name followed by the list
    /// word.
    /// </summary>
    private string title;
	protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable jsonHash = new Hashtable();
        string nodeId = this.Request["id"];

        // This must run before the switch, because both action branches and the table code after
        // the switch read the fields it sets.
        SetTypeAndTitle(nodeId);

        switch (this.Request["action"])
        {
            case "show":
                jsonHash.Add("nodepath", SSCUtility.GetNodepath(this.Request["id"]));
                jsonHash.Add("baseInformationTable", InitBaseInfoTable(scenarioType));
                jsonHash.Add("displayCountCombBox", WebConsole.Web.Util.SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", this.Request["maxRow"], "Resource", "Scenario.List.PageSizes"));
                break;
            // After collecting, control falls through to the same list-building code as every
            // other action, so the response still carries the table.
            case "collect":
                CollectSoftware(scenarioType);
                break;
            default:
                break;
        }
		
		// These keys, maxRow and the table are added for every action, including an unknown or
		// missing one. Only nodepath, baseInformationTable and displayCountCombBox depend on
		// "show".
		jsonHash.Add("scenarioType", scenarioType.ToString());
		jsonHash.Add("title", title);
        SSCTableView softTable = new SSCTableView();        
        // The page size is resolved from the maxRow request value against the Resource /
        // Scenario.List.PageSizes settings, and the resolved number is echoed back in the JSON.
        int maxRow = WebConsole.Web.Util.SSCUtility.GetCurrentPageSize(this.Request["maxRow"], "Resource", "Scenario.List.PageSizes");
        jsonHash.Add("maxRow", maxRow);

        //如果是备份镜像
        if (scenarioType == SoftwareGroupType.BackupImage)
        {
            // Backup images are ScenarioImage objects rather than Scenario objects, so they get
            // their own model and source instead of the isCurrentScenario filter.
            softTable = InitBackupImageTable(maxRow);           
        }
        else 
        {
            softTable = InitSoftwareInformationTable(maxRow);            
        }
        
        SSCTableRowSorter comparer = new SSCTableRowSorter();
        comparer.SetModel(softTable.tableModel);
        softTable.tableModel.SetSorter(comparer);
        // Both table models give column 0 the entry name as its sort value, so this orders the
        // rows by name.
        softTable.tableModel.Sort(0, true);
			
        jsonHash.Add("softwaretable", softTable);
        // The view is stored under the same key it is sent with in the JSON.
        WebConsole.Web.Util.SSCUtility.SaveDetailTableView(softTable, "softwaretable");
        
		Response.Write(JsonSerializer.GetInstance().ToJson(jsonHash));
	}
    private void SetTypeAndTitle(string id) 
    {
        // Only the node's NodeType picks the group, and the Value of the selected tree node is
        // cast to SSCNode for that.
        SSCNode node = SSCUtility.GetSelectTreeNode(id).Value as SSCNode;
        // An HTML non-breaking space. It separates the group name from the "list" word in the
        // title, e.g. "<group>&nbsp;<list>".
        string Tag = "&nbsp;";
        // Every node type lands in a case. OtherSoftwareGroup, a single DeployFile node and any
        // unlisted type all fall to Unknown with the "other" title. DeployFileGroup uses the
        // generic file label instead of a tree-node label.
        switch (node.NodeType)
        {
            case NodeType.OSImageGroup:
                scenarioType = SoftwareGroupType.OSImage;
                title = Resources.Messages.TreeNode_Resource_OsImage + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.BackupTaskGroup:
                scenarioType = SoftwareGroupType.BackupTask;
                title = Resources.Messages.TreeNode_Resource_BackupTask + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.BackupImageGroup:
                scenarioType = SoftwareGroupType.BackupImage;
                title = Resources.Messages.TreeNode_Resource_BackupImage + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.AppAndUpdateGroup:
                scenarioType = SoftwareGroupType.AppUpdate;
                title = Resources.Messages.TreeNode_Resource_AppUpdate + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.ScriptGroup:
                scenarioType = SoftwareGroupType.Script;
                title = Resources.Messages.TreeNode_Resource_Script + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.TemplateGroup:
                scenarioType = SoftwareGroupType.Template;
                title = Resources.Messages.TreeNode_Resource_Template + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.DeployFileGroup:
                scenarioType = SoftwareGroupType.DeployFile;
                title = Resources.Messages.Text_File + Tag + Resources.Messages.Text_List;
                break;
            case NodeType.OtherSoftwareGroup:
            case NodeType.DeployFile:
            default:
                scenarioType = SoftwareGroupType.Unknown;
                title = Resources.Messages.TreeNode_Resource_Other + Tag + Resources.Messages.Text_List;
                break;
        }
    }

    /// <summary>
    /// 执行收集
    /// </summary>
    private void CollectSoftware(SoftwareGroupType type) 
    {
        var manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as WebConsole.Business.IScenarioManager;
        // Each group maps to the flags passed to CollectSoftware. OS images add IncludeOSImage to
        // DeploymentManager, and backup tasks, app updates and backup images share plain
        // DeploymentManager. Scripts, deploy files and templates use Script together with
        // LocalScript, and Unknown collects nothing.
        switch (type)
        {
            case SoftwareGroupType.OSImage:
                manager.CollectSoftware(ScenarioType.DeploymentManager | ScenarioType.IncludeOSImage);
                break;
            case SoftwareGroupType.BackupTask:
            case SoftwareGroupType.AppUpdate:
            case SoftwareGroupType.BackupImage:
                manager.CollectSoftware(ScenarioType.DeploymentManager);
                break;
            case SoftwareGroupType.Script:
            case SoftwareGroupType.DeployFile:
            case SoftwareGroupType.Template:
                manager.CollectSoftware(ScenarioType.Script | ScenarioType.LocalScript);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 快捷部署列表
    /// </summary>
    private SSCTableView InitSoftwareInformationTable(int maxRow) 
    {
        SSCTableView scenarioTable = new SSCTableView();
        // The model has two columns, matching the two cases that
        // SoftwareInfoTableModel.ConvertToCell fills.
        SoftwareInfoTableModel scenarioModel = new SoftwareInfoTableModel(2);
        scenarioModel.SetObjects(CreateSoftwareInfo());
        // The empty view created above is replaced by the one CreateSSCTableView builds from the
        // model and the page size.
        scenarioTable = SSCUtility.CreateSSCTableView(scenarioModel, maxRow);
        return scenarioTable;
    }

    /// <summary>
    /// 加载备份镜像
    /// </summary>
    private SSCTableView InitBackupImageTable(int maxRow)
    {
        SSCTableView imageTable = new SSCTableView();
        BackupImageTableModel imageModel = new BackupImageTableModel(2);
        imageModel.SetObjects(CreateBackupImages());
        imageTable = WebConsole.Web.Util.SSCUtility.CreateSSCTableView(imageModel, maxRow);
        return imageTable;
    }
    /// <summary>
    /// 创建软件信息
    /// </summary>
    private object[] CreateSoftwareInfo()
    {
        var manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as WebConsole.Business.IScenarioManager;
        // All software is enumerated, and only entries whose flags match the scenarioType field
        // are kept. Because that field is read here rather than passed in, SetTypeAndTitle must
        // have run first.
        ScenarioCollection dtos = manager.EnumerateSoftware();
        List<Scenario> scenarios = new List<Scenario>();
        foreach (var scenario in dtos)
        {
            if (isCurrentScenario(scenario, scenarioType)) { scenarios.Add(scenario); }
        }
        return scenarios.ToArray();
    }
    /// <summary>
    /// 创建备份镜像
    /// </summary>
    private ScenarioImage[] CreateBackupImages()
    {
        var manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as WebConsole.Business.IScenarioManager;
        // Every backup image the manager returns goes into the list unfiltered.
        var images = manager.EnumerateBackupImage();
        return images.ToArray();
    }
    /// <summary>
    /// 创建软件详细信息table
    /// </summary>
    private SSCObjectTableView InitBaseInfoTable(SoftwareGroupType type)
    {
        BaseInfoTableModel baseInfoModel = new BaseInfoTableModel(this,type);
        // The object can be null because BaseInfoTableModel never reads it; its rows come from the
        // group type given to its constructor.
        baseInfoModel.SetObject(null);
        SSCObjectTableView baseinfoTable = new SSCObjectTableView() { tableModel = baseInfoModel };
        return baseinfoTable;
    }
    /// <summary>
    /// 是否是当前要查看的软件
    /// </summary>
    private bool isCurrentScenario(Scenario scenario,SoftwareGroupType currentType)
    {
        bool isCurrent = false;
        // Flags are tested in a fixed order and the first matching branch decides.
        // DeploymentManager is checked first, and inside it IncludeOSImage wins over Backup, which
        // wins over plain app and update. Then come Script or LocalScript, then DeployFile, then
        // Template, and otherwise Unknown. For example, DeploymentManager|Backup matches only
        // BackupTask, and a scenario flagged Script|Template matches Script, never Template. No
        // branch matches BackupImage, which is listed through CreateBackupImages instead.
        ScenarioType type = scenario.Type;
        if ((type & ScenarioType.DeploymentManager) == ScenarioType.DeploymentManager)
        {
            if ((type & ScenarioType.IncludeOSImage) == ScenarioType.IncludeOSImage)
            {
                if (SoftwareGroupType.OSImage.Equals(currentType))
                {
                    isCurrent = true;
                }
            }
            else if ((type & ScenarioType.Backup) == ScenarioType.Backup)
            {
                if (SoftwareGroupType.BackupTask.Equals(currentType))
                    return true;
            }
            else
            {
                if (SoftwareGroupType.AppUpdate.Equals(currentType))
                {
                    isCurrent = true;
                }
            }
        }
        else if ((type & ScenarioType.LocalScript) == ScenarioType.LocalScript ||
            (type & ScenarioType.Script) == ScenarioType.Script)
        {
            if (SoftwareGroupType.Script.Equals(currentType))
            {
                isCurrent = true;
            }
        }
        else if ((type & ScenarioType.DeployFile) == ScenarioType.DeployFile)
        {
            if (SoftwareGroupType.DeployFile.Equals(currentType))
            {
                isCurrent = true;
            }
        }
        else if ((type & ScenarioType.Template) == ScenarioType.Template)
        {
            if (SoftwareGroupType.Template.Equals(currentType))
            {
                isCurrent = true;
            }
        }
        else
        {
            // Only scenarios carrying none of the checked flags count as Unknown.
            if (SoftwareGroupType.Unknown.Equals(currentType))
                return true;
        }
        return isCurrent;
    }

    #region 表格
    /// <summary>
    /// 软件信息表
    /// </summary>
    class SoftwareInfoTableModel : SSCTableModel
    {
        public SoftwareInfoTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            Scenario scenario = obj as Scenario;
            SSCTableCell cell = new SSCTableCell();

            // Column 0 is a container with the type icon and a link to the scenario, and column 1
            // is the software type text. Both set a sort value, and any other column returns an
            // empty cell.
            switch (column)
            {
                case 0:
                    cell.type = "container";
                    SSCTableCell image = new SSCTableCell();
                    image.src = ScenarioUtility.GetScenarioImage(scenario.Type);
                    image.alt = scenario.Name;
                    image.isTextOnRight = "true";
                    image.type = "image";
                    SSCTableCell link = new SSCTableCell();
                    link.type = "link";
                    link.text = scenario.Name;
                    // The link points to the selection URL built from the scenario's identifier.
                    link.href = SSCUtility.GetActionSelectedUrlByGuid(scenario.Identifier);
                    cell.SetSortValue(scenario.Name);
                    cell.cells = new SSCTableCell[] { image, link };
                    break;
                case 1:
                    cell.type = "text";
                    cell.text = ScenarioUtility.GetSoftwareType(scenario.Type);
                    cell.SetSortValue(cell.text);
                    break;
                default: 
                    break;
            }

            return cell;
        }
    }
    /// <summary>
    /// 软件详细信息
    /// </summary>
    class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// This is the group whose name and description the two header rows show.
        /// </summary>
        private SoftwareGroupType type;
        private SSCPage sscpage;
        public BaseInfoTableModel(SSCPage sscpage,SoftwareGroupType type)
        {
            this.sscpage=sscpage;
            this.type = type;
        }
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            // obj is not read here, because both the type name and its description come from the
            // type field.
            List<SSCTableCell> cells = new List<SSCTableCell>();
            SSCTableCell nameTitleCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Type);
            nameTitleCell.width = "40%";
            cells.Add(nameTitleCell);

            SSCTableCell nameValueCell = SSCTableCell.CreateTextCell(GetGroupName(type));
            nameValueCell.width = "60%";
            cells.Add(nameValueCell);
            SSCTableRow nameRow = SSCUtility.CreateSSCTableRow(cells);

            SSCTableCell descTitleCell = SSCTableCell.CreateTextCell(Resources.Messages.Text_Description);
            cells.Add(descTitleCell);
            // The description key is "Text_" plus the enum name, so OSImage reads Text_OSImage.
            // The as-cast yields null if the resource is missing or is not a string.
            string text = sscpage.GetLocalResourceObject("Text_" + type) as string;
            SSCTableCell descValueCell = SSCTableCell.CreateTextCell(text);
            cells.Add(descValueCell);
            SSCTableRow descRow = SSCUtility.CreateSSCTableRow(cells);
            return new SSCTableRow[] { nameRow, descRow };

        }

        private string GetGroupName(SoftwareGroupType type) 
        {
            // A type without a case below returns this empty string.
            string name = "";
            switch (type) 
            {
                case SoftwareGroupType.OSImage:
                   name = Resources.Messages.TreeNode_Resource_OsImage;
                    break;
                case SoftwareGroupType.AppUpdate:
                   name = Resources.Messages.TreeNode_Resource_AppUpdate;
                    break;
                case SoftwareGroupType.BackupTask:
                   name = Resources.Messages.TreeNode_Resource_BackupTask; 
                    break; 
                case SoftwareGroupType.BackupImage:
                   name = Resources.Messages.TreeNode_Resource_BackupImage;
                    break;
                case SoftwareGroupType.Template:
                   name = Resources.Messages.TreeNode_Resource_Template;
                    break;
                case SoftwareGroupType.Script:
                   name = Resources.Messages.TreeNode_Resource_Script;
                    break;
                case SoftwareGroupType.DeployFile:
                  name = Resources.Messages.Text_DeployFile; 
                    break;
                case SoftwareGroupType.Unknown:
                   name = Resources.Messages.TreeNode_Resource_Other;
                    break;
            }
            return name;
        }

    }
    /// <summary>
    /// 备份镜像
    /// </summary>
    class BackupImageTableModel : SSCTableModel
    {
        public BackupImageTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            ScenarioImage image = obj as ScenarioImage;
            SSCTableCell cell = new SSCTableCell();

            switch (column)
            {
                case 0:
                    cell.type = "container";
                    SSCTableCell imageCell = new SSCTableCell();
                    // Every image row uses the same fixed icon rather than one chosen by type.
                    imageCell.src = Resources.Images.Img_Image_Modify;
                    imageCell.alt = image.Name;
                    imageCell.isTextOnRight = "true";
                    imageCell.type = "image";
                    SSCTableCell link = new SSCTableCell();
                    link.type = "link";
                    link.text = image.Name;
                    link.href = SSCUtility.GetActionSelectedUrlByGuid(image.Identifier);
                    cell.SetSortValue(image.Name);
                    cell.cells = new SSCTableCell[] { imageCell, link };
                    break;
                case 1:
                    cell.type = "text";
                    // Column 1 has the same label for every image, so its sort value cannot
                    // distinguish rows.
                    cell.text = Resources.Messages.TreeNode_Resource_BackupImage;
                    cell.SetSortValue(cell.text);
                    break;
                default: break;
            }
            return cell;
        }
    }
    #endregion
}
