// Part of the management-server stand-in: the performance monitoring the web console's graphs read.
// The resource pools' monitoring profile is the one set on a resource pool (TBL_MonitoringProfile
// by the pool's id in TBL_ResourcePoolCompound).
using System.Linq;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The monitoring profile of the resource pools: that of the first pool which has one, or null.</summary>
        public MonitoringProfile GetResourcePoolMonitoringProfile()
        {
            return WithSettings(Read(t => t.GetDao<Dao.ResourcePoolCompound>().Enumerate().ToList()
                .Select(p => t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(p.Identifier)).FirstOrDefault(p => p != null)));
        }
    }
}
