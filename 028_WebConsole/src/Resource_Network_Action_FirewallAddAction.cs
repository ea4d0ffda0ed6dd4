/*
 * Serves the firewall-add dialog. Action "show" returns the node path for a new entry, and action
 * "add" creates a firewall from the IP address, account and password in the request. In either
 * case the response is the JSON of the view hashtable, which stays empty for "add" and for unknown
 * actions.
 */
using System;
using System.Web.SessionState;

/// <summary>
///Resource_Network_Action_FirewallAddAction 的摘要说明。
///Resource_Network_Action_FirewallAddAction 的摘要说明
///</summary>
public class Resource_Network_Action_FirewallAddAction : SSCPage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Typed accessors that cast the context's profile and application instance to their concrete
    /// types.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        System.Collections.Hashtable view = new System.Collections.Hashtable();
                    
        switch (Request["action"]) {
            case "show":
                view.Add("nodepath", WebConsole.Web.Util.SSCUtility.GetNodepath(Request["id"],((string)(GetGlobalResourceObject("Messages", "Text_New"))), "javascript:void(0);"));
                break;
            case "add":
                SaveFirewall();
                break;
            default:
                break;
        }
        
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(view));
    }
    
    private void SaveFirewall()
    {
        WebConsole.Business.INetworkDeviceManager mananager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(WebConsole.Business.INetworkDeviceManager).Name) as WebConsole.Business.INetworkDeviceManager;
        ZenvoNor.Model.NetworkDevice networkDev = new ZenvoNor.Model.NetworkDevice();
        // IPAddress.Parse throws on a missing or malformed ipaddress value. In that case
        // CreateFireWall is not reached and the JSON response is not written.
        networkDev.IpAddress = System.Net.IPAddress.Parse(Request["ipaddress"]);
        networkDev.Account = Request["account"];
        networkDev.LogOnPassword = Request["password"];
        mananager.CreateFireWall(networkDev);
    }
}
