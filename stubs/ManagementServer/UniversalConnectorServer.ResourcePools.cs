// Part of the management-server stand-in: resource pools (TBL_ResourcePoolCompound). A root pool
// has no parent (ParentId empty), is owned by the group of VM server groups it is made in (OwnerId) and
// related to it in TBL_ResourcePoolRelation; a sub pool hangs below its root (ParentId) and has its owner;
// the group a pool is assigned to is given it (the group's ResourceGroupId). The stand-in keeps the pools; it measures no capacity.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static ResourcePoolCompound ReadPool(Transaction t, Guid id)
        {
            ResourcePoolCompound pool = t.GetDao<Dao.ResourcePoolCompound>().Read(id);
            if (pool == null)
            {
                throw NotFound("Resource pool", id);
            }
            return WithSetting(pool);
        }

        private const string PoolSettingKey = "ResourcePoolSetting";

        /// <summary>The pool with its setting (its vCPU allocation, which no column holds) kept among its extended parameters.</summary>
        private static ResourcePoolCompound WithSetting(ResourcePoolCompound pool)
        {
            string xml;
            if (pool.ExtendedParameters.TryGetValue(PoolSettingKey, out xml))
            {
                pool.ResourcePoolSetting = FromXml<ResourcePoolSetting>(xml);
                pool.ExtendedParameters.Remove(PoolSettingKey);
            }
            return pool;
        }

        /// <summary>Each pool with the group it is assigned to (null when none).</summary>
        private static Dictionary<ResourcePoolCompound, ServerGroup> WithOwners(Transaction t, IEnumerable<ResourcePoolCompound> pools)
        {
            return pools.Select(WithSetting).ToList().ToDictionary(p => p, p => p.OwnerId == Guid.Empty ? null : t.GetDao<Dao.ServerGroup>().Read(p.OwnerId));
        }

        /// <summary>Relates the root pool to its VM server group, or (Guid.Empty) takes its relations away.</summary>
        private static void RelatePool(Transaction t, Guid poolId, Guid groupId)
        {
            string text = groupId == Guid.Empty ? "DELETE FROM TBL_ResourcePoolRelation WHERE ResourceId = @ResourceId"
                : "INSERT INTO TBL_ResourcePoolRelation (Identifier, GroupId, ResourceId, LastUpdateDate) VALUES (@Identifier, @GroupId, @ResourceId, @Now)";
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@GroupId", groupId);
                command.Parameters.AddWithValue("@ResourceId", poolId);
                command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The pools of the groups: the root pools made in them (their owner) and the pool each is given.</summary>
        private static List<ResourcePoolCompound> PoolsOf(Transaction t, IEnumerable<ServerGroup> groups)
        {
            Dao.ResourcePoolCompound dao = t.GetDao<Dao.ResourcePoolCompound>();
            List<ResourcePoolCompound> pools = new List<ResourcePoolCompound>();
            foreach (ServerGroup group in groups)
            {
                pools.AddRange(dao.EnumerateAssigned(group).Where(p => p.ParentId == Guid.Empty));
                ResourcePoolCompound given = group.ResourceGroupId == Guid.Empty ? null : dao.Read(group.ResourceGroupId);
                if (given != null)
                {
                    pools.Add(given);
                }
            }
            return pools.GroupBy(p => p.Identifier).Select(g => g.First()).ToList();
        }

        /// <summary>The group and the groups above it.</summary>
        private static List<ServerGroup> GroupAndAbove(Transaction t, Guid groupId)
        {
            List<ServerGroup> groups = new List<ServerGroup>();
            for (ServerGroup group = ReadGroup(t, groupId); group != null; group = group.ParentGroupId == Guid.Empty ? null : t.GetDao<Dao.ServerGroup>().Read(group.ParentGroupId))
            {
                groups.Add(group);
            }
            return groups;
        }

        private static Dictionary<ResourcePoolCompound, ServerGroup> WritePool(Guid parentId, ResourcePoolCompound pool, Guid assignGroupId, bool create, Guid vmServerGroupId = default(Guid))
        {
            Dictionary<ResourcePoolCompound, ServerGroup> written = null;
            Change(t =>
            {
                Dao.ResourcePoolCompound dao = t.GetDao<Dao.ResourcePoolCompound>();
                ResourcePoolCompound stored = create ? null : ReadPool(t, pool.Identifier);
                if (!create)
                {
                    parentId = stored.ParentId;
                }
                if (dao.Enumerate().Any(p => p.ParentId == parentId && p.Identifier != pool.Identifier && string.Equals(p.Name, pool.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    string message = "A resource pool of that name already exists there: " + pool.Name;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                pool.ParentId = parentId;
                pool.OwnerId = stored != null ? stored.OwnerId : parentId == Guid.Empty ? vmServerGroupId : ReadPool(t, parentId).OwnerId;
                pool.ExtendedParameters[PoolSettingKey] = ToXml(pool.ResourcePoolSetting);
                if (create)
                {
                    pool.Identifier = Guid.Empty;
                    dao.Create(pool);
                    if (vmServerGroupId != Guid.Empty)
                    {
                        RelatePool(t, pool.Identifier, vmServerGroupId);
                    }
                }
                else
                {
                    dao.Update(pool);
                }
                pool.ExtendedParameters.Remove(PoolSettingKey);
                if (assignGroupId != Guid.Empty)
                {
                    Relate(t, "ServerGroup", "ResourceGroupId", pool.Identifier, ReadGroup(t, assignGroupId).Identifier);
                }
                written = WithOwners(t, new[] { pool });
            });
            return written;
        }

        /// <summary>Creates a root pool of the group of VM server groups, assigned to the group given (none for Guid.Empty).</summary>
        public Dictionary<ResourcePoolCompound, ServerGroup> CreateResourcePool(Guid groupId, ResourcePoolCompound resourcePoolCompound, Guid resourceGroupId)
        {
            Read(t => ReadGroup(t, groupId));
            return WritePool(Guid.Empty, resourcePoolCompound, resourceGroupId, true, groupId);
        }

        public Dictionary<ResourcePoolCompound, ServerGroup> CreateSubResourcePool(Guid parentId, ResourcePoolCompound subResourcePoolCompound, Guid targetGroupId)
        {
            Read(t => ReadPool(t, parentId));
            return WritePool(parentId, subResourcePoolCompound, targetGroupId, true);
        }

        public Dictionary<ResourcePoolCompound, ServerGroup> UpdateResourcePool(ResourcePoolCompound resourcePoolCompound, Guid resourceGroupId)
        {
            return WritePool(Guid.Empty, resourcePoolCompound, resourceGroupId, false);
        }

        public Dictionary<ResourcePoolCompound, ServerGroup> UpdateSubResourcePool(ResourcePoolCompound subResourcePoolCompound, Guid targetGroupId)
        {
            return WritePool(Guid.Empty, subResourcePoolCompound, targetGroupId, false);
        }

        /// <summary>The root pools made in the group (owned by it), as ssc and the web connector ask by the owner group's id.</summary>
        public Dictionary<ResourcePoolCompound, ServerGroup> GetResourcePool(Guid id)
        {
            return Read(t => WithOwners(t, t.GetDao<Dao.ResourcePoolCompound>().EnumerateAssigned(ReadGroup(t, id)).Where(p => p.ParentId == Guid.Empty)));
        }

        public Dictionary<ResourcePoolCompound, ServerGroup> GetSubResourcePool(Guid subResourcePoolCompound)
        {
            return Read(t => WithOwners(t, new[] { ReadPool(t, subResourcePoolCompound) }));
        }

        /// <summary>The root pools of the name.</summary>
        public Dictionary<ResourcePoolCompound, ServerGroup> GetResourcePoolByName(string resourcePoolName)
        {
            return Read(t =>
            {
                List<ResourcePoolCompound> pools = t.GetDao<Dao.ResourcePoolCompound>().Enumerate().ToList();
                List<ResourcePoolCompound> found = pools.Where(p => p.Name == resourcePoolName && !pools.Any(parent => parent.Identifier == p.ParentId)).ToList();
                if (found.Count == 0)
                {
                    throw NotFound("Resource pool", resourcePoolName);
                }
                return WithOwners(t, found);
            });
        }

        public Dictionary<ResourcePoolCompound, ServerGroup> EnumerateSubResourcePool(Guid parentId)
        {
            return Read(t => WithOwners(t, t.GetDao<Dao.ResourcePoolCompound>().Enumerate(ReadPool(t, parentId))));
        }

        public ResourcePoolCompoundCollection EnumerateResourcePoolCompound()
        {
            ResourcePoolCompoundCollection pools = new ResourcePoolCompoundCollection();
            pools.AddRange(Read(t => t.GetDao<Dao.ResourcePoolCompound>().Enumerate().Select(WithSetting).ToList()));
            return pools;
        }

        public ResourcePoolCompound GetResourcePoolCompound(Guid resourcePoolCompoundId)
        {
            return Read(t => ReadPool(t, resourcePoolCompoundId));
        }

        /// <summary>Deletes the pools with their monitoring profiles, which the groups given them no longer hold; one that still holds sub pools stays.</summary>
        public void DeleteResourcePool(Guid[] resourcePoolCompoundIdList)
        {
            Change(t =>
            {
                Dao.ResourcePoolCompound dao = t.GetDao<Dao.ResourcePoolCompound>();
                foreach (Guid id in resourcePoolCompoundIdList ?? new Guid[0])
                {
                    ResourcePoolCompound pool = ReadPool(t, id);
                    if (dao.Enumerate(pool).Any())
                    {
                        throw new FaultException(string.Format("The resource pool {0} still holds sub pools.", pool.Name));
                    }
                    RelatePool(t, pool.Identifier, Guid.Empty);
                    foreach (Guid group in Ids(t, "SELECT Identifier FROM TBL_ServerGroup WHERE ResourceGroupId = @Id", pool.Identifier))
                    {
                        Relate(t, "ServerGroup", "ResourceGroupId", Guid.Empty, group);
                    }
                    for (MonitoringProfile profile; (profile = t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(pool.Identifier)) != null; )
                    {
                        t.GetDao<Dao.MonitoringProfile>().Delete(profile);
                    }
                    dao.Delete(pool);
                }
            });
        }

        /// <summary>The pools a group may take: those of it or of a group above it, and those given to no group.</summary>
        private static ResourcePoolCompound[] AvailablePools(Transaction t, Guid groupId)
        {
            List<ResourcePoolCompound> pools = PoolsOf(t, GroupAndAbove(t, groupId));
            List<Guid> given = Ids(t, "SELECT ResourceGroupId FROM TBL_ServerGroup WHERE ResourceGroupId <> @Id", Guid.Empty);
            pools.AddRange(t.GetDao<Dao.ResourcePoolCompound>().Enumerate().Where(p => !given.Contains(p.Identifier) && !pools.Any(o => o.Identifier == p.Identifier)).ToList());
            return pools.Select(WithSetting).ToArray();
        }

        public ResourcePoolCompound[] EnumerateAvailableResourcePool(Guid groupId, bool isCategoryCreate)
        {
            return Read(t => AvailablePools(t, groupId));
        }

        public ResourcePoolCompound[] EnumerateAssignAvailableResourcePool(Guid groupId)
        {
            return Read(t => AvailablePools(t, groupId));
        }

        /// <summary>The pool of the group (a root pool made in it before the one it is given); null when none is.</summary>
        public ResourcePoolSummary GetResourcePoolSummary(Guid id, bool fullMode)
        {
            return Read(t =>
            {
                ResourcePoolCompound pool = PoolsOf(t, new[] { ReadGroup(t, id) }).FirstOrDefault();
                return pool == null ? null : new ResourcePoolSummary { ResourcePoolCompound = pool };
            });
        }
    }
}
