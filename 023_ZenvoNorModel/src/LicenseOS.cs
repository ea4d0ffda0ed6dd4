using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LicenseOS: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class LicenseOS
    {
        [DataMember]
        public int Managed { get; set; }

        [DataMember]
        public OperatingSystemType OSType { get; set; }

        [DataMember]
        public int Used { get; set; }
    }
}
