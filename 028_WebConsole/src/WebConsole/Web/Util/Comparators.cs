/*
 * Two IComparer implementations for sorting table columns that hold text. Each parses both values
 * and orders the parsed ones by their meaning. Values that do not parse come after them, compared
 * as text with case ignored.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Orders a table column of IP addresses by address (IPv4 before IPv6, then byte by byte);
    /// values that are not addresses come after, by text.
    /// </summary>
    public class IPAddressComparator : IComparer
    {
        public int Compare(object x, object y)
        {
            IPAddress a = Parse(x);
            IPAddress b = Parse(y);
            // An address sorts before a non-address; two non-addresses are compared as text, with
            // null read as an empty string.
            if (a == null || b == null)
            {
                if (a != null) return -1;
                if (b != null) return 1;
                return string.Compare(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
            }
            byte[] left = a.GetAddressBytes();
            byte[] right = b.GetAddressBytes();
            if (left.Length != right.Length)
            {
                // Byte counts differ only between families, so a 4-byte IPv4 address sorts before
                // a 16-byte IPv6 one.
                return left.Length.CompareTo(right.Length);
            }
            for (int i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i])
                {
                    return left[i].CompareTo(right[i]);
                }
            }
            return 0;
        }

        private static IPAddress Parse(object value)
        {
            IPAddress address;
            // Surrounding spaces are trimmed before parsing; null or unparsable values give null.
            return value != null && IPAddress.TryParse(value.ToString().Trim(), out address) ? address : null;
        }
    }

    /// <summary>Orders a table column by whole numbers, so 10 comes after 9; other values come after, by text.</summary>
    public class IntComparator : IComparer
    {
        public int Compare(object x, object y)
        {
            long a, b;
            bool aNumber = long.TryParse(Convert.ToString(x, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out a);
            bool bNumber = long.TryParse(Convert.ToString(y, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out b);
            if (aNumber && bNumber)
            {
                return a.CompareTo(b);
            }
            if (aNumber != bNumber)
            {
                // A number sorts before a non-number, so "5" sorts before "abc". Null becomes an
                // empty string, which is not a number.
                return aNumber ? -1 : 1;
            }
            return string.Compare(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }
}
