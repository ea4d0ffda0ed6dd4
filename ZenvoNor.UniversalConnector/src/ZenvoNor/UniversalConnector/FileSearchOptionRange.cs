using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// FileSearchOptionRange of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class FileSearchOptionRange
    {
        [DataMember]
        public int Start { get; set; }

        [DataMember]
        public int Count { get; set; }
    }
}
