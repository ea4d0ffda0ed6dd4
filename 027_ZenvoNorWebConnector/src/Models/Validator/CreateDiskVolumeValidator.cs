/*
 * Validates a CreateDiskVolume request. The body must exist and Size is range-checked against 1 to
 * 2097151. Which name or pool fields are required depends on whether DiskArray is given.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Models.Validator{
	using Base = ZenvoNor.WebConnector.Models.Validator.BaseValidator;

	public static class CreateDiskVolumeValidator{
		public static void Validate(this CreateDiskVolume model){
			if(null == model){
				throw new HttpBadRequestException("Missing request body.");
			}

			Base.ValidateRange(model.Size, "Size", 1, 2097151);

			// Without a DiskArray, both the normalized tags and Name are required. With one,
			// either StoragePool or the normalized tags is enough, and Name is not checked.
			if(model.DiskArray.IsEmpty()){
				Base.ValidateNotBlank(model.StoragePoolTags.NormalizeTag(), "StoragePoolTags");
				Base.ValidateNotBlank(model.Name, "Name");
			} else {
				if(model.StoragePool.IsBlank() && model.StoragePoolTags.NormalizeTag().IsBlank()){
					throw new HttpArgumentNullException("StoragePool and StoragePoolTags", null);
				}
			}
		}
	}
}
