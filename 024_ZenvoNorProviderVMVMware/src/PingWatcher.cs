using System.Net.NetworkInformation;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// ping send watcher class.
    /// </summary>
    class PingWatcher : IWatcherHelper
    {
        // fields

        /// <summary>
        /// Destination IP Address
        /// </summary>
        string ipAddr = null;

        /// <summary>
        /// true waits connectin, false waits disconnect.
        /// </summary>
        bool waitCondition = false;
        /// <summary>
        /// A single Ping instance is reused for every poll of this watcher.
        /// </summary>
        Ping pinger = null;

        internal PingWatcher(string ipAddress, bool waitConnecting)
        {
            this.ipAddr = ipAddress;
            this.waitCondition = waitConnecting;
            this.pinger = new Ping();
        }

        /// <summary>
        /// ping send.
        /// </summary>
        /// <remarks>
        /// IP address that send a ping to the target VMware virtual machine and the determination that the response was acquired.
        /// </remarks>
        /// <param name="op">VMware operation who wants to use this method.</param>
        /// <returns><c>true</c> if don't have to wait any longer, otherwise <c>false</c>.</returns>
        public bool Check(VMwareOperation op)
        {
            op.IncrementProgress(1);

            // Uses the default ping timeout; a failed reply simply counts as not connected.
            PingReply reply = this.pinger.Send(ipAddr);
            bool isConnecting = (reply.Status == IPStatus.Success);
            string message = "Ping to " + ipAddr + " = " + reply.Status.ToString();
            VMwareLogger.Trace5.Log(message);
            // Returns true once the reply matches the wanted state, connected when waitCondition
            // is true and disconnected when it is false.
            return (this.waitCondition == isConnecting);
        }
    }
}
