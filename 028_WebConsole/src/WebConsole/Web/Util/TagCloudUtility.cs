using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The tag clouds of the lists: the tags of the listed elements, read in one service call
    /// (a TagCloudCluster), each with the number of elements that carry it, and the elements
    /// that carry every tag selected.
    /// </summary>
    public static partial class TagCloudUtility
    {
        /// <summary>The key of the tag cloud in an answer, and the prefix of its request fields ("tagcloud.selectedtags").</summary>
        public const string TAGCLOUD_ID = "tagcloud";

        /// <summary>The kind of tree node whose elements a cloud covers.</summary>
        public enum NodeType
        {
            /// <summary>A group of the Operating view: its hosts.</summary>
            operationsGroupNode,
            /// <summary>The resource view's machines node: every managed machine.</summary>
            resourceMachineNode,
            /// <summary>A rack or user group of the resource view: its machines.</summary>
            resourceGroupNode,
            /// <summary>A smart group of the resource view: the managed machines its condition selects.</summary>
            resourceSmartGroup,
            /// <summary>A physical group of either kind, told by its type.</summary>
            unKnow,
        }

        /// <summary>The hosts of the group; the answer gets the cloud of their tags (none selected).</summary>
        public static List<HostInformation> GetHostList(Guid groupId, Hashtable serializerData)
        {
            IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            serializerData[TAGCLOUD_ID] = CreateTagCloud(groupManager.GetOperationTagCloudClusterByServerGroupId(groupId), new string[0]);
            return EnumerateHosts(groupManager, groupId, null);
        }

        /// <summary>
        /// The elements under the node that carry every tag of selectedTags ("," between them;
        /// none: all of them); the answer gets the cloud of the tags with those selected and the
        /// page size the list is shown by ("maxrows").
        /// </summary>
        public static List<T> SearchMachine<T>(Hashtable serializerData, Guid id, string selectedTags, int pageSize, NodeType nodeType)
        {
            string[] tags = SSCUtility.StringSplit(selectedTags ?? string.Empty);
            IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            nodeType = ResolveNodeType(id, nodeType);
            TagCloudCluster cluster = nodeType == NodeType.operationsGroupNode ? groupManager.GetOperationTagCloudClusterByServerGroupId(id) : GetMachineTagCloudCluster(id, nodeType);
            Hashtable cloud = CreateTagCloud(cluster, tags);
            cloud["maxrows"] = pageSize;
            serializerData[TAGCLOUD_ID] = cloud;
            List<Guid> tagged = null;
            foreach (string tag in tags)
            {
                Guid[] elements;
                if (cluster == null || cluster.Elements == null || !cluster.Elements.TryGetValue(tag, out elements))
                {
                    elements = new Guid[0];
                }
                tagged = tagged == null ? new List<Guid>(elements) : tagged.FindAll(e => Array.IndexOf(elements, e) >= 0);
            }
            if (nodeType != NodeType.operationsGroupNode)
            {
                return (List<T>)(object)EnumerateMachines(id, nodeType).FindAll(m => tagged == null || tagged.Contains(m.Identifier));
            }
            return (List<T>)(object)EnumerateHosts(groupManager, id, tagged);
        }

        /// <summary>The hosts of the group (only those whose identifier is in hostIds, when given), with their machines, models and addresses.</summary>
        private static List<HostInformation> EnumerateHosts(IGroupManager groupManager, Guid groupId, List<Guid> hostIds)
        {
            List<HostInformation> hosts = new List<HostInformation>();
            foreach (KeyValuePair<ServerDefinition, MachineDetail> host in groupManager.EnumerateHostDetailByGroupId(groupId))
            {
                if (hostIds != null && !hostIds.Contains(host.Key.Identifier))
                {
                    continue;
                }
                MachineDetail detail = host.Value;
                HostInformation information = new HostInformation { serverDefinition = host.Key };
                if (detail != null)
                {
                    information.machine = detail.Machine;
                    information.model = new ServerGroup { Identifier = detail.ServerGroupId, Name = detail.ServerGroupName, SubType = detail.ServerGroupSubType };
                    information.ipAddressDefinition = detail.IpAddress == null ? null : new IpAddressDefinition { IpAddress = detail.IpAddress };
                }
                hosts.Add(information);
            }
            return hosts;
        }

        /// <summary>The cloud: each tag with the number of elements that carry it, and the tags selected.</summary>
        private static Hashtable CreateTagCloud(TagCloudCluster cluster, string[] selectedTags)
        {
            SortedDictionary<string, int> tags = new SortedDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            if (cluster != null && cluster.Elements != null)
            {
                foreach (KeyValuePair<string, Guid[]> tag in cluster.Elements)
                {
                    tags[tag.Key] = tag.Value == null ? 0 : tag.Value.Length;
                }
            }
            Hashtable cloud = new Hashtable();
            cloud.Add("tags", tags);
            cloud.Add("selectedtags", selectedTags);
            return cloud;
        }
    }
}
