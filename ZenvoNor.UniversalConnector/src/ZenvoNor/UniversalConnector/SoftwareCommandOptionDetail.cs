using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// SoftwareCommandOptionDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class SoftwareCommandOptionDetail
    {
        [DataMember]
        public bool IsReflectResult { get; set; }

        [DataMember]
        public SoftwareImageDetail[] SoftwareImageDetailList { get; set; }
    }
}
