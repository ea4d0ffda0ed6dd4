using System;
using Microsoft.Win32;

namespace ZenvoNor.ConfigurationManagement.Properties
{
    /// <summary>
    /// Settings of the configuration database (pvminf). The connection string is built from the
    /// SQL Server setting that the configuration DB setting tool (frmConfig) keeps under
    /// HKLM\SOFTWARE\CALTETIX\PVM\Information\SQLServer, in the same form as that tool builds it.
    /// </summary>
    internal sealed class Settings
    {
        internal const string RegistryKeyName = @"SOFTWARE\CALTETIX\PVM\Information\SQLServer";

        private static readonly object RegistryLock = new object();

        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Command timeout (seconds) of the large queries.</summary>
        public int LargeTransactionTimeout
        {
            get { return 600; }
        }

        public string pvminfConnectionString
        {
            get
            {
                string host, instance, account, password;
                int windowsAuthentication;
                // One reader at a time: Mono's registry drops a key closed by one thread under another reading it.
                lock (RegistryLock)
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKeyName))
                {
                    if (key == null)
                    {
                        throw new InvalidOperationException("The configuration database is not set: HKLM\\" + RegistryKeyName);
                    }
                    host = (string)key.GetValue("HostName");
                    instance = (string)key.GetValue("InstanceName");
                    account = (string)key.GetValue("Account");
                    password = (string)key.GetValue("Password");
                    windowsAuthentication = Convert.ToInt32(key.GetValue("WindowsAuthentication", 0));
                }
                switch (host)
                {
                    case "local":
                    case "localhost":
                    case "127.0.0.1":
                    case "":
                        host = "(local)";
                        break;
                }
                string common = string.Format(@"Data Source={0}\{1};Connect Timeout=15;Initial Catalog=pvminf;", host, instance);
                if (windowsAuthentication != 0)
                {
                    return common + " Integrated Security=SSPI";
                }
                return common + string.Format(" User ID={0};Password={1}", account, ZenvoNor.Encoding.Decode(password ?? string.Empty));
            }
        }
    }
}
