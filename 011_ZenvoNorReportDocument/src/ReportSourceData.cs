/*
 * Gathers the configuration data behind one report from the configuration database within a single
 * transaction, and holds it in dictionaries and lists that report code reads afterwards. A caller
 * makes an empty instance with New, then calls one RetrieveData overload. For a group, it walks
 * the bottom groups, reads each server definition and its machine, and sorts machines into
 * virtualization hosts, guests and physical machines. It collects their disks into a storage table
 * shared across machines, then adds datastore settings, resource pools and machine profiles. For a
 * single machine it does the same for that machine alone. Group, path and monitoring-profile
 * lookups go through dictionaries that all helpers share, so a repeated identifier reuses the
 * stored result instead of reading again.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using DaoServerGroup = ZenvoNor.ConfigurationManagement.Dao.ServerGroup;
using DaoServerDefinition = ZenvoNor.ConfigurationManagement.Dao.ServerDefinition;
using DaoMachine = ZenvoNor.ConfigurationManagement.Dao.Machine;
using DaoManager = ZenvoNor.ConfigurationManagement.Dao.Manager;
using DaoMonitoringProfile = ZenvoNor.ConfigurationManagement.Dao.MonitoringProfile;
using DaoTag = ZenvoNor.ConfigurationManagement.Dao.Tag;
using DaoDiskVolume = ZenvoNor.ConfigurationManagement.Dao.DiskVolume;
using DaoDiskPartition = ZenvoNor.ConfigurationManagement.Dao.DiskPartition;
using DaoDatastoreSetting = ZenvoNor.ConfigurationManagement.Dao.DatastoreSetting;
using DaoResourcePoolCompound = ZenvoNor.ConfigurationManagement.Dao.ResourcePoolCompound;
using DaoMachineProfile = ZenvoNor.ConfigurationManagement.Dao.MachineProfile;
using DiskPartitionType = ZenvoNor.DiskType;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// Can only be built through New, because the constructor is private. Every collection starts
    /// empty, and the instance fills up only through one RetrieveData call.
    /// </summary>
    internal class ReportSourceData
    {
        public ReportType Type { get; private set; }
        public DateTime CreateTime { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
        public TimeSpan Period { get; private set; }
        public TimeSpan Interval { get; private set; }
        public Dictionary<Guid, ServerGroup> Groups { get; private set; }
        /// <summary>
        /// Keyed by machine identifier. Each entry is also placed in exactly one of VMServers, VMs
        /// or PMs, except host entries that SetupVMData creates, which go into neither.
        /// </summary>
        public Dictionary<Guid, MachineData> Machines { get; private set; }
        public List<MachineData> VMServers { get; private set; }
        public List<MachineData> VMs { get; private set; }
        public List<MachineData> PMs { get; private set; }
        /// <summary>
        /// Keyed by the disk's unique id, or by its identifier as a string when the unique id is
        /// empty. A volume with the same unique id on several machines therefore maps to one shared
        /// entry.
        /// </summary>
        public Dictionary<String, StorageData> Storages { get; private set; }
        public Dictionary<Guid, MonitoringProfile> MonitoringProfiles { get; private set; }
        /// <summary>
        /// Memo of full group paths with the leading double backslash removed, filled by
        /// GetGroupPath.
        /// </summary>
        public Dictionary<Guid, String> GroupPaths { get; private set; }
        public String TargetGroupPath { get; set; }
        public String TargetMachinePath { get; set; }
        /// <summary>
        /// Left null unless the report type is VMGroup or VMServerGroup, because only
        /// SetResourcePoolData assigns it during retrieval.
        /// </summary>
        public List<ResourcePoolData> ResourcePools { get; set; }
        /// <summary>
        /// Stays null when ResourcePools is null or empty, since SetMachineProfiles returns before
        /// loading it.
        /// </summary>
        public List<MachineProfile> PublicMachineProfiles { get; set; }

        private ReportSourceData()
        {
        }

        /// <summary>
        /// EndTime is derived as start plus period; for example, a start of midnight with a one-day
        /// period gives an end of the next midnight. Interval is only stored. ResourcePools,
        /// PublicMachineProfiles and both target paths are not set here.
        /// </summary>
        public static ReportSourceData New(ReportType type, DateTime createTime,
            DateTime startTime, TimeSpan period, TimeSpan interval)
        {
            return new ReportSourceData
            {
                Type = type,
                CreateTime = createTime,
                StartTime = startTime,
                EndTime = startTime + period,
                Period = period,
                Interval = interval,
                Groups = new Dictionary<Guid, ServerGroup>(),
                Machines = new Dictionary<Guid, MachineData>(),
                VMServers = new List<MachineData>(),
                VMs = new List<MachineData>(),
                PMs = new List<MachineData>(),
                Storages = new Dictionary<String, StorageData>(),
                MonitoringProfiles = new Dictionary<Guid, MonitoringProfile>(),
                GroupPaths = new Dictionary<Guid, String>()
            };
        }

        /// <summary>
        /// Opens one transaction, runs the whole retrieval inside it and disposes it afterwards, so
        /// every DAO read shares that session.
        /// </summary>
        public void RetrieveData(ServerGroup group)
        {
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                RetrieveData(group, session);
            }
        }

        public void RetrieveData(Machine machine)
        {
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                RetrieveData(machine, session);
            }
        }

        /// <summary>
        /// Stores the target group first, so lookups by its identifier return this same object.
        /// Bottom groups are read directly. Tenant groups are expanded to every bottom group
        /// beneath them, and VMGroup reports skip their datastore settings. Any other group type
        /// throws. Resource pools must be set before SetMachineProfiles, which returns early when
        /// ResourcePools is null or empty.
        /// </summary>
        private void RetrieveData(ServerGroup group, Transaction session)
        {
            Groups[group.Identifier] = group;
            TargetGroupPath = GetGroupPath(group, session);
            if (TargetGroupPath == null)
            {
                throw new ArgumentException(
                    String.Format("unknown group path : {0}", group.Name)
                );
            }

            if (group.Type == ServerGroupType.Bottom)
            {
                RetrieveMachineData(group, session);
                // Runs after the machines are read because it returns at once when Storages is
                // empty and can only match storages already collected.
                SetDatastoreSettings(group, session);
            }
            else if (group.Type == ServerGroupType.Tenant)
            {
                var daoSg = session.GetDao<DaoServerGroup>();
                foreach (ServerGroup sg in daoSg.EnumerateSubGroupAll(group, ServerGroupType.Bottom))
                {
                    Groups[sg.Identifier] = sg;
                    RetrieveMachineData(sg, session);
                    if (Type != ReportType.VMGroup)
                    {
                        SetDatastoreSettings(sg, session);
                    }
                }
            }
            else
            {
                throw new ArgumentException(
                    String.Format("not supported group type {0}", group.Type)
                );
            }
            SetResourcePoolData(group, session);
            SetMachineProfiles(session);
        }

        /// <summary>
        /// The owner group is null when the machine has no server definition. In that case
        /// SetGroupProperties returns at once, so no paths or monitoring profile are set.
        /// TargetMachinePath then stays null as well.
        /// </summary>
        private void RetrieveData(Machine machine, Transaction session)
        {
            var daoSg = session.GetDao<DaoServerGroup>();
            var daoSd = session.GetDao<DaoServerDefinition>();

            ServerDefinition sd = daoSd.Read(machine);
            ServerGroup sg = (sd != null) ? daoSg.Read(sd.OwnerGroupId) : null;
            RetrieveMachineData(machine, sd, sg, session);
            MachineData data;
            if (Machines.TryGetValue(machine.Identifier, out data))
            {
                TargetMachinePath = data.RunningHostPath;
            }
            SetDatastoreSettings(sd, session);
            // Empties the group table that the lookups above filled, so after a machine retrieval
            // Groups holds no entries.
            Groups.Clear();
        }

        /// <summary>
        /// Skips definitions with an empty machine id and those whose machine record cannot be
        /// read, so only existing machines are recorded.
        /// </summary>
        private void RetrieveMachineData(ServerGroup group, Transaction session)
        {
            var daoMachine = session.GetDao<DaoMachine>();
            var daoSd = session.GetDao<DaoServerDefinition>();
            foreach (ServerDefinition sd in daoSd.Enumerate(group))
            {
                if (sd.MachineId == Guid.Empty)
                {
                    continue;
                }
                Machine machine = daoMachine.Read(sd.MachineId);
                if (machine != null)
                {
                    RetrieveMachineData(machine, sd, group, session);
                }
            }
        }

        /// <summary>
        /// When a tenant spans several bottom groups, a guest may already have been registered
        /// through its host's guest list in an earlier group. The guard keeps that linked entry.
        /// Any other existing entry is replaced by the new one. Hosts and physical machines get
        /// storage data, while guests get none here.
        /// </summary>
        private void RetrieveMachineData(Machine machine, ServerDefinition sdef,
            ServerGroup group, Transaction session)
        {
            MachineData existing;
            if (Machines.TryGetValue(machine.Identifier, out existing) && existing.VMServer != null)
            {
                // Already registered as a guest through its host's guest list.
                return;
            }
            MachineData mdata = MachineData.New(machine, sdef);
            Machines[machine.Identifier] = mdata;
            SetGroupProperties(mdata, group, session);
            SetTags(mdata, session);

            if (mdata.IsVMServer)
            {
                SetupVMServerData(mdata, session);
                VMServers.Add(mdata);
                AddStorageData(mdata, session);
            }
            else if (mdata.IsVM)
            {
                SetupVMData(mdata, session);
                VMs.Add(mdata);
            }
            else
            {
                PMs.Add(mdata);
                AddStorageData(mdata, session);
            }
        }

        /// <summary>
        /// The guest list is reset to empty first, so a host without a manager still ends up with
        /// an empty list rather than null. Guests found here take their paths from their own
        /// definition through the owner-lookup overload. They may lie outside the group being read.
        /// </summary>
        private void SetupVMServerData(MachineData vmsdata, Transaction session)
        {
            var daoMachine = session.GetDao<DaoMachine>();
            var daoManager = session.GetDao<DaoManager>();
            var daoSd = session.GetDao<DaoServerDefinition>();

            vmsdata.VMs = new List<MachineData>();

            Manager manager = daoManager.Find(vmsdata.Machine);
            if (manager == null)
            {
                return;
            }

            foreach (Machine machine in daoMachine.Enumerate(manager))
            {
                MachineData data;
                // A guest already in VMs is only linked to this host. A guest that is known in
                // Machines but not in VMs is replaced by a fresh entry below.
                if (Machines.TryGetValue(machine.Identifier, out data) && VMs.Contains(data))
                {
                    // Already registered through the VM branch: linked to this host, not added twice.
                    data.VMServer = vmsdata;
                    vmsdata.VMs.Add(data);
                    continue;
                }
                data = MachineData.New(
                    machine, daoSd.Read(machine));
                Machines[machine.Identifier] = data;
                SetGroupProperties(data, session);
                SetTags(data, session);
                data.VMServer = vmsdata;
                vmsdata.VMs.Add(data);
                VMs.Add(data);
            }
        }

        /// <summary>
        /// Looks through the VM's managers for the first installed machine that can be read and is
        /// a host, links the VM to it, then stops. Managers with an empty installed machine id, and
        /// machines that cannot be read, are skipped.
        /// </summary>
        private void SetupVMData(MachineData vmdata, Transaction session)
        {
            var daoMachine = session.GetDao<DaoMachine>();
            var daoManager = session.GetDao<DaoManager>();
            var daoSd = session.GetDao<DaoServerDefinition>();

            foreach (Manager manager in daoManager.Enumerate(vmdata.Machine))
            {
                if (manager.InstalledMachineId == Guid.Empty)
                {
                    continue;
                }

                Machine machine = daoMachine.Read(manager.InstalledMachineId);
                if (machine == null)
                {
                    continue;
                }

                MachineData data = null;
                // The search only looks at hosts already linked from entries in VMs. That way,
                // several guests of one host share a single host entry.
                foreach (MachineData mdata in VMs)
                {
                    MachineData pdata = mdata.VMServer;
                    if (pdata != null && pdata.Machine.Identifier == machine.Identifier)
                    {
                        data = pdata;
                        break;
                    }
                }

                if (data == null)
                {
                    // A host built here is not added to Machines or VMServers. It exists only as
                    // this VM's VMServer link.
                    data = MachineData.New(machine, daoSd.Read(machine));
                    if (!data.IsVMServer)
                    {
                        continue;
                    }
                    data.VMs = new List<MachineData>();
                }

                data.VMs.Add(vmdata);
                vmdata.VMServer = data;
                break;
            }
        }

        /// <summary>
        /// A running group of the Member subtype shares the owner's path; otherwise the running
        /// group's name is appended to it. For example, owner path A\B with running group C gives
        /// A\B\C, and host name h1 then gives A\B\C\h1. Each early return leaves the paths and the
        /// monitoring profile unset.
        /// </summary>
        private void SetGroupProperties(MachineData mdata, ServerGroup owner, Transaction session)
        {
            if (owner == null)
            {
                return;
            }

            ServerDefinition sd = mdata.ServerDefinition;
            if (sd == null)
            {
                return;
            }

            ServerGroup running = GetRunningGroup(sd, session);
            if (running == null)
            {
                return;
            }
            String ownerPath = GetGroupPath(owner, session);
            mdata.RunningGroupPath = (running.SubType == ServerGroupSubType.Member) ?
                ownerPath : String.Join("\\", ownerPath, running.Name);
            mdata.RunningHostPath = String.Join("\\", mdata.RunningGroupPath, sd.HostName);
            SetMonitoringProfile(mdata, owner, running, sd, session);
        }

        /// <summary>
        /// Used for machines found through a host's manager, where the owner group is unknown and
        /// is taken from the definition. For a non-member running group, the running group's own
        /// full path is used rather than owner path plus name.
        /// </summary>
        private void SetGroupProperties(MachineData mdata, Transaction session)
        {
            ServerDefinition sd = mdata.ServerDefinition;
            if (sd == null)
            {
                return;
            }

            ServerGroup owner = GetOwnerGroup(sd, session);
            if (owner == null)
            {
                return;
            }

            ServerGroup running = GetRunningGroup(sd, session);
            if (running == null)
            {
                return;
            }
            mdata.RunningGroupPath = (running.SubType == ServerGroupSubType.Member) ?
                GetGroupPath(owner, session) : GetGroupPath(running, session);
            mdata.RunningHostPath = String.Join("\\", mdata.RunningGroupPath, sd.HostName);
            SetMonitoringProfile(mdata, owner, running, sd, session);
        }

        /// <summary>
        /// The database path starts with two backslashes, which are removed before caching; for
        /// example, \\A\B becomes A\B. Later calls for the same group identifier return the cached
        /// string without a read.
        /// </summary>
        private String GetGroupPath(ServerGroup group, Transaction session)
        {
            String path;
            if (GroupPaths.TryGetValue(group.Identifier, out path))
            {
                return path;
            }

            var daoSg = session.GetDao<DaoServerGroup>();
            path = daoSg.GetFullPath(group);
            path = path.StartsWith(@"\\") ? path.Substring(2) : path;
            GroupPaths[group.Identifier] = path;
            return path;
        }

        /// <summary>
        /// A group that cannot be read is cached as null. Later lookups of the same id then return
        /// null from the table without reading again.
        /// </summary>
        private ServerGroup GetOwnerGroup(ServerDefinition sd, Transaction session)
        {
            if (sd.OwnerGroupId == Guid.Empty)
            {
                return null;
            }

            ServerGroup group;
            if (Groups.TryGetValue(sd.OwnerGroupId, out group))
            {
                return group;
            }

            group = session.GetDao<DaoServerGroup>().Read(sd.OwnerGroupId);
            Groups[sd.OwnerGroupId] = group;
            return group;
        }

        /// <summary>
        /// Caches null results the same way GetOwnerGroup does, using the same shared Groups table.
        /// </summary>
        private ServerGroup GetRunningGroup(ServerDefinition sd, Transaction session)
        {
            if (sd.RunningGroupId == Guid.Empty)
            {
                return null;
            }

            ServerGroup group;
            if (Groups.TryGetValue(sd.RunningGroupId, out group))
            {
                return group;
            }

            group = session.GetDao<DaoServerGroup>().Read(sd.RunningGroupId);
            Groups[sd.RunningGroupId] = group;
            return group;
        }

        /// <summary>
        /// Precedence runs from a profile on the definition itself, to the running group's profile
        /// (skipped for Member subtypes), to the owner group's profile. The result is null when
        /// none of the three exists.
        /// </summary>
        private void SetMonitoringProfile(MachineData mdata, ServerGroup owner, ServerGroup running,
            ServerDefinition sd, Transaction session)
        {
            var daoMp = session.GetDao<DaoMonitoringProfile>();
            mdata.MonitoringProfile = daoMp.ReadByTargetId(sd.Identifier);
            if (mdata.MonitoringProfile != null)
            {
                return;
            }

            if (running.SubType != ServerGroupSubType.Member)
            {
                mdata.MonitoringProfile = GetMonitoringProfile(running, session);
                if (mdata.MonitoringProfile != null)
                {
                    return;
                }
            }
            mdata.MonitoringProfile = GetMonitoringProfile(owner, session);
        }

        /// <summary>
        /// Caches per group identifier, null included, so a group without a profile is read only
        /// once. Profiles read directly for a definition are not cached here.
        /// </summary>
        private MonitoringProfile GetMonitoringProfile(ServerGroup group, Transaction session)
        {
            var daoMp = session.GetDao<DaoMonitoringProfile>();
            MonitoringProfile profile;
            if (!MonitoringProfiles.TryGetValue(group.Identifier, out profile))
            {
                profile = daoMp.ReadByTargetId(group.Identifier);
                MonitoringProfiles[group.Identifier] = profile;
            }
            return profile;
        }

        /// <summary>
        /// Tags stays null for a machine without tags, because the set is created only when the
        /// first tag arrives.
        /// </summary>
        private void SetTags(MachineData mdata, Transaction session)
        {
            var daoTag = session.GetDao<DaoTag>();
            foreach (Tag tag in daoTag.Enumerate(mdata.Machine.Identifier))
            {
                if (mdata.Tags == null)
                {
                    mdata.Tags = new HashSet<String>();
                }
                mdata.Tags.Add(tag.Keyword);
            }
        }

        /// <summary>
        /// Disks are copied into a list because they are walked twice. The first pass takes array
        /// disks with a positive size and a unique id, sharing them across machines through
        /// Storages and reading their tags once. The second pass takes local non-CD-ROM disks.
        /// Array disks that fail the first pass's checks are not picked up by either pass.
        /// </summary>
        private void AddStorageData(MachineData mdata, Transaction session)
        {
            var daoDv = session.GetDao<DaoDiskVolume>();
            var daoDp = session.GetDao<DaoDiskPartition>();

            var disks = new List<DiskVolume>(daoDv.Enumerate(mdata.Machine));
            var unitStorages = new Dictionary<String, StorageData>();

            foreach (DiskVolume disk in disks)
            {
                if (disk.DiskArrayId == Guid.Empty ||
                    disk.Size <= 0 || String.IsNullOrEmpty(disk.UniqueId))
                {
                    continue;
                }
                StorageData data;
                if (!Storages.TryGetValue(disk.UniqueId, out data))
                {
                    data = StorageData.New(disk);
                    SetTags(data, disk.Identifier, session);
                    Storages[disk.UniqueId] = data;
                }
                unitStorages[disk.UniqueId] = data;
            }

            foreach (DiskVolume disk in disks)
            {
                if (disk.DiskArrayId != Guid.Empty || disk.Type == DiskVolumeType.CdRom)
                {
                    continue;
                }

                // Only the first partition of each local disk is used.
                DiskPartition dp = null;
                foreach (DiskPartition p in daoDp.Enumerate(disk))
                {
                    dp = p;
                    break;
                }

                String id = String.IsNullOrEmpty(disk.UniqueId) ? disk.Identifier.ToString() : disk.UniqueId;
                StorageData data;
                // Lookup runs from this machine's set, to the shared table, to a new entry. A new
                // entry is made only when the disk has a positive size or its first partition
                // passes IsValidDiskPartition, so an empty disk with no usable partition is
                // dropped.
                if (unitStorages.TryGetValue(id, out data))
                {
                    SetDiskPartition(data, dp, session);
                }
                else if (Storages.TryGetValue(id, out data))
                {
                    SetDiskPartition(data, dp, session);
                    unitStorages[id] = data;
                }
                else if (disk.Size > 0 || IsValidDiskPartition(dp))
                {
                    data = StorageData.New(disk);
                    SetDiskPartition(data, dp, session);
                    Storages[id] = data;
                    unitStorages[id] = data;
                }
            }

            // The machine ends up with its own list of storages, which may share entries with
            // other machines through Storages.
            mdata.Storages = new List<StorageData>(unitStorages.Values);
        }

        /// <summary>
        /// The first partition attached to a storage is kept, and later ones are ignored. The
        /// partition's tags are merged into the storage's tag set.
        /// </summary>
        private void SetDiskPartition(StorageData sdata, DiskPartition dp, Transaction session)
        {
            if (dp == null)
            {
                return;
            }

            if (sdata.DiskPartition != null)
            {
                return;
            }
            sdata.DiskPartition = dp;
            SetTags(sdata, dp.Identifier, session);
        }

        /// <summary>
        /// Adds to the existing set, so the disk's tags and the partition's tags end up together.
        /// The set stays null when there are none.
        /// </summary>
        private void SetTags(StorageData sdata, Guid id, Transaction session)
        {

            var daoTag = session.GetDao<DaoTag>();
            foreach (Tag tag in daoTag.Enumerate(id))
            {
                if (sdata.Tags == null)
                {
                    sdata.Tags = new HashSet<String>();
                }
                sdata.Tags.Add(tag.Keyword);
            }
        }

        private bool IsValidDiskPartition(DiskPartition dp)
        {
            if (dp == null)
            {
                return false;
            }
            // A partition counts as valid when its size is positive or its type has the Border
            // flag set. The flag is tested as a bit mask, so other flags may be set too.
            return (dp.Size > 0 || (dp.Type & DiskPartitionType.Border) == DiskPartitionType.Border);
        }

        /// <summary>
        /// Returns when no storages were collected, because there would be nothing to match the
        /// settings against.
        /// </summary>
        private void SetDatastoreSettings(ServerGroup group, Transaction session)
        {
            if (Storages.Count <= 0)
            {
                return;
            }
            var daoDss = session.GetDao<DaoDatastoreSetting>();
            SetDatastoreSettings(daoDss.Enumerate(group));
        }

        private void SetDatastoreSettings(ServerDefinition sdef, Transaction session)
        {
            if (Storages.Count <= 0)
            {
                return;
            }
            var daoDss = session.GetDao<DaoDatastoreSetting>();
            SetDatastoreSettings(daoDss.Enumerate(sdef));
        }

        /// <summary>
        /// Every datastore storage whose partition name equals a setting's name gets that setting.
        /// If several settings share a name, the last one enumerated wins.
        /// </summary>
        private void SetDatastoreSettings(IEnumerable<DatastoreSetting> dss)
        {
            foreach (DatastoreSetting ds in dss)
            {
                foreach (StorageData sd in Storages.Values)
                {
                    if (sd.IsDatastore && (sd.DiskPartition.Name == ds.Name))
                    {
                        sd.DatastoreSetting = ds;
                    }
                }
            }
        }

        /// <summary>
        /// VMGroup reports get a flat list of assigned pools gathered through the group tree.
        /// VMServerGroup reports get a single top capacity pool with its direct children. The
        /// children's own SubResourcePools stay unset. Other report types leave ResourcePools
        /// untouched.
        /// </summary>
        private void SetResourcePoolData(ServerGroup group, Transaction session)
        {
            // リソースプールは、仮想環境グループと仮想サーバグループで需要
            if (Type == ReportType.VMGroup)
            {
                ResourcePools = GetAssignedResourcePools(group, session);
                return;
            }
            if (Type != ReportType.VMServerGroup)
            {
                return;
            }

            var daoRpc = session.GetDao<DaoResourcePoolCompound>();

            ResourcePoolCompound top = daoRpc.GetResourceCapacity(group);
            if (top == null)
            {
                return;
            }
            ResourcePoolData topdata = ResourcePoolData.New(ResourceUtility.GetResourcePoolSummary(top, session));
            topdata.AssignedGroup = GetAssignedGroup(top, session);
            topdata.SubResourcePools = new List<ResourcePoolData>();

            foreach (ResourcePoolCompound rpc in daoRpc.Enumerate(top))
            {
                ResourcePoolData data = ResourcePoolData.New(ResourceUtility.GetResourcePoolSummary(rpc, session));
                data.AssignedGroup = GetAssignedGroup(rpc, session);
                data.ParentResourcePool = topdata;
                topdata.SubResourcePools.Add(data);
            }
            // The list is replaced only after a top pool is found. When none exists, ResourcePools
            // keeps its previous value.
            ResourcePools = new List<ResourcePoolData>();
            ResourcePools.Add(topdata);
        }

        /// <summary>
        /// 指定したリソースプールが含まれる VM リソースプールを一覧します。
        /// </summary>
        /// <param name="group">リソースプールグループ。</param>
        /// <param name="session">データベーストランザクション。</param>
        /// <returns>
        /// group にて指定した VM リソースプールの一覧を示す System.Collections.Generic.List<ResourcePoolData>。
        /// </returns>
        private List<ResourcePoolData> GetAssignedResourcePools(ServerGroup group, Transaction session)
        {
            // A single visited set is shared by the whole recursion, so each pool appears at most
            // once across all groups.
            return GetAssignedResourcePools(group, new HashSet<Guid>(), session, 0);
        }

        /// <summary>
        /// Collects the pools assigned to this group plus the group's own resource pool, then
        /// recurses into non-member child groups. Past a group depth of 256, the pools at that
        /// level are still read but no child groups are visited. Pool nesting is capped separately,
        /// starting again from depth 0 on each call.
        /// </summary>
        private List<ResourcePoolData> GetAssignedResourcePools(ServerGroup group, HashSet<Guid> rpcIds,
            Transaction session, int depth)
        {
            var daoRpc = session.GetDao<DaoResourcePoolCompound>();
            var compounds = new List<ResourcePoolCompound>(daoRpc.EnumerateAssigned(group));
            ResourcePoolCompound self = daoRpc.Read(group.ResourceGroupId);
            if (self != null)
            {
                compounds.Add(self);
            }
            List<ResourcePoolData> pools = GetResourcePoolData(compounds, rpcIds, session, 0);
            if (depth > 256)
            {
                return pools;
            }
            var daoSg = session.GetDao<DaoServerGroup>();
            foreach (ServerGroup sg in daoSg.Enumerate(group))
            {
                if (sg.SubType == ServerGroupSubType.Member)
                {
                    continue;
                }
                List<ResourcePoolData> r = GetAssignedResourcePools(sg, rpcIds, session, depth + 1);
                if (r.Count > 0)
                {
                    pools.AddRange(r);
                }
            }
            return pools;
        }

        /// <summary>
        /// 指定したリソースプールの構造情報を返します。
        /// </summary>
        /// <remarks>
        /// 子リソースプールはトップから子孫へ再帰的に探索していきます。
        /// </remarks>
        /// <param name="rpcs">割り当てのあるリソースプールの一覧。</param>
        /// <param name="rpcIds">探索済みのリソース ID を格納します。</param>
        /// <param name="session">データベーストランザクション。</param>
        /// <param name="depth">現在の探索階層。</param>
        /// <returns>
        /// rpcs のリソースプールの情報を示す System.Collections.Generic.List<ResourcePoolData>。
        /// </returns>
        private List<ResourcePoolData> GetResourcePoolData(IEnumerable<ResourcePoolCompound> rpcs,
            HashSet<Guid> rpcIds, Transaction session, int depth)
        {
            // Because rpcIds is shared, a pool already placed under one parent is skipped
            // everywhere else. Beyond 256 nesting levels an empty list is returned. For example, a
            // call at depth 257 yields nothing, so the pool at depth 256 gets an empty
            // SubResourcePools.
            var pools = new List<ResourcePoolData>();
            if (depth > 256)
            {
                return pools;
            }
            var daoRpc = session.GetDao<DaoResourcePoolCompound>();
            foreach (ResourcePoolCompound rpc in rpcs)
            {
                if (rpcIds.Contains(rpc.Identifier))
                {
                    continue;
                }
                rpcIds.Add(rpc.Identifier);

                ResourcePoolData data = ResourcePoolData.New(
                    ResourceUtility.GetResourcePoolSummary(rpc, session));
                data.AssignedGroup = GetAssignedGroup(rpc, session);
                data.SubResourcePools = GetResourcePoolData(daoRpc.Enumerate(rpc), rpcIds, session, depth + 1);

                pools.Add(data);
            }
            return pools;
        }

        /// <summary>
        /// Only the first assigned group is used. A group already in Groups is returned as that
        /// cached object, so the same identifier maps to one instance.
        /// </summary>
        private ServerGroup GetAssignedGroup(ResourcePoolCompound rpc, Transaction session)
        {
            var daoSg = session.GetDao<DaoServerGroup>();
            foreach (ServerGroup sg in daoSg.EnumerateAssigned(rpc))
            {
                ServerGroup cached;
                if (Groups.TryGetValue(sg.Identifier, out cached))
                {
                    return cached;
                }
                Groups[sg.Identifier] = sg;
                return sg;
            }
            return null;
        }

        /// <summary>
        /// Loads the public profiles, then attaches group profiles to each top-level pool and to
        /// its direct sub-pools only. Deeper nested pools from the VMGroup path get none. A
        /// per-call cache lets a group assigned to several pools be read once and share one list.
        /// </summary>
        private void SetMachineProfiles(Transaction session)
        {
            if (ResourcePools == null)
            {
                return;
            }
            if (ResourcePools.Count <= 0)
            {
                return;
            }
            var daoMp = session.GetDao<DaoMachineProfile>();

            PublicMachineProfiles = new List<MachineProfile>();
            foreach (MachineProfile mp in daoMp.EnumeratePublicResource())
            {
                PublicMachineProfiles.Add(mp);
            }

            if (Type == ReportType.VMGroup || Type == ReportType.VMServerGroup)
            {
                var cache = new Dictionary<Guid, List<MachineProfile>>();
                foreach (ResourcePoolData data in ResourcePools)
                {
                    if (data.AssignedGroup != null)
                    {
                        data.MachineProfiles = GetMachineProfiles(data.AssignedGroup, cache, session);
                    }
                    if (data.SubResourcePools != null)
                    {
                        foreach (ResourcePoolData sub in data.SubResourcePools)
                        {
                            if (sub.AssignedGroup != null)
                            {
                                sub.MachineProfiles = GetMachineProfiles(sub.AssignedGroup, cache, session);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null result is cached too, so a group without profiles is not read again within the
        /// same SetMachineProfiles call.
        /// </summary>
        private List<MachineProfile> GetMachineProfiles(ServerGroup group, Dictionary<Guid, List<MachineProfile>> cache,
            Transaction session)
        {
            List<MachineProfile> mps; 
            if (cache.TryGetValue(group.Identifier, out mps))
            {
                return mps;
            }
            mps = GetMachineProfiles(group, session);
            cache[group.Identifier] = mps;
            return mps;
        }

        /// <summary>
        /// テナントとそのテナントに所属するサブグループが計算機プロファイルを
        /// 使っている場合、その情報を返します。
        /// </summary>
        /// <param name="group">テナントを示すグループ自身。</param>
        /// <param name="session">データベーストランザクション。</param>
        /// <returns>
        /// group にて指定したテナントグループと子サーバグループが使っている
        /// 計算機プロファイルを示す System.Collections.Generic.List<MachineProfile>。
        /// 計算機プロファイルが一つもない場合は null。
        /// </returns>
        private List<MachineProfile> GetMachineProfiles(ServerGroup group, Transaction session)
        {
            var daoSg = session.GetDao<DaoServerGroup>();
            var daoMp = session.GetDao<DaoMachineProfile>();

            var profiles = new List<MachineProfile>();

            // テナントのプロファイル
            foreach (MachineProfile mp in daoMp.EnumerateInTenant(group, ResourcePoolType.Private))
            {
                profiles.Add(mp);
            }

            // テナント配下のグループの計算機プロファイル
            foreach (ServerGroup sg in daoSg.EnumerateSubGroupAll(group, ServerGroupType.Group))
            {
                // The profile name is overwritten on the object that was read: the subgroup's name
                // for its own profile, and subgroup/member for member groups, such as G1/M2.
                // Profiles without a computer system profile are skipped.
                MachineProfile mp = daoMp.GetMachineProfile(sg);
                if (mp != null)
                {
                    if (mp.ComputerSystemProfile != null)
                    {
                        mp.ComputerSystemProfile.ProfileName = sg.Name;
                        profiles.Add(mp);
                    }
                }

                // Only direct children of each subgroup are visited, and children of the Member
                // subtype are skipped.
                foreach (ServerGroup member in daoSg.Enumerate(sg))
                {
                    if (member.SubType == ServerGroupSubType.Member)
                    {
                        continue;
                    }
                    mp = daoMp.GetMachineProfile(member);
                    if (mp == null || mp.ComputerSystemProfile == null)
                    {
                        continue;
                    }
                    mp.ComputerSystemProfile.ProfileName = String.Format("{0}/{1}", sg.Name, member.Name);
                    profiles.Add(mp);
                }
            }

            return (profiles.Count > 0) ? profiles : null;
        }
    }
}
