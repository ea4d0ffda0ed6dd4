using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// JobInfo of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class JobInfo
    {
        [DataMember]
        public string JobNumber { get; set; }
    }
}
