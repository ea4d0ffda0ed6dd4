/*
 * Applies a stored home position, chosen by the required -key value, to a group or VM server node
 * found by path. An optional second positional names a source host, which is resolved relative to
 * the node's manager. ParseParams checks the counts and stores the keyword. Invoke resolves and
 * validates the node and sends its Guid, the resolved host id and the keyword to
 * ApplyHomePosition.
 */
using System;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.VM
{
	[Command(
		"vmop apply-position",
		Help = "COMMANDApplyHomePosition",
		Description = "TargetApplyHomePosition")]
	[CommandConstants(
		Options = new[] {"-key" },
		MinParamNumber = 3, MaxParamNumber = 4)]
	class ApplyHomePosition : CommandBase
	{
		// Set only from -key, which ParseParams requires.
		private string keyword;

		protected override bool ParseParams(string[] args)
		{
			// One or two positionals: the group path and an optional source host.
			if (this.CommandParams.Length < 1 || this.CommandParams.Length > 2)
			{
				ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
				return false;
			}

			// -key must be present with exactly one value; a missing -key is reported as an
			// invalid value.
			if (this.OptionParamTable.ContainsKey("-key"))
			{
				if (this.OptionParamTable["-key"].Length != 1)
				{
					ParameterCheckErrorString =
						string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-key");
					return false;
				}

				this.keyword = this.OptionParamTable["-key"][0];
			}
			else
			{
				ParameterCheckErrorString =
					string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-key");
				return false;
			}

			return true;
		}

		protected override string Invoke()
		{
			Guid sourceManagerId;
			Guid managerId;
			Guid targetHostId = Guid.Empty;
			Guid sourceHostId = Guid.Empty;
			string retUuid;
			// Slashes become backslashes, so "a/b" is looked up as "a\b".
			string path = this.CommandParams[0].Replace('/', '\\');

			TreeNodeItem[] treeNodeAll = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
			// select node
			TreeNodeItem selectedTreeNode = SelectGroupNode(treeNodeAll, path);
			// The selected node's Guid is always the target sent to ApplyHomePosition; managerId
			// and targetHostId serve only to resolve the source host.
			sourceManagerId = selectedTreeNode.Guid;
			// Searching VMServer.
			if (selectedTreeNode.GroupType == ServerGroupType.General)
			{
				// A General group is its own manager. Any other node is treated as a host under
				// its parent, which becomes the manager.
				managerId = sourceManagerId;
			}
			else
			{
				managerId = selectedTreeNode.ParentId;
				targetHostId = sourceManagerId;
			}

			// Without a second positional, sourceHostId stays Guid.Empty.
			if (this.CommandParams.Length > 1)
			{
				sourceHostId = VmOperationUtility.GetSourceHostId(treeNodeAll, this.CommandParams[1], managerId, targetHostId);
			}

			retUuid = Context.Instance.Proxy.ApplyHomePosition(sourceManagerId, sourceHostId, this.keyword);
			return retUuid;
		}

		// Finds the node with any group type, then requires that it, or one of its children, be
		// VM-related.
		private TreeNodeItem SelectGroupNode(TreeNodeItem[] treeNode, string groupName)
		{
			TreeNodeItem selectedGroupNode = VmOperationUtility.SelectGroupNode(treeNode, groupName, ServerGroupType.Unknown);
			ValidateGroupNodeType(selectedGroupNode, treeNode);

			return selectedGroupNode;
		}

		// Accepts a node that is itself a VM or VMServer node, or one that has at least one direct
		// child of either type; otherwise it throws TypeError.
		private void ValidateGroupNodeType(TreeNodeItem groupNode, TreeNodeItem[] treeNodeAll)
		{
			if (groupNode.GroupType == ServerGroupType.VM || groupNode.GroupType == ServerGroupType.VMServer)
			{
				return;
			}

			// Only direct children, those whose ParentId is the node, are checked, not deeper
			// descendants.
			foreach (TreeNodeItem treeItem in treeNodeAll)
			{
				if (treeItem.ParentId == groupNode.Guid)
				{
					if (treeItem.GroupType == ServerGroupType.VM || treeItem.GroupType == ServerGroupType.VMServer)
					{
						return;
					}
				}
			}
			throw new ArgumentException(
				string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupName", groupNode.Name));
		}
	}
}
