/*
 * Supplies SSH connection and output-parsing settings for storage CLI sessions, keyed by host
 * name. The static constructor runs once, on first use of the class. It first overlays four retry
 * and timeout values from a machine-wide registry key. It then loads per-host entries from an XML
 * file in the configuration directory into a dictionary. Each Get method returns the host's value
 * for one field when an entry exists and that field is set, and otherwise a built-in default.
 * Every load failure is swallowed, so the class always initializes and uses defaults for whatever
 * could not be read.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using ZenvoNor.Encrypt;
using ZenvoNor.Provider.Storage;
using System.Xml.Serialization;
using Microsoft.Win32;
using ZenvoNor.Library;

namespace ZenvoNor.Provider.Storage
{
    internal static class iSMCLIEnvironmentData
    {
        private const string REGISTRY_PATH = @"Software\CALTETIX\PVM\Provider\Storage\CaltetixStorage";
        private const string KEY_SESSION_RETRY = "Ssh_Net_SessionRetry";
        private const string KEY_COMMAND_RETRY = "Ssh_Net_CommandRetry";
        private const string KEY_RETRY_INTERVAL = "Ssh_Net_RetryInterval";
        private const string KEY_COMMAND_TIMEOUT = "Ssh_Net_CommandTimeout";
        private const string SETTING_FILENAME = "iSMCLISettings.xml";

        /// <summary>
        /// These start at built-in values, and the static constructor may overwrite them from the
        /// registry; a static readonly field can be assigned only inside that constructor.
        /// </summary>
        public static readonly int SessionRetry = 3;
        public static readonly int CommandRetry = 3;
        public static readonly int RetryInterval = 3;
        public static readonly int CommandTimeout = 180;

        /// <summary>
        /// Kept in encoded form and passed through ZenvoNor.Encoding.Decode by GetUsername whenever
        /// no host entry supplies a user name; the password default below is handled the same way.
        /// </summary>
        private static readonly string UsernameDefault = "*1*BwABuVVxkNRWOWC0";
        private static readonly string PasswordDefault  = "<encrypted-default-password>";
        public static readonly  string TerminalNameDefault = "dumb";
        private static readonly int ConnectionPortDefault = 22;
        private static readonly int TerminalColumnsDefault  = 80;
        private static readonly int TerminalRowsDefault = 24;
        private static readonly int TerminalWidthDefault = 800;
        private static readonly int TerminalHeightDefault = 600;
        private static readonly int TerminalBufferSizeDefault = 1024;

        /// <summary>
        /// Contains a {0} placeholder, so the value GetPromptRegex returns must go through
        /// string.Format before it is a usable pattern; this class returns it unformatted.
        /// </summary>
        private static readonly string PromptRegexDefault = "{0}@.*! *";
        /// <summary>
        /// Captures the digits after the ExitStatus label, e.g. "ExitStatus : 4" gives group 1 =
        /// "4".
        /// </summary>
        private static readonly string ExitStatusRegexDefault = @"ExitStatus *: *(\d+)";

        private static readonly string iSMview_SerialNumberRegexDefault = @"Serial Number *: *(\S*)";
        private static readonly string iSMview_AvailableRegexDefault = @"IO Load Manager *: *available";
        private static readonly string iSMview_NotavailableRegexDefault = @"IO Load Manager *: *not available";

        /// <summary>
        /// Eight groups in fixed order: upper mode, lower mode, total upper, total lower,
        /// threshold, lower status, default upper and default lower. Each (?:.*\r\n)* skips any
        /// lines between labels, and every label line must end in CR LF. A host override must keep
        /// this group order, because iSMiocShow reads the groups by number.
        /// </summary>
        private static readonly string iSMiocShow_PoolInfoRegexDefault = "Upper Ctrl Mode *: *(on|off) *\\r\\n(?:.*\\r\\n)*Lower Ctrl Mode *: *(on|off) *\\r\\n(?:.*\\r\\n)*Total Upper Limit *: *(\\d+) *\\r\\n(?:.*\\r\\n)*Total Lower Limit *: *(\\d+) *\\r\\n(?:.*\\r\\n)*Lower Ctrl Threshold\\(%\\) *: *(\\d+) *\\r\\n(?:.*\\r\\n)*Lower Ctrl Status *: *([\\S ]*) *\\r\\n(?:.*\\r\\n)*Default Upper Limit of LD *: *(\\d+|none) *\\r\\n(?:.*\\r\\n)*Default Lower Limit of LD *: *(\\d+|none) *\\r\\n(?:.*\\r\\n)*";
        /// <summary>
        /// Matches one volume per CR LF terminated line: an identifier token, the upper limit, the
        /// lower limit and an on/off report flag, with none allowed for either limit.
        /// </summary>
        private static readonly string iSMiocShow_VolumeInfoRegexDefault = @"(\S+) *(\d+|none) *(\d+|none) *(on|off) *\r\n";

        /// <summary>
        /// Filled only by the static constructor and only read afterwards; keys use the default
        /// case-sensitive string comparison.
        /// </summary>
        private static Dictionary<string, iSMCLISetting> _list = new Dictionary<string, iSMCLISetting>();

        static iSMCLIEnvironmentData()
        {
            try
            {
                // レジストリから設定を読み込む
                using (var regkey = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
                {
                    // OpenSubKey returns null when the key does not exist, and then the built-in
                    // values stay.
                    if (regkey != null)
                    {
                        // Each call gets the key name and the field's current value, and writes
                        // its result back into the same field.
                        StorageUtility.TryGetValue(regkey, KEY_SESSION_RETRY, SessionRetry, out SessionRetry);
                        StorageUtility.TryGetValue(regkey, KEY_COMMAND_RETRY, CommandRetry, out CommandRetry);
                        StorageUtility.TryGetValue(regkey, KEY_RETRY_INTERVAL, RetryInterval, out RetryInterval);
                        StorageUtility.TryGetValue(regkey, KEY_COMMAND_TIMEOUT, CommandTimeout, out CommandTimeout);
                    }
                }
            }
            catch
            {
                // 例外は無視する
            }

            try
            {
                // XMLから設定をロードする
                iSMCLISettings ss = null;
                var xs = new XmlSerializer(typeof(iSMCLISettings));
                // A missing or malformed file throws here or in Deserialize, and the catch below
                // leaves _list empty, so every getter returns its default.
                using (var sr = System.Xml.XmlReader.Create(Path.Combine(ZenvoNor.Utility.GetConfDirectoryPath(), SETTING_FILENAME)))
                {
                    ss = (iSMCLISettings)xs.Deserialize(sr);
                }
                foreach (var s in ss.iSMCLISetting)
                {
                    // Entries without a host name are skipped. A duplicate host name makes Add
                    // throw, and the catch then ends the loop: entries before it stay loaded and
                    // those after it are lost.
                    if (!string.IsNullOrEmpty(s.Hostname)) _list.Add(s.Hostname, s);
                }
            }
            catch
            {
                // 例外は無視する
            }
        }

        public static string GetUsername(string hostname)
        {
            // The host entry wins only when its user name is non-empty, and the result is decoded
            // either way. In every getter here, a null hostname makes ContainsKey throw
            // ArgumentNullException.
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].Username)) return ZenvoNor.Encoding.Decode(_list[hostname].Username);
            return ZenvoNor.Encoding.Decode(UsernameDefault);
        }

        public static string GetPassword(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].Password)) return ZenvoNor.Encoding.Decode(_list[hostname].Password);
            return ZenvoNor.Encoding.Decode(PasswordDefault);
        }

        public static System.Text.Encoding GetEncoding(string hostname)
        {
            // A set value is used as a code page number, e.g. 932 selects Shift-JIS, and an
            // unknown number makes GetEncoding throw. Without a value the result is UTF-8.
            if (_list.ContainsKey(hostname) && _list[hostname].Encoding != null) return System.Text.Encoding.GetEncoding((int)_list[hostname].Encoding);
            return System.Text.Encoding.UTF8;
        }

        public static int GetConnectionPort(string hostname)
        {
            // Numeric overrides treat only null as unset, so an explicit 0 is returned as is
            // rather than replaced by 22. The terminal size getters below work the same way.
            if (_list.ContainsKey(hostname) && _list[hostname].ConnectionPort != null) return (int)_list[hostname].ConnectionPort;
            return ConnectionPortDefault;
        }

        public static int GetColumns(string hostname)
        {
            if (_list.ContainsKey(hostname) && _list[hostname].Columns != null) return (int)_list[hostname].Columns;
            return TerminalColumnsDefault;
        }

        public static int GetRows(string hostname)
        {
            if (_list.ContainsKey(hostname) && _list[hostname].Rows != null) return (int)_list[hostname].Rows;
            return TerminalRowsDefault;
        }

        public static int GetWidth(string hostname)
        {
            if (_list.ContainsKey(hostname) && _list[hostname].Width != null) return (int)_list[hostname].Width;
            return TerminalWidthDefault;
        }

        public static int GetHeight(string hostname)
        {
            if (_list.ContainsKey(hostname) && _list[hostname].Height != null) return (int)_list[hostname].Height;
            return TerminalHeightDefault;
        }

        public static int GetBufferSize(string hostname)
        {
            if (_list.ContainsKey(hostname) && _list[hostname].BufferSize != null) return (int)_list[hostname].BufferSize;
            return TerminalBufferSizeDefault;
        }

        public static string GetPromptRegex(string hostname)
        {
            // String overrides count as unset when null or empty, so an empty element in the XML
            // falls back to the default pattern. The pattern getters below work the same way.
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].Prompt)) return _list[hostname].Prompt;
            return PromptRegexDefault;
        }

        public static string GetExitStatusRegex(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].ExitStatus)) return _list[hostname].ExitStatus;
            return ExitStatusRegexDefault;
        }

        public static string GetiSMviewSerialNumberRegex(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].iSMview_SerialNumber)) return _list[hostname].iSMview_SerialNumber;
            return iSMview_SerialNumberRegexDefault;
        }

        public static string GetiSMviewAvailableRegex(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].iSMview_Available)) return _list[hostname].iSMview_Available;
            return iSMview_AvailableRegexDefault;
        }

        public static string GetiSMviewNotavailableRegex(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].iSMview_Notavailable)) return _list[hostname].iSMview_Notavailable;
            return iSMview_NotavailableRegexDefault;
        }

        public static string GetiSMiocShowPoolInfoRegex(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].iSMiocShow_PoolInfo)) return _list[hostname].iSMiocShow_PoolInfo;
            return iSMiocShow_PoolInfoRegexDefault;
        }

        public static string GetiSMiocShowVolumeInfoRegex(string hostname)
        {
            if (_list.ContainsKey(hostname) && !string.IsNullOrEmpty(_list[hostname].iSMiocShow_VolumeInfo)) return _list[hostname].iSMiocShow_VolumeInfo;
            return iSMiocShow_VolumeInfoRegexDefault;
        }
    }
}
