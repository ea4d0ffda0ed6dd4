/*
 * Runs a manager-level collection by handing the whole storage gather to a new CollectStorage
 * operation on the same thread. Worker builds the collector, copies this operation's notified
 * events into it, invokes it synchronously, then reports the collector's cancel flag and exception
 * as its own completion. A thread abort is reported as a cancelled completion with no exception,
 * and any other failure is passed through ParseException and rethrown.
 */
using System;
using System.Reflection;
using System.Threading;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// CollectManager class
    /// </summary>
    /// <remarks>
    /// クラス処理
    /// </remarks>
    internal class CollectManager : ClarixProviderBase, ICollectManager
    {
        #region Constructor

        /// <summary>
        /// CollectManager Constructor.
        /// </summary>
        /// <param name="manager">Manager data being operated</param>
        public CollectManager(Model.Manager manager)
            : base(manager, true)
        {
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Worker
        /// </summary>
        /// <remarks>
        /// ワーカ処理
        /// </remarks>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceCollectManager, Resources.Start));

                CollectStorage collector = new CollectStorage();
                // Done before Invoke, so the collector is set up from this operation before any of
                // its work starts.
                collector.CopyNotifiedEvents(this);
                collector.Invoke();
                // The collector's outcome is forwarded unchanged: Canceled true means cancelled,
                // and a non-null Exception is reported as the failure instead of being thrown
                // here.
                OperationCompleted(collector.Canceled, collector.Exception);

                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceCollectManager, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // An abort of the worker thread ends as a cancelled completion with no error
                // instead of propagating.
                ClarixProviderLog.DebugLog(this.Name, DLevel.INFO, String.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            catch (Exception e)
            {
                throw ParseException(this.Name, e);
            }
        }
        #endregion
    }
}
