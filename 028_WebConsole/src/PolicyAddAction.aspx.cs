/*
 * Serves the add-policy page. "show" writes JSON with the node path and a combo box of standard
 * policy names. "add" creates a logical-group policy from form fields and passes the selected
 * standard policy name along, or null when the "new" entry is chosen. policyManager is fetched at
 * the start of every Page_Load and used by both paths. The localized Text_New string is the marker
 * shared by the combo box and the add step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using System.Web.UI.DataVisualization.Charting;
using WebConsole.Serialize.Chart;

public partial class Control_Action_PolicyAddAction : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Control_Action_PolicyAddAction).Name);
    private IPolicyManager policyManager;

    //Profile記述のためのプロパティ
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)(Context.Profile);
        }
    }

    //ApplicationInstance記述のためのプロパティ
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // This is set before the switch because both InitPage and the "add" path read it.
        policyManager = SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;

        // "add" writes no response body, and any other action does nothing.
        switch (Request["action"])
        {
            case "show":
                InitPage();
                break;
            case "add":
                NewPolicyOrCopyDefaultPolicy();
                break;
            default:
                break;
        }
    }
    
    private void InitPage()
    {
        Hashtable o = new Hashtable();
        string title = Resources.Messages.MenuItem_AddPolicy;
        // The node path ends with the page title and a no-op javascript link.
        o.Add("nodepath", SSCUtility.GetNodepath(Request["id"], title, "javascript:return void(0);"));
        o.Add("standardpolicys",CreatePolicyNameComboBox("defaultpolicylist"));

        Response.Write(JsonSerializer.GetInstance().ToJson(o));
    }
    
    private SSCMenu CreatePolicyNameComboBox(string comboBoxId)
    {
        string[] standardPolicyArr = policyManager.GetStandardPolicyNames();
        SSCMenu menu = new SSCMenu();
        menu.id = comboBoxId;

        // The new item is always first and preselected. Its action is the localized Text_New
        // string that NewPolicyOrCopyDefaultPolicy compares against.
        SSCMenuItem newItem = new SSCMenuItem();
        newItem.name = Resources.Messages.Text_New;
        newItem.action = Resources.Messages.Text_New;
        newItem.id = comboBoxId + "new";
        newItem.selected = true; //default is new policy
        menu.Add(newItem);

        if (standardPolicyArr != null)
        {
            for (int i = 0; i < standardPolicyArr.Length; i++)
            {
                string policyName = standardPolicyArr[i];
                SSCMenuItem item = new SSCMenuItem();
                item.name = policyName;
                item.action = policyName;
                // Item ids are the combo box id plus the index, such as "defaultpolicylist0",
                // while the new item uses "defaultpolicylistnew".
                item.id = comboBoxId +i.ToString();
                menu.Add(item);
            }
        }
        else
        {
            // When the list is null, the menu holds only the new item.
            logger.Error("Return standard policy name is null");
        }


        return menu;
    }
    
    private void NewPolicyOrCopyDefaultPolicy()
    {
        // This is read under the same name used as the combo box id in InitPage. A missing value
        // makes the Equals call below throw NullReferenceException.
        string defaultPolicyName = Request["defaultpolicylist"];
        Policy policy = new Policy();
        policy.Name = Request["policyname"];
        policy.Description = Request["policyDiscription"];
        policy.Type = PolicyType.LogicalGroup;
        // This compares against the localized "new" text, ignoring case. On a match, null is
        // passed to CreatePolicy; otherwise the chosen standard policy name is passed.
        if (defaultPolicyName.Equals(Resources.Messages.Text_New,StringComparison.CurrentCultureIgnoreCase))
        {
            defaultPolicyName = null;
        }

        //add by default policy activity parameters
        Dictionary<string, string> extendedParameters = new Dictionary<string,string>();
        // These fixed values are set on every new policy, whichever standard policy name is
        // passed.
        extendedParameters.Add("ESMActivenessSuppress", "180");
        extendedParameters.Add("VMActivenessSuppress", "180");
        extendedParameters.Add("CPULoadFailureSuppress", "60");
        policy.ExtendedParameters = extendedParameters;

        // No result is read back. An exception from CreatePolicy propagates out of Page_Load.
        policyManager.CreatePolicy(policy, defaultPolicyName);
    }        
}
