// Part of the management-server stand-in: the resource view's groups (racks, user groups, datacenters:
// TBL_PhysicalGroup), what they hold (TBL_PhysicalGroupRelation), moves in the trees and the views' counts.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static PhysicalGroup ReadResource(Transaction t, Guid id)
        {
            PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Read(id);
            if (group == null)
            {
                throw NotFound("Resource group", id);
            }
            return group;
        }

        /// <summary>The physical group that holds the target (a group or a machine), or null.</summary>
        private static PhysicalGroup ParentResource(Transaction t, Guid targetId)
        {
            Guid parentId = Relations(t, "PhysicalGroup").Where(r => r.Value == targetId).Select(r => r.Key).FirstOrDefault();
            return parentId == Guid.Empty ? null : t.GetDao<Dao.PhysicalGroup>().Read(parentId);
        }

        /// <summary>Takes away every relation that holds the target in a physical group.</summary>
        private static void Unrelate(Transaction t, string owner, Guid targetId)
        {
            using (SqlCommand command = new SqlCommand(string.Format("DELETE FROM TBL_{0}Relation WHERE TargetId = @TargetId", owner), t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@TargetId", targetId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The name is unique among the groups of the same parent (a manager's: among its datacenters).</summary>
        private static void CheckResourceName(Transaction t, PhysicalGroup group, Guid parentId, Guid managerId = default(Guid))
        {
            if (string.IsNullOrEmpty(group.Name))
            {
                throw new FaultException<ArgumentException>(new ArgumentException("A resource group needs a name."), "A resource group needs a name.");
            }
            List<KeyValuePair<Guid, Guid>> managed = Relations(t, "Manager");
            List<KeyValuePair<Guid, Guid>> held = Relations(t, "PhysicalGroup");
            HashSet<Guid> siblings = new HashSet<Guid>(managerId != Guid.Empty ? managed.Where(r => r.Key == managerId).Select(r => r.Value)
                : parentId == Guid.Empty ? t.GetDao<Dao.PhysicalGroup>().Enumerate().Select(g => g.Identifier).Where(id => !held.Concat(managed).Any(r => r.Value == id))
                : held.Where(r => r.Key == parentId).Select(r => r.Value));
            if (t.GetDao<Dao.PhysicalGroup>().Enumerate().Any(g => siblings.Contains(g.Identifier) && g.Identifier != group.Identifier && string.Equals(g.Name, group.Name, StringComparison.OrdinalIgnoreCase)))
            {
                string message = "A resource group of that name already exists there: " + group.Name;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
        }

        /// <summary>Creates the group (a rack, user group, datacenter...) in the parent group (the top for Guid.Empty), held by the manager when one is given.</summary>
        public void CreateResource(PhysicalGroup physicalGroup, Guid managerIdentifier, Guid physicalGroupIdentifier)
        {
            Change(t =>
            {
                PhysicalGroup parent = physicalGroupIdentifier == Guid.Empty ? null : ReadResource(t, physicalGroupIdentifier);
                Manager manager = managerIdentifier == Guid.Empty ? null : t.GetDao<Dao.Manager>().Read(managerIdentifier);
                if (managerIdentifier != Guid.Empty && manager == null)
                {
                    throw NotFound("Manager", managerIdentifier);
                }
                CheckResourceName(t, physicalGroup, physicalGroupIdentifier, managerIdentifier);
                Guid given = physicalGroup.Identifier;
                t.GetDao<Dao.PhysicalGroup>().Create(physicalGroup);
                if (given != Guid.Empty && given != physicalGroup.Identifier)
                {
                    KeepIdentifier(t, "PhysicalGroup", physicalGroup.Identifier, given);
                    physicalGroup.Identifier = given;
                }
                if (parent != null)
                {
                    t.GetDao<Dao.PhysicalGroup>().Connect(parent, new[] { physicalGroup });
                }
                if (manager != null)
                {
                    t.GetDao<Dao.PhysicalGroup>().Connect(manager, new[] { physicalGroup });
                }
            });
        }

        /// <summary>Creates the manager's datacenter.</summary>
        public void CreateDataCenter(PhysicalGroup dataCenter, Guid managerIdentifier)
        {
            dataCenter.Type = PhysicalGroupType.Datacenter;
            CreateResource(dataCenter, managerIdentifier, Guid.Empty);
        }

        public PhysicalGroupCollection EnumerateDataCenterByManagerId(Guid virtualCenterIdentifier)
        {
            return Read(t =>
            {
                PhysicalGroupCollection groups = new PhysicalGroupCollection();
                Manager manager = t.GetDao<Dao.Manager>().Read(virtualCenterIdentifier);
                if (manager == null)
                {
                    throw NotFound("Manager", virtualCenterIdentifier);
                }
                groups.AddRange(t.GetDao<Dao.PhysicalGroup>().Enumerate(manager).Where(g => g.Type == PhysicalGroupType.Datacenter));
                return groups;
            });
        }

        /// <summary>Writes the group's name, description and settings; it stays where it is.</summary>
        public void UpdateResource(PhysicalGroup physicalGroup, Guid managerIdentifier, Guid physicalGroupIdentifier)
        {
            Change(t =>
            {
                ReadResource(t, physicalGroup.Identifier);
                PhysicalGroup parent = ParentResource(t, physicalGroup.Identifier);
                Guid manager = Relations(t, "Manager").Where(r => r.Value == physicalGroup.Identifier).Select(r => r.Key).FirstOrDefault();
                CheckResourceName(t, physicalGroup, parent == null ? Guid.Empty : parent.Identifier, manager);
                t.GetDao<Dao.PhysicalGroup>().Update(physicalGroup);
            });
        }

        /// <summary>Deletes the group and its relations (what it held goes to the top); one that still holds groups stays.</summary>
        public void DeleteResource(Guid physicalGroupIdentifier)
        {
            Change(t =>
            {
                PhysicalGroup group = ReadResource(t, physicalGroupIdentifier);
                HashSet<Guid> held = new HashSet<Guid>(Relations(t, "PhysicalGroup").Where(r => r.Key == group.Identifier).Select(r => r.Value));
                if (t.GetDao<Dao.PhysicalGroup>().Enumerate().Any(g => held.Contains(g.Identifier)))
                {
                    throw new FaultException(string.Format("The resource group {0} still holds groups.", group.Name));
                }
                Unrelate(t, "PhysicalGroup", group.Identifier);
                Unrelate(t, "Manager", group.Identifier);
                t.GetDao<Dao.PhysicalGroup>().Delete(group);
            });
        }

        public PhysicalGroup QueryResource(Guid physicalGroupIdentifier)
        {
            return Read(t => ReadResource(t, physicalGroupIdentifier));
        }

        /// <summary>The group that holds the group; at the top a group of no identifier, which the pages read as the top.</summary>
        public PhysicalGroup GetParentResourceByPhysicalGroupId(Guid physicalGroupIdentifier)
        {
            return Read(t => ParentResource(t, ReadResource(t, physicalGroupIdentifier).Identifier) ?? new PhysicalGroup());
        }

        /// <summary>The groups that hold the machine (its rack or user group, its datacenter).</summary>
        public PhysicalGroupCollection EnumerateResourceByMachineId(Guid machineIdentifier)
        {
            return Read(t =>
            {
                PhysicalGroupCollection groups = new PhysicalGroupCollection();
                Guid id = ReadMachine(t, machineIdentifier).Identifier;
                groups.AddRange(t.GetDao<Dao.PhysicalGroup>().Enumerate(Relations(t, "PhysicalGroup").Where(r => r.Value == id).Select(r => r.Key).ToList()));
                return groups;
            });
        }

        public MachineCollection EnumerateMachineByPhysicalGroupId(Guid physicalGroupIdentifier)
        {
            return Read(t =>
            {
                MachineCollection machines = new MachineCollection();
                machines.AddRange(t.GetDao<Dao.Machine>().Enumerate(ReadResource(t, physicalGroupIdentifier)));
                return machines;
            });
        }

        /// <summary>
        /// Moves a node of the view under another: in the resource view a machine or group into
        /// a rack or user group (the fixed machines node or Guid.Empty: the top); in the group view
        /// a group under another group (Guid.Empty: the top) or a host into another group.
        /// </summary>
        public void MoveTreeNode(ViewType viewType, Guid targetIdentifier, Guid destinationIdentifier)
        {
            MoveTreeNodes(viewType, new[] { targetIdentifier }, destinationIdentifier);
        }

        public void MoveTreeNodes(ViewType viewType, Guid[] targetIdentifierList, Guid destinationIdentifier)
        {
            Change(t =>
            {
                foreach (Guid target in targetIdentifierList ?? new Guid[0])
                {
                    if (viewType == ViewType.ResourceView)
                    {
                        MoveResource(t, target, destinationIdentifier == FixedNode(NodeType.MachineGroupTop) ? Guid.Empty : destinationIdentifier);
                    }
                    else if (viewType == ViewType.GroupView)
                    {
                        MoveInGroupView(t, target, destinationIdentifier);
                    }
                    else
                    {
                        throw new FaultException(string.Format("Nodes of the {0} are not moved.", viewType));
                    }
                }
            });
        }

        private static void MoveResource(Transaction t, Guid target, Guid destination)
        {
            PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Read(target);
            if (group == null)
            {
                ReadMachine(t, target);
            }
            PhysicalGroup into = destination == Guid.Empty ? null : ReadResource(t, destination);
            if (into != null && into.Type != PhysicalGroupType.Rack && into.Type != PhysicalGroupType.UserSetting && into.Type != PhysicalGroupType.General)
            {
                throw new FaultException(string.Format("Nothing is moved into the group {0}.", into.Name));
            }
            if (group != null)
            {
                CheckResourceName(t, group, destination);
            }
            HashSet<Guid> datacenters = new HashSet<Guid>(Relations(t, "Manager").Select(r => r.Value));
            foreach (Guid from in Relations(t, "PhysicalGroup").Where(r => r.Value == target && !datacenters.Contains(r.Key)).Select(r => r.Key))
            {
                HoldResource(t, from, target, false);
            }
            if (into != null)
            {
                HoldResource(t, into.Identifier, target, true);
            }
        }

        /// <summary>Puts the target (a group or a machine) into the physical group, or takes it out.</summary>
        private static void HoldResource(Transaction t, Guid groupId, Guid targetId, bool hold)
        {
            string text = hold ? "INSERT INTO TBL_PhysicalGroupRelation (Identifier, PhysicalGroupId, TargetId, LastUpdateDate) VALUES (@Identifier, @GroupId, @TargetId, @Now)"
                : "DELETE FROM TBL_PhysicalGroupRelation WHERE PhysicalGroupId = @GroupId AND TargetId = @TargetId";
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                command.Parameters.AddWithValue("@GroupId", groupId);
                command.Parameters.AddWithValue("@TargetId", targetId);
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        private static void MoveInGroupView(Transaction t, Guid target, Guid destination)
        {
            ServerGroup group = t.GetDao<Dao.ServerGroup>().Read(target);
            if (group != null)
            {
                group.ParentGroupId = destination == Guid.Empty ? Guid.Empty : ReadGroup(t, destination).Identifier;
                CheckName(t, group);
                t.GetDao<Dao.ServerGroup>().Update(group);
                return;
            }
            ServerDefinition host = ReadHost(t, target);
            ServerGroup into = ReadGroup(t, destination);
            if (t.GetDao<Dao.ServerDefinition>().Find(into, host.HostName).Any())
            {
                string message = "A host of that name already exists in the group: " + host.HostName;
                throw new FaultException<ArgumentException>(new ArgumentException(message), message);
            }
            host.OwnerGroupId = into.Identifier;
            t.GetDao<Dao.ServerDefinition>().Update(host, false);
        }

        /// <summary>The counts of the view's resources, managed and not, by kind (the web console's summary of the resource view).</summary>
        public Dictionary<string, string> GetViewSummary(ViewType viewType)
        {
            return Read(t =>
            {
                Dictionary<string, string> summary = new Dictionary<string, string>();
                Action<string, IEnumerable<ManagedStatus>> count = (kind, statuses) =>
                {
                    List<ManagedStatus> list = statuses.ToList();
                    summary["Managed" + kind] = list.Count(s => s == ManagedStatus.Managed).ToString(CultureInfo.InvariantCulture);
                    summary["UnManaged" + kind] = list.Count(s => s != ManagedStatus.Managed).ToString(CultureInfo.InvariantCulture);
                };
                if (viewType == ViewType.ResourceView)
                {
                    List<NetworkDevice> devices = t.GetDao<Dao.NetworkDevice>().Enumerate().ToList();
                    count("Machine", t.GetDao<Dao.Machine>().Enumerate().Where(m => (m.Type & MachineType.VirtualMachine) == 0).Select(m => m.ManagedStatus));
                    count("Switch", devices.Where(d => d.Type == NetworkDeviceType.GeneralSwitch || d.Type == NetworkDeviceType.SwitchBlade).Select(d => d.ManagedStatus));
                    count("Firewall", devices.Where(d => d.Type == NetworkDeviceType.Firewall).Select(d => d.ManagedStatus));
                    count("LoadBalancer", devices.Where(d => d.Type == NetworkDeviceType.LoadBalancer).Select(d => d.ManagedStatus));
                    count("DiskArray", t.GetDao<Dao.DiskArray>().Enumerate().Select(a => a.ManagedStatus));
                    count("CustomObject", t.GetDao<Dao.CustomObject>().Enumerate().Select(o => o.ManagedStatus));
                    summary["ManagedSoftware"] = t.GetDao<Dao.Scenario>().Enumerate().Count().ToString(CultureInfo.InvariantCulture);
                    summary["ManagedMachineProfile"] = t.GetDao<Dao.MachineProfile>().Enumerate().Count().ToString(CultureInfo.InvariantCulture);
                    summary["ManagedHostProfile"] = t.GetDao<Dao.CustomProfile>().Enumerate().Count().ToString(CultureInfo.InvariantCulture);
                    summary["ManagedMonitoringProfile"] = t.GetDao<Dao.MonitoringProfile>().Enumerate().Count().ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    count("Machine", TreeNodes(t, viewType).Where(i => i.MachineType != MachineType.None)
                        .Select(i => t.GetDao<Dao.Machine>().Read(i.Guid)).Where(m => m != null).Select(m => m.ManagedStatus));
                }
                return summary;
            });
        }
    }
}
