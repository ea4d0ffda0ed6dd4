/*
 * Serves the management-server list as JSON: Page_Load reads the action parameter, then may add a
 * node path, delete the selected servers or start information collection, and always ends by
 * rebuilding the whole server list. Every branch writes into one Hashtable that is serialized once
 * at the end. Because the list is fetched after the action has run, the returned table already
 * reflects any delete or collect done in the same request. The nested table model turns each
 * ManagementServerInformation into ten cells. setRowId supplies display names as row ids, and
 * DeleteManagmentServer matches the posted selection against those same names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using WebConsole.Business;
using ZenvoNor.UniversalConnector;

public partial class Monitor_Action_ManagementServerGroupAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
	private static ILog logger = LogManager.GetLogger(typeof(Monitor_Action_ManagementServerGroupAction).Name);

	#region life cycle events

	/// <summary>
	/// Unknown actions, a missing action and autoupdate all fall through to a plain refresh of the
	/// list.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		Hashtable serializerData = new Hashtable();
		switch(Request["action"])
		{
			case "autoupdate":

				break;
			case "show":
				serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
				break;
			case "deletemanagementserver":
				DeleteManagmentServer();
				break;
			case "collectmanagementserver":
				CollectManagementServer();
				break;
			default:
				break;
		}

		// Runs after the switch, so a server deleted above is already absent from this list.
		ManagementServerInformation[] managementServerList = GetManagementServerList();
		SSCTableView tableView = InitManagementServerListTable(managementServerList);

		serializerData.Add("managementserverlisttable", tableView);

		Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
	}

	#endregion

	#region private methods
	private ManagementServerInformation[] GetManagementServerList()
	{
		// The manager is looked up by interface name and cast with as, so a registered object of
		// another type yields null here.
		IManagementServerManager manager = SSCUtility.GetManagerByType(typeof(IManagementServerManager).Name) as IManagementServerManager;
		return manager.EnumerateManagementServer();
	}

	/// <summary>
	/// Forwards only names that exactly equal an existing server's DisplayName, so empty and
	/// unknown entries are dropped. Example: selected names A, empty and X, with servers A and B,
	/// gives a delete list of just A. The manager is called even when that list ends up empty.
	/// </summary>
	private void DeleteManagmentServer()
	{
		string[] selectedManagementServer = SSCUtility.StringSplit(Request["selected"]);

		ManagementServerInformation[] managementServerList = GetManagementServerList();

		List<string> deleteArray = new List<string>();
		foreach(string displayname in selectedManagementServer)
		{
			if(!String.IsNullOrEmpty(displayname))
			{
				foreach(ManagementServerInformation mngsv in managementServerList)
				{
					if(mngsv.DisplayName == displayname)
					{
						deleteArray.Add(mngsv.DisplayName);
					}
				}

			}
		}

		IManagementServerManager manager = SSCUtility.GetManagerByType(typeof(IManagementServerManager).Name) as IManagementServerManager;

		manager.DeleteManagementServer(deleteArray.ToArray());
	}

	private void CollectManagementServer()
	{
		IManagementServerManager manager = SSCUtility.GetManagerByType(typeof(IManagementServerManager).Name) as IManagementServerManager;
		manager.CollectManagementServerInformation();
	}

	private SSCTableView InitManagementServerListTable(ManagementServerInformation[] managementServerList)
	{ 
		SSCTableView tableView = new SSCTableView();
		// Ten columns, matching cases 0 to 9 in ConvertToCell.
		ManagementServerListTableModel tableModel = new ManagementServerListTableModel(10);

		// The row ids run parallel to the objects, one display name per server in the same order.
		tableModel.SetObjects(managementServerList, setRowId(managementServerList));
		tableView = SSCUtility.CreateSSCTableView(tableModel);

		return tableView;
	}
	#endregion

	#region supporting members
	private class ManagementServerListTableModel : SSCTableModel
	{
		public ManagementServerListTableModel(int columnCount) : base(columnCount) {}

		/// <summary>
		/// Returns null for an object that is not a ManagementServerInformation, and an empty new
		/// cell for a column number outside 0 to 9.
		/// </summary>
		public override SSCTableCell ConvertToCell(Object obj, int column)
		{
			SSCTableCell cell = new SSCTableCell();

			ManagementServerInformation mngserverInfo = obj as ManagementServerInformation;

			if (mngserverInfo == null)
			{
				return null;
			}

			switch(column)
			{
				case 0:
						// Clicking the name opens the server's Url in a new browser window.
						string jsString = @"javascript:var openurl = window.open('"+ mngserverInfo.Url.ToString() +"');";
						cell = SSCTableCell.CreateImageLinkCell(mngserverInfo.DisplayName, jsString, Resources.Images.Img_ManagementServer, mngserverInfo.DisplayName);
						cell.alt = mngserverInfo.DisplayName;
						cell.SetSortValue(mngserverInfo.DisplayName);
						break;
				case 1:
						cell = SSCTableCell.CreateTextCell(mngserverInfo.ConnectStatus);
						cell.SetSortValue(mngserverInfo.ConnectStatus);
						break;
				// Columns 2 to 8 show the GroupSummary counts Normal, Warning, Error, Execute,
				// Maintenance, Unknown and Total. When there is no summary, each of these shows
				// empty text with an empty sort value.
				case 2:
						if(mngserverInfo.GroupSummary != null)
						{
							int grpm = mngserverInfo.GroupSummary.Normal;
							cell = SSCTableCell.CreateNumberCell(grpm.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Normal);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;
				case 3:
						if(mngserverInfo.GroupSummary != null)
						{
							int mngserv = mngserverInfo.GroupSummary.Warning;
							cell = SSCTableCell.CreateNumberCell(mngserv.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Warning);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;
				case 4:
						if(mngserverInfo.GroupSummary != null)
						{
							int totaldevice = mngserverInfo.GroupSummary.Error;
							cell = SSCTableCell.CreateNumberCell(totaldevice.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Error);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;
				case 5:
						if(mngserverInfo.GroupSummary != null)
						{
							int totaldevice =  mngserverInfo.GroupSummary.Execute;
							cell = SSCTableCell.CreateNumberCell(totaldevice.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Execute);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;	
				case 6:
						if(mngserverInfo.GroupSummary != null)
						{
							int totaldevice = mngserverInfo.GroupSummary.Maintenance;
							cell = SSCTableCell.CreateNumberCell(totaldevice.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Maintenance);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;
				case 7:
						if(mngserverInfo.GroupSummary != null)
						{
							int totaldevice = mngserverInfo.GroupSummary.Unknown;
							cell = SSCTableCell.CreateNumberCell(totaldevice.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Unknown);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;
				case 8:
						if(mngserverInfo.GroupSummary != null)
						{
							cell = SSCTableCell.CreateNumberCell(mngserverInfo.GroupSummary.Total.ToString());
							cell.SetSortValue(mngserverInfo.GroupSummary.Total);
						}
						else
						{
							cell = SSCTableCell.CreateNumberCell("");
							cell.SetSortValue("");
						}
						break;
				#region edit column
				case 9:

						// The edit link always points to the fixed manager tree node, formatted as
						// 32 hex digits without hyphens. The display name is
						// JavaScript-string-encoded because it sits inside single-quoted literals.
						// The same parameters go to both the view page and its action page.
						Guid managementServerGroupNodeId = MonitorTreeNodeProvider.SSCManagerNode_Id;
						string parentid = managementServerGroupNodeId.ToString("N");
						string rowid = System.Web.HttpUtility.JavaScriptStringEncode(mngserverInfo.DisplayName);

						cell.type = "image";
						cell.onclick = "javascript:openSettingView('Monitor/ServerManagement.aspx', "+
										"'Monitor/Action/ServerManagementAction.aspx', "+
										"{ parameters : { "+
										"action : 'edit', DisplayName : '"+ rowid +"', treenodeid : '"+ parentid +"'"+
										" }, actionParameters : { action : 'edit', DisplayName : '"+ rowid +"', treenodeid : '"+ parentid +"' } });";
						cell.src = Resources.Images.Img_Property;
						cell.alt = Resources.Messages.Button_Edit;
						break;
				#endregion
			}
			return cell;
		}
	}

	/// <summary>
	/// Uses each server's DisplayName as its row id, so row ids are only distinct when display
	/// names are.
	/// </summary>
	private string[] setRowId(ManagementServerInformation[] managementServerList)
	{

		string[] Rowarray = new string[managementServerList.Length];

		for(int index=0; index< managementServerList.Length;index++)
		{
			Rowarray[index] = managementServerList[index].DisplayName;
		}

		return Rowarray;
	}
	#endregion
}
