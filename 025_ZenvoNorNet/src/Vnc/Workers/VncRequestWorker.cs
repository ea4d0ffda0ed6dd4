using System;
using System.Collections.Concurrent;
using ZenvoNor.Net.Vnc.Commands;

namespace ZenvoNor.Net.Vnc.Workers
{
    /// <summary>
    /// Opens the channel (connect, handshake, init), starts the response worker, then sends the
    /// posted commands in order until a VncShutdownRequest or cancellation.
    /// </summary>
    internal class VncRequestWorker : VncBackgroundWorkerBase
    {
        internal const int QueueSize = 1024;
        private readonly BlockingCollection<VncCommandBase> queue = new BlockingCollection<VncCommandBase>(QueueSize);

        public VncRequestWorker(VncClient client) : base(client) { }

        /// <summary>
        /// Queues a command without waiting; false when the queue is full.
        /// </summary>
        public bool TryPut(VncCommandBase command)
        {
            return queue.TryAdd(command);
        }

        protected override void DoWork()
        {
            Client.CreateVncChannel();
            Client.Channel.Start();
            Client.StartResponseWorker();
            foreach (var command in queue.GetConsumingEnumerable(Token))
            {
                if (command is VncShutdownRequest)
                    return;
                command.Request(Client.Channel);
            }
        }
    }
}
