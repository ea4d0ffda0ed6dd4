using System;
using System.Linq;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class ProfileLogic
    {
        /// <summary>
        /// The disks added to the machine that name no datastore by tags go to the datastore that holds the
        /// machine (its first datastore partition); the other disks keep their destination.
        /// </summary>
        internal MachineProfile SetStorageDestination(Machine machine, MachineProfile p)
        {
            if (machine == null || p.StorageProfiles.IsEmpty())
            {
                return p;
            }
            var datastore = Client.EnumerateDiskPartitionByMachineId(machine.Identifier).AsSafeEnumerable()
                .FirstOrDefault(e => e.Type.IsSet(DiskType.DataStore));
            foreach (var disk in p.StorageProfiles.Where(e => e.Request == ProfileRequest.Add && e.Condition.IsBlank() && e.DiskPartitionId == Guid.Empty))
            {
                if (datastore != null)
                {
                    disk.DiskPartitionId = datastore.Identifier;
                }
            }
            return p;
        }
    }
}
