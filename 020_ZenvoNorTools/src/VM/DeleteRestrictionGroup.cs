/*
 * Deletes one restriction group, found by name under a given group. ParseParams stores the two
 * positional names. Invoke resolves the group from the group view tree, looks the name up among
 * that group's restriction groups and deletes the match by identifier, raising NotFound when
 * nothing matches.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.VM
{
    [CommandConstants(MinParamNumber=2,MaxParamNumber=2 )]
    [Command("vmop delete-group", Help = "COMMANDDeleteRestrictionGroup", Description = "TargetDeleteRestrictionGroup")]
    class DeleteRestrictionGroup : CommandBase
    {
        #region Field
        string groupName;
        string restGroupName;
        #endregion
        #region implemented base class

        protected override bool ParseParams(string[] args)
        {
            // Exactly two parameters: a group path, then a restriction group name. "/" in the path
            // is turned into "\" before the tree lookup.
            if (CommandParams.Length != 2)
            {
                ParameterCheckErrorString = string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // GroupName () delmiter "/"
            groupName = CommandParams[0].Replace('/', '\\');
            restGroupName = CommandParams[1];

            return true;
        }

        protected override string Invoke()
        {
            TreeNodeItem[] treeNodeItem = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);

            // GroupName
            TreeNodeItem groupNode = VmOperationUtility.GetGroupForRestrictionGroup(treeNodeItem, this.groupName);
            // RestrictionGroupType.None is passed as the type filter; a null selection is reported
            // as NotFound below.
            RestrictionGroup rest = VmOperationUtility.SelectRestrictionGroup(Context.Instance.Proxy.EnumerateRestrictionGroup(groupNode.Guid, RestrictionGroupType.None), this.restGroupName);
            if (rest == null)
            {
                throw new ArgumentException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Resource.NotFound, "RestrictionGroupName", restGroupName));
            }

            Context.Instance.Proxy.DeleteRestrictionGroup(rest.Identifier);
            return null;
        }
        #endregion
    }
}
