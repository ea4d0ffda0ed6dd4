using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// RegisterMachineDetail of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class RegisterMachineDetail
    {
        [DataMember]
        public Machine Machine { get; set; }
    }
}
