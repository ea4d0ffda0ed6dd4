/*
 * Synchronises the CMDB with what a CIM/WBEM storage management server reports. Worker picks the
 * SmisStorage managers to process and handles them one at a time under SmisProvider.OpeLockObj.
 * For each manager it reloads the manager and checks the connection, then walks the server's Array
 * profile to create, update or delete disk arrays and, under each array, device ports, storage
 * pools, volumes, controllers and their volume and HBA links. Model objects read from the CMDB sit
 * in dictionaries keyed by serial number, port name, pool ID, LUN name or controller name; entries
 * the server no longer reports are deleted or flagged at the end, and one transaction per manager
 * commits all of it. After all managers, the same lock is taken again to call
 * StorageUtility.DeleteHBAWithDBCommit and, if a registry value allows, to warn about settings
 * that block access control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Net;
using ZenvoNor.ConfigurationManagement.Dao;
using Model = ZenvoNor.Model;
using ManagerDao = ZenvoNor.ConfigurationManagement.Dao.Manager;
using DiskArrayDao = ZenvoNor.ConfigurationManagement.Dao.DiskArray;
using DevicePortDao = ZenvoNor.ConfigurationManagement.Dao.DevicePort;
using StoragePoolDao = ZenvoNor.ConfigurationManagement.Dao.StoragePool;
using DiskControllerDao = ZenvoNor.ConfigurationManagement.Dao.DiskController;
using DiskVolumeDao = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using DiskPartitionDao = ZenvoNor.ConfigurationManagement.Dao.DiskPartition;
using PartsDao = ZenvoNor.ConfigurationManagement.Dao.Parts;
using TagDao = ZenvoNor.ConfigurationManagement.Dao.Tag;
using System.Threading;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// Cim/Wbem install information collection processing. 
    /// </summary>
    public class CollectStorage : SmisOperationBase, ICollectStorage
    {
        /// <summary>
        /// Array to narrow the run to; null means every array of the selected managers is
        /// collected. When set, Worker uses only the first SmisStorage manager linked to it and
        /// collects sub-resources only for the reported system whose serial number matches.
        /// </summary>
        private Model.DiskArray targetDiskArray;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CollectStorage()
            : base(null, true)
        {
            // No manager and no target array: Worker collects from every SmisStorage manager
            // enumerated from the CMDB.
            this.targetDiskArray = null;
        }

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="manager">Representation of Manager.</param>
        public CollectStorage(Model.Manager manager)
            : base(manager, false)
        {
            // With a manager and no target array, Worker collects only from that manager, covering
            // all arrays it reports.
            this.targetDiskArray = null;
        }

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="da">Representation of Target DiskArray.</param>
        public CollectStorage(Model.DiskArray da)
            : base(null, false)
        {
            // Only the array is kept and the base gets no manager, so Worker finds the manager
            // itself through the array's links in the CMDB.
            this.targetDiskArray = da;
        }

        /// <summary>
        /// Cim/Wbem install information collection process main processing.[Thread method]
        /// </summary>
        protected override void Worker()
        {
            // Holds the lock object taken inside the manager loop and again before the HBA
            // clean-up, so the finally block near the end releases the same object it entered.
            object lockInstance = null;

            // A thread abort is logged and reported as a cancelled completion; any other exception
            // is passed through ParseException and rethrown.
            try
            {
                SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, String.Format(Resources.TraceCollectStorage, Resources.Start));

                List<Model.Manager> targetManagers = new List<Model.Manager>();

                // This first transaction only reads the list of managers to process and is never
                // committed.
                using (Transaction t = Cmdb.Default.GetTransaction())
                {
                    ManagerDao mDao = t.GetDao<ManagerDao>();

                    if (this.targetDiskArray != null)
                    {
                        // Only the first manager of type SmisStorage linked to the target array is
                        // used; the break stops after one, so targetManagers holds at most one
                        // entry on this path.
                        foreach (Model.Manager mo in mDao.Enumerate(this.targetDiskArray))
                        {
                            if (mo.Type == ManagerType.SmisStorage)
                            {
                                targetManagers.Add(mo);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Without a target array, a manager given to the constructor is used;
                        // otherwise every SmisStorage manager in the CMDB is collected.
                        if (this.Manager == null)
                        {
                            targetManagers.AddRange(mDao.Enumerate(ManagerType.SmisStorage));
                        }
                        else
                        {
                            targetManagers.Add(this.Manager);
                        }
                    }
                }

                // Nothing to collect: the End trace is written here because this return skips the
                // normal End trace at the bottom.
                if (targetManagers.Count == 0)
                {
                    SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, String.Format(Resources.TraceCollectStorage, Resources.End));
                    return;
                }

                foreach (Model.Manager targetManager in targetManagers)
                {
                    // Each manager is processed under the shared operation lock, so its collection
                    // cannot interleave with other code that locks SmisProvider.OpeLockObj. The
                    // object is also stored in lockInstance for the second locked phase.
                    lock (lockInstance = SmisProvider.OpeLockObj)
                    {
                        SmisProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(">>>> Get the lock, and began '{0}'. [{1}]", Name, targetManager.Url));
                        WbemStorageClient wbemProtocol = null;
                        // The first transaction reloads the manager and tests the connection. It
                        // commits on its own, so a later failure of the collection transaction
                        // does not undo it.
                        using (Transaction t = Cmdb.Default.GetTransaction())
                        {
                            ManagerDao mDao = t.GetDao<ManagerDao>();
                            // Reloads the manager's stored state, so the URL, namespace and other
                            // values used for the connection come from the CMDB rather than from
                            // the list built earlier.
                            mDao.Reload(targetManager);
                            if (targetManager == null)
                            {
                                SmisProviderLog.DebugLog(Name, DLevel.TRACE, "'Null' is returned in reload manager of information.");
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    // The manager's Namespace extended parameter is where the
                                    // registered profiles are looked up. The returned client is
                                    // reused for every array of this manager.
                                    wbemProtocol = this.ConnectionCheck(targetManager, targetManager.ExtendedParameters["Namespace"]);
                                }
                                catch (Exception)
                                {
                                    // A failed connection only raises a warning event with the
                                    // manager URL and moves on to the next manager; no collection
                                    // is attempted for it.
                                    NotifyMessage(
                                        EventHistoryLevel.Warning,
                                        Resources.ErrorManagerConnectFailed, targetManager.Url);
                                    continue;
                                }
                                finally
                                {
                                    // Runs on both success and failure, before the continue in the
                                    // catch leaves this iteration. Once the connection has been
                                    // tried, the manager is always written back and this
                                    // transaction committed.
                                    mDao.Update(targetManager);
                                    t.Commit();
                                }
                            }
                        }
                        // The second transaction holds every create, update, delete and link
                        // change for this manager and is committed once, at the end of the try
                        // block.
                        using (Transaction t = Cmdb.Default.GetTransaction())
                        {
                            ManagerDao managerDao = t.GetDao<ManagerDao>();
                            DiskArrayDao dao = t.GetDao<DiskArrayDao>();
                            DevicePortDao devicePortDao = t.GetDao<DevicePortDao>();
                            StoragePoolDao poolDao = t.GetDao<StoragePoolDao>();
                            DiskControllerDao controllerDao = t.GetDao<DiskControllerDao>();
                            DiskVolumeDao volDao = t.GetDao<DiskVolumeDao>();
                            DiskPartitionDao partsDao = t.GetDao<DiskPartitionDao>();
                            PartsDao hbaDao = t.GetDao<PartsDao>();
                            TagDao tagDao = t.GetDao<TagDao>();
                            // Set once, before any of these DAOs is used. Later code reads
                            // ExtendedParameters such as LUNName and RawInstanceName from pools,
                            // volumes and ports loaded through them.
                            poolDao.ExtendedParameterFlag = volDao.ExtendedParameterFlag = devicePortDao.ExtendedParameterFlag = true;
                            // 配下リソースを抽出
                            try
                            {
                                #region Collect

                                // Looked up in the manager's namespace set on wbemProtocol by
                                // ConnectionCheck. Without an Array profile nothing is collected
                                // for this manager, and the continue skips the commit below.
                                RegisteredProfileObj rp = RegisteredProfileObj.Get(wbemProtocol, "Array");
                                if (rp == null)
                                {
                                    // ArrayProfileは存在しない
                                    SmisProviderLog.DebugLog(
                                        Name,
                                        DLevel.INFO,
                                        String.Format(
                                            "Can not get ArrayProfile. Server[{0}] NS[{1}].",
                                            wbemProtocol.Url,
                                            wbemProtocol.CIMNameSpace));
                                    continue;
                                }
                                // 現在管理できるストレージ
                                List<ComputerSystemObj> storageSystems = new List<ComputerSystemObj>(rp.EnumerateStorageSystem());

                                // DBのディスクアレイ情報の取得
                                Dictionary<string, Model.DiskArray> diskArryDict = new Dictionary<string, Model.DiskArray>();
                                // Arrays already in the CMDB for this manager, keyed by serial
                                // number. A second array with the same serial makes Add throw,
                                // which goes to the catch below.
                                foreach (Model.DiskArray mDiskArray in dao.Enumerate(targetManager))
                                {
                                    diskArryDict.Add(mDiskArray.SerialNumber, mDiskArray);
                                }
                                SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DiskArray Count(DB)=[{0}]", diskArryDict.Count));

                                // Serial numbers of every array the server reports in this run,
                                // including arrays skipped by the target filter. The deletion pass
                                // at the end compares the CMDB arrays against this dictionary.
                                Dictionary<string, ComputerSystemObj> diskArraDict = new Dictionary<string, ComputerSystemObj>();

                                #region ディスクアレイ
                                foreach (ComputerSystemObj storageSystem in storageSystems)
                                {
                                    // All further requests for this system go to its own
                                    // namespace. Initialize is called again after the switch, with
                                    // the client configuration folder under the configuration
                                    // directory.
                                    wbemProtocol.CIMNameSpace = wbemProtocol.DefaultNameSpace = storageSystem.Namespace;
                                    wbemProtocol.Initialize(
                                        Path.Combine(Utility.GetConfDirectoryPath(), EnvironmentData.SmisClientConfFld));

                                    // The serial number starts as the system's other identifying
                                    // info and is replaced by the first physical package's serial
                                    // if that one is non-empty. The manufacturer ID stays "0" when
                                    // the system has no physical package.
                                    string serialNo = storageSystem.GetOtherIdentifyingInfo();
                                    string manufacturerId = 0.ToString();

                                    // Only the first package is read; the break ends the loop
                                    // after it whether or not its serial was used.
                                    foreach (PhysicalPackageObj physicalPackage in storageSystem.EnumeratePhysicalPackage())
                                    {
                                        if (!String.IsNullOrEmpty(physicalPackage.SerialNumber))
                                        {
                                            serialNo = physicalPackage.SerialNumber;
                                        }

                                        manufacturerId = physicalPackage.GetManufacturerId();
                                        break;
                                    }

                                    SmisProviderLog.DebugLog(this.Name, DLevel.TRACE, 
                                        SmisUtility.MsgPlus(SmisUtility.ObjectToString(storageSystem), ">>>> "));

                                    // Recorded before the target filter, so arrays not collected
                                    // in this run are not deleted at the end. A repeated serial
                                    // number among the reported systems makes Add throw.
                                    diskArraDict.Add(serialNo, storageSystem);

                                    // With a target array, only the system whose serial matches it
                                    // is created or updated and has its ports, pools, volumes and
                                    // controllers collected.
                                    if (this.targetDiskArray != null && this.targetDiskArray.SerialNumber != serialNo)
                                    {
                                        continue;
                                    }

                                    /// Smis-Providerが取得したディスクアレイ情報をCMDBにディスクアレイ情報の登録もしくは更新
                                    IPAddress targetIpAddress = null;
                                    // The manufacturer decides two things later on: whether the
                                    // array's IP address comes from the manager, and whether IOPS
                                    // are collected.
                                    ManufacturerId source = StorageUtility.GetManufacturer(manufacturerId);
                                    // For SMIS sources an address is picked from the manager. An
                                    // IPv4 address is taken at once and stops the search, while an
                                    // IPv6 address is kept only until an IPv4 one turns up. With
                                    // an IPv6 address followed by an IPv4 one, the IPv4 one wins.
                                    // With only IPv6 addresses, the last one listed is used. Other
                                    // address families are ignored.
                                    if (source == ManufacturerId.SMIS)
                                    {
                                        // EMCの場合はmanagerからip-addressを設定する
                                        foreach (IPAddress address in SmisUtility.GetIPAddressesFromManager(targetManager))
                                        {
                                            if (address.AddressFamily == AddressFamily.InterNetworkV6)
                                            {
                                                targetIpAddress = address;
                                                continue;
                                            }
                                            else if (address.AddressFamily == AddressFamily.InterNetwork)
                                            {
                                                targetIpAddress = address;
                                                break;
                                            }
                                        }
                                    }

                                    Model.DiskArray diskArray = null;
                                    // Existing arrays are matched by serial number only, not by
                                    // name.
                                    if (diskArryDict.ContainsKey(serialNo))
                                    {
                                        // 既存
                                        diskArray = diskArryDict[serialNo];
                                    }
                                    // A new array is created as Manageable with Normal hardware
                                    // status, stored, and then connected to the manager. An
                                    // existing array keeps its stored managed and hardware status
                                    // and only has its reported fields refreshed.
                                    if (diskArray == null)
                                    {
                                        // 新規
                                        diskArray = new Model.DiskArray();
                                        diskArray.Name = storageSystem.Name;
                                        diskArray.Type = Resources.SmisStorage;
                                        diskArray.ManagedStatus = ManagedStatus.Manageable;
                                        diskArray.SerialNumber = serialNo;
                                        diskArray.HardwareStatus = HardwareStatus.Normal;
                                        diskArray.OperationalStatus = storageSystem.GetOperationalStatus();
                                        diskArray.Manufacturer = manufacturerId;
                                        diskArray.ExtendedParameters["RawInstanceName"] = storageSystem.InstanceName.ToXml();
                                        diskArray.ExtendedParameters["Namespace"] = storageSystem.Namespace;
                                        // On creation the IP address is set only when one was
                                        // found, so a null address is never assigned to a new
                                        // array.
                                        if (source == ManufacturerId.SMIS && targetIpAddress != null)
                                        {
                                            diskArray.IpAddress = targetIpAddress;
                                        }
                                        dao.Create(diskArray);
                                        dao.Connect(targetManager, new Model.DiskArray[] { diskArray });

                                        SmisProviderLog.DebugLog(
                                            Name,
                                            DLevel.TRACE,
                                            String.Format(
                                                "DiskArray which does not exist in CMDB is added[{0}].",
                                                diskArray.Name));
                                    }
                                    else
                                    {
                                        // 更新
                                        diskArray.Name = storageSystem.Name;
                                        diskArray.OperationalStatus = storageSystem.GetOperationalStatus();
                                        diskArray.Manufacturer = manufacturerId;
                                        diskArray.ExtendedParameters["RawInstanceName"] = storageSystem.InstanceName.ToXml();
                                        diskArray.ExtendedParameters["Namespace"] = storageSystem.Namespace;
                                        // On update an SMIS array's IP address is always
                                        // overwritten, so it becomes null when the manager yields
                                        // neither an IPv4 nor an IPv6 address.
                                        if (source == ManufacturerId.SMIS)
                                        {
                                            diskArray.IpAddress = targetIpAddress;
                                        }
                                        dao.Update(diskArray);
                                    }
                                    // Newly created arrays go into the CMDB dictionary too; their
                                    // serial is also in diskArraDict, so the final deletion pass
                                    // keeps them.
                                    diskArryDict[serialNo] = diskArray;

                                    SmisProviderLog.DebugLog(
                                        Name,
                                        DLevel.DEBUG,
                                        String.Format(
                                            "//// Array of collection target. [Name:{0}, SerialNumber:{1}, ManagedStatus:{2}]",
                                            diskArray.Name, diskArray.SerialNumber, diskArray.ManagedStatus));

                                    #endregion

                                    #region DevicePort
                                    // 前情報
                                    Dictionary<string, Model.DevicePort> devicePortDict = new Dictionary<string, Model.DevicePort>();
                                    // Ports of this array in the CMDB, keyed by Name. A new port's
                                    // Name is the CIM DeviceID, so reported ports are matched by
                                    // DeviceID.
                                    foreach (Model.DevicePort mDevicePort in devicePortDao.Enumerate(diskArray))
                                    {
                                        devicePortDict.Add(mDevicePort.Name, mDevicePort);
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DevicePort Count(DB)=[{0}]", devicePortDict.Count));

                                    // ネットワークポート取得
                                    Dictionary<string, NetworkPortObj> networkportDict = new Dictionary<string, NetworkPortObj>();
                                    // Only network ports with at least one SCSI protocol endpoint
                                    // are collected. Ports without one never reach
                                    // networkportDict, and their CMDB rows are deleted in the
                                    // clean-up.
                                    foreach (NetworkPortObj networkport in storageSystem.EnumerateNetworkPort())
                                    {
                                        // ProtocolEndpoint取得
                                        SCSIProtocolEndpointObj protocolEndpoint = null;
                                        // Only the first endpoint of each port is used.
                                        foreach (SCSIProtocolEndpointObj se in networkport.EnumerateSCSIProtocolEndpoint())
                                        {
                                            protocolEndpoint = se;
                                            break;
                                        }
                                        if (protocolEndpoint != null)
                                        {
                                            // ConnectionType 2 makes a Fibre Channel port,
                                            // anything else an iSCSI port. For Fibre Channel the
                                            // regex reformats the endpoint name into
                                            // hyphen-separated groups of four hex digits and
                                            // uppercases it, so 500a0b8c12345678 becomes
                                            // 500A-0B8C-1234-5678. iSCSI names are kept as
                                            // reported.
                                            PortType type = protocolEndpoint.ConnectionType == 2 ? PortType.FiberChannel : PortType.Iscsi;
                                            string portAddress = protocolEndpoint.ConnectionType == 2 ?
                                                (new Regex("([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})")).Replace(protocolEndpoint.Name, "$1-$2-$3-$4").ToUpper() :
                                                protocolEndpoint.Name;
                                            // Add throws if two collected ports share a DeviceID.
                                            networkportDict.Add(networkport.DeviceID, networkport);

                                            Model.DevicePort devicePort = null;
                                            // すでに存在？
                                            if (devicePortDict.ContainsKey(networkport.DeviceID))
                                            {
                                                devicePort = devicePortDict[networkport.DeviceID];
                                            }
                                            // A new port gets the array as parent, the DeviceID as
                                            // name, and the computed type and address. An existing
                                            // port has its type, address and raw instance name
                                            // refreshed.
                                            if (devicePort == null)
                                            {
                                                devicePort = new Model.DevicePort();
                                                devicePort.ParentId = diskArray.Identifier;
                                                devicePort.Name = networkport.DeviceID;
                                                devicePort.Type = type;
                                                devicePort.PermanentAddress = portAddress;
                                                devicePort.ExtendedParameters["RawInstanceName"] = networkport.InstanceName.ToXml();
                                                devicePortDao.Create(devicePort);
                                                SmisProviderLog.DebugLog(
                                                    Name,
                                                    DLevel.TRACE,
                                                    String.Format(
                                                        "DevicePort which does not exist in CMDB is added[{0}/{1}].",
                                                        devicePort.Name, devicePort.PermanentAddress));
                                            }
                                            else
                                            {
                                                devicePort.Type = type;
                                                devicePort.PermanentAddress = portAddress;
                                                devicePort.ExtendedParameters["RawInstanceName"] = networkport.InstanceName.ToXml();
                                                devicePortDao.Update(devicePort);
                                            }
                                            // Newly created ports stay in the dictionary for the
                                            // clean-up pass; their name is also in
                                            // networkportDict, so they are not deleted.
                                            devicePortDict[networkport.DeviceID] = devicePort;
                                        }
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DevicePort Count(Real)=[{0}]", networkportDict.Count));

                                    #endregion

                                    #region StoragePool
                                    Dictionary<string, Model.StoragePool> storagePoolDict = new Dictionary<string, Model.StoragePool>();
                                    // Pools are loaded with their tags appended, because a new
                                    // volume copies the tag of its pool. Keyed by PoolId, so a
                                    // repeated PoolId makes Add throw.
                                    foreach (Model.StoragePool mStoragePool in poolDao.AppendTagToModelList(poolDao.Enumerate(diskArray)))
                                    {
                                        storagePoolDict.Add(mStoragePool.PoolId, mStoragePool);
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> StoragePool Count(DB)=[{0}]", storagePoolDict.Count));

                                    // ストレージプール取得
                                    Dictionary<string, StoragePoolObj> storagePoolObjDict = new Dictionary<string, StoragePoolObj>();
                                    // Each reported pool is recorded by PoolID for the volume loop
                                    // and the clean-up, then created or updated in the CMDB with
                                    // fresh capacity values.
                                    foreach (StoragePoolObj storagePool in storageSystem.EnumerateStoragePool())
                                    {
                                        storagePoolObjDict.Add(storagePool.PoolID, storagePool);

                                        Model.StoragePool pool = null;
                                        if (storagePoolDict.ContainsKey(storagePool.PoolID))
                                        {
                                            pool = storagePoolDict[storagePool.PoolID];
                                        }

                                        ulong physicalSize = 0;
                                        ulong usage = 0;
                                        ulong phyUsage = 0;
                                        ulong consumedBlocks = 0;
                                        // Fills the four capacity outputs from the CIM pool. They
                                        // are stored as Int64, and Convert.ToInt64 throws if any
                                        // value exceeds long.MaxValue.
                                        SmisUtility.GetPoolCapacity(storagePool, out physicalSize, out usage, out phyUsage, out consumedBlocks);
                                        if (pool == null)
                                        {
                                            // 新規
                                            pool = new Model.StoragePool();
                                            pool.DiskArrayId = diskArray.Identifier;
                                            pool.PoolId = storagePool.PoolID;
                                            pool.Name = storagePool.ElementName;
                                            // The type is thin provisioning when
                                            // SmisUtility.IsThinPool says so, and a real pool
                                            // otherwise.
                                            pool.Type = SmisUtility.IsThinPool(storagePool) ? StoragePoolType.ThinProvisioningPool : StoragePoolType.RealPool;
                                            pool.RaidType = storagePool.GetRaidType();
                                            pool.Size = Convert.ToInt64(physicalSize);
                                            pool.Usage = Convert.ToInt64(usage);
                                            pool.PhysicalSize = Convert.ToInt64(phyUsage);
                                            pool.ConsumedSize = Convert.ToInt64(consumedBlocks);
                                            pool.ExtendedParameters["RawInstanceName"] = storagePool.InstanceName.ToXml();
                                            poolDao.Create(pool);

                                            SmisProviderLog.DebugLog(
                                                Name,
                                                DLevel.TRACE,
                                                String.Format(
                                                    "StoragePool which does not exist in CMDB is added[{0}].",
                                                    pool.Name));
                                        }
                                        else
                                        {
                                            // 更新
                                            pool.Name = storagePool.ElementName;
                                            // An existing pool has every collected field
                                            // overwritten; its PoolId and DiskArrayId stay as
                                            // stored.
                                            pool.Type = SmisUtility.IsThinPool(storagePool) ? StoragePoolType.ThinProvisioningPool : StoragePoolType.RealPool;
                                            pool.RaidType = storagePool.GetRaidType();
                                            pool.Size = Convert.ToInt64(physicalSize);
                                            pool.Usage = Convert.ToInt64(usage);
                                            pool.PhysicalSize = Convert.ToInt64(phyUsage);
                                            pool.ConsumedSize = Convert.ToInt64(consumedBlocks);
                                            pool.ExtendedParameters["RawInstanceName"] = storagePool.InstanceName.ToXml();
                                            poolDao.Update(pool);
                                        }
                                        // Created pools stay in the dictionary, so the volume loop
                                        // can link volumes to them and the clean-up keeps them.
                                        storagePoolDict[storagePool.PoolID] = pool;
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> StoragePool Count(Real)=[{0}]", storagePoolObjDict.Count));

                                    #endregion

                                    #region DiskVolume
                                    // 前情報
                                    Dictionary<string, Model.DiskVolume> volumeDict = new Dictionary<string, Model.DiskVolume>();
                                    // CMDB volumes keyed by the LUNName extended parameter, which
                                    // is set from the CIM volume Name when a volume is created.
                                    // That name is the key used everywhere below.
                                    foreach (Model.DiskVolume mDiskVolume in volDao.Enumerate(diskArray))
                                    {
                                        volumeDict.Add(mDiskVolume.ExtendedParameters["LUNName"], mDiskVolume);
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DiskVolume Count(DB)=[{0}]", volumeDict.Count));

                                    // ボリューム取得
                                    Dictionary<string, StorageVolumeObj> volumeObjDict = new Dictionary<string, StorageVolumeObj>();
                                    // Volumes are found only through the collected pools. A volume
                                    // not enumerated under any reported pool is absent from
                                    // volumeObjDict and is handled as gone in the clean-up.
                                    foreach (StoragePoolObj storagePool in storagePoolObjDict.Values)
                                    {
                                        Model.StoragePool pool = null;
                                        // Every pool in storagePoolObjDict was also stored in
                                        // storagePoolDict above, so this lookup yields the CMDB
                                        // pool the volume belongs to.
                                        if (storagePoolDict.ContainsKey(storagePool.PoolID))
                                        {
                                            pool = storagePoolDict[storagePool.PoolID];
                                        }
                                        foreach (StorageVolumeObj volume in storagePool.EnumerateStorageVolume())
                                        {
                                            // Add throws when the same volume name is reported
                                            // twice, for example under two pools.
                                            volumeObjDict.Add(volume.Name, volume);

                                            // ボリューム
                                            Model.DiskVolume diskVolume = null;
                                            if (volumeDict.ContainsKey(volume.Name))
                                            {
                                                diskVolume = volumeDict[volume.Name];
                                            }

                                            // Size in MiB is blocks times block size divided by
                                            // 1024*1024. For example, 2097152 blocks of 512 bytes
                                            // give 1073741824 bytes, which is 1024 MiB; the
                                            // integer division drops any partial MiB.
                                            ulong diskVolumeSize = volume.ConsumableBlocks * volume.BlockSize / (1024 * 1024);
                                            ulong consumedSize = 0;
                                            // Consumed size is collected only for thinly
                                            // provisioned volumes. It comes from the first
                                            // AllocatedFromStoragePool association's
                                            // SpaceConsumed, converted to MiB the same way; other
                                            // volumes store 0.
                                            if (volume.ThinlyProvisioned)
                                            {
                                                //DMTF準拠(EMC)
                                                IEnumerable<AllocatedFromStoragePoolObj> allocatedFromStoragePoolList = volume.EnumerateAllocatedFromStoragePool();
                                                foreach (AllocatedFromStoragePoolObj allocatedFromStoragePool in allocatedFromStoragePoolList)
                                                {
                                                    consumedSize = allocatedFromStoragePool.SpaceConsumed / (1024 * 1024);
                                                    break;
                                                }
                                            }

                                            // A new volume is a Manageable data disk with no
                                            // controller and not shared. Its DeviceID must parse
                                            // as an int, and its MiB size must fit in an Int32, or
                                            // the conversion throws and the collection for this
                                            // manager goes to the catch.
                                            if (diskVolume == null)
                                            {
                                                // 新規
                                                diskVolume = new Model.DiskVolume();
                                                diskVolume.Name = volume.ElementName;
                                                diskVolume.Number = int.Parse(volume.DeviceID);
                                                diskVolume.Type = DiskVolumeType.DataDisk;
                                                diskVolume.Size = Convert.ToInt32(diskVolumeSize);
                                                diskVolume.ConsumedSize = Convert.ToInt64(consumedSize);
                                                diskVolume.DiskArrayId = diskArray.Identifier;
                                                diskVolume.DiskControllerId = Guid.Empty;
                                                diskVolume.ManagedStatus = ManagedStatus.Manageable;
                                                diskVolume.ManagedSubStatus = ManagedSubStatus.None;
                                                diskVolume.UniqueId = volume.OtherIdentifyingInfo.ToLower();
                                                diskVolume.SharedFlag = false;
                                                diskVolume.ExtendedParameters["LUNName"] = volume.Name;
                                                diskVolume.ExtendedParameters["RawInstanceName"] = volume.InstanceName.ToXml();

                                                // A volume inherits its pool's tag string, and tags
                                                // are created only when that string is non-empty.
                                                string tagStr = "";
                                                if (pool != null)
                                                {
                                                    diskVolume.StoragePoolId = pool.Identifier;
                                                    tagStr = pool.Tag;
                                                }

                                                volDao.Create(diskVolume);

                                                // タグ設定
                                                if (!String.IsNullOrEmpty(tagStr))
                                                {
                                                    // The tags reference the volume's ElementId, read
                                                    // after volDao.Create has stored the volume.
                                                    IEnumerable<Model.Tag> mTags = Model.Tag.CreateFromKeywords(tagStr, diskVolume.ElementId, ElementType.DiskVolume);
                                                    foreach (Model.Tag mTag in mTags)
                                                    {
                                                        tagDao.Create(mTag);
                                                    }
                                                }

                                                // パーティション追加
                                                Model.DiskPartition part = new Model.DiskPartition();
                                                // Each new volume gets one partition record linked
                                                // by its ElementId. SpreadTagToVmsLun is then called
                                                // with the tag string even when that string is
                                                // empty.
                                                part.DiskVolumeId = diskVolume.ElementId;
                                                partsDao.Create(part);
                                                //vmsLun系のタグ付け
                                                StorageUtility.SpreadTagToVmsLun(t, tagStr, diskVolume);

                                                SmisProviderLog.DebugLog(
                                                    Name,
                                                    DLevel.TRACE,
                                                    String.Format(
                                                        "DiskVolume which does not exist in CMDB is added[{0}].",
                                                        diskVolume.Name));
                                            }
                                            else
                                            {
                                                // 更新
                                                diskVolume.Name = volume.ElementName;
                                                // On update, the name, number, type, size, consumed
                                                // size, unique ID and raw instance name are
                                                // refreshed. The LUNName key, managed status and
                                                // controller links stay as stored.
                                                diskVolume.Number = int.Parse(volume.DeviceID);
                                                diskVolume.Type = DiskVolumeType.DataDisk;
                                                diskVolume.Size = Convert.ToInt32(diskVolumeSize);
                                                diskVolume.ConsumedSize = Convert.ToInt64(consumedSize);
                                                diskVolume.UniqueId = volume.OtherIdentifyingInfo.ToLower();
                                                diskVolume.ExtendedParameters["RawInstanceName"] = volume.InstanceName.ToXml();
                                                // A volume the server reports again loses its
                                                // DeleteRequested sub-status. The XOR clears the bit
                                                // only because the test above shows it is set.
                                                if ((diskVolume.ManagedSubStatus & ManagedSubStatus.DeleteRequested) == ManagedSubStatus.DeleteRequested)
                                                {
                                                    diskVolume.ManagedSubStatus ^= ManagedSubStatus.DeleteRequested;
                                                    SmisProviderLog.DebugLog(
                                                        Name,
                                                        DLevel.TRACE,
                                                        String.Format(
                                                            Resources.TraceChangeManagedDiskVolume,
                                                            diskVolume.Name));
                                                }
                                                // The pool link is overwritten only when a CMDB pool
                                                // was found.
                                                if (pool != null)
                                                {
                                                    diskVolume.StoragePoolId = pool.Identifier;
                                                }
                                                volDao.Update(diskVolume);
                                            }
                                            // Newly created volumes enter the dictionary so the
                                            // controller linking and the clean-up see them.
                                            volumeDict[volume.Name] = diskVolume;
                                        }
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DiskVolume Count(Real)=[{0}]", volumeObjDict.Count));

                                    #endregion

                                    #region コントローラ・Host-Affinity

                                    // 前情報
                                    Dictionary<string, Model.DiskController> controllerDict = new Dictionary<string, Model.DiskController>();
                                    // CMDB controllers of this array keyed by Name, which may
                                    // differ from the CIM ElementName; RawControllerName keeps the
                                    // reported name for matching.
                                    foreach (Model.DiskController mDiskController in controllerDao.Enumerate(diskArray))
                                    {
                                        controllerDict.Add(mDiskController.Name, mDiskController);
                                    }
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DiskController Count(DB)=[{0}]", controllerDict.Count));

                                    List<ProtocolControllerObj> controllerList = new List<ProtocolControllerObj>();
                                    // Registered profiles are looked up in the manager's
                                    // namespace, so the client switches there for the Masking and
                                    // Mapping lookup and back to the system's namespace right
                                    // after. The enumerations that follow on this system depend on
                                    // that switch back.
                                    wbemProtocol.CIMNameSpace = wbemProtocol.DefaultNameSpace = targetManager.ExtendedParameters["Namespace"];
                                    RegisteredProfileObj mapping = RegisteredProfileObj.Get(wbemProtocol,
                                        "Masking and Mapping");

                                    wbemProtocol.CIMNameSpace = wbemProtocol.DefaultNameSpace = storageSystem.Namespace;

                                    // Without that profile, controllers come straight from the
                                    // system. With it, they come from the first controller
                                    // configuration service, and none are collected if the system
                                    // has no such service.
                                    if (mapping == null)
                                    {
                                        // Masking and Mappingのプロファイルが提供されていない
                                        // ProtocolControllerから直接取得
                                        controllerList.AddRange(storageSystem.EnumerateProtocolController());
                                    }
                                    else
                                    {
                                        // ControllerConfigurationServiceから取得
                                        ControllerConfigurationServiceObj controllerConfigurationService = null;
                                        foreach (ControllerConfigurationServiceObj cs in storageSystem.EnumerateControllerConfigurationService())
                                        {
                                            controllerConfigurationService = cs;
                                            break;
                                        }
                                        if (controllerConfigurationService != null)
                                        {
                                            controllerList.AddRange(controllerConfigurationService.EnumerateProtocolController());
                                        }
                                    }
                                    Dictionary<string, ProtocolControllerObj> collectDictionary = new Dictionary<string, ProtocolControllerObj>();
                                    foreach (ProtocolControllerObj controller in controllerList)
                                    {
                                        // Reported controllers keyed by ElementName; a repeated
                                        // ElementName makes Add throw.
                                        collectDictionary.Add(controller.ElementName, controller);

                                        // DB上に存在するか
                                        Model.DiskController diskController = null;
                                        if (controllerDict.ContainsKey(controller.ElementName))
                                        {
                                            diskController = controllerDict[controller.ElementName];
                                        }
                                        else
                                        {
                                            // Fallback: a CMDB controller whose name differs from
                                            // the reported one is still matched through its stored
                                            // RawControllerName.
                                            diskController = controllerDict.Select(x => x.Value).ToList().Find(dc =>
                                                dc.ExtendedParameters["RawControllerName"] == controller.ElementName);
                                        }

                                        // A new controller takes the reported ElementName as both
                                        // its Name and its RawControllerName.
                                        if (diskController == null)
                                        {
                                            diskController = new Model.DiskController();
                                            diskController.Name = controller.ElementName;
                                            diskController.DiskArrayId = diskArray.Identifier;
                                            diskController.ExtendedParameters["RawInstanceName"] = controller.InstanceName.ToXml();
                                            diskController.ExtendedParameters["RawControllerName"] = controller.ElementName;
                                            controllerDao.Create(diskController);

                                            SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("DiskController which does not exist in CMDB is added[{0}].", diskController.Name));
                                        }
                                        else
                                        {
                                            diskController.ExtendedParameters["RawInstanceName"] = controller.InstanceName.ToXml();
                                            diskController.ExtendedParameters["RawControllerName"] = controller.ElementName;
                                            controllerDao.Update(diskController);
                                        }
                                        // Keyed by the CMDB name, which for a controller matched
                                        // by raw name is not the ElementName. The clean-up
                                        // therefore checks both the name and RawControllerName.
                                        controllerDict[diskController.Name] = diskController;

                                        // 関連付け
                                        List<Model.DiskVolume> modelList = new List<Model.DiskVolume>(volDao.Enumerate(diskController));
                                        // Volumes linked to this controller are read before any
                                        // change. A volume the controller reports is linked only
                                        // if it is in volumeDict and not linked yet.
                                        List<StorageVolumeObj> collect = new List<StorageVolumeObj>(controller.EnumerateStorageVolume());
                                        foreach (StorageVolumeObj storageVolume in collect)
                                        {
                                            if (volumeDict.ContainsKey(storageVolume.Name))
                                            {
                                                // 既に関連付いている？
                                                Model.DiskVolume vol = modelList.Find(vol1 => vol1.ExtendedParameters["LUNName"] == storageVolume.Name);
                                                if (vol == null)
                                                {
                                                    // 未関連付
                                                    // 関連付け
                                                    volDao.Connect(diskController, volumeDict[storageVolume.Name], -1);
                                                    SmisProviderLog.DebugLog(
                                                        Name,
                                                        DLevel.TRACE,
                                                        String.Format("Controller and Volume are connected[{0}-{1}].",
                                                            diskController.Name, volumeDict[storageVolume.Name].Name));
                                                }
                                            }
                                        }
                                        // Re-read after the connects above, so any linked volume
                                        // whose LUNName the controller no longer reports is
                                        // unlinked.
                                        foreach (Model.DiskVolume vol in volDao.Enumerate(diskController))
                                        {
                                            StorageVolumeObj storageVolume = collect.Find(storageVolume1 => storageVolume1.Name == vol.ExtendedParameters["LUNName"]);
                                            if (storageVolume == null)
                                            {
                                                // 関連付解除
                                                volDao.Disconnect(diskController, new Model.DiskVolumeCollection() { vol });
                                                SmisProviderLog.DebugLog(
                                                    Name,
                                                    DLevel.TRACE,
                                                    String.Format("The relation of Controller and Volume is disconnected[{0}-{1}].",
                                                        diskController.Name, vol.Name));
                                            }
                                        }
                                        // 関連付け
                                        List<Model.Parts> hbaList = new List<Model.Parts>(hbaDao.Enumerate(PartsType.PortWwn));
                                        // hbaList holds every PortWwn part in the CMDB,
                                        // modelHbaList only the parts linked to this controller,
                                        // and collectHbaList the hardware IDs the controller
                                        // reports.
                                        List<Model.Parts> modelHbaList = new List<Model.Parts>(hbaDao.Enumerate(diskController));
                                        List<StorageHardwareIDObj> collectHbaList = new List<StorageHardwareIDObj>(controller.EnumerateStorageHardwareID());
                                        foreach (StorageHardwareIDObj hardwareID in collectHbaList)
                                        {
                                            Model.Parts parts = null;
                                            bool connect = true;
                                            {
                                                // HBAを取得
                                                string id = hardwareID.IDType == 2 ?
                                                    (new Regex("([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})")).Replace(hardwareID.StorageID, "$1-$2-$3-$4").ToUpper() :
                                                    hardwareID.StorageID;
                                                // Hardware IDs of IDType 2 are formatted like Fibre
                                                // Channel port addresses, as four hyphen-separated
                                                // groups of uppercase hex digits; other IDs are kept
                                                // as reported. The ID is matched against every
                                                // PortWwn part's address, ignoring case, and parts
                                                // without an address never match.
                                                parts = hbaList.Find(parts1 => parts1.Address != null ? parts1.Address.Equals(id, StringComparison.CurrentCultureIgnoreCase) : false);
                                                if (parts != null)
                                                {
                                                    // A part seen again loses its DeleteRequested
                                                    // sub-status. It is written back even when that flag
                                                    // was not set.
                                                    if ((parts.ManagedSubStatus & ManagedSubStatus.DeleteRequested) == ManagedSubStatus.DeleteRequested)
                                                    {
                                                        parts.ManagedSubStatus ^= ManagedSubStatus.DeleteRequested;
                                                        SmisProviderLog.DebugLog(
                                                            Name,
                                                            DLevel.TRACE,
                                                            String.Format(Resources.TraceChangeManagedHba, parts.Address));
                                                    }
                                                    hbaDao.Update(parts);
                                                    // HBAが収集されているか
                                                    Model.Parts parts2 = modelHbaList.Find(parts1 => parts1.Address != null ? parts1.Address.Equals(id, StringComparison.CurrentCultureIgnoreCase) : false);
                                                    // HBAがコントローラに関連付いているか
                                                    connect = parts2 == null;
                                                }
                                                else
                                                {
                                                    // No part has this address, so a new Manageable WWN
                                                    // part is created. It is appended to hbaList so that
                                                    // a repeated ID later in this controller's list
                                                    // reuses it, and connect stays true for it.
                                                    parts = new Model.Parts();
                                                    parts.Name = "WWN";
                                                    parts.Type = PartsType.PortWwn;
                                                    parts.Address = id;
                                                    parts.ManagedStatus = ManagedStatus.Manageable;
                                                    parts.ManagedSubStatus = ManagedSubStatus.None;
                                                    hbaDao.Create(parts);
                                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("HBA Parts which does not exist in CMDB is added[{0}].", parts.Address));
                                                    hbaList.Add(parts);
                                                }
                                            }
                                            // Links the part unless it was already linked. Adding
                                            // it to modelHbaList means a duplicate ID finds it
                                            // there and does not link it twice.
                                            if (connect)
                                            {
                                                hbaDao.Connect(diskController, new Model.PartsCollection() { parts });
                                                SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("Controller and Parts are connected[{0}-{1}].",
                                                    diskController.Name, parts.Address));
                                                modelHbaList.Add(parts);
                                            }
                                        }
                                        // HBAの関連付け解除
                                        foreach (Model.Parts parts in hbaDao.Enumerate(diskController))
                                        {
                                            // Linked parts without an address are never unlinked
                                            // here.
                                            if (parts.Address != null)
                                            {
                                                // Applies the same IDType 2 formatting to every
                                                // reported ID, so a linked part stays only if its
                                                // address equals one of them, ignoring case.
                                                StorageHardwareIDObj hardwareID = collectHbaList.Find(hardwareID1 =>
                                                {
                                                    string id1 = hardwareID1.IDType == 2 ?
                                                        (new Regex("([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})")).Replace(hardwareID1.StorageID, "$1-$2-$3-$4").ToUpper() :
                                                        hardwareID1.StorageID;
                                                    return id1.Equals(parts.Address, StringComparison.CurrentCultureIgnoreCase);
                                                });
                                                if (hardwareID == null)
                                                {
                                                    // すでに作成要求したHBAがもう一回呼ばれた場合はスキップ
                                                    if ((parts.ManagedSubStatus & ManagedSubStatus.CreateRequested) == ManagedSubStatus.CreateRequested &&
                                                        (parts.ManagedSubStatus & ManagedSubStatus.HbaDeleteRequested) == ManagedSubStatus.HbaDeleteRequested)
                                                    {
                                                        // A part carrying both CreateRequested and
                                                        // HbaDeleteRequested stays linked and is only
                                                        // logged.
                                                        SmisProviderLog.DebugLog(
                                                            Name,
                                                            DLevel.TRACE,
                                                            String.Format(
                                                                Resources.TraceDeletedHBASkip,
                                                                parts.Address));
                                                    }
                                                    else
                                                    {
                                                        // 関連付解除
                                                        hbaDao.Disconnect(diskController, new Model.PartsCollection() { parts });
                                                        SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("The relation of Controller and Parts is disconnected[{0}-{1}].",
                                                            diskController.Name, parts.Address));
                                                        // 他の関連が無い場合、HBAを削除する
                                                        bool delhba = hbaDao.TryDeleteHBA(parts);
                                                        // TryDeleteHBA reports whether the part was deleted;
                                                        // only a successful delete is logged.
                                                        if (delhba)
                                                        {
                                                            SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("Deleted HBA({0}).", parts.Address));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Number of controllers the server reported for this array.
                                    SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DiskController Count(Real)=[{0}]", collectDictionary.Count));

                                    #endregion

                                    #region ゴミを削除
                                    // コントローラ・Host-Affinity
                                    foreach (Model.DiskController diskController in controllerDict.Values)
                                    {
                                        // A CMDB controller is kept if either its name or its
                                        // RawControllerName is among the reported ElementNames. A
                                        // missing RawControllerName counts as not reported.
                                        if (!collectDictionary.ContainsKey(diskController.Name))//加工したコントローラ名からはずす
                                        {
                                            // はずされたら、存在しないので削除
                                            if (!diskController.ExtendedParameters.ContainsKey("RawControllerName") || !collectDictionary.ContainsKey(diskController.ExtendedParameters["RawControllerName"]))
                                            {//rawコントローラ名でも検索して、含まれない場合
                                                // b turns false when any linked part has both
                                                // CreateRequested and HbaDeleteRequested set; such a
                                                // controller is skipped rather than deleted.
                                                bool b = true;
                                                foreach (Model.Parts mHba in hbaDao.Enumerate(diskController))
                                                {
                                                    if ((mHba.ManagedSubStatus & ManagedSubStatus.CreateRequested) == ManagedSubStatus.CreateRequested &&
                                                        (mHba.ManagedSubStatus & ManagedSubStatus.HbaDeleteRequested) == ManagedSubStatus.HbaDeleteRequested)
                                                    {
                                                        b = false;
                                                        break;
                                                    }
                                                }
                                                if (!b)
                                                {
                                                    SmisProviderLog.DebugLog(
                                                        Name,
                                                        DLevel.TRACE,
                                                        String.Format(
                                                            Resources.TraceDeletedDiskControllerSkip,
                                                            diskController.Name));
                                                    continue;
                                                }

                                                controllerDao.Delete(diskController);
                                                SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("Controller which does not exist in diskarray is deleted[{0}].", diskController.Name));
                                            }
                                        }
                                    }
                                    // ボリューム
                                    foreach (Model.DiskVolume diskVol in volumeDict.Values)
                                    {
                                        // volumeDict also holds volumes created in this run. Those
                                        // are always in volumeObjDict, so they are never removed
                                        // here.
                                        if (!(volumeObjDict.ContainsKey(diskVol.ExtendedParameters["LUNName"])))
                                        {
                                            // はずされたら、存在しないので削除
                                            if (diskVol.ManagedStatus == ManagedStatus.CreateRequested)
                                            {
                                                // A missing volume whose managed status is
                                                // CreateRequested is not deleted; it gets
                                                // DeleteRequested added to its sub-status and is
                                                // updated. Every other missing volume is deleted.
                                                diskVol.ManagedSubStatus |= ManagedSubStatus.DeleteRequested;
                                                volDao.Update(diskVol);
                                            }
                                            else
                                            {
                                                volDao.Delete(diskVol);
                                                SmisProviderLog.DebugLog(
                                                    Name,
                                                    DLevel.TRACE,
                                                    String.Format(
                                                        "DiskVolume which does not exist in diskarray is deleted[{0}].",
                                                        diskVol.Name));
                                            }
                                        }
                                    }
                                    // ストレージプール
                                    foreach (Model.StoragePool pool in storagePoolDict.Values)
                                    {
                                        // Pools the server no longer reports are deleted outright,
                                        // without any status check.
                                        if (!(storagePoolObjDict.ContainsKey(pool.PoolId)))
                                        {
                                            // はずされたら、存在しないので削除
                                            poolDao.Delete(pool);
                                            SmisProviderLog.DebugLog(
                                                Name,
                                                DLevel.TRACE,
                                                String.Format(
                                                    "StoragePool which does not exist in diskarray is deleted[{0}].",
                                                    pool.Name));
                                        }
                                    }
                                    // DevicePort
                                    foreach (Model.DevicePort port in devicePortDict.Values)
                                    {
                                        // A port is kept only if its name matches the DeviceID of
                                        // a reported port that had a protocol endpoint.
                                        if (!(networkportDict.ContainsKey(port.Name)))
                                        {
                                            // はずされたら、存在しないので削除
                                            devicePortDao.Delete(port);
                                            SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format("DevicePort which does not exist in diskarray is deleted[{0}/{1}].", port.Name, port.PermanentAddress));
                                        }
                                    }

                                    // IOPS are collected only for SMIS-sourced arrays that have
                                    // the IOPS capability bit set.
                                    if ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS &&
                                        source == ManufacturerId.SMIS)
                                    {
                                        // Runs inside transaction t, before its commit below. The
                                        // two callbacks route IOPS messages to this provider's
                                        // debug log and to event notifications.
                                        StorageUtility.CollectIOPS(t, diskArray,
                                            (DLevel lvl, String msg, Exception e) =>
                                            {
                                                SmisProviderLog.DebugLog(this.Name, lvl, msg, e);
                                            },
                                            (level, msgFormat) =>
                                            {
                                                this.NotifyMessage(level, msgFormat);
                                            });
                                    }

                                    #endregion
                                }
                                // The count includes arrays skipped by the target filter.
                                SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(">>>> DiskArray Count(Real)=[{0}]", diskArraDict.Count));

                                // Arrays this manager had in the CMDB that the server no longer
                                // reports are deleted, except those whose managed status is
                                // CreateRequested.
                                foreach (Model.DiskArray mdisk in diskArryDict.Values)
                                {
                                    if (!(diskArraDict.ContainsKey(mdisk.SerialNumber)))
                                    {
                                        // はずされたら、存在しないので削除(create/updateで作成/更新要求したものは削除要求しない）
                                        if (mdisk.ManagedStatus != ManagedStatus.CreateRequested)
                                        {
                                            dao.Delete(mdisk);
                                            SmisProviderLog.DebugLog(
                                                Name,
                                                DLevel.TRACE,
                                                String.Format(
                                                    Resources.TraceDeletedDiskArray,
                                                    mdisk.Name,
                                                    targetManager.Url.ToString()));
                                        }
                                    }
                                }

                                // One commit per manager covers all array, port, pool, volume,
                                // controller, HBA and IOPS changes. Any exception before this
                                // point skips it.
                                t.Commit();
                                #endregion
                            }
                            catch (Exception e)
                            {
                                // Logs the failing manager's URL, then decides whether to stop the
                                // whole run or continue with the next manager.
                                SmisProviderLog.DebugLog(
                                    Name,
                                    DLevel.TRACE,
                                    String.Format("Collect failed. {0}", targetManager.Url.ToString()));
                                Exception ex = ParseException(Name, e);
                                // CmdbOperationException, and anything that is not a
                                // NotSupportedException, TimeoutException or OperationException,
                                // is rethrown after ParseException and ends Worker. Those three
                                // types only end this manager's collection, and the loop continues
                                // with the next one.
                                if (ex is CmdbOperationException ||
                                        !(ex is NotSupportedException || ex is TimeoutException || ex is OperationException))
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                }
                // Monitor.Enter sets this only once the lock is actually taken, so the finally
                // releases it only in that case.
                bool shareCmdbLockObj = false;

                try
                {
                    // Second locked phase, run after every manager has been processed. It calls
                    // StorageUtility.DeleteHBAWithDBCommit with a callback that writes to this
                    // provider's debug log.
                    Monitor.Enter(lockInstance = SmisProvider.OpeLockObj, ref shareCmdbLockObj);

                    //DB分登録し直し分のhbaを削除
                    StorageUtility.DeleteHBAWithDBCommit((DLevel lvl, String msg) =>
                        {
                            SmisProviderLog.DebugLog(this.Name, lvl, msg);
                        });

                    // Reads the registry value hbacheckincollect, which defaults to 1; any
                    // non-zero value turns on the access-control warning check.
                    int configCheck = StorageUtility.GetNumberFromRegistry("hbacheckincollect", 1);
                    if (configCheck != 0)
                    {
                        string settingList = "";
                        // targetManagers has at least one entry here, because the empty case
                        // returned earlier. The warning covers all SmisStorage managers when more
                        // than one was collected, the single manager when no array was targeted,
                        // and only the target array otherwise.
                        if (targetManagers.Count > 1)
                        {
                            settingList = StorageUtility.CreateWarningSettingMessage(ManagerType.SmisStorage);
                        }
                        else if (this.targetDiskArray == null)
                        {
                            settingList = StorageUtility.CreateWarningSettingMessage(targetManagers[0]);
                        }
                        else
                        {
                            settingList = StorageUtility.CreateWarningSettingMessage(this.targetDiskArray);
                        }
                        // A null or empty result means there is nothing to warn about.
                        if (!String.IsNullOrEmpty(settingList))
                        {
                            NotifyMessage(EventHistoryLevel.Warning,
                            Resources.WarningUnabletoAccessControl, settingList);
                        }
                    }
                }
                finally
                {
                    // Releases the lock only if Monitor.Enter took it.
                    if (shareCmdbLockObj)
                        Monitor.Exit(lockInstance);
                }

                SmisProviderLog.DebugLog(Name, DLevel.TRACE, String.Format(Resources.TraceCollectStorage, Resources.End));
            }
            catch (ThreadAbortException)
            {
                // A thread abort is logged as a cancellation and reported through
                // OperationCompleted with true and no exception.
                SmisProviderLog.DebugLog(Name, DLevel.TRACE, 
                    String.Format(Resources.TraceOperationCanceled, Name));
                OperationCompleted(true, null);
            }
            catch (Exception ex)
            {
                // Every other failure, including those rethrown from the collection catch, passes
                // through ParseException again before leaving Worker.
                throw ParseException(Name, ex);
            }
        }
    }
}
