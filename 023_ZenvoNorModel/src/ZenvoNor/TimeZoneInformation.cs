using System.Runtime.Serialization;

namespace ZenvoNor
{
    /// <summary>
    /// A time zone the management server offers for OS customisation: its code (the OS's time zone index, as a custom profile keeps it) and display name.
    /// </summary>
    [DataContract]
    public class TimeZoneInformation
    {
        [DataMember]
        public int TimeZoneCode { get; set; }

        [DataMember]
        public string Display { get; set; }
    }
}
