using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// RoleSetting of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class RoleSetting
    {
        [DataMember]
        public UserAccount User { get; set; }

        [DataMember]
        public Role Role { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public bool IsTakeOver { get; set; }
    }
}
