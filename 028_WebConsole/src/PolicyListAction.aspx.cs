/*
 * Answers the policy list page's AJAX requests with one JSON object. Page_Load first runs an
 * optional "delete" or "copy" on the posted policy ids, then always rebuilds the table of all
 * policies, so the reply reflects the change. Only "show" or an unrecognised action adds the
 * nodepath key, built from the id field.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;
using log4net;
using ZenvoNor.DataAccess;
using Policy = ZenvoNor.Model.Policy;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using System.Web.UI;

public partial class Control_Action_PolicyListAction : SSCPage
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Control_Action_PolicyListAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable result = new Hashtable();
        switch (Request["action"])
        {
            case "delete":
                DeletePolicy();
                break;
            case "copy":
                CopyPolicy();
                break;
            case "show":
            default:
                result.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                break;
        }
                // Built after the delete or copy, so removed and copied policies already show in
                // the returned list.
                SSCTableView view = CreatePolicyListTableView();
                result.Add("policylist",view);
        string str = null;
        str = WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(result);
        Response.Write(str);
    }

    /// <summary>
    /// 创建策略列表
    /// </summary>
    /// <returns></returns>
    private SSCTableView CreatePolicyListTableView()
    {
        SSCTableView view = null;
        view = new SSCTableView();
        IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;

        PolicyCollection list = policyManager.EnumeratePolicy();
        // A three-column table over every policy that EnumeratePolicy returns.
        view = PolicyUtility.InitPolicyListTable(list, 3);

        return view;
    }

    /// <summary>
    /// 删除POLICY
    /// </summary>
    private void DeletePolicy()
    {
        string idList = Request["policyId"];
        string[] policyIds = SSCUtility.StringSplit(idList);
        IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
        // Each id is looked up and the returned policy is passed to DeletePolicy, one at a time in
        // posted order.
        if (policyIds != null)
        {
            Policy policy = null;
            foreach (string policyId in policyIds)
            {
                Guid id = SSCUtility.StringToGuid(policyId);
                policy = policyManager.QueryPolicy(id);
                policyManager.DeletePolicy(policy);
            }
        }
    }

    /// <summary>
    /// 复制Policy
    /// </summary>
    private void CopyPolicy()
    {
        // Copying goes by name: each id is resolved to a policy and its Name is handed to
        // CopyPolicy.
        Guid[] ids = SSCUtility.StringToGuidArray(Request["policyId"]);

        IPolicyManager policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;
        if (ids != null)
        {
            foreach (Guid id in ids)
            {
                Policy policy = policyManager.QueryPolicy(id);
                policyManager.CopyPolicy(policy.Name);
            }
        }
    }
}
