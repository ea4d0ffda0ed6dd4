using System.Net;

namespace WebConsole.Web.Util
{
    public static partial class NetworkUtility
    {
        /// <summary>The address written (IPv4 or IPv6), surrounding blanks left out.</summary>
        public static IPAddress ParseIP(string address)
        {
            return IPAddress.Parse(address.Trim());
        }
    }
}
