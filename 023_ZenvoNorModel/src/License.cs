/*
 * Carries license details as auto-properties with no ModelBase base, so nothing is tracked as a
 * diff. The two dictionaries and the strings stay null, and Limit stays DateTime.MinValue, until
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// License: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class License
    {
        [DataMember]
        public EditionLicense Edition { get; set; }

        [DataMember]
        public string EditionName { get; set; }

        /// <summary>
        /// Keyed by enum value, so each HardwareLicense maps to at most one LicenseHW entry; OSInfo
        /// follows the same rule per OperatingSystemType.
        /// </summary>
        [DataMember]
        public Dictionary<HardwareLicense,LicenseHW> HWInfo { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public DateTime Limit { get; set; }

        [DataMember]
        public Dictionary<OperatingSystemType,LicenseOS> OSInfo { get; set; }

        [DataMember]
        public OptionLicenses Option { get; set; }

        [DataMember]
        public string OptionName { get; set; }

        [DataMember]
        public string Version { get; set; }
    }
}
