using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// What the report gathers of one storage: the disk volume, its first partition, the datastore
    /// setting of that partition, tags and the live status from the machine summary.
    /// </summary>
    internal class StorageData
    {
        public DiskVolume DiskVolume { get; private set; }

        public DiskPartition DiskPartition { get; set; }

        public DatastoreSetting DatastoreSetting { get; set; }

        public HashSet<string> Tags { get; set; }

        public Storage StorageStatus { get; set; }

        /// <summary>
        /// A raw device mapping.
        /// </summary>
        public bool IsRdm
        {
            get { return DiskVolume.Type == DiskVolumeType.Rdm; }
        }

        /// <summary>
        /// The partition is a datastore.
        /// </summary>
        public bool IsDatastore
        {
            get { return DiskPartition != null && (DiskPartition.Type & DiskType.DataStore) == DiskType.DataStore; }
        }

        /// <summary>
        /// A datastore whose setting makes it a candidate for new virtual machines.
        /// </summary>
        public bool IsCandidateDatastore
        {
            get { return IsDatastore && DatastoreSetting != null && DatastoreSetting.CandidateFlag; }
        }

        private StorageData()
        {
        }

        public static StorageData New(DiskVolume disk)
        {
            return new StorageData { DiskVolume = disk };
        }
    }
}
