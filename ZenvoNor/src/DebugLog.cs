using System;
using System.IO;

namespace ZenvoNor
{
    /// <summary>
    /// Program that writes a debug log.
    /// </summary>
    public enum ProcID
    {
        PROCID_COM,
        WebConnector,
        PROC_ID_Provider_Common,
        PROC_ID_EventManager,
        ReportDocument,
        // The storage providers (022).
        StorageProvider,
        NETAPPSTORAGEPROVIDER,
        SymmetrixProivder,
    }

    public enum LogLevel
    {
        ERROR,
        TRACE,
    }

    /// <summary>
    /// The suite's debug log: one file per program, "%d" in the file name pattern standing for
    /// the file's number (1), under the log folder beside the program and its sub-folder if one
    /// is named. Each line: time, level, module, message.
    /// </summary>
    public class DebugLog : SystemProvisioning.pvmLogger
    {
        private readonly string filePath;
        private readonly object lockObject = new object();

        public DebugLog(object regInfo, ProcID procId, string fileNameFormat)
            : this(regInfo, procId, fileNameFormat, null)
        {
        }

        public DebugLog(object regInfo, ProcID procId, string fileNameFormat, string subFolder)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            if (!string.IsNullOrEmpty(subFolder))
            {
                folder = Path.Combine(folder, subFolder);
            }
            Directory.CreateDirectory(folder);
            this.filePath = Path.Combine(folder, fileNameFormat.Replace("%d", "1"));
        }

        /// <summary>
        /// The most detailed level written by the DLevel overload; INFO unless set.
        /// </summary>
        public SystemProvisioning.DLevel DebugLogLevel { get; set; } = SystemProvisioning.DLevel.INFO;

        /// <summary>
        /// Appends one formatted line when output is true and level is at or below DebugLogLevel.
        /// </summary>
        public void PutDebugLog(string module, SystemProvisioning.DLevel level, bool output, string format, params object[] args)
        {
            if (!output || level > DebugLogLevel)
            {
                return;
            }
            lock (lockObject)
            {
                File.AppendAllText(this.filePath, string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] [{2}] {3}{4}",
                    DateTime.Now, level, module, args.Length == 0 ? format : string.Format(format, args), Environment.NewLine));
            }
        }

        /// <summary>
        /// Appends one line when output is true.
        /// </summary>
        public void PutDebugLog(string module, LogLevel level, bool output, string message)
        {
            if (!output)
            {
                return;
            }
            lock (lockObject)
            {
                File.AppendAllText(this.filePath, string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] [{2}] {3}{4}",
                    DateTime.Now, level, module, message, Environment.NewLine));
            }
        }
    }
}
