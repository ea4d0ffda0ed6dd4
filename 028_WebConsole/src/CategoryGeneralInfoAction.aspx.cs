/*
 * Serves the category tab's general-information requests as JSON, choosing the work by the action
 * request value. Most paths end by listing the child groups of the node in Request["id"]. That
 * list is wrapped in a paged table view and saved under the id "categorygrouplisttable"; the
 * regularlyupdate path later reads that saved view and its current page back to build refresh
 * data. The show path also adds a detail table for the selected group, built by the nested table
 * model, and a page-size combo box, while deleteselected removes groups before the list is
 * rebuilt.
 */
using Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;
using WebConsole.Web.Util.EventLog;
using ServerGroup = ZenvoNor.Model.ServerGroup;

public partial class Operating_Action_CategoryTabAction_CategoryGeneralInfoAction : SSCPage
{
    /// <summary>
    /// site profile 
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// global variable
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Page_Load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        #region  Initialization
        // Collects every value to serialize; each key is added at most once per path, since
        // Hashtable.Add throws on a repeated key.
        Hashtable serializerData = new Hashtable();
        #endregion
        // An action other than the three cases, including a missing one, skips the switch and
        // still returns the group list.
        switch (Request["action"])
        {
            case "regularlyupdate":
                // Refresh requests return here, so the group list below is neither rebuilt nor
                // saved again, and the saved view stays as the last full load left it.
                serializerData = RegularlyUpdate();
                this.Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "show":
                serializerData.Add("baseinformationtable", InitBaseInfoTable(GetSelectedGroup()));
                serializerData.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", Request["pagesizescombobox"],
                    "Operting", "Category.ServerGroupList.PageSizes"));
                break;
            case "deleteselected":
                // Runs before GetGroupList below, so the returned list already lacks the deleted
                // groups.
                DeleteSelectedGroup();
                break;
        }
        TreeNodeItem[] groupList = GetGroupList();
        // The page size comes from the combo box value in the request, resolved against the same
        // settings keys the show path uses to build the combo box.
        SSCTableView groupdListTableView = GroupUitlity.CreateGroupListTableView(groupList, SSCUtility.GetCurrentPageSize(Request["pagesizescombobox"],
            "Operting", "Category.ServerGroupList.PageSizes"));
        serializerData.Add("categorygrouplist", groupdListTableView);
        // Saves the view under the table id that RegularlyUpdate reads back; renaming one without
        // the other breaks refresh.
        SSCUtility.SaveDetailTableView(groupdListTableView, "categorygrouplisttable", true);
        this.Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// initialize the basic infomation Table
    /// </summary>
    /// <param name="selectedGroup">selected group</param>
    /// <returns>ssctableview</returns>
    private SSCObjectTableView InitBaseInfoTable(ServerGroup selectedGroup)
    {
        SSCObjectTableView objTableView = new SSCObjectTableView();
        BaseInfoTableModel basicInfoTableModel = new BaseInfoTableModel(this);
        basicInfoTableModel.SetObject(selectedGroup);
        objTableView.tableModel = basicInfoTableModel;
        return objTableView;
    }

    /// <summary>
    /// get the selected group
    /// </summary>
    /// <returns>ServerGroup </returns>
    private ServerGroup GetSelectedGroup()
    {
        ServerGroup selectedGroup = null;
        // Both this method and GetGroupList read the same id value, so the detail table and the
        // child list describe the same node.
        Guid groupId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        selectedGroup = groupManager.QueryGroupById(groupId);
        return selectedGroup;
    }

    /// <summary>
    /// query childList
    /// </summary>
    private TreeNodeItem[] GetGroupList()
    {

        Guid viewed = SSCUtility.StringToGuid(Request["id"]);
        ITreeProviderManager treeProviderManager = SSCUtility.GetManagerByType(typeof(ITreeProviderManager).Name) as ITreeProviderManager;
        // Enumerates the children of the node under the group view; they become the rows of the
        // list table.
        TreeNodeItem[] childList = treeProviderManager.EnumerateChildTreeNodeItem(ViewType.GroupView , viewed);

        return childList;
    }

    /// <summary>
    /// delet Selected ServerGroup
    /// </summary>
    private void DeleteSelectedGroup()
    {
        // The selected value is split into separate id strings, and each is deleted in its own
        // call, so if one delete throws, groups earlier in the list stay deleted and later ones
        // are left.
        string[] selected = SSCUtility.StringSplit(Request["selected"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        foreach (string item in selected)
        {
            groupManager.DeleteGroup(SSCUtility.StringToGuid(item));
        }
    }

    /// <summary>
    /// GetSelectedId
    /// </summary>
    /// <param name="selected">selected</param>
    /// <returns>List<Guid></returns>
    private List<Guid> GetSelectedId(string selected)
    {
        string[] splitSeleted = null;
        List<Guid> selectedId = new List<Guid>();
        // Each piece of the split selection becomes one Guid, kept in input order and with
        // duplicates retained.
        splitSeleted = SSCUtility.StringSplit(selected);
        foreach (string item in splitSeleted)
        {
            Guid id = SSCUtility.StringToGuid(item);
            selectedId.Add(id);
        }

        return selectedId;
    }

    /// <summary>
    /// regularly update
    /// </summary>
    /// <returns>hashTable</returns>
    private Hashtable RegularlyUpdate()
    {
        string tableId = "categorygrouplisttable";
        SSCTableRow[] rows = null;
        // Reads the rows of the page currently shown for the table that Page_Load saved.
        rows = SSCUtility.GetCurrentPageRows(tableId);
        SSCTableView detailTableView = SSCUtility.GetDetailTableView(tableId);
        SSCTableView gTableView = null;
        // Only when that page has rows is the list rebuilt, using the saved view's maxRows so the
        // new view pages the same way; otherwise a null view is passed on with the rows.
        if (rows != null && rows.Length > 0)
        {
            TreeNodeItem[] groupList = this.GetGroupList();
            gTableView = GroupUitlity.CreateGroupListTableView(groupList, detailTableView.maxRows);
        }
        return SSCUtility.GetAutoUpdateInfo(tableId, gTableView, rows);
    }

    /// <summary>
    /// BaseInfoTableModel, inherit from SSCObjectTabeModel
    /// </summary>
    private class BaseInfoTableModel : SSCObjectTableModel
    {
        /// <summary>
        /// Page used to look up localized row titles from the Messages resources.
        /// </summary>
        private SSCPage page;
        public BaseInfoTableModel(SSCPage page) 
        {
            this.page = page;
        }

        /// <summary>
        /// Builds a name row and a description row, each a localized title cell beside the group's
        /// value; only the name cells get 50% widths. A third row holding the tenant id is added
        /// when the group's subtype is Organization, so an organization yields three rows and any
        /// other group two. The object passed in must be a ServerGroup.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            List<SSCTableRow> rows = new List<SSCTableRow>();
            ServerGroup serverGroup = obj as ServerGroup;
            SSCTableRow nameRow = new SSCTableRow(1);
            SSCTableCell nameTitleTextCell = new SSCTableCell();
            SSCTableCell nameTextCell = new SSCTableCell();
            nameTitleTextCell.width = "50%";
            nameTextCell.width = "50%";
            nameTitleTextCell.text = (string)page.GetGlobalResourceObject("Messages", "Text_Name");
            nameTitleTextCell.type = "text";
            nameTextCell.text = serverGroup.Name;
            nameTextCell.type = "text";
            nameRow.cells = new SSCTableCell[] { nameTitleTextCell, nameTextCell };
            rows.Add(nameRow);
            SSCTableRow DescriptionRow = new SSCTableRow(1);
            SSCTableCell DescriptionTitleTextCell = new SSCTableCell();
            SSCTableCell DescriptionTextCell = new SSCTableCell();
            DescriptionTitleTextCell.text = (string)page.GetGlobalResourceObject("Messages", "Text_Description");
            DescriptionTitleTextCell.type = "text";
            DescriptionTextCell.text = serverGroup.Description;
            DescriptionTextCell.type = "text";
            DescriptionRow.cells = new SSCTableCell[] { DescriptionTitleTextCell, DescriptionTextCell };
            rows.Add(DescriptionRow);
            // Compares the enum names as strings rather than the values themselves.
            if (serverGroup.SubType.ToString() == ServerGroupSubType.Organization.ToString())
            {
                SSCTableRow resourceRow = new SSCTableRow(1);
                SSCTableCell resourceTitleTextCell =
                    SSCTableCell.CreateTextCell((string)page.GetGlobalResourceObject("Messages", "Text_Resource_ManagedId"));
                SSCTableCell resourceTextCell = SSCTableCell.CreateTextCell(serverGroup.TenantId);
                resourceRow.cells = new SSCTableCell[] { resourceTitleTextCell, resourceTextCell };
                rows.Add(resourceRow);
            }
            return rows.ToArray();
        }
    }

}
