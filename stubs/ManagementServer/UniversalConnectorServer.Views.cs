// Part of the management-server stand-in: the views' trees (TreeNodeItem) and a machine's path in each view.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>
        /// The fixed nodes of the resource view that the web console names by their NodeType
        /// (the Guid whose first field is the type's number): the machines' node stands for the
        /// view's top, the storage and network nodes hold the disk arrays and network devices.
        /// </summary>
        private static Guid FixedNode(NodeType type)
        {
            return new Guid((int)type, 0, 0, new byte[8]);
        }

        /// <summary>The pairs (owner, target) of TBL_&lt;owner&gt;Relation.</summary>
        private static List<KeyValuePair<Guid, Guid>> Relations(Transaction t, string owner)
        {
            List<KeyValuePair<Guid, Guid>> pairs = new List<KeyValuePair<Guid, Guid>>();
            using (SqlCommand command = new SqlCommand(string.Format("SELECT {0}Id, TargetId FROM TBL_{0}Relation", owner), t.Connection, t.DbTransaction))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0) && !reader.IsDBNull(1))
                    {
                        pairs.Add(new KeyValuePair<Guid, Guid>(reader.GetGuid(0), reader.GetGuid(1)));
                    }
                }
            }
            return pairs;
        }

        private static TreeNodeItem MachineNode(Guid parentId, Machine machine)
        {
            return new TreeNodeItem(parentId, machine.Name, machine.Identifier, machine.Description, machine.Type, machine.MachineSubType, machine.SummaryStatus);
        }

        /// <summary>
        /// A group's node; a general group whose model is a group of VM servers carries the machine
        /// type Server (ssc's resourcepool create -root tests it; other groups carry none, as the
        /// commands that take a group test).
        /// </summary>
        private static TreeNodeItem GroupNode(ServerGroup group, List<ServerGroup> groups)
        {
            TreeNodeItem item = new TreeNodeItem(group.ParentGroupId, group.Name, group.Identifier, group.Description, group.Type, group.SubType, null);
            item.MachineType = group.Type == ServerGroupType.General && groups.Any(g => g.ParentGroupId == group.Identifier && g.Type == ServerGroupType.VMServer)
                ? MachineType.Server : MachineType.None;
            return item;
        }

        /// <summary>
        /// The nodes of a view: the group view holds the groups and their hosts; the virtual view
        /// the managers of VM servers, their datacenters, the VM servers and their VMs; the
        /// resource view the physical groups (racks and the like) and the machines that are no
        /// VMs, each VM under its VM server, the disk arrays and the network devices under their fixed nodes; the portal,
        /// monitoring and control views the groups with the machines that run in them.
        /// </summary>
        private static List<TreeNodeItem> TreeNodes(Transaction t, ViewType viewType)
        {
            return NodesRead(t, () => ViewNodes(t, viewType));
        }

        /// <summary>
        /// Reads nodes without their records' extended parameters (a node needs none, and the Daos
        /// would read them with one query a record).
        /// </summary>
        private static T NodesRead<T>(Transaction t, Func<T> read)
        {
            List<Dao.DaoBase> daos = new Dao.DaoBase[] { t.GetDao<Dao.ServerGroup>(), t.GetDao<Dao.ServerDefinition>(), t.GetDao<Dao.Machine>(), t.GetDao<Dao.Manager>(),
                t.GetDao<Dao.PhysicalGroup>(), t.GetDao<Dao.DiskArray>(), t.GetDao<Dao.NetworkDevice>() }.Where(d => d.ExtendedParameterFlag).ToList();
            daos.ForEach(d => d.ExtendedParameterFlag = false);
            try
            {
                return read();
            }
            finally
            {
                daos.ForEach(d => d.ExtendedParameterFlag = true);
            }
        }

        private static List<TreeNodeItem> ViewNodes(Transaction t, ViewType viewType)
        {
            List<TreeNodeItem> items = new List<TreeNodeItem>();
            switch (viewType)
            {
                case ViewType.GroupView:
                    List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                    items.AddRange(groups.Select(g => GroupNode(g, groups)));
                    items.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate()
                        .Select(d => new TreeNodeItem(d.OwnerGroupId, d.HostName, d.Identifier, d.Description, MachineType.None, MachineSubType.None, SummaryStatus.Normal)));
                    break;
                case ViewType.VirtualView:
                    VirtualNodes(t, items);
                    break;
                case ViewType.ResourceView:
                    ResourceNodes(t, items);
                    break;
                case ViewType.PortalView:
                case ViewType.MonitoringView:
                case ViewType.ControlView:
                    List<ServerGroup> all = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                    items.AddRange(all.Select(g => GroupNode(g, all)));
                    List<ServerDefinition> hosts = t.GetDao<Dao.ServerDefinition>().Enumerate().Where(d => d.MachineId != Guid.Empty).ToList();
                    Dictionary<Guid, Machine> running = MachinesOf(t, hosts.Select(h => h.MachineId));
                    foreach (ServerDefinition host in hosts.Where(h => running.ContainsKey(h.MachineId)))
                    {
                        items.Add(MachineNode(host.OwnerGroupId, running[host.MachineId]));
                    }
                    break;
            }
            return items;
        }

        /// <summary>The machines of the identifiers, read in parts.</summary>
        private static Dictionary<Guid, Machine> MachinesOf(Transaction t, IEnumerable<Guid> ids)
        {
            List<Guid> list = ids.Distinct().ToList();
            Dictionary<Guid, Machine> machines = new Dictionary<Guid, Machine>();
            for (int index = 0; index < list.Count; index += 500)
            {
                foreach (Machine machine in t.GetDao<Dao.Machine>().Enumerate(list.Skip(index).Take(500).ToList()).ToList())
                {
                    machines[machine.Identifier] = machine;
                }
            }
            return machines;
        }

        private static void VirtualNodes(Transaction t, List<TreeNodeItem> items)
        {
            List<Manager> all = t.GetDao<Dao.Manager>().Enumerate().ToList();
            List<Manager> managers = all.Where(m => VirtualManagerTypes.Contains(m.Type)).ToList();
            HashSet<Guid> managerIds = new HashSet<Guid>(managers.Select(m => m.Identifier));
            List<KeyValuePair<Guid, Guid>> managed = Relations(t, "Manager").Where(r => managerIds.Contains(r.Key)).ToList();
            Dictionary<Guid, PhysicalGroup> groups = t.GetDao<Dao.PhysicalGroup>().Enumerate(managed.Select(r => r.Value).Distinct().ToList()).ToList().ToDictionary(g => g.Identifier);
            List<KeyValuePair<Guid, Guid>> contained = Relations(t, "PhysicalGroup").Where(r => groups.ContainsKey(r.Key)).ToList();
            List<KeyValuePair<Guid, Guid>> hosted = Hosted(t, all);
            HashSet<Guid> guestIds = new HashSet<Guid>(hosted.Select(r => r.Value));
            Dictionary<Guid, Machine> machines = MachinesOf(t, managed.Select(r => r.Value).Concat(contained.Select(r => r.Value)));
            HashSet<Guid> placed = new HashSet<Guid>();
            foreach (Manager manager in managers)
            {
                items.Add(new TreeNodeItem(Guid.Empty, manager.HostName ?? Convert.ToString(manager.IpAddress), manager.Identifier, manager.Description, manager.Type, null));
                foreach (Guid target in managed.Where(r => r.Key == manager.Identifier).Select(r => r.Value))
                {
                    PhysicalGroup datacenter;
                    if (groups.TryGetValue(target, out datacenter))
                    {
                        items.Add(new TreeNodeItem(manager.Identifier, datacenter.Name, datacenter.Identifier, datacenter.Description, datacenter.Type, null));
                        foreach (Guid id in contained.Where(r => r.Key == datacenter.Identifier).Select(r => r.Value))
                        {
                            if (machines.ContainsKey(id) && placed.Add(id))
                            {
                                items.Add(MachineNode(datacenter.Identifier, machines[id]));
                            }
                        }
                    }
                    else if (machines.ContainsKey(target) && !guestIds.Contains(target) && placed.Add(target))
                    {
                        items.Add(MachineNode(manager.Identifier, machines[target]));
                    }
                }
            }
            List<KeyValuePair<Guid, Guid>> vms = hosted.Where(r => placed.Contains(r.Key)).ToList();
            Dictionary<Guid, Machine> guests = MachinesOf(t, vms.Select(r => r.Value));
            foreach (KeyValuePair<Guid, Guid> relation in vms.Where(r => guests.ContainsKey(r.Value) && (guests[r.Value].Type & MachineType.VirtualMachine) != 0))
            {
                items.Add(MachineNode(relation.Key, guests[relation.Value]));
            }
        }

        /// <summary>
        /// The pairs (VM server, machine it holds): a VM is under the VM server whose manager it is related to (as the providers
        /// record a VM, also a moved or copied one), else under the one TBL_MachineRelation relates it to.
        /// </summary>
        private static List<KeyValuePair<Guid, Guid>> Hosted(Transaction t, List<Manager> managers)
        {
            Dictionary<Guid, Guid> servers = managers.Where(m => VMServerManagerTypes.Contains(m.Type) && m.InstalledMachineId != Guid.Empty).ToDictionary(m => m.Identifier, m => m.InstalledMachineId);
            List<KeyValuePair<Guid, Guid>> hosted = Relations(t, "Manager").Where(r => servers.ContainsKey(r.Key) && servers[r.Key] != r.Value).Select(r => new KeyValuePair<Guid, Guid>(servers[r.Key], r.Value)).ToList();
            HashSet<Guid> guestIds = new HashSet<Guid>(hosted.Select(r => r.Value));
            hosted.AddRange(Relations(t, "Machine").Where(r => !guestIds.Contains(r.Value)));
            return hosted;
        }

        private static void ResourceNodes(Transaction t, List<TreeNodeItem> items)
        {
            HashSet<Guid> managed = new HashSet<Guid>(Relations(t, "Manager").Select(r => r.Value));
            List<PhysicalGroup> groups = t.GetDao<Dao.PhysicalGroup>().Enumerate().Where(g => !managed.Contains(g.Identifier)).ToList();
            HashSet<Guid> groupIds = new HashSet<Guid>(groups.Select(g => g.Identifier));
            Dictionary<Guid, Guid> parents = new Dictionary<Guid, Guid>();
            foreach (KeyValuePair<Guid, Guid> relation in Relations(t, "PhysicalGroup").Where(r => groupIds.Contains(r.Key)))
            {
                parents[relation.Value] = relation.Key;
            }
            Func<Guid, Guid> parentOf = id => parents.ContainsKey(id) ? parents[id] : Guid.Empty;
            items.AddRange(groups.Select(g => new TreeNodeItem(parentOf(g.Identifier), g.Name, g.Identifier, g.Description, g.Type, null)));
            List<Machine> machines = t.GetDao<Dao.Machine>().Enumerate().ToList();
            items.AddRange(machines.Where(m => (m.Type & MachineType.VirtualMachine) == 0).Select(m => MachineNode(parentOf(m.Identifier), m)));
            // A VM under its VM server.
            Dictionary<Guid, Machine> vms = machines.Where(m => (m.Type & MachineType.VirtualMachine) != 0).ToDictionary(m => m.Identifier);
            HashSet<Guid> servers = new HashSet<Guid>(machines.Where(m => (m.Type & MachineType.VMServer) != 0).Select(m => m.Identifier));
            HashSet<Guid> placed = new HashSet<Guid>();
            items.AddRange(Hosted(t, t.GetDao<Dao.Manager>().Enumerate().ToList()).Where(r => servers.Contains(r.Key) && vms.ContainsKey(r.Value) && placed.Add(r.Value))
                .Select(r => MachineNode(r.Key, vms[r.Value])));
            // The managed disk arrays and network devices; a discovered one (released, or not registered) is on the register pages.
            items.AddRange(t.GetDao<Dao.DiskArray>().Enumerate().Where(a => a.ManagedStatus == ManagedStatus.Managed).ToList()
                .Select(a => new TreeNodeItem(FixedNode(NodeType.StorageGroupTop), a.Name, a.Identifier, null, MachineType.None, MachineSubType.None, SummaryStatus.Normal)));
            items.AddRange(t.GetDao<Dao.NetworkDevice>().Enumerate().Where(d => d.ManagedStatus == ManagedStatus.Managed).ToList()
                .Select(d => new TreeNodeItem(FixedNode(NodeType.NetworkGroupTop), d.Name, d.Identifier, null, MachineType.None, MachineSubType.None, SummaryStatus.Normal)));
        }

        /// <summary>Every node of the view, each under its parent (the top ones under Guid.Empty).</summary>
        public TreeNodeItem[] EnumerateTreeNodeItemAll(ViewType viewType)
        {
            return Read(t => TreeNodes(t, viewType).ToArray());
        }

        public TreeNodeItem[] EnumerateTreeNodeItemTop(ViewType viewType)
        {
            return EnumerateChildTreeNodeItem(viewType, Guid.Empty);
        }

        /// <summary>The nodes under the node; the resource view's fixed machines node stands for its top.</summary>
        public TreeNodeItem[] EnumerateChildTreeNodeItem(ViewType viewType, Guid targetIdentifier)
        {
            if (viewType == ViewType.ResourceView && targetIdentifier == FixedNode(NodeType.MachineGroupTop))
            {
                targetIdentifier = Guid.Empty;
            }
            if (viewType == ViewType.ResourceView && targetIdentifier != Guid.Empty && targetIdentifier != FixedNode(NodeType.StorageGroupTop) && targetIdentifier != FixedNode(NodeType.NetworkGroupTop))
            {
                // The console opens the resource tree node by node: what a physical group holds, read alone.
                return Read(t => NodesRead(t, () =>
                {
                    if (t.GetDao<Dao.PhysicalGroup>().Read(targetIdentifier) == null)
                    {
                        // A VM server holds its VMs.
                        Machine vms = t.GetDao<Dao.Machine>().Read(targetIdentifier);
                        return vms == null || (vms.Type & MachineType.VMServer) == 0 ? new TreeNodeItem[0] : VMsOf(t, vms.Identifier).Select(m => MachineNode(vms.Identifier, m)).ToArray();
                    }
                    List<Guid> held = Ids(t, "SELECT TargetId FROM TBL_PhysicalGroupRelation WHERE PhysicalGroupId = @Id", targetIdentifier);
                    return t.GetDao<Dao.PhysicalGroup>().Enumerate(held).ToList()
                        .Select(g => new TreeNodeItem(targetIdentifier, g.Name, g.Identifier, g.Description, g.Type, null))
                        .Concat(t.GetDao<Dao.Machine>().Enumerate(held).Where(m => (m.Type & MachineType.VirtualMachine) == 0).ToList()
                            .Select(m => MachineNode(targetIdentifier, m))).ToArray();
                }));
            }
            return EnumerateTreeNodeItemAll(viewType).Where(i => i.ParentId == targetIdentifier).ToArray();
        }

        /// <summary>The machine's path ("name\name\...") in each view that shows it (in the group view, the host it runs as).</summary>
        public Dictionary<ViewType, string> GetMachineViewPath(Guid machineId)
        {
            return Read(t =>
            {
                ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(ReadMachine(t, machineId));
                Dictionary<ViewType, string> paths = new Dictionary<ViewType, string>();
                foreach (ViewType viewType in new[] { ViewType.GroupView, ViewType.ResourceView, ViewType.VirtualView, ViewType.PortalView })
                {
                    Dictionary<Guid, TreeNodeItem> nodes = new Dictionary<Guid, TreeNodeItem>();
                    foreach (TreeNodeItem item in TreeNodes(t, viewType))
                    {
                        nodes[item.Guid] = item;
                    }
                    TreeNodeItem node;
                    if (!nodes.TryGetValue(viewType == ViewType.GroupView && host != null ? host.Identifier : machineId, out node))
                    {
                        continue;
                    }
                    List<string> names = new List<string>();
                    for (; node != null; node = nodes.ContainsKey(node.ParentId) ? nodes[node.ParentId] : null)
                    {
                        names.Insert(0, node.Name);
                    }
                    paths[viewType] = string.Join("\\", names.ToArray());
                }
                return paths;
            });
        }
    }
}
