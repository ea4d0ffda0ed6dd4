/*
 * Manages working directories named by a GUID file ID under the temp working directory that the
 * setting logic reports. IDs are created by CreateFileIdDirectory and checked by ValidateFileId.
 * GetFileList and GetDirectoryContents list an ID's contents, GetFullPath resolves file paths
 * inside it, and DeleteFile removes it, using the listing order to empty each directory before
 * deleting it. Every ID path comes from GetFileIdPath, and MakeRelativePath cuts it off the front
 * of full paths.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;
using ZenvoNor.Model;
using System;
using System.IO;
using System.Linq;

namespace ZenvoNor.WebConnector.Logics
{
    public class FileLogic : LogicBase, IFileLogic, ILogic
    {
        #region 関数

        /// <summary>
        /// Lists every file below the ID directory at any depth, as a path relative to it;
        /// directories themselves are not included.
        /// </summary>
        public DirectoryContents GetDirectoryContents(string fileId)
        {
            var baseDir = GetFileIdPath(fileId);
            return new DirectoryContents
            {
                BaseFullPath = baseDir,
                RelativeFilePathList = Directory.EnumerateFiles(baseDir, "*", SearchOption.AllDirectories)
                    .Select(file => MakeRelativePath(baseDir, file))
                    .ToArray()
            };
        }

        public string CreateFileIdDirectory(out string fileId)
        {
            // A fresh GUID string serves as the ID, so the directory name never comes from the
            // request.
            fileId = Guid.NewGuid().ToString();
            var dir = GetFileIdPath(fileId);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// GetFileList puts each directory before its own files and before deeper directories, so
        /// walking it backwards removes contents first and the non-recursive directory delete can
        /// succeed. Failures are logged and the loop carries on. The first failure is rethrown only
        /// after the final recursive delete has also been tried. A missing ID directory makes
        /// GetFileList throw HttpFileIdNotFoundException before anything is deleted.
        /// </summary>
        public void DeleteFile(string fileId)
        {
            var baseDir = GetFileIdPath(fileId);
            Exception firstError = null;

            foreach (var file in GetFileList(fileId).Files.AsEnumerable().Reverse())
            {
                var path = Path.Combine(baseDir, file.Path).MapBackSlashToSlash();
                Logger.Info("Delete {0}: {1} ({2} bytes)", file.Type, path, file.Size);
                try
                {
                    if (file.Type == "file")
                    {
                        System.IO.File.Delete(path);
                    }
                    else
                    {
                        Directory.Delete(path, false);
                    }
                }
                catch (DirectoryNotFoundException e)
                {
                    Logger.Exception(e, "Directory not found. Ignored: {0}", path);
                }
                catch (Exception e)
                {
                    Logger.Exception(e, "Failed to delete {0}: {1}", file.Type, path);
                    if (firstError == null)
                    {
                        firstError = e;
                    }
                }
            }

            try
            {
                Logger.Info("Delete directory recursively: {0}", baseDir);
                // This recursive pass removes whatever the entry-by-entry pass left, along with
                // the ID directory itself.
                Directory.Delete(baseDir, true);
            }
            catch (DirectoryNotFoundException e)
            {
                Logger.Exception(e, "Directory not found. Ignored: {0}", baseDir);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Failed to delete directory recursively: {0}", baseDir);
                if (firstError == null)
                {
                    firstError = e;
                }
            }

            if (firstError != null)
            {
                throw firstError;
            }
        }

        /// <summary>
        /// A string that does not parse as a GUID, or an ID path taken by a file, gives
        /// HttpInvalidFileIdException. A missing directory gives HttpFileIdNotFoundException.
        /// </summary>
        public void ValidateFileId(string fileId)
        {
            try
            {
                new Guid(fileId);
            }
            catch (Exception)
            {
                throw new HttpInvalidFileIdException(fileId);
            }

            var dir = GetFileIdPath(fileId);
            if (System.IO.File.Exists(dir))
            {
                Logger.Error("File ID directory not found, but found file: path={0}", dir);
                throw new HttpInvalidFileIdException(fileId);
            }
            if (!Directory.Exists(dir))
            {
                Logger.Error("File ID directory not found: path={0}", dir);
                throw new HttpFileIdNotFoundException(fileId);
            }
        }

        /// <summary>
        /// Files directly in the ID directory come first, sorted by full name. Then, for each
        /// subdirectory at any depth sorted by path, comes a size-0 directory entry followed by
        /// that directory's own files. A parent's path is a prefix of its children's paths, so the
        /// parent sorts first.
        /// </summary>
        public FileList GetFileList(string fileId)
        {
            var baseDir = GetFileIdPath(fileId);
            var files = new Files();
            try
            {
                CollectFiles(files, baseDir, baseDir);
                foreach (var dir in Directory.EnumerateDirectories(baseDir, "*", SearchOption.AllDirectories).OrderBy(e => e))
                {
                    files.Add(new Models.Responses.Files.v20130406.File
                    {
                        Type = "directory",
                        Path = MakeRelativePath(baseDir, dir),
                        Size = 0
                    });
                    CollectFiles(files, dir, baseDir);
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // A missing ID directory, or one removed during the walk, is reported as an
                // unknown file ID.
                Logger.Exception(e, "Failed to walk File ID directory.");
                throw new HttpFileIdNotFoundException(fileId);
            }

            return new FileList
            {
                FileID = fileId,
                Files = files
            };
        }

        internal void CollectFiles(Files files, string dir, string baseDir)
        {
            var entries = new DirectoryInfo(dir)
                .EnumerateFiles("*", SearchOption.TopDirectoryOnly)
                .OrderBy(e => e.FullName);
            foreach (var info in entries)
            {
                files.Add(new Models.Responses.Files.v20130406.File
                {
                    Type = "file",
                    Path = MakeRelativePath(baseDir, info.FullName),
                    Size = info.Length
                });
            }
        }

        /// <summary>
        /// Resolves a client-supplied relative path and rejects it unless the normalized result
        /// starts with the ID directory followed by a slash. For example, ../other/a.txt resolves
        /// beside the ID directory and throws HttpInvalidFilePathException.
        /// </summary>
        public string GetFullPath(string fileId, string file)
        {
            var baseDir = GetFileIdPath(fileId);
            var fullPath = Path.GetFullPath(Path.Combine(baseDir, file)).MapBackSlashToSlash();
            if (!fullPath.StartsWith(baseDir + "/"))
            {
                Logger.Warn("FullPath: {0}", fullPath);
                Logger.Warn("BaseDir: {0}", baseDir);
                throw new HttpInvalidFilePathException(fileId, file, "directory traversal");
            }
            return fullPath;
        }

        internal string GetFileIdPath(string fileId)
        {
            var setting = LogicFactory.Get<ISettingLogic>();
            return Path.Combine(setting.GetTempWorkingDir(), fileId).MapBackSlashToSlash();
        }

        /// <summary>
        /// Drops the parent path and the one separator after it, so the file must lie below
        /// parentDir: C:/work/abc and C:/work/abc/sub/a.txt give sub/a.txt.
        /// </summary>
        internal string MakeRelativePath(string parentDir, string file)
        {
            return file.Substring(parentDir.Length + 1).MapBackSlashToSlash();
        }

        #endregion
    }
}
