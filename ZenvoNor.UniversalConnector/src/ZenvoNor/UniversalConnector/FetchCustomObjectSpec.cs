using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// FetchCustomObjectSpec of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class FetchCustomObjectSpec
    {
        [DataMember]
        public string[] Names { get; set; }
    }
}
