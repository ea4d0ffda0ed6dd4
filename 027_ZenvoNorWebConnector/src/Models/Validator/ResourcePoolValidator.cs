/*
 * Checks an UpdateOrCreateResourcePool request. ParentGroup, Type and a vCPU section are required.
 * The vCPU Type decides the allowed range for Value.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225;
using System;

namespace ZenvoNor.WebConnector.Models.Validator
{
	public static class ResourcePoolValidator
	{
		public static void Validate(this UpdateOrCreateResourcePool model)
		{
			// model
			if (model == null)
				throw new HttpBadRequestException("Missing request body.");

			// ParentGroup
			model.ParentGroup.ValidateNotBlank("ParentGroup");

			// Type
			model.Type.ValidateNotBlank("Type");

			// vCPU
			model.vCPU.ValidateNotNull("vCPU");

			// vCPU.Type
			model.vCPU.Type.ValidateNotBlank("vCPU.Type");
			var vcpuType = model.vCPU.Type.ToEnum<WebVcpuAllocationType>("vCPU.Type");

			// Only Speed and PerCore constrain Value. Any other allocation type leaves Value
			// unchecked.
			switch (vcpuType)
			{
				// vCPU.Value
				case WebVcpuAllocationType.Speed:
					model.vCPU.Value.ValidateRange("vCPU.Value", 1, 999999); // 最大 999,999 MHz
					break;

				case WebVcpuAllocationType.PerCore:
					model.vCPU.Value.ValidateRange("vCPU.Value", 1, 100000); // 最大 100,000 %
					break;
			}
		}
	}
}
