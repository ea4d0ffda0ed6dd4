using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// The profiles that a group, server definition or machine (the target) is given: a profile
    /// row names its target in TargetId, else TBL_&lt;profile&gt;Relation (&lt;profile&gt;Id, TargetId)
    /// relates them.
    /// </summary>
    public abstract class ProfileDaoBase<T> : TableDaoBase<T> where T : Model.ModelBase, new()
    {
        /// <summary>The profile of the target, or null.</summary>
        public T ReadByTargetId(Guid targetId)
        {
            if (ColumnsOf(TableName).Contains("TargetId"))
            {
                return Query("TargetId = @p0", targetId).FirstOrDefault();
            }
            return Query(string.Format("Identifier IN (SELECT {0}Id FROM TBL_{0}Relation WHERE TargetId = @p0)", ModelName), targetId).FirstOrDefault();
        }

        /// <summary>The profiles of the tenant of the group, of the resource pool type.</summary>
        public IEnumerable<T> EnumerateInTenant(Model.ServerGroup group, ResourcePoolType type)
        {
            return Query("TenantId = @p0 AND ResourcePoolType = @p1", group.TenantId, type);
        }

        /// <summary>The profiles that belong to no tenant.</summary>
        public IEnumerable<T> EnumeratePublicResource()
        {
            return Query("TenantId IS NULL OR TenantId = ''");
        }

        public virtual T GetMachineProfile(Model.ModelBase target)
        {
            return ReadByTargetId(target.ElementId);
        }

        public T GetCustomProfile(Model.ModelBase target)
        {
            return ReadByTargetId(target.ElementId);
        }
    }

    /// <summary>TBL_MachineProfile.</summary>
    public class MachineProfile : ProfileDaoBase<Model.MachineProfile>
    {
        /// <summary>
        /// The profile of the target; a machine's with its configuration's CPUs and memory where it holds none: those of
        /// the machine's processor and memory parts (TBL_Parts keeps their quantity, size, reservation, limit and share).
        /// </summary>
        public override Model.MachineProfile GetMachineProfile(Model.ModelBase target)
        {
            Model.MachineProfile profile = base.GetMachineProfile(target);
            Model.Machine machine = target as Model.Machine;
            if (profile != null && machine != null)
            {
                profile.CpuProfile = profile.CpuProfile ?? Allocation(machine, PartsType.Processor, p => p.Quantity);
                profile.MemoryProfile = profile.MemoryProfile ?? Allocation(machine, PartsType.Memory, p => p.Spec);
            }
            if (profile != null)
            {
                // The profile's disks and network profiles: the rows whose parent is the profile (its system profile);
                // a machine's disks where it holds none: its own disk partitions.
                profile.StorageProfiles = profile.StorageProfiles ?? Rows<Model.StorageProfile>(profile) ?? (machine == null ? null : Disks(machine));
                profile.NetworkProfiles = profile.NetworkProfiles ?? Rows<Model.NetworkProfile>(profile);
            }
            return profile;
        }

        private TModel[] Rows<TModel>(Model.MachineProfile profile) where TModel : Model.ModelBase, new()
        {
            TModel[] rows = Query<TModel>("TBL_" + typeof(TModel).Name, "ParentId = @p0 ORDER BY IndexId", profile.Identifier).ToArray();
            return rows.Length == 0 ? null : rows;
        }

        /// <summary>The machine's own disks: its disk partitions (TBL_DiskPartitionRelation) that are no datastore or LUN, the first its system disk, each on a slot of
        /// its own (SCSI 0, in turn, but 7, which a VMware controller keeps); null for none.</summary>
        private Model.StorageProfile[] Disks(Model.Machine machine)
        {
            Model.StorageProfile[] disks = Query<Model.DiskPartition>("TBL_DiskPartition", "Identifier IN (SELECT DiskPartitionId FROM TBL_DiskPartitionRelation WHERE TargetId = @p0)", machine.Identifier)
                .Where(p => p.DiskVolumeId == Guid.Empty && (p.Type & DiskType.DataStore) != DiskType.DataStore)
                .Select((p, i) => new Model.StorageProfile { IndexId = i, Type = i == 0 ? StorageType.SystemDisk : StorageType.ExtendedDisk, Name = p.Name, DiskType = p.Type, Size = (int)p.Size, DiskPartitionId = p.Identifier, Source = ProfileSource.Machine,
                    ControllerType = ControllerType.SCSI, Position = i < 7 ? i : i + 1 })
                .ToArray();
            return disks.Length == 0 ? null : disks;
        }

        public override int Create(Model.MachineProfile model)
        {
            int count = base.Create(model);
            KeepParts(model);
            return count;
        }

        public override int Update(Model.MachineProfile model, bool updatePassword)
        {
            int count = base.Update(model, updatePassword);
            KeepParts(model);
            return count;
        }

        public override int Delete(Guid id)
        {
            KeepParts(new Model.MachineProfile { Identifier = id, StorageProfiles = new Model.StorageProfile[0], NetworkProfiles = new Model.NetworkProfile[0] });
            return base.Delete(id);
        }

        /// <summary>
        /// Keeps the disks and network profiles the profile holds (none given: those kept stay) as rows of TBL_StorageProfile and
        /// TBL_NetworkProfile whose ParentId is the profile, each a row of its own.
        /// </summary>
        private void KeepParts(Model.MachineProfile profile)
        {
            if (profile.StorageProfiles != null)
            {
                StorageProfile dao = Session.GetDao<StorageProfile>();
                dao.Delete(Query<Model.StorageProfile>("TBL_StorageProfile", "ParentId = @p0", profile.Identifier).ToList());
                foreach (Model.StorageProfile disk in profile.StorageProfiles)
                {
                    Model.StorageProfile row = new Model.StorageProfile();
                    row.Copy(disk);
                    row.Identifier = Guid.Empty;
                    row.ParentId = profile.Identifier;
                    dao.Create(row);
                }
            }
            if (profile.NetworkProfiles != null)
            {
                NetworkProfile dao = Session.GetDao<NetworkProfile>();
                dao.Delete(Query<Model.NetworkProfile>("TBL_NetworkProfile", "ParentId = @p0", profile.Identifier).ToList());
                foreach (Model.NetworkProfile network in profile.NetworkProfiles)
                {
                    Model.NetworkProfile row = new Model.NetworkProfile();
                    row.Copy(network);
                    row.Identifier = Guid.Empty;
                    dao.Create(row);
                    Command("UPDATE TBL_NetworkProfile SET ParentId = @p0 WHERE Identifier = @p1", profile.Identifier, row.Identifier).ExecuteNonQuery();
                }
            }
        }

        private Model.ResourceAllocationBase Allocation(Model.Machine machine, PartsType type, Func<Model.Parts, int> quantity)
        {
            List<Model.Parts> parts = Session.GetDao<Parts>().Enumerate(machine, type).ToList();
            if (parts.Count == 0)
            {
                return null;
            }
            int weight;
            int.TryParse(parts[0].ShareValue, out weight);
            return new Model.ResourceAllocationBase
            {
                VirtualQuantity = parts.Sum(quantity), Reservation = parts[0].Reservation, Limit = parts[0].Limit, Weight = weight, Source = ProfileSource.Machine,
            };
        }
    }

    /// <summary>TBL_MonitoringProfile.</summary>
    public class MonitoringProfile : ProfileDaoBase<Model.MonitoringProfile> { }

    /// <summary>TBL_CustomProfile.</summary>
    public class CustomProfile : ProfileDaoBase<Model.CustomProfile> { }

    /// <summary>TBL_ResourcePoolCompound: the resource pools, a tree by ParentId, owned by groups (OwnerId).</summary>
    public class ResourcePoolCompound : TableDaoBase<Model.ResourcePoolCompound>
    {
        /// <summary>The pools directly below the pool.</summary>
        public IEnumerable<Model.ResourcePoolCompound> Enumerate(Model.ResourcePoolCompound parent)
        {
            return Query("ParentId = @p0", parent.Identifier);
        }

        /// <summary>The pools assigned to the group.</summary>
        public IEnumerable<Model.ResourcePoolCompound> EnumerateAssigned(Model.ServerGroup group)
        {
            return Query("OwnerId = @p0", group.Identifier);
        }

        /// <summary>The pool that holds the group's resources (its ResourceGroupId), or null.</summary>
        public Model.ResourcePoolCompound GetResourceCapacity(Model.ServerGroup group)
        {
            return Read(group.ResourceGroupId);
        }
    }

    /// <summary>The software installed on the machines (TBL_InstalledSoftware), through its table adapter.</summary>
    public class InstalledSoftware : ElementDaoBase<Model.InstalledSoftware>
    {
        internal override Adapter.ElementTableAdapterBase<Model.InstalledSoftware> CreateAdapter()
        {
            return new Adapter.InstalledSoftwareTableAdapters.TBL_InstalledSoftwareTableAdapter(Session);
        }

        public IEnumerable<Model.InstalledSoftware> Enumerate(Model.Machine machine)
        {
            return ((Adapter.InstalledSoftwareTableAdapters.TBL_InstalledSoftwareTableAdapter)TableAdapter).EnumerateByTargetId(machine);
        }
    }
}
