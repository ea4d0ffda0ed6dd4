/*
 * Runs the full storage collection as a nested CollectStorage operation and reports that
 * operation's outcome as its own. Event notifications from the nested operation reach this
 * operation's listeners.
 */
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.ConfigurationManagement.Process;
using System;
using System.Reflection;
using System.Threading;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// Collect process of all management target. (CollectAll call Add from upper layer)
    /// </summary>
    internal class CollectAll: SymmetrixProviderBase, ICollectAll {

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectAll"/> class.
        /// </summary>
        public CollectAll() : base(null, true) {
        }

        protected override void Worker() {
            try {
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectAll, Resources.Start));
                CollectStorage operation = new CollectStorage();
                operation.CopyNotifiedEvents(this);
                operation.Invoke();
                // The nested operation's canceled flag and exception are passed on as this
                // operation's completion, so its failures are reported rather than thrown here.
                OperationCompleted(operation.Canceled, operation.Exception);
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceCollectAll, Resources.End));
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
