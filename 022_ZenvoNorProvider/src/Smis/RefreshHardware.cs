/*
 * Refreshes one hardware device by running a CollectStorage on it, but only when the device is a
 * disk array whose first manager in the CMDB is an SMI-S disk array manager. The CMDB lookup
 * happens in a transaction that is closed before collection starts. Non-array devices are logged
 * and skipped. Arrays with no manager, or with a different manager type, return early without the
 * end trace. The collection's cancel state and exception are handed to OperationCompleted rather
 * than rethrown.
 */
using System;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using CmdbDao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
  public class RefreshHardware : SmisOperationBase, IRefreshHardware
  {
    Model.ModelBase device;
    public Model.ModelBase HardwareDevice
    {
      get { return device; }
    }

    public RefreshHardware(Model.ModelBase hardwareDevice)
      : base(null, true)
    {
      device = hardwareDevice;
    }

    protected override void Worker()
    {
      try
      {
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceRefreshHardware, Resources.Start));

        Model.DiskArray diskArray = null;
        try
        {
          using (Transaction transaction = Cmdb.Default.GetTransaction())
          {
            CmdbDao.Manager daoManager = transaction.GetDao<CmdbDao.Manager>();
            CmdbDao.DiskArray daoDiskArray = transaction.GetDao<CmdbDao.DiskArray>();
            // Read returns null when the device's ElementId is not a disk array, and that case
            // falls through to the skip branch below.
            diskArray = daoDiskArray.Read(device.ElementId);
            if (diskArray != null)
            {
              Model.Manager owner = null;
              // Only the first manager associated with the array decides whether it is refreshed
              // here.
              foreach (Model.Manager managerTemp in daoManager.Enumerate(diskArray))
              {
                owner = managerTemp;
                break;
              }
              if (owner == null || (owner.Type != ManagerType.SmisDiskArray))
              {
                SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format("Skip Refresh, because target diskarray is not Storage ({0})", diskArray.Name));
                return;
              }
            }
          }
        }
        catch (Exception e)
        {
          throw ParseException(Name, e);
        }

        if (diskArray != null)
        {
          CollectStorage collectStorage = new CollectStorage(diskArray);
          collectStorage.CopyNotifiedEvents(this);
          collectStorage.Invoke();
          // Completion mirrors the collection's outcome, so a failed collection is reported
          // through OperationCompleted instead of being thrown.
          OperationCompleted(collectStorage.Canceled, collectStorage.Exception);
        }
        else
        {
          SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format("Skip Refresh, because target Hardware is not Diskarray ({0})", device.ToString()));
        }
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceRefreshHardware, Resources.End));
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
