using System.Configuration;

namespace ZenvoNor.Provider.Properties
{
    /// <summary>
    /// The storage providers' retry settings (the application's configuration file may override
    /// each): how often a storage command is tried and how long (ms) to wait between tries, for
    /// commands in general and for binding volumes.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("3")]
        public int StorageRetryCount
        {
            get { return (int)this["StorageRetryCount"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("5000")]
        public int StorageWaitTime
        {
            get { return (int)this["StorageWaitTime"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("3")]
        public int BindRetryCount
        {
            get { return (int)this["BindRetryCount"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("5000")]
        public int BindWaitTime
        {
            get { return (int)this["BindWaitTime"]; }
        }
    }
}
