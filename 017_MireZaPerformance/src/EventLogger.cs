/*
 * Writes text lines to one log file and rotates it by size, keeping numbered older generations
 * beside it. Start records the file name and limits and opens the file; WriteLine appends, flushes
 * and then checks the size; End closes the file. All state is static, and every step that touches
 * the stream runs under lockObject, so writes from several threads are serialized. Rotation closes
 * the file, shifts the numbered copies up by one, renames the current file to .1 and reopens a
 * fresh file under the original name.
 */
using System;
using System.IO;
using System.Threading;

namespace MireZa.Performance
{
    public class EventLogger
    {
        /// <summary>
        /// True only after both the stream and the writer were opened. While it is false, WriteLine
        /// writes nothing.
        /// </summary>
        public static bool LogStatus = false;
        /// <summary>
        /// A C# lock is reentrant for the same thread. That lets Start call StartLogging under the
        /// lock, and lets WriteLine reach StopLogging and StartLogging through CheckFileSize while
        /// it already holds the lock.
        /// </summary>
        private static object lockObject = new object();
        private static System.IO.FileStream _logStream = null;
        private static System.IO.StreamWriter _writer = null;
        private static string _logFileName = null;
        private static uint _maxLogFileSize;
        private static uint _maxLogFileCount;

        /// <summary>
        /// FileMode.Append keeps the existing content. A failure to open leaves LogStatus false, so
        /// logging stays off silently until a later open succeeds.
        /// </summary>
        private static void StartLogging()
        {
            try
            {
                lock (lockObject)
                {
                    // Open log file.
                    _logStream = new FileStream(_logFileName, FileMode.Append);

                    // Get a StreamWriter.
                    _writer = new StreamWriter(_logStream);
                    LogStatus = true;
                }
            }
            catch
            {
                LogStatus = false;
            }
        }

        public static void Start(string LogFileName, uint MaxLogFileSize, uint MaxLogFileCount)
        {
            lock (lockObject)
            {
                _logFileName = LogFileName;
                _maxLogFileSize = MaxLogFileSize;
                _maxLogFileCount = MaxLogFileCount;
                StartLogging();
            }
        }

        /// <summary>
        /// Only the limits change and the open file is left as it is. The new values take effect at
        /// the next size check.
        /// </summary>
        public static void ResetLogInfo(uint MaxLogFileSize, uint MaxLogFileCount)
        {
            if (MaxLogFileSize != _maxLogFileSize ||
                MaxLogFileCount != _maxLogFileCount)
            {
                lock (lockObject)
                {
                    _maxLogFileSize = MaxLogFileSize;
                    _maxLogFileCount = MaxLogFileCount;
                }
            }
        }

        private static void StopLogging()
        {
            lock (lockObject)
            {
                if (LogStatus)
                {
                    // Close log writer and file.
                    try
                    {
                        _writer.Close();
                        _logStream.Close();
                    }
                    catch
                    {
                    }
                    _logStream = null;
                    _writer = null;
                }
            }
        }

        public static void End()
        {
            StopLogging();
        }

        /// <summary>
        /// Each message is flushed at once so that the size read in CheckFileSize includes it.
        /// Every exception, including those from rotation, is swallowed, so logging never fails the
        /// caller.
        /// </summary>
        public static void WriteLine(string message)
        {
            try
            {
                lock (lockObject)
                {
                    if (LogStatus)
                    {
                        _writer.WriteLine(message);
                        _writer.Flush();
                        CheckFileSize();
                    }
                }
            }
            catch
            {
            }
        }

        //サイズ管理
        private static void CheckFileSize()
        {
            //ファイルの存在を確認する
            System.IO.FileInfo fi = new System.IO.FileInfo(_logFileName);
            if (!fi.Exists)
                return;

            // ファイルサイズが既定値を超えた場合
            if (fi.Length > _maxLogFileSize)
            {
                // ファイル群を世代順に並べ、最大世代数を超えた分のファイルを消す
                string dir = CommonSettingUtility.GetLogPath();
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dir);
                // Generations are searched in the directory returned by
                // CommonSettingUtility.GetLogPath(), using only the part of _logFileName after the
                // last backslash. For C:\logs\perf.log the pattern is "perf.log.*" and partCount
                // is 3.
                String[] fileNameArray = _logFileName.Split('\\');
                String searchName = fileNameArray[fileNameArray.Length - 1] + ".*";
                int partCount = fileNameArray[fileNameArray.Length - 1].Split('.').Length + 1;
                // With _maxLogFileCount 5, this loop deletes every generation numbered 4 or
                // higher, which frees .4 for the shift below.
                foreach (var tfi in di.GetFiles(searchName))
                {
                    String[] splitFileName = tfi.Name.Split('.');
                    // A file counts as a generation only when its name has one more dot-separated
                    // part than the log file name; "perf.log.3" qualifies, while a name with more
                    // dots is skipped. uint.Parse throws on a non-numeric suffix, and that exception
                    // ends up swallowed in WriteLine.
                    if (splitFileName.Length == partCount
                        && uint.Parse(splitFileName[partCount - 1]) >= _maxLogFileCount - 1)
                        DeleteLogFile(tfi);
                }

                //全ファイルを一つずつずらす
                for (int i = (int)_maxLogFileCount - 2; i > 0; --i)
                {
                    // i counts down from _maxLogFileCount - 2 so that each rename goes to a number
                    // that was just vacated. With a count of 5 the moves are .3 to .4, then .2 to
                    // .3, then .1 to .2. The directory is listed again for every i.
                    foreach (var tfi in di.GetFiles(searchName))
                    {
                        String[] splitFileName = tfi.Name.Split('.');
                        if (splitFileName.Length == partCount
                            && i.ToString().Equals(splitFileName[partCount - 1]))
                            MoveLogFile(tfi, _logFileName + "." + (i + 1).ToString());
                    }
                }

                //オリジナルをoldファイル名にする
                StopLogging();
                // The stream is closed first so the file can be renamed. StartLogging then creates
                // a new empty file under the original name, or reopens the old file in append mode
                // if the move failed.
                MoveLogFile(fi, _logFileName + ".1");
                StartLogging();
            }
        }

        //ファイルが他プロセスに使用されていた場合、0.5秒後に削除を再試行
        private static void DeleteLogFile(System.IO.FileInfo file)
        {
            // On failure waits 0.5 s once and gives up, as the move does, so the writer lock is
            // not held forever.
            while (true)
            {
                try
                {
                    file.Delete();
                }
                catch
                {
                    System.Threading.Thread.Sleep(500);
                    break;
                }
                break;
            }
        }

        //ファイルが他プロセスに使用されていた場合、0.5秒後に移動を再試行
        private static void MoveLogFile(System.IO.FileInfo sourceFile, string destFileName)
        {
            // On failure waits 0.5 s once and gives up; the rotation is tried again on a later
            // write, so the writer lock is not held forever.
            while (true)
            {
                try
                {
                    sourceFile.MoveTo(destFileName);
                }
                catch
                {
                    System.Threading.Thread.Sleep(500);
                    break;
                }
                break;
            }
        }
    }
}
