// Part of the management-server stand-in: machines with the host they run as and its group
// (MachineDetail), the hosts of groups with their machines, and the inventories it lists as registered.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The machine with the host it runs as (if any), that host's group and monitored address.</summary>
        private static MachineDetail Detail(Transaction t, Machine machine)
        {
            MachineDetail detail = new MachineDetail { Identifier = machine.Identifier, Machine = machine };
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

        private static MachineDetailCollection Details(Func<Transaction, IEnumerable<Machine>> machines)
        {
            MachineDetailCollection details = new MachineDetailCollection();
            details.AddRange(Read(t => machines(t).ToList().Select(m => Detail(t, m)).ToList()));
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
                        MachineDetail detail = new MachineDetail { Identifier = machine == null ? Guid.Empty : machine.Identifier, Machine = machine };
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
