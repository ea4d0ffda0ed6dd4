// Part of the management-server stand-in: machines with the host they run as and its group
// (MachineDetail), the hosts of groups with their machines, the groups' pools, the machine lists and
// summaries, the machines' deletion, and the inventories it lists as registered.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ExtendedParameterDao = ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The machine's detail without its host; a VM server's with the cost of its VMs (VmsTotalCost: the sum of their capacities, as the console reads it).</summary>
        private static MachineDetail NewDetail(Transaction t, Machine machine)
        {
            MachineDetail detail = new MachineDetail { Identifier = machine == null ? Guid.Empty : machine.Identifier, Machine = machine };
            if (machine != null && (machine.Type & ZenvoNor.MachineType.VMServer) == ZenvoNor.MachineType.VMServer)
            {
                detail.ExtendedParameters["VmsTotalCost"] = VMsOf(t, machine.Identifier).Sum(vm => vm.Capacity).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return detail;
        }

        /// <summary>The machine with the host it runs as (if any), that host's group and monitored address.</summary>
        private static MachineDetail Detail(Transaction t, Machine machine)
        {
            MachineDetail detail = NewDetail(t, machine);
            ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(machine);
            if (host != null)
            {
                Detail(t, host, detail);
            }
            return detail;
        }

        private static void Detail(Transaction t, ServerDefinition host, MachineDetail detail)
        {
            detail.HostName = host.HostName;
            IpAddressDefinition address = t.GetDao<Dao.IpAddressDefinition>().GetMonitoring(host) ?? t.GetDao<Dao.IpAddressDefinition>().Enumerate(host).FirstOrDefault();
            if (address != null)
            {
                detail.IpAddress = address.IpAddress;
                detail.Address = Convert.ToString(address.IpAddress);
            }
            ServerGroup group = t.GetDao<Dao.ServerGroup>().Read(host.OwnerGroupId);
            if (group != null)
            {
                detail.OwnerGroupId = detail.ServerGroupId = group.Identifier;
                detail.OwnerGroupName = detail.ServerGroupName = group.Name;
                detail.ServerGroupSubType = group.SubType;
            }
        }

        public MachineDetail GetMachineDetailByMachineId(Guid machineIdentifier)
        {
            return Read(t => Detail(t, ReadMachine(t, machineIdentifier)));
        }

        public MachineDetail[] EnumerateMachineDetailByMachineIds(Guid[] machineIds)
        {
            return Read(t => (machineIds ?? new Guid[0]).Select(id => Detail(t, ReadMachine(t, id))).ToArray());
        }

        public MachineDetailCollection QueryMachines(Guid[] machineIdentifierList)
        {
            MachineDetailCollection details = new MachineDetailCollection();
            details.AddRange(EnumerateMachineDetailByMachineIds(machineIdentifierList));
            return details;
        }

        public MachineDetailCollection EnumerateMachineDetail()
        {
            return Details(t => t.GetDao<Dao.Machine>().Enumerate());
        }

        /// <summary>The machines' details, the hosts they run as read at once.</summary>
        private static MachineDetailCollection Details(Func<Transaction, IEnumerable<Machine>> machines)
        {
            MachineDetailCollection details = new MachineDetailCollection();
            details.AddRange(Read(t =>
            {
                List<Machine> list = machines(t).ToList();
                Dictionary<Guid, ServerDefinition> hosts = t.GetDao<Dao.ServerDefinition>().Enumerate().Where(h => h.MachineId != Guid.Empty)
                    .GroupBy(h => h.MachineId).ToDictionary(g => g.Key, g => g.First());
                return list.Select(m =>
                {
                    MachineDetail detail = NewDetail(t, m);
                    ServerDefinition host;
                    if (hosts.TryGetValue(m.Identifier, out host))
                    {
                        Detail(t, host, detail);
                    }
                    return detail;
                }).ToList();
            }));
            return details;
        }

        public MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(Guid physicalGroupIdentifier)
        {
            return Details(t =>
            {
                PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Read(physicalGroupIdentifier);
                if (group == null)
                {
                    throw NotFound("Physical group", physicalGroupIdentifier);
                }
                return t.GetDao<Dao.Machine>().Enumerate(group);
            });
        }

        public MachineDetailCollection EnumerateMachineDetailByManagerId(Guid managerIdentifier)
        {
            return Details(t =>
            {
                Manager manager = t.GetDao<Dao.Manager>().Read(managerIdentifier);
                if (manager == null)
                {
                    throw NotFound("Manager", managerIdentifier);
                }
                return t.GetDao<Dao.Machine>().Enumerate(manager);
            });
        }

        public MachineDetailCollection EnumerateMachineDetailByManagedStatus(ZenvoNor.ManagedStatus managedStatus)
        {
            return Details(t => t.GetDao<Dao.Machine>().Enumerate().Where(m => m.ManagedStatus == managedStatus));
        }

        /// <summary>Each host of the group with the detail of the machine that runs as it (the host's own detail when none does).</summary>
        public Dictionary<ServerDefinition, MachineDetail> EnumerateHostDetailByGroupId(Guid groupIdentifier)
        {
            return EnumerateHostDetailAndMonitoringIp(new[] { groupIdentifier });
        }

        public Dictionary<ServerDefinition, MachineDetail> EnumerateHostDetailAndMonitoringIp(Guid[] groupIdList)
        {
            return Read(t =>
            {
                Dictionary<ServerDefinition, MachineDetail> hosts = new Dictionary<ServerDefinition, MachineDetail>();
                foreach (Guid groupId in groupIdList ?? new Guid[0])
                {
                    foreach (ServerDefinition host in t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, groupId)).ToList())
                    {
                        Machine machine = host.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(host.MachineId);
                        MachineDetail detail = NewDetail(t, machine);
                        Detail(t, host, detail);
                        hosts[host] = detail;
                    }
                }
                return hosts;
            });
        }

        /// <summary>Writes the machine's registration.</summary>
        public void UpdateMachine(Machine machine)
        {
            Change(t =>
            {
                ReadMachine(t, machine.Identifier);
                t.GetDao<Dao.Machine>().Update(machine);
            });
        }

        /// <summary>What pvminf knows of each machine's summary: its name, power and OS status and its host's addresses; nothing is measured (no quick stats).</summary>
        public Dictionary<Guid, MachineSummary> EnumerateMachineSummary(Guid[] machineIdentifiers, ZenvoNor.MachineSummaryScope scope)
        {
            // The scope argument is never read in this stub: each summary gets the same fields
            // whatever scope is asked for.
            return Read(t =>
            {
                Dictionary<Guid, MachineSummary> summaries = new Dictionary<Guid, MachineSummary>();
                foreach (Machine machine in t.GetDao<Dao.Machine>().Enumerate((machineIdentifiers ?? new Guid[0]).Distinct().ToList()).ToList())
                {
                    ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(machine);
                    // A VM's CPUs and memory as its machine profile configures them.
                    MachineProfile profile = (machine.Type & ZenvoNor.MachineType.VirtualMachine) == 0 ? null : WithParts(t.GetDao<Dao.MachineProfile>().ReadByTargetId(machine.Identifier));
                    Func<ResourceAllocationBase, HardwareResource> configured = a => a == null ? null
                        : new HardwareResource { VirtualQuantity = a.VirtualQuantity, Weight = a.Weight, Limit = a.Limit, Reservation = a.Reservation };
                    summaries[machine.Identifier] = new MachineSummary
                    {
                        MachineBasic = new MachineBasic { Name = machine.Name, PowerStatus = machine.PowerStatus, OperatingSystemStatus = machine.OperatingSystemStatus },
                        VirtualCpu = profile == null ? null : configured(profile.CpuProfile),
                        Memory = profile == null ? null : configured(profile.MemoryProfile),
                        IPAddresses = host == null ? new System.Net.IPAddress[0]
                            : t.GetDao<Dao.IpAddressDefinition>().Enumerate(host).Where(a => a.IpAddress != null).Select(a => a.IpAddress).ToArray(),
                    };
                }
                return summaries;
            });
        }

        /// <summary>The machines in the pools of groups (TBL_PoolMachineRelation: group, machine).</summary>
        private static List<KeyValuePair<Guid, Guid>> PoolMachines(Transaction t)
        {
            List<KeyValuePair<Guid, Guid>> pairs = new List<KeyValuePair<Guid, Guid>>();
            using (SqlCommand command = new SqlCommand("SELECT ServerGroupId, MachineId FROM TBL_PoolMachineRelation", t.Connection, t.DbTransaction))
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

        /// <summary>The managed machines that run as no host and are in no group's pool.</summary>
        private static IEnumerable<Machine> Unused(Transaction t)
        {
            HashSet<Guid> used = new HashSet<Guid>(t.GetDao<Dao.ServerDefinition>().Enumerate().Select(h => h.MachineId));
            used.UnionWith(PoolMachines(t).Select(p => p.Value));
            return t.GetDao<Dao.Machine>().Enumerate().Where(m => m.ManagedStatus == ZenvoNor.ManagedStatus.Managed && !used.Contains(m.Identifier)).ToList();
        }

        /// <summary>The machines that may go to the group's pool: managed, used by no host or pool; VM servers for a group of VM servers.</summary>
        public MachineDetailCollection EnumerateUnusedMachineDetail(Guid serverGroupIdentifier)
        {
            return Details(t =>
            {
                bool vmServers = ReadGroup(t, serverGroupIdentifier).Type == ZenvoNor.ServerGroupType.VMServer;
                return Unused(t).Where(m => ((m.Type & ZenvoNor.MachineType.VMServer) != 0) == vmServers && (m.Type & ZenvoNor.MachineType.VirtualMachine) == 0);
            });
        }

        /// <summary>The machines that may be deleted: used by no host or pool, whatever their managed status.</summary>
        public MachineDetailCollection EnumerateDeletableMachineDetail()
        {
            return Details(t =>
            {
                HashSet<Guid> used = new HashSet<Guid>(t.GetDao<Dao.ServerDefinition>().Enumerate().Select(h => h.MachineId));
                used.UnionWith(PoolMachines(t).Select(p => p.Value));
                return t.GetDao<Dao.Machine>().Enumerate().Where(m => !used.Contains(m.Identifier));
            });
        }

        /// <summary>The machines in the group's pool.</summary>
        public MachineDetailCollection EnumeratePoolMachineDetailByServerGroupId(Guid serverGroupIdentifier, Guid resourcePoolId)
        {
            // The resourcePoolId argument is never read in this stub: the pool is found only by
            // the server group, from every TBL_PoolMachineRelation row of that group.
            return Details(t =>
            {
                ReadGroup(t, serverGroupIdentifier);
                return t.GetDao<Dao.Machine>().Enumerate(PoolMachines(t).Where(p => p.Key == serverGroupIdentifier).Select(p => p.Value).ToList());
            });
        }

        private static void Pool(Transaction t, Guid groupId, Guid machineId, bool add)
        {
            string text = add ? "INSERT INTO TBL_PoolMachineRelation (Identifier, ServerGroupId, MachineId, LastUpdateDate) VALUES (@Identifier, @GroupId, @MachineId, @Now)"
                : "DELETE FROM TBL_PoolMachineRelation WHERE ServerGroupId = @GroupId AND MachineId = @MachineId";
            using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                command.Parameters.AddWithValue("@GroupId", groupId);
                command.Parameters.AddWithValue("@MachineId", machineId);
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Puts the machines into the group's pool (a job); one used by a host or pool already is refused.</summary>
        public string ResourceToGroupPool(Guid serverGroupIdentifier, Guid[] machineIdentifierList)
        {
            string number = null;
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                HashSet<Guid> unused = new HashSet<Guid>(Unused(t).Select(m => m.Identifier));
                List<Machine> machines = (machineIdentifierList ?? new Guid[0]).Select(id => ReadMachine(t, id)).ToList();
                Machine taken = machines.FirstOrDefault(m => !unused.Contains(m.Identifier));
                if (taken != null)
                {
                    throw new FaultException(string.Format("The machine {0} is not free for a pool.", taken.Name));
                }
                machines.ForEach(m => Pool(t, group.Identifier, m.Identifier, true));
                number = RecordJob(t, "ResourceToGroupPool", new List<Guid> { group.Identifier }, new[] { group.Name });
            });
            return number;
        }

        /// <summary>Takes the machines (pairs of machine and host, the host unused here) out of the group's pool (a job).</summary>
        public string DeleteResourceFromPool(Guid serverGroupIdentifier, KeyValuePair<Guid, Guid>[] targetList)
        {
            string number = null;
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                HashSet<Guid> pooled = new HashSet<Guid>(PoolMachines(t).Where(p => p.Key == group.Identifier).Select(p => p.Value));
                foreach (KeyValuePair<Guid, Guid> target in targetList ?? new KeyValuePair<Guid, Guid>[0])
                {
                    if (!pooled.Contains(target.Key))
                    {
                        throw NotFound("Machine in the pool", target.Key);
                    }
                    Pool(t, group.Identifier, target.Key, false);
                }
                number = RecordJob(t, "DeleteResourceFromPool", new List<Guid> { group.Identifier }, new[] { group.Name });
            });
            return number;
        }

        /// <summary>The machines below the physical group (all for Guid.Empty) that meet the smart group's conditions, of the managed status.</summary>
        public MachineDetail[] EnumerateMachineDetailBySmartSearchAndManagedStatus(Guid parentGroupId, SmartGroupCondition smartSearch, ZenvoNor.ManagedStatus managedStatus)
        {
            return Details(t =>
            {
                IEnumerable<Machine> machines = parentGroupId == Guid.Empty ? t.GetDao<Dao.Machine>().Enumerate()
                    : t.GetDao<Dao.Machine>().Enumerate(Relations(t, "PhysicalGroup").Where(r => r.Key == parentGroupId).Select(r => r.Value).ToList());
                return machines.Where(m => m.ManagedStatus == managedStatus && Meets(m, smartSearch));
            }).ToArray();
        }

        /// <summary>Whether the machine meets the condition: its list joined by its join type, else its own formula on the machine's name.</summary>
        private static bool Meets(Machine machine, SmartGroupCondition condition)
        {
            if (condition == null)
            {
                return true;
            }
            if (condition.ConditionList != null && condition.ConditionList.Length > 0)
            {
                return condition.JoinType == ZenvoNor.ConditionJoinType.Or
                    ? condition.ConditionList.Any(c => Meets(machine, c)) : condition.ConditionList.All(c => Meets(machine, c));
            }
            // A condition on anything but the machine name throws in this stub, so a nested list
            // that holds even one such condition fails the whole call.
            if (condition.TargetType != ZenvoNor.ConditionTargetType.MachineName)
            {
                throw new FaultException(string.Format("The management-server stand-in keeps no {0} to search by.", condition.TargetType));
            }
            string name = machine.Name ?? string.Empty;
            string value = condition.FormulaValue ?? string.Empty;
            switch (condition.FormulaType)
            {
                case ZenvoNor.ConditionFormulaType.Equal: return string.Equals(name, value, StringComparison.OrdinalIgnoreCase);
                case ZenvoNor.ConditionFormulaType.NotEqual: return !string.Equals(name, value, StringComparison.OrdinalIgnoreCase);
                case ZenvoNor.ConditionFormulaType.GreaterEqual: return string.Compare(name, value, StringComparison.OrdinalIgnoreCase) >= 0;
                case ZenvoNor.ConditionFormulaType.LessEqual: return string.Compare(name, value, StringComparison.OrdinalIgnoreCase) <= 0;
                case ZenvoNor.ConditionFormulaType.BeginWith: return name.StartsWith(value, StringComparison.OrdinalIgnoreCase);
                case ZenvoNor.ConditionFormulaType.EndsWith: return name.EndsWith(value, StringComparison.OrdinalIgnoreCase);
                case ZenvoNor.ConditionFormulaType.Match: return System.Text.RegularExpressions.Regex.IsMatch(name, value);
                case ZenvoNor.ConditionFormulaType.NotMatch: return !System.Text.RegularExpressions.Regex.IsMatch(name, value);
                case ZenvoNor.ConditionFormulaType.Any: return name.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
                case ZenvoNor.ConditionFormulaType.NotAny: return name.IndexOf(value, StringComparison.OrdinalIgnoreCase) < 0;
                case ZenvoNor.ConditionFormulaType.Empty: return name.Length == 0;
                default: return name.Length > 0;
            }
        }

        /// <summary>Deletes the machines with what hangs on them (relations, pool places, accounts, tags, what only a VM holds); one a host runs as stays.</summary>
        public void DeleteMachine(Guid[] machineIdentifierList)
        {
            Change(t => DeleteMachines(t, machineIdentifierList));
        }

        private static void DeleteMachines(Transaction t, Guid[] machineIds)
        {
            foreach (Guid id in machineIds ?? new Guid[0])
            {
                Machine machine = ReadMachine(t, id);
                if (t.GetDao<Dao.ServerDefinition>().Read(machine) != null)
                {
                    throw new FaultException(string.Format("The machine {0} runs as a host.", machine.Name));
                }
                if ((machine.Type & ZenvoNor.MachineType.VirtualMachine) == ZenvoNor.MachineType.VirtualMachine)
                {
                    DeleteVMOwn(t, machine);
                }
                foreach (string text in new[]
                {
                    "DELETE FROM TBL_PhysicalGroupRelation WHERE TargetId = @Id", "DELETE FROM TBL_ManagerRelation WHERE TargetId = @Id",
                    "DELETE FROM TBL_MachineRelation WHERE TargetId = @Id OR MachineId = @Id", "DELETE FROM TBL_PoolMachineRelation WHERE MachineId = @Id",
                    "DELETE FROM TBL_Protocol WHERE ParentId IN (SELECT Identifier FROM TBL_MachineAccount WHERE ParentId = @Id)",
                    "DELETE FROM TBL_MachineAccount WHERE ParentId = @Id", "DELETE FROM TBL_Tag WHERE TargetId = @Id",
                })
                {
                    using (SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", id);
                        command.ExecuteNonQuery();
                    }
                }
                t.GetDao<ExtendedParameterDao>().Delete(id);
                t.GetDao<Dao.Machine>().Delete(machine);
            }
        }

        /// <summary>Takes the machines out of the management server's registration (a job): they are deleted from pvminf.</summary>
        public string UnregisterMachine(Guid[] machineIds)
        {
            string number = null;
            Change(t =>
            {
                List<Machine> machines = (machineIds ?? new Guid[0]).Select(id => ReadMachine(t, id)).ToList();
                DeleteMachines(t, machineIds);
                number = RecordJob(t, "UnregisterMachine", machines.Select(m => m.Identifier).ToList(), machines.Select(m => m.Name));
            });
            return number;
        }

        /// <summary>The address definitions of the host the machine runs as.</summary>
        public IpAddressDefinitionCollection EnumerateIPAddressDefinitionByMachineId(Guid machineIdentifier)
        {
            return Read(t =>
            {
                IpAddressDefinitionCollection addresses = new IpAddressDefinitionCollection();
                ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(ReadMachine(t, machineIdentifier));
                if (host != null)
                {
                    addresses.AddRange(t.GetDao<Dao.IpAddressDefinition>().Enumerate(host));
                }
                return addresses;
            });
        }

        public ServerDefinition[] QueryHosts(Guid[] hostIds)
        {
            return Read(t => (hostIds ?? new Guid[0]).Select(id => ReadHost(t, id)).ToArray());
        }

        /// <summary>The revisions of the machines' access history (those not gathered yet, or not charged yet when notCharged), by machine.</summary>
        public Dictionary<Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailNotGather(bool notCharged, bool needProfile, Guid[] ids)
        {
            // The needProfile argument is never read in this stub, so each revision comes back as
            // the access-history DAO gives it, whatever profile is asked for.
            return Read(t =>
            {
                Dictionary<Guid, MachineAccessHistoryDetail[]> details = new Dictionary<Guid, MachineAccessHistoryDetail[]>();
                foreach (Guid id in ids ?? new Guid[0])
                {
                    List<MachineAccessHistoryDetail> revisions;
                    t.GetDao<Dao.MachineAccessHistory>().EnumerateAll(id).TryGetValue(id, out revisions);
                    details[id] = (revisions ?? new List<MachineAccessHistoryDetail>())
                        .Where(d => notCharged ? d.MachineAccessHistory.Charged == null : d.MachineAccessHistory.Gathered == null).ToArray();
                }
                return details;
            });
        }

        public NetworkDeviceCollection EnumerateNetworkDevice()
        {
            NetworkDeviceCollection devices = new NetworkDeviceCollection();
            devices.AddRange(Read(t => t.GetDao<Dao.NetworkDevice>().Enumerate().ToList()));
            return devices;
        }

        public DiskArrayCollection EnumerateDiskArray()
        {
            DiskArrayCollection arrays = new DiskArrayCollection();
            arrays.AddRange(Read(t => t.GetDao<Dao.DiskArray>().Enumerate().ToList()));
            return arrays;
        }

        public ScenarioCollection EnumerateSoftware()
        {
            ScenarioCollection software = new ScenarioCollection();
            software.AddRange(Read(t => t.GetDao<Dao.Scenario>().Enumerate().ToList()));
            return software;
        }
    }
}
