/*
 * Runs a storage collection for one manager by creating a CollectStorage operation for this
 * operation's Manager inside the worker. The inner operation receives this operation's notified
 * events and runs through Invoke. Its Canceled and Exception values are then reported through
 * OperationCompleted as this operation's result. A thread abort completes as cancelled, and other
 * exceptions go through ParseException.
 */
using System;

using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// @~japanese
    /// CollectManagerクラスを定義する。
    /// </summary>
    public class CollectManager : SmisOperationBase, ICollectManager
    {
        #region コンストラクタ
        /// <summary>
        /// @~japanese
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="manager">管理情報。</param>
        public CollectManager(Manager manager)
            : base(manager, true)
        {
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 実際に処理を行うワーカスレッド。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceCollectManager, Resources.Start));

                CollectStorage operation = new CollectStorage(this.Manager);
                operation.CopyNotifiedEvents(this);
                operation.Invoke();

                // The outcome is taken from the inner operation's own Canceled and Exception
                // values.
                this.OperationCompleted(operation.Canceled, operation.Exception);

                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceCollectManager, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                // スレッドが中断された場合は記録のみ行い、処理を続行する。
                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));

                this.OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                // CmdbExceptionはそのまま、それ以外はOperationExceptionにパースして返却する。
                throw ParseException(this.Name, e);
            }
        }
        #endregion
    }
}
