/*
 * Checks an ApplyPlacementRestriction request. A missing body is a bad request, and Group must not
 * be blank.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class ApplyPlacementRestrictionValidator
	{
		public static void Validate(this ApplyPlacementRestriction model)
		{
			// Model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// Group
			model.Group.ValidateNotBlank("Group");
		}
	}
}
