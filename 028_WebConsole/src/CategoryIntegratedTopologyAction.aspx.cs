/*
 * For the show action only, returns as JSON the integrated topology of the node in Request["id"],
 * requesting it as a tenant node when the group's subtype is Organization and as a category node
 * otherwise; other actions write nothing.
 */
using System;
using System.Collections;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Web;
using WebConsole.Web.Util;
using WebConsole.Web.Util.EventLog;

public partial class Operating_Action_CategoryTabAction_CategoryIntegratedTopologyAction : SSCPage
{
    /// <summary>
    /// site profile 
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// global variable
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Page_Load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        switch (Request["action"])
        {
            case "show":
            Hashtable serializerData = new Hashtable();
            Guid id = SSCUtility.StringToGuid(Request["id"]);
            // An id with no matching group also takes the category branch, because IsTenant
            // returns false for a null group.
            if (IsTenant(id))
            {
                serializerData.Add("sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology(id, IntegratedTopologyNodeType.Tenant));
            }
            else
            {
                serializerData.Add("sscIntegratedTopology", IntegratedTopologyUtility.GetSSCIntegratedTopology(id, IntegratedTopologyNodeType.Category));
            }
            // The response is written inside the case, so no JSON is sent for any other action.
            this.Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(serializerData));
                break;
        }
    }

    /// <summary>
    /// judge if the group is tenant
    /// </summary>
    /// <param name="groupId">group id</param>
    /// <returns>tenant or not</returns>
    private bool IsTenant(Guid groupId)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroup serverGroup = groupManager.QueryGroupById(groupId);
        // The null check comes first, so an unknown id answers false instead of reading SubType
        // from a missing group.
        if (serverGroup != null && serverGroup.SubType.Equals(ZenvoNor.ServerGroupSubType.Organization))
        {
            return true;
        }
        return false;
    }

}
