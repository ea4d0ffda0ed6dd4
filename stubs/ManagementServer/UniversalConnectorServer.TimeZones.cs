// Part of the management-server stand-in: the time zones it offers for a Windows OS's
// customization, each by the OS's time zone index that a custom profile keeps (TimezoneCustomCode).
using System.Linq;
using ZenvoNor;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The stand-in's catalogue of time zones: the index and display name of each.</summary>
        private static readonly TimeZoneInformation[] TimeZones = new[]
        {
            Zone(0, "(UTC-12:00) International Date Line West"), Zone(2, "(UTC-10:00) Hawaii"), Zone(3, "(UTC-09:00) Alaska"),
            Zone(4, "(UTC-08:00) Pacific Time (US & Canada)"), Zone(10, "(UTC-07:00) Mountain Time (US & Canada)"),
            Zone(20, "(UTC-06:00) Central Time (US & Canada)"), Zone(35, "(UTC-05:00) Eastern Time (US & Canada)"),
            Zone(50, "(UTC-04:00) Atlantic Time (Canada)"), Zone(65, "(UTC-03:00) Brasilia"), Zone(80, "(UTC-01:00) Azores"),
            Zone(85, "(UTC) Dublin, Edinburgh, Lisbon, London"), Zone(105, "(UTC+01:00) Brussels, Copenhagen, Madrid, Paris"),
            Zone(110, "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna"), Zone(145, "(UTC+03:00) Moscow, St. Petersburg"),
            Zone(165, "(UTC+04:00) Abu Dhabi, Muscat"), Zone(190, "(UTC+05:30) Chennai, Kolkata, Mumbai, New Delhi"),
            Zone(205, "(UTC+07:00) Bangkok, Hanoi, Jakarta"), Zone(210, "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi"),
            Zone(215, "(UTC+08:00) Kuala Lumpur, Singapore"), Zone(230, "(UTC+09:00) Seoul"), Zone(235, "(UTC+09:00) Osaka, Sapporo, Tokyo"),
            Zone(255, "(UTC+10:00) Canberra, Melbourne, Sydney"), Zone(290, "(UTC+12:00) Auckland, Wellington"),
        };

        private static TimeZoneInformation Zone(int code, string display)
        {
            return new TimeZoneInformation { TimeZoneCode = code, Display = display };
        }

        public TimeZoneInformation[] EnumerateTimeZones()
        {
            return TimeZones.Select(z => Zone(z.TimeZoneCode, z.Display)).ToArray();
        }

        /// <summary>The time zone of the display name.</summary>
        public TimeZoneInformation GetTimeZoneByDisplay(string display)
        {
            TimeZoneInformation zone = TimeZones.FirstOrDefault(z => z.Display == display);
            if (zone == null)
            {
                throw NotFound("Time zone", display);
            }
            return Zone(zone.TimeZoneCode, zone.Display);
        }
    }
}
