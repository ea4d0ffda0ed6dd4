using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// ResourcePoolSummary of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class ResourcePoolSummary
    {
        [DataMember]
        public ResourcePoolCompound ResourcePoolCompound { get; set; }
    }
}
