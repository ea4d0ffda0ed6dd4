/*
 * Applies the optimized placement rule to a VM server node found by path in the group view,
 * optionally limited to one host named by the second positional. It returns the task id from the
 * proxy.
 */
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.VM
{
    [Command(
        "vmop apply-rule",
        Help = "COMMANDApplyPlacementRestriction",
        Description = "TargetApplyPlacementRestriction")]
    [CommandConstants(
        MinParamNumber = 1, MaxParamNumber = 2)]
	internal class ApplyPlacementRestriction : CommandBase
    {

        /// <summary>
        /// Parsing is left to CommandBase; CommandParams[0] is read as the path without further
        /// checks here.
        /// </summary>
        protected override string Invoke()
        {
            string path = this.CommandParams[0];
            TreeNodeItem[] tnd = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
            // The node is resolved as a VMServer model node, and its Guid is used as the manager
            // id.
            TreeNodeItem selectedNode = VmOperationUtility.GetModelNode(tnd, ServerGroupType.VMServer, path);
            Guid managerId = selectedNode.Guid;
            Guid targetHostId = Guid.Empty;

            // The host is resolved under the node's parent with the node itself as target host;
            // without it, targetHostId stays Guid.Empty.
            if (this.CommandParams.Length > 1)
            {
                targetHostId = VmOperationUtility.GetSourceHostId(tnd, this.CommandParams[1], selectedNode.ParentId, selectedNode.Guid);
            }

            string taskId = Context.Instance.Proxy.ApplyOptimizedPlacementRule(managerId, targetHostId);
            return taskId;
        }
    }
}
