using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// UserGroup of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class UserGroup
    {
        [DataMember]
        public Guid Identifier { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public RoleSetting[] OwnedRoleSettings { get; set; }

        [DataMember]
        public UserAccount[] OwnedUsers { get; set; }
    }
}
