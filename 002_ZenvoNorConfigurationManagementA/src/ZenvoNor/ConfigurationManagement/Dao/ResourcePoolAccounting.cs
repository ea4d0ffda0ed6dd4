using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters;

namespace ZenvoNor
{
    using ZenvoNor.ConfigurationManagement.Dao;
    using Adapter = ZenvoNor.ConfigurationManagement.Adapter;

    /// <summary>
    /// What the provider base's resource pool accounting (009 ResourceUtility) reads: the pools
    /// above a pool, the pools and machines that consume, the datastores a server definition may
    /// use, and the totals of a top pool's group (its physical machines, their VMs). In namespace ZenvoNor,
    /// where its callers, which name the Dao types by alias, see them.
    /// </summary>
    public static class ResourcePoolAccounting
    {
        /// <summary>The machines whose server definitions consume the pool or a pool below it.</summary>
        public static IEnumerable<Model.Machine> EnumerateConsumed(this Machine dao, Model.ResourcePoolCompound pool)
        {
            return ((TBL_MachineTableAdapter)dao.TableAdapter).EnumerateConsumed(pool);
        }

        /// <summary>The pool directly above the pool, or null for a top pool.</summary>
        public static Model.ResourcePoolCompound GetParent(this ResourcePoolCompound dao, Model.ResourcePoolCompound pool)
        {
            return pool.ParentId == Guid.Empty ? null : dao.Read(pool.ParentId);
        }

        /// <summary>The top pool above the pool (the pool itself when it is a top pool), or null.</summary>
        public static Model.ResourcePoolCompound ReadTop(this ResourcePoolCompound dao, Model.ResourcePoolCompound pool)
        {
            for (int depth = 0; pool != null && depth <= 256; depth++)
            {
                if (pool.ParentId == Guid.Empty) return pool;
                pool = dao.Read(pool.ParentId);
            }
            return null;
        }

        /// <summary>The pools that the machine's server definition consumes directly.</summary>
        public static IEnumerable<Model.ResourcePoolCompound> EnumerateConsumed(this ResourcePoolCompound dao, Model.Machine machine)
        {
            SqlCommand command = Adapter.Utility.CreateCommand(dao.Session,
                "SELECT pool.* FROM TBL_ResourcePoolCompound AS pool"
                + " INNER JOIN TBL_ResourceConsumptionRelation AS relation ON relation.ResourcePoolId = pool.Identifier"
                + " INNER JOIN TBL_ServerDefinition AS sdef ON sdef.Identifier = relation.TargetId"
                + " WHERE sdef.MachineId = @p0");
            command.Parameters.AddWithValue("@p0", machine.Identifier);
            return Adapter.Utility.EnumerateModel<Model.ResourcePoolCompound>((reader, epDao) => Adapter.ModelReader.Read<Model.ResourcePoolCompound>(reader), command, null);
        }

        /// <summary>The names of the datastores set for the server definition.</summary>
        public static IEnumerable<string> EnumerateDatastoreNames(this DatastoreSetting dao, Model.ServerDefinition serverDefinition)
        {
            foreach (Model.DatastoreSetting setting in dao.Enumerate(serverDefinition))
            {
                yield return setting.Name;
            }
        }

        /// <summary>
        /// The totals of the top pool's group: for IdrOverhead its physical machines (processor
        /// frequency, cores and count, memory size and modules, datastore size, machines and those shut down);
        /// for Consumed the VMs on them, for Used those VMs that run (vCPUs, memory, virtual disk size, VMs).
        /// Null when the pool or its group is not stored.
        /// </summary>
        public static Model.ResourceSummary GetResourceSummary(this ResourcePoolCompound dao, Guid poolId, SummaryType type)
        {
            Model.ResourcePoolCompound pool = dao.Read(poolId);
            Model.ServerGroup group = pool == null ? null : dao.Session.GetDao<ServerGroup>().Read(pool.OwnerId);
            if (group == null) return null;
            Machine machines = dao.Session.GetDao<Machine>();
            Parts parts = dao.Session.GetDao<Parts>();
            DiskPartition partitions = dao.Session.GetDao<DiskPartition>();
            Model.ResourceSummary summary = new Model.ResourceSummary();
            foreach (Model.ServerDefinition definition in dao.Session.GetDao<ServerDefinition>().Enumerate(group))
            {
                Model.Machine host = definition.MachineId == Guid.Empty ? null : machines.Read(definition.MachineId);
                if (host == null) continue;
                if (type == SummaryType.IdrOverhead)
                {
                    summary.MachineNumber++;
                    if (host.PowerStatus != PowerStatus.POWERED_ON) summary.MachineCapacity++;
                    foreach (Model.Parts cpu in parts.Enumerate(host, PartsType.Processor))
                    {
                        summary.CpuQuantity++;
                        summary.CpuCores += cpu.Quantity;
                        summary.CpuSpec += (long)cpu.Spec * Math.Max(cpu.Quantity, 1);
                    }
                    foreach (Model.Parts memory in parts.Enumerate(host, PartsType.Memory))
                    {
                        summary.MemoryQuantity++;
                        summary.MemorySpec += memory.Quantity;
                    }
                    foreach (Model.DiskPartition partition in partitions.Enumerate(host))
                    {
                        if ((partition.Type & DiskType.Datastore) == DiskType.Datastore) summary.StorageSize += partition.Size;
                    }
                    continue;
                }
                Model.Manager vmServer = dao.Session.GetDao<Manager>().Find(host);
                if (vmServer == null) continue;
                foreach (Model.Machine vm in machines.Enumerate(vmServer))
                {
                    if ((vm.Type & MachineType.VM) != MachineType.VM) continue;
                    if (type == SummaryType.Used && vm.PowerStatus != PowerStatus.POWERED_ON) continue;
                    summary.MachineNumber++;
                    foreach (Model.Parts cpu in parts.Enumerate(vm, PartsType.Processor)) summary.CpuQuantity += cpu.Quantity;
                    foreach (Model.Parts memory in parts.Enumerate(vm, PartsType.Memory)) summary.MemoryQuantity += memory.Quantity;
                    foreach (Model.DiskPartition disk in partitions.Enumerate(vm)) summary.StorageSize += Math.Max(disk.Size, 0);
                }
            }
            return summary;
        }
    }
}
