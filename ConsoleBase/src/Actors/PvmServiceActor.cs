using System;
using System.Threading;
using ZenvoNor.Gui.Models;

namespace ZenvoNor.Gui.Actors.Pvm
{
    public class StatusChangedEventArgs : EventArgs
    {
        public string StatusMessage { get; private set; }
        public StatusChangedEventArgs(string statusMessage) { StatusMessage = statusMessage; }
    }

    public class RequestCompletedEventArgs : EventArgs
    {
        public bool Success { get; private set; }
        public Exception Error { get; private set; }
        public RequestCompletedEventArgs(bool success, Exception error) { Success = success; Error = error; }
    }

    /// <summary>
    /// The console's link to the management service, which renews the console information
    /// (address, credentials) after a connection ends.
    /// Stand-in: the management server is not rebuilt here (see README), so a renewal keeps the
    /// information the command line gave and completes on a worker thread.
    /// </summary>
    public class PvmServiceActor
    {
        private readonly ApplicationArguments arguments;
        private readonly ManualResetEvent idle = new ManualResetEvent(true);

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<RequestCompletedEventArgs> UpdateConsoleInfoCompleted;

        public bool UpdatingConsoleInfo { get; private set; }

        public PvmServiceActor(ApplicationArguments arguments)
        {
            this.arguments = arguments;
        }

        public void Start()
        {
        }

        public void UpdateConsoleInfoAsync(ApplicationArguments args)
        {
            UpdatingConsoleInfo = true;
            idle.Reset();
            OnStatusChanged("Updating console information.");
            ThreadPool.QueueUserWorkItem(_ =>
            {
                UpdatingConsoleInfo = false;
                idle.Set();
                OnStatusChanged("Console information updated.");
                var handler = UpdateConsoleInfoCompleted;
                if (handler != null)
                    handler(this, new RequestCompletedEventArgs(true, null));
            });
        }

        /// <summary>
        /// Waits for a running renewal; false when it did not end in time.
        /// </summary>
        public bool Shutdown(TimeSpan timeout)
        {
            return idle.WaitOne(timeout);
        }

        private void OnStatusChanged(string message)
        {
            var handler = StatusChanged;
            if (handler != null)
                handler(this, new StatusChangedEventArgs(message));
        }
    }
}
