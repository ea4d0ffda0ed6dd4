using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The copy of one stream, or of several files one after the other, into another stream in
    /// chunks, with its progress in percent: OnProgressChanged when the percent changes, and
    /// OnReportProgress every reportInterval seconds while the copy runs.
    /// </summary>
    internal class StreamUtility
    {
        private readonly IEnumerable<Stream> sources;
        private readonly int reportInterval;

        internal event Action<int> OnProgressChanged;
        internal event Action<int> OnReportProgress;

        /// <summary>The number of bytes to copy.</summary>
        internal long Size { get; private set; }

        internal StreamUtility(Stream source, long size, int reportInterval)
        {
            this.sources = new[] { source };
            this.Size = size;
            this.reportInterval = reportInterval;
        }

        internal StreamUtility(List<FileStream> sources, int reportInterval)
        {
            this.sources = sources.Cast<Stream>().ToList();
            this.Size = sources.Sum(s => s.Length);
            this.reportInterval = reportInterval;
        }

        /// <summary>
        /// Copies every source into the destination, chunkSize bytes at a time; answers the bytes
        /// copied.
        /// </summary>
        internal long CopyByteTo(Stream destination, int chunkSize)
        {
            byte[] buffer = new byte[Math.Max(1, chunkSize)];
            long copied = 0;
            int percent = -1;
            DateTime report = DateTime.Now.AddSeconds(this.reportInterval);
            foreach (Stream source in this.sources)
            {
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    destination.Write(buffer, 0, read);
                    copied += read;
                    int now = this.Size > 0 ? (int)Math.Min(100, copied * 100 / this.Size) : 100;
                    if (now != percent)
                    {
                        percent = now;
                        if (this.OnProgressChanged != null)
                        {
                            this.OnProgressChanged(percent);
                        }
                    }
                    if (DateTime.Now >= report)
                    {
                        report = DateTime.Now.AddSeconds(this.reportInterval);
                        if (this.OnReportProgress != null)
                        {
                            this.OnReportProgress(percent);
                        }
                    }
                }
            }
            return copied;
        }
    }
}
