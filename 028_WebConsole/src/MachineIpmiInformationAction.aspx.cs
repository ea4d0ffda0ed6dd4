/*
 * Returns JSON for a machine's IPMI information view. For the action "show" it adds a node path.
 * In every case it echoes the raw "id" request value, so any other action returns only that entry.
 */
using WebConsole.Serialize;
using WebConsole.Web.Util;
using System.Collections;

public partial class Resource_Machine_Action_MachineIpmiInformationAction : SSCPage
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        Hashtable returnData = new Hashtable();

        // The id is parsed before the action is checked, so it is converted even when no "show"
        // work follows.
        System.Guid machineID = SSCUtility.StringToGuid(Request["id"]);
        string action = Request["action"];
        switch (action)
        {
            case "show":
                DoShowAction(machineID, returnData);
                break;
            default:
                break;
        }
        returnData.Add("id", Request["id"]);
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(returnData));
    }

    private void DoShowAction(System.Guid machineID, Hashtable returnData)
    {
        // Get node path.
        SSCMenu nodepath = GetNodePath(machineID);
        returnData.Add("nodepath", nodepath);
    }

    /// <summary>
    /// Get node path.
    /// </summary>
    /// <param name="machineID"> target machine ID</param>
    /// <returns> SSCMenu</returns>
    private SSCMenu GetNodePath(System.Guid machineID)
    {
        // The path is rooted at the tree node kept in session under "selectedTreeNodeId", not at
        // the request id. The machine id, as a string, becomes the path's last argument.
        string nodeID = Session["selectedTreeNodeId"] as string;

        // Get the node path.
        SSCMenu menu = SSCUtility.GetNodepath(nodeID, (string)GetGlobalResourceObject("Messages", "ResourceMenu_IpmiInfomachine"), machineID.ToString());
        return menu;
    }
}
