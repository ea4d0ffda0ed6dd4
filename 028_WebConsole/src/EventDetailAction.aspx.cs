using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

/// <summary>
/// A job's or event's detail (Monitor/EventDetail.aspx), opened from the operating log by its number ("id",
/// the log's EventIndividualNumber) under the tree node the log was opened from ("parentId"): its number,
/// job, summary, status, times and target, its message, its actions and its log. A number the event
/// history does not hold answers the management server's fault.
/// </summary>
public partial class Monitor_Action_EventDetailAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "show":
                IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
                EventHistory history = manager.GetEventHistoryByEventNumber(Request["id"]);
                if (history == null)
                {
                    throw new SSCWebException("Event was not found: " + Request["id"]);
                }
                // Under a machine's node its operating log comes between (as OperatingLogAction's path); the list's own node is the log.
                serializerData.Add("nodepath", "machine".Equals(Request["frompage"])
                    ? SSCUtility.GetNodepath(Request["parentId"], Resources.Messages.TreeNode_Monitor_OperatingLog, "javascript:void(0);", history.EventNumber)
                    : SSCUtility.GetNodepath(Request["parentId"], history.EventNumber));
                serializerData.Add("eventinfo", CreateTableView(new SSCTableCell[] {
                    SSCTableCell.CreateTextCell(history.EventNumber), SSCTableCell.CreateTextCell(history.JobNumber),
                    SSCTableCell.CreateTextCell(history.Situation), SSCTableCell.CreateDateTimeCell(history.AcceptDate),
                    SSCTableCell.CreateDateTimeCell(history.JobUpdateDate), SSCTableCell.CreateTextCell(history.TargetInformation) }));
                serializerData.Add("message", history.Message);

                List<SSCTableCell[]> actions = new List<SSCTableCell[]>();
                foreach (EventAction action in manager.EnumerateEventActionByEventHistoryId(history.Identifier))
                {
                    actions.Add(new SSCTableCell[] {
                        SSCTableCell.CreateTextCell(JobLogUtility.GetSummaryText(action)), SSCTableCell.CreateTextCell(JobLogUtility.GetGlobalizedActionStatus(action)),
                        SSCTableCell.CreateDateTimeCell(action.StartDate), SSCTableCell.CreateDateTimeCell(action.EndDate) });
                }
                serializerData.Add("actionlist", CreateTableView(actions.ToArray()));

                ManagementLogHistory[] logs = manager.EnumerateLogHistoryByEventNumber(EventHistoryLevel.Information, history.EventNumber);
                Array.Sort(logs, SSCComparison.CompareLogDetailByAcceptDate);
                List<SSCTableCell[]> entries = new List<SSCTableCell[]>();
                foreach (ManagementLogHistory log in logs)
                {
                    entries.Add(new SSCTableCell[] {
                        SSCTableCell.CreateDateTimeCell(log.EntryDate), SSCTableCell.CreateTextCell(JobLogUtility.GetGlobalizedLogLevel(log)), SSCTableCell.CreateTextCell(log.Message) });
                }
                serializerData.Add("loglist", CreateTableView(entries.ToArray()));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>A table of the rows' cells, in their order.</summary>
    private static SSCTableView CreateTableView(params SSCTableCell[][] rows)
    {
        CellsTableModel model = new CellsTableModel(rows.Length == 0 ? 0 : rows[0].Length);
        model.SetObjects(rows);
        return SSCUtility.CreateSSCTableView(model);
    }

    private class CellsTableModel : SSCTableModel
    {
        public CellsTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            return ((SSCTableCell[])obj)[column];
        }
    }
}
