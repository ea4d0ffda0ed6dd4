using System;
using System.Collections;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

/// <summary>
/// A host's properties (Operating/HostSetting.aspx, opened from the Property icon of the group's host
/// list): its name, tag, priority, emergency host state, evacuation policy and auto startup (with its
/// group's default model type, which those last three depend on), which save writes to the host definition (IGroupManager's UpdateServerDefinition and SetTagByHostId, as
/// ssc update host changes them) and answers as read back.
/// </summary>
public partial class Operating_Action_HostSettingAction : SSCPage
{
    private const OptimizedPlacementFlag Emergency = OptimizedPlacementFlag.Reserved | OptimizedPlacementFlag.Opened;

    protected void Page_Load(object sender, EventArgs e)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        Guid hostId = SSCUtility.StringToGuid(Request["id"]);
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "save":
                ServerDefinition host = groupManager.QueryServerDefinitionById(hostId);
                host.HostName = Request["hostname"];
                host.Priority = int.Parse(Request["priority"]);
                // As ssc update host: the emergency state and evacuation policy are set where the group's
                // default model is a VM server, auto startup where it is a VM; elsewhere they stay as they are.
                ServerGroup model = GetDefaultModel(groupManager, host.OwnerGroupId);
                if (model != null && model.Type == ServerGroupType.VMServer)
                {
                    // -emergency on sets Reserved, opened Reserved and Opened, off neither.
                    host.OptimizedPlacementFlag &= ~(Emergency | OptimizedPlacementFlag.KeepReserved);
                    host.OptimizedPlacementFlag |= "opened".Equals(Request["emergency"]) ? Emergency
                        : "on".Equals(Request["emergency"]) ? OptimizedPlacementFlag.Reserved : OptimizedPlacementFlag.None;
                    if ("true".Equals(Request["keepreserved"]))
                    {
                        host.OptimizedPlacementFlag |= OptimizedPlacementFlag.KeepReserved;
                    }
                }
                if (model != null && model.Type == ServerGroupType.VM)
                {
                    host.OptimizedPlacementFlag &= ~OptimizedPlacementFlag.AutoStartup;
                    if ("true".Equals(Request["autostartup"]))
                    {
                        host.OptimizedPlacementFlag |= OptimizedPlacementFlag.AutoStartup;
                    }
                }
                groupManager.UpdateServerDefinition(host, false);
                groupManager.SetTagByHostId(hostId, Request["tag"]);
                AddHostSetting(serializerData, groupManager, hostId);
                break;
            case "show":
                AddHostSetting(serializerData, groupManager, hostId);
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>The group's default model: its container model, else its first physical, VM or VM server model (as ssc's).</summary>
    private static ServerGroup GetDefaultModel(IGroupManager groupManager, Guid groupId)
    {
        ServerGroup first = null;
        foreach (ServerGroup model in groupManager.EnumerateSubGroup(groupId))
        {
            if (model.Type == ServerGroupType.Physical || model.Type == ServerGroupType.VM || model.Type == ServerGroupType.VMServer)
            {
                if (model.SubType == ServerGroupSubType.Container)
                {
                    return model;
                }
                first = first ?? model;
            }
        }
        return first;
    }

    /// <summary>The host's path under its group and its properties, as the host definition holds them.</summary>
    private void AddHostSetting(Hashtable serializerData, IGroupManager groupManager, Guid hostId)
    {
        ServerDefinition host = groupManager.QueryServerDefinitionById(hostId);
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["groupid"], host.HostName, "javascript:void(0);"));
        serializerData.Add("hostname", host.HostName);
        serializerData.Add("tag", groupManager.GetTagByHostId(hostId));

        // The priorities the host list shows (Text_Operating_HostSetting_Level1 to 5).
        SSCMenu priority = new SSCMenu();
        priority.id = "priority";
        for (int i = 1; i <= 5; i++)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.id = priority.id + i;
            item.action = i.ToString();
            item.name = (string)GetGlobalResourceObject("Messages", "Text_Operating_HostSetting_Level" + i);
            item.selected = i == host.Priority;
            priority.Add(item);
        }
        serializerData.Add("priority", priority);

        OptimizedPlacementFlag flag = host.OptimizedPlacementFlag;
        serializerData.Add("emergency", (flag & Emergency) == Emergency ? "opened" : (flag & OptimizedPlacementFlag.Reserved) != 0 ? "on" : "off");
        serializerData.Add("keepreserved", (flag & OptimizedPlacementFlag.KeepReserved) != 0);
        serializerData.Add("autostartup", (flag & OptimizedPlacementFlag.AutoStartup) != 0);
        ServerGroup defaultModel = GetDefaultModel(groupManager, host.OwnerGroupId);
        serializerData.Add("modeltype", defaultModel == null ? string.Empty : defaultModel.Type.ToString());
    }
}
