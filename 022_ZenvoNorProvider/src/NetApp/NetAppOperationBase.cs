/*
 * Base for the NetApp operations, giving each a log name taken from its runtime type, for example
 * "AddDiskArray", and a common mapping of exceptions before they are rethrown.
 */
using System;
using System.Threading;
using ZenvoNor;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    public abstract class NetAppOperationBase : OperationBase
    {
        public string Name { get { return GetType().Name; } }

        protected NetAppOperationBase(Manager manager, bool cancelSupported)
            : base(manager, cancelSupported)
        {
        }

        /// <summary>
        /// Returns the exception to throw: the listed operation exceptions unchanged and unlogged,
        /// DataAccessException logged and wrapped in CmdbOperationException, and anything else
        /// logged and returned unchanged.
        /// </summary>
        public Exception ParseException(string methodname, Exception e)
        {
            Exception ret = null;
            if (e is NotSupportedException || e is TimeoutException || e is System.Threading.ThreadAbortException || e is OperationException)
            {
                return e;
            }
            NetAppProviderLog.DebugLog(methodname, DLevel.ERROR, e.ToString());
            if (e is DataAccessException)
            {
                ret = new CmdbOperationException(e.Message, e);
            }
            else
            {
                return e;
            }
            return ret;
        }
    }
}
