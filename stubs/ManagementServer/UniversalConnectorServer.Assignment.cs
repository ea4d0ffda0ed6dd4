// Part of the management-server stand-in: machines put to work in groups and taken back (a host runs
// the machine: TBL_ServerDefinition.MachineId, RunningGroupId), the groups' pools, hosts moved between
// groups and what the groups' hosts run, the deployment manager told where machines run, and the VMs'
// home positions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static Exception JobRefused(string message)
        {
            return new FaultException<ExecuteException>(new ExecuteException { Message = message }, message);
        }

        /// <summary>
        /// The host runs the machine in its group (and is in use): its running group is the group's model of the
        /// machine's type (a VM server's VMServer, a VM's VM, another machine's Physical), or the group itself when
        /// it has no such model; the machine leaves the pool and runs.
        /// </summary>
        private static void Run(Transaction t, ServerDefinition host, Machine machine)
        {
            ServerGroupType modelType = (machine.Type & MachineType.VMServer) != 0 ? ServerGroupType.VMServer
                : (machine.Type & MachineType.VirtualMachine) != 0 ? ServerGroupType.VM : ServerGroupType.Physical;
            ServerGroup model = t.GetDao<Dao.ServerGroup>().Enumerate(ReadGroup(t, host.OwnerGroupId)).FirstOrDefault(g => g.Type == modelType);
            host.MachineId = machine.Identifier;
            host.RunningGroupId = model != null ? model.Identifier : host.OwnerGroupId;
            host.UsedFlag = true;
            t.GetDao<Dao.ServerDefinition>().Update(host, false);
            Pool(t, host.OwnerGroupId, machine.Identifier, false);
            machine.RunningStatus = RunningStatus.On;
            t.GetDao<Dao.Machine>().Update(machine);
        }

        /// <summary>The host stops running its machine, which goes to the group's pool when pooled.</summary>
        private static Machine Stop(Transaction t, ServerDefinition host, bool pooled)
        {
            Machine machine = ReadMachine(t, host.MachineId);
            host.MachineId = Guid.Empty;
            host.RunningGroupId = Guid.Empty;
            host.UsedFlag = false;
            t.GetDao<Dao.ServerDefinition>().Update(host, false);
            machine.RunningStatus = RunningStatus.Off;
            t.GetDao<Dao.Machine>().Update(machine);
            if (pooled)
            {
                Pool(t, host.OwnerGroupId, machine.Identifier, true);
            }
            return machine;
        }

        /// <summary>
        /// Puts a machine to work in the group (a job): on the host given, else the group's first
        /// host that runs none; the machine given, else the first of the group's pool.
        /// </summary>
        public string AssignResource(Guid serverGroupIdentifier, Guid machineIdentifier, Guid serverDefinitionIdentifier, bool isSoftwareInstall, Guid resourcePoolId, bool operationFlag)
        {
            string number = null;
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                List<ServerDefinition> hosts = t.GetDao<Dao.ServerDefinition>().Enumerate(group).ToList();
                ServerDefinition host = serverDefinitionIdentifier != Guid.Empty ? hosts.FirstOrDefault(h => h.Identifier == serverDefinitionIdentifier)
                    : hosts.FirstOrDefault(h => h.MachineId == Guid.Empty);
                if (host == null || host.MachineId != Guid.Empty)
                {
                    throw JobRefused(string.Format("The group {0} has no free host.", group.Name));
                }
                Guid machineId = machineIdentifier != Guid.Empty ? machineIdentifier
                    : PoolMachines(t).Where(p => p.Key == group.Identifier).Select(p => p.Value).FirstOrDefault();
                if (machineId == Guid.Empty)
                {
                    throw JobRefused(string.Format("The pool of the group {0} holds no machine.", group.Name));
                }
                Machine machine = ReadMachine(t, machineId);
                if (t.GetDao<Dao.ServerDefinition>().Read(machine) != null)
                {
                    throw JobRefused(string.Format("The machine {0} runs as a host already.", machine.Name));
                }
                Run(t, host, machine);
                number = RecordJob(t, "AssignResource", machine.Identifier, host.HostName + ": " + machine.Name);
            });
            return number;
        }

        /// <summary>Takes the group's machines given (none given: its last running one) from their hosts (a job); into the group's pool with poolFlag.</summary>
        public string ReleaseResource(Guid serverGroupIdentifier, Guid[] machineIdentifierList, bool poolFlag, bool isForceRelease, bool isLogicalMachineRelease, bool operationFlag)
        {
            string number = null;
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                List<ServerDefinition> running = t.GetDao<Dao.ServerDefinition>().Enumerate(group).Where(h => h.MachineId != Guid.Empty).ToList();
                List<ServerDefinition> hosts = machineIdentifierList == null || machineIdentifierList.Length == 0
                    ? running.Skip(Math.Max(running.Count - 1, 0)).ToList()
                    : machineIdentifierList.Select(id => running.FirstOrDefault(h => h.MachineId == id)).ToList();
                if (hosts.Count == 0 || hosts.Contains(null))
                {
                    throw JobRefused(string.Format("The group {0} runs no such machine.", group.Name));
                }
                List<Machine> machines = hosts.Select(h => Stop(t, h, poolFlag)).ToList();
                number = RecordJob(t, "ReleaseResource", machines.Select(m => m.Identifier).ToList(), machines.Select(m => m.Name));
            });
            return number;
        }

        /// <summary>Moves the running machine from its host in the source group to a free host of the destination group (a job).</summary>
        public string ChangeResourceGroup(Guid sourceServerGroupIdentifier, Guid destinationServerGroupIdentifier, Guid machineIdentifier)
        {
            string number = null;
            Change(t =>
            {
                ServerGroup source = ReadGroup(t, sourceServerGroupIdentifier);
                ServerGroup destination = ReadGroup(t, destinationServerGroupIdentifier);
                ServerDefinition from = t.GetDao<Dao.ServerDefinition>().Enumerate(source).FirstOrDefault(h => h.MachineId == machineIdentifier);
                ServerDefinition to = t.GetDao<Dao.ServerDefinition>().Enumerate(destination).FirstOrDefault(h => h.MachineId == Guid.Empty);
                if (from == null)
                {
                    throw JobRefused(string.Format("The group {0} does not run the machine.", source.Name));
                }
                if (to == null)
                {
                    throw JobRefused(string.Format("The group {0} has no free host.", destination.Name));
                }
                Machine machine = Stop(t, from, false);
                Run(t, to, machine);
                number = RecordJob(t, "ChangeResourceGroup", machine.Identifier, destination.Name + ": " + machine.Name);
            });
            return number;
        }

        /// <summary>
        /// Releases the machine in the database only (no job): the group's host that runs it runs it no longer, as a
        /// release leaves it; the machine is then in the group's pool with sharedPool, else out of it.
        /// </summary>
        public void UpdateRunningMachineToPool(Guid serverGroupIdentifier, Guid machineIdentifier, bool sharedPool)
        {
            Change(t =>
            {
                ServerGroup group = ReadGroup(t, serverGroupIdentifier);
                Machine machine = ReadMachine(t, machineIdentifier);
                ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Enumerate(group).FirstOrDefault(h => h.MachineId == machine.Identifier);
                if (host != null)
                {
                    Stop(t, host, false);
                }
                Pool(t, group.Identifier, machine.Identifier, false);
                if (sharedPool)
                {
                    Pool(t, group.Identifier, machine.Identifier, true);
                }
            });
        }

        /// <summary>Moves the hosts into the group (a model of their group) given.</summary>
        public void MoveHost(Guid[] hostIds, Guid destinationModelId)
        {
            Change(t =>
            {
                foreach (Guid id in hostIds ?? new Guid[0])
                {
                    MoveInGroupView(t, id, destinationModelId);
                }
            });
        }

        /// <summary>The group's hosts, each with its monitored address and the machine it runs (by id and name).</summary>
        public HostConfigInfo[] EnumerateHostConfigInfoByGroupId(Guid groupId)
        {
            return Read(t => t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, groupId)).ToList().Select(host =>
            {
                IpAddressDefinition address = t.GetDao<Dao.IpAddressDefinition>().GetMonitoring(host) ?? t.GetDao<Dao.IpAddressDefinition>().Enumerate(host).FirstOrDefault();
                Machine machine = host.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(host.MachineId);
                return new HostConfigInfo
                {
                    Identifier = host.Identifier,
                    Name = host.HostName,
                    IpAddress = address == null ? null : address.IpAddress,
                    ResourceInfo = machine == null ? new Dictionary<Guid, string>() : new Dictionary<Guid, string> { { machine.Identifier, machine.Name } },
                };
            }).ToArray());
        }

        /// <summary>The groups a dedicated resource may belong to: the tenants' (the console's profile lists name a dedicated profile's group by its tenant id).</summary>
        public ServerGroup[] EnumerateResourceAvailableGroup()
        {
            return Read(t => t.GetDao<Dao.ServerGroup>().Enumerate().Where(g => !string.IsNullOrEmpty(g.TenantId)).ToArray());
        }

        /// <summary>The groups at the group-view path and below it.</summary>
        public Guid[] GetTargetGroup(string groupPath)
        {
            ServerGroup top = QueryGroupByPath(ZenvoNor.DataAccess.ViewType.GroupView, groupPath);
            return Read(t =>
            {
                List<ServerGroup> groups = t.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                List<Guid> ids = new List<Guid> { top.Identifier };
                for (int index = 0; index < ids.Count; index++)
                {
                    ids.AddRange(groups.Where(g => g.ParentGroupId == ids[index]).Select(g => g.Identifier));
                }
                return ids.ToArray();
            });
        }

        /// <summary>The machines that run in the groups at the path and below it.</summary>
        public MachineCollection GetMachineList(string groupPath)
        {
            HashSet<Guid> groups = new HashSet<Guid>(GetTargetGroup(groupPath));
            return Read(t =>
            {
                MachineCollection machines = new MachineCollection();
                machines.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate().Where(h => groups.Contains(h.OwnerGroupId) && h.MachineId != Guid.Empty)
                    .ToList().Select(h => t.GetDao<Dao.Machine>().Read(h.MachineId)).Where(m => m != null));
                return machines;
            });
        }

        /// <summary>Tells the deployment manager where the group's machines (every group's for Guid.Empty) run: a job over the machines the hosts run.</summary>
        public string NotifyMachineLocation(Guid targetGroupId)
        {
            string number = null;
            Change(t =>
            {
                List<ServerDefinition> hosts = targetGroupId == Guid.Empty ? t.GetDao<Dao.ServerDefinition>().Enumerate().ToList()
                    : t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, targetGroupId)).ToList();
                List<Machine> machines = hosts.Where(h => h.MachineId != Guid.Empty).Select(h => t.GetDao<Dao.Machine>().Read(h.MachineId)).Where(m => m != null).ToList();
                number = RecordJob(t, "NotifyMachineLocation", machines.Select(m => m.Identifier).ToList(), machines.Select(m => m.Name));
            });
            return number;
        }

        private const string HomePositionKey = "HomePosition.";

        /// <summary>
        /// Keeps, under the keyword, the home position of the group's or host's VMs: the VM
        /// server host they belong on and the host of the datastore (among the environment settings).
        /// </summary>
        public object SetHomePosition(Guid groupId, Guid sourceId, Guid targetId, string keyword)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.ServerGroup>().Read(groupId) == null)
                {
                    ReadHost(t, groupId);
                }
                SetSetting(t, HomePositionKey + groupId.ToString("N") + "." + keyword, sourceId.ToString("N") + "." + targetId.ToString("N"));
            });
            return null;
        }

        /// <summary>
        /// Moves the VMs of the group (or of the host given) back to the home position kept under
        /// the keyword (a job): each VM goes to the VM server that the home host runs.
        /// </summary>
        public string ApplyHomePosition(Guid groupId, Guid targetId, string keyword)
        {
            string number = null;
            Change(t =>
            {
                GeneralParameter home = t.GetDao<Dao.GeneralParameter>().Read(HomePositionKey + groupId.ToString("N") + "." + keyword)
                    ?? (targetId == Guid.Empty ? null : t.GetDao<Dao.GeneralParameter>().Read(HomePositionKey + targetId.ToString("N") + "." + keyword));
                if (home == null)
                {
                    throw NotFound("Home position", keyword);
                }
                ServerDefinition homeHost = t.GetDao<Dao.ServerDefinition>().Read(new Guid(home.Value.Split('.')[0]));
                if (homeHost == null || homeHost.MachineId == Guid.Empty)
                {
                    throw JobRefused("The home position's VM server runs no machine: " + keyword);
                }
                List<ServerDefinition> hosts = t.GetDao<Dao.ServerGroup>().Read(groupId) != null
                    ? t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, groupId)).Where(h => targetId == Guid.Empty || h.Identifier == targetId).ToList()
                    : new List<ServerDefinition> { ReadHost(t, groupId) };
                List<Machine> vms = hosts.Where(h => h.MachineId != Guid.Empty).Select(h => ReadMachine(t, h.MachineId)).ToList();
                foreach (Machine vm in vms)
                {
                    foreach (string text in new[] { "DELETE FROM TBL_MachineRelation WHERE TargetId = @Vm", "INSERT INTO TBL_MachineRelation (Identifier, MachineId, TargetId, LastUpdateDate) VALUES (@Identifier, @Server, @Vm, @Now)" })
                    {
                        using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(text, t.Connection, t.DbTransaction))
                        {
                            command.Parameters.AddWithValue("@Vm", vm.Identifier);
                            command.Parameters.AddWithValue("@Server", homeHost.MachineId);
                            command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                            command.Parameters.AddWithValue("@Now", DateTime.Now);
                            command.ExecuteNonQuery();
                        }
                    }
                }
                number = RecordJob(t, "ApplyHomePosition", vms.Select(m => m.Identifier).ToList(), vms.Select(m => m.Name));
            });
            return number;
        }
    }
}
