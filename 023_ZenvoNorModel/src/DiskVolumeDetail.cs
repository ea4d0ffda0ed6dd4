using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// A disk volume with the names of the disk array and storage pool it belongs to.
    /// </summary>
    [DataContract]
    public class DiskVolumeDetail : DiskVolume
    {
        [DataMember]
        public string DiskArrayName { get; set; }

        [DataMember]
        public string StoragePoolName { get; set; }
    }
}
