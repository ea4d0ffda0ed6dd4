/*
 * Builds DiskVolumeInfo by joining three sources: the stored array, which must exist; its stored
 * volumes, keyed by number, for their tags; and the live array's logical disks and pools. Only
 * logical disks that the database already holds produce a profile. A disk whose pool the array
 * does not list is reported as a normal disk with pool type 0. With the IOPS option and a matching
 * array, IOPS data is added through the same transaction before it commits. Worker appends to the
 * list made in the constructor and never clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using DiskArray = ZenvoNor.Model.DiskArray;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// The array's logical disks that the configuration database holds as disk volumes, as the array
    /// reports them (size, consumed size, unique id, pool type, the volume's tag); with the option
    /// IOPS, their IOPS settings.
    /// </summary>
    public class GetDiskVolume : CaltetixStorageProviderBase, IGetDiskVolume
    {
        private readonly DiskArray diskArray;
        private readonly Dictionary<string, object> options;

        public GetDiskVolume(Manager manager, DiskArray diskArray, Dictionary<string, object> options)
            : base(manager, false)
        {
            this.diskArray = diskArray;
            this.options = options;
            // The list stays empty until Worker runs, and callers read the result from it.
            DiskVolumeInfo = new List<StorageProfile>();
        }

        public DiskArray DiskArrayModel
        {
            get { return diskArray; }
        }

        public List<StorageProfile> DiskVolumeInfo { get; private set; }

        protected override void Worker()
        {
            try
            {
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetDiskVolume, Resources.Start));
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    DiskArray stored = transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier);
                    if (stored == null)
                    {
                        throw new OperationException(Resources.ErrorNotExistDiskArray);
                    }
                    // Grouping by number and taking the first entry stops duplicate numbers from
                    // making ToDictionary throw; the first volume's tag wins.
                    Dictionary<int, DiskVolume> storedVolumes = transaction.GetDao<Dao.DiskVolume>().EnumerateWithTag(stored).GroupBy(v => v.Number).ToDictionary(g => g.Key, g => g.First());
                    List<StorageProfile> volumes = DiskVolumeInfo;
                    try
                    {
                        // stored.Number holds the subsystem id as text; a value that is not
                        // numeric makes int.Parse throw, and the outer catch passes that to
                        // ParseException.
                        Wrapper.DiskArray array = Wrapper.DiskArray.FromSubsystemId(int.Parse(stored.Number));
                        Dictionary<int, Pool> pools = array.GetPoolAll().ToDictionary(p => p.PoolId);
                        foreach (LD ld in array.GetLDAll().Where(l => storedVolumes.ContainsKey(l.LdNum)))
                        {
                            Pool pool;
                            // pool is null when TryGetValue fails, so thin is then false. For
                            // example, an LD in a thin pool gets its own ConsumedSize and
                            // ThinProvision, while an LD in a plain pool gets ConsumedSize 0 and
                            // Normal.
                            bool thin = pools.TryGetValue(ld.PoolId, out pool) && pool.ThinProvisioningEnabled;
                            var volume = new StorageProfile
                            {
                                Name = ld.Name,
                                Number = ld.LdNum,
                                Size = ld.Size,
                                ConsumedSize = thin ? ld.ConsumedSize : 0,
                                DiskType = thin ? DiskType.ThinProvision : DiskType.Normal,
                                UniqueId = ld.UniqueId,
                                PoolId = ld.PoolId.ToString(),
                                PoolType = pool == null ? 0 : GetStoragePoolType(pool),
                                Tag = storedVolumes[ld.LdNum].Tag,
                            };
                            volumes.Add(volume);
                        }
                    }
                    catch (ismException e)
                    {
                        // Only array API errors are reported against the manager; other exceptions
                        // go straight to the outer catch.
                        IsmErrorCodeCheck(Manager, e.IsmErrorCode);
                        string message = string.Format(new CaltetixStorageProviderIBError().GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource);
                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, message));
                        throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, message));
                    }
                    // All three conditions must hold: the IOPS key is present (its value is not
                    // read), the array's flags include IOPS, and the manufacturer maps to
                    // CALTETIXStorage.
                    if (options != null && options.ContainsKey("IOPS")
                        && (stored.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS && StorageUtility.GetManufacturer(stored.Manufacturer) == ManufacturerId.CALTETIXStorage)
                    {
                        StorageUtility.SetIOPSVolumeData(transaction, stored, ref volumes, (lvl, message, ex) => CaltetixStorageProviderLog.DebugLog(Name, lvl, message, ex));
                    }
                    // This is reached only when every step succeeded; an exception leaves the
                    // using block without committing.
                    transaction.Commit();
                }
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetDiskVolume, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
