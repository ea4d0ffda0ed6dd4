using System;
using System.Globalization;
using System.Collections.Generic;
using System.ServiceModel;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Group
{
	/// <summary>
	/// Group deletion class of ssc command line tool.
	/// </summary>
	/// <remarks>
	/// Group deletion class of ssc command line tool.
	/// </remarks>
	[CommandConstants(MinParamNumber = 1)]
	[Command("delete group", Help = "COMMANDDeleteGroup", Description = "TargetDeleteGroup")]
	[Command("del group", Alias = "delete group")]
	[Command("deletegroup", Alias = "delete group")]
	[Command("delgroup", Alias = "delete group")]
	[Command("remove group", Alias = "delete group")]
	[Command("removegroup", Alias = "delete group")]
	class DeleteGroup : CommandBase
	{
		/// <summary>
		/// Group name list deleted.
		/// </summary>
		/// <remarks>
		/// Group name list deleted.
		/// </remarks>
		private List<string> groupList = new List<string>();

		/// <summary>
		/// Determination of whether deletion processing is confirmed.
		/// </summary>
		/// <remarks>
		/// Determination of whether deletion processing is confirmed.
		/// </remarks>
		private bool confirm = false;

		/// <summary>
		/// Character string of parameter of group.
		/// </summary>
		/// <remarks>
		/// Character string of parameter of group.
		/// </remarks>
		private string groupPath;

		/// <summary>
		/// Parameter confirmation before command carries out.
		/// </summary>
		/// <param name="args">
		/// Parameter carried out at the time of command execution.
		/// </param>
		/// <returns>
		/// Result of parameter verification is returned.
		/// It returns True, if it is satisfied.
		/// It returns the error contents to ParameterCheckErrorString and returns False, when unsatisfied.
		/// </returns>
		/// <remarks>
		/// Parameter confirmation before command carries out.
		/// </remarks>
		protected override bool ParseParams(string[] args)
		{
			Logger.StartMessage();

			// Reset state so that a second parse on the same instance starts from an empty list
			// and with confirmation off.
			groupList.Clear();
			confirm = false;

			foreach (string arg in args)
			{
				if (arg.ToLower(CultureInfo.CurrentCulture) == "-i")
				{
					Utility.CheckFlg(ref confirm, arg);
				}
				else
				{
					// Slashes become backslashes before the view check, so "a/b" and "a\b" name
					// the same group and count as one duplicate.
					groupPath = Utility.CheckView(arg.Replace("/", "\\"), ViewType.GroupView);

					// Names are compared in lower case, so "Web" and "web" are rejected as the
					// same group given twice.
					if (groupList.Contains(groupPath.ToLower(CultureInfo.CurrentCulture)))
					{
						ParameterCheckErrorString =
							string.Format(CultureInfo.CurrentCulture , Resource.ParameterAlreadySpecify, "GroupName", arg);
						return false;
					}
					groupList.Add(groupPath.ToLower(CultureInfo.CurrentCulture));
				}
			}

			//Check the number of designation
			if (groupList.Count < 1)
			{
				// A call with only "-i" and no group name ends here, because at least one group
				// name is required.
				ParameterCheckErrorString =
					string.Format(CultureInfo.CurrentCulture , Resource.NotOmissible, "GroupName");
				return false;
			}
			Logger.CompleteMessage();
			return true;
		}

		/// <summary>
		/// Group deletion processing.
		/// </summary>
		/// <returns>
		/// Execution result character string.
		/// </returns>
		/// <remarks>
		/// Group deletion processing.
		/// </remarks>
		protected override string Invoke()
		{
			Logger.StartMessage();

			UniversalConnectorServerClient client = Context.Instance.Proxy;

			// A confirmation message is displayed.
			if (confirm)
			{
				Console.WriteLine(Resource.Confirmation);
				string answer = Console.ReadLine();
				// Anything except "y" in any case stops the run, and so does end of input (null).
				// Nothing is deleted in that case.
				if (answer == null || !answer.Equals("y", StringComparison.CurrentCultureIgnoreCase))
				{
					Console.WriteLine(Resource.Break);
					return null;
				}
				else
				{
					Console.WriteLine(Resource.Continue);
				}
			}

			ServerGroup group;

			foreach (string groupName in this.groupList)
			{
				try
				{
					group = client.QueryGroupByPath(ViewType.GroupView, groupName);

					// A container is reported with the same not-found message as a missing name,
					// so it cannot be deleted through this command.
					if (group.SubType == ServerGroupSubType.Container)
					{
						throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
							Resource.NotFound,
							"GroupName",
							groupName));
					}

					// Groups are deleted one at a time in the given order. If a later name fails,
					// the groups already deleted stay deleted.
					client.DeleteGroup(group.Identifier);
				}
				catch (FaultException<ArgumentException>)
				{
					// A server fault for an unknown path is turned into a local ArgumentException
					// that names the group being processed.
					throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
						Resource.NotFound,
						"GroupName",
						groupName));
				}
			}


			Logger.CompleteMessage();
			return null;
		}
	}
}
