namespace ZenvoNor.WebConnector.Logics
{
    using Base.Extensions;
    using ConfigurationManagement;
    using Models.Base;
    using Models.Base.v20121020;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Utils;
    using Model = ZenvoNor.Model;
    using UC = ZenvoNor.UniversalConnector;

    /// <summary>
    /// Provides datastore operations.
    /// </summary>
    public partial class DatastoreLogic : LogicBase, IDatastoreLogic
    {
        /// <summary>
        /// Gets the full pathname to the datastore of the specified VM.
        /// </summary>
        /// <param name="vms">The VM server that has the datastore to access.</param>
        /// <param name="vmsVirtualViewPath">The virtual view path to the VM server.</param>
        /// <param name="vm">The target VM.</param>
        /// <returns>A <see cref="System.String"/> value indicating the full pathname.</returns>
        public string GetDatastoreFullPath(Models.HostModels vms, string vmsVirtualViewPath, Model.Machine vm)
        {
            // A blank view path or a VM without a path yields null rather than a partial path.
            if (vmsVirtualViewPath.IsBlank() || vm.Path.IsBlank())
            {
                return null;
            }
            var name = GetDatastoreName(vms.Machine, vm.Path);
            // No datastore name could be taken from the VM path, so there is nothing to build a
            // full path from.
            if (name == null)
            {
                return null;
            }
            return GetDatastoreFullPath(vmsVirtualViewPath, name);
        }

        /// <summary>
        /// Gets the full pathname to a datastore with the specified name.
        /// </summary>
        /// <param name="vmsVirtualViewPath">The virtual view path to the VM server.</param>
        /// <param name="datastoreName">The name of the VM datastore.</param>
        /// <returns>A <see cref="System.String"/> value indicating the full pathname.</returns>
        public string GetDatastoreFullPath(string vmsVirtualViewPath, string datastoreName)
        {
            if (vmsVirtualViewPath.IsBlank() || datastoreName.IsBlank())
            {
                return null;
            }
            // Normalizes the view path before one slash is added, e.g. view path "/dc/host" and
            // name "ds1" give "/dc/host/ds1" if Normalize leaves that path as it is.
            return PathUtils.Normalize(vmsVirtualViewPath) + "/" + datastoreName;
        }

        /// <summary>
        /// Gets a list of tags for the datastore involved with the specified storage profile.
        /// </summary>
        /// <param name="profile">A <see cref="Model.StorageProfile"/> instance.</param>
        /// <returns>An instance of the <see cref="StringCollection"/> class.</returns>
        public StringCollection GetDatastoreTags(Model.StorageProfile profile)
        {
            // Callers always get a collection; a null from the internal lookup becomes an empty
            // StringCollection.
            return GetDatastoreTagsInternal(profile) ?? new StringCollection();
        }

        internal StringCollection GetDatastoreTagsInternal(Model.StorageProfile profile)
        {
            if (profile == null)
            {
                return null;
            }
            // A profile name takes precedence over the unique id; the id is consulted only when
            // the name is blank.
            if (profile.Name.IsNotBlank())
            {
                return GetDatastoreTagsByDiskPartitionName(profile.Name);
            }
            if (profile.UniqueId.IsNotBlank())
            {
                return GetDatastoreTagsByDiskVolumeUniqueId(profile.UniqueId);
            }
            // Null profile, or one with neither name nor unique id: the public wrapper turns this
            // into an empty collection.
            return null;
        }

        internal IEnumerable<Model.DiskPartitionRelation> EnumerateDiskPartitionRelation(Transaction session)
        {
            return CmdbCache.Of<Cache.DiskPartitionRelation>().GetList(session);
        }

        /// <summary>
        /// Returns datastores managed by the specified storage pool.
        /// </summary>
        /// <param name="pool">The target storage pool.</param>
        /// <returns>An instance of the <see cref="Datastores"/> class.</returns>
        public Datastores EnumerateDatastores(Model.ResourcePoolCompound pool)
        {
            var conv = LogicFactory.Get<Impl.v20121020.DatastoreDetailLogic>();
            // Storage pool datastores are looked up by the pool's owner id, not by the pool's own
            // identifier.
            var datastores = Client.EnumerateStoragePool(pool.OwnerId);
            return ConvertDatastoreDetails<Datastores, DatastoreDetail>(datastores, conv);
        }

        /// <summary>
        /// Returns datastores of the specified VM server.
        /// </summary>
        /// <param name="vms">The VM server to find datastores for.</param>
        /// <returns>An instance of the <see cref="Datastores"/> class.</returns>
        public Datastores EnumerateDatastores(Model.Machine vms)
        {
            var conv = LogicFactory.Get<Impl.v20121020.DatastoreDetailLogic>();
            return ConvertDatastoreDetails<Datastores, DatastoreDetail>(EnumerateDatastoreDetailByVMS(vms), conv);
        }

        /// <summary>
        /// Returns datastores of the specified VM server.
        /// </summary>
        /// <param name="vms">The VM server to find datastores for.</param>
        /// <param name="vmsVirtualViewPath">The virtual view path to the VM server.</param>
        /// <returns>An instance of the <see cref="Models.Base.v20131013.Datastores"/> class.</returns>
        public Models.Base.v20131013.Datastores EnumerateDatastores2(Model.Machine vms, string vmsVirtualViewPath)
        {
            var conv = LogicFactory.Get<Impl.v20131013.DatastoreDetailLogic>();
            // The v20131013 converter needs the VM server view path; it must be set before
            // ConvertDatastoreDetails runs.
            conv.VMServerVirtualViewPath = vmsVirtualViewPath;
            return ConvertDatastoreDetails<Models.Base.v20131013.Datastores, Models.Base.v20131013.DatastoreDetail>(EnumerateDatastoreDetailByVMS(vms), conv);
        }

        internal T ConvertDatastoreDetails<T, E>(IEnumerable<UC.DatastoreDetail> datastores, Impl.v20121020.DatastoreDetailLogic conv)
                    where T : global::System.Collections.Generic.List<E>, new()
                    where E : DatastoreDetail
        {
            // Sorts by datastore name so the response order is stable; Cast<E> throws if the
            // converter returns a detail that is not an E.
            return datastores.OrderBy(e => e.Datastore.Name)
                .Select(e => conv.CreateDetastoreDetailFromCmdbModel(e)).Cast<E>().ToCollection<T, E>();
        }

        /// <summary>
        /// Gets LUNs in the specified storage pool.
        /// </summary>
        /// <param name="pool">The target storage pool.</param>
        /// <returns>An instance of the <see cref="LUNs2"/> class.</returns>
        public LUNs2 EnumerateLUNs(Model.ResourcePoolCompound pool)
        {
            // LUNs are ordered by name and converted with the v2 converter, which also fills
            // Group.
            return Client.EnumerateLunSetting(pool.OwnerId).OrderBy(e => e.Name).Select(e => ConvertLunSetting2(e)).ToCollection<LUNs2, LUNDetail2>();
        }

        internal T ConvertLunSetting<T>(Model.LunSetting obj) where T : LUNDetail, new()
        {
            var res = new T();
            res.Name = obj.Name;
            res.UniqueId = obj.UniqueId;
            res.DiskArray = obj.DiskArrayName;
            res.Size = obj.Size;
            // Status and tags are converted to their lower-case string and tag collection forms
            // for the response.
            res.Status = obj.LunStatus.ToLowerString();
            res.Tags = obj.TagName.ToTagCollection();
            return res;
        }

        internal LUNDetail2 ConvertLunSetting2(Model.LunSetting obj)
        {
            var res = ConvertLunSetting<LUNDetail2>(obj);
            // Group is set only when a tenant name exists, e.g. tenant "t1" gives "/t1"; otherwise
            // it keeps the default from new T().
            if (obj.TenantName.IsNotBlank())
            {
                res.Group = "/" + obj.TenantName;
            }
            return res;
        }

        /// <summary>
        /// Enumerates hosts connected to the specified datastore.
        /// </summary>
        /// <param name="datastore">The target datastore.</param>
        /// <returns>A list of <see cref="Models.HostModels"/> instances.</returns>
        public IEnumerable<Models.HostModels> EnumerateVMDetail(Model.DiskPartition datastore)
        {
            var logic = LogicFactory.Get<IHostLogic>();
            var machines = EnumerateVM(datastore);
            return logic.EnumerateHostDetail(machines);
        }

        /// <summary>
        /// Matches paths such as "[ds1] vm/vm.vmx"; group 1 takes the bracketed name, and at least
        /// one space and some text must follow.
        /// </summary>
        private static readonly Regex DatastorePathRegex = new Regex(@"\A\[(.+?)\] +.+\z");
        /// <summary>
        /// Matches paths such as "/ds1/vm/disk"; group 1 takes the first segment, and at least one
        /// more segment must follow.
        /// </summary>
        private static readonly Regex DatastorePathRegexKvm = new Regex(@"\A/([^/]+)/.+\z");
    }
}
