namespace ZenvoNor.WebConnector.Logics
{
    using Models.Responses.Storages.v20130406;

    /// <summary>
    /// Provides storage operations.
    /// </summary>
    public partial class StorageLogic : LogicBase, IStorageLogic
    {
        /// <summary>
        /// Enumerates disk volumes in the specified disk array and storage system.
        /// </summary>
        /// <param name="diskArrayName">The name of the disk array.</param>
        /// <param name="serialNumber">The serial number of the storage system.</param>
        /// <returns>An instance of the <see cref="DiskVolumes"/> class.</returns>
        public DiskVolumes EnumerateDiskVolume(string diskArrayName, string serialNumber)
        {
            // The v20130406 logic and a false flag select the older response shape; the shared
            // helper does the enumeration.
            var logic = LogicFactory.Get<Impl.v20130406.DiskVolumeLogic>();
            return EnumerateDiskVolumeInternal<DiskVolumes, DiskVolume>(diskArrayName, serialNumber, logic, false);
        }

        /// <summary>
        /// Enumerates disk volumes in the specified disk array and storage system.
        /// </summary>
        /// <param name="diskArrayName">The name of the disk array.</param>
        /// <param name="serialNumber">The serial number of the storage system.</param>
        /// <returns>An instance of the <see cref="Models.Responses.Storages.v20141225.DiskVolumes"/> class.</returns>
        public Models.Responses.Storages.v20141225.DiskVolumes EnumerateDiskVolume2(string diskArrayName, string serialNumber)
        {
            var logic = LogicFactory.Get<Impl.v20141225.DiskVolumeLogic>();
            // Same enumeration as EnumerateDiskVolume, but with the v20141225 logic and models and
            // the flag set to true.
            return EnumerateDiskVolumeInternal<Models.Responses.Storages.v20141225.DiskVolumes, Models.Responses.Storages.v20141225.DiskVolume>(diskArrayName, serialNumber, logic, true);
        }

        /// <summary>
        /// Gets a disk volume in the specified disk volume, disk array and storage system.
        /// </summary>
        /// <param name="diskArrayName">The name of the disk array.</param>
        /// <param name="serialNumber">The serial number of the storage system.</param>
        /// <param name="diskVolume">The name of the disk volume.</param>
        /// <returns>An instance of the <see cref="Models.Responses.Storages.v20141225.DiskVolume"/> class.</returns>
        public Models.Responses.Storages.v20141225.DiskVolume GetDiskVolume2(string diskArrayName, string serialNumber, string diskVolume)
        {
            var logic = LogicFactory.Get<Impl.v20141225.DiskVolumeLogic>();
            // Uses the v20141225 logic with the flag set to true, matching EnumerateDiskVolume2 so
            // both v20141225 calls build the same shape.
            return GetDiskVolumeInternal<Models.Responses.Storages.v20141225.DiskVolume>(diskArrayName, serialNumber, diskVolume, logic, true);
        }

        /// <summary>
        /// Groups four size figures for one storage item; it is internal to StorageLogic and does
        /// not appear in any response model.
        /// </summary>
        internal class StorageSize
        {
            public long Size;

            public long Usage;

            public long PhysicalSize;

            public long ConsumedSize;
        }
    }
}
