/*
 * Resolves group names, host names and slash or backslash paths that a user types against a flat
 * array of tree nodes and the server definitions returned by Context.Instance.Proxy. Each failure
 * is reported as an ArgumentException built from a resource message: not found, duplicate, wrong
 * type or invalid value. Tree nodes are linked only by ParentId to a parent's Guid, and path walks
 * start from Guid.Empty. GetGroupItem is the main group resolver: it strips a view prefix, matches
 * a name or a path, narrows several matches by the allowed kinds, can swap a General group for its
 * Container-subtype child, and then validates. Host lookups split the path, resolve the group part
 * through the tree and pick the host by exact HostName.
 */
namespace ZenvoNor.Tools.Util
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using ZenvoNor.Tools.Properties;

    using ZenvoNor.DataAccess;
    using ZenvoNor.Model;

    /// <summary>
    /// Holds only static helpers and one constant, so calls share no state apart from what
    /// Context.Instance.Proxy returns.
    /// </summary>
    internal class VmOperationUtility
    {
        /// <summary>
        /// Passes when the node itself has the expected type or when any direct child (ParentId
        /// equal to the node's Guid) does. For example, a General group with a VM child passes a
        /// check for VM. Any other case throws TypeError.
        /// </summary>
        public static void ValidateGroupNodeType(TreeNodeItem groupNode, ServerGroupType expectType, TreeNodeItem[] treeNodeAll)
        {
            if (groupNode.GroupType == expectType)
            {
                return;
            }

            if (Array.Exists(treeNodeAll, item => item.ParentId == groupNode.Guid && item.GroupType == expectType) == true)
            {
                return;
            }

            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupName", groupNode.Name));
        }

        /// <summary>
        /// The null check runs first, so a missing node reports NotFound whatever the count is. A
        /// duplicate count of 0 or 1 is accepted.
        /// </summary>
        public static void ValidateGroupNode(TreeNodeItem targetNode, string groupName, int duplicate)
        {
            if (targetNode == null)	// not found group
            {
                throw new ArgumentException(
                    String.Format(
                        CultureInfo.CurrentCulture
                        , Resource.NotFound
                        , "GroupName"
                        , groupName));
            }

            if (duplicate > 1)
            {
                throw new ArgumentException(
                    String.Format(
                    CultureInfo.CurrentCulture
                        , Resource.DuplicateSpecify
                        , "GroupName"
                        , groupName));
            }
        }

        /// <summary>
        /// On return the array holds exactly one node, which is what lets GetGroupItem read
        /// candidates[0] without checking again.
        /// </summary>
        public static void ValidateGroupNode(TreeNodeItem[] candidates, string groupName)
        {
            if (candidates.Length == 0)	// not found group
            {
                throw new ArgumentException(
                    String.Format(
                        CultureInfo.CurrentCulture
                        , Resource.NotFound
                        , "GroupName"
                        , groupName));
            }

            if (candidates.Length > 1)
            {
                throw new ArgumentException(
                    String.Format(
                    CultureInfo.CurrentCulture
                        , Resource.DuplicateSpecify
                        , "GroupName"
                        , groupName));
            }
        }

        /// <summary>
        /// A bare name such as "h1" is looked up only among the hosts of ownerGroupId. A path such
        /// as "A\\B\\h1" is resolved through the tree by GetHost, and ownerGroupId is not used
        /// there. Both branches return null when no host matches.
        /// </summary>
        public static ServerDefinition GetSourceHost(string rawPath, Guid ownerGroupId, TreeNodeItem[] treeNodeAll)
        {
            ServerDefinition host;
            string[] path = ParsePath(rawPath);
            if (path.Length == 1)
            {
                ServerDefinitionCollection allHost = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(ownerGroupId);
                host = SelectHost(path[0], allHost);
            }
            else
            {
                host = GetHost(path, treeNodeAll);
            }

            return host;
        }

        /// <summary>
        /// The last element is the host name and the elements before it name its group. For
        /// ["A","B","h"] the parent path ["A","B"] is resolved by GetTargetPath, the hosts of B's
        /// Guid are listed and "h" is selected. With a single element, every server definition is
        /// searched instead.
        /// </summary>
        public static ServerDefinition GetHost(string[] path, TreeNodeItem[] treeNodeAll)
        {
            string hostName = path[path.Length-1];
            List<ServerDefinition> hostList;

            if (path.Length > 1)
            {
                string[] parentPath = new string[path.Length - 1];
                Array.Copy(path, parentPath, path.Length - 1);

                TreeNodeItem parentNode = GetTargetPath(parentPath, treeNodeAll);
                if (parentNode == null)
                {
                    // An unresolved group path yields null rather than an exception, so callers
                    // treat it the same as an unknown host.
                    return null;
                }

                hostList = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(parentNode.Guid);
            }
            else
            {
                hostList = Context.Instance.Proxy.EnumerateServerDefinition();
            }

            return SelectHost(hostName, hostList);
        }

        /// <summary>
        /// HostName is compared with string ==, which is ordinal and case-sensitive. No match
        /// returns null, one match returns that host, and two or more throw DuplicateSpecify.
        /// </summary>
        public static ServerDefinition SelectHost(string hostName, List<ServerDefinition> hostList)
        {
            List<ServerDefinition> candidates = hostList.FindAll(host => host.HostName == hostName);

            if (candidates.Count == 0)
            {
                return null;
            }

            if (candidates.Count > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", hostName)); // server duplicate
            }

            return candidates[0];
        }

        /// <summary>
        /// Each element is searched under the Guid that Utility.SearchNode returned for the
        /// previous element, starting from Guid.Empty. An empty path skips the loop and returns
        /// null.
        /// </summary>
        public static TreeNodeItem GetTargetPath(string[] fullPath, TreeNodeItem[] treeNodeItem)
        {
            Guid TargetGuid = Guid.Empty;
            int numMatched = 0;
            TreeNodeItem matchedItem = null;

            foreach (string pathElement in fullPath)
            {
                TargetGuid = Utility.SearchNode(pathElement, TargetGuid, treeNodeItem, out numMatched, out matchedItem);
            }

            // Only the match count of the final element is checked here, because numMatched is
            // overwritten on each pass.
            if (numMatched > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", matchedItem.Name));
            }

            return matchedItem;
        }

        /// <summary>
        /// The running group is found by Guid, and the last match wins if several nodes share it.
        /// The running group's own type must equal expectType; unlike ValidateGroupNodeType,
        /// children are not considered. A running group that is absent also throws TypeError.
        /// </summary>
        public static void ValidateHostType(ServerDefinition host, ServerGroupType expectType, TreeNodeItem[] treeNodeAll)
        {
            TreeNodeItem runningGroup = null;
            foreach (TreeNodeItem item in treeNodeAll)
            {
                if (host.RunningGroupId == item.Guid)
                {
                    runningGroup = item;
                }
            }

            if (runningGroup == null || runningGroup.GroupType != expectType)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "HostName", host.HostName));
            }
        }

        /// <summary>
        /// Forward slashes become backslashes and empty segments are dropped, so "/A//B/" gives
        /// ["A","B"]. An empty string or one made only of separators gives an empty array.
        /// </summary>
        public static string[] ParsePath(string rawPath)
        {
            string path = rawPath.Replace('/', '\\');
            return path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// find vms group node that same name specified in arg.
        /// </summary>
        /// <param name="treeNode">a array of all tree node.</param>
        /// <param name="groupName">find target node name.</param>
        /// <returns>TreeNodeItem that is group node for vmhost.</returns>
        public static TreeNodeItem SelectGroupNode(TreeNodeItem[] treeNode, string groupName)
        {
            // Goes through the four-argument overload to GetGroupItem with General groups allowed,
            // so a General group whose child is a VM group also qualifies.
            return SelectGroupNode(treeNode, groupName, ServerGroupType.VM, true);
        }

        /// <summary>
        /// find group node of specified type that same name specified in arg.
        /// </summary>
        /// <param name="treeNode">a array of all tree node.</param>
        /// <param name="groupName">find target node name.</param>
        /// <returns>selected tree node item.</returns>
        public static TreeNodeItem SelectGroupNode(TreeNodeItem[] treeNode, string groupName, ServerGroupType testType)
        {
            return SelectGroupNode(treeNode, groupName, testType, true);
        }

        /// <summary>
        /// Maps the Identifier of each resolved server to the target text that named it, so later
        /// messages can quote the user's input. For a VMServer group, targets are resolved in its
        /// parent node; otherwise they are resolved in the group itself. Targets that resolve to
        /// the same server overwrite one entry.
        /// </summary>
        public static Dictionary<Guid, string> GetMemberMap(TreeNodeItem[] treeNode, TreeNodeItem groupNode, string[] targetLocations)
        {
            Dictionary<Guid, string> targetMap = new Dictionary<Guid, string>();

            TreeNodeItem modelNode = groupNode;
            if (groupNode.GroupType == ServerGroupType.VMServer)
            {
                modelNode = Array.Find(treeNode, node => node.Guid == groupNode.ParentId);
            }

            List<ServerDefinition> cachedServerDefinitions = null;
            foreach (string target in targetLocations)
            {
                Logger.DebugLogging("target:{0}", target);
                // Unlike ParsePath, this Split keeps empty segments and does not trim, so a
                // trailing separator leaves an empty last element as the host name.
                string[] path = target.Split(new char[] {'\\', '/'});
                string hostName;

                if (path.Length == 1)
                {
                    hostName = target;
                }
                else
                {
                    hostName = path[path.Length - 1];

                    int duplicate;
                    // Resolves every element except the last one as the group path of the host.
                    TreeNodeItem parentNode = SelectParentNode(treeNode, path, out duplicate);
                    if (parentNode == null)
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", target));
                    }
                    
                    // A path target must point into exactly the group being worked on. A valid
                    // path into any other group is rejected as InvalidValueError.
                    if (parentNode.Guid != modelNode.Guid)
                    {
                        Logger.DebugLogging("parent group is mismatch : {0}", target);
                        throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "HostName", target));
                    }

                    // When the group part is a single element, SelectParentNode reports 1, so this
                    // check only fires for deeper paths counted by Utility.GetTargetTreeNodeItem.
                    if (duplicate > 1)
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", target));
                    }
                }

                // The server list is fetched once per call and reused for every target. It is
                // fetched only when there is at least one target.
                if (cachedServerDefinitions == null)
                {
                    cachedServerDefinitions = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(modelNode.Guid);
                }

                List<ServerDefinition> candidates = cachedServerDefinitions.FindAll(def => def.HostName == hostName);
                if (candidates.Count == 0)
                {
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", target));
                }

                if (candidates.Count > 1)
                {
                    Logger.DebugLogging(string.Format("detect duplicate: {0}, {1}", target, candidates.Count));
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", target));
                }

                // The indexer is used instead of Add, so a repeated server does not throw and the
                // last target text is kept.
                targetMap[candidates[0].Identifier] = target;
            }

            return targetMap;
        }

        /// <summary>
        /// Returns null with duplicate 0 when the path has no group part. A one-element group part
        /// is looked up among root nodes. Deeper group parts are joined with backslashes, for
        /// example ["A","B","h"] gives "A\\B", and passed to Utility.GetTargetTreeNodeItem in
        /// GroupView, which supplies the count.
        /// </summary>
        public static TreeNodeItem SelectParentNode(TreeNodeItem[] treeNode, string[] path, out int duplicate)
        {
            duplicate = 0;
            if (path.Length < 2)
            {
                return null;
            }

            string[] parentPath = new string[path.Length -1];
            Array.Copy(path, 0, parentPath, 0, path.Length - 1);

            TreeNodeItem item;
            if (parentPath.Length > 1)
            {
                item = Utility.GetTargetTreeNodeItem(ViewType.GroupView, treeNode, string.Join("\\", parentPath), out duplicate);
            }
            else
            {
                item = SelectRootGroupNode(treeNode, parentPath[0]);
                // SelectRootGroupNode already returns null on several matches, so a non-null
                // result here is unique and 1 is reported.
                duplicate = 1;
            }

            return item;
        }

        /// <summary>
        /// Returns the first group whose Name matches exactly, compared case-sensitively. A null
        /// collection or no match gives null.
        /// </summary>
        public static RestrictionGroup SelectRestrictionGroup(IEnumerable<RestrictionGroup> groups, string groupName)
        {
            if (groups == null)
            {
               return null;
            }

            foreach (RestrictionGroup group in groups)
            {
               if (group.Name == groupName)
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// A General group is accepted only when one of its direct children is a VM group, and a
        /// VMServer group is always accepted. Every other type is refused.
        /// </summary>
        public static bool IsAcceptableGroupForGroupCommand(TreeNodeItem[] treeNode, TreeNodeItem groupNode)
        {
            if (groupNode.GroupType == ServerGroupType.General)
            {
                // has vm group?
                TreeNodeItem[] children = Array.FindAll(treeNode, node => node.ParentId == groupNode.Guid);
                return Array.Exists(children, node => node.GroupType == ServerGroupType.VM);
            }

            if (groupNode.GroupType == ServerGroupType.VMServer)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The name is parsed again, so anything with more than one segment, or with none, gives
        /// null. A unique match under the root is returned; several matches give null.
        /// </summary>
        private static TreeNodeItem SelectRootGroupNode(TreeNodeItem[] treeNode, string groupName)
        {
            string[] path = ParsePath(groupName);
            if (path.Length != 1)
            {
                return null;
            }

            int duplicate;
            TreeNodeItem result;
            Utility.SearchNode(path[0], Guid.Empty, treeNode, out duplicate, out result);
            if (duplicate > 1)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Every failure reports NotFound with the raw path, whether the host was missing, owned by
        /// another group or running in another group. Passing Guid.Empty as runningGroupId skips
        /// the running-group check.
        /// </summary>
        public static Guid GetSourceHostId(TreeNodeItem[] treeNode, string rawPath, Guid ownerGroupId, Guid runningGroupId)
        {
            ServerDefinition source = GetSourceHost(rawPath, ownerGroupId, treeNode);
            if (source == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", rawPath));
            }

            if (ownerGroupId != source.OwnerGroupId)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", rawPath));
            }

            if (runningGroupId != Guid.Empty && source.RunningGroupId != runningGroupId)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "HostName", rawPath));
            }

            return source.Identifier;
        }

        /// <summary>
        /// Wraps a group name in parentheses, so "Web" is shown as "(Web)" and stays distinct from
        /// a host name.
        /// </summary>
        private const string rgFormat = "({0})";

        /// <summary>
        /// The source and target names get parentheses when their group flag bit is set. The flag
        /// text is built only from the bits left after TrimFlag.
        /// </summary>
        public static void GetRestrictionItemName(PlacementRestrictionDetail detail, out string sourceName, out string targetName, out string flagInfo)
        {
            sourceName = HasFlag(detail.Flag, RestrictionFlag.SourceIsGroup) ? string.Format(rgFormat, detail.SourceHostName) : detail.SourceHostName;
            targetName = HasFlag(detail.Flag, RestrictionFlag.TargetIsGroup) ? string.Format(rgFormat, detail.TargetHostName) : detail.TargetHostName;

            RestrictionFlag filteredFlag = TrimFlag(detail.Flag);
            flagInfo = filteredFlag.ToString();
        }

        /// <summary>
        /// True only when every bit of expected is set in actual. An expected value of zero is
        /// therefore always true.
        /// </summary>
        public static bool HasFlag(RestrictionFlag actual, RestrictionFlag expected)
        {
            return (actual & expected) == expected;
        }

        /// <summary>
        /// Keeps only the bits inside RestrictionFlag.Mask and clears the rest.
        /// </summary>
        public static RestrictionFlag TrimFlag(RestrictionFlag flag)
        {
            return flag & RestrictionFlag.Mask;
        }

        /// <summary>
        /// Category groups are always excluded, General groups are always allowed, and allowModel
        /// decides whether Physical, VM and VMServer nodes are allowed.
        /// </summary>
        public static TreeNodeItem SelectGroupNode(TreeNodeItem[] treeNode, string groupName, ServerGroupType testType, bool allowModel)
        {
            return GetGroupItem(treeNode, testType, groupName, false, true, allowModel);
        }

        /// <summary>
        /// General groups are not allowed here, so a lone General match is replaced by its
        /// Container-subtype child in GetGroupItem.
        /// </summary>
        public static TreeNodeItem GetModelNode(TreeNodeItem[] treeNode, ServerGroupType expectedType, string groupName)
        {
            return GetGroupItem(treeNode, expectedType, groupName, false, false, true);
        }

        /// <summary>
        /// Resolves one group node and throws when none, several or a disallowed kind is found.
        /// With expectedGroupType set to Unknown, only the include flags decide which kinds are
        /// accepted.
        /// </summary>
        public static TreeNodeItem GetGroupItem(TreeNodeItem[] allItems, ServerGroupType expectedGroupType, string groupName, bool includeCategory, bool includeGeneral, bool includeModel)
        {
            // Accepts a "view:name" form whose view must be GroupView. Only the text between the
            // first and second colon is kept, so "v:A:B" resolves "A".
            if (groupName.Contains(":"))
            {
                string[] sublv = groupName.Split(':');
                if (sublv.Length > 1 && Utility.GetViewType(sublv[0]) != ViewType.GroupView)
                {
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "View Type", sublv[0]));
                }

                groupName = sublv[1];
            }

            // Container-subtype nodes are excluded, so a default model can never be matched by
            // name directly.
            TreeNodeItem[] targetNodeItems = GetTreeNodeItems(allItems, groupName, true);

            // Narrowing only happens when there are several matches. A single match is kept even
            // if its kind is disallowed, and it is rejected later by the kind check.
            if (targetNodeItems.Length > 1)
            {
                targetNodeItems = Array.FindAll(targetNodeItems, item => (includeCategory && item.GroupType == ServerGroupType.Category || includeGeneral && item.GroupType == ServerGroupType.General || includeModel && ItemIsModel(item)));
                if (targetNodeItems.Length == 0)
                {
                    if (includeModel)
                    {
                        targetNodeItems = Array.FindAll(targetNodeItems, item => ItemIsModel(item));
                    }
                }
            }

            // When models are allowed but General groups are not, a lone General match is replaced
            // by its Container-subtype child. If it has none, the empty array makes
            // ValidateGroupNode throw NotFound.
            if (targetNodeItems.Length == 1 && includeModel && !includeGeneral)
            {
                if (targetNodeItems[0].GroupType == ServerGroupType.General)
                {
                    TreeNodeItem defaultModel = GetDefaultModel(allItems, targetNodeItems[0]);
                    targetNodeItems = defaultModel != null ? new TreeNodeItem[] { defaultModel } : new TreeNodeItem[]{};
                }
            }

            VmOperationUtility.ValidateGroupNode(targetNodeItems, groupName);
            TreeNodeItem targetNodeItem = targetNodeItems[0];

            // Checks the node's kind against the include flags first. The expected-type check
            // after it also accepts a node whose direct child has that type.
            VmOperationUtility.ValidateGroupNodeType(targetNodeItem, includeCategory, includeGeneral, includeModel);
            if (expectedGroupType != ServerGroupType.Unknown)
            {
                VmOperationUtility.ValidateGroupNodeType(targetNodeItem, expectedGroupType, allItems);
            }

            return targetNodeItem;
        }

        /// <summary>
        /// Accepts a General group that has a VM child, or a VMServer group. Any other General
        /// group is replaced by its default model, which must itself be a VMServer node; everything
        /// else throws TypeError with the user's name.
        /// </summary>
        public static TreeNodeItem GetGroupForRestrictionGroup(TreeNodeItem[] treeNode, string groupName)
        {
            TreeNodeItem targetNodeItem = GetGroupItem(treeNode, ServerGroupType.Unknown, groupName, false, true, true);
            bool isGoon = IsAcceptableGroupForGroupCommand(treeNode, targetNodeItem);
            if (isGoon)
            {
                return targetNodeItem;
            }

            if (targetNodeItem.GroupType == ServerGroupType.General)
            {
                targetNodeItem = GetDefaultModel(treeNode, targetNodeItem);
            }

            if (targetNodeItem == null || targetNodeItem.GroupType != ServerGroupType.VMServer)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupName", groupName));
            }

            return targetNodeItem;
        }

        /// <summary>
        /// Category, General and model kinds (Physical, VM and VMServer) are each gated by their
        /// own flag, and other types pass. A disallowed kind throws NotFound rather than TypeError,
        /// so it reads like an unknown name.
        /// </summary>
        private static void ValidateGroupNodeType(TreeNodeItem item, bool allowCategory, bool allowGroup, bool allowModel)
        {
            switch (item.GroupType)
            {
                case ServerGroupType.Category:
                    if (!allowCategory)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", item.Name));
                    }

                    break;

                case ServerGroupType.General:
                    if (!allowGroup)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", item.Name));
                    }

                    break;

                case ServerGroupType.Physical:
                case ServerGroupType.VM:
                case ServerGroupType.VMServer:
                    if (!allowModel)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", item.Name));
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Trims whitespace and trailing separators, so " A/B/ " becomes "A/B". A name with a
        /// separator left in it is resolved as a path and gives zero or one node. A plain name
        /// matches nodes at any depth, ignoring case, and may give several.
        /// </summary>
        internal static TreeNodeItem[] GetTreeNodeItems(TreeNodeItem[] allItems, string targetName, bool ignoreDefaultModel)
        {
            string targetHost = targetName.Trim();
            targetHost = targetHost.TrimEnd('/', '\\');
            
            if (targetHost.IndexOfAny(new char[] { '/', '\\' }) >= 0) /* check as path */
            {
                TreeNodeItem findItem = GetTreeNodeItemByFullPath(allItems, targetHost, ignoreDefaultModel);

                if (findItem == null)
                {
                    return new TreeNodeItem[] { };
                }

                return new TreeNodeItem[] { findItem };
            }

            TreeNodeItem[] nameMatchedNodes = Array.FindAll(allItems, item => (ignoreDefaultModel ? item.ServerGroupSubType != ServerGroupSubType.Container : true) && targetHost.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase));
            return nameMatchedNodes;
        }

        /// <summary>
        /// Walks down from the root, where each step looks only among the children of the node
        /// found before. The walk stops with null unless exactly one child matches, ignoring case.
        /// An empty path returns null.
        /// </summary>
        internal static TreeNodeItem GetTreeNodeItemByFullPath(TreeNodeItem[] allItems, string path, bool ignoreDefaultModel)
        {
            string[] nodeNames = path.Replace('/', '\\').Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            Guid parent = Guid.Empty;
            TreeNodeItem foundItem = null;
            Dictionary<Guid, List<TreeNodeItem>> allNodeMaps = GetNodeMap(allItems, ignoreDefaultModel);
            foreach (string element in nodeNames)
            {
                // A parent with no entry in the map simply has no children, so that step finds
                // nothing and the walk returns null.
                List<TreeNodeItem> childrenOfParent = (allNodeMaps.ContainsKey(parent)) ? allNodeMaps[parent] : new List<TreeNodeItem>();
                List<TreeNodeItem> findResult = childrenOfParent.FindAll(item => element.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase));

                Logger.DebugLogging(string.Format("Target : {0}, num={1}", element, findResult.Count));

                if (findResult.Count != 1)
                {
                    return null;
                }

                foundItem = findResult[0];
                parent = foundItem.Guid;
            }

            return foundItem;
        }

        /// <summary>
        /// Groups the nodes under their ParentId and keeps the input order within each list.
        /// Container-subtype nodes are left out when they are ignored.
        /// </summary>
        private static Dictionary<Guid, List<TreeNodeItem>> GetNodeMap(TreeNodeItem[] allNodes, bool ignoreDefaultModel)
        {
            Dictionary<Guid, List<TreeNodeItem>> map = new Dictionary<Guid, List<TreeNodeItem>>();
            foreach (TreeNodeItem item in allNodes)
            {
                if (ignoreDefaultModel && item.ServerGroupSubType == ServerGroupSubType.Container)
                {
                    continue;
                }

                if (!map.ContainsKey(item.ParentId))
                {
                    map[item.ParentId] = new List<TreeNodeItem>();
                }

                map[item.ParentId].Add(item);
            }

            return map;
        }

        /// <summary>
        /// Only a General group has a default model: its first direct child with the Container
        /// subtype. Any other group returns null.
        /// </summary>
        private static TreeNodeItem GetDefaultModel(TreeNodeItem[] allNodes, TreeNodeItem parent)
        {
            if (parent.GroupType != ServerGroupType.General)
            {
                return null;
            }

            return Array.Find(allNodes, item => item.ParentId == parent.Guid && item.ServerGroupSubType == ServerGroupSubType.Container);
        }

        private static bool ItemIsModel(TreeNodeItem item)
        {
            return item.GroupType == ServerGroupType.VMServer || item.GroupType == ServerGroupType.VM || item.GroupType == ServerGroupType.Physical;
        }

        /// <summary>
        /// Each flag is set when its key is present, so options holding only keyMove give move
        /// only. When none of the keys is present, migration and failover both default to true and
        /// move to false.
        /// </summary>
        internal static void GetMoveMethodParameter(ICollection<string> options, string keyMigration, string keyMove, string keyFailover,
                                 out bool doMigration, out bool doMove, out bool doFailover)
        {
            doMigration = options.Contains(keyMigration);
            doMove = options.Contains(keyMove);
            doFailover = options.Contains(keyFailover);

            if (doMigration || doMove || doFailover)
            {
                return;
            }

            doMigration = true;
            doMove = false;
            doFailover = true;
        }

        /// <summary>
        /// Four resource types get fixed display labels. Any other type falls back to its enum
        /// name.
        /// </summary>
        internal static string GetResourceTypeName(ResourceType type)
        {
            switch (type)
            {
                case ResourceType.Processor:
                    return "CPU";
                case ResourceType.Vcpu:
                    return "vCPU";
                case ResourceType.LogicalDisk:
                    return "Storage";
                case ResourceType.ComputerSystem:
                    return "VM";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Returns the first pool whose Name matches exactly, compared case-sensitively, or null
        /// when no pool matches.
        /// </summary>
        internal static ResourcePoolCompound SelectResourcePool(ICollection<ResourcePoolCompound> pools, string name)
        {
            foreach (ResourcePoolCompound pool in pools)
            {
                if (pool.Name == name)
                {
                    return pool;
                }
            }

            return null;
        }
    }
}
