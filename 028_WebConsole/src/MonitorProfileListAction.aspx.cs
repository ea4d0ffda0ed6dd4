/*
 * Answers a request for the monitoring profile list page by branching on the "action" request
 * value: "show" adds the node path, the header table and the page-size selector, while "delete"
 * and "copy" change profiles through the profile manager. Whatever the action, Page_Load then
 * rebuilds the profile table and writes the whole Hashtable out as JSON. Because the list is built
 * after the switch, a delete or copy is already reflected in the same response. The nested table
 * models turn the page's resource strings and each profile into rows and cells, and the tenant
 * column is filled by a server-group lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using log4net;
using ZenvoNor;
using ZenvoNor.Model;


/// <summary>
/// Implementing IRequiresSessionState gives the handler read/write access to the ASP.NET session.
/// </summary>
public class Resource_Profile_Action_MonitorProfileListAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
    //log4net logger.
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Profile_Action_MonitorProfileListAction).Name);
    /// <summary>
    /// A direct cast, so an InvalidCastException is thrown if the context profile is of any other
    /// type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
	protected ASP.global_asax ApplicationInstance
	{
		get
		{
			return (ASP.global_asax)this.Context.ApplicationInstance;
		}
	}
    protected void Page_Load(object sender, System.EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        // A missing or unknown action matches no case, so the response holds only the profile
        // list.
        string action = Request["action"];
        switch (action)
        {
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                InitBaseInfoTable(serializerData);
                serializerData.Add("monitorProfilePageSize", SSCUtility.CreatePageSizeSelectComboBox("monitorProfilePageSizeCombox", Request["maxRows"], "Resource", "Profile.MonitorProfileList.PageSizes"));
                break;
            case "delete":
                deleteMonitorProfile();
                break;
            case "copy":
                copyMonitorProfile();
                break;
        }
        // Added after any delete or copy has run, so the table reflects the change.
        serializerData.Add("monitorProfiles", InitMonitorProfileList());
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }
    /// <summary>
    /// init basic infomation table
    /// </summary>
    private void InitBaseInfoTable(Hashtable serializerData)
    {
        // The model is handed itself as its object; its ConvertToRows ignores that argument and
        // builds fixed rows from resource strings.
        BaseInfoTableModel baseInfoTableModel = new BaseInfoTableModel(this);
        baseInfoTableModel.SetObject(baseInfoTableModel);
        SSCObjectTableView baseInfoTableView = new SSCObjectTableView();
        baseInfoTableView.tableModel = baseInfoTableModel;
        serializerData.Add("baseInformation", baseInfoTableView);
    }
    /// <summary>
    /// init monitor profile list
    /// </summary>
    private SSCTableView InitMonitorProfileList()
    {
        // Page size comes from the "maxRows" request value, checked against the configured list
        // under Resource / Profile.MonitorProfileList.PageSizes.
        int pageSize = SSCUtility.GetCurrentPageSize(Request["maxRows"], "Resource", "Profile.MonitorProfileList.PageSizes");
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        MonitoringProfile[] profiles = profileManager.EnumerateReferenceMonitoringProfile();
        MonitorProfileTableModel monitorProfileTableModel = new MonitorProfileTableModel((int)Constants.ColumnIndexMonitorProfileList.ColumnCount);
        // Row ids are built in the same order as the profiles, so each id lines up with its
        // profile.
        monitorProfileTableModel.SetObjects(profiles, GetRowIds(profiles));
        // Sorted on the Name column before the paged view is created.
        monitorProfileTableModel.Sort((int)Constants.ColumnIndexMonitorProfileList.Name, true);
        SSCTableView monitorProfileTableView = SSCUtility.CreateSSCTableView(monitorProfileTableModel, pageSize);
        // The built view is stored under the key "monitorProfileListTable" as well as returned.
        SSCUtility.SaveDetailTableView(monitorProfileTableView, "monitorProfileListTable");
        return monitorProfileTableView;
    }
    /// <summary>
    /// row id
    /// </summary>
    private string[] GetRowIds(MonitoringProfile[] profiles)
    {
        List<string> ids = new List<string>();
        // A null profile array yields an empty id array instead of an exception.
        if (profiles != null)
        {
            foreach (MonitoringProfile monitoringProfile in profiles)
            {
                // The "N" format gives 32 hex digits with no hyphens or braces, e.g.
                // 0f8fad5bd9cb469fa16570867728950e.
                ids.Add(monitoringProfile.Identifier.ToString("N"));
            }
        }
        return ids.ToArray();

    }
    /// <summary>
    /// copy the monitor profile
    /// </summary>
    private void copyMonitorProfile()
    {
        // Copy reads its ids from "monitorProfileIds", while delete reads "selected"; the client
        // must use the matching name for each action.
        Guid[] ids = SSCUtility.StringToGuidArray(Request["monitorProfileIds"]);
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        profileManager.CopyMonitorProfile(ids);
    }
    /// <summary>
    /// delete monitor profiles
    /// </summary>
    private void deleteMonitorProfile()
    {
        Guid[] ids = SSCUtility.StringToGuidArray(Request["selected"]);
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        profileManager.DeleteMonitoringProfile(ids);
    }
    /// <summary>
    /// Returns an empty string unless the profile uses a Dedicated pool and some available server
    /// group has the same TenantId; the first match wins.
    /// </summary>
    private static string GetTenantGroupName(MonitoringProfile profile)
    {
        string groupName = string.Empty;
        if (profile != null && profile.ResourcePoolType == ResourcePoolType.Dedicated)
        {
            IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
            // This lookup runs once for each profile's tenant cell.
            ServerGroup[] serverGroups = profileManager.EnumerateResourceAvailableGroup();
            if (serverGroups != null)
            {
                foreach (ServerGroup serverGroup in serverGroups)
                {
                    if (serverGroup.TenantId == profile.TenantId)
                    {
                        groupName = serverGroup.Name;
                        break;
                    }
                }
            }
        }
        return groupName;
    }
    /// <summary>
    /// BaseInfoTableModel
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;
        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }
        /// <summary>
        /// Builds two label/value rows, name and description; only the name row sets the 30%/70%
        /// column widths.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> list = new List<SSCTableRow>();

            SSCTableRow nameRow = SSCTableRow.CreatTextRow((string)page.GetGlobalResourceObject("Messages", "Text_Name"),
                                                           (string)page.GetGlobalResourceObject("Messages", "Text_MonitorProfile"),
                                                           "30%","70%");

            list.Add(nameRow);
            SSCTableRow descriptionRow = SSCTableRow.CreatTextRow((string)page.GetGlobalResourceObject("Messages", "Text_Description"),
                                                                  (string)page.GetGlobalResourceObject("Messages", "Text_MonitorProfile_Description"));
            list.Add(descriptionRow);
            return list.ToArray();
        }
    }
    /// <summary>
    /// MonitorProfileTableModel
    /// </summary>
    private class MonitorProfileTableModel : SSCTableModel
    {
        public MonitorProfileTableModel(int columnCount)
            : base(columnCount)
        {

        }
        /// <summary>
        /// Each case builds one column's cell; a column index matching no case returns null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            // Cells are expected to come from the MonitoringProfile objects passed to SetObjects,
            // so the cast holds for them.
            MonitoringProfile profile = (MonitoringProfile)obj;
            switch (column)
            {
                case (int)Constants.ColumnIndexMonitorProfileList.Name:
                    {
                        cell = SSCTableCell.CreateTextCell(profile.Name, profile.Name);
                        cell.SetSortValue(profile.Name);
                        break;
                    }
                case (int)Constants.ColumnIndexMonitorProfileList.Description:
                    {
                        cell = SSCTableCell.CreateTextCell(profile.Description, profile.Description);
                        cell.SetSortValue(profile.Description);
                        break;
                    }
                case (int)Constants.ColumnIndexMonitorProfileList.ResourcePoolType:
                    {
                        string resourcePoolType = SSCUtility.ResourcePoolTypeToString(profile.ResourcePoolType);
                        cell = SSCTableCell.CreateTextCell(resourcePoolType, resourcePoolType);
                        cell.SetSortValue(resourcePoolType);
                        break;
                    }
                case (int)Constants.ColumnIndexMonitorProfileList.Tenant:
                    {
                        cell = SSCTableCell.CreateTextCell("", "");
                        string tenantId = profile.TenantId;
                        string tenantGroupName = GetTenantGroupName(profile);
                        // A tenant id with no resolved group shows the raw id in gray. Example: a
                        // non-dedicated profile with TenantId "t1" gets an empty group name and
                        // displays "t1" gray; a dedicated one whose tenant matches group "GroupA"
                        // displays "GroupA".
                        if (!string.IsNullOrEmpty(tenantId) && string.IsNullOrEmpty(tenantGroupName))
                        {
                            cell.text = tenantId;
                            cell.css = "gray";
                            cell.title = tenantId;
                        }
                        else
                        {
                            cell.text = tenantGroupName;
                            cell.title = tenantGroupName;
                        }
                        // Sorting follows whatever text ended up displayed, id or group name.
                        cell.SetSortValue(cell.text);
                        break;
                    }
                case (int)Constants.ColumnIndexMonitorProfileList.Property:
                    {
                        // The edit link passes the profile's GUID string to the client-side
                        // editMonitorProfile function; no sort value is set for this column.
                        cell = SSCTableCell.CreateImageLinkCell(
                                 "",
                                 "javascript:editMonitorProfile('" + SSCUtility.GuidToString(profile.Identifier) + "')",
                                 Resources.Images.Img_Property,
                                 Resources.Messages.Button_Edit
                             );
                        cell.css = "center";
                        break;
                    }
            }
            return cell;
        }

    }
}
