using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using Manager = ZenvoNor.Model.Manager;

/// <summary>
/// The link managers (Control/ManagerList.aspx, the Control view's Link manager node): the managers
/// (subsystems) of every type in ManagerListTableModel, with collect (CollectManager) and delete
/// (DeleteManager) of the checked ones; each answers the list as it is after it.
/// </summary>
public partial class Control_Action_ManagerListAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ILinkManagerManager linkManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "collect":
                serializerData.Add("jobid", linkManager.CollectManager(SSCUtility.StringToGuidArray(Request["selected"])));
                break;
            case "delete":
                foreach (Guid managerId in SSCUtility.StringToGuidArray(Request["selected"]))
                {
                    linkManager.DeleteManager(managerId);
                }
                break;
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                break;
        }
        serializerData.Add("managerlist", InitManagerList(linkManager));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>The managers of each type; a virtualization manager's name opens it in the Virtual view, as the monitored managers' list does.</summary>
    private static SSCTableView InitManagerList(ILinkManagerManager linkManager)
    {
        List<Manager> managers = linkManager.EnumerateManager().OrderBy(m => m.Type).ToList();
        ManagerListTableModel tableModel = new ManagerListTableModel(4, true);
        tableModel.SetObjects(managers.ToArray(), managers.Select(m => SSCUtility.GuidToString(m.Identifier)).ToArray());
        return SSCUtility.CreateSSCTableView(tableModel);
    }
}
