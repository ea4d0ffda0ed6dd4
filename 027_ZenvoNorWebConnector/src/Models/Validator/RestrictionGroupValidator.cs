/*
 * Checks an UpdateOrCreateRestrictionGroup request. A missing body is a bad request, and Group
 * must not be blank.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class RestrictionGroupValidator
	{
		public static void Validate(this UpdateOrCreateRestrictionGroup model)
		{
			// Model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// Group
			model.Group.ValidateNotBlank("Group");
		}
	}
}
