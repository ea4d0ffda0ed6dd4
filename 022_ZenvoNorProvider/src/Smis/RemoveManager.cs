/*
 * Deletes an SMI-S manager and all of the disk arrays it owns from the CMDB, under the shared
 * operation lock and in one transaction. Before deleting anything, it gathers the identifiers of
 * the manager's arrays. It then refuses with ErrorCooperating if any volume attached to a running
 * server sits on one of those arrays. Otherwise the arrays are deleted first, then the manager,
 * and everything is committed together, so a refusal leaves the CMDB unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using CmdbDao = ZenvoNor.ConfigurationManagement.Dao;
using DaoManager = ZenvoNor.ConfigurationManagement.Dao.Manager;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
  public class RemoveManager : SmisOperationBase, IRemoveManager
  {
    public RemoveManager(Manager manager)
      : base(manager, false)
    {
    }

    protected override void Worker()
    {
      try
      {
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceRemoveManager, Resources.Start));

        lock (SmisProvider.OpeLockObj)
        {
          SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(">>>> Get the lock, and began '{0}'. [{1}]", Name, Manager.Url));

          using (Transaction transaction = Cmdb.Default.GetTransaction())
          {
            DaoManager daoManager = transaction.GetDao<DaoManager>();
            CmdbDao.DiskArray daoDiskArray = transaction.GetDao<CmdbDao.DiskArray>();
            CmdbDao.DiskVolumeDetail daoVolumeDetail = transaction.GetDao<CmdbDao.DiskVolumeDetail>();
            CmdbDao.ServerDefinition daoServerDefinition = transaction.GetDao<CmdbDao.ServerDefinition>();

            IEnumerable<DiskArray> diskArrays = daoDiskArray.Enumerate(Manager);
            // A set of array identifiers gives a constant-time membership test for each volume
            // checked below; duplicate identifiers collapse to one entry.
            HashSet<Guid> diskArrayGuids = new HashSet<Guid>();
            foreach (DiskArray diskArray in diskArrays)
            {
              diskArrayGuids.Add(diskArray.Identifier);
            }
            // A manager with no arrays skips the running-server scan entirely.
            if (diskArrayGuids.Count > 0)
            {
              foreach (ServerDefinition server in daoServerDefinition.EnumerateRunning())
              {
                foreach (DiskVolume diskVolume in daoVolumeDetail.EnumerateAll(server))
                {
                  // Example: if the manager owns arrays A and B and a running server has a volume
                  // whose DiskArrayId is B, the whole removal stops here before any delete.
                  if (diskArrayGuids.Contains(diskVolume.DiskArrayId))
                  {
                    SmisProviderLog.DebugLog(Name, DLevel.Error, Resources.ErrorCooperating);
                    throw new OperationException(Resources.ErrorCooperating);
                  }
                }
              }
            }

            // The arrays are removed before their manager, and the same enumerable is walked a
            // second time here for the deletes.
            foreach (DiskArray diskArray in diskArrays)
            {
              daoDiskArray.Delete(diskArray);
            }
            daoManager.Delete(Manager);
            transaction.Commit();
          }
        }

        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceRemoveManager, Resources.End));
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
