/*
 * Checks an UpdateOrCreateSubResourcePool request. Type is always required, an empty Resources
 * list ends validation, and otherwise every listed resource must have a non-blank Name.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225;
using System;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class SubResourcePoolValidator
	{
		public static void Validate(this UpdateOrCreateSubResourcePool model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// Type
			model.Type.ValidateNotBlank("Type");

			// Having no resources is allowed, so validation stops here without error.
			if (model.Resources.IsEmpty())
				return;

			// Resources
			foreach (var res in model.Resources.AsSafeEnumerable())
			{
				// Resources.Name
				res.Name.ValidateNotBlank("Resources.Name");
			}
		}
	}
}
