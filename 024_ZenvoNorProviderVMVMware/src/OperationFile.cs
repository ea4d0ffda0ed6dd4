/*
 * Copies files between the local host and a guest VM through the vSphere guest-operations API,
 * moving the data itself over HTTP to the ESXi host. OperationFile gets the auth, file and process
 * managers for one VM. DeployFile uploads in a fixed order: resolve guest environment variables in
 * the target path, find the deepest existing ancestor directory, create what is missing, upload,
 * then apply permissions. The Windows and Linux subclasses supply the OS-specific steps: variable
 * syntax, ancestor search, icacls ACLs or POSIX directory modes. CollectFile downloads a guest
 * file to a local path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenvoNor.Provider;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    internal abstract class OperationFile
    {
        internal const string ScriptDirectory   = "script";
        internal const string WindowsDirectory  = "windows";
        internal const string LinuxDirectory    = "linux";

        public readonly TransferFile TransferFile;

        internal readonly GuestAuthManager      AuthManager;
        internal readonly GuestFileManager      FileManager;
        internal readonly GuestProcessManager   ProcessManager;
        internal readonly VirtualMachine        Vm;
        internal readonly GuestOsAuth Auth;

        public OperationFile(TransferFile file, VirtualMachine vm, GuestOsAuth guestOsAuth)
        {
            TransferFile    = file;
            Vm              = vm;
            Auth            = guestOsAuth;

            // Each instance looks up the guest operations manager from the connection's service
            // content and refreshes it. It then wraps the three sub-manager references it exposes.
            var conn = vm.Conn;
            var refs = new GuestOperationsManager(conn, conn.ServiceContent.guestOperationsManager);
            refs.RefreshAll();

            AuthManager    = new GuestAuthManager(conn, refs.AuthManager);
            FileManager    = new GuestFileManager(conn, refs.FileManager);
            ProcessManager = new GuestProcessManager(conn, refs.ProcessManager);
        }
    }

    internal abstract class DeployFile : OperationFile
    {
        /// <summary>
        /// Reads the local source file's length on every access. It is passed as the upload size
        /// when a transfer to the guest is started.
        /// </summary>
        public long FileSize
        {
            get
            {
                var fileInfo = new FileInfo(TransferFile.SourceFileFullPath);
                return fileInfo.Length;
            }
        }

        internal readonly bool Overwrite;

        public DeployFile(TransferFile file, VirtualMachine vm, GuestOsAuth guestOsAuth, bool overwrite = true)
                : base(file, vm, guestOsAuth)
        {
            Overwrite = overwrite;
        }

        /// <summary>
        /// Any TransferFile that is not a WindowsTransferFile is sent to the Linux path.
        /// </summary>
        public static DeployFile Create(TransferFile file, VirtualMachine vm, GuestOsAuth guestOsAuth, bool overwrite = true)
        {
            var windowsDF = file as WindowsTransferFile;
            if (windowsDF.IsNull())
            {
                return new LinuxDeployFile(file as LinuxTransferFile, vm, guestOsAuth, overwrite);
            }
            return new WindowsDeployFile(windowsDF, vm, guestOsAuth, overwrite);
        }

        public virtual void Deploy(EsxOsAuth esxOsAuth, int timeout, Action progressChanged)
        {
            // 配備先の存在統合&パーミッション適用処理以外はOSに依存しない処理.
            // Check VMTools is running
            if (Vm.OperationsReady.Not()) throw new InvalidOperationException(Vm.Name);

            // The command object is built here only to read the guest's environment variables for
            // path substitution.
            GuestOsCommand command = new GuestOsCommand(Vm, Auth, FileManager, ProcessManager);
            // OSに依存する 環境変数の 置き換え
            UpdateByEnvironmentVariables(command.EnvironmentVariables);
            string existPath = null;
            
            // Root destinations skip directory creation and permission changes, since IsExistPath
            // treats root as always present.
            if (TransferFile.IsRoot.Not())
            {
                // The trailing separator is trimmed so the existence probe lists the directory
                // itself. If it is missing, the deepest existing ancestor is recorded before the
                // full path is created. ChangeDirectoryPermission later touches only the
                // directories below that ancestor.
                if (IsExistPath(TransferFile.DestinationFullPath.TrimEnd(TransferFile.PathSep)).Not())
                {
                	// OSに依存する 存在チェック対象ディレクトリの総当たり探索
                    existPath = FindExistPath(TransferFile.DestinationFullPath);
                    Logger.Out.Trace1("Exist path [{0}]", existPath ?? string.Empty);
                    // OSに依存する パスの作成
                    CreateDestinationFullPath();
                }
                else
                {
                    // When the directory already exists, existPath equals the full destination, so
                    // the Linux permission pass finds no new segments to change.
                    existPath = TransferFile.DestinationFullPath;
                }
            }
            // With Overwrite false, an existing guest file is left untouched, but the directory
            // permission step still runs.
            if (Overwrite || IsExistPath(TransferFile.DestinationFileFullPath).Not())
            {
                // ファイル配備
                var url = FileManager.InitiateFileTransferToGuest(Vm, Auth.Create(), TransferFile.DestinationFileFullPath, TransferFile.FileAttribute, FileSize, true);
                using (FileStream reader = File.OpenRead(TransferFile.SourceFileFullPath))
                {
                    Logger.Out.Trace1("Uploading [{0}, {1}]", TransferFile.SourceFileFullPath, reader.Length);
                    using (var client = new HttpAccessClient(esxOsAuth.Username, esxOsAuth.Password, timeout, null))
                    {
                        var uri = new Uri(url.Replace("*", esxOsAuth.Hostname));
                        using (var content = new System.Net.Http.StreamContent(reader))
                        {
                            client.Put(uri, content, progressChanged, 60);
                        }
                    }
                    Logger.Out.Trace1("Uploaded [{0}]", TransferFile.SourceFileFullPath);
                }
            }
            if (TransferFile.IsRoot.Not())
            {
                // 親ディレクトリの権限を適用
                ChangeDirectoryPermission(existPath);
            }
        }

        internal virtual void UpdateByEnvironmentVariables(Dictionary<string, string> env)
        {
        }

        /// <summary>
        /// Root paths count as existing without a guest call. Otherwise the path is probed by
        /// listing at most one entry. Any exception, not only "not found", is read as absence.
        /// </summary>
        internal bool IsExistPath(string path)
        {
            if (TransferFile.IsRootPath(path))
            {
                return true;
            }
            try
            {
                FileManager.ListFilesInGuest(Vm, Auth.Create(), path, 0, 1, null);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        internal virtual void CreateDestinationFullPath()
        {
            try
            {
                // The true flag asks the guest to create missing parent directories as well, so
                // one call builds the whole chain.
                FileManager.MakeDirectoryInGuest(Vm, Auth.Create(), TransferFile.DestinationFullPath, true);
                Logger.Out.Trace1("Created [{0}]", TransferFile.DestinationFullPath);
            }
            catch (VMwareFileAlreadyExistsException)
            { 
                // 他ファイルでディレクトリ作成済のケースを想定しているため無視.
            }
        }

        internal abstract string FindExistPath(string path);

        internal virtual void ChangeDirectoryPermission(string existPath)
        {
           
        }
    }

    internal class WindowsDeployFile : DeployFile
    {
        public WindowsDeployFile(WindowsTransferFile file, VirtualMachine vm, GuestOsAuth guestOsAuth, bool overwrite)
                : base(file, vm, guestOsAuth, overwrite)
        {
        }

        public override void Deploy(EsxOsAuth esxOsAuth, int timeout, Action progressChanged)
        {
            base.Deploy(esxOsAuth, timeout, progressChanged);
            // A zero FilePermission means no ACL change is requested. Otherwise icacls runs
            // through the guest's command interpreter after the upload.
            if (TransferFile.FilePermission == 0) return;

            var guestSpec = new GuestProgramSpec();
            guestSpec.programPath = RegistryUtility.WinCmdExePath;
            guestSpec.arguments = string.Format(RegistryUtility.WinCmdArgFormat, GetAclCommand(Auth.Username), string.Empty, string.Empty);

            Logger.Out.Trace1("Acl [{0}]", guestSpec.arguments);
            GuestOsCommand command = new GuestOsCommand(Vm, Auth, guestSpec);
            command.Execute();
            command.WaitForProcess(timeout);
            // The value GetOutput returns is checked as the command's exit code. Any non-zero
            // value aborts with the command text in the exception.
            int ext = command.GetOutput(timeout);
            if (ext != 0)
            {
                throw new OperationException(guestSpec.arguments);
            }
        }

        internal override void UpdateByEnvironmentVariables(Dictionary<string, string> env)
        {
            foreach (var item in env)
            {
                // %Temp% -> C:\Users\Administrators\AppData\Local\Temp
                // %HomePath% -> \Users\Administrators
                string key = string.Format("%{0}%", item.Key);
                // Matches tokens of the form %NAME% with ordinal, case-sensitive comparison, so
                // the token must use the same casing as the guest variable name.
                if (TransferFile.DestinationFullPath.Contains(key))
                {
                    TransferFile.DestinationFullPath = TransferFile.DestinationFullPath.Replace(key, item.Value);
                }
            }
        }

        internal override string FindExistPath(string path)
        {
            // Windows deploys do not search for an existing ancestor. The null result goes to the
            // base ChangeDirectoryPermission, which does nothing.
            return null;
        }

        internal string GetAclCommand(string username)
        {
            // icacls file.txt /grant:r 777:(F)
            var rwx = new Dictionary<int, string>
                {
                    {0, "N" },  // No access
                    {1, "RX" }, // Read and execute access
                    {2, "W" },  // Write-only access.
                    {4, "R" },  // Read-only access.
                    {8, "M" },  // Read, write, and delete access.
                    {16, "F" }, // Full control
                };
            // FilePermission is a bit mask over the keys 1, 2, 4, 8 and 16; key 0 can never match.
            // The letters are joined in the dictionary's enumeration order. Example: 16 gives "F",
            // and 5 gives "RX" followed by "R". A value with none of these bits leaves the
            // sequence empty, and Aggregate throws InvalidOperationException.
            var acl = rwx.Where(a => (a.Key & TransferFile.FilePermission) != 0)
                         .Select(a => a.Value)
                         .Aggregate((a, b) => a + b);
            // The grant goes to the transfer's Owner when one is set, and otherwise to the guest
            // login user.
            return string.Format("icacls \"{0}\" /grant:r \"{1}:{2}\"", TransferFile.DestinationFileFullPath, ((WindowsTransferFile)TransferFile).Owner ?? username, acl);
        }
    }

    internal class LinuxDeployFile : DeployFile
    {
        public LinuxDeployFile(LinuxTransferFile file, VirtualMachine vm, GuestOsAuth guestOsAuth, bool overwrite)
                : base(file, vm, guestOsAuth, overwrite)
        {
        }

        internal override void UpdateByEnvironmentVariables(Dictionary<string, string> env)
        {
            foreach (var item in env)
            {
                // $HOME -> /root
                string key = string.Format("${{{0}}}", item.Key);
                // Only the braced form ${NAME} is replaced; a bare $NAME in the path is left as
                // written.
                if (TransferFile.DestinationFullPath.Contains(key))
                {
                    TransferFile.DestinationFullPath = TransferFile.DestinationFullPath.Replace(key, item.Value);
                }
            }
        }

        internal override string FindExistPath(string path)
        {
            // Walks up from the full path one segment at a time until a directory exists. Example:
            // "/opt/app/bin/" splits into "", "opt", "app", "bin" and tries "/opt/app/bin", then
            // "/opt/app", then "/opt". Once only the empty first element remains, it returns "/".
            // Found paths are returned with a trailing separator.
            string p = path.TrimEnd(TransferFile.PathSep);
            var elems = p.Split(TransferFile.PathSep);
            int length = elems.Length;
            do
            {
                p = string.Join(TransferFile.PathSep.ToString(), elems);
                if (p == string.Empty)
                {
                    return TransferFile.PathSep.ToString();
                }
                if (IsExistPath(p))
                {
                    return string.Format("{0}{1}", p, TransferFile.PathSep);
                }
                length--;
                elems = elems.Take(length).ToArray();
            } while (length > 0);
            return null;
        }

        internal override void ChangeDirectoryPermission(string existPath)
        {
            if (TransferFile.DirectoryPermission != 0)
            {
                // Strips the existing ancestor off the front of the destination to get the newly
                // created segments. Example: existPath "/opt/" and destination "/opt/app/bin/"
                // give "app/bin/".
                string diff = TransferFile.DestinationFullPath.StartsWith(existPath, StringComparison.Ordinal)
                                ? TransferFile.DestinationFullPath.Substring(existPath.Length)
                                : TransferFile.DestinationFullPath.Replace(existPath, string.Empty);
                string[] ary = diff.Split(TransferFile.PathSep);
                string p = existPath.TrimEnd(TransferFile.PathSep);
                // Each non-empty segment is appended in turn, so "/opt/app" and then
                // "/opt/app/bin" receive DirectoryAttribute. Directories that existed before the
                // deploy keep their modes.
                foreach (string adir in ary)
                {
                    if (string.IsNullOrWhiteSpace(adir).Not())
                    {
                        p = string.Format("{0}{1}{2}", p, TransferFile.PathSep, adir);
                        FileManager.ChangeFileAttributesInGuest(Vm, Auth.Create(), p, TransferFile.DirectoryAttribute);
                        Logger.Out.Trace1("Set permission [{0}]", p);
                    }
                }
            }
        }
    }

    internal class CollectFile : OperationFile
    {
        public CollectFile(TransferFile file, VirtualMachine vm, GuestOsAuth guestOsAuth)
                : base(file, vm, guestOsAuth)
        {
        }

        public virtual void Collect(EsxOsAuth esxOsAuth, int timeout)
        {
            // Check VMTools is running
            if (Vm.OperationsReady.Not()) throw new InvalidOperationException(Vm.Name);

            // Here SourceFileFullPath is the guest path and DestinationFileFullPath the local one,
            // the reverse of a deploy.
            var fileTransferInfo = FileManager.InitiateFileTransferFromGuest(Vm, Auth.Create(), TransferFile.SourceFileFullPath);
            Logger.Out.Trace1("Downloading [{0}, {1}]", TransferFile.SourceFileFullPath, fileTransferInfo.size);
            using (var client = new HttpAccessClient(esxOsAuth.Username, esxOsAuth.Password, timeout, null))
            {
                var uri = new Uri(fileTransferInfo.url.Replace("*", esxOsAuth.Hostname));
                // File.Create truncates any existing local file, and the whole HTTP response body
                // is copied into it.
                using (var writer = File.Create(TransferFile.DestinationFileFullPath))
                {
                    client.Get(uri, r => r.CopyTo(writer));
                }
            }
            Logger.Out.Trace1("Downloaded [{0}]", TransferFile.SourceFileFullPath);
        }
    }
}
