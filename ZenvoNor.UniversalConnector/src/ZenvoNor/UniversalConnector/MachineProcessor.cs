using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// MachineProcessor of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class MachineProcessor
    {
        [DataMember]
        public PartsGroup PartsGroup { get; set; }

        [DataMember]
        public Parts[] Processors { get; set; }
    }
}
