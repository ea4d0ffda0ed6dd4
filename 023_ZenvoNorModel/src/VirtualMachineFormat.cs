using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualMachineFormat: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class VirtualMachineFormat
    {
        [DataMember]
        public bool IsConfigurable { get; set; }

        [DataMember]
        public FileExtensionType Type { get; set; }
    }
}
