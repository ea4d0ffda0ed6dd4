/*
 * Upgrades an installed copy of the application in place, driven by Update as one fixed sequence.
 * It identifies the old install, stops its service and checks the database login, then saves
 * registry values, the URL file and listed program files to the temp folder. It then removes or
 * overwrites the old install and runs setup, after which it writes the saved values back, copies
 * conf and report files out, converts the database and restarts the service. Private fields carry
 * the saved values from the backup steps to the restore steps, so those steps must run in this
 * order on one instance. A failing step makes Update end the process with an exit code.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZenvoNor;
using Microsoft.Win32;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace PatchSetup
{
    /// <summary>
    /// Holds the state for one upgrade run. The backup methods fill fields on this instance and the
    /// restore, uninstall and conversion methods read them later. A new instance must therefore go
    /// through BackupReg before RestoreReg, UninstallOldPVM, SetupPVM or ConvertDB rely on those
    /// fields; otherwise they see the initial nulls and empty strings.
    /// </summary>
    internal class UpdateManager
    {
        /// <summary>
        /// Windows Installer result code meaning success with a reboot needed. UninstallOldPVM
        /// treats it like 0 but still checks afterwards that the old Version value is gone.
        /// </summary>
        private const int ERROR_SUCCESS_REBOOT_REQUIRED = (3010);
        private const int ERROR_SUCCESS_REBOOT_INITIATED = (1641);
        /// <summary>
        /// Windows Installer result code for a user cancel. UninstallOldPVM returns it unchanged,
        /// so Update exits the process with 1602 itself rather than with 8000.
        /// </summary>
        private const int ERROR_INSTALL_USEREXIT = (1602);
        /// <summary>
        /// Exit codes of this process. 8000 is the general failure code and also replaces -1
        /// results. 8020 is a base to which ConvertDB's result is added, so a converter result of 3
        /// exits as 8023. 8033 marks a failed database login and 8034 a product code that fails the
        /// check in GetOldPVMProductCode.
        /// </summary>
        private const int ERROR_PVM_FAILED_INSTALL_PVM = (8000);
        private const int ERROR_PVM_DB_CONVERT_ERROR = (8020);
        private const int ERROR_PVM_FAILED_LOGIN_PVMINF = (8033);
        private const int ERROR_PVM_PRODUCTCODE_NOT_CORRECT = (8034);
        /// <summary>
        /// Relative path under HKEY_LOCAL_MACHINE. Every registry helper here combines its subkeys
        /// onto it, and BackupReg prefixes it with the hive name to build the path regedit exports.
        /// </summary>
        private readonly string regRootPath = @"SOFTWARE\CALTETIX\PVM";

        /// <summary>
        /// Database connection settings captured by BackupReg while the old install is still
        /// present. UninstallOldPVM and SetupPVM receive the host, SetupPVM also gets the instance,
        /// and ConvertDB builds its command line from all five. With Windows authentication "1" the
        /// account and password are forced to empty strings.
        /// </summary>
        private string OldHostName = null;
        private string OldInstanceName = null;
        private string OldWindowsAuthentication = null;
        private string OldAccount = null;
        private string OldPassword = null;

        /// <summary>
        /// Subkeys exported with regedit to PVMREG1.00_N.reg in the temp folder by BackupReg and
        /// imported again by RestoreReg. N is a counter each of those methods keeps while walking
        /// this list, so the list order decides the file names.
        /// </summary>
        private string[] PvmRegList = new string[] {
                                                       "Patch"
                                                   };
        /// <summary>
        /// Value names under the DPMProvider key. OldProviderRegValue holds the saved value for
        /// each name at the same index, so both arrays must keep the same length and order. An
        /// empty saved slot means RestoreReg writes nothing for that name.
        /// </summary>
        private string[] ProviderRegList = new string[] {
                                                            "WaitingPowerON",
                                                            "WaitingPowerOFF",
                                                            "ExecScenarioTimeout",
                                                            "ExecLightScenarioTimeout"
                                                        };
        /// <summary>
        /// Filled by BackupReg and read by RestoreReg. The four empty strings are the "nothing
        /// saved" state, which also holds for a name whose registry value was missing or empty.
        /// </summary>
        string[] OldProviderRegValue = new string[] {
                                                        "",
                                                        "",
                                                        "",
                                                        ""
                                                    };
        /// <summary>
        /// Value names under the old storage provider key, paired by index with
        /// OldStorageProviderRegValue in the same way as the DPMProvider lists above.
        /// </summary>
        private string[] StorageProviderRegList = new string[] {
                                                                   "failovermode",
                                                                   "BindCnt"
                                                               };
        /// <summary>
        /// Stays all empty unless BackupRegForStorageProvider finds the old key.
        /// RestoreRegForStorageProvider then writes only the non-empty entries.
        /// </summary>
        string[] OldStorageProviderRegValue = new string[] {
                                                               "",
                                                               ""
                                                           };
        /// <summary>
        /// Custom locations saved by BackupRegForPath with trailing backslashes removed. An empty
        /// string means the value was missing or empty, and RestoreRegForPath then writes the
        /// default path or leaves the new install's value alone.
        /// </summary>
        string OldScriptFolder = "";
        string OldULogPath = "";
        string OldDLogPath = "";
        string OldConfPath = "";
        string OldDeployFile = "";
        /// <summary>
        /// File names that CopySubDirectory leaves out when its CopyAllFiles argument is false and
        /// the file sits directly in the folder passed as installDir.
        /// </summary>
        private string[] PvmFileList_oscustom = new string[] {
                                                                 "sysprep_win2k3.inf",
                                                                 "sysprep_win2k8r2.xml",
                                                                 "sysprep_win7.xml",
                                                                 "sysprep_win7x64.xml",
                                                                 "sysprep_winxp.inf"
                                                             };

        [DllImport("kernel32.dll")]
        private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// Win32 call that changes this process's environment block. Processes started afterwards,
        /// such as sqlcmd in LoginPvminf, inherit the variables it sets.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        private static extern bool SetEnvironmentVariable(string name, string val);

        #region Update
        /// <summary>
        /// Runs the whole upgrade. Each failing step shows a message through
        /// Common.DisplayErrorMessage and calls Environment.Exit, so nothing after a failure runs
        /// and no step here undoes earlier ones. All backups precede UninstallOldPVM and SetupPVM,
        /// and every restore step follows them, because the restore steps read only what the
        /// backups left in fields and temp files.
        /// </summary>
        public void Update()
        {
            int ret;
            CustomAction CA = new CustomAction();
            // get old PVM ProductCode
            ret = GetOldPVMProductCode();
            // A non-zero result means one of two things: the product code in the installer key
            // disagrees with the root key without the IgnoreProductCode override, or the old
            // uninstall entry could not be opened. The message appends whatever code was read.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_PRODUCTCODE_NOT_CORRECT") + PVMInstaller.OldPVMProductCode, "Update", ERROR_PVM_PRODUCTCODE_NOT_CORRECT);
                Environment.Exit(ERROR_PVM_PRODUCTCODE_NOT_CORRECT);
            }
            // true makes WriteLogRegInfo read the uninstall entry named by the old product code,
            // which GetOldPVMProductCode has just stored.
            WriteLogRegInfo(true);
            // stop PVM Service
            if (CA.StopPVMService() == false)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_CANNOT_STOP_PVM_SERVICE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // The login check happens before any registry or file change. A bad stored login
            // therefore ends the run with 8033 while the old install is still complete.
            if (LoginPvminf() != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_LOGIN_PVMINF"), "Update", ERROR_PVM_FAILED_LOGIN_PVMINF);
                Environment.Exit(ERROR_PVM_FAILED_LOGIN_PVMINF);
            }

            // Get pvmservice start type
            ServiceConfigurator SC = new ServiceConfigurator();
            // The start type is read now and reapplied with ChangeStartType after setup. That way
            // the service ends up with the start type it had before the update, whatever setup
            // configured.
            int pvmservice = SC.GetServiceInfo("PVMService");

            // backup registry data
            ret = BackupReg();
            // Besides exporting registry data, BackupReg fills the Old* connection and path fields
            // that the uninstall, setup, restore and conversion steps below depend on.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_BACKUP_REGISTRY"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // backup url file
            ret = BackupUrlFile();
            // The URL file goes to temp PVM3\bin; RestoreUrlFile copies it into the new install
            // later.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_BACKUP_FILE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // FileVersion null move
            ret = MoveNoFileVersion();
            // MoveNoFileVersion and MoveFileVersion act only when MsiOverwrite is set. In that
            // mode UninstallOldPVM returns at once and setup runs over the existing folder, with
            // the listed files moved aside to temp first.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_MOVE_FILE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }

            // FileVersion check move
            ret = MoveFileVersion();
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_MOVE_FILE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // rename vmconsole folder
            ret = RenameFolderVmConsole();
            // RenameFolderVmConsole moves Provisioning\ClientBin aside only when UpdateVmConsole
            // is set. DeleteVmConsoleBackupFolder removes that copy, but only after the database
            // conversion has succeeded.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_RENAME_FOLDER"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }

            // uninstall current PVM
            ret = UninstallOldPVM();
            // The uninstall result is shown as returned. Then -1, meaning the check after
            // uninstall failed, becomes 8000, while a Windows Installer code such as 1602 becomes
            // the exit code itself.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_UNINSTALL_PVM"), "Update", ret);
                if (ret == -1)
                {
                    ret = ERROR_PVM_FAILED_INSTALL_PVM;
                }
                Environment.Exit(ret);
            }

            // setup PVM
            ret = CA.SetupPVM(OldHostName, OldInstanceName);

            // Setup failures show no message here. Only -1 is mapped to 8000; any other non-zero
            // result becomes the exit code unchanged.
            if (ret != 0)
            {
                if (ret == -1)
                {
                    ret = ERROR_PVM_FAILED_INSTALL_PVM;
                }
                Environment.Exit(ret);
            }
            // Even after a zero setup result, a missing Version value under the root key is
            // treated as a failed install.
            if (Common.ReadValue(@"SOFTWARE\CALTETIX\PVM", "Version", true) == null)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_INSTALL_PVM"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // false makes WriteLogRegInfo read the uninstall entry of the product code now stored
            // in the installer key, that is, the newly installed one.
            WriteLogRegInfo(false);

            //// ZenvoNor.DpmLib.exe
            ret = CA.UpdateDpmLib();
            // A failed DpmLib update is only logged, and the upgrade continues.
            if (ret != 0)
            {
                Common.WriteLog(Common.CMSG("MSG_FAILED_INSTALL_DPMLIB"));
            }

            // write report-table path
            CA.WriteReportTalbePath();

            // set access control
            CA.SetAccessControl();

            // Restore pvmservice start type
            SC.ChangeStartType("PVMService", pvmservice);

            // restore registry data
            ret = RestoreReg();
            // RestoreReg writes back the inf-listed values, the exported .reg data, the custom
            // paths and the provider values. With UpdateRegistry off it does nothing and returns
            // 0.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_WRITE_REGISTRY"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // delete registry data
            ret = DeleteRegAfterUpdate();
            // Failing to delete the listed values is reported with the second flag false and no
            // Exit call, so the update continues.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, false, Common.CMSG("MSG_FAILED_DELETE_REGISTRY"), "Update", ret);
            }

            // write patch info
            ret = WritePatchInfo();
            // Records the patch number as a key under Patch so the installed patch level can be
            // read from the registry.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_WRITE_REGISTRY"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }

            // overwrite conf files
            ret = UpdateConfFiles();
            // UpdateConfFiles and UpdateReportdocumentFiles copy freshly installed files out to
            // conf and report locations that lie outside the install folder.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_COPY_CONF_FILE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }

            // inherit reportdocument files
            ret = UpdateReportdocumentFiles();
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_COPY_REPORTDOCUMENT_FILE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }

            // restore url file
            ret = RestoreUrlFile();
            // Puts the saved SystemProvisioning.url into the new bin folder and removes temp PVM3.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_RESTORE_FILE"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }

            // Start db converter
            ret = ConvertDB();
            // ConvertDB has already shown its message. Its result is 1 to 6, or 4 for any other
            // non-zero converter code, so the process exits with 8021 to 8026.
            if (ret != 0)
            {
                Environment.Exit(ERROR_PVM_DB_CONVERT_ERROR + ret);
            }
            // The init database file is removed only after a successful conversion.
            CA.DelInitDBFile();

            // delete vmconsole backup folder
            ret = DeleteVmConsoleBackupFolder();
            // Removes the ClientBin_Backup folder that RenameFolderVmConsole created; a failure
            // here still ends the run with 8000.
            if (ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_FAILED_DELETE_FOLDER"), "Update", ERROR_PVM_FAILED_INSTALL_PVM);
                Environment.Exit(ERROR_PVM_FAILED_INSTALL_PVM);
            }
            // Write IgnoreProductCode
            WriteIgnoreProductCode();

            // Add FireWall
            CA.AddFirewall();

            // The service is started last. This comes after conversion, the reset of
            // IgnoreProductCode to "0" and firewall setup.
            CA.StartPVMService();
        }
        #endregion

        #region GetOldPVMProductCode
        /// <summary>
        /// Decides which product code identifies the old install and stores it in
        /// PVMInstaller.OldPVMProductCode. A code in the installer key wins, but if the root key
        /// holds a different one (compared ignoring case), the run goes on only when
        /// IgnoreProductCode in the installer key is "1". Without an installer-key code, the root
        /// key's code is used. Either way the code must name an existing subkey under Uninstall in
        /// HKLM. Returns 0 or 1; an exception also gives 1.
        /// </summary>
        private int GetOldPVMProductCode()
        {
            string regInstallerUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
			
            try
            {
                // get PVM Version
                object regValue = Common.ReadValue(PVMInstaller.regInstallerPath, "ProductCode", true);
				
                if (regValue != null)
                {
                    PVMInstaller.OldPVMProductCode = regValue.ToString();
                    Common.WriteLog("GetOldPVMProductCode: OldPVMProductCode = " + PVMInstaller.OldPVMProductCode);

                    regValue = Common.ReadValue(PVMInstaller.regRootPath, "ProductCode", true);
                    // Comparison ignores case, so "{ABC}" from the installer key and "{abc}" from
                    // the root key count as equal and need no override.
                    if (string.Compare(PVMInstaller.OldPVMProductCode, regValue.ToString(), true) != 0)
                    {
                        regValue = Common.ReadValue(PVMInstaller.regInstallerPath, "IgnoreProductCode", true);
                        // Only the exact string "1" allows a mismatch. Any other stored value
                        // rejects the run with 1, and Update exits with 8034.
                        if (regValue.ToString() != "1")
                        {
                            Common.WriteLog("GetOldPVMProductCode: ProductCode value is not correct.");
                            return 1;
                        }
                    }
                }
                else
                {
                    // No installer-key code: the root key's code becomes the old product code
                    // without any comparison.
                    regValue = Common.ReadValue(PVMInstaller.regRootPath, "ProductCode", true);
                    PVMInstaller.OldPVMProductCode = regValue.ToString();
                    Common.WriteLog("GetOldPVMProductCode: OldPVMProductCode = " + PVMInstaller.OldPVMProductCode);

                }
				
                // Path.Combine joins the code with a backslash, giving ...\Uninstall\{code}. The
                // key is opened only to prove it exists and is closed at once.
                string keyvalue = Path.Combine(regInstallerUninstallPath, PVMInstaller.OldPVMProductCode);
                RegistryKey UninstallKey;
                UninstallKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyvalue);
                if (UninstallKey == null)
                {
                    Common.WriteLog("GetOldPVMProductCode: " + keyvalue + "\t:failed to open registry key.");
                    return 1;
                }
                UninstallKey.Close();
                Common.WriteLog("GetOldPVMProductCode: " + keyvalue + "\t:open registry key.");
            }
            catch (Exception ex)
            {
                Common.WriteLog("GetOldPVMProductCode: Exception error. " + ex.ToString());
                return 1;
            }
            return 0;
        }

        #endregion

        #region WriteLogRegInfo
        /// <summary>
        /// Reads version, product code and uninstall-entry values through Common.ReadValue. With
        /// BeforeUpgrade true the uninstall entry comes from the old product code; otherwise it
        /// comes from the ProductCode now in the installer key. Exceptions are logged and
        /// swallowed, so this call can never stop the update.
        /// </summary>
        private void WriteLogRegInfo(bool BeforeUpgrade)
        {
            string regInstallerUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            try
            {
                object regValue = null;

                string regProductCode = "";

                regValue = Common.ReadValue(PVMInstaller.regInstallerPath, "ProductVersion", true);
                regValue = Common.ReadValue(PVMInstaller.regInstallerPath, "Version", true);
                regValue = Common.ReadValue(PVMInstaller.regInstallerPath, "ProductCode", true);
                // Only a non-empty code is kept for the lookup after the upgrade. Otherwise
                // regProductCode stays "", and Path.Combine then yields the Uninstall path itself.
                if (regValue != null && regValue.ToString() != "")
                {
                    regProductCode = regValue.ToString();
                }
                regValue = Common.ReadValue(PVMInstaller.regRootPath, "ProductVersion", true);
                regValue = Common.ReadValue(PVMInstaller.regRootPath, "Version", true);
                regValue = Common.ReadValue(PVMInstaller.regRootPath, "ProductCode", true);
                if (BeforeUpgrade == true)
                {
                    regValue = Common.ReadValue(Path.Combine(regInstallerUninstallPath, PVMInstaller.OldPVMProductCode), "DisplayVersion", true);
                    regValue = Common.ReadValue(Path.Combine(regInstallerUninstallPath, PVMInstaller.OldPVMProductCode), "DisplayName", true);
                    regValue = Common.ReadValue(Path.Combine(regInstallerUninstallPath, PVMInstaller.OldPVMProductCode), "InstallDate", true);

                }
                else
                {
                    regValue = Common.ReadValue(Path.Combine(regInstallerUninstallPath, regProductCode), "DisplayVersion", true);
                    regValue = Common.ReadValue(Path.Combine(regInstallerUninstallPath, regProductCode), "DisplayName", true);
                    regValue = Common.ReadValue(Path.Combine(regInstallerUninstallPath, regProductCode), "InstallDate", true);

                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("WriteLogRegInfo: Exception error. " + ex.ToString());
            }
        }
        #endregion

        #region LoginPvminf
        /// <summary>
        /// Proves that the stored SQL Server settings still log in to the pvminf database by
        /// running sqlcmd with an empty query. HostName, InstanceName and WindowsAuthentication
        /// must be non-empty. For any authentication value other than "1", Account and Password are
        /// required too. Returns 0 when UpdateDb is off or the login works, and 1 on a missing
        /// value, an exception or a non-zero sqlcmd result.
        /// </summary>
        private int LoginPvminf()
        {
            int ret = 0;
            object regValue = null;

            string regSQLServerKey = @"SOFTWARE\CALTETIX\PVM\Information\SQLServer";
            // Five minutes in milliseconds, passed to Common.ExecCommand as the wait limit for
            // sqlcmd.
            int TimeOut = 300000; //5 Minutes

            string HostName = null;
            string InstanceName = null;
            string WindowsAuthentication = null;
            string Password = null;
            string Account = null;
            string Command = "sqlcmd.exe";
            string Argument;

            if (PVMInstaller.UpdateDb == false)
            {
                return 0;
            }
            try
            {
                // The using block closes the key on every return inside it, including the early
                // failure returns.
                using (RegistryKey rkSQLServer = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regSQLServerKey))
                {
                    if (rkSQLServer == null)
                    {
                        Common.WriteLog("LoginPvminf:\t Failed to read registry key. : " + regSQLServerKey);
                        return 1;
                    }

                    // WindowsAuthentication
                    regValue = rkSQLServer.GetValue("WindowsAuthentication");
                    if (regValue == null || regValue.ToString() == "")
                    {
                        Common.WriteLog("LoginPvminf:\t Failed to read registry. : " + regSQLServerKey + ", WindowsAuthentication");
                        return 1;
                    }
                    else
                    {
                        WindowsAuthentication = regValue.ToString();
                    }
                    // HostName
                    regValue = rkSQLServer.GetValue("HostName");
                    if (regValue == null || regValue.ToString() == "")
                    {
                        Common.WriteLog("LoginPvminf:\t Failed to read registry. : " + regSQLServerKey + ", HostName");
                        return 1;
                    }
                    else
                    {
                        HostName = regValue.ToString();
                    }
                    // InstanceName
                    regValue = rkSQLServer.GetValue("InstanceName");
                    if (regValue == null || regValue.ToString() == "")
                    {
                        Common.WriteLog("LoginPvminf:\t Failed to read registry. : " + regSQLServerKey + ", InstanceName");
                        return 1;
                    }
                    else
                    {
                        InstanceName = regValue.ToString();
                    }
                    // Argument
                    Argument = string.Format("-S {0}\\{1} -d pvminf -Q \"\"", HostName, InstanceName);
                    if (WindowsAuthentication == "1")
                    {
                        Argument = string.Format("-E {0}", Argument);
                    }
                    else
                    {
                        // Account
                        regValue = rkSQLServer.GetValue("Account");
                        if (regValue == null || regValue.ToString() == "")
                        {
                            Common.WriteLog("LoginPvminf:\t Failed to read registry. : " + regSQLServerKey + ", Account");
                            return 1;
                        }
                        else
                        {
                            Account = regValue.ToString();
                        }
                        // Password
                        regValue = rkSQLServer.GetValue("Password");
                        if (regValue == null || regValue.ToString() == "")
                        {
                            Common.WriteLog("LoginPvminf:\t Failed to read registry. : " + regSQLServerKey + ", Password");
                            return 1;
                        }
                        else
                        {
                            // The decoded password and the account reach sqlcmd through the
                            // SQLCMDPASSWORD and SQLCMDUSER environment variables, not the command
                            // line, and the log masks the password. The variables stay set in this
                            // process after the method returns.
                            Password = ZenvoNor.Encoding.Decode(regValue.ToString());
                            SetEnvironmentVariable("SQLCMDUSER", Account);
                            Common.WriteLog("SetEnvironmentVariable: SQLCMDUSER =  " + Account);
                            SetEnvironmentVariable("SQLCMDPASSWORD", Password);
                            Common.WriteLog("SetEnvironmentVariable: SQLCMDPASSWORD =  ******");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("LoginPvminf: Exception error. " + ex.ToString());
                return 1;
            }

            // Runs after the key is closed. Every path that reaches this line has assigned
            // Argument, since each failure above returns first.
            ret = Common.ExecCommand(Command, Argument, TimeOut, true);

            if (ret != 0)
            {
                Common.WriteLog("LoginPvminf:\t Failed to login to pvminf.");
                return 1;
            }
            return 0;
        }
        #endregion

        #region BackupReg
        /// summary>
        /// BackupReg
        /// /summary>
        private int BackupReg()
        {
            // Saves everything the restore side needs, in this order: the inf-driven value list, a
            // regedit export of each PvmRegList subkey, the SQL Server settings into Old* fields,
            // the DPMProvider values, the custom paths, and for old versions up to "6.1.0011" the
            // storage provider values. Returns 0, or -1 at the first part that fails; the parts
            // after it do not run.
            string Filename;
            string Arguments;
            string TempPath;
            // One minute in milliseconds, the wait limit for each regedit export.
            int RegTimeOut = 60000;	//60 SEC
            int Count;

            int regCount = 0;
            object regValue;
            RegistryKey regkey = null;

            // backup registry data
            if (BackupRegFromInf() != 0)
            {
                return -1;
            }

            try
            {
                TempPath = Path.GetTempPath();
                Filename = "regedit.exe";

                regCount = 0;
                // Each existing subkey is exported with regedit /E to PVMREG1.00_N.reg, where N
                // counts only the keys actually exported. An older file of the same name is
                // deleted first so RestoreReg cannot import a leftover. A missing subkey is
                // skipped without error.
                foreach (string regSubKey in PvmRegList)
                {
                    string regExportPath = "PVMREG1.00_" + regCount + ".reg";
                    regExportPath = Path.Combine(TempPath, regExportPath);
                    if (File.Exists(regExportPath))
                    {
                        File.Delete(regExportPath);
                    }
                    regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, regSubKey));
                    if (regkey != null)
                    {

                        string RegSubKeyValue = Path.Combine("HKEY_LOCAL_MACHINE", Path.Combine(regRootPath, regSubKey));
                        Arguments = "/E \"" + regExportPath + "\" " + RegSubKeyValue;

                        Count = Common.ExecCommand(Filename, Arguments, RegTimeOut, true);
                        if (Count != 0)
                        {
                            Common.WriteLog("BackupReg: Failed to backup: " + RegSubKeyValue);
                            return -1;
                        }
                        regCount++;
                    }
                }
            }
            catch
            {
                // Exceptions in the export loop are only logged, and the method goes on to the SQL
                // Server part.
                Common.WriteLog("Exception:Backup Registry");
            }

            try
            {
                // HostName, InstanceName and WindowsAuthentication are mandatory here. Without
                // them UninstallOldPVM, SetupPVM and ConvertDB would receive nulls, so the method
                // returns -1.
                regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, "Information\\SQLServer"));
                if (regkey == null)
                {
                    Common.WriteLog("BackupReg: Failed to backup: " + Path.Combine(regRootPath, "Information\\SQLServer"));
                    return -1;
                }
                regValue = regkey.GetValue("HostName");
                if (regValue == null || regValue.ToString() == "")
                {
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : HostName = null");
                    return -1;
                }
                else
                {
                    OldHostName = regValue.ToString();
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : HostName = " + OldHostName);
                }

                regValue = regkey.GetValue("InstanceName");
                if (regValue == null || regValue.ToString() == "")
                {
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : InstanceName = null");
                    return -1;
                }
                else
                {
                    OldInstanceName = regValue.ToString();
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : InstanceName = " + OldInstanceName);
                }

                regValue = regkey.GetValue("WindowsAuthentication");
                if (regValue == null || regValue.ToString() == "")
                {
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : WindowsAuthentication = null");
                    return -1;
                }
                else
                {
                    OldWindowsAuthentication = regValue.ToString();
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : WindowsAuthentication = " + OldWindowsAuthentication);
                }

                // Account and Password are optional at this point. The checks after the reads
                // decide whether they are required.
                regValue = regkey.GetValue("Account");
                if (regValue != null)
                {
                    OldAccount = regValue.ToString();
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : Account = " + OldAccount);
                }

                regValue = regkey.GetValue("Password");
                if (regValue != null)
                {
                    OldPassword = regValue.ToString();
                    Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "Information\\SQLServer") + " : Password = ****");
                }

                // Authentication "1" clears both so that ConvertDB passes no credentials, while
                // "0" requires both to be non-empty. Any other value keeps whatever was read.
                if (OldWindowsAuthentication == "1")
                {
                    OldAccount = "";
                    OldPassword = "";
                }
                if (OldWindowsAuthentication == "0")
                {
                    if (string.IsNullOrEmpty(OldAccount) || string.IsNullOrEmpty(OldPassword))
                    {
                        Common.WriteLog("BackupReg: Failed to backup: Account and Password value");
                        return -1;
                    }
                }
            }
            catch (Exception)
            {
                Common.WriteLog("BackupReg: Failed to backup: " + Path.Combine(regRootPath, "Information\\SQLServer"));
                return -1;
            }
            finally
            {
                // Closes the SQL Server key, whether the block returned or threw.
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            try
            {
                // The DPMProvider key must exist, but each listed value may be missing. A missing
                // or empty value is saved as "", and RestoreReg later skips it.
                regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, "DPMProvider"));
                if (regkey == null)
                {
                    Common.WriteLog("BackupReg: Failed to backup: " + Path.Combine(regRootPath, "DPMProvider"));
                    return -1;
                }
                regCount = 0;
                foreach (string regSubKeyValue in ProviderRegList)
                {
                    regValue = regkey.GetValue(regSubKeyValue);
                    if (regValue == null || regValue.ToString() == "")
                    {
                        OldProviderRegValue[regCount] = "";
                        Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "DPMProvider") + " : " + regSubKeyValue + " = " + "null");
                    }
                    else
                    {
                        OldProviderRegValue[regCount] = regValue.ToString();
                        Common.WriteLog("BackupReg: " + Path.Combine(regRootPath, "DPMProvider") + " : " + regSubKeyValue + " = " + OldProviderRegValue[regCount]);
                    }
                    regCount++;
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupReg: Failed to backup: " + ex.ToString());
                Common.WriteLog("BackupReg: Failed to backup: " + Path.Combine(regRootPath, "DPMProvider"));
                return -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            // scriptfolder
            // ULog
            // DLog
            // DeployFile
            // ConfPath
            if (BackupRegForPath() != 0)
            {
                return -1;
            }
            // This is a string comparison, not a numeric one: "6.1.0010" and "6.1.0011" pass,
            // "6.1.0012" does not. RestoreReg uses the same test, so saving and restoring the
            // storage provider values always go together.
            if (PVMInstaller.OldPVMVersion.CompareTo("6.1.0011") <= 0)
            {
                if (BackupRegForStorageProvider() != 0)
                {
                    return -1;
                }
            }
            return 0;
        }
        #endregion

        #region BackupRegFromInf
        /// summary>
        /// BackupRegFromInf
        /// /summary>
        private int BackupRegFromInf()
        {
            // Reads UpdateReg.inf beside the executable. Each tab-separated line names a subkey
            // relative to the root key, a value name and four more fields. For each line the
            // current registry value is appended as a seventh field, and the lines go to
            // PVMUpdateReg.inf in the temp folder for RestoreRegFromInf. A missing input file, or
            // a line with fewer than six fields, makes the method return -1.
            string regSubkey;
            object regValue;
            ArrayList regList = new ArrayList();
            string regName = String.Empty;
            string strInput;
            ArrayList arrayTotal;

            try
            {
                // The system default ANSI code page is used for both reading and writing, so the
                // temp copy keeps the encoding of the input.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Path.Combine(Application.StartupPath, "UpdateReg.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception)
            {
                Common.WriteLog("BackupRegFromInf: Exception error. Cannot to read inf.");
                return -1;
            }

            try
            {
                //Read the UpdateReg.inf file
                foreach (string lst in arrayTotal)
                {
                    //The registry contents that were read using the inf file are divided into the tab.
                    string[] infStringArray = lst.Split('\t');

                    // UpdateReg.inf
                    regSubkey = Path.Combine(@"SOFTWARE\CALTETIX\PVM", infStringArray[0]);
                    regName = infStringArray[1];
                    // Registry value acquisition
                    regValue = Common.ReadValue(regSubkey, regName, false);
                    // The same string as the inf file is configured in the String for outputs of undo.
                    strInput = "";
                    // Copies fields 0 to 5, each followed by a tab. For example Sub, Name, REG_SZ,
                    // 1, A, B with current value x yields Sub\tName\tREG_SZ\t1\tA\tB\tx.
                    for(int cnt = 0; cnt<=5; cnt++)
                    {
                        strInput += infStringArray[cnt] + "\t";
                    }
                    // Add the value of the registry to the string for outputs of undo.
                    strInput = string.Concat(strInput, regValue);

                    //Registry contents forming  for undo's settings are added to the ArrayList. 
                    regList.Add(strInput);
                }
            }
            catch (Exception)
            {
                Common.WriteLog("BackupRegFromInf: Exception error. Cannot to read registry.");
                return -1;
            }

            // Written to the temp folder, not beside the executable, and deleted by
            // RestoreRegFromInf once all of its lines have been applied.
            string strOutPutFile = Path.Combine(Path.GetTempPath(), "PVMUpdateReg.inf");

            try
            {
                //Created the file
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(strOutPutFile, false, System.Text.Encoding.Default))
                {
                    //the registry contents that are read are written in a file.
                    foreach (string regText in regList)
                    {
                        sw.WriteLine(regText);
                    }
                }
            }
            catch (Exception)
            {
                Common.WriteLog("BackupRegFromInf: Exception error. Cannot to write inf." + strOutPutFile);
                return -1;
            }

            return 0;
        }
        #endregion

        #region BackupRegForPath
        /// summary>
        /// BackupRegForPath
        /// /summary>
        private int BackupRegForPath()
        {
            // Saves five path values: ScriptFolder, ULogPath, DLogPath, ConfPath and DeployFile.
            // Each containing key must exist, or the method returns -1. A missing or empty value
            // is stored as "". Trailing backslashes are removed so that RestoreRegForPath can
            // compare the values with Path.Combine results, which never end in one.
            object regValue;
            RegistryKey regkey = null;

            // scriptfolder
            try
            {
                regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, "DPMProvider\\Script"));
                if (regkey == null)
                {
                    Common.WriteLog("BackupRegForPath: Failed to backup: " + Path.Combine(regRootPath, "DPMProvider\\Script"));
                    return -1;
                }
                regValue = regkey.GetValue("ScriptFolder");
                if (regValue == null || regValue.ToString() == "")
                {
                    OldScriptFolder = "";
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "DPMProvider\\Script") + " : ScriptFolder = null");
                }
                else
                {
                    OldScriptFolder = DelEndBackslash(regValue.ToString());
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "DPMProvider\\Script") + " : ScriptFolder = " + OldScriptFolder);
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupRegForPath: Failed to backup: " + ex.ToString());
                Common.WriteLog("BackupRegForPath: Failed to backup: " + Path.Combine(regRootPath, "DPMProvider\\Script"));
                return -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            // ULog DLog
            try
            {
                regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, "LOG"));
                if (regkey == null)
                {
                    Common.WriteLog("BackupRegForPath: Failed to backup: " + Path.Combine(regRootPath, "LOG"));
                    return -1;
                }
                // ULog
                regValue = regkey.GetValue("ULogPath");
                if (regValue == null || regValue.ToString() == "")
                {
                    OldULogPath = "";
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "LOG") + " : ULogPath = null");
                }
                else
                {
                    OldULogPath = DelEndBackslash(regValue.ToString());
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "LOG") + " : ULogPath = " + OldULogPath);
                }
                // DLog
                regValue = regkey.GetValue("DLogPath");
                if (regValue == null || regValue.ToString() == "")
                {
                    OldDLogPath = "";
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "LOG") + " : DLogPath = null");
                }
                else
                {
                    OldDLogPath = DelEndBackslash(regValue.ToString());
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "LOG") + " : DLogPath = " + OldDLogPath);
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupRegForPath: Failed to backup: " + ex.ToString());
                Common.WriteLog("BackupRegForPath: Failed to backup: " + Path.Combine(regRootPath, "LOG"));
                return -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            // ConfPath
            try
            {
                regkey = Registry.LocalMachine.OpenSubKey(regRootPath);
                if (regkey == null)
                {
                    Common.WriteLog("BackupRegForPath: Failed to backup: " + regRootPath);
                    return -1;
                }
                // ConfPath
                regValue = regkey.GetValue("ConfPath");
                if (regValue == null || regValue.ToString() == "")
                {
                    OldConfPath = "";
                    Common.WriteLog("BackupRegForPath: " + regRootPath + " : ConfPath = null");
                }
                else
                {
                    OldConfPath = DelEndBackslash(regValue.ToString());
                    Common.WriteLog("BackupRegForPath: " + regRootPath + " : ConfPath = " + OldConfPath);
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupRegForPath: Failed to backup: " + ex.ToString());
                Common.WriteLog("BackupRegForPath: Failed to backup: " + regRootPath);
                return -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            // DeployFile
            try
            {
                regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, "DPMProvider"));
                if (regkey == null)
                {
                    Common.WriteLog("BackupRegForPath: Failed to backup: " + Path.Combine(regRootPath, "DPMProvider"));
                    return -1;
                }
                // DeployFile
                regValue = regkey.GetValue("DeployFile");
                if (regValue == null || regValue.ToString() == "")
                {
                    OldDeployFile = "";
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "DPMProvider") + " : DeployFile = null");
                }
                else
                {
                    OldDeployFile = DelEndBackslash(regValue.ToString());
                    Common.WriteLog("BackupRegForPath: " + Path.Combine(regRootPath, "DPMProvider") + " : DeployFile = " + OldDeployFile);
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupRegForPath: Failed to backup: " + ex.ToString());
                Common.WriteLog("BackupRegForPath: Failed to backup: " + Path.Combine(regRootPath, "DPMProvider"));
                return -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }

            return 0;
        }
        #endregion

        #region DelEndBackslash
        /// summary>
        /// DelEndBackslash is abbreviation of Delete End Backslash.
        /// /summary>
        /// remarks>
        /// [in] Path The path str.
        /// /remarks>
        /// param name="Path"/param>
        /// returns>
        /// removeing backslash from the string which return end of it,
        /// when the character it last on the string is backslash.
        /// /returns>
        private string DelEndBackslash(string Path)
        {
            // TrimEnd removes every trailing backslash, so "C:\App\conf\\" becomes "C:\App\conf"
            // and "C:\" becomes "C:". A path without a trailing backslash is returned unchanged.
            if (Path.EndsWith(@"\"))
            {
                return Path.TrimEnd('\\');
            }
            return Path;
        }
        #endregion

        #region BackupRegForStorageProvider
        /// summary>
        /// Backup registry for the StorageProvider(registry path would change after PVM 6.1 Autumn).
        /// /summary>
        private int BackupRegForStorageProvider()
        {
            // Saves failovermode and BindCnt from Provider\StorageProvider. A missing key is not
            // an error: the method returns 0 and the saved array stays all "", so
            // RestoreRegForStorageProvider then writes no values.
            object regValue;
            RegistryKey regkey = null;
            // Confirm teh existence of the StorageProvider(after PVM 6.1 Spring). 
            try
            {
                regkey = Registry.LocalMachine.OpenSubKey(Path.Combine(regRootPath, "Provider\\StorageProvider"));
                if (regkey == null)
                {
                    Common.WriteLog("BackupRegForStorageProvider: registry key does not exist. : " + Path.Combine(regRootPath, "Provider\\StorageProvider"));
                    return 0;
                }
                int regCount = 0;
                foreach (string regSubKeyValue in StorageProviderRegList)
                {
                    regValue = regkey.GetValue(regSubKeyValue);
                    if (regValue == null || regValue.ToString() == "")
                    {
                        OldStorageProviderRegValue[regCount] = "";
                        Common.WriteLog("BackupRegForStorageProvider: " + Path.Combine(regRootPath, "Provider\\StorageProvider") + " : " + regSubKeyValue + " = " + "null");
                    }
                    else
                    {
                        OldStorageProviderRegValue[regCount] = regValue.ToString();
                        Common.WriteLog("BackupRegForStorageProvider: " + Path.Combine(regRootPath, "Provider\\StorageProvider") + " : " + regSubKeyValue + " = " + OldStorageProviderRegValue[regCount]);
                    }
                    regCount++;
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupRegForStorageProvider: Failed to backup: " + ex.ToString());
                Common.WriteLog("BackupRegForStorageProvider: Failed to backup: " + Path.Combine(regRootPath, "Provider\\StorageProvider"));
                return -1;
            }
            finally
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }
            return 0;
        }
        #endregion

        #region BackupFile
        /// summary>
        /// BackupFile
        /// /summary>
        private int BackupFile()
        {
            // Copies custom conf content into the temp PVM folder from OldConfPath, or from
            // InstallDir\conf when OldConfPath is "". The content is PvmCustom_*.xml, the oscustom
            // tree minus the listed sysprep files, TrapEventList.xml and snmptrap\*.xml. It needs
            // BackupRegForPath to have run first and does nothing when UpdateShareDiskData is off.
            // RestoreFile is its counterpart.
            Common.WriteLog("BackupFile:\tStart");

            if (PVMInstaller.UpdateShareDiskData == false)
            {
                return 0;
            }

            string tempDir = Path.GetTempPath();
            try
            {

                string sourceDir;
                string destinationDir;
                string wildcard;

                //delete old backup files.
                string dirPvm = Path.Combine(tempDir, "PVM");
                // Any PVM folder from an earlier run is removed first, so old files cannot mix
                // with this run's copy.
                DirectoryInfo targetDir = new DirectoryInfo(dirPvm);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("BackupFile:\tDelete " + dirPvm + " files");
                }

                //backup files.
                
                // PVM
                //    conf
                //        oscustom
                //        snmptrap
                //        TrapEventList.xml
                destinationDir = Path.Combine(tempDir, "PVM");
                Directory.CreateDirectory(destinationDir);
                Common.WriteLog("BackupFile:\tCreateDirectory " + destinationDir);

                destinationDir = Path.Combine(tempDir, "PVM\\conf");
                Directory.CreateDirectory(destinationDir);
                Common.WriteLog("BackupFile:\tCreateDirectory " + destinationDir);

                destinationDir = Path.Combine(tempDir, "PVM\\conf\\oscustom");
                Directory.CreateDirectory(destinationDir);
                Common.WriteLog("BackupFile:\tCreateDirectory " + destinationDir);

                destinationDir = Path.Combine(tempDir, "PVM\\conf\\snmptrap");
                Directory.CreateDirectory(destinationDir);
                Common.WriteLog("BackupFile:\tCreateDirectory " + destinationDir);

                // conf
                if (OldConfPath == "")
                {
                    sourceDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "conf");
                }
                else
                {
                    sourceDir = OldConfPath;
                }
                destinationDir = Path.Combine(tempDir, "PVM\\conf");
                wildcard = "PvmCustom_*.xml";
                if (Directory.Exists(sourceDir))
                {
                    if (CopyWildcardFile(new DirectoryInfo(sourceDir), destinationDir, wildcard) != true)
                    {
                        Common.WriteLog("BackupFile: Failed to backup file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("BackupFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
                // conf\oscustom
                if (OldConfPath == "")
                {
                    sourceDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "conf\\oscustom");
                }
                else
                {
                    sourceDir = Path.Combine(OldConfPath, "oscustom");
                }
                destinationDir = Path.Combine(tempDir, "PVM\\conf\\oscustom");
                if (Directory.Exists(sourceDir))
                {
                    // Passing sourceDir as installDir with CopyAllFiles false leaves out the
                    // sysprep files at the top of oscustom, while nested copies of them are still
                    // copied.
                    if (CopySubDirectory(new DirectoryInfo(sourceDir), destinationDir, sourceDir, false) != true)
                    {
                        Common.WriteLog("BackupFile: Failed to backup file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("BackupFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
                // conf\TrapEventList.xml
                if (OldConfPath == "")
                {
                    sourceDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "conf\\TrapEventList.xml");
                }
                else
                {
                    sourceDir = Path.Combine(OldConfPath, "TrapEventList.xml");
                }
                destinationDir = Path.Combine(tempDir, "PVM\\conf\\TrapEventList.xml");
                if (File.Exists(sourceDir))
                {
                    // The destination's attributes are reset first because File.Copy with
                    // overwrite fails on a read-only target.
                    if (File.Exists(destinationDir) == true)
                    {
                        FileInfo fi = new FileInfo(destinationDir);
                        fi.Attributes = FileAttributes.Normal;
                    }
                    File.Copy(sourceDir, destinationDir, true);
                    Common.WriteLog("BackupFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
                // conf\snmptrap
                if (OldConfPath == "")
                {
                    sourceDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "conf\\snmptrap");
                }
                else
                {
                    sourceDir = Path.Combine(OldConfPath, "snmptrap");
                }
                destinationDir = Path.Combine(tempDir, "PVM\\conf\\snmptrap");
                wildcard = "*.xml";
                if (Directory.Exists(sourceDir))
                {
                    if (CopyWildcardFile(new DirectoryInfo(sourceDir), destinationDir, wildcard) != true)
                    {
                        Common.WriteLog("BackupFile: Failed to backup file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("BackupFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupFile: Failed to backup file." + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region CopySubDirectory
        /// summary>
        /// CopySubDirectory
        /// /summary>
        private bool CopySubDirectory(DirectoryInfo SourceDir, string DestinationDir, string installDir, bool CopyAllFiles)
        {
            // Copies a folder tree recursively, creating subfolders as needed and overwriting
            // existing files after resetting their attributes. installDir is passed down
            // unchanged, so the exclusion matches only files whose full path equals installDir
            // plus a listed name, ignoring case. Example: with installDir C:\T\oscustom,
            // C:\T\oscustom\sysprep_win7.xml is skipped but C:\T\oscustom\sub\sysprep_win7.xml is
            // copied. GetFileSystemInfos runs before the try, so a missing source throws to the
            // caller.
            FileSystemInfo[] fileArray = SourceDir.GetFileSystemInfos();
            try
            {
                foreach (FileSystemInfo fsi in fileArray)
                {
                    if (fsi is DirectoryInfo)
                    {
                        if (!System.IO.Directory.Exists(Path.Combine(DestinationDir, fsi.Name)))
                        {
                            System.IO.Directory.CreateDirectory(Path.Combine(DestinationDir, fsi.Name));	//Directory generation
                            Common.WriteLog("CopySubDirectory:\tCreateDirectory " + Path.Combine(DestinationDir, fsi.Name));
                        }
                        CopySubDirectory((DirectoryInfo)fsi, Path.Combine(DestinationDir, fsi.Name), installDir, CopyAllFiles);
                    }
                    else if (fsi is FileInfo)
                    {
                        bool copyFlag = true;

                        // The whole list is checked for each file. copyFlag only ever turns false,
                        // so a single match is enough to skip the file.
                        foreach (string fileName in this.PvmFileList_oscustom)
                        {
                            if ((CopyAllFiles != true) && (String.Compare(fsi.FullName, Path.Combine(installDir, fileName), true) == 0))
                            {
                                copyFlag = false;
                            }
                        }

                        if (copyFlag == true)
                        {
                            if (File.Exists(Path.Combine(DestinationDir, fsi.Name)) == true)
                            {
                                FileInfo fi = new FileInfo(Path.Combine(DestinationDir, fsi.Name));
                                fi.Attributes = FileAttributes.Normal;
                            }
                            System.IO.File.Copy(fsi.FullName, Path.Combine(DestinationDir, fsi.Name), true);	//File copy
                            //log output
                            Common.WriteLog("CopySubDirectory:\tCopy " + fsi.FullName + " to " + Path.Combine(DestinationDir, fsi.Name));
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.WriteLog("CopySubDirectory:\tThe exception error occurred." + ex.ToString());
                return false;
            }
        }
        #endregion

        #region CopyWildcardFile
        /// summary>
        /// CopyWildcardFile
        /// /summary>
        private bool CopyWildcardFile(DirectoryInfo SourceDir, string DestinationDir, string FileName)
        {
            // Copies every file in SourceDir that matches the pattern into DestinationDir under
            // the same name. No match returns true with nothing copied. DestinationDir must
            // already exist. An exception during copying returns false, and files copied before it
            // stay in place.
            FileInfo[] fileArray = SourceDir.GetFiles(FileName);
            try
            {
                foreach (FileInfo fi in fileArray)
                {
                    if (File.Exists(Path.Combine(DestinationDir, fi.Name)) == true)
                    {
                        FileInfo fileInfo = new FileInfo(Path.Combine(DestinationDir, fi.Name));
                        fileInfo.Attributes = FileAttributes.Normal;
                    }
                    System.IO.File.Copy(fi.FullName, Path.Combine(DestinationDir, fi.Name), true);
                    //log output
                    Common.WriteLog("CopyWildcardFile:\tCopy " + fi.FullName + " to " + Path.Combine(DestinationDir, fi.Name));
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.WriteLog("CopyWildcardFile:\tThe exception error occurred." + ex.ToString());
                return false;
            }
        }
        #endregion

        #region BackupUrlFile
        /// summary>
        /// BackupUrlFile
        /// /summary>
        private int BackupUrlFile()
        {
            // Copies SystemProvisioning.url from the old install's bin folder into temp PVM3\bin,
            // first deleting any PVM3 left from before. A missing bin folder or file is not an
            // error. RestoreUrlFile copies the file into the new install and removes PVM3.
            Common.WriteLog("BackupUrlFile:\tStart");

            string tempDir = Path.GetTempPath();
            try
            {

                string sourceDir;
                string destinationDir;
                string wildcard;

                //delete old backup files.
                string dirPvm = Path.Combine(tempDir, "PVM3");
                DirectoryInfo targetDir = new DirectoryInfo(dirPvm);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("BackupUrlFile:\tDelete " + dirPvm + " files");
                }

                //backup files.

                // PVM3
                //    bin
                destinationDir = Path.Combine(tempDir, "PVM3");
                Directory.CreateDirectory(destinationDir);
                Common.WriteLog("BackupUrlFile:\tCreateDirectory " + destinationDir);

                destinationDir = Path.Combine(tempDir, "PVM3\\bin");
                Directory.CreateDirectory(destinationDir);
                Common.WriteLog("BackupUrlFile:\tCreateDirectory " + destinationDir);

                // bin\SystemProvisioning.url
                sourceDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "bin");
                destinationDir = Path.Combine(tempDir, "PVM3\\bin");
                wildcard = "SystemProvisioning.url";
                if (Directory.Exists(sourceDir))
                {
                    if (CopyWildcardFile(new DirectoryInfo(sourceDir), destinationDir, wildcard) != true)
                    {
                        Common.WriteLog("BackupUrlFile: Failed to backup file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("BackupUrlFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("BackupUrlFile: Failed to backup file." + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region MoveNoFileVersion
        /// summary>
        /// MoveNoFileVersion
        /// /summary>
        private int MoveNoFileVersion()
        {
            // In overwrite mode, reads relative paths from filelist.inf and moves each listed file
            // under the old install folder that has no file version into temp PVM2, keeping its
            // subfolder. Files that carry a version stay in place. An unreadable list gives -1, as
            // does the first failed move.
            if (PVMInstaller.MsiOverwrite == false)
            {
                return 0;
            }
            Common.WriteLog("MoveNoFileVersion:\tStart");

            string SourcePath;
            string DestinationPath;
            string DestinationTempDir;
            ArrayList arrayTotal;

            try
            {
                using (StreamReader sr = new StreamReader(Path.Combine(Application.StartupPath, "filelist.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("MoveNoFileVersion:\tThe exception error occurred." + ex.ToString());
                Common.WriteLog(Common.CMSG("MSG_FAILED_ACQUIRE_FILE_LIST"));
                return -1;
            }

            string tempDir = Path.GetTempPath();
            try
            {
                // PVM2 is emptied and recreated, so File.Move never finds a destination file left
                // from an earlier run.
                string backupDir = Path.Combine(tempDir, "PVM2");
                DirectoryInfo targetDir = new DirectoryInfo(backupDir);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("MoveNoFileVersion:\tDelete " + backupDir + " files");
                }
                DestinationTempDir = Path.Combine(tempDir, "PVM2");
                Directory.CreateDirectory(DestinationTempDir);
                Common.WriteLog("MoveNoFileVersion:\tCreateDirectory " + DestinationTempDir);

                // move file
                foreach (string str in arrayTotal)
                {
                    SourcePath = Path.Combine(PVMInstaller.OldPVMInstallDir, str);
                    DestinationPath = Path.Combine(tempDir, "PVM2");
                    DestinationPath = Path.Combine(DestinationPath, str);
                    DestinationTempDir = Path.Combine(tempDir, "PVM2");
                    if (MoveFile(SourcePath, DestinationPath, PVMInstaller.OldPVMInstallDir, DestinationTempDir, true) != 0)
                    {
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("MoveNoFileVersion: Failed to move file. " + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region MoveFileVersion
        /// summary>
        /// MoveFileVersion
        /// /summary>
        private int MoveFileVersion()
        {
            // Same pattern as MoveNoFileVersion, but it reads UpdateFile.inf, moves into temp
            // PVM4, and turns the version check off, so every listed file that exists is moved.
            if (PVMInstaller.MsiOverwrite == false)
            {
                return 0;
            }
            Common.WriteLog("MoveFileVersion:\tStart");

            string SourcePath;
            string DestinationPath;
            string DestinationTempDir;
            ArrayList arrayTotal;

            try
            {
                using (StreamReader sr = new StreamReader(Path.Combine(Application.StartupPath, "UpdateFile.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("MoveFileVersion:\tThe exception error occurred." + ex.ToString());
                Common.WriteLog(Common.CMSG("MSG_FAILED_ACQUIRE_FILE_LIST"));
                return -1;
            }

            string tempDir = Path.GetTempPath();
            try
            {

                string backupDir = Path.Combine(tempDir, "PVM4");
                DirectoryInfo targetDir = new DirectoryInfo(backupDir);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("MoveFileVersion:\tDelete " + backupDir + " files");
                }
                DestinationTempDir = Path.Combine(tempDir, "PVM4");
                Directory.CreateDirectory(DestinationTempDir);
                Common.WriteLog("MoveFileVersion:\tCreateDirectory " + DestinationTempDir);

                // move file
                foreach (string str in arrayTotal)
                {
                    SourcePath = Path.Combine(PVMInstaller.OldPVMInstallDir, str);
                    DestinationPath = Path.Combine(tempDir, "PVM4");
                    DestinationPath = Path.Combine(DestinationPath, str);
                    DestinationTempDir = Path.Combine(tempDir, "PVM4");
                    if (MoveFile(SourcePath, DestinationPath, PVMInstaller.OldPVMInstallDir, DestinationTempDir, false) != 0)
                    {
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("MoveFileVersion: Failed to move file. " + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region MoveFile
        /// summary>
        /// MoveFile
        /// /summary>
        private int MoveFile(string SourcePath, string DestinationPath, string InstallDir, string DestinationTempDir, bool CheckFileVersion)
        {
            // Moves one file into the backup tree, keeping its folder relative to InstallDir.
            // Example: InstallDir C:\App and SourcePath C:\App\bin\a.dll give DirectoryName
            // C:\App\bin, remainder \bin, then bin, so DestinationTempDir\bin is created before
            // the move. A missing source returns 0, so a repeated list entry is harmless after the
            // first move. SourcePath must lie under InstallDir for the Remove call to cut off the
            // right prefix.
            try
            {
                if (File.Exists(SourcePath) == false)
                {
                    return 0;
                }
                // check backup destination directory
                FileInfo obj = new FileInfo(SourcePath);
                string temp = obj.DirectoryName.Remove(0, InstallDir.Length);
                if (temp.StartsWith("\\"))
                {
                    temp = temp.Remove(0, 1);
                }
                string destinationDir = Path.Combine(DestinationTempDir, temp);
                if (Directory.Exists(destinationDir) == false)
                {
                    Directory.CreateDirectory(destinationDir);
                    Common.WriteLog("MoveFile:\tCreateDirectory " + destinationDir);
                }
                // With CheckFileVersion set, a file whose version resource has a non-empty
                // FileVersion is left in place and 0 is returned. Its mirrored folder has already
                // been created by then.
                if (CheckFileVersion == true)
                {
                    FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(SourcePath);
                    if ((myFileVersion.FileVersion != null) && (myFileVersion.FileVersion != ""))
                    {
                        return 0;
                    }
                }
                File.Move(SourcePath, DestinationPath);
                Common.WriteLog("MoveFile:\tMove " + SourcePath + " to " + DestinationPath);
            }
            catch (Exception ex)
            {
                Common.WriteLog("MoveFile: Failed to move file. " + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region RenameFolderVmConsole
        /// summary>
        /// RenameFolderVmConsole
        /// /summary>
        private int RenameFolderVmConsole()
        {
            // When UpdateVmConsole is set, renames Provisioning\ClientBin in the old install
            // folder to ClientBin_Backup. A backup left from before is deleted first, because
            // Directory.Move fails when the target exists. No ClientBin folder means there is
            // nothing to do.
            if (PVMInstaller.UpdateVmConsole == false)
            {
                return 0;
            }

            try
            {
                string sourceDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "Provisioning\\ClientBin");
                string destinationDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "Provisioning\\ClientBin_Backup");

                // if VmConsole does not exist
                if (Directory.Exists(sourceDir) == false)
                {
                    return 0;
                }

                DirectoryInfo targetDir = new DirectoryInfo(destinationDir);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("RenameFolderVmConsole:\tDelete " + destinationDir + " folder");
                }
                Directory.Move(sourceDir, destinationDir);
                Common.WriteLog("RenameFolderVmConsole:\tRename folder. " + sourceDir + "to " + destinationDir);
            }
            catch (Exception ex)
            {
                Common.WriteLog("RenameFolderVmConsole: Failed to rename folder. " + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region UninstallOldPVM
        /// summary>
        /// UninstallOldPVM
        /// /summary>
        private int UninstallOldPVM()
        {
            // Skipped in overwrite mode. Otherwise builds Windows Installer arguments: /x with the
            // old product code, /l*vx for a verbose log under LocalApplicationData\SSC, and /qb!
            // for basic UI without a cancel button, followed by the SQLSERVER and DROPDB=0
            // properties. The SQLSERVER value is the host saved by BackupReg.
            string command;
            string argument = "";
            if (PVMInstaller.MsiOverwrite)
            {
                return 0;
            }
            int Ret;
            CustomAction CA = new CustomAction();
            Common.BackupMsiLog("PVM_MSI_Update_OldPVM_Delete.log");
            string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SSC");
            logFile = Path.Combine(logFile, "PVM_MSI_Update_OldPVM_Delete.log");

            argument = "SQLSERVER=\"" + OldHostName + "\" DROPDB=0";

            // Example with host SRV: /x {code} /l*vx "...\SSC\PVM_MSI_Update_OldPVM_Delete.log"
            // /qb! SQLSERVER="SRV" DROPDB=0.
            command = "/x " + PVMInstaller.OldPVMProductCode + " /l*vx \"" + logFile + "\" /qb! " + argument;

            Ret = CA.ExecuteMsi(command);

            // 0 and 3010 count as success only if the Version value under the root key is gone
            // afterwards; otherwise the method returns -1. 1602 and every other non-zero code are
            // returned unchanged.
            if (Ret == 0 || Ret == ERROR_SUCCESS_REBOOT_REQUIRED)
            {
                if (Common.ReadValue(@"SOFTWARE\CALTETIX\PVM", "Version", true) != null)
                {
                    Common.WriteLog("Failed to uninstall old PVM.");
                    return -1;
                }
            }
            else if (Ret == ERROR_INSTALL_USEREXIT)
            {
                Common.WriteLog("Failed to uninstall old PVM. User canceled.");
                return Ret;
            }
            else if (Ret != 0)
            {
                Common.WriteLog("Failed to uninstall old PVM.");
                return Ret;

            }
            return 0;
        }
        #endregion

        #region RestoreReg
        /// summary>
        /// RestoreReg
        /// /summary>
        private int RestoreReg()
        {
            // Runs only with UpdateRegistry on. It applies the inf-listed values from
            // PVMUpdateReg.inf first, then imports and deletes each exported .reg file with
            // regedit /S. After that it restores the custom paths, the storage provider values for
            // old versions, and finally the DPMProvider values. Import failures are only logged;
            // the other parts return -1 on failure.
            string Filename;
            string Arguments;
            string TempPath;
            int RegTimeOut = 60000;	//60 SEC
            int Count;

            if (PVMInstaller.UpdateRegistry == false)
            {
                return 0;
            }

            // restore registry data
            if (RestoreRegFromInf() != 0)
            {
                return -1;
            }

            try
            {
                TempPath = Path.GetTempPath();
                Filename = "regedit.exe";

                int num = 0;
                foreach (string regSubKey in PvmRegList)
                {
                    string regExportPath = "PVMREG1.00_" + num + ".reg";
                    regExportPath = Path.Combine(TempPath, regExportPath);
                    string SubKeyPath = Path.Combine(regRootPath, regSubKey);
                    Arguments = "/S \"" + regExportPath + "\"";
                    // A missing export file, meaning the subkey was absent at backup time, is
                    // skipped. An existing file is deleted after the import whether or not regedit
                    // succeeded.
                    if (File.Exists(regExportPath))
                    {
                        Count = Common.ExecCommand(Filename, Arguments, RegTimeOut, true);
                        if (Count != 0)
                        {
                            Common.WriteLog("RestoreReg:" + SubKeyPath + "\tfailed to restore Registry");
                        }
                        else
                        {
                            Common.WriteLog("RestoreReg:" + SubKeyPath + "\trestore Registry");
                        }

                        File.Delete(regExportPath);
                    }
                    num++;
                }

            }
            catch
            {
                Common.WriteLog("Exception:restore Registry");
            }

            if (RestoreRegForPath() != 0)
            {
                return -1;
            }
            if (PVMInstaller.OldPVMVersion.CompareTo("6.1.0011") <= 0)
            {
                if (RestoreRegForStorageProvider() != 0)
                {
                    return -1;
                }
            }
            
            try
            {
                // restore DPMProvider values
                string keyvalue = Path.Combine(regRootPath, "DPMProvider");
                int regCount = 0;

                foreach (string regSubKeyValue in this.ProviderRegList)
                {
                    // Saved values are written as integers. A non-numeric saved value makes
                    // Convert.ToInt32 throw, and the method returns -1. Names with nothing saved
                    // ("") keep whatever the new install wrote.
                    if (this.OldProviderRegValue[regCount] != "")
                    {
                        Common.WriteValue(keyvalue, regSubKeyValue, Convert.ToInt32(OldProviderRegValue[regCount]), true);
                    }
                    regCount++;
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("Exception:write Registry. " + ex.ToString());
                return -1;
            }

            return 0;
        }
        #endregion

        #region RestoreRegFromInf
        /// summary>
        /// RestoreRegFromInf
        /// /summary>
        private int RestoreRegFromInf()
        {
            // Reads PVMUpdateReg.inf, written by BackupRegFromInf. Each line needs seven
            // tab-separated fields: subkey, name, type, mode, two compare values, and the value
            // saved before the update. Mode "1" writes the saved value back whenever it is
            // non-empty. Mode "2" writes it only when CompareValue reports that it differs from
            // both compare values. Any other mode is ignored. The file is deleted only after every
            // line was processed without an exception.
            string[] infArray;

            string regSubkey;
            string regName;
            string regType;
            string regSetting;
            string regValue1;
            string regValue2;
            string before_regvalue;

            ArrayList arrayTotal;

            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Path.Combine(Path.GetTempPath(), "PVMUpdateReg.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("RestoreRegFromInf: Exception error. Cannot to read inf. " + ex.ToString());
                return -1;
            }

            try
            {
                //The file put on infArray is read a line at a time.
                foreach (string lst in arrayTotal)
                {
                    // The content of ' is used based on the separation o' tab, assigned to the string array. 
                    infArray = lst.Split('\t');

                    //Format each row of the string array that information stored on the string is assigned to the string type.
                    regSubkey = Path.Combine(regRootPath, infArray[0]);
                    regName = infArray[1];
                    regType = infArray[2];
                    regSetting = infArray[3];
                    regValue1 = infArray[4];
                    regValue2 = infArray[5];
                    before_regvalue = infArray[6];

                    switch (regSetting)
                    {
                        //The regSetting of inf is gong to the normal registry update correspondence of update.inf.
                        case "1":
                            {
                                if (before_regvalue.ToString().Equals(""))
                                {
                                    // continue here skips to the next line, so an empty saved
                                    // value leaves the new install's value in place.
                                    continue;
                                }

                                SetRegValue(regSubkey, regType, regName, before_regvalue);
                                break;
                            }
                        //The regSetting of inf is gong to the registry update correspondence of the indivisual insert version of update.inf.
                        case "2":
                            {
                                // Example: saved "30" with compare values "10" and "20" is written
                                // back. Saved "10" is skipped, and so is an empty saved value.
                                if (CompareValue(before_regvalue, regValue1, regValue2) == false)
                                {
                                    continue;
                                }
                                SetRegValue(regSubkey, regType, regName, before_regvalue);
                                break;
                            }
                    }

                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("RestoreRegFromInf: Exception error. Cannot to write registry. " + ex.ToString());
                return -1;
            }

            string strOutPutFile = Path.Combine(Path.GetTempPath(), "PVMUpdateReg.inf");
            if (File.Exists(strOutPutFile))
            {
                File.Delete(strOutPutFile);
                Common.WriteLog("RestoreRegFromInf: Delete " + strOutPutFile);
            }

            return 0;
        }
        #endregion

        #region SetRegValue
        /// summary>
        ///Registry update
        /// /summary>
        private bool SetRegValue(string subkey, string regtype, string regname, string regvalue)
        {
            // Opens or creates the subkey under HKLM and writes the value with the type regtype
            // names: REG_DWORD after Convert.ToInt32, or REG_SZ as given. Any other type, a null
            // key or an exception gives false. The key is closed in finally on every path.
            Microsoft.Win32.RegistryKey SetRegKey = null;
            try
            {
                // KeyValue is set.
                SetRegKey = Registry.LocalMachine.CreateSubKey(subkey);
                if (SetRegKey == null)
                {
                    Common.WriteLog("Failed to open the registry key. : " + subkey);
                    return false;
                }

                //Conversion of the title
                object setregvalue = new object();
                switch (regtype)
                {
                    case "REG_DWORD":// int
                        {
                            setregvalue = Convert.ToInt32(regvalue);
                            break;
                        }
                    case "REG_SZ":// string
                        {
                            setregvalue = regvalue;
                            break;
                        }
                    default:
                        {
                            Common.WriteLog("* The type is invalid. : " + regtype);
                            return false;
                        }
                }

                /* Registry writing*/
                SetRegKey.SetValue(regname, setregvalue);
                Common.WriteLog("Writing the registry value has completed. : " + subkey + "\t" + regname);
                return true;
            }
            catch
            {
                Common.WriteLog("Failed to write the registry value. : " + subkey + "\t" + regname);
                return false;
            }
            finally
            {
                if (SetRegKey != null)
                {
                    SetRegKey.Close();
                }
            }
        }
        #endregion

        #region CompareValue
        /// summary>
        /// Value comparing regValue1&regValue2
        /// /summary>
        private bool CompareValue(string before_regvalue, string regvalue1, string regvalue2)
        {
            // Returns true only when before_regvalue is non-empty and equals neither of the two
            // other values; the Equals calls are case-sensitive ordinal comparisons. Example: "5"
            // against "5" and "7" gives false, while "9" gives true.
            if (before_regvalue.ToString().Equals(""))
            {
                return false;
            }
            else if ((before_regvalue.ToString().Equals(regvalue1.ToString())) || (before_regvalue.ToString().Equals(regvalue2.ToString())))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region RestoreRegForPath
        /// summary>
        /// RestoreRegForPath
        /// /summary>
        private int RestoreRegForPath()
        {
            // For each log path, the saved path is written when it is non-empty and not the old
            // default (old install folder\log, compared ignoring case); otherwise the new
            // InstallDir\log is written. ScriptFolder, ConfPath and DeployFile are written only
            // when they were custom, so otherwise the new install's own value stays. Example: with
            // old folder C:\Old, a ULogPath of C:\Old\log becomes C:\New\log, while D:\Logs is
            // kept.
            try
            {
                string keyvalue;

                string regInstallDir = (string)Common.ReadValue(regRootPath, "InstallDir", true);

                // ULog DLog
                keyvalue = Path.Combine(regRootPath, "LOG");
                if ((OldULogPath.ToLower() != "") && (OldULogPath.ToLower() != Path.Combine(PVMInstaller.OldPVMInstallDir, "log").ToLower()))
                {
                    Common.WriteValue(keyvalue, "ULogPath", OldULogPath, true);
                }
                else
                {
                    Common.WriteValue(keyvalue, "ULogPath", Path.Combine(regInstallDir, "log").ToString(), true);
                }
                if ((OldDLogPath.ToLower() != "") && (OldDLogPath.ToLower() != Path.Combine(PVMInstaller.OldPVMInstallDir, "log").ToLower()))
                {
                    Common.WriteValue(keyvalue, "DLogPath", OldDLogPath, true);
                }
                else
                {
                    Common.WriteValue(keyvalue, "DLogPath", Path.Combine(regInstallDir, "log").ToString(), true);
                }

                // scriptfolder
                keyvalue = Path.Combine(regRootPath, "DPMProvider\\Script");
                if (OldScriptFolder.ToLower() != "" && OldScriptFolder.ToLower() != Path.Combine(PVMInstaller.OldPVMInstallDir, "Script").ToLower())
                {
                    Common.WriteValue(keyvalue, "ScriptFolder", OldScriptFolder, true);
                }
                // ConfPath
                keyvalue = regRootPath;
                if (OldConfPath.ToLower() != "" && OldConfPath.ToLower() != Path.Combine(PVMInstaller.OldPVMInstallDir, "conf").ToLower())
                {
                    Common.WriteValue(keyvalue, "ConfPath", OldConfPath, true);
                }
                // DeployFile
                keyvalue = Path.Combine(regRootPath, "DPMProvider");
                if (OldDeployFile.ToLower() != "" && OldDeployFile.ToLower() != Path.Combine(PVMInstaller.OldPVMInstallDir, "deployfiles").ToLower())
                {
                    Common.WriteValue(keyvalue, "DeployFile", OldDeployFile, true);
                }

            }
            catch
            {
                Common.WriteLog("Exception:write Registry");
                return -1;
            }

            return 0;
        }
        #endregion

        #region RestoreRegForStorageProvider
        /// summary>
        /// Restore registry for the StorageProvider(registry path would change after PVM 6.1 Autumn).
        /// /summary>
        private int RestoreRegForStorageProvider()
        {
            // Writes the saved failovermode and BindCnt as integers under Provider\Storage\Clarix,
            // creating that key first. It then deletes the old Provider\StorageProvider tree even
            // when nothing was saved. A failed delete, for example because the tree is absent, is
            // only logged and still returns 0.
            string keyvalue;
            RegistryKey SetRegKey = null;

            keyvalue = Path.Combine(regRootPath, "Provider\\Storage\\Clarix");
            try
            {
                int regCount = 0;
                foreach (string regSubKeyValue in this.StorageProviderRegList)
                {
                    if (this.OldStorageProviderRegValue[regCount] != "")
                    {
                        // The key is created and closed again just to make sure it exists before
                        // Common.WriteValue writes to it by path.
                        SetRegKey = Registry.LocalMachine.CreateSubKey(keyvalue);
                        if (SetRegKey == null)
                        {
                            Common.WriteLog("Failed to open the registry key. : " + keyvalue);
                            return -1;
                        }
                        SetRegKey.Close();

                        Common.WriteValue(keyvalue, regSubKeyValue, Convert.ToInt32(OldStorageProviderRegValue[regCount]), true);
                    }
                    regCount++;
                }
            }
            catch
            {
                Common.WriteLog("Exception:Write registry.");
                return -1;
            }
            finally
            {
                if (SetRegKey != null)
                {
                    SetRegKey.Close();
                }
            }

            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(Path.Combine(regRootPath, "Provider\\StorageProvider"));
            }
            catch
            {
                Common.WriteLog("Exception:Delete Registry key.");
            }
            return 0;
        }
        #endregion

        #region DeleteRegAfterUpdate
        /// summary>
        ///Registry deletion
        /// /summary>
        private int DeleteRegAfterUpdate()
        {
            // Each line of DeleteReg.inf holds a subkey relative to the root key, a tab, and a
            // value name, which are passed to Common.delreg. A missing or unreadable file returns
            // 0, meaning nothing to delete. A line without a tab throws and returns -1 after the
            // earlier lines were already processed.
            if (PVMInstaller.UpdateRegistry == false)
            {
                return 0;
            }

            string[] infArray;
            string keyvalue;
            string regname;
            ArrayList arrayTotal;

            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Path.Combine(Application.StartupPath, "DeleteReg.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("DeleteRegAfterUpdate:\tThe exception error occurred." + ex.ToString());
                return 0;
            }

            try
            {
                //The file put on infArray is read a line at a time.
                foreach (string lst in arrayTotal)
                {

                    infArray = lst.Split('\t');

                    // The content of ' is used based on the separation o' tab, assigned to the string array. 
                    keyvalue = Path.Combine(regRootPath, infArray[0]);
                    regname = infArray[1];

                    // Removing of the registry
                    Common.delreg(keyvalue, regname);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Common.WriteLog("DeleteRegAfterUpdate:\tThe exception error occurred." + ex.ToString());
                return -1;
            }
        }
        #endregion

        #region WritePatchInfo
        /// summary>
        /// WritePatchInfo
        /// /summary>
        private int WritePatchInfo()
        {
            // Creates, or opens if it already exists, the empty key Patch\PatchNumber under the
            // root key; for example patch number P01 gives ...\Patch\P01. Runs only with
            // UpdateRegistry on. Returns -1 when the key cannot be created.
            if (PVMInstaller.UpdateRegistry == false)
            {
                return 0;
            }
            RegistryKey regKey = null;
            string subKey = "";

            subKey = Path.Combine(regRootPath, "Patch");
            subKey = Path.Combine(subKey, PVMInstaller.PatchNumber);
            try
            {
                regKey = Registry.LocalMachine.CreateSubKey(subKey);
                if (regKey == null)
                {
                    Common.WriteLog("Attempted to delete the registry key, but the key does not exits. : " + subKey);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("Failed to Create the registry. : " + subKey + ex.ToString());
                return -1;
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
            return 0;
        }
        #endregion

        #region UpdateConfFiles
        /// summary>
        /// UpdateConfFiles
        /// /summary>
        private int UpdateConfFiles()
        {
            // When the new install's ConfPath is not InstallDir\conf, copies each conf\ entry from
            // filelist.inf out of the new install to that location, overwriting existing files and
            // creating subfolders. Returns 0 without copying when UpdateShareDiskData is off or
            // both folders match, compared ignoring case after trailing backslashes are removed.
            Common.WriteLog("UpdateConfFiles:\tStart");

            if (PVMInstaller.UpdateShareDiskData == false)
            {
                return 0;
            }

            string sourcePath;
            string destinationPath;
            string regInstallDir = (string)Common.ReadValue(regRootPath, "InstallDir", true);
            string DestinationConfPath = (string)Common.ReadValue(regRootPath, "ConfPath", true);
            DestinationConfPath = DelEndBackslash(DestinationConfPath);

            if (DestinationConfPath.ToLower() == Path.Combine(regInstallDir, "conf").ToLower())
            {
                return 0;
            }

            ArrayList arrayTotal;

            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Path.Combine(Application.StartupPath, "filelist.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("UpdateConfFiles:\tThe exception error occurred." + ex.ToString());
                Common.WriteLog(Common.CMSG("MSG_FAILED_ACQUIRE_FILE_LIST"));
                return -1;
            }

            try
            {
                foreach (string lst in arrayTotal)
                {
                    // The prefix test ignores case, so entries starting with Conf\ or CONF\ are
                    // included too.
                    if (lst.ToLower().StartsWith(@"conf\"))
                    {
                        sourcePath = Path.Combine(regInstallDir, lst);
                        // Remove(0, 5) drops the five characters of "conf\", so
                        // conf\snmptrap\a.xml lands at ConfPath\snmptrap\a.xml.
                        destinationPath = Path.Combine(DestinationConfPath, lst.Remove(0, 5));

                        if (File.Exists(sourcePath))
                        {
                            FileInfo obj = new FileInfo(sourcePath);
                            // Takes the file's folder below InstallDir\conf, for example
                            // \snmptrap, which becomes snmptrap, so the matching destination
                            // subfolder exists before the copy. A file directly in conf gives ""
                            // and needs no folder.
                            string temp = obj.DirectoryName.Remove(0, Path.Combine(regInstallDir, "conf").Length);
                            if (temp.Length > 0)
                            {
                                if (temp.StartsWith(@"\"))
                                {
                                    temp = temp.Remove(0, 1);
                                }
                                string destinationDir = Path.Combine(DestinationConfPath, temp);
                                if (Directory.Exists(destinationDir) == false)
                                {
                                    Directory.CreateDirectory(destinationDir);
                                    Common.WriteLog("UpdateConfFiles:\tCreateDirectory " + destinationDir);
                                }
                            }
                            // overwrite original conf file
                            if (File.Exists(destinationPath) == true)
                            {
                                FileInfo fi = new FileInfo(destinationPath);
                                fi.Attributes = FileAttributes.Normal;
                            }
                            File.Copy(sourcePath, destinationPath, true);
                            Common.WriteLog("UpdateConfFiles:\tCopy " + sourcePath + " to " + destinationPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("UpdateConfFiles: Failed to restore file." + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region UpdateReportdocumentFiles
        /// summary>
        /// UpdateReportdocumentFiles
        /// /summary>
        private int UpdateReportdocumentFiles()
        {
            // Same copying as UpdateConfFiles, for conf\reportdocument\ entries, into the
            // DefinitionDir value under ReportDocument. Skipped when that value is the bare
            // relative name reportdocument (any case) or when UpdateShareDiskData is off.
            Common.WriteLog("UpdateReportdocumentFiles:\tStart");

            if (PVMInstaller.UpdateShareDiskData == false)
            {
                return 0;
            }

            string sourcePath;
            string destinationPath;
            string DestinationDefinitionDir;

            string regInstallDir = (string)Common.ReadValue(regRootPath, "InstallDir", true);
            DestinationDefinitionDir = (string)Common.ReadValue(Path.Combine(regRootPath, "ReportDocument"), "DefinitionDir", true);
            DestinationDefinitionDir = DelEndBackslash(DestinationDefinitionDir);
            if (DestinationDefinitionDir.ToLower() == "reportdocument")
            {
                return 0;
            }

            ArrayList arrayTotal;

            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Path.Combine(Application.StartupPath, "filelist.inf"), System.Text.Encoding.Default))
                {
                    arrayTotal = new ArrayList();
                    while (sr.Peek() >= 0)
                    {
                        arrayTotal.Add(sr.ReadLine().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("UpdateReportdocumentFiles:\tThe exception error occurred." + ex.ToString());
                Common.WriteLog(Common.CMSG("MSG_FAILED_ACQUIRE_FILE_LIST"));
                return -1;
            }

            try
            {
                foreach (string lst in arrayTotal)
                {
                    if (lst.ToLower().StartsWith(@"conf\reportdocument\"))
                    {
                        sourcePath = Path.Combine(regInstallDir, lst);
                        // Remove(0, 20) strips the 20 characters of conf\reportdocument\: 5 for
                        // conf\, 14 for reportdocument and 1 for the final backslash.
                        destinationPath = Path.Combine(DestinationDefinitionDir, lst.Remove(0, 20));

                        if (File.Exists(sourcePath))
                        {
                            FileInfo obj = new FileInfo(sourcePath);
                            string temp = obj.DirectoryName.Remove(0, Path.Combine(regInstallDir, @"conf\reportdocument").Length);
                            if (temp.Length > 0)
                            {
                                if (temp.StartsWith(@"\"))
                                {
                                    temp = temp.Remove(0, 1);
                                }
                                string destinationDir = Path.Combine(DestinationDefinitionDir, temp);
                                if (Directory.Exists(destinationDir) == false)
                                {
                                    Directory.CreateDirectory(destinationDir);
                                    Common.WriteLog("UpdateReportdocumentFiles:\tCreateDirectory " + destinationDir);
                                }
                            }
                            // overwrite original reportdocument file
                            if (File.Exists(destinationPath) == true)
                            {
                                FileInfo fi = new FileInfo(destinationPath);
                                fi.Attributes = FileAttributes.Normal;
                            }
                            File.Copy(sourcePath, destinationPath, true);
                            Common.WriteLog("UpdateReportdocumentFiles:\tCopy " + sourcePath + " to " + destinationPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog("UpdateReportdocumentFiles: Failed to restore file." + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region RestoreFile
        /// summary>
        /// RestoreFile
        /// /summary>
        private int RestoreFile()
        {
            // Copies the temp PVM\conf content saved by BackupFile into the new ConfPath, creating
            // target folders first, then deletes temp PVM. The oscustom copy again leaves out the
            // sysprep files at its top level. Does nothing when UpdateShareDiskData is off.
            Common.WriteLog("RestoreFile:\tStart");

            if (PVMInstaller.UpdateShareDiskData == false)
            {
                return 0;
            }

            string tempDir = Path.GetTempPath();
            _ = (string)Common.ReadValue(regRootPath, "InstallDir", true);
            string DestinationConfPath = (string)Common.ReadValue(regRootPath, "ConfPath", true);
            try
            {
                string sourceDir;
                string destinationDir;
                string wildcard;

                // conf
                sourceDir = Path.Combine(tempDir, "PVM\\conf");
                destinationDir = DestinationConfPath;
                if (Directory.Exists(destinationDir) == false)
                {
                    Directory.CreateDirectory(destinationDir);
                    Common.WriteLog("RestoreFile:\tCreateDirectory " + destinationDir);
                }
                wildcard = "PvmCustom_*.xml";
                if (Directory.Exists(sourceDir))
                {
                    if (CopyWildcardFile(new DirectoryInfo(sourceDir), destinationDir, wildcard) != true)
                    {
                        Common.WriteLog("RestoreFile: Failed to restore file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("RestoreFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
                // conf\oscustom
                sourceDir = Path.Combine(tempDir, "PVM\\conf\\oscustom");
                destinationDir = Path.Combine(DestinationConfPath, "oscustom");
                if (Directory.Exists(destinationDir) == false)
                {
                    Directory.CreateDirectory(destinationDir);
                    Common.WriteLog("RestoreFile:\tCreateDirectory " + destinationDir);
                }
                if (Directory.Exists(sourceDir))
                {
                    if (CopySubDirectory(new DirectoryInfo(sourceDir), destinationDir, sourceDir, false) != true)
                    {
                        Common.WriteLog("RestoreFile: Failed to restore file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("RestoreFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
                // conf\TrapEventList.xml
                sourceDir = Path.Combine(tempDir, "PVM\\conf\\TrapEventList.xml");
                destinationDir = Path.Combine(DestinationConfPath, "TrapEventList.xml");
                if (File.Exists(sourceDir))
                {
                    if (File.Exists(destinationDir) == true)
                    {
                        FileInfo fi = new FileInfo(destinationDir);
                        fi.Attributes = FileAttributes.Normal;
                    }
                    File.Copy(sourceDir, destinationDir, true);
                    Common.WriteLog("RestoreFile:\tCopy " + sourceDir + " to " + destinationDir);
                }
                // conf\snmptrap
                sourceDir = Path.Combine(tempDir, "PVM\\conf\\snmptrap");
                destinationDir = Path.Combine(DestinationConfPath, "snmptrap");
                if (Directory.Exists(destinationDir) == false)
                {
                    Directory.CreateDirectory(destinationDir);
                    Common.WriteLog("RestoreFile:\tCreateDirectory " + destinationDir);
                }
                wildcard = "*.xml";
                if (Directory.Exists(sourceDir))
                {
                    if (CopyWildcardFile(new DirectoryInfo(sourceDir), destinationDir, wildcard) != true)
                    {
                        Common.WriteLog("RestoreFile: Failed to restore file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("RestoreFile:\tCopy " + sourceDir + " to " + destinationDir);
                }

                // remove dir
                string dirPvm = Path.Combine(tempDir, "PVM");
                DirectoryInfo targetDir = new DirectoryInfo(dirPvm);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("RestoreFile:\tDelete " + dirPvm + " files");
                }

            }
            catch (Exception ex)
            {
                Common.WriteLog("RestoreFile: Failed to restore file." + ex.ToString());
                return -1;
            }
            return 0;

        }
        #endregion

        #region RestoreUrlFile
        /// summary>
        /// RestoreUrlFile
        /// /summary>
        private int RestoreUrlFile()
        {
            // Copies SystemProvisioning.url from temp PVM3\bin into the new InstallDir\bin,
            // creating bin if needed. If no file was saved, nothing is copied. PVM3 is removed
            // afterwards in either case.
            Common.WriteLog("RestoreUrlFile:\tStart");

            string tempDir = Path.GetTempPath();
            string regInstallDir = (string)Common.ReadValue(regRootPath, "InstallDir", true);
            try
            {
                string sourceDir;
                string destinationDir;
                string wildcard;

                // bin\SystemProvisioning.url
                sourceDir = Path.Combine(tempDir, "PVM3\\bin");
                destinationDir = Path.Combine(regInstallDir, "bin");
                if (Directory.Exists(destinationDir) == false)
                {
                    Directory.CreateDirectory(destinationDir);
                    Common.WriteLog("RestoreUrlFile:\tCreateDirectory " + destinationDir);
                }
                wildcard = "SystemProvisioning.url";
                if (Directory.Exists(sourceDir))
                {
                    if (CopyWildcardFile(new DirectoryInfo(sourceDir), destinationDir, wildcard) != true)
                    {
                        Common.WriteLog("RestoreUrlFile: Failed to restore file. dir = " + sourceDir);
                        return -1;
                    }
                    Common.WriteLog("RestoreUrlFile:\tCopy " + sourceDir + " to " + destinationDir);
                }

                // remove dir
                string dirPvm = Path.Combine(tempDir, "PVM3");
                DirectoryInfo targetDir = new DirectoryInfo(dirPvm);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("RestoreUrlFile:\tDelete " + dirPvm + " files");
                }

            }
            catch (Exception ex)
            {
                Common.WriteLog("RestoreUrlFile: Failed to restore file." + ex.ToString());
                return -1;
            }
            return 0;

        }
        #endregion

        #region ConvertDB
        /// summary>
        /// ConvertDB
        /// /summary>
        private int ConvertDB()
        {
            // Runs bin\Convert\CmdbConverter.exe from the new install with the old connection
            // settings and the old version minus its last two characters, waiting up to 1800000
            // ms, which is 30 minutes. The working directory is the converter's folder during the
            // run and is set back to StartupPath afterwards. Returns 0 without running anything
            // when UpdateDb is off.
            string strPath;
            string strArgument;
            int TimeOut = 1800000;	//30 Minutes
            int Ret = 0;
            string regInstallDir = (string)Common.ReadValue(regRootPath, "InstallDir", true);

            strPath = Path.Combine(regInstallDir, "bin\\Convert\\CmdbConverter.exe");

            if (PVMInstaller.UpdateDb == false)
            {
                return 0;
            }
            // Drops the last two characters, for example "6.1.0011" becomes "6.1.00". The version
            // string must have at least two characters.
            string oldVer = PVMInstaller.OldPVMVersion.Remove(PVMInstaller.OldPVMVersion.Length - 2, 2);
            strArgument = string.Format("{0} {1} {2} {3}", OldHostName, OldInstanceName, oldVer, OldWindowsAuthentication);
            // With SQL authentication the arguments become host, instance, version, 0, the account
            // quoted by GetArgument, and the password as BackupReg read it. Only the log masks the
            // password.
            if (OldWindowsAuthentication == "0")
            {
                strArgument = string.Format("{0} {1} {2}", strArgument, GetArgument(OldAccount), OldPassword);
                Common.WriteLog("options = " + OldHostName + " " + OldInstanceName + " " + oldVer + " " + OldWindowsAuthentication + " " + GetArgument(OldAccount) + " " + "******");
            }
            else
            {
                Common.WriteLog("options = " + strArgument);
            }
            Environment.CurrentDirectory = Path.GetDirectoryName(strPath);
            Ret = Common.ExecCommand(strPath, strArgument, TimeOut, false);

            // Codes 1 to 6 each have their own message and lead Update to exit with 8020 plus the
            // code. Any other non-zero code is shown as 8024 and reported as 4, so the exit code
            // matches what was shown.
            if (Ret == 1)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR1"), "ConvertDB", ERROR_PVM_DB_CONVERT_ERROR + Ret);
            }
            else if (Ret == 2)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR2"), "ConvertDB", ERROR_PVM_DB_CONVERT_ERROR + Ret);
            }
            else if (Ret == 3)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR3"), "ConvertDB", ERROR_PVM_DB_CONVERT_ERROR + Ret);
            }
            else if (Ret == 4)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR4"), "ConvertDB", ERROR_PVM_DB_CONVERT_ERROR + Ret);
            }
            else if (Ret == 5)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR5"), "ConvertDB", ERROR_PVM_DB_CONVERT_ERROR + Ret);
            }
            else if (Ret == 6)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR6"), "ConvertDB", ERROR_PVM_DB_CONVERT_ERROR + Ret);
            }
            else if (Ret != 0)
            {
                Common.DisplayErrorMessage(true, true, Common.CMSG("MSG_DB_CONVERT_ERROR4"), "ConvertDB", 8000 + 24);
                Ret = 4;
            }

            Environment.CurrentDirectory = Application.StartupPath;

            return Ret;
        }
        #endregion

        #region GetArgument
        /// <summary>
        /// Wraps the value in double quotes and escapes embedded quotes with a backslash: ab"c
        /// becomes "ab\"c", and abc becomes "abc". A null argument throws. ConvertDB passes
        /// OldAccount only in the "0" case, where BackupReg has required it to be non-empty.
        /// </summary>
        internal static string GetArgument(string arg)
        {
            if (arg.Contains("\""))
            {
                return string.Format("\"{0}\"", arg.Replace("\"", "\\\""));
            }
            return string.Format("\"{0}\"", arg);
        }
        #endregion

        #region DeleteVmConsoleBackupFolder
        /// summary>
        /// DeleteVmConsoleBackupFolder
        /// /summary>
        private int DeleteVmConsoleBackupFolder()
        {
            // Removes the ClientBin_Backup folder made by RenameFolderVmConsole once the
            // conversion has succeeded. There is nothing to do when UpdateVmConsole is off or the
            // folder does not exist.
            if (PVMInstaller.UpdateVmConsole == false)
            {
                return 0;
            }

            try
            {
                string destinationDir = Path.Combine(PVMInstaller.OldPVMInstallDir, "Provisioning\\ClientBin_Backup");

                // if VmConsole backup folder does not exist
                if (Directory.Exists(destinationDir) == false)
                {
                    return 0;
                }

                DirectoryInfo targetDir = new DirectoryInfo(destinationDir);
                if (targetDir.Exists == true)
                {
                    Common.DeleteFolder(targetDir);
                    Common.WriteLog("DeleteVmConsoleBackupFolder:\tDelete " + targetDir + " folder");
                }

            }
            catch (Exception ex)
            {
                Common.WriteLog("DeleteVmConsoleBackupFolder: Failed to delete folder. " + ex.ToString());
                return -1;
            }
            return 0;
        }
        #endregion

        #region WriteIgnoreProductCode
        /// summary>
        ///Write  IgnoreProductCode 
        /// /summary>
        private void WriteIgnoreProductCode()
        {
            // Resets the override to "0", so the next run's GetOldPVMProductCode again rejects
            // mismatched product codes unless the value is set back to "1".
            Common.WriteValue(PVMInstaller.regInstallerPath, "IgnoreProductCode", "0", true);
        }
        #endregion
    }
}
