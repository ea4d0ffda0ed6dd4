/*
 * Returns the file list of one file id, after rejecting a blank id with 400 and checking that the
 * id exists.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Http;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;

namespace ZenvoNor.WebConnector.Api.Files
{
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class GetFileDetail : WebOperationBase<FileList>
	{
		public string FileId { get; set; }

		public GetFileDetail(string fileId)
		{
			FileId = fileId;
		}

		internal override FileList InvokeImpl()
		{
			if (FileId.IsBlank())
			{
				throw new HttpBadRequestException("Missing fileid parameter.");
			}

			Logger.Info("FileId = {0}", FileId);
			IFileLogic fileLogic = LogicFactory.Get<IFileLogic>();
			// The id is validated first, so an unknown id is reported by ValidateFileId before any
			// listing is attempted.
			fileLogic.ValidateFileId(FileId);
			return fileLogic.GetFileList(FileId);
		}
	}
}
