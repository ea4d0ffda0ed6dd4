/*
 * Handles the virtual manager summary screen. "show" lists the top-level virtual managers from
 * IVMManager.EnumerateVirtualTop in a table, saves it under "virtualManagerlisttable" and writes
 * it as JSON with a node path. "regularlyupdate" reads back the rows of that saved table and
 * returns auto-update data for it. The manage actions create an empty manager of the requested
 * type, "collect" asks IVMManager to collect the virtual managers, and "delete" removes the
 * selected managers. These last actions write no JSON.
 */
using System.Collections;
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using ZenvoNor;
using WebConsole.Perspective.Common;
using ZenvoNor.DataAccess;
using log4net;
using Manager = ZenvoNor.Model.Manager;

public partial class Virtual_Action_VirtualSummaryAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(Virtual_Action_VirtualSummaryAction).Name);
    private const string RunningVm = "RunningVM";
    private const string UnusedVm = "UnusedVM";

    protected void Page_Load(object sender, System.EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        String action = Request["action"];
        switch (action)
        {
            case "regularlyupdate":
                serializerData = RegularlyUpdate();
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                break;
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                SSCTableView virtualManagerList = InitVirtualManagerList();
                // RegularlyUpdate reads back the view saved under this id on later polls, so the
                // two ids must match.
                SSCUtility.SaveDetailTableView(virtualManagerList, "virtualManagerlisttable", true);
                serializerData.Add("virtualManagerList", virtualManagerList);
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                break;
            case "manageESXi":
            case "manageHyperV":
            case "manageKvm":
                // All three manage actions share one handler, and the manager type comes from the
                // type request value, not from the action name.
                AddDummyVirtualManager();
                break;
            case "collect":
                CollectAll();
                break;
            case "delete":
                DeleteSelectManager();
                break;
            default:
                break;
        }


    }

    private void DeleteSelectManager()
    {
        System.Guid[] MID = SSCUtility.StringToGuidArray(Request["selected"]);
        ILinkManagerManager virtualManager = (ILinkManagerManager)SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name);
        // Managers are deleted with one call each, in the order given in selected.
        for (int i = 0; i < MID.Length; i++)
        {
            virtualManager.DeleteManager(MID[i]);
        }
    }

    private void AddDummyVirtualManager()
    {
        Manager manager = new Manager();
        // A type other than ESXi, HyperV or Kvm leaves Type at the value a new Manager starts
        // with.
        switch (Request["type"])
        {
            case "ESXi":
                manager.Type = ManagerType.StandaloneEsxManager;
                break;
            case "HyperV":
                manager.Type = ManagerType.HyperVManager;
                break;
            case "Kvm":
                manager.Type = ManagerType.KvmManager;
                break;
        }
        ILinkManagerManager virtualManager = (ILinkManagerManager)SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name);
        virtualManager.CreateManager(manager, Guid.Empty);
    }

    private SSCTableView InitVirtualManagerList()
    {
        IVMManager service = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
        ManagerCollection virtualManagers = service.EnumerateVirtualTop();
        // The objects and the row ids both follow the collection's enumeration order, so each row
        // lines up with its manager's id.
        ManagerListTableModel tableModel = new ManagerListTableModel(4, false);
        tableModel.SetObjects(virtualManagers.ToArray(), GetManagerIdArray(virtualManagers));
        SSCTableView tableView = SSCUtility.CreateSSCTableView((SSCTableModel)tableModel);
        return tableView;
    }
    

    private string[] GetManagerIdArray(ManagerCollection virtualManagers)
    {
        string[] result = null;
        // Returns null rather than an empty array when there are no managers. Otherwise the ids
        // line up by position with virtualManagers.ToArray().
        if (virtualManagers != null && virtualManagers.Count > 0)
        {
            result = new string[virtualManagers.Count];
            int i = 0;
            foreach (Manager manager in virtualManagers)
            {
                result[i] = manager.Identifier.ToString();
                i++;
            }
        }
        return result;
    }

    private void CollectAll()
    {
        IVMManager service = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
        service.CollectVirtualManager();
    }

    Hashtable RegularlyUpdate()
    {
        String TableID = "virtualManagerlisttable";
        SSCTableRow[] rowsCurrent = SSCUtility.GetCurrentPageRows(TableID);
        SSCTableView VirtualManagerListTable = null;
        // The list is rebuilt only when the saved current page has rows. Otherwise null is passed
        // to GetAutoUpdateInfo together with the empty or missing current rows.
        if (rowsCurrent != null && rowsCurrent.Length > 0)
        {
            VirtualManagerListTable = InitVirtualManagerList();
        }
        return SSCUtility.GetAutoUpdateInfo(TableID, VirtualManagerListTable, rowsCurrent);
    }
}
