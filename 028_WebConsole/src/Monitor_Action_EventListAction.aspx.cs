using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

/// <summary>
/// The events (Monitor/EventList.aspx, the Monitor view's Event node "id"): show and search list the events accepted
/// up to the date ("basedate", milliseconds since 1970 as the console sends dates; now when none is given), newest
/// first, from the index on ("index", the page's first), those whose message holds the text given ("summary"), each with its
/// confirmed state; confirm marks the checked
/// events ("selected") confirmed or not ("confirmed") and lists them again.
/// </summary>
public partial class Monitor_Action_EventListAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
        switch (Request["action"])
        {
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                serializerData.Add("basedate", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
                serializerData.Add("allevent", Resources.Messages.Text_AllEvent);
                serializerData.Add("changestatus", Resources.Messages.Text_ChangeSelectedEventStatus);
                serializerData.Add("enablestatus", Resources.Messages.Text_EnableEventStatus);
                break;

            case "confirm":
                bool confirmed = "true".Equals(Request["confirmed"]);
                List<KeyValuePair<Guid, bool>> events = new List<KeyValuePair<Guid, bool>>();
                foreach (string id in SSCUtility.StringSplit(Request["selected"]))
                {
                    events.Add(new KeyValuePair<Guid, bool>(SSCUtility.StringToGuid(id), confirmed));
                }
                manager.UpdateEventConfirmed(events.ToArray());
                break;
        }

        DateTime baseDate = DateTime.Now;
        if (!string.IsNullOrEmpty(Request["basedate"]))
        {
            try
            {
                baseDate = SSCUtility.ConvertJSDateValueToUTCDateTime(Request["basedate"]).ToLocalTime();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentOutOfRangeException)
            {
                throw new SSCWebException("The date is not a number of milliseconds since 1970: " + Request["basedate"]);
            }
        }
        // The filter: the events whose message holds the text given.
        EventFilter[] filters = string.IsNullOrEmpty(Request["summary"]) ? new EventFilter[0]
            : new EventFilter[] { new EventFilter { Target = EventFilterType.Summary, Formula = ConditionFormulaType.Match, Value = Request["summary"] } };
        EventHistory[] histories = manager.EnumerateEventHistory(baseDate, SSCUtility.ParseStringToInt(Request["index"]), filters, null);
        List<string> ids = new List<string>();
        foreach (EventHistory history in histories)
        {
            ids.Add(history.Identifier.ToString("N"));
        }
        EventListTableModel model = new EventListTableModel();
        model.SetObjects(histories, ids.ToArray());
        serializerData.Add("eventlist", SSCUtility.CreateSSCTableView(model));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>An event's number, date and message, and whether it is confirmed.</summary>
    private class EventListTableModel : EventInformationTableModel
    {
        public EventListTableModel()
            : base(4)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            if (column == 3)
            {
                return SSCTableCell.CreateTextCell(((EventHistory)obj).Confirmed ? "confirmed" : "");
            }
            return base.ConvertToCell(obj, column);
        }
    }
}
