/*
 * Serves the dependency-setting list as JSON, with Request["action"] choosing show, add or delete.
 * Add and delete change the settings through the shared static environment manager, then rebuild
 * the same table, so the response always reflects the state after the change. Show also adds the
 * page-size combo and the navigation path. Rows are produced by the nested DependencyTableModel,
 * which turns each setting into a name cell, four operation cells and an edit link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Operating_Action_DependencyListAction : SSCPage
{
    /// <summary>
    /// environmentManager is static and is set once per AppDomain, when the class is first used.
    /// operationRootId reads the "id" of the current request each time an edit link is built.
    /// </summary>
    private static IEnvironmentSettingManager environmentManager = SSCUtility.GetManagerByType(typeof(IEnvironmentSettingManager).Name) as IEnvironmentSettingManager;
    private static string operationRootId { get { return HttpContext.Current.Request["id"]; } }

    protected void Page_Load(Object sender, EventArgs e)
    {
        Hashtable tableCollection = new Hashtable();
        // There is no default case, so any other action serializes an empty table.
        switch (Request["action"])
        {
            case "show":
                InitDependencyListTable(tableCollection);
                tableCollection.Add("dependencypagesizecombobox", SSCUtility.CreatePageSizeSelectComboBox("dependencypagesizecombobox", string.Empty, "Operting", "DependencyList.PageSizes"));
                tableCollection.Add("nodepath", SSCUtility.GetNodepath(
                    Request["id"],
                    Resources.Messages.MenuItem_Dependency,
                    "javascript:return void(0);"));
                break;

            case "add":
                // The table is rebuilt after the insert so the response already contains the new
                // row.
                AddDependencySetting();
                InitDependencyListTable(tableCollection);
                break; 
            case "delete":
                DeleteDependencySetting();
                InitDependencyListTable(tableCollection);
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(tableCollection));
    }

    private void InitDependencyListTable(Hashtable serializerData)
    {
        // A null enumeration leaves an empty list, which gives a table with no rows.
        IEnumerable<DependencySetting> dependencySettings = environmentManager.EnumerateDependencySetting();
        List<DependencySetting> settings = new List<DependencySetting>();
        if (dependencySettings != null)
        {
           settings = new List<DependencySetting>(dependencySettings);
        }
        serializerData.Add("dependencylisttable", CreateDependencyListTable(settings.ToArray()));
    }

    private SSCTableView CreateDependencyListTable(DependencySetting[] dependencySettings)
    {
        // Six columns, matching the six cases handled in ConvertToCell.
        DependencyTableModel model = new DependencyTableModel(6);
        // Row ids line up by index with the settings, one GuidToString identifier per setting.
        model.SetObjects(dependencySettings, GetRowsId(dependencySettings));
        // The page size comes from the "maxrow" parameter, resolved against the
        // "DependencyList.PageSizes" setting.
        int maxShowLogs = SSCUtility.GetCurrentPageSize(Request["maxrow"], "Operting", "DependencyList.PageSizes");
        SSCTableView tableView = SSCUtility.CreateSSCTableView(model, maxShowLogs);
        // Sorts the rows on column 0, then stores the view under "dependencytable".
        tableView.tableModel.Sort(0, true);
        SSCUtility.SaveDetailTableView(tableView, "dependencytable", true);
        return tableView;
    }

    private string[] GetRowsId(DependencySetting[] files)
    {
        List<string> ids = new List<string>();
        if (files != null)
        {
            for (int i = 0; i < files.Length; i++)
            {
                ids.Add(SSCUtility.GuidToString(files[i].Identifier));
            }
        }
        return ids.ToArray();
    }

    private void AddDependencySetting()
    {
        // The name is set only when a non-empty one is posted. A new setting starts enabled for
        // all operations, with automatic and weak dependency set to none.
        DependencySetting dependencySetting = new DependencySetting();
        if (!string.IsNullOrEmpty(Request["dependname"]))
        {
            dependencySetting.Name = Request["dependname"];
        }

        dependencySetting.Enabled = DependencyOperationType.All;
        dependencySetting.AutoDependency = DependencyOperationType.None;
        dependencySetting.WeakDependency = DependencyOperationType.None;
        environmentManager.CreateDependencySetting(dependencySetting);
    }

    private void DeleteDependencySetting()
    {
        // Without "deleteids" nothing is deleted, but Page_Load still rebuilds the table.
        if (string.IsNullOrEmpty(Request["deleteids"]))
        {
            return;
        }
        Guid[] identifiers = SSCUtility.StringToGuidArray(Request["deleteids"]);
        environmentManager.DeleteDependencySetting(identifiers);
    }

    #region DependencyTableModel
    private class DependencyTableModel : SSCTableModel
    {
        public DependencyTableModel(int columnCount) : base(columnCount) { }

        /// <summary>
        /// Any column that no case matches returns a null cell. The name cell also uses its text as
        /// the sort value.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            DependencySetting setting = obj as DependencySetting;
            switch (column)
            {
                case (int)DependencySettingEnum.Name:
                    cell = SSCTableCell.CreateTextCell(setting.Name);
                    cell.SetSortValue(cell.text);
                    break;
                case (int)DependencySettingEnum.StartUp:
                    // All four operation columns read the same Enabled flags; the operation string
                    // decides which flag is tested.
                    cell = CreateOperationCell("StartUp", setting.Enabled);
                    break;
                case (int)DependencySettingEnum.ShutDown:
                    cell = CreateOperationCell("ShutDown", setting.Enabled);
                    break;
                case (int)DependencySettingEnum.Reboot:
                    cell = CreateOperationCell("Reboot", setting.Enabled);
                    break;
                case (int)DependencySettingEnum.EvacuateVM:
                    cell = CreateOperationCell("EvacuateVM", setting.Enabled);
                    break;
                case (int)DependencySettingEnum.Edit:
                    // The root id is JavaScript-encoded because it is placed inside single-quoted
                    // script strings. The identifier uses the "N" form, which is hex digits only.
                    string rootId = HttpUtility.JavaScriptStringEncode(operationRootId);
                    string link = "javascript:openSettingView('Operating/Dependency.aspx', 'Operating/Action/DependencyAction.aspx'"
                                  + ",{parameters:"
                                  + "{action : 'show',"
                                  + "id :'" + setting.Identifier.ToString("N") + "', "
                                  + "rootId : '" + rootId + "'"
                                  + "},"
                                  + "actionParameters:{action : 'show',"
                                  + "id :'" + setting.Identifier.ToString("N") + "', "
                                  + "rootId : '" + rootId + "'}})";
                    cell = SSCTableCell.CreateImageLinkCell(string.Empty, link, Resources.Images.Img_Property, Resources.Messages.Button_Edit);
                    cell.css = "center";
                    break;
            }
            return cell;
        }
        /// <summary>
        /// All shows the enabled icon for every operation before any single flag is tested.
        /// Otherwise a column shows the icon only when its own bit is set, and an empty text cell
        /// when it is not. For example, Startup|Reboot marks the StartUp and Reboot columns and
        /// leaves ShutDown and EvacuateVM empty.
        /// </summary>
        private SSCTableCell CreateOperationCell(string operation, DependencyOperationType operationType)
        {
            if (operationType.Equals(DependencyOperationType.All))
            {
                return SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Enable);
            }
            SSCTableCell cell = SSCTableCell.CreateTextCell(string.Empty);
            switch (operation)
            {
                case "StartUp":
                    if ((operationType & DependencyOperationType.Startup) == DependencyOperationType.Startup)
                    {
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Enable);
                    }
                    break;
                case "ShutDown":
                    if ((operationType & DependencyOperationType.Shutdown) == DependencyOperationType.Shutdown)
                    {
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Enable);
                    }
                    break;
                case "Reboot":
                    if ((operationType & DependencyOperationType.Reboot) == DependencyOperationType.Reboot)
                    {
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Enable);
                    }
                    break;
                case "EvacuateVM":
                    if ((operationType & DependencyOperationType.Evacuate) == DependencyOperationType.Evacuate)
                    {
                        cell = SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Enable);
                    }
                    break;
            }
            return cell;
        }
    }
    #endregion

    /// <summary>
    /// Hides the inherited Profile with a typed view of Context.Profile.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Hides the inherited ApplicationInstance with a typed view of the application object.
    /// </summary>
    new protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
