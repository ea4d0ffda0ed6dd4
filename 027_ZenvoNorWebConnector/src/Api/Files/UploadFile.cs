/*
 * Saves a request body under a file id and returns that id's file list. The path must be relative
 * and free of parent-directory segments. A blank file id gets a newly created one, a
 * Content-Length header is required, and free space is checked before writing. Missing parent
 * directories are created top-down and remembered, so a failed copy can remove the partial file,
 * those directories and an id left with no files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Http;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;
using ZenvoNor.WebConnector.Utils;
using File = System.IO.File;

namespace ZenvoNor.WebConnector.Api.Files
{
	[SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
	class UploadFile : WebOperationBase<FileList>
	{
		public string FileId { get; set; }
		public string FilePath { get; set; }
		public Stream Request { get; set; }

		public UploadFile(string fileId, string filePath, Stream req)
		{
			FileId = fileId;
			FilePath = filePath;
			Request = req;
		}

		internal override FileList InvokeImpl()
		{
			if (FilePath.IsBlank())
			{
				throw new HttpBadRequestException("Missing file parameter.");
			}

			// The path is checked before any file id is created, so a rejected path leaves nothing
			// behind.
			if (!IsRelativeToFileIdDirectory(FilePath))
			{
				throw new HttpInvalidFilePathException(FileId, FilePath, "file path must be relative to the file id directory");
			}

			// フォルダを作る。
			IFileLogic fileLogic = LogicFactory.Get<IFileLogic>();
			// AttachmentはtokenがないのでfileIdを自動生成
			string newFileId = null;
			// A blank id creates a new directory, and FileId is replaced so that the later steps
			// and the returned list use the new id.
			if (FileId.IsBlank())
			{
				fileLogic.CreateFileIdDirectory(out newFileId);
				FileId = newFileId;
			}
			Logger.Info("FileId = {0}{1}", FileId, (newFileId == null) ? "" : " (new)");
			Logger.Info("FilePath = {0}", FilePath);

			// Fileid が見つからない場合は例外。
			fileLogic.ValidateFileId(FileId);

			// ファイルパスを生成。
			string outputPath = fileLogic.GetFullPath(FileId, FilePath);

			long? contentLength = WcfUtils.GetContentLength();
			// Without the header the request fails before any disk work; the length drives both
			// the space check and the copy.
			if (contentLength == null)
			{
				throw new HttpLengthRequiredException("missing Content-Length header");
			}

			// 空き容量チェック
			EnsureFreeSpace(contentLength.Value, outputPath);

			// ディレクトリがなければ作成し、作成したパスリストを記憶。
			IEnumerable<string> createdDirs = CreateParentDirectoryIfNeed(outputPath);

			// ファイルを save。
			// Content-Length を越えたデータは受け取らない。
			SaveToFile(Request, contentLength.Value, outputPath, createdDirs);

			// ファイルリストを返す。
			return fileLogic.GetFileList(FileId);
		}

		// ファイルパスが絶対パスでなく、親ディレクトリへの参照を含まないことを確認する。
		private static bool IsRelativeToFileIdDirectory(string filePath)
		{
			if (Path.IsPathRooted(filePath)) return false;
			// Splits on both separators and rejects any segment made only of spaces and dots that
			// has at least two dots. So "a/../b" and "a/ .. /b" fail, while "a/./b", "a//b" and
			// "a..b/c" pass.
			return !filePath.Split('/', '\\').Any(s => s.Trim(' ', '.').Length == 0 && s.Count(c => c == '.') >= 2);
		}

		// 指定したContent-Lengthが格納可能かどうかをチェック(簡易)
		// ファイルが上書きされることが明白な場合、既存ファイルのサイズも加味する
		// 不足が想定される場合、Insufficient Storageエラーを返却
		internal void EnsureFreeSpace(long contentLength, string outputPath)
		{
			// This is the size of a file that FileMode.Create will truncate; those bytes are freed
			// by the overwrite, so they count toward the available space.
			long ofsLength = 0;
			if (File.Exists(outputPath))
			{
				ofsLength = (new FileInfo(outputPath)).Length;
				Logger.Info("Overwrite file: {0} ({1:#,0} bytes)", outputPath, ofsLength);
			}
			else
			{
				Logger.Info("Create new file: {0}", outputPath);
			}
			string pathRoot = Path.GetPathRoot(outputPath);
			DriveInfo driveInfo = null;
			try
			{
				driveInfo = new DriveInfo(pathRoot);
			}
			catch (Exception ex)
			{
				Logger.Exception(ex, "Failed to get drive info: {0}. Ignored.", pathRoot);
				// If no drive info can be built for the root, the check is skipped and the upload
				// goes ahead.
				return;
			}
			if (ofsLength == 0)
			{
				Logger.Info("Free space: {0:#,0} bytes, Content length {1:#,0} bytes", driveInfo.AvailableFreeSpace, contentLength);
			}
			else
			{
				Logger.Info("Free space: {0:#,0} + {1:#,0} = {2:#,0} bytes, Content length {3:#,0} bytes", driveInfo.AvailableFreeSpace, ofsLength, driveInfo.AvailableFreeSpace + ofsLength, contentLength);
			}
			// Example: 100 MB free plus a 30 MB file being overwritten covers a 120 MB upload,
			// since 130 is not below 120; with no existing file, the same upload is refused.
			if (driveInfo.AvailableFreeSpace + ofsLength < contentLength)
			{
				throw new HttpInternalServerErrorException("Insufficient Storage");
			}
		}
		// ファイルを格納する1階層上のディレクトリが無い場合、作成する。
		// 作成したディレクトリ名は createdDirs に追加する。
		internal IEnumerable<string> CreateParentDirectoryIfNeed(string outputPath, List<string> r = null)
		{
			// 空のディレクトリが作られる場合、既存のチェック時にPathチェックが意味をなさないため親から順番に作っていく
			if (r == null) r = new List<string>();

			// Recurses upward until it finds an existing directory, then creates directories on
			// the way back, so r lists new directories outermost first. For example, with only
			// base/id present, base/id/a/b/f.txt yields [base/id/a, base/id/a/b].
			string parent = Path.GetDirectoryName(outputPath);
			// 存在チェック。
			// And もう Handle 名だから出力した Path で作れるはず。
			if (Directory.Exists(parent)) return r;

			// A file standing where a directory is needed cannot become a parent, so the path is
			// rejected.
			if (File.Exists(parent))
			{
				Logger.Error("Parent directory is file: path={0} (parent dir={1})", outputPath, parent);
				throw new HttpInvalidFilePathException(FileId, FilePath, "parent directory is file");
			}
			CreateParentDirectoryIfNeed(parent, r);

			Logger.Info("Create directory: {0}", parent);
			try
			{
				Directory.CreateDirectory(parent);
				r.Add(parent);
			}
			catch (Exception ex)
			{
				Logger.Exception(ex, "Failed to create parent directory: {0}", parent);
				throw new HttpInvalidFilePathException(FileId, FilePath, null);
			}

			return r;
		}

		// strems を outputPath のファイルに Content-Length バイト分だけ copy する。
		internal void SaveToFile(Stream req, long contentLength, string outputPath, IEnumerable<string> createdDirs)
		{
			// Set only once the output file and the request wrapper both exist; cleanup uses it to
			// tell a partly written file from one that was never opened.
			bool opened = false;
			try
			{
				// FileMode.Create truncates an existing file, so from this point an overwritten
				// file has already lost its old content.
				using (FileStream outStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.Write))
				{
					HttpRequestStream inStream = new HttpRequestStream(Logger, req, contentLength);
					opened = true;

					// copy する。
					// 理想は 1GB の Buffer で処理するが、大きすぎるようなので 64KB で close する。
					// また Response Zip (chunked) 対応のため、足りない分を再リクエストする仕組みも揃えた。
					byte[] buffer = new byte[0xffff];
					while (true)
					{
						int readedLength = inStream.Read(buffer, 0, buffer.Length);
						// The loop itself has no byte limit; it stops when Read returns zero or
						// less.
						if (readedLength <= 0) break;
						outStream.Write(buffer, 0, readedLength);
					}
					outStream.Flush();
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex, "Failed to save request stream to file: {0}", outputPath);
				// ファイル作成に関するエラーを検知した場合は、途中のファイルを削除
				CleanupInProcessFile(outputPath, createdDirs, opened);

				// upstreamのExceptionではまともなエラーを返せないので、WebConnectorの(HttpWebConnectorException)へ処理をこのまま渡してしまう。
				throw;
			}
		}

		// 途中で失敗したファイルアップロード中のファイルパス、および新規作成したファイルIDを削除
		internal void CleanupInProcessFile(string outputPath, IEnumerable<string> createdDirs, bool opened)
		{
			try
			{
				// When the stream was never opened and a file exists, the method returns below,
				// leaving that file, the created directories and the file id untouched.
				if (File.Exists(outputPath))
				{
					// FileModeがCreate(上書き)の場合、途中でFileStreamのConstructによる例外が起こっても既存のファイルは削除しない
					if (!opened) return;

					Logger.Info("Delete file in process of creation: {0}", outputPath);
					File.Delete(outputPath);
				}

				// Reversed so the deepest directory goes first, since Directory.Delete here only
				// succeeds on an empty directory.
				foreach (var dir in createdDirs.Reverse())
				{
					Logger.Info("Delete directory in process of creation: {0}", dir);
					Directory.Delete(dir);
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex, "Failed to delete in process file/directory: {0}", outputPath);
			}
			// fileIdのみ生成&fileLogic.ValidateFileId()による例外で処理が中断してしまう可能性があるので、ここも独自にtry-catch式にしておく
			try
			{
				var fileLogic = LogicFactory.Get<IFileLogic>();
				// Removes the whole file id only when it holds no files; this covers an id created
				// by this request and also any id the failure left empty.
				if (fileLogic.GetFileList(FileId).Files.IsEmpty()) fileLogic.DeleteFile(FileId);
			}
			catch (Exception ex)
			{
				Logger.Exception(ex, "Failed to delete empty directories: {0}", outputPath);
			}
		}
	}
}
