/*
 * Deletes virtual machine placement rules from a VM server group. It removes either one
 * source-to-target rule or, with -all, every rule in the group, optionally narrowed to one host.
 * ParseParams only records whether -all was given. Invoke resolves the group from the group view
 * tree, then either hands off to DeleteAll, or resolves the source and optional target, collects
 * the group's matching rule details and deletes them in one call. Name lookups go through
 * SetPlacementRestriction.GetItemId, and an unresolved name raises ArgumentException before the
 * delete request is made.
 */
using System;
using System.Collections.Generic;

using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;


namespace ZenvoNor.Tools.VM
{
    [Command("vmop delete-rule", Help = "COMMANDDeletePlacementRestriction", Description = "TargetDeletePlacementRestriction")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3, Options = new string[] { "-all" })]
    class DeletePlacementRestriction : CommandBase
    {
        #region Field
        // Set by ParseParams when -all is present; Invoke reads it to choose between DeleteAll and
        // single-rule deletion.
        bool isAll;
        #endregion
        protected override bool ParseParams(string[] args)
        {
            this.isAll = false;
            if (CommandParams.Length < 1)
            {
                this.ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            // -all is a bare switch: any value attached to it fails parsing with
            // IllegalValueError.
            if (OptionParamTable.ContainsKey("-all"))
            {
                string[] options = OptionParamTable["-all"];
                if (options.Length != 0)
                {
                    ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-all");
                    return false;
                }
                this.isAll = true;
            }
            return true;
        }

        protected override string Invoke()
        {
            // The first parameter is the group name in both modes; it is resolved among VM server
            // groups, and its Guid scopes the later lookups.
            string GroupName = CommandParams[0];

            //  グループ情報を取得
            TreeNodeItem[] treeNode = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
            TreeNodeItem groupItem = VmOperationUtility.GetModelNode(treeNode, ServerGroupType.VMServer, GroupName);
            Guid groupId = groupItem.Guid;

            if (this.isAll)
            {
                return this.DeleteAll(groupId, treeNode);
            }
            else
            {
                // In single-rule mode the parameters are [group, source, target?]; with only two
                // parameters TargetName is null.
                string SourceName = CommandParams[1];
                string TargetName = CommandParams.Length > 2 ? CommandParams[2] : null;

                bool overlapsSource;
                // The source is looked up with Guid.Empty as the scope, while the target below is
                // looked up under groupId; the overlap flags are not read.
                Guid srcId = SetPlacementRestriction.GetItemId(treeNode, Guid.Empty, SourceName, out overlapsSource);
                if (srcId == Guid.Empty)
                {
                    throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "SrcName", SourceName));
                }
                Guid tgtId;
                bool overlapsTarget;
                // Without a target, tgtId is Guid.Empty, so the loop below only matches details
                // whose TargetId equals Guid.Empty as well.
                if (TargetName == null)
                {
                    tgtId = Guid.Empty;
                    overlapsTarget = false;
                }
                else
                {
                    tgtId = SetPlacementRestriction.GetItemId(treeNode, groupId, TargetName, out overlapsTarget);
                    if (tgtId == Guid.Empty)
                    {
                        throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "TargetName", TargetName));
                    }
                }

                //  指定したグループ内のPlacementRestrictionDetailと比較
                List<Guid> deleteIdList = new List<Guid>();
                // Both identifiers must match exactly: source A with target B deletes only A=>B
                // details, not B=>A and not A without a target.
                foreach (PlacementRestrictionDetail item in Context.Instance.Proxy.EnumeratePlacementRestrictionDetailByGroupId(groupId))
                {
                    if ((srcId == item.SourceId) && (tgtId == item.TargetId))
                    {
                        deleteIdList.Add(item.Identifier);
                    }
                }

                // No match raises NotFound naming the pair as "source=>target", with "{empty}" in
                // place of an omitted target.
                if (deleteIdList.Count == 0)
                {
                    var notFoundArg = string.Format("{0}=>{1}", SourceName, (TargetName == null) ? "{empty}" : TargetName);
                    throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "PlacementRestriction", notFoundArg));
                }

                //  指定したグループから配置ルールを削除
                Context.Instance.Proxy.DeletePlacementRestriction(deleteIdList.ToArray());

                return null;
            }

        }

        // Walks the path segments in order, each SearchNode call starting from the Guid found for
        // the previous one, so ["a","b"] finds b beneath a. Only the hit count of the last segment
        // is checked, and more than one hit raises DuplicateSpecify.
        private TreeNodeItem GetTargetPath(string[] fullPath, TreeNodeItem[] treeNodeItem)
        {
            Guid guid = Guid.Empty;
            int hitCount = 0;
            TreeNodeItem item = null;
            foreach (string path in fullPath)
            {
                guid = Util.Utility.SearchNode(path, guid, treeNodeItem, out hitCount, out item);
            }
            if (hitCount > 1)
            {
                throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", item.Name));
            }
            return item;
        }

        // The last element is the host name and the ones before it form a group path. With one
        // element, all server definitions are searched; otherwise only those of the resolved
        // group, and an unresolved group returns Guid.Empty.
        private Guid GetHostId(string[] path, TreeNodeItem[] treeNodeAll)
        {
            Guid hostId = Guid.Empty;
            string hostName = "";
            List<ServerDefinition> serverDef = null;
            if (path.Length > 1)
            {
                hostName = path[path.Length - 1];
                string[] groupPath = new string[path.Length - 1];
                Array.Copy(path, groupPath, (path.Length - 1));
                TreeNodeItem groupNode = this.GetTargetPath(groupPath, treeNodeAll);
                if (groupNode == null)
                {
                    return hostId;
                }
                
                serverDef = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(groupNode.Guid);
            }
            else
            {
                hostName = path[0];
                serverDef = Context.Instance.Proxy.EnumerateServerDefinition();
            }

            return this.SearchHostId(hostName, serverDef);
        }

        // Host names compare case-insensitively: no match gives Guid.Empty, two or more throw
        // DuplicateSpecify, exactly one gives its Identifier.
        private Guid SearchHostId(string hostName, List<ServerDefinition> hostList)
        {
            List<ServerDefinition> id = hostList.FindAll((ServerDefinition host) =>
            {
                return hostName.Equals(host.HostName, StringComparison.OrdinalIgnoreCase);
            });

            if ((id == null) || (id.Count == 0))
            {
                return Guid.Empty;
            }
            if (id.Count > 1)
            {
                throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "HostName", hostName));
            }
            return id[0].Identifier;

        }

        // When a second parameter is given, the host is looked up first across the whole tree,
        // then within the group, and NotFound is thrown only if both fail. Without it, hostId
        // stays Guid.Empty and is passed to DeletePlacementRestrictionByGroupId as is.
        private string DeleteAll(Guid groupId, TreeNodeItem[] treeNode)
        {
            Guid hostId = Guid.Empty;
            if (CommandParams.Length > 1)
            {
                var hostName = CommandParams[1];
                bool overlapsSource;

                hostId = SetPlacementRestriction.GetItemId(treeNode, Guid.Empty, hostName, out overlapsSource);
                if (hostId == Guid.Empty)
                {
                    hostId = SetPlacementRestriction.GetItemId(treeNode, groupId, hostName, out overlapsSource);
                }
                if (hostId == Guid.Empty)
                {
                    throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "SourceName", hostName));
                }
            }

            Logger.DebugLogging(" * Group Id : " + groupId.ToString());
            Logger.DebugLogging(" * Host Id  : " + hostId.ToString());

            Context.Instance.Proxy.DeletePlacementRestrictionByGroupId(groupId, hostId);

            return null;
        }

    }
}
