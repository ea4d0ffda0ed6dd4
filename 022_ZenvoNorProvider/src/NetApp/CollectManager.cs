/*
 * Collects storage information for a manager by running a CollectStorage operation and reporting
 * its result as its own. The manager given to the constructor goes only to the base class, because
 * the inner CollectStorage is created without one.
 */
using ZenvoNor;
using ZenvoNor.Provider.Properties;
using System;
using ZenvoNor.Provider;
using ZenvoNor.Provider.NetApp;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// CollectManager操作の実行を表すクラス.
    /// </summary>
    internal class CollectManager : NetAppOperationBase, ICollectManager
    {
        /// <summary>
        /// CollectManagerクラスのインスタンスを初期化する
        /// </summary>
        /// <param name="manager">ストレージマネージャを設定する。</param>
        public CollectManager(Model.Manager manager)
            : base(manager, true)
        {
        }

        /// <summary>
        /// CollectManager操作の実行処理
        /// </summary>
        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceCollectManager, Resources.Start));
                CollectStorage operation = new CollectStorage();
                // Notified events are copied before Invoke so that notifications raised during the
                // collection reach this operation's subscribers.
                operation.CopyNotifiedEvents(this);
                operation.Invoke();
                // The inner operation's cancel state and exception become this operation's
                // completion result instead of being thrown here.
                this.OperationCompleted(operation.Canceled, operation.Exception);
                NetAppProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceCollectManager, Resources.End));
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
