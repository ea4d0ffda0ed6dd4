/*
 * Three group-detail operations cover successive API version ranges. Each subclass overrides
 * InvokeImpl to call the matching GetGroupDetail, GetGroupDetail2 or GetGroupDetail3 on the group
 * logic.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Groups;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.Groups
{
	[SupportedVersion(ApiVersion.v20110902, ApiVersion.v20110902)]
	class GetGroupDetail : WebOperationBase<GroupDetail>
	{
		public string Group { get; set; }

		/// <summary>
		/// Leaves Group null; only the base InvokeImpl turns a blank group into 400.
		/// </summary>
		public GetGroupDetail() { }

		public GetGroupDetail(string group)
		{
			Group = group;
		}

		internal override GroupDetail InvokeImpl()
		{
			if (Group.IsBlank())
			{
				throw new HttpBadRequestException("Missing group parameter.");
			}

			Logger.Info("Group = {0}", Group);
			IGroupLogic groupLogic = LogicFactory.Get<IGroupLogic>();
			return groupLogic.GetGroupDetail(Group);
		}
	}

	[SupportedVersion(ApiVersion.v20120304, ApiVersion.v20121020)]
	class GetGroupDetail2 : GetGroupDetail
	{
		public GetGroupDetail2() { }

		public GetGroupDetail2(string group)
			: base(group)
		{
		}

		/// <summary>
		/// Replaces the base body entirely, including the blank-group check, so a blank Group goes
		/// straight to the logic call.
		/// </summary>
		internal override GroupDetail InvokeImpl()
		{
			Logger.Info("Group = {0}", Group);
			IGroupLogic groupLogic = LogicFactory.Get<IGroupLogic>();
			return groupLogic.GetGroupDetail2(Group);
		}
	}

	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class GetGroupDetail3 : GetGroupDetail2
	{
		public GetGroupDetail3() { }

		public GetGroupDetail3(string group)
			: base(group)
		{
		}

		/// <summary>
		/// Same shape as GetGroupDetail2 but with the third logic call; the blank check is skipped
		/// here too.
		/// </summary>
		internal override GroupDetail InvokeImpl()
		{
			Logger.Info("Group = {0}", Group);
			IGroupLogic groupLogic = LogicFactory.Get<IGroupLogic>();
			return groupLogic.GetGroupDetail3(Group);
		}
	}
}
