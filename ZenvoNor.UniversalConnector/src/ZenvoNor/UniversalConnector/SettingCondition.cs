using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// SettingCondition of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class SettingCondition
    {
        [DataMember]
        public string UserID { get; set; }

        [DataMember]
        public string GraphID { get; set; }

        [DataMember]
        public string GUID { get; set; }

        [DataMember]
        public string ResourcePoolId { get; set; }

        [DataMember]
        public string HostID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public string PerfInfo { get; set; }
    }
}
