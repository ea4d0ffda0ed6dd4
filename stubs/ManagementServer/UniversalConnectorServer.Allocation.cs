// Part of the management-server stand-in: where a VM of a VM model is put when resources are
// allocated to a group's hosts: the VM servers of the VM server groups of the resource pool given, or
// of those of the model or a group above it; and the ISO images it may mount (pvminf records
// no files of a datastore, so there are none).
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        public MachineCollection EnumerateVMServerByGroupInfo(Guid hostIdentifier, Guid vmModelGroupIdentifier, Guid resourcePoolId)
        {
            return Read(t => VMServersOf(t, vmModelGroupIdentifier, resourcePoolId));
        }

        /// <summary>The VM server given, else (auto-select) the first of the model's (or the pool's) VM servers.</summary>
        private static Machine PickVMServer(Transaction t, Guid vmsId, Guid vmModelGroupIdentifier, Guid resourcePoolId)
        {
            return ReadVMServer(t, vmsId != Guid.Empty ? vmsId : VMServersOf(t, vmModelGroupIdentifier, resourcePoolId).Select(m => m.Identifier).FirstOrDefault());
        }

        /// <summary>The VM servers of the pool given, else of the model's pools; none for no model (the page's "not assigning" entry).</summary>
        private static MachineCollection VMServersOf(Transaction t, Guid vmModelGroupIdentifier, Guid resourcePoolId)
        {
            IEnumerable<ResourcePoolCompound> pools = resourcePoolId != Guid.Empty ? new List<ResourcePoolCompound> { ReadPool(t, resourcePoolId) }
                : vmModelGroupIdentifier == Guid.Empty ? new List<ResourcePoolCompound>() : PoolsOf(t, GroupAndAbove(t, vmModelGroupIdentifier));
            MachineCollection vmServers = new MachineCollection();
            foreach (Guid root in pools.Select(p => p.ParentId == Guid.Empty ? p.Identifier : p.ParentId).Distinct())
            {
                foreach (Guid groupId in Ids(t, "SELECT GroupId FROM TBL_ResourcePoolRelation WHERE ResourceId = @Id", root))
                {
                    foreach (ServerDefinition host in t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, groupId)).Where(h => h.MachineId != Guid.Empty))
                    {
                        Machine machine = t.GetDao<Dao.Machine>().Read(host.MachineId);
                        if (machine != null && (machine.Type & MachineType.VMServer) == MachineType.VMServer && !vmServers.Any(m => m.Identifier == machine.Identifier))
                        {
                            vmServers.Add(machine);
                        }
                    }
                }
            }
            return vmServers;
        }

        public DatastoreFile[] EnumerateISODatastoreFile(Guid hostId, Guid vmModelId, Guid resourcePoolId, Guid vmsMachineId)
        {
            return vmsMachineId == Guid.Empty ? new DatastoreFile[0] : EnumerateISODatastoreFileWithVmAgent(hostId, vmModelId, resourcePoolId, vmsMachineId);
        }
    }
}
