/*
 * Changes the name and/or size of a storage volume on a disk array through its SMI-S provider,
 * then writes the result back to the CMDB. Worker validates the profile, takes the shared
 * operation lock and works out what changed against the old values kept in the profile's extended
 * parameters. It looks up the array and volume in the CMDB, connects, and asks the array's storage
 * configuration service to modify the volume. If the array answers with a job, it waits through
 * OperationSuspend, with workerResume as the callback. It then re-reads the volume and, on a
 * resize, also refreshes the owning pool's capacity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;
using CmdbDao = ZenvoNor.ConfigurationManagement.Dao;
using DaoManager = ZenvoNor.ConfigurationManagement.Dao.Manager;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
  public class ModifyDiskVolume : SmisOperationBase, IModifyDiskVolume
  {
    /// <summary>
    /// Extended-parameter keys holding the volume's name and size as they were before this request;
    /// they are compared with the profile's current Name and Size to decide what to send.
    /// </summary>
    const string OldName = "OldVolumeName";
    const string OldSize = "OldVolumeSize";
    StorageProfile storageProfile;
    public StorageProfile StorageProfile
    {
      get { return this.storageProfile; }
    }

    public ModifyDiskVolume(
      Manager manager,
      StorageProfile storageProfile)
      : base(manager, true)
    {
      this.storageProfile = storageProfile;
      Timeout = EnvironmentData.ModifyStorageVolumeTimeout;
    }

    protected override void Worker()
    {
      try
      {
        SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceModifyDiskVolume, Resources.Start));
        ValidateParameter();

        lock (SmisProvider.OpeLockObj)
        {
          SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(">>>> Get the lock, and began '{0}'.", Name));

          string newName = null;
          // newName stays null when the name is unchanged, and the storage call then leaves the
          // name alone.
          if (storageProfile.Name != storageProfile.ExtendedParameters[OldName])
            newName = storageProfile.Name;
          int newSize = 0;
          // The old size is stored as text and parsed here, so a non-numeric value makes
          // Int32.Parse throw a FormatException. Because ValidateParameter rejects sizes of zero
          // or less, 0 can safely mean "size unchanged".
          if (storageProfile.Size != Int32.Parse(storageProfile.ExtendedParameters[OldSize]))
            newSize = storageProfile.Size;
          // Example: old name "vol1" with profile Name "vol1", old size "100" with profile Size
          // 100, gives newName null and newSize 0, so nothing is sent to the array and nothing is
          // written.
          if (string.IsNullOrEmpty(newName) && newSize == 0)
          {
            SmisProviderLog.DebugLog(Name, DLevel.Enter, "The process skipped because volume is no change.");
            SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(Resources.TraceModifyDiskVolume, Resources.End));
            return;
          }

          using (Transaction transaction = Cmdb.Default.GetTransaction())
          {
            DaoManager daoManager = transaction.GetDao<DaoManager>();
            CmdbDao.DiskArray daoDiskArray = transaction.GetDao<CmdbDao.DiskArray>();
            CmdbDao.DiskVolume daoDiskVolume = transaction.GetDao<CmdbDao.DiskVolume>();
            // Set before any read so that loaded volumes carry the extended parameters needed
            // below (RawInstanceName, LUNName).
            daoDiskVolume.ExtendedParameterFlag = true;

            DiskArray diskArray = daoDiskArray.Read(storageProfile.TargetGuid);
            if (diskArray == null)
            {
              SmisProviderLog.DebugLog(Name, DLevel.Error, Resources.ErrorNotExistDiskArray);
              throw new OperationException(Resources.ErrorNotExistDiskArray);
            }
            List<DiskVolume> cmdbDiskVolumes = new List<DiskVolume>(daoDiskVolume.Enumerate(diskArray));
            // The CMDB volume is matched by its old name within this array's volumes; the first
            // match wins.
            DiskVolume cmdbDiskVolume = cmdbDiskVolumes.Find(vol => vol.Name == storageProfile.ExtendedParameters[OldName]);
            if (cmdbDiskVolume == null)
            {
              SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(Resources.ErrorNotExistDiskVolume, storageProfile.ExtendedParameters[OldName]));
              throw new OperationException(string.Format(Resources.ErrorNotExistDiskVolume, storageProfile.ExtendedParameters[OldName]));
            }

            WbemStorageClient client = null;
            try
            {
              client = ConnectionCheck(Manager, Manager.ExtendedParameters["Namespace"]);
            }
            catch (Exception)
            {
              daoManager.Update(Manager);
              transaction.Commit();
              throw;
            }
            daoManager.Update(Manager);
            // The client is pointed at the array's own namespace, not the manager's namespace used
            // for the connection check.
            client.CIMNameSpace = client.DefaultNameSpace = diskArray.ExtendedParameters["Namespace"];
            client.Initialize(Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));
            ComputerSystemObj computerSystemObj = ComputerSystemObj.GetInstance(client, diskArray.ExtendedParameters["RawInstanceName"]);
            StorageConfigurationServiceObj storageConfigurationServiceObj = null;
            // Only the first storage configuration service found is used; having none raises
            // NotSupportedException.
            foreach (StorageConfigurationServiceObj storageConfigurationServiceObjTemp in computerSystemObj.EnumerateStorageConfigurationService())
            {
              storageConfigurationServiceObj = storageConfigurationServiceObjTemp;
              break;
            }
            if (storageConfigurationServiceObj == null)
            {
              SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format(
                Resources.ErrorNotExistService, "Storage Configuration Service", computerSystemObj.Name));
              throw new NotSupportedException(string.Format(Resources.ErrorNotExistService,
                "Storage Configuration Service", computerSystemObj.Name));
            }
            //ストレージ上の仮想ディスクを取得
            StorageVolumeObj storageVolumeObj = StorageVolumeObj.GetInstance(client, cmdbDiskVolume.ExtendedParameters["RawInstanceName"]);
            if (storageVolumeObj == null)
            {
              SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(Resources.ErrorNotExistDiskVolume, cmdbDiskVolume.Name));
              throw new OperationException(string.Format(Resources.ErrorNotExistDiskVolume, cmdbDiskVolume.Name));
            }
            //ディスクボリュームの更新をリクエスト
            CIM request = storageConfigurationServiceObj.ModifyDiskVolume(storageVolumeObj, newName, newSize);
            // Cleared so that the job path below has to find the volume again from the job's
            // results.
            storageVolumeObj = null;
            //ステータスがJobStartだったら、遷移を待つ
            if (request._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == SMISObjectBase.CIM_RETURN_JOBSTART)
            {
              // Blocks this operation until the job reaches Completed or the time left runs out.
              // workerResume receives the outcome and reports completion.
              OperationSuspend(new InvokeStatusWatcher(Manager, client, request, JobState.Completed, TimeLeft),
                new OperationResumeCallback(workerResume));
              // When the wait was canceled or failed, workerResume has already reported
              // completion, so nothing more is done and the transaction is left uncommitted.
              if (Canceled || Exception != null)
                return;
              foreach (StorageVolumeObj storageVolumeObjTemp in JobObj.EnumerateStorageVolume(client, SmisUtility.GetOutParam(request, "Job")))
              {
                storageVolumeObj = storageVolumeObjTemp;
                break;
              }
            }
            else
            {
              // A synchronous reply returns the modified volume directly in its TheElement output
              // parameter.
              storageVolumeObj = StorageVolumeObj.GetInstance(client, SmisUtility.GetOutParam(request, "TheElement"));
            }

            if (storageVolumeObj == null)
            {
              SmisProviderLog.DebugLog(Name, DLevel.Error, Resources.ErrorOperationResultNoData);
              throw new OperationException(Resources.ErrorOperationResultNoData);
            }

            //サイズ変更の場合
            if (newSize != 0)
            {
              //ストレージプールを更新
              CmdbDao.StoragePool daoStoragePool = transaction.GetDao<CmdbDao.StoragePool>();
              daoStoragePool.ExtendedParameterFlag = true;
              // The pool is found through the volume's identifier. If it is missing from the CMDB
              // or from the storage, that is only logged as a warning and the volume update still
              // goes ahead.
              ZenvoNor.Model.StoragePool cmdbDiskPool = daoStoragePool.ReadByDiskVolumeId(cmdbDiskVolume.Identifier);
              if (cmdbDiskPool == null)
              {
                SmisProviderLog.DebugLog(Name, DLevel.Warn, string.Format("StoragePool is not exist in CMDB [{0}][{1}][{2}].",
                  diskArray.Name, cmdbDiskVolume.ExtendedParameters["LUNName"], cmdbDiskVolume.Identifier));
              }
              else
              {
                StoragePoolObj storagePoolObj = StoragePoolObj.GetInstance(client, cmdbDiskPool.ExtendedParameters["RawInstanceName"]);
                if (storagePoolObj == null)
                {
                  SmisProviderLog.DebugLog(Name, DLevel.Warn, string.Format("StoragePool is not exist in Storage [{0}][{1}].", diskArray.Name, cmdbDiskPool.PoolId));
                }
                else
                {
                  UInt64 totalSize = 0;
                  UInt64 usage = 0;
                  UInt64 physicalSize = 0;
                  UInt64 consumedSize = 0;
                  // The pool capacity figures are read fresh from the storage after the resize,
                  // then narrowed to Int64 for the CMDB fields.
                  SmisUtility.GetPoolCapacity(storagePoolObj, out totalSize, out usage, out physicalSize, out consumedSize);
                  SmisProviderLog.DebugLog(Name, DLevel.Info, string.Format("Update StoragePool [{0}][{1}] size[{2} -> {3}].",
                    diskArray.Name, storagePoolObj.PoolID, cmdbDiskPool.Size, totalSize));
                  SmisProviderLog.DebugLog(Name, DLevel.Info, string.Format("Update StoragePool [{0}][{1}] usage[{2} -> {3}].",
                    diskArray.Name, storagePoolObj.PoolID, cmdbDiskPool.Usage, usage));
                  SmisProviderLog.DebugLog(Name, DLevel.Info, string.Format("Update StoragePool [{0}][{1}] physicalSize[{2} -> {3}].",
                    diskArray.Name, storagePoolObj.PoolID, cmdbDiskPool.PhysicalSize, physicalSize));
                  SmisProviderLog.DebugLog(Name, DLevel.Info, string.Format("Update StoragePool [{0}][{1}] consumedSize[{2} -> {3}].",
                    diskArray.Name, storagePoolObj.PoolID, cmdbDiskPool.ConsumedSize, consumedSize));
                  cmdbDiskPool.Size = Convert.ToInt64(totalSize);
                  cmdbDiskPool.Usage = Convert.ToInt64(usage);
                  cmdbDiskPool.PhysicalSize = Convert.ToInt64(physicalSize);
                  cmdbDiskPool.ConsumedSize = Convert.ToInt64(consumedSize);
                  daoStoragePool.Update(cmdbDiskPool);
                }
              }
              // Converts the volume's capacity to MB. For example, 2,097,152 blocks of 512 bytes
              // is 1,073,741,824 bytes, which gives 1024. Convert.ToInt32 below throws
              // OverflowException above Int32.MaxValue MB.
              UInt64 size = storageVolumeObj.ConsumableBlocks * storageVolumeObj.BlockSize / 1024 / 1024;
              UInt64 consumedSizedv = 0;
              // Consumed space is read only for thin volumes, from the first pool allocation, in
              // MB. Thick volumes store 0.
              if (storageVolumeObj.ThinlyProvisioned)
              {
                IEnumerable<AllocatedFromStoragePoolObj> allocatedFromStoragePoolObjs = storageVolumeObj.EnumerateAllocatedFromStoragePool();
                foreach (AllocatedFromStoragePoolObj allocatedFromStoragePoolObj in allocatedFromStoragePoolObjs)
                {
                  consumedSizedv = allocatedFromStoragePoolObj.SpaceConsumed / 1024 / 1024;
                  break;
                }
              }
              cmdbDiskVolume.Size = Convert.ToInt32(size);
              cmdbDiskVolume.ConsumedSize = Convert.ToInt64(consumedSizedv);
            }

            if (!string.IsNullOrEmpty(newName))
            {
              // The stored name is the one the storage reports back, which may differ from the
              // requested name.
              cmdbDiskVolume.Name = storageVolumeObj.ElementName;
              SmisProviderLog.DebugLog(Name, DLevel.Info, string.Format(Resources.TraceDiskVolumeModifiedName, cmdbDiskVolume.Name));
            }

            // The volume is written even when only the name changed, and one commit covers the
            // manager, the pool and the volume updates.
            daoDiskVolume.Update(cmdbDiskVolume);
            transaction.Commit();
          }
        }

        // Runs outside the lock, and only when the modify path finished normally.
        ReserveStoragePool.Release(storageProfile);
        SmisProviderLog.DebugLog(Name, DLevel.Enter, string.Format(Resources.TraceModifyDiskVolume, Resources.End));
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

    /// <summary>
    /// Only a null name is rejected, so an empty name passes. A positive size is required, which
    /// keeps 0 free as the "unchanged" sentinel used in Worker.
    /// </summary>
    private void ValidateParameter()
    {
      if (storageProfile.Name == null)
      {
        SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format(Resources.ErrorIllegalParameter, "DiskVolumeName"));
        throw new OperationException(string.Format(Resources.ErrorIllegalParameter, "DiskVolumeName"));
      }
      if (storageProfile.Size <= 0)
      {
        SmisProviderLog.DebugLog(Name, DLevel.Error, string.Format(Resources.ErrorIllegalParameter, "DiskVolumeSize"));
        throw new OperationException(string.Format(Resources.ErrorIllegalParameter, "DiskVolumeSize"));
      }
    }

    /// <summary>
    /// Callback from the suspended wait. A timeout is logged as a warning before the general error
    /// log, and cancel and exception are then passed on unchanged to OperationCompleted.
    /// </summary>
    private void workerResume(bool canceled, Exception exception)
    {
      if (exception != null)
      {
        if (exception is TimeoutException)
        {
          SmisProviderLog.DebugLog(Name, DLevel.Warn, Resources.ErrorConfirmTimeout);
        }
        SmisProviderLog.DebugLog(Name, DLevel.Error, exception);
      }
      OperationCompleted(canceled, exception);
      SmisProviderLog.DebugLog(Name, SystemProvisioning.DLevel.Enter, string.Format(Resources.TraceCancelState, canceled));
    }
  }
}
