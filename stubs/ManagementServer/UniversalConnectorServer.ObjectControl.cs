// Part of the management-server stand-in: what ssc's object commands change on custom objects and the
// elements they stand for: their relations (TBL_CustomObjectRelation), statuses and settings.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The kind of node the element is in the integrated topology, found by its table.</summary>
        private static IntegratedTopologyNodeType TopologyTypeOf(Transaction t, Guid id)
        {
            Machine machine = t.GetDao<Dao.Machine>().Read(id);
            if (machine != null)
            {
                return (machine.Type & MachineType.VirtualMachine) != 0 ? IntegratedTopologyNodeType.VirtualMachine
                    : (machine.Type & MachineType.VMServer) != 0 ? IntegratedTopologyNodeType.VirtualMachineServer : IntegratedTopologyNodeType.PhysicalMachine;
            }
            if (t.GetDao<Dao.PhysicalGroup>().Read(id) != null)
            {
                return IntegratedTopologyNodeType.Rack;
            }
            if (t.GetDao<Dao.DiskArray>().Read(id) != null)
            {
                return IntegratedTopologyNodeType.DiskArray;
            }
            if (t.GetDao<Dao.DiskVolume>().Read(id) != null)
            {
                return IntegratedTopologyNodeType.DiskVolume;
            }
            if (t.GetDao<Dao.NetworkDevice>().Read(id) != null)
            {
                return IntegratedTopologyNodeType.PhysicalSwitch;
            }
            if (t.GetDao<Dao.CustomObject>().Read(id) != null)
            {
                return IntegratedTopologyNodeType.CustomObject;
            }
            throw NotFound("Resource", id);
        }

        private static void ObjectRelation(Transaction t, Guid objectId, Guid targetId, IntegratedTopologyNodeType? type)
        {
            string text = type == null ? "DELETE FROM TBL_CustomObjectRelation WHERE ObjectId = @Object AND TargetId = @Target"
                : "INSERT INTO TBL_CustomObjectRelation (Identifier, ObjectId, TargetId, TargetType, LastUpdateDate) VALUES (@Identifier, @Object, @Target, @Type, @Now)";
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                command.Parameters.AddWithValue("@Object", objectId);
                command.Parameters.AddWithValue("@Target", targetId);
                command.Parameters.AddWithValue("@Type", (int)(type ?? 0));
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Relates the custom object to the resource: it points at the resource (forward), the resource at it (backward), or both.</summary>
        public string ConnectTargetResource(Guid customObjectId, Guid resourceId, ElementType type, ObjectDirection direction)
        {
            Change(t =>
            {
                TopologyTypeOf(t, customObjectId);
                IntegratedTopologyNodeType resourceType = TopologyTypeOf(t, resourceId);
                ObjectRelation(t, customObjectId, resourceId, null);
                ObjectRelation(t, resourceId, customObjectId, null);
                if (direction != ObjectDirection.backward)
                {
                    ObjectRelation(t, customObjectId, resourceId, resourceType);
                }
                if (direction == ObjectDirection.backward || direction == ObjectDirection.both)
                {
                    ObjectRelation(t, resourceId, customObjectId, IntegratedTopologyNodeType.CustomObject);
                }
            });
            return null;
        }

        /// <summary>Takes the relations between the custom object and each resource away (in both directions).</summary>
        public string DisconnectTargetResource(Guid customObjectId, Guid[] resourceIds)
        {
            Change(t =>
            {
                TopologyTypeOf(t, customObjectId);
                foreach (Guid id in resourceIds ?? new Guid[0])
                {
                    ObjectRelation(t, customObjectId, id, null);
                    ObjectRelation(t, id, customObjectId, null);
                }
            });
            return null;
        }

        /// <summary>Sets statuses (see SetStatuses) of the custom objects or machines given.</summary>
        public string ChangeObjectStatus(Guid[] targetIds, ElementType type, string[] mode)
        {
            Change(t =>
            {
                foreach (Guid id in targetIds ?? new Guid[0])
                {
                    CustomObject customObject = t.GetDao<Dao.CustomObject>().Read(id);
                    if (customObject != null)
                    {
                        SetStatuses(customObject, mode ?? new string[0]);
                        t.GetDao<Dao.CustomObject>().Update(customObject);
                        continue;
                    }
                    Machine machine = ReadMachine(t, id);
                    SetStatuses(machine, mode ?? new string[0]);
                    t.GetDao<Dao.Machine>().Update(machine);
                }
            });
            return null;
        }

        /// <summary>Writes the custom object (its policies replaced when isPolicyUpdate).</summary>
        public string UpdateObject(Guid targetId, ElementType type, CustomObject co, bool isPolicyUpdate)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.CustomObject>().Read(co.Identifier) == null)
                {
                    throw NotFound("Custom object", targetId);
                }
                t.GetDao<Dao.CustomObject>().Update(co);
                if (isPolicyUpdate)
                {
                    using (SqlCommand command = new SqlCommand("DELETE FROM TBL_PolicyRelation WHERE TargetId = @Target", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Target", co.Identifier);
                        command.ExecuteNonQuery();
                    }
                    foreach (Policy policy in co.Policies ?? new Policy[0])
                    {
                        using (SqlCommand command = new SqlCommand("INSERT INTO TBL_PolicyRelation (Identifier, PolicyId, TargetId, LastUpdateDate) VALUES (@Identifier, @Policy, @Target, @Now)", t.Connection, t.DbTransaction))
                        {
                            command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                            command.Parameters.AddWithValue("@Policy", policy.Identifier);
                            command.Parameters.AddWithValue("@Target", co.Identifier);
                            command.Parameters.AddWithValue("@Now", DateTime.Now);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            });
            return null;
        }
    }
}
