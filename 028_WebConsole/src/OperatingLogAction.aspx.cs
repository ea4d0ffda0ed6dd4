/*
 * Serves the operating-log view as JSON in two flows, chosen by the frompage parameter. Requests
 * from the machine page page through one machine's entries by identifier, via initLogHistoryPage
 * and initLogListTable. All other requests browse the global management log by date window, via
 * ShowLogList and FilterAndShowLogList. The global flow keeps paging state in the session:
 * newestlog and oldestlog hold the boundary entries of the last page shown, haslogs records
 * whether that page had entries, and nomoredata is set to yes after a failed fetch. Each handler
 * writes its own response, so an unknown action writes nothing, and disable updates the chosen
 * entries before returning the default list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;
using log4net;

public partial class Monitor_Action_OperatingLogAction : SSCPage, IRequiresSessionState
{
	private static ILog logger = LogManager.GetLogger(typeof(Monitor_Action_OperatingLogAction).Name);

	#region life cycle events

	protected void Page_Load(object sender, EventArgs e)
	{
		Hashtable serializerData = new Hashtable();

		switch(Request["action"])
		{
			case "show":
				if("machine".Equals(Request["frompage"]))
				{
					initLogHistoryPage(serializerData);
				}
				else
				{
					ShowLogList(serializerData);
				}
				break;

			case "search":
				if("machine".Equals(Request["frompage"]))
				{
					initLogListTable(serializerData);
				}
				else
				{
					FilterAndShowLogList(serializerData);
				}
				break;

			case "disable":
				DisableEventLogList();
				RefreshLogListtable(serializerData);
				break;
		}
	}

	#endregion

	#region private methods
	/// <summary>
	/// Returns the default list without touching any of the session paging values.
	/// </summary>
	private void RefreshLogListtable(Hashtable serializerData)
	{
		ManagementLogHistoryCollection logHistories = GetDefaultLogList();

		SSCTableView ssctableview = CreateLogListTableView(logHistories);

		serializerData.Add("loglist", ssctableview);

		Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
	}

	/// <summary>
	/// First view for a machine: a node path with a fixed label and a no-op link, and a level box
	/// preselected to Information, followed by the first page of entries.
	/// </summary>
	private void initLogHistoryPage(Hashtable serializerData)
	{
		serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], Resources.Messages.TreeNode_Monitor_OperatingLog, "javascript:void(0);"));
		serializerData.Add("loglevelcombobox", CreateLogLevelComboBox(EventHistoryLevel.Information));

		initLogListTable(serializerData);
	}

	/// <summary>
	/// An empty level means Information. Otherwise the name is parsed case-insensitively, and a
	/// name that is not a member throws.
	/// </summary>
	private void initLogListTable(Hashtable serializerData)
	{
		string logLevel = Request["loglevelcombobox"];

		EventHistoryLevel selectedLevel = string.IsNullOrEmpty(logLevel)
												? EventHistoryLevel.Information
												: ((EventHistoryLevel)Enum.Parse(typeof(EventHistoryLevel), logLevel, true));

		Guid machineId = SSCUtility.StringToGuid(Request["id"]);

		int period = 1;
		Guid baseId = Guid.Empty;
		bool beforeDate = false;
		// Paging applies only when both period and baseId are present; otherwise the page starts
		// at Guid.Empty with period 1. A period of -1 passes beforeDate false, and any other value
		// passes true.
		if(!String.IsNullOrEmpty(Request["period"]) && !String.IsNullOrEmpty(Request["baseId"]))
		{
			period = Convert.ToInt32(Request["period"]);
			baseId = SSCUtility.StringToGuid(Request["baseId"]);

			if(period == -1)
			{
				beforeDate = false;
			}
			else
			{
				beforeDate = true;
			}
		}

		IJobLogManager manager;
		manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
		ManagementLogHistory[] logList = null;
		// An SSCException is reported as faulterror, but the finally block still builds a table
		// and writes the response. The client therefore gets the error together with an empty
		// list.
		try { 
		logList = manager.EnumerateLogHistoryByModel(machineId,null,ElementType.Machine,baseId,beforeDate,20,selectedLevel);
		}
		catch (WebConsole.Web.Util.SSCException ex) {
			serializerData.Add("faulterror", ex.InnerException.Message);
		}
		finally
		{
			// After sorting by accept date, the first and last identifiers go back as baseNextId
			// and baseLastId, which the client can send as baseId for the next page.
			if(logList != null && logList.Length > 0)
			{
				Array.Sort(logList, SSCComparison.CompareLogDetailByAcceptDate);

				serializerData.Add("baseNextId", logList[0].Identifier.ToString("N"));
				serializerData.Add("baseLastId", logList[logList.Length - 1].Identifier.ToString("N"));
			}
			else
			{
				// With no entries, flags replace the ids: period -1 gives baseNextId true and
				// baseLastId false, and any other period gives the reverse. A first request with
				// no paging parameters counts as period 1.
				if(period == -1)
				{
					serializerData.Add("baseNextId", true);
					serializerData.Add("baseLastId", false);
				}
				else
				{
					serializerData.Add("baseNextId", false);
					serializerData.Add("baseLastId", true);
				}
			}

			ManagementLogHistoryCollection logHistories = new ManagementLogHistoryCollection();
			if(logList != null)
			{
				logHistories.AddRange(logList);
			}

			SSCTableView tableView = CreateLogListTableView(logHistories);

			serializerData.Add("loglist", tableView);

			Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
		}
	}

	/// <summary>
	/// A five-column variant whose row limit comes from OperatingLog.MaxLogCount, which defaults to
	/// 100.
	/// </summary>
	private SSCTableView CreateLogListTable(ManagementLogHistory[] logs)
	{
		LogListTableModel tableModel = new LogListTableModel(this, 5);
		tableModel.SetObjects((object[]) logs);
		tableModel.Sort(0, false);

		int maxLogCount = SSCUtility.ParseStringToInt(CustomConfigManager.Instance.GetStringValue("Monitor", "OperatingLog.MaxLogCount", "100"));
		SSCTableView tableview = SSCUtility.CreateSSCTableView(tableModel, maxLogCount);

		return tableview;
	}

	/// <summary>
	/// Keeps the page so that link cells can read selectedTreeNodeId from its session. Its columns
	/// are date, level, job number, event number, target IP, target information and message,
	/// numbered 0 to 6.
	/// </summary>
	private class LogListTableModel : SSCTableModel
	{
		private SSCPage page;

		public LogListTableModel(SSCPage page, int columnCount)
			: base(columnCount)
		{ 
			this.page = page;
		}

		public override SSCTableCell ConvertToCell(object obj, int column)
		{
			SSCTableCell cell = new SSCTableCell();

			ManagementLogHistory log_detail = obj as ManagementLogHistory;

			switch(column)
			{
				case 0:
					cell = SSCTableCell.CreateDateTimeCell(log_detail.EntryDate);
					// Sorting on Ticks orders entries by time rather than by formatted text.
					cell.SetSortValue(log_detail.EntryDate.Ticks);
					break;
				case 1:
					cell.text = JobLogUtility.GetGlobalizedLogLevel(log_detail);
					cell.SetSortValue(cell.text);
					cell.type = "text";
					break;

				case 2:
					if(string.IsNullOrEmpty(log_detail.JobNumber))
					{
						cell.text = "";
					}
					else
					{
						cell.text = log_detail.JobNumber;
					}
					cell.SetSortValue(cell.text);
					cell.type = "text";
					break;

				case 3:
					if(string.IsNullOrEmpty(log_detail.EventIndividualNumber))
					{
						cell.text = "";
						cell.type = "text";
					}
					else
					{
						cell.text = log_detail.EventIndividualNumber;
						cell.type = "link";

						// The event-detail link carries the selected tree node as parentId. On a
						// data failure it reopens the operating log for the machine flow, or the
						// detail view of the selected left-tree node otherwise.
						string parentId = (string)this.page.Session["selectedTreeNodeId"];

						if("machine".Equals(HttpContext.Current.Request["frompage"]))
						{
							string settingViewId = "Monitor/OperatingLog.aspx";
							string settingActionViewId = "Monitor/Action/OperatingLogAction.aspx";

							cell.href =
								"javascript:openSettingPageForErrorDialog('Monitor/EventDetail.aspx'," +
								"'Monitor/Action/EventDetailAction.aspx'," +
								"{"+
								"onDataFailure:function(){ openSettingView('" +
								settingViewId + "','" + settingActionViewId +
								"', {parameters: {action:'show', id:'" + parentId + "', frompage:'" + HttpContext.Current.Request["frompage"] + "'},actionParameters: {action:'show', id:'" + parentId + "', 'frompage':'"+HttpContext.Current.Request["frompage"]+"'}});} ," +
								"parameters:{'action':'show','id':'" + log_detail.EventIndividualNumber + "',from:'operatinglog','frompage':'"+HttpContext.Current.Request["frompage"]+"'}," +
								"actionParameters:{'action':'show','id':'" + log_detail.EventIndividualNumber + "','parentId':'" + parentId + "',from:'operatinglog','frompage':'"+HttpContext.Current.Request["frompage"]+"'}" +
								"})";
						}
						else
						{
							cell.href =
								"javascript:openSettingPageForErrorDialog('Monitor/EventDetail.aspx'," +
								"'Monitor/Action/EventDetailAction.aspx'," +
								"{"+
								"onDataFailure:function(){openDetailView(mainbody.lefttree.selected.id);}," +
								"parameters:{'action':'show','id':'" + log_detail.EventIndividualNumber + "',from:'operatinglog'}," +
								"actionParameters:{'action':'show','id':'" + log_detail.EventIndividualNumber + "','parentId':'" + parentId + "',from:'operatinglog'}" +
								"})";
						}
					}
					cell.SetSortValue(cell.text);
					break;

				case 4:
					string targetIpAddress = "";
					// The target IP is shown only for UniversalConnectorEvent entries with an
					// address; in every other case the sort value stays empty.
					if(log_detail.EventType == EventHistoryNumberType.UniversalConnectorEvent)
					{
						if(log_detail.TargetIPAddress != null)
						{
							targetIpAddress = log_detail.TargetIPAddress.ToString();
							cell = SSCTableCell.CreateTextCell(targetIpAddress, targetIpAddress);
						}
						else
						{
							cell = SSCTableCell.CreateTextCell("");
						}
					}
					else
					{
						cell = SSCTableCell.CreateTextCell("");
					}
					cell.SetSortValue(targetIpAddress);
					break;

				case 5:
					string targetInformation = "";
					// Target information is shown only for UniversalConnectorEvent entries; every
					// other entry gets an empty cell and sort value.
					if(log_detail.EventType == EventHistoryNumberType.UniversalConnectorEvent)
					{
						targetInformation = log_detail.TargetInformation;
						cell = SSCTableCell.CreateTextCell(targetInformation, targetInformation);
					}
					else
					{
						cell = SSCTableCell.CreateTextCell("");
					}
					cell.SetSortValue(targetInformation);
					break;
				case 6:
					cell.text = log_detail.Message;
					cell.SetSortValue(log_detail.Message);
					cell.type = "text";
					cell.css = "breakword";
					break;
			}
			return cell;
		}
	}

	/// <summary>
	/// Initial global view. initSearchDateTime gives the client the current UTC time, the first
	/// entry of the default list is stored as newestlog, and the last as oldestlog. nomoredata is
	/// not set here, so FilterAndShowLogList ignores these boundary entries until a later search
	/// sets nomoredata to no.
	/// </summary>
	private void ShowLogList(Hashtable serializerData)
	{
		serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
		serializerData.Add("initSearchDateTime", DateTime.UtcNow);
		serializerData.Add("loglevelcombobox", CreateLogLevelComboBox(EventHistoryLevel.Information));

		ManagementLogHistoryCollection logHistories = GetDefaultLogList();

		SSCTableView ssctableview = CreateLogListTableView(logHistories);

		serializerData.Add("loglist", ssctableview);

		if(logHistories != null && logHistories.Count > 0)
		{
			Session["newestlog"] = logHistories[0];
			Session["oldestlog"] = logHistories[logHistories.Count - 1];

			Session["haslogs"] = "yes";
		}
		else
		{
			Session["haslogs"] = "no";
		}

		Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
	}

	/// <summary>
	/// period and beforedate go through Convert.ToInt32, which gives 0 for a missing value. The
	/// level is required, because Enum.Parse throws on null. Each event-category flag becomes ON
	/// for any non-empty value.
	/// </summary>
	private void FilterAndShowLogList(Hashtable serializerData)
	{
		string startdatetime = Request["startdatetime"];
		string logLevel = Request["loglevelcombobox"];
		int period = Convert.ToInt32(Request["period"]);
		int beforedate = Convert.ToInt32(Request["beforedate"]);
		string username = string.IsNullOrEmpty(Request["username"]) ? "" : Request["username"];
		string loginIPaddress = string.IsNullOrEmpty(Request["loginIPaddress"]) ? "" : Request["loginIPaddress"];
		string searchKey = string.IsNullOrEmpty(Request["searchkey"]) ? "" : Request["searchkey"];

		string userevent = string.IsNullOrEmpty(Request["userevent"]) ? "" : "ON";
		string policyevent = string.IsNullOrEmpty(Request["policyevent"]) ? "" : "ON";
		string systemevent = string.IsNullOrEmpty(Request["systemevent"]) ? "" : "ON";

		Dictionary<string, string> filter = new Dictionary<string, string>();
		filter.Add("TargetInformation", username);
		filter.Add("TargetIPAddress", loginIPaddress);
		filter.Add("SearchKey", searchKey);
		filter.Add("UserEvent", userevent);
		filter.Add("PolicyEvent", policyevent);
		filter.Add("SystemEvent", systemevent);

		EventHistoryLevel selectedLevel = (EventHistoryLevel)Enum.Parse(typeof(EventHistoryLevel), logLevel, true);

		// A start date that fails to parse ends the request with dateerror set to Format or
		// Argument, and no list is returned.
		DateTime start_date = DateTime.MinValue;
		try
		{
			start_date = SSCUtility.ConvertJSDateValueToUTCDateTime(startdatetime);
		}
		catch(System.FormatException ex)
		{
			logger.Error("The format of start date is incorrect", ex);
			serializerData.Add("dateerror", "Format");
			Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
			return;
		}
		catch(System.ArgumentException ex)
		{
			logger.Error("The start date is incorrect", ex);
			serializerData.Add("dateerror", "Argument");
			Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
			return;
		}
		DateTime viewstartdate = start_date;

		IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;

		ManagementLogHistoryCollection logHistories = null;

		Guid startid = Guid.Empty;

		DateTime enddate;

		ManagementLogHistory base_log;

		// Period 1 or -1 continues from the previous page. If that page had entries and no fetch
		// has failed since, the search starts from oldestlog when going back or newestlog when
		// going forward, using its identifier and entry date. Otherwise it starts from the typed
		// date with Guid.Empty. The day span is period times beforedate; for example, -1 and 7
		// give -7.
		if(period == 1 || period == -1)
		{
			string haslogs = Session["haslogs"] as string;
			string nomoredata = Session["nomoredata"] as string;

			if("yes".Equals(haslogs) && "no".Equals(nomoredata))
			{
				base_log = (period < 0) ?
					(Session["oldestlog"] as ManagementLogHistory) :
					(Session["newestlog"] as ManagementLogHistory);

				if(base_log != null)
				{
					startid = base_log.Identifier;
					start_date = base_log.EntryDate;
				}
			}

			try
			{
				logHistories = manager.EnumerateLogHistory(startid, start_date, period * beforedate, selectedLevel, filter);
			}
			catch(SSCException ex)
			{
				// On failure the client still gets an end date. After an empty page it is the
				// typed start plus period times beforedate days, so day 10 with 1 and 3 gives day
				// 13. Otherwise it is oldestlog's entry date.
				if("no".Equals(haslogs))
				{
					enddate = viewstartdate.AddDays(period * beforedate);
				}
				else
				{
					base_log = Session["oldestlog"] as ManagementLogHistory;
					enddate = base_log.EntryDate;
				}

				serializerData.Add("faulterror", ex.InnerException.Message);
				serializerData.Add("lastlogentrydate", DateTime.SpecifyKind(enddate, DateTimeKind.Utc));

				Session["nomoredata"] = "yes";

				Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
				return;
			}


			// lastlogentrydate is the last entry when going forward and the first when going back.
			// When nothing came back after a non-empty page while going back, it is the base date.
			// In every other case it is the start plus the day span.
			if(logHistories != null && logHistories.Count > 0)
			{
				enddate = (period > 0) ?
					logHistories[logHistories.Count - 1].EntryDate :
					logHistories[0].EntryDate;
			}
			else if("yes".Equals(haslogs) && period == -1)
			{
				enddate = start_date;
			}
			else
			{
				enddate = start_date.AddDays(period * beforedate);
			}

			serializerData.Add("lastlogentrydate", DateTime.SpecifyKind(enddate, DateTimeKind.Utc));
		}
		else
		{
			// Any other period, including 0 for a missing value, is a fresh search going back
			// beforedate days from the typed start, and it returns no lastlogentrydate.
			try
			{
				logHistories = manager.EnumerateLogHistory(startid, start_date, -beforedate, selectedLevel, filter);
			}
			catch(SSCException ex)
			{
				serializerData.Add("faulterror", ex.InnerException.Message);
				Session["nomoredata"] = "yes";
				Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
				return;
			}

		}

		SSCTableView tableView = CreateLogListTableView(logHistories);

		serializerData.Add("loglist", tableView);

		if(logHistories != null && logHistories.Count > 0)
		{
			// Going forward, the last entry becomes newestlog; going back, the first does. This
			// keeps the two boundary entries consistent for the next page in either direction.
			if(period > 0)
			{
				Session["newestlog"] = logHistories[logHistories.Count - 1];
				Session["oldestlog"] = logHistories[0];
			}
			else
			{
				Session["newestlog"] = logHistories[0];
				Session["oldestlog"] = logHistories[logHistories.Count - 1];
			}

			Session["haslogs"] = "yes";
		}
		else
		{
			Session["haslogs"] = "no";
		}

		Session["nomoredata"] = "no";

		Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
	}

	/// <summary>
	/// Lists every EventHistoryLevel sorted by underlying value, with only the default entry
	/// selected. Each entry's action is the enum name, which is exactly what the two level parsers
	/// read back from loglevelcombobox.
	/// </summary>
	private SSCMenu CreateLogLevelComboBox(EventHistoryLevel defaultLevel)
	{
		SSCMenu comboBoxEntries = new SSCMenu();
		comboBoxEntries.id = "loglevelcombobox";
		comboBoxEntries.name = "loglevelcombobox";

		Array logLevels = Enum.GetValues(typeof(EventHistoryLevel));
		Array.Sort(logLevels);

		if(logLevels != null)
		{
			for(int i = 0; i < logLevels.Length; i++)
			{
				EventHistoryLevel logLevel = (EventHistoryLevel)logLevels.GetValue(i);

				SSCMenuItem comboBoxEntry = new SSCMenuItem();
				comboBoxEntry.name = JobLogUtility.GetGlobalizedLogLevel(logLevel);
				comboBoxEntry.action = Enum.GetName(typeof(EventHistoryLevel), logLevel);
				comboBoxEntry.id = "level" + comboBoxEntry.action;

				if(defaultLevel == logLevel)
				{
					comboBoxEntry.selected = true;
				}
				else
				{
					comboBoxEntry.selected = false;
				}

				comboBoxEntries.Add(comboBoxEntry);
			}
		}

		return comboBoxEntries;
	}

	/// <summary>
	/// Seven columns, matching cases 0 to 6. The row ids are entry identifiers in 32-digit form,
	/// and rows are sorted on the date column.
	/// </summary>
	private SSCTableView CreateLogListTableView(ManagementLogHistoryCollection logs)
	{
		SSCTableView ssctv = null;

		LogListTableModel tableModel = new LogListTableModel(this, 7);
		
		ManagementLogHistory[] histories = logs.ToArray();

		tableModel.SetObjects(histories, GetRoleIdArray(histories));
		tableModel.Sort(0, false);

		ssctv = SSCUtility.CreateSSCTableView(tableModel);

		return ssctv;
	}

	private ManagementLogHistoryCollection GetDefaultLogList()
	{
		// The configured day count defaults to -3 and is applied from DateTime.MaxValue with
		// Guid.Empty. All three event categories are on at Information level, with no user or IP
		// filter keys.
		int logDays = CustomConfigManager.Instance.GetIntValue("Monitor", "ManagementLogHistory.LogList.DefaultLogDays", -3);

		Dictionary<string, string> filter = new Dictionary<string, string>();
		filter.Add("UserEvent", "ON");
		filter.Add("PolicyEvent", "ON");
		filter.Add("SystemEvent", "ON");
		filter.Add("SearchKey", "");

		IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
		ManagementLogHistoryCollection logHistories = manager.EnumerateLogHistory(Guid.Empty, DateTime.MaxValue, logDays, EventHistoryLevel.Information, filter);

		return logHistories;
	}

	/// <summary>
	/// An empty list skips the manager call entirely. The disable type string is converted to
	/// DisableEventType only when there are ids to update.
	/// </summary>
	private void DisableEventLogList()
	{
		string toBeDisabledLogList = Request["toBeDisabledLogList"];
		string disableeventtype = Request["disableeventtype"];

		string[] logIdArray = null;

		if(!string.IsNullOrEmpty(toBeDisabledLogList))
		{
			logIdArray = SSCUtility.StringSplit(toBeDisabledLogList);

			IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
			manager.UpdateDisableEventByNumber(logIdArray, (DisableEventType)SSCUtility.ConvertStringToEnum(typeof(DisableEventType), disableeventtype));
		}
	}

	/// <summary>
	/// A null array yields an empty array, and otherwise there is one id per entry, in input order.
	/// </summary>
	private string[] GetRoleIdArray(ManagementLogHistory[] logArray)
	{
		List<string> roleIdArray = new List<string>();

		if(logArray != null)
		{
			foreach(ManagementLogHistory mlh in logArray)
			{
				roleIdArray.Add(mlh.Identifier.ToString("N"));
			}
		}

		return roleIdArray.ToArray();
	}
	#endregion

}
