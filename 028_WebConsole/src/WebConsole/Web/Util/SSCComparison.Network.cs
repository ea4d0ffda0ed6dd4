using System;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public static partial class SSCComparison
    {
        /// <summary>Virtual tenant networks by name, as the culture orders text, case ignored.</summary>
        public static int CompareVTNByName(VirtualTenantNetwork x, VirtualTenantNetwork y)
        {
            return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>Network devices by name, as the culture orders text, case ignored.</summary>
        public static int CompareDeviceSwitchByName(NetworkDevice x, NetworkDevice y)
        {
            return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
