using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// RoleInfo of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class RoleInfo
    {
        [DataMember]
        public Role Role { get; set; }
    }
}
