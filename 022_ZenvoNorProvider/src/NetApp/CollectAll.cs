/*
 * Runs a full collection by delegating to a CollectStorage operation and reporting that
 * operation's outcome as its own. Worker copies this operation's notified events to the inner
 * operation, invokes it, and then completes with the inner operation's Canceled flag and
 * Exception.
 */
using System;
using ZenvoNor;
using ZenvoNor.Provider.Properties;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// CollectAll操作の実行を表すクラス.
    /// </summary>
    internal class CollectAll : NetAppOperationBase, ICollectAll
    {
        /// <summary>
        /// CollectAllクラスのインスタンスを初期化する
        /// </summary>
        public CollectAll()
            : base(null, true)
        {

        }

        /// <summary>
        /// CollectAll操作の実行処理
        /// </summary>
        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceCollectAll, Resources.Start));
                CollectStorage operation = new CollectStorage();
                operation.CopyNotifiedEvents(this);
                operation.Invoke();
                // A failure of the inner operation is passed on through OperationCompleted rather
                // than thrown, so the catch blocks below handle only errors raised in this method
                // itself.
                this.OperationCompleted(operation.Canceled, operation.Exception);
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceCollectAll, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                this.OperationCompleted(true, null);
            }
            catch (System.Exception e)
            {
                throw this.ParseException(this.Name, e);
            }
        }
    }
}
