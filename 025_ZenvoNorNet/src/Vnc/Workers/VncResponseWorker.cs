namespace ZenvoNor.Net.Vnc.Workers
{
    /// <summary>
    /// Reads and dispatches server messages until cancelled.
    /// </summary>
    internal class VncResponseWorker : VncBackgroundWorkerBase
    {
        public VncResponseWorker(VncClient client) : base(client) { }

        protected override void DoWork()
        {
            while (!Token.IsCancellationRequested)
            {
                Client.Channel.DispatchServerMessage();
            }
        }
    }
}
