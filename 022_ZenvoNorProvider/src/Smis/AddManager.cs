/*
 * Validates a new SMI-S manager and stores it in the configuration database. Worker opens a
 * transaction and runs three base-class checks in order: the URL scheme, duplicate hosts, then a
 * live connection. Only after all three pass does it create the record and commit. A thread abort
 * is logged and reported as a cancelled completion instead of being rethrown; every other
 * exception goes through ParseException.
 */
using System;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Resource;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;
using ZenvoNor.Model;
using Manager = ZenvoNor.Model.Manager;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    public class AddManager : SmisOperationBase, IAddManager
    {
        #region
        public AddManager(ZenvoNor.Model.Manager manager)
            : base(manager, false)
        {
        }
        #endregion

        #region
        protected override void Worker()
        {
            try
            {
                SmisProviderLog.DebugLog(Name, DLevel.Debug, string.Format(Resources.TraceAddManager, Resources.Start));

                using (Transaction session = Cmdb.Default.GetTransaction())
                {
                    var dao = session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();

                    ProtocolCheck();

                    DuplicateCheck(session);

                    // ConnectionCheck runs before Create because a successful connection fills in
                    // ProductName, Version and the Namespace parameter on Manager, so the stored
                    // record carries them.
                    ConnectionCheck();
                    
                    dao.Create(Manager);

                    session.Commit();
                }

                SmisProviderLog.DebugLog(Name, DLevel.Debug, string.Format(Resources.TraceAddManager, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                SmisProviderLog.DebugLog(Name, DLevel.Debug, string.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            }
            catch (System.Exception e)
            {
                throw ParseException(Name, e);
            }
        }
        #endregion
    }
}
