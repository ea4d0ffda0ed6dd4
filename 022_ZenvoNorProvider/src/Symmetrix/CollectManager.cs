/*
 * Runs a nested CollectStorage operation and reports its result as this operation's result. The
 * manager given to the constructor is not passed on: CollectStorage enumerates every Symmetrix
 * manager itself.
 */
using ZenvoNor;
using ZenvoNor.Model;
using System;
using System.Reflection;
using System.Threading;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// Specified manager collect process (CollectManager called from upper layer)
    /// </summary>
    internal class CollectManager: SymmetrixProviderBase, ICollectManager {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollectManager"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public CollectManager(Manager manager) : base(manager, true) {
        }

        protected override void Worker() {
            try {
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectManager, Resources.Start));
                CollectStorage operation = new CollectStorage();
                operation.CopyNotifiedEvents(this);
                operation.Invoke();
                // Completion copies the nested operation's canceled flag and exception, so its
                // failures surface through this operation's status.
                OperationCompleted(operation.Canceled, operation.Exception);
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectManager, Resources.End));
            } catch (ThreadAbortException) {
                SymmetrixProviderLog.DebugLog(Name, DLevel.INFO, string.Format(Resources.TraceOperationCanceled, Name));
                // A thread abort is logged and reported as a cancellation with no exception.
                OperationCompleted(true, null);
            } catch (System.Exception e) {
                throw ParseException(Name, e);
            }
        }
    }
}
