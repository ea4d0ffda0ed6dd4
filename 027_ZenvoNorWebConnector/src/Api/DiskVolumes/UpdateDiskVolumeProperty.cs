/*
 * Updates one disk volume found by disk array, serial number and volume name. It writes the
 * request's shared flag and tags through the client, then reads the volume back for the response.
 */
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Requests.Storages.v20141225;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20141225;

namespace ZenvoNor.WebConnector.Api.DiskVolumes
{
	[SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
	partial class UpdateDiskVolumeProperty : WebOperationBase<Models.Responses.Storages.v20141225.DiskVolume>
	{
		public string DiskArray { get; set; }
		public string SerialNumber { get; set; }
		public string DiskVolume { get; set; }

        public Models.Requests.Storages.v20141225.UpdateDiskVolumeProperty Request { get; set; }

		/// <summary>
		/// The arguments come in the order array, volume, serial number, which differs from the
		/// property order, so callers must not swap the last two strings.
		/// </summary>
		public UpdateDiskVolumeProperty(string diskArray, string diskVolume, string serialNumber, Models.Requests.Storages.v20141225.UpdateDiskVolumeProperty req)
		{
			DiskArray = diskArray;
			DiskVolume = diskVolume;
			SerialNumber = serialNumber;
			Request = req;
		}

		/// <summary>
		/// Sets the volume's shared flag and tags and answers the volume as it is then.
		/// </summary>
		internal override Models.Responses.Storages.v20141225.DiskVolume InvokeImpl()
		{
			if (Request == null)
			{
				throw new HttpBadRequestException("Missing request body.");
			}
			var storageLogic = LogicFactory.Get<Logics.IStorageLogic>();
			// Single throws when the lookup yields no volume or more than one, so the update only
			// goes ahead on an unambiguous match.
			var volume = storageLogic.FindDiskVolumes(storageLogic.FindDiskArray(DiskArray, SerialNumber), new[] { DiskVolume }, null).Single();
			Client.ChangeDiskVolumeSharedFlag(Request.Shared, new[] { volume.Identifier });
			Client.SetTagByDiskVolumeId(volume.Identifier, Request.Tags.NormalizeTag());
			// The volume is reloaded after both writes so that the response shows the new flag and
			// tags, not the state read above.
			return storageLogic.GetDiskVolume2(DiskArray, SerialNumber, DiskVolume);
		}
	}
}
