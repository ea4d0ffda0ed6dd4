/*
 * Re-collects storage data for every SMI-S disk array manager flagged as a refresh-all target. The
 * manager list is read in its own short transaction, which is disposed before any collection
 * starts, and each target then gets its own CollectStorage run. Runs happen one after another. The
 * first run that fails throws, and the remaining managers are skipped. A canceled run reports
 * completion for the whole operation and stops the loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using CmdbDao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
  public class RefreshAll : SmisOperationBase, IRefreshAll
  {
    public RefreshAll()
      : base(null, true)
    {
    }

    protected override void Worker()
    {
      try
      {
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceRefreshAll, Resources.Start));

        // The managers are copied into a list so they stay usable after the transaction that
        // produced them is disposed.
        List<Model.Manager> managers = new List<Model.Manager>();
        CmdbDao.Manager daoManager;

        try
        {
          using (Transaction transaction = Cmdb.Default.GetTransaction())
          {
            daoManager = transaction.GetDao<CmdbDao.Manager>();
            managers.AddRange(daoManager.Enumerate(ManagerType.SmisDiskArray));
          }
        }
        catch (Exception e)
        {
          throw ParseException(Name, e);
        }

        foreach (Model.Manager manager in managers)
        {
          if (manager.RefreshAllTarget)
          {
            CollectStorage collectStorage = new CollectStorage(manager);
            // Passes this operation's event subscribers on to the collection, so listeners of
            // RefreshAll also receive its notifications.
            collectStorage.CopyNotifiedEvents(this);
            collectStorage.Invoke();
            // The exception is checked before cancellation, so a run that has both set is reported
            // as a failure.
            if (collectStorage.Exception != null)
              throw collectStorage.Exception;
            if (collectStorage.Canceled)
            {
              OperationCompleted(collectStorage.Canceled, collectStorage.Exception);
              break;
            }
          }
        }
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceRefreshAll, Resources.End));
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
