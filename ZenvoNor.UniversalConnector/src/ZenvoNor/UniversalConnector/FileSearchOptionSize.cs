using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// FileSearchOptionSize of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class FileSearchOptionSize
    {
        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public bool IsAbove { get; set; }
    }
}
