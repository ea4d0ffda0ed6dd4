/*
 * Updates a registered SMI-S manager's record in the CMDB under the shared operation lock. Inside
 * a single transaction it runs ProtocolCheck, DuplicateCheck and ConnectionCheck, then writes the
 * manager, saving the password only when UpdatePassword is set. If any check throws, Commit is
 * never reached and nothing is stored. A thread abort is reported as a cancellation, and other
 * exceptions are converted through ParseException.
 */
using System;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using CmdbDao = ZenvoNor.ConfigurationManagement.Dao;
using DaoManager = ZenvoNor.ConfigurationManagement.Dao.Manager;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
  public class ModifyManager : SmisOperationBase, IModifyManager
  {
    public bool UpdatePassword { get; set; }

    public ModifyManager(Model.Manager manager, bool updatePassword)
      : base(manager, false)
    {
      UpdatePassword = updatePassword;
    }

    protected override void Worker()
    {
      try
      {
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceModifyManager, Resources.Start));

        lock (SmisProvider.OpeLockObj)
        {
          SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(">>>> Get the lock, and began '{0}'. [{1}]", Name, Manager.Url));

          using (Transaction transaction = Cmdb.Default.GetTransaction())
          {
            DaoManager daoManager = transaction.GetDao<DaoManager>();
            ProtocolCheck();
            // Takes the open transaction, so the duplicate lookup reads the same CMDB state that
            // the update then writes.
            DuplicateCheck(transaction);
            ConnectionCheck();
            daoManager.Update(Manager, UpdatePassword);
            transaction.Commit();
          }
        }

        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceModifyManager, Resources.End));
      }
      catch (ThreadAbortException)
      {
        SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(Resources.TraceOperationCanceled, Name));
        OperationCompleted(true, null);
      }
      catch (Exception e)
      {
        throw ParseException(Name, e);
      }
    }
  }
}
