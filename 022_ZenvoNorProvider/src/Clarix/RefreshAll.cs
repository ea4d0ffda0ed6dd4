/*
 * Runs the full storage collection once for each Clarix manager marked as a refresh-all target,
 * and stops early if a run is cancelled. Each run uses a new CollectStorage that copies this
 * operation's notified events and is invoked synchronously. A collector exception is rethrown
 * here, and a cancellation completes this operation as cancelled.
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
    /// RefreshAll Class
    /// </summary>
    /// <remarks>
    /// すべて更新を実施するクラスです。
    /// </remarks>
    internal class RefreshAll : ClarixProviderBase, IRefreshAll
    {
        #region Constructor

        /// <summary>
        /// RefreshAll Constructor.
        /// </summary>
        public RefreshAll()
            : base(null, true)
        {
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Worker
        /// </summary>
        /// <remarks>
        /// Worker
        /// </remarks>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceRefreshAll, Resources.Start));

                // This transaction is only used to list managers. It stays open while each
                // collector runs and is never committed.
                using (ConfigurationManagement.Transaction t = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    Dao.Manager managerDao = t.GetDao<Dao.Manager>();

                    foreach (Manager manager in managerDao.Enumerate(ManagerType.Clarix))
                    {
                        if (manager.RefreshAllTarget)
                        {
                            // The collector is built without a manager, so each run performs the
                            // complete collection over all Clarix managers, as done in
                            // CollectStorage.
                            CollectStorage collector = new CollectStorage();
                            collector.CopyNotifiedEvents(this);
                            collector.Invoke();
                            // A collector failure is rethrown and reaches the outer catch, which
                            // wraps it with ParseException, so later managers are skipped.
                            if (collector.Exception != null)
                                throw collector.Exception;

                            // Exception is null at this point because a non-null one was thrown
                            // above, so cancellation is reported without an error and the loop
                            // stops.
                            if (collector.Canceled)
                            {
                                OperationCompleted(true, collector.Exception);
                                break;
                            }
                        }
                    }
                }

                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceRefreshAll, Resources.End));
            }
            catch (ThreadAbortException)
            {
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
