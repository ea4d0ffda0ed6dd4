/*
 * Keeps a bounded FIFO of the most recent lines that the NetworkSniffer base raises through
 * DoWriteLine, dropping the oldest once Size is reached. FlushToLog writes out and empties the
 * queue, and one lock guards it because different threads write and read it.
 */
using System.Collections.Generic;
using ZenvoNor.Net.Diagnostics;
using ZenvoNor.Util;
using ZenvoNor.Util.Log;

namespace ZenvoNor.Net.Vnc
{
    /// <summary>
    /// FIFO queue to buffer and output for place backtrace and modify the result.
    /// </summary>
    public class VncNamedDataStreamLogQueue : NetworkSniffer
    {
        private readonly object syncObject = new object();
        protected Queue<string> QueuedLog;
        public int Size { get; protected set; }

        public VncNamedDataStreamLogQueue(int size)
        {
            Size = size;
            QueuedLog = new Queue<string>();
            DoWriteLine += DoPutWriteLine;
        }

//!Note: Receiving Thread is writer, Sending Thread is Reader.
        private void DoPutWriteLine(object sender, DoWriteLineEventArgs e)
        {
            var log = e.Line;
            lock (syncObject)
            {
                // Example: with Size 300 and 300 lines queued, one is dropped and one added. The
                // Count > 0 test stops the loop when Size is zero or negative, which then keeps
                // one line.
                while (QueuedLog.Count > 0 && QueuedLog.Count >= Size)
                {
                    QueuedLog.Dequeue();
                }
                QueuedLog.Enqueue(log);
            }
        }

        public void FlushToLog(ILogger logger, Loglevel level)
        {
            // Lines are moved out under the lock and written after it is released, so slow logging
            // does not block the writer.
            var queue = new Queue<string>();
            lock (syncObject)
            {
                while (QueuedLog.Count > 0)
                {
                    queue.Enqueue(QueuedLog.Dequeue());
                }
            }

            foreach (var s in queue)
            {
                logger.Write(level, Utility.GetMethodName(), s);
            }
        }
    }
}
