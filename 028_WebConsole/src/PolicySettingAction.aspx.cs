using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Policy = ZenvoNor.Model.Policy;

/// <summary>
/// A policy's settings (Control/PolicySetting.aspx), opened with the policy's id ("id") from the policy
/// list and the paths of its event handling and action detail pages (action "showdetail", with the
/// policy node's id, or the group and model it was opened from): its name and description, changed by
/// "edit", and the events it handles, each opening its handling; the selected ones ("eventIds") turned
/// valid or invalid by "changestatus" or deleted with their actions by "delete".
/// </summary>
public partial class Control_Action_PolicySettingAction : SSCPage
{
    private Hashtable serializerData = new Hashtable();

    protected void Page_Load(object sender, EventArgs e)
    {
        IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
        Guid policyId = SSCUtility.StringToGuid(Request["id"]);
        switch (Request["action"])
        {
            case "edit":
                Policy edited = policyManager.QueryPolicy(policyId);
                edited.Name = Request["policyname"];
                edited.Description = Request["description"] == null ? "" : Request["description"];
                policyManager.UpdatePolicy(edited);
                break;
            case "changestatus":
                policyManager.UpdatePolicySettingStatus(SSCUtility.StringToGuidArray(Request["eventIds"]));
                break;
            case "delete":
                policyManager.DeletePolicyOrder(SSCUtility.StringToGuidArray(Request["eventIds"]));
                break;
        }
        // Every action answers the policy as it is after it.
        Policy policy = policyManager.QueryPolicy(policyId);
        string nodeId = string.IsNullOrEmpty(Request["frompage"]) ? Request["policynodeid"] : Request["groupid"];
        serializerData.Add("nodepath", SSCUtility.GetNodepath(nodeId, policy.Name));
        serializerData.Add("policyname", policy.Name);
        serializerData.Add("description", policy.Description);
        serializerData.Add("eventlist", InitEventListTable(policyManager.GetPolicyActionOrder(policyId)));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>One row an event the policy handles (its id the row's): its handler, its event, its status and how many actions it orders.</summary>
    private SSCTableView InitEventListTable(Dictionary<PolicySetting, PolicyActionOrder[]> events)
    {
        List<object> rows = new List<object>();
        List<string> rowIds = new List<string>();
        foreach (KeyValuePair<PolicySetting, PolicyActionOrder[]> pair in events)
        {
            rows.Add(pair);
            rowIds.Add(pair.Key.Identifier.ToString("N"));
        }
        EventListTableModel model = new EventListTableModel(4, Request);
        model.SetObjects(rows.ToArray(), rowIds.ToArray());
        return SSCUtility.CreateSSCTableView(model);
    }

    private class EventListTableModel : SSCTableModel
    {
        private readonly HttpRequest request;

        public EventListTableModel(int columnCount, HttpRequest request) : base(columnCount)
        {
            this.request = request;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            KeyValuePair<PolicySetting, PolicyActionOrder[]> pair = (KeyValuePair<PolicySetting, PolicyActionOrder[]>)obj;
            PolicySetting setting = pair.Key;
            switch (column)
            {
                case 0:
                    // The handling page keeps the page this one was opened from, as its path leads back here.
                    string parameters = "'action':'edit','id':'" + setting.Identifier.ToString("N") + "','policyid':'" + SSCUtility.StringToGuid(request["id"]).ToString("N")
                        + "','frompage':'" + JsString(request["frompage"]) + "','groupid':'" + JsString(request["groupid"]) + "','modelid':'" + JsString(request["modelid"]) + "'";
                    return SSCTableCell.CreateLinkCell(setting.ActionOrderDescription,
                        "javascript:openSettingView('Control/PolicyHandle.aspx','Control/Action/PolicyHandleAction.aspx',{parameters:{"
                        + parameters + "},actionParameters:{" + parameters + "}});");
                case 1:
                    return SSCTableCell.CreateTextCell(string.IsNullOrEmpty(setting.Description) ? setting.EventId : setting.Description);
                case 2:
                    return SSCTableCell.CreateTextCell(setting.InvalidFlag ? Resources.Messages.Text_Disable : Resources.Messages.Text_Enable);
                default:
                    return SSCTableCell.CreateNumberCell(pair.Value == null ? "0" : pair.Value.Length.ToString());
            }
        }

        private static string JsString(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
        }
    }
}
