/*
 * Serves the AJAX requests behind the policy action detail view, answering each with one JSON
 * object. Page_Load resolves the policy manager and dispatches on the "action" field. "show"
 * builds the breadcrumb path, the table of editable parameters and the condition and order values.
 * "edit" writes the posted condition and parameter texts back to the stored action. Both paths
 * find the action through GetCurrentAction, using the policyid, eventid and policyactionid fields,
 * and gather their output in serializerData, which Page_Load writes out at the end; the textarea
 * names built by PolicyParameterTableModel are the form fields EditParas reads back.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using log4net;
using ZenvoNor.Model;
using ZenvoNor;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using WebConsole.Perspective.Resource;
using WebConsole.Business;
using WebConsole.Perspective.Resource;
using ZenvoNor.DataAccess;
using Policy = ZenvoNor.Model.Policy;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Control_Action_PolicyActionDetailAction : SSCPage
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Control_Action_PolicyActionDetailAction).Name);
    /// <summary>
    /// Keys of the JSON reply; filled by InitPage and written once at the end of Page_Load.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    private IPolicyManager policyManager;
    /// <summary>
    /// Breadcrumb entries, each a two-item list of display name and javascript link, appended by
    /// PushNodepathItem in display order.
    /// </summary>
    private List<List<string>> nodepathList = new List<List<string>>();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resolved before dispatch because both handlers, GetCurrentAction and InitNodePath all
        // call it.
        policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;

        switch (Request["action"])
        {
            case "show":
                InitPage();
                break;
            case "edit":
                EditParas();
                break;
            // A missing or unknown action returns before the write, so the response body is empty
            // rather than a JSON object.
            default:
                return;
        }
        // For "edit" nothing is added to serializerData, so the reply is an empty JSON object.
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
    }
    /// <summary>
    /// 保存编辑信息
    /// </summary>
    private void EditParas()
    {
        string condition = Request["condition"];
        string rowIdString = Request["rowIds"];
        string[] rowIds = null;
        if (!string.IsNullOrEmpty(rowIdString))
        {
            // Each entry is a parameter identifier in 32-digit "N" form, as produced by
            // getparametersRowId for the table rows.
            rowIds = SSCUtility.StringSplit(rowIdString);
        }
        PolicyActionOrder actionOrder = GetCurrentAction();
        if (!string.IsNullOrEmpty(condition))
        {
            // The first action (ActionIndex 0) is always stored with an empty condition, matching
            // GetCondition, which reports SERIAL_WHENEVER_PREVIOUS_ENDS for index 0 whatever is
            // stored.
            if (actionOrder.PolicyAction.ActionIndex == 0)
            {
                actionOrder.PolicyAction.Condition = "";
            }
            else
            {
                actionOrder.PolicyAction.Condition = condition;
            }
        }
        else
        {
            actionOrder.PolicyAction.Condition = "";
        }
        if (rowIds != null)
        {
            // Each posted row id is compared with every parameter; on a match the form field
            // "<id>_name", which is the textarea name made in ConvertToCell, becomes the new
            // value. Ids matching no parameter are ignored, and a missing field sets Parameter to
            // null.
            for (int i = 0; i < rowIds.Length; i++)
            {
                for (int j = 0; j < actionOrder.Parameters.Count; j++)
                {
                    if (actionOrder.Parameters[j].Identifier.ToString("N").Equals(rowIds[i]))
                    {
                        string request = rowIds[i] + "_name";
                        string str = Request[request];
                        actionOrder.Parameters[j].Parameter = str;
                    }
                }
            }
        }
        // The whole order is saved once, after both the condition and the parameter texts are set.
        policyManager.UpdatePolicyAction(actionOrder);
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitPage()
    {
        // The breadcrumb is built before the lookup, so the reply carries nodepath even when the
        // action is not found.
        InitNodePath();
        PolicyActionOrder currentPolicyActionOrder = GetCurrentAction();
        if (currentPolicyActionOrder == null)
        {
            return;
        }

        SSCTableView actionParaListTableView = new SSCTableView();
        // InitActionParaListTable removes non-editable parameters from this order's own Parameters
        // collection, then builds a two-column table from what is left.
        actionParaListTableView = InitActionParaListTable(currentPolicyActionOrder.Parameters, 2, currentPolicyActionOrder.PolicyAction.Action);

        serializerData.Add("paralist", actionParaListTableView);
        serializerData.Add("action", currentPolicyActionOrder.PolicyAction.Action);
        serializerData.Add("actionName", currentPolicyActionOrder.PolicyAction.Description);
        serializerData.Add("actionIndex", currentPolicyActionOrder.PolicyAction.ActionIndex);

        // Worked example: a blank label with ActionIndex 3 gives order 3; label "2" gives 2 + 1 =
        // 3. A non-numeric label makes int.Parse throw.
        if (currentPolicyActionOrder.PolicyAction.ConditionLabel == null || string.IsNullOrEmpty(currentPolicyActionOrder.PolicyAction.ConditionLabel.Trim()))
            serializerData.Add("order", currentPolicyActionOrder.PolicyAction.ActionIndex);
        else
            serializerData.Add("order", int.Parse(currentPolicyActionOrder.PolicyAction.ConditionLabel) + 1);

        String condition = GetCondition(currentPolicyActionOrder.PolicyAction);
        serializerData.Add("condition", condition);
        // The three pre-registration conditions get no otherCondition key; any other value gets a
        // readable label, or the raw string if none matches.
        if (!"PRE_REGISTRATION_ENDS".Equals(condition)
            && !"SERIAL_PRE_REGISTRATION_ENDS_NORMALLY".Equals(condition)
            && !"SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY".Equals(condition))
        {
            string otherCondition = GetDescriptionByCondition(condition);
            serializerData.Add("otherCondition", otherCondition);
        }
    }

    /// <summary>
    /// An empty stored condition becomes SERIAL_PRE_REGISTRATION_ENDS_NORMALLY; then ActionIndex 0
    /// overrides any value with SERIAL_WHENEVER_PREVIOUS_ENDS.
    /// </summary>
    private String GetCondition(PolicyAction policyAction)
    {
        String condition = policyAction.Condition;
        if (String.IsNullOrEmpty(condition))
        {
            condition = PolicyActionCondition.SERIAL_PRE_REGISTRATION_ENDS_NORMALLY.ToString();
        }
        if (policyAction.ActionIndex == 0)
        {
            condition = PolicyActionCondition.SERIAL_WHENEVER_PREVIOUS_ENDS.ToString();
        }

        return condition;
    }

    /// <summary>
    /// Enum.IsDefined with a string is case-sensitive, so only exact member names reach the
    /// case-insensitive Parse. The four listed members map to a "label: text" resource pair; other
    /// members and unknown strings come back unchanged.
    /// </summary>
    private string GetDescriptionByCondition(string condition)
    {
        if (Enum.IsDefined(typeof(PolicyActionCondition), condition))
        {
            switch ((PolicyActionCondition)Enum.Parse(typeof(PolicyActionCondition), condition, true))
            {
                case PolicyActionCondition.SERIAL_PREVIOUS_ENDS_NORMALLY:
                    return Resources.Messages.Text_Condition_Success + ": " + Resources.Messages.Text_SERIAL_PREVIOUS_ENDS_NORMALLY;
                case PolicyActionCondition.SERIAL_PREVIOUS_ENDS_ABNORMALLY:
                    return Resources.Messages.Text_Condition_Failed + ": " + Resources.Messages.Text_SERIAL_PREVIOUS_ENDS_ABNORMALLY;
                case PolicyActionCondition.PARALLEL:
                    return Resources.Messages.Text_Condition_Parallel + ": " + Resources.Messages.Text_PARALLEL;
                case PolicyActionCondition.SERIAL_WHENEVER_PREVIOUS_ENDS:
                    return Resources.Messages.Text_Condition_Absolute + ": " + Resources.Messages.Text_SERIAL_WHENEVER_PREVIOUS_ENDS;
            }
        }

        return condition;
    }

    /// <summary>
    /// Walks the policy's event-to-orders map: the first key whose Identifier equals eventid, then
    /// the first order in it whose action Identifier equals policyactionid. The outer break stops
    /// after the matching event even when the action is not in it; null is returned when nothing
    /// matches.
    /// </summary>
    private PolicyActionOrder GetCurrentAction()
    {
        Guid policyId = SSCUtility.StringToGuid(Request["policyid"]);
        Guid policyActionId = SSCUtility.StringToGuid(Request["policyactionid"]);
        Guid eventId = SSCUtility.StringToGuid(Request["eventid"]);

        PolicyActionOrder currentPolicyActionOrder = null;
        Dictionary<PolicySetting, PolicyActionOrder[]> policyEvents = policyManager.GetPolicyActionOrder(policyId);

        foreach (KeyValuePair<PolicySetting, PolicyActionOrder[]> pair in policyEvents)
        {
            Guid policyEventId = pair.Key.Identifier;
            if (policyEventId.Equals(eventId))
            {
                foreach (PolicyActionOrder actionOrder in pair.Value)
                {
                    if (actionOrder.PolicyAction.Identifier.Equals(policyActionId))
                    {
                        currentPolicyActionOrder = actionOrder;
                        break;
                    }
                }

                break;
            }
        }

        return currentPolicyActionOrder;
    }
    private void InitNodePath()
    {
        Guid policyId = SSCUtility.StringToGuid(Request["policyid"]);
        Guid policyActionId = SSCUtility.StringToGuid(Request["policyactionid"]);
        Guid eventId = SSCUtility.StringToGuid(Request["eventid"]);

        Policy policy = policyManager.QueryPolicy(policyId);

        // Only an existing policy yields a breadcrumb; otherwise the reply has no nodepath key.
        if (policy != null)
        {
            string policyHandlerSettingStr = (string)GetGlobalResourceObject("Messages", "Text_PolicyHandlerSettingEdit");
            string frompage = Request["frompage"];
            string groupid = Request["groupid"];
            string modelid = Request["modelid"];
            string radio = Request["radio"];
            // The selected tree node is the group id, except when frompage is empty, where the
            // policy tree node id is used.
            string defaultNodeId = groupid;
            Guid policyNodeId = ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.PolicyNode);
            string policyNodeIdStr = policyNodeId.ToString("N");
            string groupidJs = JsString(groupid);
            string modelidJs = JsString(modelid);
            string radioJs = JsString(radio);
            // Each para is a JS object-literal fragment whose last value quote is left open; later
            // appends keep that shape and PushNodepathItem closes it with "'}". Example:
            // "'action':'edit','id':'abc" becomes "{'action':'edit','id':'abc'}". Request values
            // pass through JsString; frompage is appended only after it equals a fixed literal.
            string policySettingPara = "'action':'showdetail','id':'" + policyId.ToString("N") + "','policynodeid':'" + policyNodeIdStr;
            string modelSettingPara = "'action':'edit','id':'" + modelidJs + "','groupid':'" + groupidJs;
            string policyHandlePara = "'action':'edit',id:'" + eventId.ToString("N") + "','policyid':'" + policyId.ToString("N") + "','radio':'" + radioJs;

            if (frompage == null || "".Equals(frompage))
            {
                defaultNodeId = policyNodeIdStr;
            }

            if ("groupproperty".Equals(frompage))
            {
                policySettingPara += "','frompage':'" + frompage + "','groupid':'" + groupidJs + "";
                policyHandlePara += "','frompage':'" + frompage + "','groupid':'" + groupidJs + "";
            }

            if ("modelproperty".Equals(frompage))
            {
                IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                Guid modelGuid = SSCUtility.StringToGuid(modelid);
                Guid empty = Guid.Empty;
                // The model node and model parameters are added only when modelid parses to a
                // non-empty Guid; otherwise the path starts at the policy.
                if (!empty.Equals(modelGuid))
                {
                    ServerGroup group = groupManager.QueryGroupById(modelGuid);
                    policySettingPara += "','frompage':'" + frompage + "','groupid':'" + groupidJs + "','modelid':'" + modelidJs + "";
                    policyHandlePara += "','frompage':'" + frompage + "','groupid':'" + groupidJs + "','modelid':'" + modelidJs + "";
                    PushNodepathItem(group.Name, "GeneralModelSetting", modelSettingPara);
                }
            }

            // Push order is the display order: model (optional), policy, policy handler, then this
            // detail page.
            PushNodepathItem(policy.Name, "PolicySetting", policySettingPara);
            PushNodepathItem(policyHandlerSettingStr, "PolicyHandle", policyHandlePara);
            PushNodepathItem((string)GetGlobalResourceObject("Messages", "Text_PolicyActionDetail"), "PolicyActionDetail", "");
            serializerData.Add("nodepath", SSCUtility.GetNodepath(defaultNodeId, nodepathList));
        }
    }

    private static string JsString(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    private void PushNodepathItem(string nodeName, string page, string para)
    {
        string linkurl = "javascript:return void(0);";
        // The page key picks which settings view the link opens, with para used as both parameters
        // and actionParameters. PolicyActionDetail keeps the no-op link as the current page; an
        // unknown key returns without adding a node.
        switch (page)
        {
            case "PolicyActionDetail":
                break;
            case "PolicySetting":
                linkurl = "javascript:openSettingView('Control/PolicySetting.aspx','Control/Action/PolicySettingAction.aspx',{parameters:{"
                                    + para + "'},actionParameters:{"
                                    + para + "'}});";
                break;
            case "PolicyHandle":
                linkurl = "javascript:openSettingView('Control/PolicyHandle.aspx','Control/Action/PolicyHandleAction.aspx',{parameters:{"
                                    + para + "'},actionParameters:{"
                                    + para + "'}});";
                break;
            case "GeneralModelSetting":
                linkurl = "javascript:openSettingView('Operating/GeneralModelSetting.aspx','Operating/Action/GeneralModelSettingAction.aspx',{parameters:{"
                                    + para + "'},actionParameters: {"
                                    + para + "'}});";
                break;
            default:
                return;
        }
        List<string> node = new List<string>();
        node.Add(nodeName);
        node.Add(linkurl);
        nodepathList.Add(node);
    }

    /// <summary>
    /// 创建详细信息表
    /// </summary>
    /// <param name="parameters">参数列表</param>
    /// <param name="columnCount">表格列数</param>
    /// <returns>表格对象</returns>
    private static SSCTableView InitActionParaListTable(PolicyParametersCollection parameters, int columnCount, string actionName)
    {
        // Removal is in place; i-- makes the loop recheck the same index after the list shifts.
        // Example: [editable, fixed, editable] removes index 1, i drops to 0, then index 1 finds
        // the second editable.
        for (int i = 0; i < parameters.Count; i++)
        {
            PolicyParameters pp = parameters[i];
            if (!pp.Type.Equals(PolicyParametersType.EditableString))
            {
                parameters.Remove(pp);
                i--;
            }
        }

        SSCTableView parameterView = new SSCTableView();
        PolicyParameterTableModel tableModel = new PolicyParameterTableModel(columnCount, actionName);
        // Row ids are passed in the same order as the objects, so each row carries the identifier
        // EditParas later receives in rowIds.
        tableModel.SetObjects(parameters.ToArray(), getparametersRowId(parameters));

        parameterView = SSCUtility.CreateSSCTableView(tableModel);

        return parameterView;
    }
    /// <summary>
    /// 获取参数列表的唯一表格id
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    private static string[] getparametersRowId(List<PolicyParameters> parameters)
    {
        // One "N"-format id per parameter, in list order.
        string[] ids = new string[parameters.Count];
        for (int i = 0; i < parameters.Count; i++)
        {
            ids[i] = parameters[i].Identifier.ToString("N");
        }
        return ids;
    }
    /// <summary>
    /// Renders one parameter per row: column 0 is the description text, column 1 a container
    /// holding a single textarea with the current value.
    /// </summary>
    private class PolicyParameterTableModel : SSCTableModel
    {
        private string actionName;
        public PolicyParameterTableModel(int columnCount, string actionName)
            : base(columnCount)
        {
            this.actionName = actionName;
        }
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell tempCell = new SSCTableCell() { };
            PolicyParameters para = obj as PolicyParameters;
            // Any other column index yields an empty cell.
            switch (column)
            {
                case 0:
                    tempCell.text = para.Description;
                    tempCell.type = "text";
                    tempCell.css = null;
                    break;
                case 1:
                    tempCell.type = "container";
                    SSCTableCell tempcell = new SSCTableCell();
                    tempcell.type = "textarea";
                    tempcell.text = para.Parameter;
                    // The Content parameter of the PvmReportMail action gets a four-row textarea;
                    // every other parameter gets one row.
                    if ("PvmReportMail".Equals(actionName) && "Content".Equals(para.Description))
                    {
                        tempcell.rowsSpan = "4";
                    }
                    else
                    {
                        tempcell.rowsSpan = "1";
                    }

                    // "<id>_name" is the form field EditParas reads back; "<id>_Id" is the element
                    // id.
                    tempcell.name = para.Identifier.ToString("N") + "_name";
                    tempcell.id = para.Identifier.ToString("N") + "_Id";
                    tempCell.cells = new SSCTableCell[] { tempcell };

                    break;
            }
            return tempCell;
        }
    }
}
