/*
 * Turns on placement rules for a VM server group. The group name is resolved from the group view
 * tree, and the PlacementRestriction optimized-placement option is set to Enabled. Apart from that
 * value, this follows the same steps as DisablePlacementRestriction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    [Command("vmop enable-rule", Help = "COMMANDEnablePlacementRestriction", Description = "TargetEnablePlacementRestriction")]
    [CommandConstants(MinParamNumber=1, MaxParamNumber=1)]
    class EnablePlacementRestrinction : CommandBase
    {
        #region implemented base class

        protected override bool ParseParams(string[] args)
        {
            // Any option fails the parse with InvalidValueError; the single group name is the only
            // input.
            if (OptionParamTable.Count > 0)
            {
                this.ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "GroupName");
                return false;
            }
            return true;
        }
        
        protected override string Invoke()
        {
            string GroupName = CommandParams[0];

            //  グループ情報を取得
            TreeNodeItem[] treeNode = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
            TreeNodeItem groupItem = VmOperationUtility.GetModelNode(treeNode, ServerGroupType.VMServer, GroupName);
            Guid groupId = groupItem.Guid;

            //  Placementルールの適用を有効にする
            Dictionary<string, string> OptParam = new Dictionary<string, string>();
            // The dictionary holds a single key-value pair, so only the PlacementRestriction
            // setting is sent for the group.
            OptParam.Add("PlacementRestriction", "Enabled");
            Context.Instance.Proxy.SetOptimizedPlacement(groupId, OptParam);

            return null;
        }

        #endregion
    }
}
