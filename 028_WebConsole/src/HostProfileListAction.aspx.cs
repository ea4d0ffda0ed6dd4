/*
 * Serves the host profile list page and answers with JSON. The "show" action returns the node
 * path, a two-row description table, a page-size combo box and the profile table. The "delete"
 * action removes the selected host profiles through IProfileManager and returns the rebuilt table.
 * The table is a five-column HostProfileTableModel holding every profile from
 * EnumerateHostProfile, keyed by each profile's identifier and sorted on the name column; its
 * tenant column turns dedicated profiles' tenant ids into server group names. Whatever the action,
 * the collected Hashtable is written once at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Business;
using ZenvoNor;
using Resources;

public partial class Resource_Profile_Action_HostProfileListAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Profile_Action_HostProfileListAction).Name);

    /// <summary>
    /// Holds the two strings of the description table, read once in the constructor: a global
    /// message for the name and a page-local resource for the definition text.
    /// </summary>
    private class HostProfileBaseInfor
    {
        private SSCPage page;
        private String hostProfileField;
        private String descriptionField;

        public HostProfileBaseInfor(SSCPage page)
        {
            this.page = page;
            this.hostProfileField = (String)this.page.GetGlobalResourceObject("Messages", "Text_HostProfile");
            this.descriptionField = (String)this.page.GetLocalResourceObject("Text_HostProfile_Definition");
        }

        public String HostProfile { get { return hostProfileField; } }

        public String Description
        {
            get { return descriptionField; }
        }
    }

    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;

        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }


        /// <summary>
        /// Builds two rows from a HostProfileBaseInfor, each with a label cell at 30% width and a
        /// value cell at 70%; the cast throws if any other object type was set.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableCell> cells = new List<SSCTableCell>();
            List<SSCTableRow> rows = new List<SSCTableRow>();

            var baseInformation = (HostProfileBaseInfor)obj;

            //Name
            SSCTableCell name = SSCTableCell.CreateTextCell(
                (String)this.page.GetGlobalResourceObject("Messages", "Text_Name"));
            name.width = "30%";
            cells.Add(name);
            SSCTableCell nameVal = SSCTableCell.CreateTextCell(baseInformation.HostProfile);
            nameVal.width = "70%";
            cells.Add(nameVal);
            SSCTableRow nameRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(nameRow);

            //Description
            cells = new List<SSCTableCell>();
            SSCTableCell description = SSCTableCell.CreateTextCell(
                (String)this.page.GetGlobalResourceObject("Messages", "Text_Description"));
            description.width = "30%";
            cells.Add(description);
            SSCTableCell descriptionVal = SSCTableCell.CreateTextCell(baseInformation.Description);
            descriptionVal.width = "70%";
            cells.Add(descriptionVal);
            SSCTableRow descriptionRow = SSCUtility.CreateSSCTableRow(cells);
            rows.Add(descriptionRow);

            return rows.ToArray();
        }
    }

    private class HostProfileTableModel : SSCTableModel
    {
        private SSCPage page;
        /// <summary>
        /// Server groups are fetched the first time a dedicated row needs them and reused for the
        /// rest of this model's rows.
        /// </summary>
        private ServerGroup[] serverGroups;

        public HostProfileTableModel(SSCPage page, int columnCount)
            : base(columnCount)
        {
            this.page = page;
        }

        /// <summary>
        /// Columns 0 to 3 are text cells whose sort value is their text; column 4 is the edit link;
        /// any other column index returns null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            CustomProfile profile = (CustomProfile)obj;
            switch (column)
            {
                case 0:
                    {
                        cell = SSCTableCell.CreateTextCell(profile.ProfileName);
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 1:
                    {
                        // A profile without OsCustomSetting shows an empty operating system and
                        // pool type.
                        cell = SSCTableCell.CreateTextCell(profile.OsCustomSetting == null ? "" : SSCUtility.GetStringOperatingSystemType(profile.OsCustomSetting.OperatingSystemType));
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 2:
                    {
                        cell = SSCTableCell.CreateTextCell(profile.OsCustomSetting == null ? "" : SSCUtility.ResourcePoolTypeToString(profile.OsCustomSetting.ResourcePoolType));
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 3:
                    {
                        cell = SSCTableCell.CreateTextCell("");
                        // A host profile without OsCustomSetting has no tenant id.
                        string tenantId = profile.OsCustomSetting == null ? null : profile.OsCustomSetting.TenantId;
                        string tenantGroupName = GetTenantGroupName(profile.OsCustomSetting);

                        //ServerGroup
                        if (!String.IsNullOrEmpty(tenantId)
                            && String.IsNullOrEmpty(tenantGroupName))
                        {
                            // A tenant id with no resolved group name is shown as the raw id in
                            // gray; for example tenant "t1" with no matching group shows "t1"
                            // grayed, while a match named "Alpha" shows "Alpha". Shared profiles
                            // never get a group name, so a tenant id on one also shows in gray.
                            cell.text = tenantId;
                            cell.css = "gray";
                        }
                        else
                        {
                            // Reached when the tenant id is empty or a name was found; the text is
                            // then that name or the empty string.
                            cell.text = tenantGroupName;
                        }

                        cell.SetSortValue(cell.text);
                        break;
                    }
                case 4:
                    {
                        // The link calls the page script editHostProfile with the profile
                        // identifier in string form.
                        cell = SSCTableCell.CreateImageLinkCell(
                            "",
                            "javascript:editHostProfile('" + SSCUtility.GuidToString(profile.Identifier) + "')",
                            Resources.Images.Img_Property,
                            Resources.Messages.Button_Edit);
                        cell.css = "center";
                        break;
                    }
            }
            return cell;
        }
        /// <summary>
        /// Returns the name of the first available group whose tenant id equals the setting's, or
        /// an empty string when the setting is null, not Dedicated, or unmatched. String.Compare
        /// counts two null ids as equal.
        /// </summary>
        private string GetTenantGroupName(OsCustomSetting osCustomSetting)
        {
            string groupName = string.Empty;
            if (osCustomSetting != null)
            {
                if (osCustomSetting.ResourcePoolType == ResourcePoolType.Dedicated)
                {
                    string tenantId = osCustomSetting.TenantId;
                    if (serverGroups == null)
                    {
                        IProfileManager manager = (IProfileManager)SSCUtility.GetManagerByType
                            (typeof(IProfileManager).Name);
                        serverGroups = manager.EnumerateResourceAvailableGroup();
                    }
                    foreach (ServerGroup seg in serverGroups)
                    {
                        if (String.Compare(seg.TenantId, tenantId) == 0)
                        {
                            groupName = seg.Name;
                            break;
                        }
                    }
                }
            }
            return groupName;
        }
    }

    /// <summary>
    /// Unknown or missing actions write the empty table as JSON.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        var hashtable = new Hashtable();
        var action = Request["action"];
        switch (action)
        {
            case ("show"):
                hashtable.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                InitBaseInfoTable(hashtable);
                // The combo box reads the same maxRows value and configuration keys that
                // CreateHostProfileTableView uses for the table's page size.
                hashtable.Add("hostProfilePageSize", SSCUtility.CreatePageSizeSelectComboBox("hostProfilePageSizeCombox", Request["maxRows"], "Resource", "Profile.HostProfileList.PageSizes"));
                InitHostProfileTable(hashtable);
                break;
            case ("delete"):
                var hostProfileIds = SSCUtility.StringToGuidArray(Request["selected"]);
                IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
                // The table is rebuilt only after the delete call, so the returned list is read
                // from the manager after the deletion.
                profileManager.DeleteHostProfile(hostProfileIds);
                InitHostProfileTable(hashtable);
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(hashtable));
    }

    private void InitBaseInfoTable(Hashtable serializerData)
    {
        var tableModel = new BaseInfoTableModel(this);
        tableModel.SetObject(new HostProfileBaseInfor(this));

        var objectTableView = new SSCObjectTableView();
        objectTableView.tableModel = tableModel;

        serializerData.Add("baseInformation", objectTableView);
    }


    private void InitHostProfileTable(Hashtable serializerData)
    {
        SSCTableView hostProfileListTableView = CreateHostProfileTableView();
        serializerData.Add("hostProfileList", hostProfileListTableView);
        // The same view object is both serialized and saved under hostProfileListTable.
        SSCUtility.SaveDetailTableView(hostProfileListTableView, "hostProfileListTable");
    }

    private SSCTableView CreateHostProfileTableView()
    {
        // Five columns, matching cases 0 to 4 of ConvertToCell.
        var dataModel = new HostProfileTableModel(this, 5);

        IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
        CustomProfile[] hostProfiles = profileManager.EnumerateHostProfile();

        // The row ids are built in profile order, one per profile, so each row pairs with its own
        // identifier.
        dataModel.SetObjects(hostProfiles, GetHostProfileRowId(hostProfiles));
        // Column 0 carries the profile name as its sort value, so rows are ordered by name.
        dataModel.Sort(0, true);

        return SSCUtility.CreateSSCTableView(dataModel, SSCUtility.GetCurrentPageSize(Request["maxRows"], "Resource", "Profile.HostProfileList.PageSizes"));
    }

    /// <summary>
    /// Converts each profile identifier to its string form; an empty array yields an empty id list.
    /// </summary>
    private String[] GetHostProfileRowId(CustomProfile[] profiles)
    {
        List<string> ids = new List<string>();
        for (int i = 0; i < profiles.Length; i++)
        {
            ids.Add(SSCUtility.GuidToString(profiles[i].Identifier));
        }
        return ids.ToArray();
    }
}
