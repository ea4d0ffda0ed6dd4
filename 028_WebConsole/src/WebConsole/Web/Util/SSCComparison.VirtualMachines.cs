/*
 * Orders two NIC parts of a VM. Names are compared ignoring case under the current culture, and
 * equal names fall back to an ordinal, case-insensitive comparison of the addresses.
 */
using System;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public static partial class SSCComparison
    {
        /// <summary>A VM's NICs by name, then address.</summary>
        public static int VirtualNIC(Parts x, Parts y)
        {
            int byName = string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
            return byName != 0 ? byName : string.Compare(x.Address, y.Address, StringComparison.OrdinalIgnoreCase);
        }
    }
}
