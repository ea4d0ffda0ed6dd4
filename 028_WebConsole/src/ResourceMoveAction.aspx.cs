/*
 * Drives a dialog that moves a machine, a group, or several machines to a new parent group. The
 * action "move" performs the move through IGroupManager and writes nothing. Otherwise it writes
 * JSON with the current parent, a tree of possible destinations filtered by request "type", and
 * extras for that type. For "group" the group's own node is pruned from the tree. For "allmachine"
 * a table of the selected machines is added. For "machine" a "nochildnode" flag is set when the
 * tree has no destinations.
 */
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Resource_Machine_Action_ResourceMoveAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Machine_Action_ResourceMoveAction).Name);

    protected void Page_Load(object sender, EventArgs e)
    {
        if ("move".Equals(Request["action"]))
        {
            // The move returns at once, so no JSON is written for it.
            MoveResource(Request["parentid"]);
            return;
        }
        Hashtable data = new Hashtable();
        if ("show".Equals(Request["action"]))
        {
            data.Add("nodepath", SSCUtility.GetNodepath(Request["id"], (string)GetLocalResourceObject("Text_MoveResource"), "javascript:void(0);"));
        }

        PhysicalGroup quondamParent = GetQuondamParent(Request["type"], Request["id"]);
        // A null parent or one with an empty identifier means the top level. The all-machines
        // label and Guid.Empty in "N" format (32 hex digits, no hyphens) are sent instead.
        if (quondamParent != null && quondamParent.Identifier != Guid.Empty)
        {
            data.Add("movefromresource", quondamParent.Name);
            data.Add("movefromresourceid", quondamParent.Identifier.ToString("N"));
        }
        else
        {
            data.Add("movefromresource", Resources.Messages.TreeNode_Resource_Machine);
            data.Add("movefromresourceid", Guid.Empty.ToString("N"));
        }

        string[] ignoreNodeTypes = null;
        // These node types go to GetChildMachineTree as the ones to ignore. Machines, single or
        // several, skip UserSetting and Rack nodes, and groups skip UserSetting only. Any other
        // type passes null.
        switch (Request["type"])
        {
            case "machine":
                ignoreNodeTypes = new string[] { "UserSetting", "Rack" };
                break;
            case "allmachine":
                ignoreNodeTypes = new string[] { "UserSetting", "Rack" };
                break;
            case "group":
                ignoreNodeTypes = new string[] { "UserSetting" };
                break;
            default:
                break;
        }

        SSCTree tree = null;
        tree = MachineUtility.GetChildMachineTree(ignoreNodeTypes);

        if (Request["type"].Equals("group"))
        {
            // Removes the group being moved from the destination tree, so it cannot be picked as
            // its own new parent.
            RemoveSelfNode(tree.rootnode, Request["id"]);
        }
        else if (Request["type"].Equals("allmachine"))
        {
            // With no "machinesid", or ids that parse to an empty array, the table is built from
            // an empty collection and the entry is still sent.
            MachineDetailCollection machineListData = new MachineDetailCollection();
            if (!string.IsNullOrEmpty(Request["machinesid"]))
            {
                Guid[] ids = SSCUtility.StringToGuidArray(Request["machinesid"]);
                IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
                if (ids.Length > 0)
                {
                    machineListData = machineManager.QueryMachines(ids);
                }
            }
            SSCTableView movedMachineListTable = MachineUtility.InitMovedMachineListTable(machineListData);

            data.Add("machinetable", movedMachineListTable);
        }
        else if (Request["type"].Equals("machine") && tree.rootnode.children.Count == 0)
        {
            data.Add("nochildnode", "true");
        }

        data.Add("tree", tree);
        Response.Write(JsonSerializer.GetInstance().ToJson(data));
    }

    private PhysicalGroup GetQuondamParent(string type, string id)
    {
        Guid identifier = SSCUtility.StringToGuid(id);
        IPhysicalGroupManager physicalGroupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;

        PhysicalGroup quondamParent = null;

        switch (type)
        {
            case "machine":
                IPhysicalGroupManager iPhysicalGroupManager = SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name) as IPhysicalGroupManager;
                // A machine's current parent is the first Rack or UserSetting group among those
                // holding it. If none match, null is returned and the top-level fallback applies.
                PhysicalGroupCollection groupCol = iPhysicalGroupManager.EnumerateResourceByMachineId(identifier);
                foreach (PhysicalGroup group in groupCol)
                {
                    if (group.Type.Equals(PhysicalGroupType.Rack) || group.Type.Equals(PhysicalGroupType.UserSetting))
                    {
                        quondamParent = group;
                        break;
                    }
                }
                break;
            case "group":
                quondamParent = physicalGroupManager.GetParentResourceByPhysicalGroupId(identifier);
                break;
            case "allmachine":
                // For "allmachine" the request id is the source group itself, not a child of it.
                quondamParent = physicalGroupManager.QueryResource(identifier);
                break;
            default:
                break;
        }

        return quondamParent;
    }

    private void RemoveSelfNode(SSCTreeNode rootNode, string nodeId)
    {
        // Depth-first search. Returning right after Remove stops enumerating the list that was
        // just changed. A match found deeper ends only that recursive call, and the outer levels
        // go on checking their remaining siblings.
        foreach (SSCTreeNode child in rootNode.children)
        {
            if (child.id.Equals(nodeId))
            {
                rootNode.Remove(child);
                return;
            }
            else
            {
                RemoveSelfNode(child, nodeId);
            }
        }
        return;
    }

    private void MoveResource(string newParentId)
    {
        IGroupManager physicalGroupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        Guid newParent = SSCUtility.StringToGuid(newParentId);

        // Several machines move in one MoveTreeNodes call under the resource view. Nothing happens
        // when "machinesid" is empty.
        if ("allmachine".Equals(Request["type"]))
        {
            if (!string.IsNullOrEmpty(Request["machinesid"]))
            {
                Guid[] ids = SSCUtility.StringToGuidArray(Request["machinesid"]);

                physicalGroupManager.MoveTreeNodes(ViewType.ResourceView, ids, newParent);
            }
        }
        else
        {
            // A single machine or group is identified by "moveid", not by "id".
            Guid id = SSCUtility.StringToGuid(Request["moveid"]);

            physicalGroupManager.MoveTreeNode(ViewType.ResourceView, id, newParent);
        }
    }
}
