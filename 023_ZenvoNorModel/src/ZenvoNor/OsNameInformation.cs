using System.Runtime.Serialization;

namespace ZenvoNor
{
    /// <summary>
    /// An operating system name known to the management server: its code, display name and type.
    /// </summary>
    [DataContract]
    public class OsNameInformation
    {
        [DataMember]
        public int OsNameCode { get; set; }

        [DataMember]
        public string OsName { get; set; }

        [DataMember]
        public OperatingSystemType OsType { get; set; }
    }
}
