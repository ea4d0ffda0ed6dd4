/*
 * Streams one file stored under a file id. Both parameters are required and the id is checked. The
 * path is then looked up in the id's file list, and the matching entry supplies the full path, the
 * length and the download name.
 */
using System.IO;
using System.Net;
using System.Linq;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Http;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;
using File = ZenvoNor.WebConnector.Models.Responses.Files.v20130406.File;

namespace ZenvoNor.WebConnector.Api.Files
{
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class DownloadFile : WebOperationBase<Stream>
	{
		public string FileId { get; set; }
		public string FilePath { get; set; }

		public DownloadFile(string fileId, string filePath)
		{
			FileId = fileId;
			FilePath = filePath;
		}

		internal override Stream InvokeImpl()
		{
			if (FileId.IsBlank())
			{
				throw new HttpBadRequestException("Missing fileid parameter.");
			}

			if (FilePath.IsBlank())
			{
				throw new HttpBadRequestException("Missing file parameter.");
			}

			Logger.Info("FileId = {0}", FileId);
			Logger.Info("FilePath = {0}", FilePath);


			IFileLogic fileLogic = LogicFactory.Get<IFileLogic>();

			// Fileid が見つからない場合は例外。
			fileLogic.ValidateFileId(FileId);

			// ファイルリスト取得。
			FileList files = fileLogic.GetFileList(FileId);

			// Path一致するファイルが見つかるか --> NotFound
			File file = files.Files.FirstOrDefault(e => e.Path == FilePath);
			// Only an exact, case-sensitive match on a listed path counts. A path missing from the
			// list is reported as not found for this id even if a file exists at that location on
			// disk.
			if (file == null)
			{
				throw new HttpFileNotFoundException(FileId, FilePath);
			}

			// ファイルパスを生成。
			string fullPath = fileLogic.GetFullPath(FileId, file.Path);

			// Headerを更新。
			OutgoingResponse.ContentType = "application/octet-stream";
			// Content-Length is the size from the file list, and the same value is given to
			// HttpResponseStream below.
			OutgoingResponse.Headers[HttpResponseHeader.ContentLength] = file.Size.ToString();
			OutgoingResponse.Headers["Content-Disposition"] = string.Format("attachment; filename=\"{0}\"", file.Path);

			// Response streamを返して処理終了。
			// WCFフレームワーク側で、レスポンスデータを返す処理を別途行なってくれるはず。
			FileStream fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
			// FileShare.Read lets other readers open the file at the same time, but any open for
			// writing, such as an upload to the same path, fails while this stream is open.
			return new HttpResponseStream(Logger, fileStream, file.Size);
		}
	}
}
