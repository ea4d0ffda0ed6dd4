using System;
using ZenvoNor.WebConnector.Properties;

namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// The web connector's settings, read from its application settings (Properties/Settings).
    /// </summary>
    internal class Config
    {
        /// <summary>
        /// The lowest value MaxNicNumber's range starts at: NIC numbers count from 1.
        /// </summary>
        public const int Min_MaxNicNumber = 1;

        public static readonly Config Default = new Config();

        public string DefaultApiVersion { get { return Settings.Default.DefaultAPIVersion; } }

        public int MaxNicNumber { get { return Settings.Default.MaxNICNumber; } }

        public TimeSpan UploadProgressInterval { get { return Settings.Default.UploadProgressInterval; } }

        public TimeSpan DownloadProgressInterval { get { return Settings.Default.DownloadProgressInterval; } }

        public bool EnableDebugDump { get { return Settings.Default.EnableDebugDump; } }

        /// <summary>
        /// GET jobs/{jobId} is polled; its start and end lines are not logged.
        /// </summary>
        public bool GetJob_EnableLog { get { return false; } }
    }
}
