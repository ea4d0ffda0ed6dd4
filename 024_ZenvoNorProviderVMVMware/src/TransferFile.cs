/*
 * Describes one file to move between host and guest: local source, guest directory, file name and
 * permission values. The Windows and Linux subclasses fix the path separator, the root test and
 * the guest attribute objects. Create chooses the subclass by OS type and lets the Linux side turn
 * packed permission values into octal modes, with defaults when none are given.
 */
using System;
using ZenvoNor;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    internal abstract class TransferFile
    {
        public readonly string SourceFileFullPath;
        public readonly string FileName;
        public readonly int    DirectoryPermission;
        public readonly int    FilePermission;

        private string destinationFullPath;

        public abstract char PathSep   { get; }
        internal abstract GuestFileAttributes DirectoryAttribute { get; }
        internal abstract GuestFileAttributes FileAttribute      { get; }

        internal abstract bool IsRootPath(string path);

        public string DestinationFullPath
        {
            get
            {
                return destinationFullPath;
            }
            set
            {
                string oldValue = destinationFullPath;
                // Every assignment normalizes to exactly one trailing separator, so
                // DestinationFileFullPath can append FileName directly. Example: "/opt/app//"
                // becomes "/opt/app/".
                destinationFullPath = value.TrimEnd(PathSep) + PathSep;
                Logger.Out.Trace1("{0} -> {1}", oldValue, destinationFullPath);
            }
        }

        public string DestinationFileFullPath
        {
            get
            {
                return DestinationFullPath + FileName;
            }
        }

        public bool IsRoot
        {
            // Uses the normalized directory path, so the subclass root tests receive "/" or, for
            // example, "C:\" with the trailing separator.
            get { return IsRootPath(DestinationFullPath); }
        }

        protected TransferFile(string src, string dest, string file, int directoryPermission, int filePermission)
        {
            SourceFileFullPath  = src;
            // Assigned through the property setter, which calls the abstract PathSep. This works
            // from the base constructor because both overrides return constants.
            DestinationFullPath = dest.TrimEnd(PathSep) + PathSep;
            FileName = file;
            FilePermission = filePermission;
            DirectoryPermission = directoryPermission;
            Logger.Out.Trace1("{0} : {1} -> {2} [{3}, {4}]", SourceFileFullPath, FileName, DestinationFileFullPath, DirectoryPermission, FilePermission);
        }

        /// <summary>
        /// Only Linux uses dirPermission and asScript, and only Windows uses owner.
        /// </summary>
        public static TransferFile Create(OperatingSystemType osType, string srcPath, string dstPath, string fileName,  int filePermission, int dirPermission = 0, string owner = null, bool asScript = false)
        {
            if (osType == OperatingSystemType.Linux)
            {
                return new LinuxTransferFile(srcPath, dstPath, fileName, dirPermission, filePermission, asScript);
            }
            return new WindowsTransferFile(srcPath, dstPath, fileName, filePermission, owner);
        }
    }

    internal class WindowsTransferFile : TransferFile
    {
        public readonly string Owner;

        public sealed override char PathSep
        {
            get { return '\\'; }
        }

        internal sealed override GuestFileAttributes DirectoryAttribute
        {
            // Windows uploads carry no directory attributes, and DeployFile's permission step is a
            // no-op for Windows.
            get { return null; }
        }

        internal sealed override GuestFileAttributes FileAttribute
        {
            get
            {
                var attr = new GuestWindowsFileAttributes();
                return attr;
            }
        }

        public WindowsTransferFile(string src, string dest, string file, int filePermission, string owner)
                : base(src, dest ?? @"C:\", file, 0, filePermission)
        {
            Owner = owner;
            Logger.Out.Trace1("Owner [{0}]", Owner);
        }

        internal override bool IsRootPath(string path)
        {
            // Example: "C:\" splits into "C:" and "", which is root. "C:\Temp\" has three parts,
            // which is not root.
            var s = path.Split(PathSep);
            return s.Length == 2 && string.IsNullOrEmpty(s[1]);
        }
    }

    internal class LinuxTransferFile : TransferFile
    {
        public sealed override char PathSep
        {
            get { return '/'; }
        }

        internal sealed override GuestFileAttributes DirectoryAttribute
        {
            get
            {
                // The stored value holds decimal digits read as octal. Example: 755 becomes "755",
                // which is parsed in base 8 to 493.
                var attr = new GuestPosixFileAttributes
                {
                    permissions = Convert.ToInt32(DirectoryPermission.ToString(), 8),
                    permissionsSpecified = true,
                };
                return attr;
            }
        }

        internal sealed override GuestFileAttributes FileAttribute
        {
            get
            {
                var attr = new GuestPosixFileAttributes
                {
                    permissions = Convert.ToInt32(FilePermission.ToString(), 8),
                    permissionsSpecified = true,
                };
                return attr;
            }
        }

        private static int defaultFilePermission
        {
            // 644
            get { return 394244; }
        }

        private static int defaultDirectoryPermission
        {
            // 755
            get { return 460037; }
        }

        /// <summary>
        /// Null destination defaults to /root. Zero permissions are replaced by the defaults, and
        /// asScript adds user execute to the file permission.
        /// </summary>
        public LinuxTransferFile(string src, string dest, string file, int dirPermission, int filePermission, bool asScript)
                : base(src, dest ?? "/root", file, ConvertPermission(dirPermission, false, defaultDirectoryPermission), ConvertPermission(filePermission, asScript, defaultFilePermission))
        {
        }

        internal override bool IsRootPath(string path)
        {
            // Only the exact string "/" counts as root.
            return path == "/";
        }

        /// <summary>
        /// Unpacks user, group and other from bits 16, 8 and 0 and rejoins them as decimal digits.
        /// Example: 0x00060400 gives user 6, group 4, other 0, so 640; with userExecute it gives
        /// 740.
        /// </summary>
        private static int ConvertPermission(int permission, bool userExecute = false, int defaultValue = 0)
        {
            if (permission == 0)
            {
                // 権限が指定されていない場合はデフォルト値を求める。
                permission = defaultValue;
            }
            // オリジナル      : 0x00070505 (755)
            int user = permission >> 16;        // 0x07
            int group = (permission & ~(user << 16)) >> 8;          // 0x05
            int other = permission & ~(user << 16) & ~(group << 8);  // 0x05
            // ユーザ実行権限追加 : 644 -> 744
            if (userExecute)
            {
                user |= 0x01;
            }
            // 0x00070505 -> 755 へ変換
            return (user * 100) + (group * 10) + (other);
        }
    }
}
