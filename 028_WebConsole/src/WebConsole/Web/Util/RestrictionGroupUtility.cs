using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The VM-server groups (restriction groups) of a VM server model as their page edits them: the
    /// hosts of the model's group to choose from (a tree of check boxes), the hosts chosen.
    /// </summary>
    public static class RestrictionGroupUtility
    {
        /// <summary>The script link that opens the model's settings in its group.</summary>
        public static string ReturnModelSttingStr(Guid modelId, string groupId)
        {
            return "javascript:openSettingView('" + Operating.GeneralModelSetting.URL + "','" + Operating.Action.GeneralModelSettingAction.URL + "',"
                + "{parameters:{'action':'edit','id':'" + modelId.ToString("N") + "','groupid':'" + SSCUtility.StringToGuid(groupId).ToString("N") + "'},"
                + "actionParameters:{'action':'edit','id':'" + modelId.ToString("N") + "'}})";
        }

        /// <summary>
        /// The group (the model's, when no group is given) and its hosts as the tree's entries, each
        /// host checked when its id (32 digits) is among those given.
        /// </summary>
        public static Dictionary<Privilege, bool> GetServerGroupTreeDict(Guid groupId, string[] checkedHostIds, Guid modelId)
        {
            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            Guid id = groupId == Guid.Empty ? modelId : groupId;
            ServerGroup group = manager.QueryGroupById(id);
            List<string> checkedIds = new List<string>(checkedHostIds ?? new string[0]).ConvertAll(h => SSCUtility.StringToGuid(h).ToString("N"));
            Dictionary<Privilege, bool> tree = new Dictionary<Privilege, bool>();
            tree.Add(new Privilege { Identifier = group.Identifier, Name = group.Name }, false);
            foreach (ServerDefinition host in manager.EnumerateServerDefinitionOfGroup(group.Identifier) ?? new ServerDefinitionCollection())
            {
                tree.Add(new Privilege { Identifier = host.Identifier, ParentId = group.Identifier, Name = host.HostName }, checkedIds.Contains(host.Identifier.ToString("N")));
            }
            return tree;
        }

        /// <summary>The tree of the entries: the one without a parent at its root, each other under its parent.</summary>
        public static SSCPrivilegeTree InitPrivilegeTree(Dictionary<Privilege, bool> entries)
        {
            Dictionary<Guid, SSCPrivilegeTreeNode> nodes = new Dictionary<Guid, SSCPrivilegeTreeNode>();
            foreach (KeyValuePair<Privilege, bool> entry in entries)
            {
                nodes.Add(entry.Key.Identifier, new SSCPrivilegeTreeNode(entry) { text = entry.Key.Name });
            }
            SSCPrivilegeTree tree = new SSCPrivilegeTree();
            foreach (KeyValuePair<Privilege, bool> entry in entries)
            {
                SSCPrivilegeTreeNode parent;
                if (nodes.TryGetValue(entry.Key.ParentId, out parent))
                {
                    parent.Add(nodes[entry.Key.Identifier]);
                }
                else
                {
                    // the base tree's root too: the serializer reads that one
                    tree.rootnode = nodes[entry.Key.Identifier];
                    ((SSCTree)tree).rootnode = tree.rootnode;
                }
            }
            return tree;
        }

        /// <summary>The checked items' ids, given joined by commas.</summary>
        public static string[] checkedItemArray(string checkedItems)
        {
            return SSCUtility.StringSplit(checkedItems);
        }

        /// <summary>The checked items' names by id (both given joined by commas, in one order); none when either is missing.</summary>
        public static Dictionary<string, string> GetTreeDict(string checkedItemText, string checkedItemId)
        {
            string[] texts = SSCUtility.StringSplit(checkedItemText);
            string[] ids = SSCUtility.StringSplit(checkedItemId);
            if (texts.Length == 0 || texts.Length != ids.Length)
            {
                return null;
            }
            Dictionary<string, string> items = new Dictionary<string, string>();
            for (int i = 0; i < ids.Length; i++)
            {
                items[SSCUtility.StringToGuid(ids[i]).ToString("N")] = texts[i];
            }
            return items;
        }

        /// <summary>The VM-server group's hosts chosen (the items other than the group), under the group; none when no host is chosen.</summary>
        public static SSCTree GetRestrictionGroupTree(Dictionary<string, string> hosts, Guid groupId)
        {
            SSCTreeNode root = new SSCTreeNode();
            root.id = groupId.ToString("N");
            root.text = Resources.Messages.Text_VMSGroup;
            foreach (KeyValuePair<string, string> host in hosts)
            {
                if (host.Key != groupId.ToString("N"))
                {
                    root.Add(new SSCTreeNode { id = host.Key, text = host.Value });
                }
            }
            return root.children == null || root.children.Count == 0 ? null : new SSCTree { rootnode = root };
        }

        /// <summary>The group the hosts chosen belong to (the tree's root among the items), empty when none is a host.</summary>
        public static Guid GetServerGroupIdByRestrictionGroupHostsId(Guid[] ids)
        {
            IGroupManager manager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            foreach (Guid id in ids ?? new Guid[0])
            {
                // not a host (none read): the group's own item
                ServerDefinition host = manager.QueryServerDefinitionById(id);
                if (host != null)
                {
                    return host.OwnerGroupId;
                }
            }
            return Guid.Empty;
        }
    }
}
