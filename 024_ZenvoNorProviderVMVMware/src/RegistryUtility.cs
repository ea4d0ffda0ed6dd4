using System;
using Microsoft.Win32;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VMware provider's settings under HKLM\SOFTWARE\CALTETIX\PVM\Provider\VMware (timeouts,
    /// supported versions, waits); a value that is not set gives the default.
    /// </summary>
    internal class RegistryUtility
    {
        internal const string REGISTRY_PATH = @"SOFTWARE\CALTETIX\PVM\Provider\VMware";

        /// <summary>
        /// Whether a guest's IP settings are done only when every NIC has an address (setting
        /// "CheckAllNicAssignedIp" 1), rather than when the guest reports one.
        /// </summary>
        public static bool EnableCheckAllNicAssignedIp
        {
            get { return TryGetDword("CheckAllNicAssignedIp", 0) == 1; }
        }

        private static object Read(string name)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
                {
                    return key == null ? null : key.GetValue(name);
                }
            }
            catch (Exception ex)
            {
                VMwareLogger.Trace5.Log(ex.Message);
                return null;
            }
        }

        public static int TryGetDword(string name, int defaultValue)
        {
            object value = Read(name);
            return value is int ? (int)value : defaultValue;
        }

        /// <summary>The guest's command interpreter on Windows (setting "WinCmdExePath").</summary>
        public static string WinCmdExePath
        {
            get { return TryGetSz("WinCmdExePath", @"C:\Windows\System32\cmd.exe"); }
        }

        /// <summary>Its arguments around a command line (setting "WinCmdArgFormat": command, output redirection, error redirection).</summary>
        public static string WinCmdArgFormat
        {
            get { return TryGetSz("WinCmdArgFormat", "/c {0}{1}{2}"); }
        }

        /// <summary>How much of a guest script's output is reported (setting "ScriptOutputLogLevel": 0 none, 1 the job's events, 2 also the debug log).</summary>
        public static int ScriptOutputLogLevel
        {
            get { return TryGetDword("ScriptOutputLogLevel", 1); }
        }

        public static string TryGetSz(string name, string defaultValue)
        {
            return Read(name) as string ?? defaultValue;
        }

        public static string TryGetRegistryValue(string name, string defaultValue)
        {
            object value = Read(name);
            return value == null ? defaultValue : value.ToString();
        }

        /// <summary>
        /// The three numbers of a version such as "6.0.0"; missing or unreadable parts are 0.
        /// </summary>
        public static bool TryGetVersion(string version, out int major, out int minor, out int build)
        {
            major = minor = build = 0;
            if (string.IsNullOrEmpty(version))
            {
                return false;
            }
            string[] parts = version.Split('.');
            bool ok = int.TryParse(parts[0], out major);
            if (parts.Length > 1) ok &= int.TryParse(parts[1], out minor);
            if (parts.Length > 2) ok &= int.TryParse(parts[2], out build);
            return ok;
        }

        /// <summary>
        /// The value of a setting, else the default.
        /// </summary>
        public object GetRegistryValue(string name, object defaultValue)
        {
            return Read(name) ?? defaultValue;
        }
    }
}
