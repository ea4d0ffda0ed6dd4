/*
 * Deletes a group by name, rejecting a blank name with 400, and answers 204 with no body; errors
 * from the group logic propagate.
 */
using System.Net;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.Groups
{
	[SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
	class DeleteGroup : WebOperationBase<object>
	{
		public string Group { get; set; }

		public DeleteGroup(string group)
		{
			Group = group;
		}

		internal override object InvokeImpl()
		{
			if (Group.IsBlank())
			{
				throw new HttpBadRequestException("Missing group parameter.");
			}

			Logger.Info("Group = {0}", Group);
			IGroupLogic groupLogic = LogicFactory.Get<IGroupLogic>();
			groupLogic.DeleteGroup(Group);
			// The status is set only after DeleteGroup returns, so a failing delete does not
			// report 204.
			HttpStatusCode = HttpStatusCode.NoContent;
			return null;
		}
	}
}
