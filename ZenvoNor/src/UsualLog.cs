using System;
using System.IO;

namespace ZenvoNor
{
    /// <summary>
    /// The operation log of a program (the storage providers, 022): one file per program under the
    /// log folder beside it, each line time, level and message.
    /// </summary>
    public class UsualLog
    {
        private readonly string filePath;
        private readonly object lockObject = new object();

        public UsualLog(ProcID procId)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            Directory.CreateDirectory(folder);
            this.filePath = Path.Combine(folder, procId + "_usual.log");
        }

        public void PutUsualLog(ULevel level, string message)
        {
            lock (lockObject)
            {
                File.AppendAllText(this.filePath, string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2}{3}",
                    DateTime.Now, level, message, Environment.NewLine));
            }
        }
    }
}
