using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// CreateCustomObjectSpec of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class CreateCustomObjectSpec
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string UniqueId { get; set; }

        [DataMember]
        public string FilePath { get; set; }
    }
}
