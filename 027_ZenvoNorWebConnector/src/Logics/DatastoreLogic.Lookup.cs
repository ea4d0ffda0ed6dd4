namespace ZenvoNor.WebConnector.Logics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Base;
    using Base.Extensions;
    using Base.ModelExtensions;
    using ConfigurationManagement;
    using Models.Base;
    using Models.Base.v20121020;
    using Model = ZenvoNor.Model;
    using UC = ZenvoNor.UniversalConnector;

    /// <summary>
    /// Datastore lookups: names taken from VM paths, datastores by name, their LUNs, tags and VMs.
    /// </summary>
    public partial class DatastoreLogic
    {
        /// <summary>
        /// [IDatastoreLogic]
        /// The datastore name of a path on the VM server: "/ds1/..." on KVM, "[ds1] ..." elsewhere;
        /// null when the path has no such form.
        /// </summary>
        public string GetDatastoreName(Model.Machine vms, string datastorePath)
        {
            if (datastorePath.IsBlank())
            {
                return null;
            }
            var match = (vms != null && vms.IsKvm() ? DatastorePathRegexKvm : DatastorePathRegex).Match(datastorePath);
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>
        /// [IDatastoreLogic]
        /// The datastore with that name, on any VM server.
        /// </summary>
        public Model.DiskPartition GetDatastore(string datastore)
        {
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                var partition = session.GetDao<ConfigurationManagement.Dao.DiskPartition>().Enumerate().FirstOrDefault(e => e.Name == datastore);
                if (partition == null)
                {
                    throw new HttpDatastoreNotFoundException(datastore);
                }
                return partition;
            }
        }

        /// <summary>
        /// [IDatastoreLogic]
        /// The datastore with that name on the VM server.
        /// </summary>
        public Model.DiskPartition GetDatastore(Model.Machine vms, string datastore)
        {
            var detail = EnumerateDatastoreDetailByVMS(vms).FirstOrDefault(e => e.Datastore != null && e.Datastore.Name == datastore);
            if (detail == null)
            {
                throw new HttpDatastoreNotFoundException(datastore, vms);
            }
            return detail.Datastore;
        }

        /// <summary>
        /// [IDatastoreLogic]
        /// The LUNs of the VM server, by name.
        /// </summary>
        public LUNs EnumerateLUNs(Model.Machine vms)
        {
            return (Client.EnumerateLunSetting(vms.Identifier) ?? new Model.LunSetting[0]).OrderBy(e => e.Name).Select(e => ConvertLunSetting<LUNDetail>(e)).ToCollection<LUNs, LUNDetail>();
        }

        /// <summary>
        /// [IDatastoreLogic]
        /// The VMs placed on the datastore.
        /// </summary>
        public IEnumerable<Model.Machine> EnumerateVM(Model.DiskPartition datastore)
        {
            Dictionary<Guid, Model.MachineDetail[]> vms = Client.EnumerateVirtualMachineByDiskPartitionId(new Guid[] { datastore.Identifier });
            Model.MachineDetail[] details;
            if (vms == null || !vms.TryGetValue(datastore.Identifier, out details) || details == null)
            {
                return Enumerable.Empty<Model.Machine>();
            }
            return details.Select(e => e.Machine).ToList();
        }

        internal IEnumerable<UC.DatastoreDetail> EnumerateDatastoreDetailByVMS(Model.Machine vms)
        {
            return Client.EnumerateDatastoreDetailByVMServerMachineId(vms.Identifier) ?? new UC.DatastoreDetail[0];
        }

        internal StringCollection GetDatastoreTagsByDiskPartitionName(string name)
        {
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                var partition = session.GetDao<ConfigurationManagement.Dao.DiskPartition>().Enumerate().FirstOrDefault(e => e.Name == name);
                if (partition == null)
                {
                    return null;
                }
                return new StringCollection(session.GetDao<ConfigurationManagement.Dao.Tag>().Enumerate(partition.Identifier).Select(e => e.Keyword));
            }
        }

        internal StringCollection GetDatastoreTagsByDiskVolumeUniqueId(string uniqueId)
        {
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                var volume = session.GetDao<ConfigurationManagement.Dao.DiskVolume>().Enumerate().FirstOrDefault(e => e.UniqueId == uniqueId);
                return volume == null ? null : volume.Tag.ToTagCollection();
            }
        }
    }
}
