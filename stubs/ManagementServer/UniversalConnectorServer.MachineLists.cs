// Part of the management-server stand-in: the machine lists of the web console's resource view with
// their tag clouds: every machine of a managed status, a physical group's machines, a smart group's
// (the machines of the resource view its condition selects) and its condition, each machine's keywords
// from TBL_Tag.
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
        /// <summary>The managed status's machines of the resource view that the smart group's condition selects.</summary>
        private static IEnumerable<Machine> SmartGroupMachines(Transaction t, Guid smartGroupId, ManagedStatus managedStatus)
        {
            SmartGroupEntry entry = SmartGroups(t).FirstOrDefault(e => e.Group.Identifier == smartGroupId);
            if (entry == null)
            {
                throw NotFound("Smart group", smartGroupId);
            }
            SmartGroupCondition condition = entry.Condition;
            return t.GetDao<Dao.Machine>().Enumerate().Where(m => m.ManagedStatus == managedStatus && (m.Type & MachineType.VirtualMachine) == 0 && Selects(condition, m)).ToList();
        }

        /// <summary>The keywords of the machines (TBL_Tag), each with the machines that carry it; the spec and the history of selections are not read.</summary>
        private static TagCloudCluster MachineTagCloud(Transaction t, IEnumerable<Machine> machines)
        {
            return TagCloud(t, machines.Select(m => m.Identifier).ToList());
        }

        /// <summary>The condition the smart group keeps.</summary>
        public SmartGroupCondition GetSmartGroupCondition(Guid smartGroupId)
        {
            return Read(t =>
            {
                SmartGroupEntry entry = SmartGroups(t).FirstOrDefault(e => e.Group.Identifier == smartGroupId);
                if (entry == null)
                {
                    throw NotFound("Smart group", smartGroupId);
                }
                return entry.Condition;
            });
        }

        public MachineDetail[] EnumerateMachineDetailBySmartGroupIdAndManagedStatus(Guid smartGroupId, ManagedStatus managedStatus)
        {
            return Details(t => SmartGroupMachines(t, smartGroupId, managedStatus)).ToArray();
        }

        public TagCloudCluster GetTagCloudClusterByManagedStatus(TagCloudSpec spec, ManagedStatus managedStatus, TagCloudHistory[] tagCloudHistories)
        {
            return Read(t => MachineTagCloud(t, t.GetDao<Dao.Machine>().Enumerate().Where(m => m.ManagedStatus == managedStatus)));
        }

        public TagCloudCluster GetTagCloudClusterByPhysicalGroupId(TagCloudSpec spec, Guid physicalGroupId, TagCloudHistory[] tagCloudHistories)
        {
            return Read(t =>
            {
                PhysicalGroup group = t.GetDao<Dao.PhysicalGroup>().Read(physicalGroupId);
                if (group == null)
                {
                    throw NotFound("Physical group", physicalGroupId);
                }
                return MachineTagCloud(t, t.GetDao<Dao.Machine>().Enumerate(group));
            });
        }

        public TagCloudCluster GetTagCloudClusterBySmartGroupIdAndManagedStatus(TagCloudSpec spec, Guid smartGroupId, ManagedStatus managedStatus, TagCloudHistory[] tagCloudHistories)
        {
            return Read(t => MachineTagCloud(t, SmartGroupMachines(t, smartGroupId, managedStatus)));
        }
    }
}
