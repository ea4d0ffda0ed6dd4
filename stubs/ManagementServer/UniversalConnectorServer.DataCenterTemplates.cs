// Part of the management-server stand-in: the templates of a datacenter and of a virtual manager,
// as the web console's datacenter and virtual manager pages list them.
using System;
using System.Collections.Generic;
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
        /// <summary>The templates of the VM servers the datacenter holds (TBL_PhysicalGroupRelation).</summary>
        private static List<Scenario> TemplatesOfDataCenter(Transaction t, Guid dataCenterId)
        {
            return t.GetDao<Dao.Machine>().Enumerate(Ids(t, "SELECT TargetId FROM TBL_PhysicalGroupRelation WHERE PhysicalGroupId = @Id", dataCenterId))
                .Where(m => (m.Type & MachineType.VMServer) == MachineType.VMServer).ToList()
                .SelectMany(m => TemplatesOfVMServer(t, m.Identifier)).ToList();
        }

        private static SoftwareDetail[] Distinct(Transaction t, IEnumerable<Scenario> templates)
        {
            return templates.GroupBy(s => s.Identifier).Select(g => SoftwareDetailOf(t, g.First())).ToArray();
        }

        public SoftwareDetail[] EnumerateSoftwareDetailByDataCenterId(Guid dataCenterIdentifier)
        {
            return Read(t =>
            {
                if (t.GetDao<Dao.PhysicalGroup>().Read(dataCenterIdentifier) == null)
                {
                    throw NotFound("Datacenter", dataCenterIdentifier);
                }
                return Distinct(t, TemplatesOfDataCenter(t, dataCenterIdentifier));
            });
        }

        /// <summary>The templates of the virtual manager: those it manages (TBL_ManagerRelation) and those of its datacenters' VM servers.</summary>
        public SoftwareDetail[] EnumerateSoftwareDetailByVirtualManagerId(Guid virtualManagerIdentifier)
        {
            return Read(t =>
            {
                if (t.GetDao<Dao.Manager>().Read(virtualManagerIdentifier) == null)
                {
                    throw NotFound("Virtual manager", virtualManagerIdentifier);
                }
                List<Guid> managed = Ids(t, "SELECT TargetId FROM TBL_ManagerRelation WHERE ManagerId = @Id", virtualManagerIdentifier);
                IEnumerable<Scenario> own = t.GetDao<Dao.Scenario>().Enumerate(managed).Where(s => (s.Type & TemplateTypes) != 0).ToList();
                return Distinct(t, own.Concat(managed.SelectMany(id => TemplatesOfDataCenter(t, id))));
            });
        }
    }
}
