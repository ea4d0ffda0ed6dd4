/*
 * Four operations on NetApp filers that pair the configuration database with what the filer
 * reports. GetStoragePool and GetDiskVolume read the stored filer, connect through
 * NetAppUtility.DiskArrayToONTAP, and build their results from the filer's own aggregates and
 * volumes, taking only tags and identifiers from the database. ModifyDiskArray and RemoveDiskArray
 * change the stored filer under NetAppProvider.OpeLockObj, so the two never run at once, and they
 * commit only when every check has passed. All four wrap any failure with ParseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>
    /// The filer's aggregates as it reports them (with the tags and identifiers the configuration
    /// database gives them), each with its volumes.
    /// </summary>
    public class GetStoragePool : NetAppOperationBase, IGetStoragePool
    {
        private readonly DiskArray diskArray;

        public GetStoragePool(Manager manager, DiskArray diskArray)
            : base(manager, false)
        {
            this.diskArray = diskArray;
            // Created in the constructor, so the property is an empty dictionary, never null, when
            // Worker finds nothing or fails partway; entries added before a failure stay.
            StoragePoolInfo = new Dictionary<StorageProfile, List<DiskVolume>>();
        }

        public Dictionary<StorageProfile, List<DiskVolume>> StoragePoolInfo { get; private set; }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetStoragePool, Resources.Start));
                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    // The stored record, not the passed array, supplies the connection data; only
                    // the caller's Identifier is used.
                    DiskArray stored = tran.GetDao<Dao.DiskArray>().Read(diskArray.Identifier);
                    if (stored == null)
                    {
                        throw new OperationException(Resources.ErrorNotExistDiskArray);
                    }
                    // Pools and volumes are read once for all aggregates and matched in memory
                    // below.
                    List<StoragePool> pools = tran.GetDao<Dao.StoragePool>().EnumerateWithTag(stored).ToList();
                    List<DiskVolume> volumes = tran.GetDao<Dao.DiskVolume>().EnumerateWithTag(stored).ToList();
                    foreach (KeyValuePair<Aggregate, List<ModelVolume>> pair in Aggregate.EnumerateWithVolume<ModelVolume>(NetAppUtility.DiskArrayToONTAP(stored)))
                    {
                        StorageProfile aggregate = pair.Key.ToModel();
                        aggregate.PoolType = StoragePoolType.NasAggregate;
                        // An aggregate with no stored pool keeps an empty tag and gets no
                        // StoragePoolIdentifier entry.
                        aggregate.Tag = "";
                        // PoolIds match ignoring case, so a stored "aggr1" pairs with a reported
                        // "AGGR1"; volume names below must match exactly.
                        StoragePool pool = pools.Find(p => p.PoolId.Equals(aggregate.PoolId, StringComparison.CurrentCultureIgnoreCase));
                        if (pool != null)
                        {
                            aggregate.Tag = pool.Tag;
                            aggregate.ExtendedParameters["StoragePoolIdentifier"] = pool.Identifier.ToString();
                        }
                        // ToList runs the projection at once, inside the transaction, instead of
                        // leaving it to whoever reads StoragePoolInfo. A volume with no stored
                        // match gets an empty tag.
                        StoragePoolInfo.Add(aggregate, pair.Value.Select(v =>
                        {
                            DiskVolume volume = v.ToModel();
                            DiskVolume storedVolume = volumes.Find(s => s.Name == volume.Name);
                            volume.Tag = storedVolume == null ? "" : storedVolume.Tag;
                            return volume;
                        }).ToList());
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetStoragePool, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>The filer's volumes that the configuration database holds, as the filer reports them.</summary>
    public class GetDiskVolume : NetAppOperationBase, IGetDiskVolume
    {
        private readonly DiskArray diskArray;

        public GetDiskVolume(Manager manager, DiskArray diskArray)
            : base(manager, false)
        {
            this.diskArray = diskArray;
            DiskVolumeInfo = new List<StorageProfile>();
        }

        public List<StorageProfile> DiskVolumeInfo { get; private set; }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetDiskVolume, Resources.Start));
                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    DiskArray stored = tran.GetDao<Dao.DiskArray>().Read(diskArray.Identifier);
                    if (stored == null)
                    {
                        throw new OperationException(Resources.ErrorNotExistDiskArray);
                    }
                    List<DiskVolume> volumes = tran.GetDao<Dao.DiskVolume>().EnumerateWithTag(stored).ToList();
                    // Volumes that are not in the database are skipped, and stored volumes the
                    // filer no longer reports never appear. The result holds only volumes found in
                    // both places.
                    foreach (ModelVolume volume in VolumeReader.Enumerate<ModelVolume>(NetAppUtility.DiskArrayToONTAP(stored)))
                    {
                        DiskVolume storedVolume = volumes.Find(v => v.Name == volume.Name);
                        if (storedVolume != null)
                        {
                            DiskDetail(volume, storedVolume);
                        }
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetDiskVolume, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }

        /// <summary>
        /// Size, usage and Uuid come from the filer; only the tag comes from the stored volume.
        /// </summary>
        private void DiskDetail(ModelVolume volume, DiskVolume storedVolume)
        {
            DiskVolumeInfo.Add(new StorageProfile
            {
                Name = volume.Name,
                UniqueId = volume.Uuid,
                Size = volume.Size,
                Usage = volume.Usage,
                PoolType = StoragePoolType.NasAggregate,
                Tag = storedVolume.Tag,
            });
        }
    }

    /// <summary>
    /// Stores a filer's new address and account (its password when updatePassword) once the filer
    /// at that address answers with the account and is the same filer (its serial number).
    /// </summary>
    internal class ModifyDiskArray : NetAppOperationBase, IModifyDiskArray
    {
        private readonly DiskArray diskArray;
        private readonly bool updatePassword;

        public ModifyDiskArray(DiskArray diskArray, bool updatePassword)
            : base(null, false)
        {
            this.diskArray = diskArray;
            this.updatePassword = updatePassword;
        }

        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceModifyDiskArray, Resources.Start));
                // Held around the whole read, check and write, so this cannot interleave with
                // RemoveDiskArray or another modification that takes this lock.
                lock (NetAppProvider.OpeLockObj)
                {
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray dao = tran.GetDao<Dao.DiskArray>();
                        DiskArray stored = dao.Read(diskArray.Identifier);
                        if (stored == null)
                        {
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        // A null IpAddress or UserId keeps the stored value. The password is
                        // replaced only when updatePassword is set, and then it is replaced even
                        // by null.
                        if (diskArray.IpAddress != null)
                        {
                            stored.IpAddress = diskArray.IpAddress;
                        }
                        if (diskArray.UserId != null)
                        {
                            stored.UserId = diskArray.UserId;
                        }
                        if (updatePassword)
                        {
                            stored.Password = diskArray.Password;
                        }
                        // The filer is contacted with the new values before anything is written.
                        // Example: the stored serial is X and the filer at the new address reports
                        // Y, so the error names that address and Y, and nothing is updated.
                        string serialNumber = new StorageSystem(NetAppUtility.DiskArrayToONTAP(stored)).SerialNumber;
                        if (serialNumber != stored.SerialNumber)
                        {
                            throw new OperationException(string.Format(Resources.ErrorInvalidDiskArray, stored.IpAddress, serialNumber));
                        }
                        // Reaching the same filer with the new values is what sets the status back
                        // to OK.
                        stored.OperationalStatus = HardwareStatus.OK;
                        // updatePassword is passed on to Update as well.
                        dao.Update(stored, updatePassword);
                        tran.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceModifyDiskArray, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }

    /// <summary>Deletes a filer from the configuration database.</summary>
    internal class RemoveDiskArray : NetAppOperationBase, IRemoveDiskArray
    {
        private readonly DiskArray diskArray;

        public RemoveDiskArray(DiskArray diskArray)
            : base(null, false)
        {
            this.diskArray = diskArray;
        }

        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRemoveDiskArray, Resources.Start));
                // Takes the same lock as ModifyDiskArray, so a removal cannot interleave with a
                // modification.
                lock (NetAppProvider.OpeLockObj)
                {
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        Dao.DiskArray dao = tran.GetDao<Dao.DiskArray>();
                        // The record read here is the one deleted; a filer that is no longer
                        // stored raises an error instead of passing silently.
                        DiskArray stored = dao.Read(diskArray.Identifier);
                        if (stored == null)
                        {
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        dao.Delete(stored);
                        tran.Commit();
                    }
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceRemoveDiskArray, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
