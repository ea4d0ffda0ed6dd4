using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ServerGroupPolicyDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ServerGroupPolicyDetail
    {
        [DataMember]
        public ServerGroup ServerGroup { get; set; }

        [DataMember]
        public ServerGroupType DefaultModelType { get; set; }

        [DataMember]
        public string[] PolicyNameList { get; set; }
    }
}
