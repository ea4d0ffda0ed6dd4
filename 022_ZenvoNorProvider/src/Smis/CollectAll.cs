/*
 * Runs a storage collection with no manager given, by creating a CollectStorage operation inside
 * this operation's worker. The inner operation receives this operation's notified events, runs
 * through Invoke, and its Canceled and Exception values become this operation's completion result.
 * A thread abort completes as cancelled, and other exceptions go through ParseException.
 */
using System;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// @~japanese
    /// CollectAllクラスを定義する。
    /// </summary>
    public class CollectAll : SmisOperationBase, ICollectAll
    {
        #region コンストラクタ
        /// <summary>
        /// @~japanese
        /// インスタンスを初期化する。
        /// </summary>
        public CollectAll()
            : base(null, true)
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
                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceCollectAll, Resources.Start));

                CollectStorage operation = new CollectStorage();
                // Done before Invoke, so the copied event handlers are in place for the whole
                // inner run.
                operation.CopyNotifiedEvents(this);
                operation.Invoke();

                this.OperationCompleted(operation.Canceled, operation.Exception);

                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, string.Format(Resources.TraceCollectAll, Resources.End));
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
