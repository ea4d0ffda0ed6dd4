/*
 * Backs the add and edit form for physical groups. Without a "submit" value it writes JSON to fill
 * the form: the stored name, description and node path for an edit, or a "new" node path for an
 * add. With "submit" it creates or updates the group through IPhysicalGroupManager and writes no
 * response body. Actions match by prefix ("edit…" or "add…"), and the exact add action chooses the
 * group type.
 */
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using System;
using System.Collections;

public partial class Resource_Machine_Action_ResourceGroupSettingAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Machine_Action_ResourceGroupSettingAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(Request["submit"]))
        {
            Initialize();
        }
        else
        {
            Execute();
        }
    }

    private void Initialize()
    {
        Hashtable data = new Hashtable();
        // Prefix match: any action beginning with "edit" loads the existing group. An action
        // matching neither prefix writes an empty hashtable.
        if (Request["action"].StartsWith("edit"))
        {
            Guid targetId = ConvertToGuid(Request["id"]);
            PhysicalGroup resource = GetPhysicalGroupById(targetId);
            data.Add("name", resource.Name);
            data.Add("description", resource.Description);
            data.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
        }
        else if (Request["action"].StartsWith("add"))
        {
            // For an add, the path ends in the localized "new" text, because the group does not
            // exist yet.
            data.Add("nodepath", SSCUtility.GetNodepath(Request["id"], (string)GetGlobalResourceObject("Messages", "Text_New"), "javascript:return void(0);"));
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(data));
    }

    private void Execute()
    {
        if (Request["action"].StartsWith("edit"))
        {
            UpdateGroup();

        }
        else if (Request["action"].StartsWith("add"))
        {
            AddGroup();
        }
    }

    private void AddGroup()
    {
        PhysicalGroup physicalGroup = new PhysicalGroup();

        physicalGroup.Name = Request["name"];
        physicalGroup.Description = Request["description"];
        // Every group created here starts as managed.
        physicalGroup.ManagedStatus = ManagedStatus.Managed;

        // Only "addgroup" (user setting group) and "addrack" (rack) set Type. Any other "add…"
        // action keeps the Type a new PhysicalGroup has.
        if ("addgroup".Equals(Request["action"]))
        {
            physicalGroup.Type = PhysicalGroupType.UserSetting;
        }
        else if ("addrack".Equals(Request["action"]))
        {
            physicalGroup.Type = PhysicalGroupType.Rack;
        }

        string allmachinesNodeId = TreeNodeIdUtility.GetNodeIdByType(ResourceTreeNodeType.Machine);

        IPhysicalGroupManager physicalGroupManage = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        // When the request id is the all-machines tree node, the group is created with Guid.Empty
        // as its parent, at the top level. Otherwise the request id is taken as the parent group's
        // id.
        if (!Request["id"].Equals(allmachinesNodeId))
        {
            physicalGroupManage.CreateResource(physicalGroup, Guid.Empty, ConvertToGuid(Request["id"]));
        }
        else
        {
            physicalGroupManage.CreateResource(physicalGroup, Guid.Empty, Guid.Empty);
        }
    }

    private void UpdateGroup()
    {
        Guid targetId = ConvertToGuid(Request["id"]);
        // The stored group is reloaded, and only name and description are overwritten, so its
        // other properties keep their saved values.
        PhysicalGroup group = GetPhysicalGroupById(targetId);
        group.Name = Request["name"];
        group.Description = Request["description"];
        IPhysicalGroupManager physicalGroupManage = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        // The current parent is looked up and passed back, so editing never moves the group.
        PhysicalGroup parent = physicalGroupManage.GetParentResourceByPhysicalGroupId(targetId);
        physicalGroupManage.UpdateResource(group, Guid.Empty, parent.Identifier);
    }

    private PhysicalGroup GetPhysicalGroupById(Guid id)
    {
        IPhysicalGroupManager physicalGroupManage = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
        PhysicalGroup resource = null;
        resource = physicalGroupManage.QueryResource(id);

        return resource;
    }
    /// <summary>
    /// Returns SSCUtility.StringToGuid(id); the default Guid set first is always replaced.
    /// </summary>
    private Guid ConvertToGuid(string id)
    {
        Guid result = new Guid();
        result = SSCUtility.StringToGuid(id);
        return result;
    }
}
