/*
 * Adds members to a named restriction group under a group in the group view. The group is found
 * from the first positional and the restriction group by name within it. Every remaining
 * positional is a member location. The new members are merged with the group's current definitions
 * and the full list is written back with SetRestrictionGroup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    [Command(
        "vmop add-member",
        Help = "COMMANDAddMemberToRestrictionGroup",
        Description = "TargetAddMemberToRestrictionGroup")]
    [CommandConstants(MinParamNumber = 3)]
	internal class AddMemberToRestrictionGroup : CommandBase
    {
        private string groupName;
        private string restGroupName;
        /// <summary>
        /// Every positional after the first two; with five positionals it holds the last three.
        /// </summary>
        private string[] addMemberLocations;

        protected override bool ParseParams(string[] args)
        {
            // Check argument count
            if (CommandParams.Length < 3)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // Initialize Fields
            this.groupName = CommandParams[0].Replace('/', '\\');
            // The restriction group name is used as given, while the group path has its slashes
            // turned into backslashes.
            this.restGroupName = CommandParams[1];
            // Copies indexes 2 onward, so "g r a b" gives the locations ["a","b"].
            this.addMemberLocations = new string[this.CommandParams.Length - 2];
			Array.Copy(this.CommandParams, 2, this.addMemberLocations, 0, this.CommandParams.Length - 2);

            return true;
        }

        protected override string Invoke()
        {
            // Get group node
            TreeNodeItem[] allTreeItems = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
            // The whole group-view tree is fetched once and reused both to find the group and to
            // resolve member locations.
            TreeNodeItem groupNode = VmOperationUtility.GetGroupForRestrictionGroup(allTreeItems, groupName);

            // Get restriction group
            RestrictionGroup[] restrictionGroups = Context.Instance.Proxy.EnumerateRestrictionGroup(groupNode.Guid,RestrictionGroupType.None);
            RestrictionGroup restrictionGroup = VmOperationUtility.SelectRestrictionGroup(restrictionGroups, restGroupName);

            // An unknown restriction group name throws NotFound.
            if (restrictionGroup == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "RestrictionGroupName", restGroupName));
            }

            // Get ResourceId map for regisered members and append it to array.
            Dictionary<Guid, string> newMemberMap = VmOperationUtility.GetMemberMap(allTreeItems, groupNode, addMemberLocations);
            // Keys of the new member map start the list, so new members come first.
            List<Guid> memberResIds = new List<Guid>(newMemberMap.Keys);

            ServerDefinition[] restDefinitions = Context.Instance.Proxy.EnumerateServerDefinitionByRestrictionGroup(restrictionGroup.Identifier);
            // Existing members are appended only if not already among the new ones, so current
            // members are kept and none is listed twice.
            foreach (ServerDefinition restDefinition in restDefinitions)
            {
                if (!newMemberMap.ContainsKey(restDefinition.Identifier))
                {
                    memberResIds.Add(restDefinition.Identifier);
                }
            }

            // Sends the full merged member list, not just the additions, and returns null.
            Context.Instance.Proxy.SetRestrictionGroup(restrictionGroup.Identifier, groupNode.Guid, null, memberResIds.ToArray());
            return null;
        }
    }
}
