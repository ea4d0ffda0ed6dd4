using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LicenseHW: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class LicenseHW
    {
        [DataMember]
        public HardwareLicense HWType { get; set; }

        [DataMember]
        public int Managed { get; set; }

        [DataMember]
        public int Used { get; set; }
    }
}
