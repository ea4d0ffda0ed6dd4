using ZenvoNor.Provider;
using VimApi;
using System.Threading;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// OperatingSystemOffWatcher class.
    /// </summary>
    public class OperatingSystemOffWatcher : IWatcherHelper
    {
        // fields
        VirtualMachine target = null;
        string threadId = "No Thread ID";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vm">VMware virtual machine instance.</param>
        public OperatingSystemOffWatcher(VirtualMachine vm)
        {
            this.target = vm;
            this.threadId = "parent thread = " + Thread.CurrentThread.ManagedThreadId;
            VMwareLogger.Trace1.Log("parent thread = " + this.threadId);
        }

        /// <summary>
        /// OS shutdown completion wait method.
        /// </summary>
        /// <remarks>
        /// Probe whether <see cref="VMwareOperation.WaitCondition()" /> Operating System stopped or not.
        /// </remarks>
        /// <param name="op">VMware operation who wants to use this method.</param>
        /// <returns><c>true</c> if don't have to wait any longer, otherwise <c>false</c>.</returns>
        /// <exception cref="VMwareException">Connection's information is fairured or sesson the authentication fairured.</exception>
        public bool Check(VMwareOperation op)
        {
            VMwareLogger.Trace1.Log(this.threadId);

            VMwareLogger.Trace5.Log(string.Format("guestState = {0} Heartbeat = {1} [{2}]",
                target.RefreshGuestState(), target.RefreshHeartbeatStatus(), threadId));
            VMwareLogger.Trace5.Log(string.Format("goal = {0}, {1} [{2}]",
                GuestState.notRunning, ManagedEntityStatus.gray, threadId));
            // Guest state and heartbeat are read on the log lines above, so these tests use the
            // freshly refreshed values.
            if (target.GuestState == GuestState.notRunning)
            {
                // 確実にパワーオフになっていることを確認する 
                return true;
            }


            // ステータス取得
            if (target.HeartbeatStatus == ManagedEntityStatus.gray)
            {
                // ハートビートをチェックし、ゲストOS上で、VMwareTools等が起動していることを確認する
                // ツールやOSが起動していなければ、ハートビートはグレー
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// OperatingSystemOnWatcher class.
    /// </summary>
    public class OperatingSystemOnWatcher : IWatcherHelper
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vm">VMware virtual machine instance.</param>
        public OperatingSystemOnWatcher(VirtualMachine vm)
        {
            this.target = vm;
            this.threadId = "parent thread = " + Thread.CurrentThread.ManagedThreadId;
            VMwareLogger.Trace1.Log("parent thread = " + this.threadId);
        }

        // fields
        VirtualMachine target = null;
        string threadId = "No Thread ID";

        /// <summary>
        /// OS startup completion wait method.
        /// </summary>
        /// <remarks>
        /// Probe whether <see cref="VMwareOperation.WaitCondition()" /> Operating System started or not.
        /// </remarks>
        /// <param name="op">VMware operation who wants to use this method.</param>
        /// <returns><c>true</c> if don't have to wait any longer, otherwise <c>false</c>.</returns>
        /// <exception cref="VMwareException">Connection's information is fairured or sesson the authentication fairured.</exception>
        public bool Check(VMwareOperation op)
        {
            VMwareLogger.Trace1.Log(this.threadId);

            VMwareLogger.Trace5.Log(string.Format("guestState = {0} Heartbeat = {1} [{2}]",
                    target.RefreshGuestState(), target.RefreshHeartbeatStatus(), threadId));
            VMwareLogger.Trace5.Log(string.Format("goal = {0}, {1} [{2}]",
                GuestState.running, ManagedEntityStatus.green, threadId));
            // Either a running guest state or a green heartbeat ends the wait; since the heartbeat
            // can stay gray while the guest runs, the guest state is checked first.
            if (target.GuestState == GuestState.running)
            {
                return true;
            }

            // ハートビートをチェックし、ゲストOS上で、VMwareTools等が起動していることを確認する
            // ハートビートはgreenになる
            // ツールやOSが起動していなければ、ハートビートはグレー
            // たまにゲストOSが起動していてもgrayになる。
            if (target.HeartbeatStatus == ManagedEntityStatus.green)
            {
                return true;
            }
            return false;
        }
    }
}
