using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>TBL_DiskArray: the storage arrays; a manager that monitors arrays relates them in TBL_ManagerRelation.</summary>
    public class DiskArray : TableDaoBase<Model.DiskArray>
    {
        public IEnumerable<Model.DiskArray> EnumerateBySerialNumber(string serialNumber)
        {
            return Query("SerialNumber = @p0", serialNumber);
        }

        /// <summary>The arrays reached at the address.</summary>
        public IEnumerable<Model.DiskArray> Enumerate(string ipAddress)
        {
            return Query("IpAddress = @p0", ipAddress);
        }
    }

    /// <summary>TBL_DiskVolume: the volumes of the arrays; TBL_DiskVolumeRelation binds a volume to controllers with its LUN.</summary>
    public partial class DiskVolume : TableDaoBase<Model.DiskVolume>
    {
        internal override Adapter.ElementTableAdapterBase<Model.DiskVolume> CreateAdapter()
        {
            return new Adapter.DiskVolumeTableAdapters.TBL_DiskVolumeTableAdapter(Session);
        }

        /// <summary>Binds the volume to the controller at the LUN.</summary>
        public void Connect(Model.ModelBase controller, Model.DiskVolume volume, int lun)
        {
            Relate("DiskVolume", volume.Identifier, controller.ElementId, new Dictionary<string, object> { { "Lun", lun } });
        }

        /// <summary>Takes the volumes' bindings to the controller away.</summary>
        public override void Disconnect(Model.ModelBase controller, IEnumerable<Model.DiskVolume> volumes)
        {
            foreach (Model.DiskVolume volume in volumes)
            {
                Command("DELETE FROM TBL_DiskVolumeRelation WHERE DiskVolumeId = @p0 AND TargetId = @p1", volume.Identifier, controller.ElementId).ExecuteNonQuery();
            }
        }

        /// <summary>The volumes related to the owner; a controller's are those bound to it (TBL_DiskVolumeRelation).</summary>
        public override IEnumerable<Model.DiskVolume> Enumerate(Model.ModelBase owner)
        {
            return owner is Model.DiskController ? EnumerateBelong(owner) : base.Enumerate(owner);
        }

        /// <summary>The volumes bound to the controller.</summary>
        public IEnumerable<Model.DiskVolume> EnumerateBelong(Model.ModelBase controller)
        {
            return Query("Identifier IN (SELECT DiskVolumeId FROM TBL_DiskVolumeRelation WHERE TargetId = @p0)", controller.ElementId);
        }

        /// <summary>The array's volumes, each with its tags' keywords in Tag (comma separated).</summary>
        public IEnumerable<Model.DiskVolume> EnumerateWithTag(Model.DiskArray diskArray)
        {
            return Session.GetDao<Tag>().AppendTags(Enumerate(diskArray));
        }
    }

    /// <summary>The volumes with their array's and pool's names (TBL_DiskVolume joined).</summary>
    public class DiskVolumeDetail : DaoBase
    {
        /// <summary>The volumes that the server definition's partitions lie on.</summary>
        public IEnumerable<Model.DiskVolumeDetail> EnumerateAll(Model.ServerDefinition serverDefinition)
        {
            System.Data.SqlClient.SqlCommand command = Adapter.Utility.CreateCommand(Session,
                "SELECT v.*, a.Name AS DiskArrayName, p.Name AS StoragePoolName FROM TBL_DiskVolume AS v LEFT JOIN TBL_DiskArray AS a ON v.DiskArrayId = a.Identifier LEFT JOIN TBL_StoragePool AS p ON v.StoragePoolId = p.Identifier " +
                "WHERE v.Identifier IN (SELECT dp.DiskVolumeId FROM TBL_DiskPartition AS dp INNER JOIN TBL_LogicalDiskRelation AS ldr ON dp.Identifier = ldr.DiskPartitionId WHERE ldr.ParentId = @ParentId)");
            command.Parameters.AddWithValue("@ParentId", serverDefinition.Identifier);
            return Adapter.Utility.EnumerateModel<Model.DiskVolumeDetail>((reader, epDao) => Adapter.ModelReader.Read<Model.DiskVolumeDetail>(reader), command,
                ExtendedParameterFlag ? Session.GetDao<ExtendedParameter>() : null);
        }
    }

    /// <summary>TBL_DiskPartition: the partitions (datastores, disks) of the volumes.</summary>
    public class DiskPartition : TableDaoBase<Model.DiskPartition>
    {
        /// <summary>Shows the partition to the parent (a server definition or machine) as the relation says.</summary>
        public void Connect(Model.ModelBase parent, Model.DiskPartition partition, Model.LogicalDiskRelation relation)
        {
            relation.ParentId = parent.ElementId;
            relation.DiskPartitionId = partition.Identifier;
            Session.GetDao<LogicalDiskRelation>().Create(relation);
        }
    }

    /// <summary>TBL_StoragePool: the pools of the arrays (DiskArrayId).</summary>
    public class StoragePool : TableDaoBase<Model.StoragePool>
    {
        public IEnumerable<Model.StoragePool> Enumerate(Model.DiskArray diskArray, string poolId)
        {
            return Query("DiskArrayId = @p0 AND PoolId = @p1", diskArray.Identifier, poolId);
        }

        /// <summary>The pool that the volume is carved from.</summary>
        public Model.StoragePool ReadByDiskVolumeId(Guid diskVolumeId)
        {
            return Query("Identifier IN (SELECT StoragePoolId FROM TBL_DiskVolume WHERE Identifier = @p0)", diskVolumeId).FirstOrDefault();
        }

        public IEnumerable<Model.StoragePool> EnumerateWithTag(Model.DiskArray diskArray)
        {
            return AppendTagToModelList(Enumerate(diskArray));
        }

        /// <summary>The pools, each with its tags' keywords in Tag (comma separated).</summary>
        public IEnumerable<Model.StoragePool> AppendTagToModelList(IEnumerable<Model.StoragePool> pools)
        {
            return Session.GetDao<Tag>().AppendTags(pools);
        }
    }

    /// <summary>TBL_Tag: keywords attached to an element (TargetId).</summary>
    public class Tag : TableDaoBase<Model.Tag>
    {
        /// <summary>The tags of the element.</summary>
        public IEnumerable<Model.Tag> Enumerate(Guid targetId)
        {
            return Query("TargetId = @p0", targetId);
        }

        /// <summary>Removes every tag of the element.</summary>
        public override int Delete(Guid targetId)
        {
            return Command("DELETE FROM TBL_Tag WHERE TargetId = @p0", targetId).ExecuteNonQuery();
        }

        internal IEnumerable<T> AppendTags<T>(IEnumerable<T> models) where T : Model.ModelBase
        {
            List<T> list = models.ToList();
            foreach (T model in list)
            {
                System.Reflection.PropertyInfo tag = typeof(T).GetProperty("Tag");
                tag.SetValue(model, string.Join(",", Enumerate(model.ElementId).Select(t => t.Keyword).ToArray()), null);
            }
            return list;
        }
    }

    /// <summary>TBL_Manager: the managers (storage, VM, DPM) and, in TBL_ManagerRelation, what they manage.</summary>
    public class Manager : TableDaoBase<Model.Manager>
    {
        public IEnumerable<Model.Manager> Enumerate(ManagerType type)
        {
            return Query("Type = @p0", type);
        }

        /// <summary>
        /// The manager that manages the machine, else the one installed on it (a VM server's manager, which names
        /// its machine by InstalledMachineId, not by a relation); or null.
        /// </summary>
        public Model.Manager Find(Model.Machine machine)
        {
            return Query("Identifier IN (SELECT ManagerId FROM TBL_ManagerRelation WHERE TargetId = @p0)", machine.Identifier).FirstOrDefault()
                ?? Query("InstalledMachineId = @p0", machine.Identifier).FirstOrDefault();
        }

        /// <summary>Reads the manager's stored values into the model again.</summary>
        public void Reload(Model.Manager manager)
        {
            Model.Manager stored = Read(manager.Identifier);
            if (stored != null)
            {
                manager.Copy(stored);
                manager.ResetDiff();
            }
        }
    }

    /// <summary>TBL_Parts: the parts (NICs, HBAs, ports) of machines and controllers, related in TBL_PartsGroupRelation and TBL_MachineRelation.</summary>
    public partial class Parts : TableDaoBase<Model.Parts>
    {
        public IEnumerable<Model.Parts> Enumerate(Model.ModelBase owner, PartsType type)
        {
            return Enumerate(owner).Where(p => p.Type == type).ToList();
        }

        /// <summary>Deletes the HBA when no controller or machine is related to it any more; true when it was deleted.</summary>
        public bool TryDeleteHBA(Model.Parts parts)
        {
            int related = Convert.ToInt32(Command("SELECT COUNT(*) FROM TBL_PartsRelation WHERE PartsId = @p0", parts.Identifier).ExecuteScalar());
            if (related > 0)
            {
                return false;
            }
            return Delete(parts) > 0;
        }
    }

    /// <summary>TBL_PartsGroup, through its table adapter.</summary>
    public class PartsGroup : TableDaoBase<Model.PartsGroup>
    {
        internal override Adapter.ElementTableAdapterBase<Model.PartsGroup> CreateAdapter()
        {
            return new Adapter.PartsGroupTableAdapters.TBL_PartsGroupTableAdapter(Session);
        }
    }

    /// <summary>TBL_PhysicalGroup, through its table adapter.</summary>
    public partial class PhysicalGroup : TableDaoBase<Model.PhysicalGroup>
    {
        internal override Adapter.ElementTableAdapterBase<Model.PhysicalGroup> CreateAdapter()
        {
            return new Adapter.PhysicalGroupTableAdapters.TBL_PhysicalGroupTableAdapter(Session);
        }
    }
}
