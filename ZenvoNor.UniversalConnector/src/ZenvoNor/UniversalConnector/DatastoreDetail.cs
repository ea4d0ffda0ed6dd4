using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// DatastoreDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class DatastoreDetail
    {
        [DataMember]
        public DiskPartition Datastore { get; set; }

        [DataMember]
        public DatastoreSetting DatastoreSetting { get; set; }

        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public int VMCount { get; set; }
    }
}
