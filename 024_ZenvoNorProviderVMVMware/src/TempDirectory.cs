/*
 * Creates a working directory under a configurable temporary root and removes it with its contents
 * on Dispose, so it can be used in a using block for the life of a file operation.
 */
using System;
using System.IO;

namespace ZenvoNor.Provider.VM.VMware
{
    internal class TempDirectory : IDisposable
    {
        internal readonly DirectoryInfo DirectoryInfo;

        private TempDirectory(string path)
        {
            // Directory.CreateDirectory succeeds when the directory already exists, so a named
            // path can be reused. Its contents are still deleted on Dispose.
            DirectoryInfo = Directory.CreateDirectory(path);
        }

        public void Dispose()
        {
            try
            {
                // Deletion is recursive, and failures such as locked files are only traced, so
                // Dispose never throws.
                Directory.Delete(DirectoryInfo.FullName, true);
            }
            catch(Exception e)
            { 
                Logger.Out.Trace1(e.Message);
            }
        }

        public static TempDirectory Create(string path = null)
        {
            // The root comes from the "TempWorkingDir" setting, default "%TEMP%", with environment
            // variables then expanded.
            string sTempWorkingDir = DbUtil.GetEnvironmentValiable("TempWorkingDir", "%TEMP%");
            string sTempDir = System.Environment.ExpandEnvironmentVariables(sTempWorkingDir);
            string sTempSubDir = path ?? Guid.NewGuid().ToString();
            // Without a name, a new GUID keeps concurrent workspaces apart. If path is absolute,
            // Path.Combine returns it unchanged and the temp root is ignored.
            string tempWorkspace = Path.Combine(sTempDir, sTempSubDir);
            return new TempDirectory(tempWorkspace);
        }
    }
}
