/*
 * Builds StoragePoolInfo, which maps one profile per pool the array reports to the logical disks
 * in that pool. The stored array must exist. Stored pools and volumes supply the tags and the
 * stored pool identifier, matched by pool id and by LD number. Pools and disks that the database
 * does not know still appear, with an empty tag. With the IOPS option and a matching array, IOPS
 * data is added through the same transaction before it commits. Worker adds to the dictionary made
 * in the constructor and never clears it.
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
    /// The array's pools as the array reports them (with the tags and identifiers the configuration
    /// database gives them), each with its logical disks; with the option IOPS, the pools' IOPS settings.
    /// </summary>
    public class GetStoragePool : CaltetixStorageProviderBase, IGetStoragePool
    {
        private readonly DiskArray diskArray;
        private readonly Dictionary<string, object> options;

        public GetStoragePool(Manager manager, DiskArray diskArray, Dictionary<string, object> options)
            : base(manager, false)
        {
            this.diskArray = diskArray;
            this.options = options;
            StoragePoolInfo = new Dictionary<StorageProfile, List<DiskVolume>>();
        }

        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        public Dictionary<StorageProfile, List<DiskVolume>> StoragePoolInfo { get; private set; }

        protected override void Worker()
        {
            try
            {
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetStoragePool, Resources.Start));
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    DiskArray stored = transaction.GetDao<Dao.DiskArray>().Read(diskArray.Identifier);
                    if (stored == null)
                    {
                        throw new OperationException(Resources.ErrorNotExistDiskArray);
                    }
                    List<StoragePool> storedPools = transaction.GetDao<Dao.StoragePool>().EnumerateWithTag(stored).ToList();
                    // The first volume per number wins, so duplicate numbers cannot make
                    // ToDictionary throw.
                    Dictionary<int, DiskVolume> storedVolumes = transaction.GetDao<Dao.DiskVolume>().EnumerateWithTag(stored).GroupBy(v => v.Number).ToDictionary(g => g.Key, g => g.First());
                    Dictionary<StorageProfile, List<DiskVolume>> pools = StoragePoolInfo;
                    try
                    {
                        Wrapper.DiskArray array = Wrapper.DiskArray.FromSubsystemId(int.Parse(stored.Number));
                        // The disks are read once and filtered per pool below, instead of being
                        // queried for each pool.
                        LD[] lds = array.GetLDAll();
                        foreach (Pool pool in array.GetPoolAll())
                        {
                            // Tag starts empty, so a pool the database lacks gets an empty string
                            // rather than null.
                            var profile = new StorageProfile
                            {
                                PoolId = pool.PoolId.ToString(),
                                Name = pool.Name,
                                Size = Convert.ToInt32(pool.Capacity),
                                Usage = Convert.ToInt32(pool.Usage),
                                PoolType = GetStoragePoolType(pool),
                                PhysicalSize = pool.ThinProvisioningEnabled ? pool.PhysicalSize : pool.Capacity,
                                ConsumedSize = pool.ThinProvisioningEnabled ? pool.ConsumedSize : pool.Usage,
                                Tag = "",
                            };
                            // Pools are matched on the pool id as text, and the first stored pool
                            // with that id supplies the tag and identifier.
                            StoragePool storedPool = storedPools.FirstOrDefault(p => p.PoolId == profile.PoolId);
                            if (storedPool != null)
                            {
                                profile.Tag = storedPool.Tag;
                                // This key is set only for pools the database holds, so its
                                // presence marks a stored pool.
                                profile.ExtendedParameters["StoragePoolIdentifier"] = storedPool.Identifier.ToString();
                            }
                            // An LD goes into the list of the pool whose id equals its PoolId, and
                            // an LD that matches no reported pool appears in no list. Its tag
                            // comes from the stored volume with the same number, or is empty if
                            // there is none.
                            pools.Add(profile, lds.Where(ld => ld.PoolId == pool.PoolId).Select(ld => new DiskVolume
                            {
                                Name = ld.Name,
                                Number = ld.LdNum,
                                Size = ld.Size,
                                Tag = storedVolumes.ContainsKey(ld.LdNum) ? storedVolumes[ld.LdNum].Tag : "",
                            }).ToList());
                        }
                    }
                    catch (ismException e)
                    {
                        IsmErrorCodeCheck(Manager, e.IsmErrorCode);
                        string message = string.Format(new CaltetixStorageProviderIBError().GetMessage(e.IsmErrorCode), e.IsmErrorCode, e.IsmApi, e.Resource);
                        CaltetixStorageProviderLog.DebugLog(Name, DLevel.ERROR, string.Format(Resources.ErroriSMOperationFailedTraceEnd, Resources.End, message));
                        throw new OperationException(string.Format(Resources.ErroriSMOperationFailed, message));
                    }
                    if (options != null && options.ContainsKey("IOPS")
                        && (stored.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS && StorageUtility.GetManufacturer(stored.Manufacturer) == ManufacturerId.CALTETIXStorage)
                    {
                        // The pools are passed by ref together with the transaction, and the log
                        // callback sends messages to this provider's debug log under Name.
                        StorageUtility.SetIOPSPoolData(transaction, stored, ref pools, (lvl, message, ex) => CaltetixStorageProviderLog.DebugLog(Name, lvl, message, ex));
                    }
                    // This is reached only when every step succeeded; an exception leaves the
                    // using block without committing.
                    transaction.Commit();
                }
                CaltetixStorageProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceGetStoragePool, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
