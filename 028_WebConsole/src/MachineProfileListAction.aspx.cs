/*
 * Serves the machine profile list page and answers with JSON built from a Hashtable. The "show"
 * action adds the node path and a two-row description table, and "deleteMachineProfile" removes
 * the profiles named in profileIds. After either, and for unknown actions as well, the five-column
 * profile table and its page-size combo box are added. The table model reads every named machine
 * profile from IProfileManager and sorts on the name column. For dedicated profiles it looks up
 * the server group whose tenant id matches the profile's.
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
public partial class Resource_Profile_Action_MachineProfileListAction : SSCPage
{
    /// <summary>
    /// Turns a BaseInformation into a name row with 30% and 70% column widths and a description row
    /// left at CreatTextRow's default widths.
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;

        public BaseInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> baseInfoRowList = new List<SSCTableRow>();

            BaseInformation baseInfo = (BaseInformation)obj;

            SSCTableRow baseInfoName = SSCTableRow.CreatTextRow(baseInfo.NameLable, baseInfo.NameText,"30%","70%");
            baseInfoRowList.Add(baseInfoName);

            SSCTableRow baseInfoDesc = SSCTableRow.CreatTextRow(baseInfo.DescriptionLable, baseInfo.DescriptionText);
            baseInfoRowList.Add(baseInfoDesc);

            return baseInfoRowList.ToArray();
        }

    }


    /// <summary>
    /// Holds the label and value text of the two description rows, filled by CreateBaseInformation.
    /// </summary>
    private class BaseInformation
    {
        private string nameLableField;
        public string NameLable
        {
            get { return nameLableField; }
            set { nameLableField = value; }
        }
        private string nameTextField;
        public string NameText
        {
            get { return nameTextField; }
            set { nameTextField = value; }
        }
        private string descriptionLableField;
        public string DescriptionLable
        {
            get { return descriptionLableField; }
            set { descriptionLableField = value; }
        }
        private string descriptionTextField;
        public string DescriptionText
        {
            get { return descriptionTextField; }
            set { descriptionTextField = value; }
        }
    }

    private class MachineProfileTableModel : SSCTableModel
    {
        private SSCPage page;

        public MachineProfileTableModel(int columnCount, SSCPage page)
            : base(columnCount)
        {
            this.page = page;
        }

        /// <summary>
        /// Columns 0 to 3 use their text as the sort value; column 4 is the edit link, and any
        /// other index returns null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = null;
            MachineProfile machineProfile = (MachineProfile)obj;
            switch (column)
            {
                case 0:
                    {
                        cell = SSCTableCell.CreateTextCell(machineProfile.ProfileName);
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 1:
                    {
                        // The summary text is passed both as the cell text and as the cell's
                        // second argument.
                        string summaryInformation = MachineProfileUtility.GetMachineProfileSummaryInformation(machineProfile);
                        cell = SSCTableCell.CreateTextCell(summaryInformation, summaryInformation);
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 2:
                    {
                        cell = SSCTableCell.CreateTextCell(this.ResourceTypeToString(machineProfile.ComputerSystemProfile.ResourcePoolType));
                        cell.SetSortValue(cell.text);
                    }
                    break;
                case 3:
                    {
                        cell = SSCTableCell.CreateTextCell("");

                        string tenantId = machineProfile.ComputerSystemProfile.TenantId;
                        // The group name stays null for shared profiles, so a shared profile with
                        // a tenant id falls into the gray branch below.
                        string tenantGroupName = null;
                        if (machineProfile.ComputerSystemProfile.ResourcePoolType.Equals(ResourcePoolType.Dedicated))
                        {
                            tenantGroupName = GetServerGroupNameByTeantId(machineProfile.ComputerSystemProfile.TenantId);
                        }

                        //ServerGroup
                        if (!String.IsNullOrEmpty(tenantId)
                            && String.IsNullOrEmpty(tenantGroupName))
                        {
                            // For example a dedicated profile with tenant "t1" and no matching
                            // group shows "t1" in gray; with a matching group named "Alpha" it
                            // shows "Alpha". With an empty tenant id the text is the name as
                            // found, which may be null.
                            cell.text = tenantId;
                            cell.css = "gray";
                        }
                        else
                        {
                            cell.text = tenantGroupName;
                        }

                        cell.SetSortValue(cell.text);
                        break;
                    }
                case 4:
                    {
                        // The image and label are read through the page's global resource lookup,
                        // and the link calls editMachineProfile with the profile identifier in
                        // string form.
                        cell = SSCTableCell.CreateImageLinkCell(
                        "",
                        "javascript:editMachineProfile('" + SSCUtility.GuidToString(machineProfile.Identifier) + "')",
                        (string)this.page.GetGlobalResourceObject("Images", "Img_Property"),
                        (string)this.page.GetGlobalResourceObject("Messages", "Button_Edit"));
                        cell.css = "center";
                        break;
                    }
            }
            return cell;
        }
        /// <summary>
        /// Maps Shared to Text_Public and Dedicated to Text_Private; any other pool type gives an
        /// empty string.
        /// </summary>
        private string ResourceTypeToString(ResourcePoolType type)
        {
            string value = "";
            switch (type)
            {
                case ResourcePoolType.Shared:
                    value = (string)page.GetGlobalResourceObject("Messages", "Text_Public");
                    break;
                case ResourcePoolType.Dedicated:
                    value = (string)page.GetGlobalResourceObject("Messages", "Text_Private");
                    break;
            }
            return value;
        }

        /// <summary>
        /// Queries the available groups on every call and returns the name of the first group whose
        /// tenant id equals the given one, or an empty string when none does.
        /// </summary>
        private string GetServerGroupNameByTeantId(string tenantId)
        {
            ServerGroup[] serverGroups = MachineProfileUtility.GetAvailableGroup();
            foreach (ServerGroup serverGroup in serverGroups)
            {
                if (serverGroup.TenantId.Equals(tenantId))
                {
                    return serverGroup.Name;
                }
            }
            return "";
        }
    }

    /// <summary>
    /// The profile table is added after the switch for every action, so a delete request replies
    /// with the list rebuilt after the deletion.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        var action = Request["action"];
        Hashtable serializerData = new Hashtable();
        switch (action)
        {
            case ("show"):
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                this.InitBaseInfoTable(serializerData);
                break;
            case ("deleteMachineProfile"):
                this.DeleteMachieProfile(SSCUtility.StringToGuidArray(Request["profileIds"]));
                break;
            default:
                break;
        }

        this.CreateMacineProfileTable(serializerData);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private void InitBaseInfoTable(Hashtable serializerData)
    {
        var tableModel = new BaseInfoTableModel(this);
        tableModel.SetObject(this.CreateBaseInformation());

        var objectTableView = new SSCObjectTableView();
        objectTableView.tableModel = tableModel;

        serializerData.Add("baseInformation", objectTableView);
    }

    private BaseInformation CreateBaseInformation()
    {

        // The name and description labels come from the global Messages resources; the description
        // text is a page-local resource.
        BaseInformation baseInfomation = new BaseInformation
        {
            NameLable = (string)this.GetGlobalResourceObject("Messages", "Text_Name"),
            NameText = (string)this.GetGlobalResourceObject("Messages", "Text_MachineProfile"),
            DescriptionLable = (string)this.GetGlobalResourceObject("Messages", "Text_Description"),
            DescriptionText = (string)this.GetLocalResourceObject("Text_MachineProfile_Definition")
        };
        return baseInfomation;
    }

    private void CreateMacineProfileTable(Hashtable serializerData)
    {
        SSCTableView machineProfileListTableView = this.CreateMacineProfileTableView();
        serializerData.Add("machineProfileList", machineProfileListTableView);

        // The combo box and the table's page size both read the pagesize request value with the
        // same configuration keys.
        serializerData.Add("machineProfilePageSize", SSCUtility.CreatePageSizeSelectComboBox("machineProfilePageSize", Request["pagesize"], "Resource", "Profile.MachineProfile.PageSizes"));
        SSCUtility.SaveDetailTableView(machineProfileListTableView, "machineProfileListTable");

    }

    private SSCTableView CreateMacineProfileTableView()
    {
        //列数:5
        var dataModel = new MachineProfileTableModel(5,this);
        // Every named machine profile is listed, then sorted on column 0, which holds the profile
        // name.
        IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
        var namedMachineProfiles = profileManager.EnumerateNamedMachineProfile();

        dataModel.SetObjects(namedMachineProfiles, this.GetMachineProfileRowId(namedMachineProfiles));
        dataModel.Sort(0, true);

        return SSCUtility.CreateSSCTableView(dataModel, SSCUtility.GetCurrentPageSize(Request["pagesize"], "Resource", "Profile.MachineProfile.PageSizes"));
    }

    /// <summary>
    /// Row ids come from each profile's ComputerSystemProfile.Identifier, one per profile in array
    /// order.
    /// </summary>
    private string[] GetMachineProfileRowId(MachineProfile[] profiles)
    {
        var ids = new List<string>();
        for (var i = 0; i < profiles.Length; i++)
        {
            var profile = profiles[i];
            ids.Add(SSCUtility.GuidToString(profile.ComputerSystemProfile.Identifier));
        }
        return ids.ToArray();
    }

    /// <summary>
    /// The parsed ids go to DeleteNamedMachineProfile in a single call; Page_Load then rebuilds the
    /// table.
    /// </summary>
    private void DeleteMachieProfile(Guid[] ids)
    {
        IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
        profileManager.DeleteNamedMachineProfile(ids);
    }
}
