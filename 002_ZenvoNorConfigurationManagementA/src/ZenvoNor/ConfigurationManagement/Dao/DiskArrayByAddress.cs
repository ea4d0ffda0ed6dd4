using System.Collections.Generic;
using System.Net;

namespace ZenvoNor.ConfigurationManagement
{
    /// <summary>
    /// The disk arrays reached at an address given as an IPAddress (the core's SNMP rules).
    /// </summary>
    public static class DiskArrayByAddress
    {
        public static IEnumerable<Model.DiskArray> Enumerate(this Dao.DiskArray dao, IPAddress ipAddress)
        {
            return dao.Enumerate(ipAddress.ToString());
        }
    }
}
