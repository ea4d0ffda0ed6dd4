using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
	/// <summary>
	/// This is a command class for 'create-restriction-group' command.
	/// </summary>
	[Command("vmop create-group", Help = "COMMANDCreateRestrictionGroup", Description = "TargetCreateRestrictionGroup")]
	[CommandConstants(MinParamNumber = 2, MaxParamNumber = 2)]
	class CreateRestrictionGroup : CommandBase
	{
		/// <summary>groupName is a name of server group to be restricted.</summary>
		private string groupName;
		/// <summary>restGroupName is a new server group to be created and restricted.</summary>
		private string restGroupName;

		/// <summary>
		/// Parse and check command-line parameters.
		/// </summary>
		/// <param name="args">The array of parameters.</param>
		/// <returns>Whether the specified parameters is OK or not.</returns>
		protected override bool ParseParams(string[] args)
		{
			// If parameter is wrong, error.
			if (this.CommandParams.Length != 2)
			{
				this.ParameterCheckErrorString = String.Format(
					CultureInfo.CurrentCulture,
					Resource.ParameterNumberError);
				return false;
			}

			// Slashes become backslashes to match the group-view path form.
			this.groupName = this.CommandParams[0].Replace('/', '\\');
			this.restGroupName = this.CommandParams[1];
			return true;
		}

		/// <summary>
		/// Execute command.
		/// </summary>
		/// <returns>Result of command.</returns>
		protected override string Invoke()
		{
			var nodes = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);
			// A missing group is left for GetGroupForRestrictionGroup to report; its result is
			// used without a null check.
			var group = VmOperationUtility.GetGroupForRestrictionGroup(nodes, this.groupName);
			// The empty first id together with the empty machine list makes the call create a new
			// restriction group under the found group with no members yet.
			Context.Instance.Proxy.SetRestrictionGroup(Guid.Empty, group.Guid,
				this.restGroupName, new Guid[] { });
			return null;
		}
	}
}
