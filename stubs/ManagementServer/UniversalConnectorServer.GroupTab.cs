// Part of the management-server stand-in: what a group's general tab reads besides its hosts and
// pool: the groups whose pool holds a machine, and the tags of the group's hosts as a tag cloud.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The groups whose pool holds the machine (TBL_PoolMachineRelation).</summary>
        public ServerGroupCollection EnumeratePoolGroupByMachineId(Guid machineIdentifier)
        {
            return Read(t =>
            {
                ReadMachine(t, machineIdentifier);
                ServerGroupCollection groups = new ServerGroupCollection();
                groups.AddRange(t.GetDao<Dao.ServerGroup>().Enumerate(PoolMachines(t).Where(p => p.Value == machineIdentifier).Select(p => p.Key).ToList()));
                return groups;
            });
        }

        /// <summary>
        /// The keywords of the group's hosts (TBL_Tag), each with the hosts that carry it, read in
        /// one query; the spec and the history of selections are not read.
        /// </summary>
        public TagCloudCluster GetOperationTagCloudClusterByServerGroupId(TagCloudSpec spec, Guid serverGroupId, TagCloudHistory[] tagCloudHistories)
        {
            return Read(t =>
            {
                List<Guid> hostIds = t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, serverGroupId)).Select(h => h.Identifier).ToList();
                return TagCloud(t, hostIds);
            });
        }
    }
}
