using System;

namespace PatchSetup
{
    /// <summary>
    /// The patch's settings and its process start. The old version and install folder are read
    /// from the product key before anything changes; the patch number and the parts the patch
    /// updates come from the command line:
    /// PatchSetup.exe PatchNumber [UpdateDb] [UpdateRegistry] [UpdateShareDiskData] [UpdateVmConsole] [MsiOverwrite]
    /// A fatal step ends the process with its error code inside UpdateManager; a finished update
    /// exits with 0.
    /// </summary>
    internal static class PVMInstaller
    {
        internal static string regRootPath = @"SOFTWARE\CALTETIX\PVM";
        /// <summary>
        /// Where the patch installer keeps the product code of the installed package and the
        /// IgnoreProductCode switch.
        /// </summary>
        internal static string regInstallerPath = @"SOFTWARE\CALTETIX\PVM\Installer";
        internal static string OldPVMProductCode = null;
        internal static string OldPVMVersion = null;
        internal static string OldPVMInstallDir = null;
        internal static string PatchNumber = null;
        internal static bool UpdateDb = false;
        internal static bool UpdateRegistry = false;
        internal static bool UpdateShareDiskData = false;
        internal static bool UpdateVmConsole = false;
        internal static bool MsiOverwrite = false;

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: PatchSetup.exe PatchNumber [UpdateDb] [UpdateRegistry] [UpdateShareDiskData] [UpdateVmConsole] [MsiOverwrite]");
                return 1;
            }
            PatchNumber = args[0];
            foreach (string arg in args)
            {
                UpdateDb |= arg == "UpdateDb";
                UpdateRegistry |= arg == "UpdateRegistry";
                UpdateShareDiskData |= arg == "UpdateShareDiskData";
                UpdateVmConsole |= arg == "UpdateVmConsole";
                MsiOverwrite |= arg == "MsiOverwrite";
            }
            OldPVMVersion = (string)Common.ReadValue(regRootPath, "Version", true);
            OldPVMInstallDir = (string)Common.ReadValue(regRootPath, "InstallDir", true);
            Common.WriteLog("PatchSetup:\tStart " + string.Join(" ", args));

            new UpdateManager().Update();

            Common.WriteLog("PatchSetup:\tEnd");
            return 0;
        }
    }
}
