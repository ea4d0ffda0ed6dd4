using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace PatchSetup
{
    /// <summary>
    /// The patch setup's log, messages, HKLM registry access and child processes.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// The log folder, shared with the msiexec logs.
        /// </summary>
        internal static readonly string LogDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SSC");

        private static readonly Dictionary<string, string> messages = new Dictionary<string, string>
        {
            { "MSG_PRODUCTCODE_NOT_CORRECT", "The product code of the installed version is not correct: " },
            { "MSG_CANNOT_STOP_PVM_SERVICE", "Failed to stop PVMService." },
            { "MSG_FAILED_LOGIN_PVMINF", "Failed to log in to the configuration database pvminf." },
            { "MSG_FAILED_BACKUP_REGISTRY", "Failed to back up the registry." },
            { "MSG_FAILED_BACKUP_FILE", "Failed to back up the files." },
            { "MSG_FAILED_MOVE_FILE", "Failed to move the files." },
            { "MSG_FAILED_RENAME_FOLDER", "Failed to rename the folder." },
            { "MSG_FAILED_UNINSTALL_PVM", "Failed to uninstall the installed version." },
            { "MSG_FAILED_INSTALL_PVM", "Failed to install the new version." },
            { "MSG_FAILED_INSTALL_DPMLIB", "Failed to install DpmLib." },
            { "MSG_FAILED_WRITE_REGISTRY", "Failed to write the registry." },
            { "MSG_FAILED_DELETE_REGISTRY", "Failed to delete the registry values." },
            { "MSG_FAILED_COPY_CONF_FILE", "Failed to copy the configuration files." },
            { "MSG_FAILED_COPY_REPORTDOCUMENT_FILE", "Failed to copy the report document files." },
            { "MSG_FAILED_RESTORE_FILE", "Failed to restore the files." },
            { "MSG_FAILED_DELETE_FOLDER", "Failed to delete the folder." },
            { "MSG_FAILED_ACQUIRE_FILE_LIST", "Failed to read the file list." },
            { "MSG_DB_CONVERT_ERROR1", "Failed to convert the configuration database (error 1)." },
            { "MSG_DB_CONVERT_ERROR2", "Failed to convert the configuration database (error 2)." },
            { "MSG_DB_CONVERT_ERROR3", "Failed to convert the configuration database (error 3)." },
            { "MSG_DB_CONVERT_ERROR4", "Failed to convert the configuration database (error 4)." },
            { "MSG_DB_CONVERT_ERROR5", "Failed to convert the configuration database (error 5)." },
            { "MSG_DB_CONVERT_ERROR6", "Failed to convert the configuration database (error 6)." },
        };

        #region WriteLog
        /// <summary>
        /// Appends a time-stamped line to PatchSetup.log.
        /// </summary>
        internal static void WriteLog(string message)
        {
            try
            {
                Directory.CreateDirectory(LogDir);
                File.AppendAllText(Path.Combine(LogDir, "PatchSetup.log"), string.Format("{0:yyyy/MM/dd HH:mm:ss}\t{1}{2}", DateTime.Now, message, Environment.NewLine));
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region CMSG
        /// <summary>
        /// The text of a message id; an unknown id stands for itself.
        /// </summary>
        internal static string CMSG(string id)
        {
            string text;
            return messages.TryGetValue(id, out text) ? text : id;
        }
        #endregion

        #region DisplayErrorMessage
        /// <summary>
        /// Shows an error (or, with isError false, a warning) with its code on the console and
        /// logs it when writeLog is true.
        /// </summary>
        internal static void DisplayErrorMessage(bool writeLog, bool isError, string message, string function, int errorCode)
        {
            string text = string.Format("{0} {1} ({2}): {3}", isError ? "Error" : "Warning", errorCode, function, message);
            Console.Error.WriteLine(text);
            if (writeLog)
            {
                WriteLog(text);
            }
        }
        #endregion

        #region ReadValue
        /// <summary>
        /// A value under HKLM, or null when the key or the value is missing.
        /// </summary>
        internal static object ReadValue(string subKey, string name, bool writeLog)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
                {
                    object value = (key == null) ? null : key.GetValue(name);
                    if (writeLog)
                    {
                        WriteLog("ReadValue:\t" + subKey + "\t" + name + " = " + (value ?? "null"));
                    }
                    return value;
                }
            }
            catch (Exception ex)
            {
                WriteLog("ReadValue:\t" + subKey + "\t" + name + " : " + ex.Message);
                return null;
            }
        }
        #endregion

        #region WriteValue
        /// <summary>
        /// Writes a value under HKLM, creating the key; an int is written as REG_DWORD.
        /// </summary>
        internal static void WriteValue(string subKey, string name, object value, bool writeLog)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
            }
            if (writeLog)
            {
                WriteLog("WriteValue:\t" + subKey + "\t" + name + " = " + value);
            }
        }
        #endregion

        #region delreg
        /// <summary>
        /// Deletes a value under HKLM; a missing key or value is left as it is.
        /// </summary>
        internal static void delreg(string subKey, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey, true))
            {
                if (key != null)
                {
                    key.DeleteValue(name, false);
                    WriteLog("delreg:\t" + subKey + "\t" + name);
                }
            }
        }
        #endregion

        #region ExecCommand
        /// <summary>
        /// Runs a program and waits up to timeOut ms (Timeout.Infinite: no limit). Returns its
        /// exit code, or -1 when it cannot start or does not end in time.
        /// </summary>
        internal static int ExecCommand(string fileName, string arguments, int timeOut, bool noWindow)
        {
            WriteLog("ExecCommand:\t" + fileName + " " + arguments);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = noWindow;
                using (Process process = Process.Start(psi))
                {
                    if (!process.WaitForExit(timeOut))
                    {
                        process.Kill();
                        WriteLog("ExecCommand:\tTimeout " + fileName);
                        return -1;
                    }
                    WriteLog("ExecCommand:\tExit code " + process.ExitCode);
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                WriteLog("ExecCommand:\tFailed to run " + fileName + ". " + ex.Message);
                return -1;
            }
        }
        #endregion

        #region DeleteFolder
        /// <summary>
        /// Deletes a folder with its contents, read-only files included.
        /// </summary>
        internal static void DeleteFolder(DirectoryInfo folder)
        {
            foreach (FileInfo file in folder.GetFiles("*", SearchOption.AllDirectories))
            {
                file.Attributes = FileAttributes.Normal;
            }
            folder.Delete(true);
        }
        #endregion

        #region BackupMsiLog
        /// <summary>
        /// Keeps the previous msiexec log of that name as name.bak, so the new run writes a
        /// fresh one.
        /// </summary>
        internal static void BackupMsiLog(string logName)
        {
            try
            {
                Directory.CreateDirectory(LogDir);
                string log = Path.Combine(LogDir, logName);
                if (File.Exists(log))
                {
                    File.Copy(log, log + ".bak", true);
                    File.Delete(log);
                }
            }
            catch (Exception ex)
            {
                WriteLog("BackupMsiLog:\t" + ex.Message);
            }
        }
        #endregion
    }
}
