/*
 * Deletes a stored file id and answers 204 with no body; a file id that is not found is treated as
 * already deleted.
 */
using System.Net;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.Files
{
	[SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
	class DeleteFile : WebOperationBase<object>
	{
		public string FileId { get; set; }

		public DeleteFile(string fileId)
		{
			FileId = fileId;
		}

		internal override object InvokeImpl()
		{
			if (FileId.IsBlank())
			{
				throw new HttpBadRequestException("Missing fileid parameter.");
			}

			Logger.Info("FileId = {0}", FileId);

			// Delete file if exists.
			try
			{
				IFileLogic fileLogic = LogicFactory.Get<IFileLogic>();
				fileLogic.ValidateFileId(FileId);
				fileLogic.DeleteFile(FileId);
			}
			catch (HttpFileIdNotFoundException)
			{
				// NOP
			}
			// This line is also reached when either call reported the id as not found, so deleting
			// twice gives the same 204.
			HttpStatusCode = HttpStatusCode.NoContent;
			return null;
		}
	}
}
