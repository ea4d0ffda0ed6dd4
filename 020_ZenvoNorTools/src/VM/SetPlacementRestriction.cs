/*
 * Registers a VM placement rule given as a solution path, a source name and an optional target
 * name. ParseParams checks the positional count against the -type option and stores the type, the
 * -o flags and the priority in fields, and Invoke reads those fields. Invoke resolves the solution
 * path and each name to an ID using one snapshot of the group-view tree. It then checks the model
 * type of any host it finds, adds the group bits to the flag and sends one PlacementRestriction
 * through the proxy. A name is either a host name or path, or a restriction group written in
 * parentheses, and GetItemId looks up a restriction group whenever no host matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.Tools.VM;
using System.Text.RegularExpressions;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// VM配置ルールを登録するためのコマンドを扱うクラス。
    /// </summary>
    [CommandConstantsAttribute(
        MinParamNumber = 3,
        MaxParamNumber = 9,
        Options = new string[] {"-type", "-o", "-priority" }
    )]
    [CommandAttribute(
        "vmop set-rule",
        Help = "COMMANDSetPlacementRestriction",
        Description = "TargetSetPlacementRestriction")]
    class SetPlacementRestriction : CommandBase
    {
        // Matches a whole argument of the form "(name)" with no whitespace inside and captures the
        // inner text as groupname, so "(grp1)" gives "grp1", while "(a b)" and "grp1" do not
        // match.
        private const string groupFormat = @"^\((?<groupname>\S*)\)$";
        private const string groupKey = "groupname";
        
        // Stays Pinned when -type is not given, so by default three positional parameters are
        // required.
        private RestrictionType type = RestrictionType.Pinned;
        // Starts with no bits set, collects the -o values in ParseParams, and receives the
        // SourceIsGroup and TargetIsGroup bits in Invoke.
        private RestrictionFlag flag;
        // Used as given when -priority is absent; an explicit value must lie from 1 to 4.
        private int priority = 1;

        // Shared by GetItemId, which uses it to detect a group name, and by
        // GetRestrictionGroupName, which uses it to strip the parentheses.
        private static Regex regex = new Regex(groupFormat);
        
        protected override bool ParseParams(string[] args)
        {
            // Accepts 2 or 3 positional parameters (solution path, source, optional target) at
            // this point; the exact count for the chosen type is checked after -type is parsed.
            if (CommandParams.Length < 2 || CommandParams.Length > 3)
            {
                ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            int cnt;

            if (OptionParamTable.ContainsKey("-type"))
            {
                // 配置ルールのType
                if (OptionParamTable["-type"].Length != 1)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-type");
                    return false;
                }
                // The value is lowered before matching, so "EQ" and "eq" both select Equal.
                switch (OptionParamTable["-type"][0].ToLower())
                {
                    case "pinned":
                        type = RestrictionType.Pinned;
                        break;
                    case "refused":
                        type = RestrictionType.Refused;
                        break;
                    case "eq":
                        type = RestrictionType.Equal;
                        break;
                    case "ne":
                        type = RestrictionType.NotEqual;
                        break;
                    case "hold":
                        type = RestrictionType.Hold;
                        break;
                    default:
                        ParameterCheckErrorString =
                            string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                                "-type",
                                OptionParamTable["-type"][0]);
                        return false;
                }
            }

            // オプションパラメータ：-type を元に引数のチェックを行う。
            switch (type)
            {
                // Pinned and Refused need a target, so exactly three positional parameters are
                // required; Equal, NotEqual and Hold take only the path and the source.
                case RestrictionType.Pinned:
                case RestrictionType.Refused:
                    if (CommandParams.Length != 3)
                    {
                        ParameterCheckErrorString =
                            string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                        return false;
                    }
                    break;
                case RestrictionType.Equal:
                case RestrictionType.NotEqual:
                case RestrictionType.Hold:
                    if (CommandParams.Length != 2)
                    {
                        ParameterCheckErrorString =
                            string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                        return false;
                    }
                    break;
            }

            // -o is rejected for every type except Pinned, including when Pinned is only the
            // default.
            if (OptionParamTable.ContainsKey("-o"))
            {
                // 配置ルールのFlag(typeがpinnedの場合のみ指定可能)
                if (type != RestrictionType.Pinned)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                            "Parameter", "-o");
                    return false;
                }

                if (OptionParamTable["-o"].Length < 1)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-o");
                    return false;
                }
                // Each value is ORed into flag, so "force weak" sets both bits, and a repeated
                // value changes nothing.
                for (cnt = 0; cnt < OptionParamTable["-o"].Length; cnt++)
                {
                    switch (OptionParamTable["-o"][cnt].ToLower())
                    {
                        case "force":
                            flag |= RestrictionFlag.Force;
                            break;
                        case "weak":
                            flag |= RestrictionFlag.Weak;
                            break;
                        default:
                            ParameterCheckErrorString =
                            string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                                "-o",
                                OptionParamTable["-o"][cnt]);
                            return false;
                    }
                }            
            }

            if (OptionParamTable.ContainsKey("-priority"))
            {
                // 優先度(typeがpinnedの場合のみ指定可能)
                if (type != RestrictionType.Pinned)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                            "Parameter", "-priority");
                    return false;
                }

                if (OptionParamTable["-priority"].Length != 1)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-priority");
                    return false;
                }

                // A value that is not a number or that overflows int ends up here and gets the
                // same error as an out-of-range value.
                try
                {
                    this.priority = int.Parse(OptionParamTable["-priority"][0]);
                }
                catch
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-priority");
                    return false;
                }
                
                // 優先度の上限値、下限値チェック
                if (this.priority < 1 || this.priority > 4)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-priority");
                    return false;
                }               
            }

            return true;
        }

        // Returns null after a successful call; a name that is not found or has the wrong type
        // raises ArgumentException before anything is sent.
        protected override string Invoke()
        {
            // FullPath
            string fullPath = CommandParams[0].Replace('/', '\\');
            string sourceName = CommandParams[1];
            string targetName = CommandParams.Length < 3 ? null : CommandParams[2];
            // Reads the whole group-view tree once; the same array is used for the model lookup,
            // for host path resolution and for the model-type checks.
            TreeNodeItem[] treeNode = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
            // 論理ソリューションの取得
            TreeNodeItem treeNodeItem = VmOperationUtility.GetModelNode(treeNode, ServerGroupType.VMServer, fullPath);

            bool sourceIsGroup;
            bool targetIsGroup;

            // The solution node's ID becomes the rule's GroupId, and it is also passed as the
            // running ID for the target, so a bare target host name is searched only among servers
            // of that node's parent group.
            Guid ownerId = treeNodeItem.Guid;
            // ソース
            Guid sourceId = GetItemId(treeNode, Guid.Empty, sourceName, out sourceIsGroup);
            // The source is looked up with Guid.Empty as the running ID, so a bare host name is
            // searched among all servers, and a group name is searched among Model-type
            // restriction groups.
            if (sourceId == Guid.Empty)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "SourceName", sourceName));
            }
            // A host source must sit in a VM-type model, and Equal never accepts a host source, so
            // an eq rule needs a group as source.
            if (!sourceIsGroup)
            {
                // 指定したグループがMachine配下にあるか確認
                ServerGroup serverGroup = Context.Instance.Proxy.GetGroupByServerDefinitionId(sourceId);
                Guid groupId = serverGroup.Identifier;
                if (!IsTargetModel(groupId, ServerGroupType.VM, treeNode) || 
                    this.type == RestrictionType.Equal)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "SourceName", sourceName));
                }
            }

            // ターゲットが指定されない場合は、targetのチェックはしない
            Guid targetId;
            // targetName is null only when two positional parameters were given, which ParseParams
            // allows just for Equal, NotEqual and Hold.
            if (targetName != null)
            {
                // ターゲット
                targetId = GetItemId(treeNode, ownerId, targetName, out targetIsGroup);
                if (targetId == Guid.Empty)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "TargetName", targetName));
                }
                // A host target must belong to a VMServer-type model; a group target is not
                // checked here.
                if (!targetIsGroup)
                {
                    // 指定したグループがHost配下にあるか確認
                    ServerGroup serverGroup = Context.Instance.Proxy.GetGroupByServerDefinitionId(targetId);
                    Guid groupId = serverGroup.Identifier;
                    if (!IsTargetModel(groupId, ServerGroupType.VMServer, treeNode))
                    {
                        throw new ArgumentException(
                            string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "TargetName", targetName));
                    }
                }
            }
            else
            {
                // With no target, the rule carries Guid.Empty as TargetId, and the TargetIsGroup
                // bit stays clear.
                targetId = Guid.Empty;
                targetIsGroup = false;
            }

            PlacementRestriction placementRestriction = new PlacementRestriction();

            // The group bits are added after the -o bits, so a Pinned rule can carry Force or Weak
            // together with SourceIsGroup.
            if (sourceIsGroup)
            {
                flag |= RestrictionFlag.SourceIsGroup;
            }
            if (targetIsGroup)
            {
                flag |= RestrictionFlag.TargetIsGroup;
            }

            placementRestriction.Identifier = Guid.Empty;
            placementRestriction.GroupId = ownerId;
            placementRestriction.SourceId = sourceId;
            placementRestriction.TargetId = targetId;
            placementRestriction.Type = type;
            placementRestriction.Flag = flag;
            placementRestriction.Priority = priority;
            // The whole rule goes out in this single call, and any exception from the proxy
            // reaches the caller.
            Context.Instance.Proxy.SetPlacementRestriction(placementRestriction);

            // 結果出力時は改行しない
            return null;
        }

        /// <summary>
        /// 名前からGuidを取得
        /// </summary>
        /// <param name="treeNode">論理ソリューション</param>
        /// <param name="name">仮想ホスト、または再起動グループのフルパス</param>
        /// <param name="isGroup">再起動グループかどうか</param>
        /// <returns>再起動グループ、または仮想ホストID</returns>
        internal static Guid GetItemId(TreeNodeItem[] treeNode, Guid runningId, string name, out bool isGroup)
        {
            // isGroup is set before the null check so that the out parameter is assigned on every
            // path.
            isGroup = false;
            if (name == null) return Guid.Empty;

            // IDの取得
            string paramName = name.Replace('/', '\\');
            // Both "/" and "\" act as separators, so "rack1/host01" becomes ["rack1", "host01"].
            string[] path = paramName.Split('\\');

            // 仮想ホストを再起動グループの有無確認
            isGroup = path.Length == 1 ? regex.IsMatch(name) : false;
            // Only a single-segment name can be a group, so "(grp)" skips the host search, while
            // "rack1/(grp)" is treated as a host path.
            Guid hostId = Guid.Empty;
            if (!isGroup)
            {
                // 実行中ホストからのホスト名指定
                if (runningId != Guid.Empty && path.Length == 1)
                {
                    // With a running ID and a single segment, the host is searched among the
                    // servers of the running node's parent group instead of among all servers.
                    Guid parentId = Context.Instance.Proxy.GetParentGroup(runningId).Identifier;
                    List<ServerDefinition> srvHost = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(parentId);
                    hostId = SearchHostId(path[0], srvHost);
                }
                else
                {
                    // Otherwise a multi-segment path is resolved from the tree root, or a bare
                    // name is matched against every server definition.
                    hostId = GetHostId(path, treeNode);
                }
            }

            // Id情報が取得できない場合、再起動グループとして取得する
            // または、Flagに再起動グループが設定されている場合
            if (isGroup || hostId == Guid.Empty)
            {
                // Both a parenthesized name and a host name that matched nothing are searched as
                // restriction groups, under the running ID with Host type, or under Guid.Empty
                // with Model type when no running ID is given.
                RestrictionGroup restrictionGroup =
                    GetRestrictionGroup(runningId, runningId == Guid.Empty ? RestrictionGroupType.Model : RestrictionGroupType.Host, name);
                if (restrictionGroup != null) hostId = restrictionGroup.Identifier;
                // isGroup becomes true even when no group was found; hostId then stays Guid.Empty,
                // and Invoke reports the name as not found.
                isGroup = true;
            }
            return hostId;
        }

        private static string GetRestrictionGroupName(string inputName)
        {
            // A name without parentheses is returned unchanged, so a failed host name is searched
            // as a group under the same text.
            if (!regex.IsMatch(inputName)) return inputName;
            Match match = regex.Match(inputName);
            return match.Groups[groupKey].Value;
        }

        private static RestrictionGroup GetRestrictionGroup(Guid parentId, RestrictionGroupType type, string name)
        {
            string searchName = GetRestrictionGroupName(name);
            // Lists the restriction groups of the given parent and type, and lets
            // VmOperationUtility pick the one whose name matches.
            RestrictionGroup selectRestrictionGroup =
                VmOperationUtility.SelectRestrictionGroup(
                    Context.Instance.Proxy.EnumerateRestrictionGroup(parentId, type), searchName);
            return selectRestrictionGroup;
        }

        /// <summary>
        /// 指定したフルパスに存在するTreeNodeItemを返す。
        /// </summary>
        /// <param name="fullPath">フルパス</param>
        /// <param name="treeNodeItem">取得対象のTreeNodeItemが存在する配列</param>
        /// <returns>フルパスに存在するTreeNodeItem</returns>
        private static TreeNodeItem GetTargetPath(string[] fullPath, TreeNodeItem[] treeNodeItem)
        {
            // Starts at the root (Guid.Empty) and, for each segment, searches the children of the
            // node found by the previous segment.
            Guid currentId = Guid.Empty;
            int count = 0;
            TreeNodeItem targetNode = null;
            foreach (string name in fullPath)
            {
                currentId = Utility.SearchNode(name, currentId, treeNodeItem, out count, out targetNode);
            }

            // count is overwritten on each step, so only duplicates of the final segment's name
            // raise DuplicateSpecify.
            if (count > 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", targetNode.Name));
            }

            return targetNode;
        }

        /// <summary>
        /// パスを指定して、物理サーバーのIDを取得する。
        /// </summary>
        /// <param name="path">アプリケションノードのフルパス</param>
        /// <returns>物理サーバーのID</returns>
        private static Guid GetHostId(string[] path, TreeNodeItem[] treeNodeAll)
        {
            string hostName;
            List<ServerDefinition> hostList = null;

            // For ["rack1", "host01"], the parent path ["rack1"] is resolved to a node, and only
            // the servers of that group are searched for "host01".
            if (path.Length > 1)
            {
                hostName = path[path.Length - 1];

                string[] targetFullPath = new string[path.Length - 1];
                Array.Copy(path, targetFullPath, path.Length - 1);
                TreeNodeItem parentNode = GetTargetPath(targetFullPath, treeNodeAll);
                // An unresolved parent path returns Guid.Empty, which makes GetItemId fall back to
                // a restriction group lookup.
                if (parentNode == null)
                {
                    return Guid.Empty;
                }

                hostList = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(parentNode.Guid);
            }
            else
            {
                hostName = path[0];
                // A single segment with no running ID is matched against every server definition.
                hostList = Context.Instance.Proxy.EnumerateServerDefinition();
            }

            return SearchHostId(hostName, hostList);
        }

        private static Guid SearchHostId(string hostName, List<ServerDefinition> hostList)
        {
            // Compares whole host names ignoring case, so "HOST01" matches "host01" but "host0"
            // does not.
            List<ServerDefinition> serverList = hostList.FindAll
                (host => hostName.Equals(host.HostName, StringComparison.OrdinalIgnoreCase));
            if (serverList == null || serverList.Count == 0)
            {
                return Guid.Empty;
            }
            else if (serverList.Count > 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", hostName));
            }

            return serverList[0].Identifier;
        }

        /// <summary>
        /// 指定したグループが指定したモデルに属しているか確認する。
        /// </summary>
        /// <param name="ownerId">グループID</param>
        /// <param name="targetModelType">配置ルールが適用されるモデル</param>
        /// <param name="treeNodeAll">物理サーバーが存在するツリーのノード配列</param>
        /// <returns>属している場合はtrue</returns>
        private bool IsTargetModel(Guid ownerId, ServerGroupType targetModelType, TreeNodeItem[] treeNodeAll)
        {
            TreeNodeItem node = null;
            TreeNodeItem parentNode = null;

            // Category and General are refused as model types before the tree is scanned.
            if (
                targetModelType == ServerGroupType.Category ||
                targetModelType == ServerGroupType.General
            )
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "MachineType", targetModelType));
            }

            // In one pass this records the node whose ID equals ownerId and stops at the first
            // node whose parent is ownerId; that child's GroupType decides the result.
            foreach (TreeNodeItem item in treeNodeAll)
            {
                if (item.Guid == ownerId)
                {
                    parentNode = item;
                }

                if (item.ParentId == ownerId)
                {
                    node = item;
                    break;
                }
            }

            // 対象がホストグループの場合は、ノードの取得に失敗するため
            if (node == null) node = parentNode;
            // When ownerId has no child in the tree, the group node's own GroupType is compared;
            // for example, a group of type VMServer passes the target check in Invoke.
            return node.GroupType == targetModelType;
        }
    }
}
