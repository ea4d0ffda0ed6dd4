using System.Runtime.Serialization;

namespace ZenvoNor
{
    /// <summary>
    /// A time zone the management server offers for OS customisation: its code and display name.
    /// </summary>
    [DataContract]
    public class TimeZoneInformation
    {
        [DataMember]
        public string TimeZoneCode { get; set; }

        [DataMember]
        public string Display { get; set; }
    }
}
