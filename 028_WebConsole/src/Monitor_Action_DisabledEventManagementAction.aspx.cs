using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.UniversalConnector;

/// <summary>
/// The disabled events (Monitor/DisabledEventManagement.aspx, the Monitor view's node "id"), those the operating log's
/// Disable turned off: show lists each (provider, source, event id) with how it is disabled (DisableEventType) and
/// offers the kinds; update gives the checked events ("selected") the kind chosen ("disableeventtype"), delete enables
/// them again; both answer the list as it is then.
/// </summary>
public partial class Monitor_Action_DisabledEventManagementAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
        switch (Request["action"])
        {
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                serializerData.Add("hint", Resources.Messages.Text_DisabledEventHint);
                serializerData.Add("disableselected", Resources.Messages.Text_DisableSelectedEvent);
                serializerData.Add("deletedisabled", Resources.Messages.Text_DeleteDisabledEvent);
                SSCMenu kinds = new SSCMenu();
                kinds.id = kinds.name = "disableeventtype";
                foreach (DisableEventType kind in Enum.GetValues(typeof(DisableEventType)))
                {
                    SSCMenuItem item = new SSCMenuItem();
                    item.id = item.action = item.name = kind.ToString();
                    kinds.Add(item);
                }
                serializerData.Add("disableeventtype", kinds);
                break;

            case "update":
                manager.UpdateDisableEvent(SelectedEvents(), (DisableEventType)SSCUtility.ConvertStringToEnum(typeof(DisableEventType), Request["disableeventtype"]));
                break;

            case "delete":
                manager.DeleteDisableEvent(SelectedEvents());
                break;
        }

        List<object[]> rows = new List<object[]>();
        List<string> ids = new List<string>();
        foreach (KeyValuePair<EventInfo, DisableEventType> disabled in manager.EnumerateDisableEvents())
        {
            rows.Add(new object[] { disabled.Key.ProviderId, disabled.Key.EventSource, disabled.Key.EventId, disabled.Value.ToString() });
            ids.Add(string.Join("|", Array.ConvertAll(new string[] { disabled.Key.ProviderId, disabled.Key.EventSource, disabled.Key.EventId }, part => Uri.EscapeDataString(part ?? ""))));
        }
        DisabledEventTableModel model = new DisabledEventTableModel();
        model.SetObjects(rows.ToArray(), ids.ToArray());
        serializerData.Add("disabledeventlist", SSCUtility.CreateSSCTableView(model));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>The checked events, each named by its row's id: provider, source and event id, URL-encoded, "|" between.</summary>
    private List<EventInfo> SelectedEvents()
    {
        List<EventInfo> events = new List<EventInfo>();
        foreach (string id in SSCUtility.StringSplit(Request["selected"]))
        {
            string[] parts = Array.ConvertAll(id.Split('|'), Uri.UnescapeDataString);
            events.Add(new EventInfo { ProviderId = parts[0], EventSource = parts[1], EventId = parts[2] });
        }
        return events;
    }

    /// <summary>A disabled event: its provider, source, event id and kind, as texts.</summary>
    private class DisabledEventTableModel : SSCTableModel
    {
        public DisabledEventTableModel()
            : base(4)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            return SSCTableCell.CreateTextCell((string)((object[])obj)[column] ?? "");
        }
    }
}
