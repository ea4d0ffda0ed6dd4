// Part of the management-server stand-in: the resource pools of a group (made in it or given it), as a category's
// resource pool tab lists them. The stand-in measures no capacity, so it estimates no allocation.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        public Dictionary<ResourcePoolCompound, EstimatedAllocation[]> EnumerateResourcePoolwithEstimated(Guid groupId)
        {
            return Read(t => PoolsOf(t, groupId == Guid.Empty ? new ServerGroup[0] : new[] { ReadGroup(t, groupId) }).ToDictionary(p => p, p => new EstimatedAllocation[0]));
        }
    }
}
