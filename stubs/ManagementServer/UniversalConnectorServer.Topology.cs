// Part of the management-server stand-in: the integrated topology of the group view (groups, the
// machines their hosts run, the VM servers of those VMs) with the custom objects' relations as links,
// that of a custom object (the object and the elements it is related to), and that of a machine, disk array or disk volume
// (the element and what is related to it).
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static NodeStatus NodeStatusOf(SummaryStatus status, ZenvoNor.ManagedStatus managed)
        {
            NodeStatus node = status == SummaryStatus.Error ? NodeStatus.Error : status == SummaryStatus.Warning ? NodeStatus.Warning : NodeStatus.Normal;
            return managed == ZenvoNor.ManagedStatus.Managed ? node | NodeStatus.Managed : node;
        }

        private static IntegratedTopologyNode GroupTopologyNode(Transaction t, ServerGroup group, List<ServerGroup> groups, List<ServerDefinition> hosts, Dictionary<Guid, Machine> machines, List<Machine> shown)
        {
            List<IntegratedTopologyNode> children = groups.Where(g => g.ParentGroupId == group.Identifier)
                .Select(g => GroupTopologyNode(t, g, groups, hosts, machines, shown)).ToList();
            foreach (ServerDefinition host in hosts.Where(h => h.OwnerGroupId == group.Identifier && machines.ContainsKey(h.MachineId)))
            {
                Machine machine = machines[host.MachineId];
                shown.Add(machine);
                children.Add(new IntegratedTopologyNode
                {
                    Identifier = machine.Identifier,
                    Name = host.HostName,
                    Description = machine.Name,
                    NodeStatus = NodeStatusOf(machine.SummaryStatus, machine.ManagedStatus),
                    TopologyNodeType = TopologyTypeOf(t, machine.Identifier),
                    ChildNodes = new IntegratedTopologyNode[0],
                });
            }
            return new IntegratedTopologyNode
            {
                Identifier = group.Identifier,
                Name = group.Name,
                Description = group.Description,
                NodeStatus = NodeStatus.Normal,
                TopologyNodeType = GroupNodeType(group),
                ChildNodes = children.ToArray(),
            };
        }

        private static IntegratedTopologyNodeType GroupNodeType(ServerGroup group)
        {
            return group.Type == ServerGroupType.Category ? IntegratedTopologyNodeType.Category
                : group.Type == ServerGroupType.Tenant ? IntegratedTopologyNodeType.Tenant : IntegratedTopologyNodeType.OperationGroup;
        }

        /// <summary>
        /// The topology below the node: the group (every top group for OperationTop) with its
        /// groups and the machines its hosts run; links from the VMs shown to their VM servers and
        /// from the custom objects to the machines shown that they are related to.
        /// </summary>
        public IntegratedTopology GetIntegratedTopology(Guid nodeId, IntegratedTopologyNodeType nodeType)
        {
            if (nodeType == IntegratedTopologyNodeType.CustomObject)
            {
                return Read(t => ObjectTopology(t, nodeId));
            }
            if (nodeType == IntegratedTopologyNodeType.PhysicalMachine || nodeType == IntegratedTopologyNodeType.VirtualMachineServer
                || nodeType == IntegratedTopologyNodeType.VirtualMachine || nodeType == IntegratedTopologyNodeType.DiskVolume || nodeType == IntegratedTopologyNodeType.DiskArray)
            {
                return Read(t => ElementTopology(t, nodeId, nodeType));
            }
            return Read(t =>
            {
                List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                List<ServerDefinition> hosts = t.GetDao<Dao.ServerDefinition>().Enumerate().Where(h => h.MachineId != Guid.Empty).ToList();
                Dictionary<Guid, Machine> machines = t.GetDao<Dao.Machine>().Enumerate(hosts.Select(h => h.MachineId).Distinct().ToList()).ToDictionary(m => m.Identifier);
                List<Machine> shown = new List<Machine>();
                IEnumerable<ServerGroup> roots = nodeType == IntegratedTopologyNodeType.OperationTop
                    ? groups.Where(g => g.ParentGroupId == Guid.Empty) : new[] { ReadGroup(t, nodeId) };
                IntegratedTopologyNode[] nodes = roots.ToList().Select(g => GroupTopologyNode(t, g, groups, hosts, machines, shown)).ToArray();

                HashSet<Guid> ids = new HashSet<Guid>(shown.Select(m => m.Identifier));
                List<IntegratedTopologyLink> links = new List<IntegratedTopologyLink>();
                foreach (KeyValuePair<Guid, Guid> relation in Relations(t, "Machine").Where(r => ids.Contains(r.Value)))
                {
                    Machine server = t.GetDao<Dao.Machine>().Read(relation.Key);
                    if (server != null)
                    {
                        links.Add(new IntegratedTopologyLink { SourceId = server.Identifier, SourceName = server.Name, TargetId = relation.Value, TargetName = shown.First(m => m.Identifier == relation.Value).Name });
                    }
                }
                foreach (CustomObject customObject in t.GetDao<Dao.CustomObject>().Enumerate().ToList())
                {
                    foreach (Guid target in ObjectRelations(t, customObject.Identifier).Where(ids.Contains))
                    {
                        links.Add(new IntegratedTopologyLink { SourceId = customObject.Identifier, SourceName = customObject.Name, TargetId = target, TargetName = shown.First(m => m.Identifier == target).Name });
                    }
                }
                return new IntegratedTopology { TopologyNodes = nodes, TopologyLinks = links.ToArray() };
            });
        }

        /// <summary>The custom object's topology: the object and the elements it is related to, each linked from it.</summary>
        private static IntegratedTopology ObjectTopology(Transaction t, Guid objectId)
        {
            CustomObject customObject = t.GetDao<Dao.CustomObject>().Read(objectId);
            if (customObject == null)
            {
                throw NotFound("Custom object", objectId);
            }
            List<IntegratedTopologyNode> nodes = new List<IntegratedTopologyNode>
            {
                new IntegratedTopologyNode
                {
                    Identifier = objectId, Name = customObject.Name, NodeStatus = NodeStatusOf(customObject.SummaryStatus, customObject.ManagedStatus),
                    TopologyNodeType = IntegratedTopologyNodeType.CustomObject, ChildNodes = new IntegratedTopologyNode[0],
                },
            };
            List<IntegratedTopologyLink> links = new List<IntegratedTopologyLink>();
            foreach (Guid target in ObjectRelations(t, objectId).Distinct())
            {
                string name = ElementName(t, target);
                if (name == null)
                {
                    continue;
                }
                nodes.Add(new IntegratedTopologyNode { Identifier = target, Name = name, NodeStatus = NodeStatus.Normal, TopologyNodeType = TopologyTypeOf(t, target), ChildNodes = new IntegratedTopologyNode[0] });
                links.Add(new IntegratedTopologyLink { SourceId = objectId, SourceName = customObject.Name, TargetId = target, TargetName = name });
            }
            return new IntegratedTopology { TopologyNodes = nodes.ToArray(), TopologyLinks = links.ToArray() };
        }

        /// <summary>
        /// A machine's, disk array's or disk volume's topology: the element and those related to it, each linked in the direction of
        /// the relation: a VM's VM server, a VM server's VMs, the group whose host runs the machine, the volumes it uses,
        /// an array's managed volumes, a volume's disk array and the machines it is assigned to, and the custom objects related to it either way.
        /// </summary>
        private static IntegratedTopology ElementTopology(Transaction t, Guid id, IntegratedTopologyNodeType type)
        {
            List<Guid> sources = new List<Guid>(), targets = new List<Guid>();
            IntegratedTopologyNode node;
            if (type == IntegratedTopologyNodeType.DiskArray)
            {
                DiskArray array = ReadDiskArray(t, id);
                node = new IntegratedTopologyNode { Name = array.Name, NodeStatus = NodeStatusOf(array.SummaryStatus, array.ManagedStatus), TopologyNodeType = type };
                targets.AddRange(VolumesOf(t, array).Where(v => v.ManagedStatus == ZenvoNor.ManagedStatus.Managed).Select(v => v.Identifier));
            }
            else if (type == IntegratedTopologyNodeType.DiskVolume)
            {
                DiskVolume volume = ReadDiskVolume(t, id);
                node = new IntegratedTopologyNode { Name = volume.Name, NodeStatus = NodeStatusOf(SummaryStatus.Normal, volume.ManagedStatus), TopologyNodeType = IntegratedTopologyNodeType.DiskVolume };
                sources.Add(volume.DiskArrayId);
                targets.AddRange(MachinesOfVolume(t, id).Select(m => m.Identifier));
            }
            else
            {
                Machine machine = ReadMachine(t, id);
                node = new IntegratedTopologyNode { Name = machine.Name, Description = machine.Description, NodeStatus = NodeStatusOf(machine.SummaryStatus, machine.ManagedStatus), TopologyNodeType = TopologyTypeOf(t, id) };
                sources.AddRange(RelatedIds(t, "Machine", id));
                targets.AddRange(Ids(t, "SELECT TargetId FROM TBL_MachineRelation WHERE MachineId = @Id", id));
                sources.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate().Where(h => h.MachineId == id).Select(h => h.OwnerGroupId));
                sources.AddRange(PartitionsOf(t, id).Select(p => p.DiskVolumeId));
            }
            node.Identifier = id;
            node.ChildNodes = new IntegratedTopologyNode[0];
            sources.AddRange(Ids(t, "SELECT ObjectId FROM TBL_CustomObjectRelation WHERE TargetId = @Id", id));
            targets.AddRange(ObjectRelations(t, id));
            List<IntegratedTopologyNode> nodes = new List<IntegratedTopologyNode> { node };
            List<IntegratedTopologyLink> links = new List<IntegratedTopologyLink>();
            foreach (Guid other in sources.Concat(targets).Distinct())
            {
                // A relation to what is no element of the topology (a machine's HBA) is left out.
                ServerGroup group = t.GetDao<Dao.ServerGroup>().Read(other);
                string name = group != null ? group.Name : ElementName(t, other);
                if (name == null)
                {
                    continue;
                }
                IntegratedTopologyNode related = new IntegratedTopologyNode { Identifier = other, Name = name, NodeStatus = NodeStatus.Normal,
                    TopologyNodeType = group != null ? GroupNodeType(group) : TopologyTypeOf(t, other), ChildNodes = new IntegratedTopologyNode[0] };
                nodes.Add(related);
                links.Add(sources.Contains(other) ? new IntegratedTopologyLink { SourceId = other, SourceName = name, TargetId = id, TargetName = node.Name }
                    : new IntegratedTopologyLink { SourceId = id, SourceName = node.Name, TargetId = other, TargetName = name });
            }
            return new IntegratedTopology { TopologyNodes = nodes.ToArray(), TopologyLinks = links.ToArray() };
        }

        /// <summary>The elements the custom object is related to.</summary>
        private static List<Guid> ObjectRelations(Transaction t, Guid objectId)
        {
            List<Guid> targets = new List<Guid>();
            using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT TargetId FROM TBL_CustomObjectRelation WHERE ObjectId = @Id", t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", objectId);
                using (System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            targets.Add(reader.GetGuid(0));
                        }
                    }
                }
            }
            return targets;
        }
    }
}
