using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;

/// <summary>
/// A host's performance graph, opened from its group's host list (mode hostSum, hostid, groupid):
/// the node path, and for the graph form the charts' kind, the host and the indicators its
/// monitoring profile collects, each URL-encoded and comma-separated as the chart page
/// (Operating/GraphSummaryView) reads them.
/// </summary>
public partial class Operating_Action_PerformanceGraphAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Guid hostId = SSCUtility.StringToGuid(Request["hostid"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerDefinition host = groupManager.QueryServerDefinitionById(hostId);

        List<string> perfNames = new List<string>();
        MonitoringProfile profile = SysmonPfmUtility.GetMonitoringProfile(hostId);
        if (profile != null && profile.MonitoringSettings != null)
        {
            foreach (MonitoringSetting setting in profile.MonitoringSettings)
            {
                if (setting.Enabled)
                {
                    perfNames.Add(HttpUtility.UrlEncode(setting.Name));
                }
            }
        }

        Hashtable serializerData = new Hashtable();
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["groupid"], host.HostName, "javascript:void(0);"));
        serializerData.Add("monitorType", Request["mode"]);
        serializerData.Add("hostid", Request["hostid"]);
        serializerData.Add("encodeperfnames", string.Join(",", perfNames.ToArray()));
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }
}
