/*
 * Holds vendor-specific data: a format string and its list of parameters, each parameter pairing
 * an OID with a regex, a value and an index. Every field is set in an internal constructor and
 * read through getters only.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenvoNor.Core
{
    /// <summary>
    /// This class expresses Vendor specific information for the resource event.
    /// </summary>
    internal class REVendorSpecificDataSource
    {
        /// <summary>
        /// The list is stored by reference, so later changes the caller makes to it show through
        /// ParamList.
        /// </summary>
        internal REVendorSpecificDataSource(string formatString, List<REVendorSpecificDataSourceParameter> paramList)
        {
            this.formatString = formatString;
            this.paramList = paramList;
        }

        internal List<REVendorSpecificDataSourceParameter> ParamList { get { return paramList; } }
        internal string FormatString { get { return formatString; } }

        private List<REVendorSpecificDataSourceParameter> paramList;
        private string formatString;
    }

    /// <summary>
    /// This class expresses parameter information for each event's REVendorSpecficDataSource.
    /// </summary>
    internal class REVendorSpecificDataSourceParameter
    {
        /// <summary>
        /// No checks are made; null strings and any index are kept exactly as given.
        /// </summary>
        internal REVendorSpecificDataSourceParameter(string oid, string regex, string value, int index)
        {
            this.oid = oid;
            this.regex = regex;
            this.value = value;
            this.index = index;
        }

        internal string Oid { get { return oid; } }
        internal string Regex { get { return regex; } }
        internal string Value { get { return value; } }
        internal int Index { get { return index; } }

        private string oid;
        private string regex;
        private string value;
        private int index;
    }
}
