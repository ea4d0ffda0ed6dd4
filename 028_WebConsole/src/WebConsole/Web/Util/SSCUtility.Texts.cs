using Resources;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    /// <summary>Texts of the model's kinds that several pages show.</summary>
    public static partial class SSCUtility
    {
        /// <summary>The operating system kind's text (Text_OSType_ and its name), unknown for none, else its name.</summary>
        public static string GetStringOperatingSystemType(OperatingSystemType type)
        {
            if (type == OperatingSystemType.None)
            {
                return Messages.Text_OSType_Unknown;
            }
            return Messages.ResourceManager.GetString("Text_OSType_" + type) ?? type.ToString();
        }

        /// <summary>The resource pool kind's text (Text_ResourcePoolType_ and its name), else its name.</summary>
        public static string ResourcePoolTypeToString(ResourcePoolType type)
        {
            return Messages.ResourceManager.GetString("Text_ResourcePoolType_" + type) ?? type.ToString();
        }

        /// <summary>The prefix length of an IPv4 subnet mask ("255.255.255.0" is 24): its leading one bits; 0 for no mask.</summary>
        public static int ChangeSubnetmaskToInt(string subnetmask)
        {
            System.Net.IPAddress mask;
            if (!System.Net.IPAddress.TryParse(subnetmask ?? string.Empty, out mask))
            {
                return 0;
            }
            int length = 0;
            foreach (byte part in mask.GetAddressBytes())
            {
                for (int bit = 7; bit >= 0 && (part & (1 << bit)) != 0; bit--)
                {
                    length++;
                }
                if (part != 0xFF)
                {
                    break;
                }
            }
            return length;
        }

        /// <summary>A date the pages' scripts send (milliseconds since 1970-01-01 UTC) as a UTC time; FormatException for another text.</summary>
        public static System.DateTime ConvertJSDateValueToUTCDateTime(string milliseconds)
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(long.Parse(milliseconds ?? string.Empty, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>A hardware licence's kind as text (Text_HWType_ and its name), else its name.</summary>
        public static string GetHardwareLicense(HardwareLicense type)
        {
            return Messages.ResourceManager.GetString("Text_HWType_" + type) ?? type.ToString();
        }

        /// <summary>An OS licence's kind as text (Text_OSType_ and its name), else its name.</summary>
        public static string GetLicenseStringOperatingSystemType(OperatingSystemType type)
        {
            string name = type == OperatingSystemType.Linux ? "Linux" : type.ToString();
            return Messages.ResourceManager.GetString("Text_OSType_" + name) ?? name;
        }
    }
}
