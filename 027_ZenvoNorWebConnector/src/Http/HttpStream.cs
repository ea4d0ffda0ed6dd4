/*
 * Wraps a readable stream so that each Read passes straight through to it and is reported to a
 * logger. It writes a start line on the first bytes, throttled trace lines with progress, MiB/s,
 * elapsed time and ETA, and an end or overrun line when a read returns zero. HttpStreamBase holds
 * the shared state: the base stream, the expected length, a stopwatch started at construction and
 * the time of the last trace. The request and response subclasses supply only the label and the
 * trace interval from Config.Default. Setting Position, and calling Length, Seek, SetLength, Write
 * or Flush, all throw, so the wrapper is forward-only and read-only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.IO;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Base;
using System.Xml.Serialization;

namespace ZenvoNor.WebConnector.Http
{
    public abstract class HttpStreamBase : Stream
    {
        #region プロパティ

        private ILogger Logger { get; set; }
        private Stream BaseStream { get; set; }
        private long? ContentLength { get; set; }
        private Stopwatch Stopwatch { get; set; }
        /// <summary>
        /// Stopwatch time of the last trace line. It starts at zero, so the first trace can appear
        /// only once ProgressInterval has passed since construction.
        /// </summary>
        private TimeSpan LastOutputLogElapsed { get; set; }
        protected abstract string Verb { get; }
        /// <summary>
        /// A zero or negative interval turns trace lines off; start, end and overrun lines are
        /// still written.
        /// </summary>
        protected abstract TimeSpan ProgressInterval { get; }

        #endregion
        #region コンストラクタ

        /// <summary>
        /// Takes the expected length from baseStream.Length, so the base stream must be able to
        /// report its length when this overload is used.
        /// </summary>
        public HttpStreamBase(ILogger logger, Stream baseStream)
            : this(logger, baseStream, baseStream.Length)
        {
        }

        /// <summary>
        /// A null contentLength means the total is unknown. Progress is then a plain byte count
        /// with no percentage or ETA, and the end and overrun checks never match.
        /// </summary>
        public HttpStreamBase(ILogger logger, Stream baseStream, long? contentLength)
        {
            Logger = logger;
            BaseStream = baseStream;
            ContentLength = contentLength;
            Stopwatch = Stopwatch.StartNew();
        }

        #endregion
        #region 関数

        /// <summary>
        /// Runs after each read with its byte count n, and the first matching check wins. Zero
        /// bytes past the expected length warns, zero bytes exactly at it logs the end, and any
        /// other zero logs nothing. A read that accounts for the whole position logs the start;
        /// otherwise a trace line is written only when more than ProgressInterval has passed since
        /// the last one.
        /// </summary>
        internal void OutputReadLog(int n)
        {
            string p = FormatProgressMessage();
            if (n == 0 && Position > ContentLength.GetValueOrDefault() && ContentLength != null)
            {
                Logger.Warn("{0} over Content-Length. {1}", Verb, p);
                return;
            }
            if (n == 0 && Position == ContentLength.GetValueOrDefault() && ContentLength != null)
            {
                Logger.Info("End {0}. {1}", Verb, p);
                return;
            }
            if (n == 0) return;
            // Position is taken after the read, so this holds only for the first bytes: a first
            // read of 8,192 bytes leaves Position at 8,192.
            if (Position - n == 0)
            {
                Logger.Info("Start {0}. {1}", Verb, p);
                return;
            }
            if (ProgressInterval <= TimeSpan.Zero) return;
            if (ProgressInterval < (Stopwatch.Elapsed - LastOutputLogElapsed))
            {
                Logger.Trace("{0}. {1}", Verb, p);
                LastOutputLogElapsed = Stopwatch.Elapsed;
            }
        }

        /// <summary>
        /// Example with 1,048,576 of 4,194,304 bytes read after 2 seconds: 1,048,576/4,194,304
        /// bytes (25.0%), 0.5 MiB/s, Elapsed 00:00:02, ETA 00:00:06.
        /// </summary>
        internal string FormatProgressMessage()
        {
            StringBuilder sb = new StringBuilder();

            if (ContentLength == null)
            {
                sb.AppendFormat("{0:#,0} bytes", Position);
            }
            else
            {
                sb.AppendFormat("{0:#,0}/{1:#,0} bytes ({2:F1}%)",
                    Position,
                    ContentLength,
                    CalcProgressPercent());
            }

            var T = Stopwatch.Elapsed;
            sb.AppendFormat(", {0:#,0.0} MiB/s",
                CalcMebiBytesPerSecond(T));

            sb.AppendFormat(", Elapsed {0}", T.ToString(@"hh\:mm\:ss"));

            var eta = CalcEstimatedTimeOfArrival(T);
            // A zero ETA, which covers an unknown length and a position at or past the end, is
            // left out of the message.
            if (eta > TimeSpan.Zero)
            {
                sb.AppendFormat(", ETA {0}", eta.ToString(@"hh\:mm\:ss"));
            }

            return sb.ToString();
        }

        internal double CalcProgressPercent()
        {
            if (ContentLength == null) return 0.0;
            return (double)Position / (double)ContentLength.Value * 100.0;
        }

        internal TimeSpan CalcEstimatedTimeOfArrival(TimeSpan elapsed)
        {
            if (ContentLength == null) return TimeSpan.Zero;

            // Assumes the average rate so far holds: in the example above, 3,145,728 remaining
            // bytes at 524,288 bytes per second give 6 seconds.
            var remain = ContentLength.Value - Position;
            if (remain <= 0) return TimeSpan.Zero;

            var throughput = Position / elapsed.TotalSeconds;
            return TimeSpan.FromSeconds(remain / throughput);
        }

        internal double CalcMebiBytesPerSecond(TimeSpan elapsed)
        {
            return ToMebiBytes(Position) / elapsed.TotalSeconds;
        }

        internal double ToMebiBytes(long bytes)
        {
            return bytes / 1024.0 / 1024.0;
        }

        /// <summary>
        /// An exception raised while logging is caught and logged, so the caller still gets the
        /// byte count from the base stream.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            var readBytesCount = BaseStream.Read(buffer, offset, count);
            try
            {
                OutputReadLog(readBytesCount);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Ignored");
            }
            return readBytesCount;
        }

        /// <summary>
        /// A failure to close the base stream is logged, not thrown. base.Close then runs
        /// Dispose(true), so the override below also runs and disposes the base stream again.
        /// </summary>
        public override void Close()
        {
            Logger.Info("Close response stream.");
            try
            {
                BaseStream.Close();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Failed to close base stream: {0}", BaseStream);
            }

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            Logger.Info("Dispose response stream. disposing={0}", disposing);
            try
            {
                BaseStream.Dispose();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Failed to dispose base stream: {0}", BaseStream);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Streamのオーバーライド

        /// <summary>
        /// Progress figures come from the base stream's Position getter, so that stream must
        /// support reading it.
        /// </summary>
        public override long Position
        {
            get
            {
                return BaseStream.Position;
            }
            set
            {
                throw new Exception("This stream does not support setting the Position property.");
            }
        }
        public override bool CanRead => BaseStream.CanRead;

        public override bool CanSeek => false;
        public override bool CanWrite => false;

        public override void Flush()
        {
            throw new Exception("This stream does not support writing.");
        }

        public override long Length
        {
            get
            {
                throw new Exception("This stream does not support the Length property.");
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new Exception("This stream does not support seeking.");
        }

        public override void SetLength(long value)
        {
            throw new Exception("This stream does not support setting the Length.");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new Exception("This stream does not support writing.");
        }
        #endregion
    }

    public class HttpRequestStream : HttpStreamBase
    {
        #region コンストラクタ

        public HttpRequestStream(ILogger logger, Stream baseStream)
            : base(logger, baseStream, baseStream.Length)
        {
        }

        public HttpRequestStream(ILogger logger, Stream baseStream, long? contentLength)
            : base(logger, baseStream, contentLength)
        {
        }

        #endregion
        #region HttpStreamBaseのオーバーライド
        protected override string Verb => "Receiving request";
        /// <summary>
        /// Request bodies use the upload interval and response bodies use the download interval.
        /// </summary>
        protected override TimeSpan ProgressInterval => Config.Default.UploadProgressInterval;

        #endregion
    }

    public class HttpResponseStream : HttpStreamBase
    {
        #region コンストラクタ

        public HttpResponseStream(ILogger logger, Stream baseStream)
            : base(logger, baseStream, baseStream.Length)
        {
        }

        public HttpResponseStream(ILogger logger, Stream baseStream, long? contentLength)
            : base(logger, baseStream, contentLength)
        {
        }

        #endregion

        #region HttpStreamBaseのオーバーライド
        protected override string Verb => "Sending response";
        protected override TimeSpan ProgressInterval => Config.Default.DownloadProgressInterval;
        #endregion
    }
}
