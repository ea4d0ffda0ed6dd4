/*
 * Runs the patch updater end to end as a child mono process, and calls the steps that follow the
 * install in-process by reflection on an UpdateManager instance whose settings are written into
 * PVMInstaller's private static fields. The static constructor points the registry and data home
 * at a per-process folder before any registry access. Each test instance then empties
 * HKLM\SOFTWARE there and gets fresh install/ and app/ folders, and Dispose removes them together
 * with the inf files written beside the test runner. Process tests compare exit codes masked to
 * their low byte, and in-process tests compare the integer the reflected method returns. Tests run
 * one at a time because they share one registry and the static settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PatchSetup.Tests
{
    /// <summary>
    /// Mono's registry lives in a folder of its own (MONO_REGISTRY_PATH, set before the first
    /// registry access and inherited by PatchSetup.exe); each test starts from an empty HKLM.
    /// The whole update runs as the process; steps that come after the install (which needs
    /// msiexec) are called on UpdateManager itself.
    /// </summary>
    public class PatchSetupTests : IDisposable
    {
        /// <summary>
        /// Every key below is built on R and resolved by Set and Get under HKLM of the private
        /// registry.
        /// </summary>
        private const string R = @"SOFTWARE\CALTETIX\PVM";
        private const string Dpm = R + @"\DPMProvider";
        private const string Log = R + @"\LOG";
        private const string Sql = R + @"\Information\SQLServer";
        /// <summary>
        /// Written by Installed as the product code and used as the name of the uninstall subkey;
        /// the mismatch test writes a second code that differs only in its last digit.
        /// </summary>
        private const string Code = "{6F1D2C3B-0000-4000-8000-000000000001}";
        /// <summary>
        /// Root is keyed by process id and shared by every test in the process, while dir is new
        /// for each test because xUnit creates one instance per test.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "PatchSetup.Tests." + Process.GetCurrentProcess().Id);
        private readonly string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        private readonly string install;
        private readonly string app;

        static PatchSetupTests()
        {
            // Child processes started by Run inherit MONO_REGISTRY_PATH, so PatchSetup.exe reads
            // and writes the same private registry; Run overrides XDG_DATA_HOME for the child with
            // the test's own dir.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
        }

        public PatchSetupTests()
        {
            install = Path.Combine(dir, "install");
            app = Path.Combine(dir, "app");
            Directory.CreateDirectory(install);
            Directory.CreateDirectory(app);
            // Creating SOFTWARE first makes its folder exist on disk, so the check below can prove
            // the registry really lives under Root before the tree is deleted.
            Registry.LocalMachine.CreateSubKey("SOFTWARE").Close();
            // never empty any registry but the tests' own
            Assert.True(Directory.Exists(Path.Combine(Root, "registry/LocalMachine/software")));
            // With throwOnMissingSubKey false this never throws, and it clears every value a
            // previous test left, so each test starts from an empty HKLM.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
        }

        public void Dispose()
        {
            // Recursive, so it takes install/, app/, the child's tmp/ and any log folder written
            // under dir.
            Directory.Delete(dir, true);
            foreach (string inf in new[] { "UpdateReg.inf", "DeleteReg.inf", "filelist.inf" })
            {
                // Inf writes these beside the test runner rather than under dir, so they must be
                // removed here or the next test's manager would read them; File.Delete does not
                // throw when a file is missing.
                File.Delete(Path.Combine(Application.StartupPath, inf));
            }
        }

        private static void Set(string key, string name, object value)
        {
            // CreateSubKey opens or creates the whole path, so Set works on keys not yet present;
            // a string value is stored as REG_SZ and an int as REG_DWORD.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue(name, value);
            }
        }

        private static object Get(string key, string name)
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
            {
                // Returns null both when the key is missing and when the value is missing, so one
                // null assertion covers either case.
                return (k == null) ? null : k.GetValue(name);
            }
        }

        /// <summary>
        /// Version 6.1.0011 installed in install/ with its uninstall entry, the configuration DB's
        /// setting under Windows authentication, a DPM timeout and the log paths at their default.
        /// </summary>
        private void Installed()
        {
            Set(R, "ProductCode", Code);
            Set(R, "Version", "6.1.0011");
            Set(R, "InstallDir", install);
            // Without this uninstall entry the process exits 8034, as the first process test
            // shows.
            Set(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + Code, "DisplayName", "PVM");
            Set(Sql, "HostName", "127.0.0.1");
            Set(Sql, "InstanceName", "SQLEXPRESS");
            Set(Sql, "WindowsAuthentication", "1");
            Set(Dpm, "WaitingPowerON", "600");
            Set(Dpm + @"\Script", "ScriptFolder", Path.Combine(install, "Script"));
            // Both log paths sit at the default install/log; the RestoreReg test swaps DLogPath
            // for a custom one to check that custom paths survive.
            Set(Log, "ULogPath", Path.Combine(install, "log"));
            Set(Log, "DLogPath", Path.Combine(install, "log"));
        }

        /// <summary>
        /// Runs PatchSetup.exe from app/ (with the inf files written there), its temp folder
        /// dir/tmp; Linux keeps the low byte of the exit code.
        /// </summary>
        private int Run(params string[] args)
        {
            // PatchSetup.exe is copied into app/ so that app/ is its startup folder, where the
            // process tests write their inf files; overwrite is on because earlier tests copied it
            // too.
            foreach (string file in new[] { "PatchSetup.exe", "ZenvoNor.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(app, file), true);
            }
            Directory.CreateDirectory(Path.Combine(dir, "tmp"));
            // Arguments are joined with spaces and not quoted, so each one must be a single word
            // such as a patch number or a job name.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(app, "PatchSetup.exe") + "\" " + string.Join(" ", args));
            psi.UseShellExecute = false;
            // TMPDIR sends the child's temp folder to dir/tmp, where the backups are checked, and
            // XDG_DATA_HOME puts its SSC/PatchSetup.log under dir.
            psi.EnvironmentVariables["TMPDIR"] = Path.Combine(dir, "tmp");
            psi.EnvironmentVariables["XDG_DATA_HOME"] = dir;
            // MONO_IOMAP=all lets Mono resolve the backslash paths and case-insensitive file names
            // a Windows program uses.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // On Linux only the low 8 bits of the exit code survive, so expected codes go
                // through Exit before comparison.
                return p.ExitCode;
            }
        }

        private static int Exit(int code)
        {
            // For example 8034 & 0xFF = 98 and 8000 & 0xFF = 64, so the two codes these tests
            // expect stay distinct.
            return code & 0xFF;
        }

        private static void Setting(string name, object value)
        {
            // The field is static and keeps its value for the rest of the process, so each test
            // sets every setting it depends on itself; throwOnError makes a missing type fail the
            // test at once.
            Type.GetType("PatchSetup.PVMInstaller, PatchSetup", true).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        private static object NewManager()
        {
            // The second argument allows a non-public parameterless constructor.
            return Activator.CreateInstance(Type.GetType("PatchSetup.UpdateManager, PatchSetup", true), true);
        }

        private static object Call(object manager, string method)
        {
            // Only parameterless non-public instance methods can be called; the boxed return value
            // is compared with the int codes the tests expect.
            return manager.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
        }

        private static void Inf(string name, params string[] lines)
        {
            // Lines are joined with CRLF and written beside the test runner, where the in-process
            // manager reads them; with no lines the file is empty.
            File.WriteAllText(Path.Combine(Application.StartupPath, name), string.Join("\r\n", lines));
        }

        // Jobs: the update as a process

        [Fact]
        public void ProductCodeWithoutUninstallEntry_Exits8034()
        {
            // Only the product code is set and there is no uninstall entry, so the process stops
            // with 8034.
            Set(R, "ProductCode", Code);
            Assert.Equal(Exit(8034), Run("P0001"));
        }

        [Fact]
        public void ProductCodeMismatch_PassesOnlyWithIgnoreProductCode()
        {
            Installed();
            string installer = R + @"\Installer";
            Set(installer, "ProductCode", Code);
            // R's product code now differs from Installer\ProductCode; with IgnoreProductCode "0"
            // the run stops at 8034, and with "1" it gets past the check.
            Set(R, "ProductCode", "{6F1D2C3B-0000-4000-8000-000000000002}");
            Set(installer, "IgnoreProductCode", "0");
            Assert.Equal(Exit(8034), Run("P0001"));
            Set(installer, "IgnoreProductCode", "1");
            // past the check, the backup finds no UpdateReg.inf
            Assert.Equal(Exit(8000), Run("P0001"));
        }

        [Fact]
        public void DbCheck_WithTheConfigurationToolsSetting_Exits8033()
        {
            Installed();
            // The path climbs from the test output folder to a registry folder in the repository
            // that holds the SQLServer values the configuration tools write; copying that
            // values.xml over the private registry's file replaces Installed's settings for the
            // child process.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../010_ZenvoNorTools/registry/LocalMachine/software/caltetix/pvm/information/sqlserver/values.xml");
            File.Copy(shipped, Path.Combine(Root, "registry/LocalMachine/software/caltetix/pvm/information/sqlserver/values.xml"), true);
            Assert.Equal(Exit(8033), Run("P0001", "UpdateDb"));
        }

        [Fact]
        public void Update_BacksUpThenStopsAtTheInstall_Exits8000()
        {
            Installed();
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            File.WriteAllText(Path.Combine(install, "bin/SystemProvisioning.url"), "[InternetShortcut]");
            File.WriteAllText(Path.Combine(install, "readme.txt"), "unversioned");
            Directory.CreateDirectory(Path.Combine(install, "Provisioning/ClientBin"));
            // The fields are tab-separated: a key under R, a value name, a type, a rule number and
            // two more fields; the backup appends the current value, so the file asserted below
            // ends with a tab and 600.
            File.WriteAllText(Path.Combine(app, "UpdateReg.inf"), "DPMProvider\tWaitingPowerON\tREG_DWORD\t1\t\t");
            // readme.txt is named here, so the update moves it out of install/ into the PVM2
            // backup folder.
            File.WriteAllText(Path.Combine(app, "filelist.inf"), "readme.txt");
            File.WriteAllText(Path.Combine(app, "UpdateFile.inf"), "");

            // MsiOverwrite skips the uninstall; the install finds no msiexec here.
            Assert.Equal(Exit(8000), Run("P0001", "UpdateRegistry", "UpdateVmConsole", "MsiOverwrite"));

            string tmp = Path.Combine(dir, "tmp");
            // TrimEnd drops the trailing line end the backup writes.
            Assert.Equal("DPMProvider\tWaitingPowerON\tREG_DWORD\t1\t\t\t600", File.ReadAllText(Path.Combine(tmp, "PVMUpdateReg.inf")).TrimEnd());
            // The .url shortcut backup lands in PVM3 under the child's temp folder.
            Assert.True(File.Exists(Path.Combine(tmp, "PVM3/bin/SystemProvisioning.url")));
            Assert.True(File.Exists(Path.Combine(tmp, "PVM2/readme.txt")));
            Assert.False(File.Exists(Path.Combine(install, "readme.txt")));
            // ClientBin is kept under the name with the _Backup suffix.
            Assert.True(Directory.Exists(Path.Combine(install, "Provisioning/ClientBin_Backup")));
            // The log is under dir/SSC because the child's XDG_DATA_HOME is dir, and it records
            // the msiexec command that could not be run.
            Assert.Contains("msiexec.exe /i", File.ReadAllText(Path.Combine(dir, "SSC/PatchSetup.log")));
        }

        // Jobs after the install: restore, clean up, shared conf, database conversion

        [Fact]
        public void InfRules_RestoreOnlyTheValuesTheirRuleKeeps()
        {
            // An empty key field means the value sits directly under R; for rule 2, Mode's
            // backed-up "slow" equals the last field, so the new "fast" stays, while Timeout's
            // backed-up 30 differs from 20, so 30 comes back.
            Inf("UpdateReg.inf",
                "DPMProvider\tUser\tREG_SZ\t1\t\t",      // rule 1: a set value comes back
                "DPMProvider\tUnset\tREG_SZ\t1\t\t",     // rule 1: an unset one leaves the new value
                "\tTimeout\tREG_DWORD\t2\t10\t20",       // rule 2: a changed value comes back
                "\tMode\tREG_SZ\t2\tfast\tslow");        // rule 2: an old default leaves the new one
            Set(Dpm, "User", "admin");
            Set(R, "Timeout", "30");
            Set(R, "Mode", "slow");
            object manager = NewManager();
            // The backup is written to PVMUpdateReg.inf in the temp folder, and RestoreRegFromInf
            // reads it and deletes it afterwards, as the last assertion shows.
            Assert.Equal(0, Call(manager, "BackupRegFromInf"));

            Set(Dpm, "User", "new");
            Set(Dpm, "Unset", "new");
            // Timeout is now an int DWORD, while the "30" read by the backup was a string; the
            // restore writes it back as the int 30 because the inf line declares REG_DWORD.
            Set(R, "Timeout", 10);
            Set(R, "Mode", "fast");
            Assert.Equal(0, Call(manager, "RestoreRegFromInf"));

            Assert.Equal("admin", Get(Dpm, "User"));
            Assert.Equal("new", Get(Dpm, "Unset"));
            Assert.Equal(30, Get(R, "Timeout"));
            Assert.Equal("fast", Get(R, "Mode"));
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "PVMUpdateReg.inf")));
        }

        [Fact]
        public void RestoreReg_KeepsCustomPathsAndMovesTheStorageSettings()
        {
            Installed();
            // The custom path ends in a backslash, which the restore removes.
            Set(Log, "DLogPath", "/var/log/pvm\\");
            // This value lives under the StorageProvider key; the restore puts it under
            // Storage\Clarix as an int and removes StorageProvider.
            Set(R + @"\Provider\StorageProvider", "failovermode", "1");
            // The empty UpdateReg.inf leaves only the handling built into BackupReg and
            // RestoreReg.
            Inf("UpdateReg.inf");
            // These settings stand in for what the process would set before BackupReg.
            Setting("OldPVMVersion", "6.1.0011");
            Setting("OldPVMInstallDir", install);
            Setting("UpdateRegistry", true);
            object manager = NewManager();
            Assert.Equal(0, Call(manager, "BackupReg"));

            // the new version, installed elsewhere with its defaults
            string newInstall = Path.Combine(dir, "new");
            Set(R, "InstallDir", newInstall);
            // Empty log paths stand for the new install's defaults: ULogPath was at the old
            // default and follows the install to new/log, while the custom DLogPath comes back.
            Set(Log, "ULogPath", "");
            Set(Log, "DLogPath", "");
            // The new install's DWORD 300 is replaced by the backed-up 600, read back as an int.
            Set(Dpm, "WaitingPowerON", 300);
            Assert.Equal(0, Call(manager, "RestoreReg"));

            Assert.Equal(Path.Combine(newInstall, "log"), Get(Log, "ULogPath"));
            Assert.Equal("/var/log/pvm", Get(Log, "DLogPath"));
            Assert.Equal(600, Get(Dpm, "WaitingPowerON"));
            Assert.Equal(1, Get(R + @"\Provider\Storage\Clarix", "failovermode"));
            Assert.Null(Get(R + @"\Provider\Storage\Clarix", "BindCnt"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(R + @"\Provider\StorageProvider"));
        }

        [Fact]
        public void BackupReg_SqlLoginWithoutAccount_Fails()
        {
            Installed();
            // SQL login with a stored password but no account value makes BackupReg return -1.
            Set(Sql, "WindowsAuthentication", "0");
            Set(Sql, "Password", "c2E=");
            Inf("UpdateReg.inf");
            Setting("OldPVMVersion", "6.2.0001");
            Setting("OldPVMInstallDir", install);
            Assert.Equal(-1, Call(NewManager(), "BackupReg"));
        }

        [Fact]
        public void AfterUpdate_DeletesTheInfValuesAndRecordsThePatch()
        {
            // Each DeleteReg.inf line is a key under R and a value name, separated by a tab.
            Inf("DeleteReg.inf", "DPMProvider\tObsolete");
            Set(Dpm, "Obsolete", "x");
            Set(Dpm, "Kept", "y");
            Setting("UpdateRegistry", true);
            Setting("PatchNumber", "P0001");
            object manager = NewManager();
            // Only the named value goes, and WritePatchInfo then creates Patch\<PatchNumber> under
            // R.
            Assert.Equal(0, Call(manager, "DeleteRegAfterUpdate"));
            Assert.Equal(0, Call(manager, "WritePatchInfo"));
            Assert.Null(Get(Dpm, "Obsolete"));
            Assert.Equal("y", Get(Dpm, "Kept"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(R + @"\Patch\P0001"));
        }

        [Fact]
        public void SharedData_CopiesConfAndReportFilesToFoldersOutsideTheInstall()
        {
            string conf = Path.Combine(dir, "shared");
            string reports = Path.Combine(dir, "reports");
            Directory.CreateDirectory(Path.Combine(install, "conf/reportdocument"));
            File.WriteAllText(Path.Combine(install, "conf/Trap.xml"), "new");
            File.WriteAllText(Path.Combine(install, "conf/reportdocument/Server.xml"), "new");
            File.WriteAllText(Path.Combine(install, "readme.txt"), "new");
            Set(R, "InstallDir", install);
            // ConfPath carries a trailing backslash and the files still land directly in conf.
            Set(R, "ConfPath", conf + "\\");
            Set(R + @"\ReportDocument", "DefinitionDir", reports);
            Setting("UpdateShareDiskData", true);
            Directory.CreateDirectory(conf);
            Directory.CreateDirectory(reports);
            object manager = NewManager();
            // one list each: on Linux a conf sub-folder entry does not copy (see README)
            Inf("filelist.inf", "conf\\Trap.xml", "readme.txt");
            // readme.txt is listed but is not under conf, so only Trap.xml reaches the shared
            // folder.
            Assert.Equal(0, Call(manager, "UpdateConfFiles"));
            Inf("filelist.inf", "conf\\reportdocument\\Server.xml", "readme.txt");
            // The reportdocument file goes to DefinitionDir rather than to ConfPath.
            Assert.Equal(0, Call(manager, "UpdateReportdocumentFiles"));
            Assert.Equal(new[] { "Trap.xml" }, Array.ConvertAll(Directory.GetFiles(conf), Path.GetFileName));
            Assert.Equal(new[] { "Server.xml" }, Array.ConvertAll(Directory.GetFiles(reports), Path.GetFileName));
        }

        [Fact]
        public void UrlFile_ComesBackIntoTheNewInstall()
        {
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            File.WriteAllText(Path.Combine(install, "bin/SystemProvisioning.url"), "[InternetShortcut]");
            Setting("OldPVMInstallDir", install);
            object manager = NewManager();
            // The shortcut is kept in PVM3 under the temp folder until RestoreUrlFile copies it
            // into the new InstallDir's bin, which it creates, and removes PVM3.
            Assert.Equal(0, Call(manager, "BackupUrlFile"));

            string newInstall = Path.Combine(dir, "new");
            Set(R, "InstallDir", newInstall);
            Assert.Equal(0, Call(manager, "RestoreUrlFile"));
            Assert.Equal("[InternetShortcut]", File.ReadAllText(Path.Combine(newInstall, "bin/SystemProvisioning.url")));
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "PVM3")));
        }

        [Fact]
        public void ConvertDB_WithoutTheConverter_Returns4()
        {
            Set(R, "InstallDir", install);
            Setting("UpdateDb", true);
            Setting("OldPVMVersion", "6.1.0011");
            Directory.CreateDirectory(Path.Combine(install, "bin/Convert"));
            // The finally puts the current directory back in case ConvertDB changed it, since
            // every later test in the process shares it.
            string current = Environment.CurrentDirectory;
            try
            {
                // bin/Convert exists but holds no converter, which ConvertDB reports as 4.
                Assert.Equal(4, Call(NewManager(), "ConvertDB"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }
    }
}
