/*
 * Serves JSON for the custom object list view: for action "show" it returns the node path, a
 * page-size combobox and a two-column table of every custom object the manager enumerates. The
 * page size and the selected combobox entry both come from the "displayCountCombBox" request value
 * under the same resource key, so they agree. The table is built from the list, sorted on its
 * first column and saved under "customlisttable" before being serialized. Any other action writes
 * an empty table.
 */
using System;
using ZenvoNor.FunctionEntity.Client;
using WebConsole.Serialize;
using System.Collections;
using WebConsole.Web.Authority;
using log4net;
using ZenvoNor.Authority;
using ZenvoNor.Model;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebConsole.Business;
using System.Collections.Generic;
using ZenvoNor;
using WebConsole.Web.Util;
using ZenvoNor.UniversalConnector;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;
using ZenvoNor.Common.Exception;
using ZenvoNor.Common.Authority;
using ZenvoNor.Common.Util;

public partial class Resource_CustomObject_Action_CustomObjectListAction : SSCPage
{
	/// <summary>
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Resource_CustomObject_Action_CustomObjectListAction).Name);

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
        switch (Request["action"])
        {
            case "show":
                htResult.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                // The combobox's own request value is read back to keep the chosen page size
                // across reloads.
                htResult.Add("displayCountCombBox", SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", Request["displayCountCombBox"], "Resource", "CustomObject.List.PageSizes"));
                int maxRow = SSCUtility.GetCurrentPageSize(Request["displayCountCombBox"], "Resource", "CustomObject.List.PageSizes");
                SSCTableView customlisttable = InitCustomObjectListTable(maxRow);
                htResult.Add("customlisttable", customlisttable);
                break;
            default:
                break;
        }

		Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(htResult));
	}

	/// <summary>CustomObject
    /// </summary>
    /// <returns></returns>
	private SSCTableView InitCustomObjectListTable(int maxRow)
	{
		SSCTableView table_view = new SSCTableView();

		// Two columns: name as a detail link in column 0 and type label in column 1.
		CustomObjectListTableModel model = new CustomObjectListTableModel(2);
        model.SetObjects(GetCustomObjectList());
		table_view = SSCUtility.CreateSSCTableView(model, maxRow);
		// The sort runs after the view is built and uses the name sort value set in ConvertToCell
		// for column 0.
		table_view.tableModel.Sort(0, true); // sort by the first Column
        // Saved under the same name as its JSON key in the result.
        SSCUtility.SaveDetailTableView(table_view, "customlisttable");
		return table_view;
	}

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private CustomObject[] GetCustomObjectList()
    {
        // The enumeration is copied into an array because SetObjects takes an array; a null
        // enumeration yields an empty array and an empty table.
        List<CustomObject> list = new List<CustomObject>();

        ICustomObjectManager customObjectManger = SSCUtility.GetManagerByType(typeof(ICustomObjectManager).Name) as ICustomObjectManager;
        IEnumerable<CustomObject> customObjectNodeList = customObjectManger.EnumerateCustomObject();
        if (customObjectNodeList != null)
        {
            foreach (CustomObject customObjectNode in customObjectNodeList)
			{
				list.Add(customObjectNode);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// </summary>
    private class CustomObjectListTableModel : SSCTableModel
    {
        /// <summary>
        /// </summary>
        /// <param name="columnCount"></param>
        public CustomObjectListTableModel(int columnCount)
            : base(columnCount)
        {
        }

		/// <summary>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="column"></param>
        /// <returns></returns>
		public override SSCTableCell ConvertToCell(object obj, int column)
		{
			CustomObject customObject = obj as CustomObject;
			SSCTableCell tableCell = new SSCTableCell();

			switch (column)
			{
				case 0:
					// Column 0 links to the object's detail view by identifier and sorts by name.
					string goToDetailURL = "javascript:openDetailView('" + SSCUtility.GuidToString(customObject.Identifier) + "', '', 'true');";
					tableCell = SSCTableCell.CreateLinkCell(customObject.Name, goToDetailURL);
                    tableCell.SetSortValue(customObject.Name);
					break;
                case 1:
                    // The type label is both shown and used as the sort value, so the column sorts
                    // by the label text.
                    string customObjectType = CustomObjectUtility.GetCustomObjectType(customObject.Type);
                    tableCell = SSCTableCell.CreateTextCell(customObjectType);
                    tableCell.SetSortValue(customObjectType);
                    break;
			}

			return tableCell;
		}
	}
}
