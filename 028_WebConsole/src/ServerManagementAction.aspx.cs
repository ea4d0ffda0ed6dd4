using System;
using System.Collections;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.UniversalConnector;

/// <summary>
/// A management server's edit (Monitor/ServerManagement.aspx), opened from the edit icon of the SSC Manager's list
/// by its display name ("DisplayName") under the list's node ("treenodeid"): edit answers its name, address and
/// status (IManagementServerManager's EnumerateManagementServer); save writes the address it is reached at through
/// UpdateManagementServer and answers it read back. A name the management server does not list answers an error.
/// </summary>
public partial class Monitor_Action_ServerManagementAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        IManagementServerManager manager = SSCUtility.GetManagerByType(typeof(IManagementServerManager).Name) as IManagementServerManager;
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "save":
                ManagementServerInformation server = GetManagementServer(manager);
                server.Url = new Uri(Request["url"]);
                manager.UpdateManagementServer(server, false);
                AddManagementServer(serializerData, GetManagementServer(manager));
                break;
            case "edit":
                AddManagementServer(serializerData, GetManagementServer(manager));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private ManagementServerInformation GetManagementServer(IManagementServerManager manager)
    {
        foreach (ManagementServerInformation server in manager.EnumerateManagementServer())
        {
            if (server.DisplayName == Request["DisplayName"])
            {
                return server;
            }
        }
        throw new SSCWebException("Management server was not found: " + Request["DisplayName"]);
    }

    private void AddManagementServer(Hashtable serializerData, ManagementServerInformation server)
    {
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["treenodeid"], server.DisplayName));
        serializerData.Add("displayname", server.DisplayName);
        serializerData.Add("url", server.Url == null ? string.Empty : server.Url.ToString());
        serializerData.Add("connectstatus", server.ConnectStatus);
    }
}
