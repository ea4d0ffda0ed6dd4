/*
 * Checks an ExportHost request. A missing body is a bad request, and Host must not be blank.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class ExportHostValidator
	{
		public static void Validate(this ExportHost model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// ModelHost
			model.Host.ValidateNotBlank("Host");
		}
	}
}
