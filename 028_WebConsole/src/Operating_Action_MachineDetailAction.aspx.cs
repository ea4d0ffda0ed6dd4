using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

/// <summary>
/// The host page of an operations group (Operating/MachineDetail.aspx, opened from the group's
/// host list): its path and the host's basic information. Its tabs call their own actions.
/// </summary>
public partial class Operating_Action_MachineDetailAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable outHashTable = new Hashtable();
        switch (Request["action"])
        {
            case "showhost":
                //パス
                outHashTable.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                //ホストの基本情報
                outHashTable.Add("hostinformation", InitHostInformation(SSCUtility.StringToGuid(Request["id"])));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(outHashTable));
    }

    /// <summary>
    /// The host's name, its group (or model), the machine it runs with that machine's status and
    /// power, and its address, as the group's host list shows them.
    /// </summary>
    private Hashtable InitHostInformation(Guid hostId)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerDefinition host = groupManager.QueryServerDefinitionById(hostId);
        MachineDetail detail = null;
        foreach (KeyValuePair<ServerDefinition, MachineDetail> pair in groupManager.EnumerateHostDetailByGroupId(host.OwnerGroupId))
        {
            if (pair.Key.Identifier == hostId)
            {
                detail = pair.Value;
            }
        }
        Machine machine = detail == null ? null : detail.Machine;

        Hashtable hostInformation = new Hashtable();
        hostInformation.Add("hostname", host.HostName);
        hostInformation.Add("groupname", detail == null ? string.Empty : detail.ServerGroupName);
        hostInformation.Add("ipaddress", detail == null || detail.IpAddress == null ? string.Empty : detail.IpAddress.ToString());
        // A host with no machine is defined only, as in the host list.
        hostInformation.Add("machinename", machine == null ? string.Empty : machine.Name);
        hostInformation.Add("machinestatus", machine == null ? Resources.Messages.Text_DefineOnly : MachineUtility.GetStringMachineSummaryStatus(machine));
        hostInformation.Add("powerstatus", machine == null ? string.Empty : MachineUtility.GetPowerStatusOfMachine(machine));
        return hostInformation;
    }
}
