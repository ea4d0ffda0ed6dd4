// Part of the management-server stand-in: the hosts of the groups (TBL_ServerDefinition) and the machines (TBL_Machine).
using System;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static ServerDefinition ReadHost(Transaction t, Guid id)
        {
            ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(id);
            if (host == null)
            {
                throw NotFound("Host", id);
            }
            return host;
        }

        private static Machine ReadMachine(Transaction t, Guid id)
        {
            Machine machine = t.GetDao<Dao.Machine>().Read(id);
            if (machine == null)
            {
                throw NotFound("Machine", id);
            }
            return machine;
        }

        public ServerDefinitionCollection EnumerateServerDefinition()
        {
            ServerDefinitionCollection hosts = new ServerDefinitionCollection();
            hosts.AddRange(Read(t => t.GetDao<Dao.ServerDefinition>().Enumerate().ToList()));
            return hosts;
        }

        public ServerDefinitionCollection EnumerateServerDefinitionOfGroup(Guid serverGroupIdentifier)
        {
            return Read(t =>
            {
                ServerDefinitionCollection hosts = new ServerDefinitionCollection();
                hosts.AddRange(t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, serverGroupIdentifier)));
                return hosts;
            });
        }

        /// <summary>The host, or null when the identifier is no host's (ssc's machine-account show asks so of each account's machine).</summary>
        public ServerDefinition QueryServerDefinition(Guid serverDefinitionIdentifier)
        {
            return Read(t => t.GetDao<Dao.ServerDefinition>().Read(serverDefinitionIdentifier));
        }

        /// <summary>
        /// Defines hostCount hosts in the group from the model (the host name numbered from 1 when
        /// more than one); a host name is unique in its group. A single host keeps the address
        /// definition given (several would share one address); each host gets the tag's keywords.
        /// </summary>
        public void CreateHost(Guid groupId, ServerDefinition host, int hostCount, IpAddressDefinition ipAddressDefinition, string tag)
        {
            Change(t =>
            {
                Dao.ServerDefinition dao = t.GetDao<Dao.ServerDefinition>();
                ServerGroup group = ReadGroup(t, groupId);
                int count = Math.Max(hostCount, 1);
                for (int index = 1; index <= count; index++)
                {
                    ServerDefinition created = new ServerDefinition();
                    created.Copy(host);
                    created.Identifier = Guid.Empty;
                    created.OwnerGroupId = group.Identifier;
                    created.HostName = count == 1 ? host.HostName : host.HostName + index;
                    if (dao.Find(group, created.HostName).Any())
                    {
                        string message = "A host of that name already exists in the group: " + created.HostName;
                        throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                    }
                    dao.Create(created);
                    SetTags(t, created.Identifier, tag);
                    if (ipAddressDefinition != null && count == 1)
                    {
                        CreateAddress(t, created, ipAddressDefinition);
                    }
                }
            });
        }

        public void UpdateServerDefinition(ServerDefinition serverDefinition, bool updatePassword)
        {
            Change(t =>
            {
                ReadHost(t, serverDefinition.Identifier);
                t.GetDao<Dao.ServerDefinition>().Update(serverDefinition, updatePassword);
            });
        }

        private static void CreateAddress(Transaction t, ServerDefinition host, IpAddressDefinition address)
        {
            address.Identifier = Guid.Empty;
            t.GetDao<Dao.IpAddressDefinition>().Create(address);
            Relate(t, "IpAddressDefinition", "ServerDefinitionId", host.Identifier, address.Identifier);
        }

        /// <summary>Adds the address definition to the host.</summary>
        public void CreateIPAddressDefinition(Guid serverDefinitionIdentifier, IpAddressDefinition ipAddressDefinition)
        {
            Change(t => CreateAddress(t, ReadHost(t, serverDefinitionIdentifier), ipAddressDefinition));
        }

        public void UpdateIPAddressDefinition(IpAddressDefinition ipAddressDefinition)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.IpAddressDefinition>().Update(ipAddressDefinition) == 0)
                {
                    throw NotFound("Address definition", ipAddressDefinition.Identifier);
                }
            });
        }

        public void DeleteIPAddressDefinition(Guid iPAddressDefinitionIdentifier)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.IpAddressDefinition>().Delete(iPAddressDefinitionIdentifier) == 0)
                {
                    throw NotFound("Address definition", iPAddressDefinitionIdentifier);
                }
            });
        }

        public IpAddressDefinition QueryIPAddressDefinition(Guid iPAddressDefinitionIdentifier)
        {
            IpAddressDefinition address = Read(t => t.GetDao<Dao.IpAddressDefinition>().Read(iPAddressDefinitionIdentifier));
            if (address == null)
            {
                throw NotFound("Address definition", iPAddressDefinitionIdentifier);
            }
            return address;
        }

        /// <summary>The host's address definitions, by NIC.</summary>
        public IpAddressDefinitionCollection EnumerateIPAddressDefinitionByServerDefinitionId(Guid serverDefinitionIdentifier)
        {
            return Read(t =>
            {
                IpAddressDefinitionCollection addresses = new IpAddressDefinitionCollection();
                addresses.AddRange(t.GetDao<Dao.IpAddressDefinition>().Enumerate(ReadHost(t, serverDefinitionIdentifier)));
                return addresses;
            });
        }

        /// <summary>Deletes the host with its address definitions and tags; one a machine runs as is in use and stays.</summary>
        public void DeleteServerDefinition(Guid serverDefinitionIdentifier)
        {
            Change(t =>
            {
                ServerDefinition host = ReadHost(t, serverDefinitionIdentifier);
                if (host.MachineId != Guid.Empty)
                {
                    throw new FaultException(string.Format("A machine still runs as the host {0}.", host.HostName));
                }
                DeleteHostDefinition(t, host);
            });
        }

        /// <summary>Deletes the host with its tags, addresses, profile and service profile.</summary>
        private static void DeleteHostDefinition(Transaction t, ServerDefinition host)
        {
            t.GetDao<Dao.Tag>().Delete(host.Identifier);
            Execute(t, "DELETE FROM TBL_ServiceProfile WHERE ParentId = @Id", host.Identifier);
            t.GetDao<Dao.IpAddressDefinition>().Delete(t.GetDao<Dao.IpAddressDefinition>().Enumerate(host));
            MachineProfile profile = t.GetDao<Dao.MachineProfile>().ReadByTargetId(host.Identifier);
            if (profile != null)
            {
                t.GetDao<Dao.MachineProfile>().Delete(profile.Identifier);
            }
            t.GetDao<Dao.ServerDefinition>().Delete(host);
        }

        /// <summary>The host the machine runs as, or null; given a host's own identifier (as the host's tabs ask), that host.</summary>
        public ServerDefinition GetServerDefinitionByMachineId(Guid machineIdentifier)
        {
            return Read(t => t.GetDao<Dao.ServerDefinition>().Read(machineIdentifier) ?? t.GetDao<Dao.ServerDefinition>().Read(ReadMachine(t, machineIdentifier)));
        }

        /// <summary>The machine that runs as the host, or null.</summary>
        public Machine GetMachineByServerDefinitionId(Guid serverDefinitionIdentifier)
        {
            return Read(t =>
            {
                ServerDefinition host = ReadHost(t, serverDefinitionIdentifier);
                return host.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(host.MachineId);
            });
        }

        public ServerGroup GetGroupByServerDefinitionId(Guid serverDefinitionIdentifier)
        {
            return Read(t => ReadGroup(t, ReadHost(t, serverDefinitionIdentifier).OwnerGroupId));
        }

        public Machine QueryMachine(Guid machineIdentifier)
        {
            return Read(t => ReadMachine(t, machineIdentifier));
        }

        public MachineCollection EnumerateMachine()
        {
            MachineCollection machines = new MachineCollection();
            machines.AddRange(Read(t => t.GetDao<Dao.Machine>().Enumerate().ToList()));
            return machines;
        }

        public MachineCollection EnumerateRunningMachineByServerGroupId(Guid serverGroupIdentifier)
        {
            return Read(t =>
            {
                MachineCollection machines = new MachineCollection();
                machines.AddRange(t.GetDao<Dao.Machine>().EnumerateRunning(ReadGroup(t, serverGroupIdentifier)));
                return machines;
            });
        }

        /// <summary>Sets the machines' managed status; a machine registered (managed) into a rack or user group is put there.</summary>
        public void ChangeMachinesManagedStatus(Guid[] machineIds, Guid physicalGroupId, ManagedStatus managedStatus)
        {
            Change(t =>
            {
                PhysicalGroup into = managedStatus == ManagedStatus.Managed && physicalGroupId != Guid.Empty ? t.GetDao<Dao.PhysicalGroup>().Read(physicalGroupId) : null;
                foreach (Guid id in machineIds ?? new Guid[0])
                {
                    Machine machine = ReadMachine(t, id);
                    machine.ManagedStatus = managedStatus;
                    t.GetDao<Dao.Machine>().Update(machine);
                    if (into != null)
                    {
                        MoveResource(t, machine.Identifier, into.Identifier);
                    }
                }
            });
        }
    }
}
