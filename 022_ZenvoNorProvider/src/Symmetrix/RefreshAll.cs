using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System;
using System.Reflection;
using System.Threading;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix
{
    /// <summary>
    ///     Collect storage operation.
    /// </summary>
    internal class RefreshAll : SymmetrixProviderBase, IRefreshAll
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public RefreshAll()
            : base(null, true)
        {
        }

        /// <summary>
        ///     Worker.
        /// </summary>
        protected override void Worker()
        {
            // Managers are refreshed one after another; a failure in one stops the loop, so
            // managers after it are not refreshed in this run.
            try
            {
                // Trace Start RefreshAll
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRefreshAll, Resources.Start));

                // Begin transaction.
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    // CMDB Dao. 
                    Dao.Manager manager = transaction.GetDao<Dao.Manager>();

                    // Check each manager.
                    foreach (Manager elem in manager.Enumerate(ManagerType.Symmetrix))
                    {
                        // Only managers flagged as refresh-all targets are collected; others are
                        // skipped without any call.
                        if (elem.RefreshAllTarget)
                        {
                            // Collect Storage from each manager.
                            CollectStorage operation = new CollectStorage();
                            // The child operation shares this operation's event subscriptions, so
                            // its notifications reach the same listeners.
                            operation.CopyNotifiedEvents(this);
                            operation.Invoke();

                            // If an exception occurred, throw an exception for CollectAll.
                            if (operation.Exception != null)
                            {
                                // A failed collection ends the whole refresh and goes to the
                                // general catch below, where it is wrapped by ParseException.
                                throw operation.Exception;
                            }

                            // If cancelled, set properties for CollectAll and then break the loop.
                            if (operation.Canceled)
                            {
                                // A cancel in the child is reported as a cancel of this operation
                                // before leaving the loop, so later managers are not started.
                                OperationCompleted(operation.Canceled, operation.Exception);
                                break;
                            }
                        }
                    }
                }

                // Trace End RefreshAll
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceRefreshAll, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // A thread abort is treated as a cancel: it is logged and reported as
                // completed-cancelled instead of being wrapped as a failure.
                SymmetrixProviderLog.DebugLog(this.Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, this.Name));
                OperationCompleted(true, null);
            }
            // Catch exceptions.
            catch (Exception e)
            {
                // Parse exception. Raise ModuleException here.
                throw ParseException(this.Name, e);
            }
        }
    }
}
