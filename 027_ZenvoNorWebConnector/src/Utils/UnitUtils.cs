using System;
using System.Text.RegularExpressions;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Utils
{
    /// <summary>
    /// Sizes written as a number with a unit (MB, GB, TB; "10GB", "1 TB"), or as a bare unit ("GB").
    /// </summary>
    internal static class UnitUtils
    {
        private static readonly Regex SizeRegex = new Regex(@"\A\s*(\d*)\s*([KMGT]B?)\s*\z", RegexOptions.IgnoreCase);

        private static long Parse(string size, out long megaBytesPerUnit)
        {
            var m = SizeRegex.Match(size ?? "");
            if (!m.Success)
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid unit: {0}", size));
            }
            switch (char.ToUpperInvariant(m.Groups[2].Value[0]))
            {
                case 'T': megaBytesPerUnit = 1024L * 1024; break;
                case 'G': megaBytesPerUnit = 1024L; break;
                case 'M': megaBytesPerUnit = 1; break;
                default: megaBytesPerUnit = 0; break;
            }
            if (megaBytesPerUnit == 0)
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid unit: {0}", size));
            }
            return m.Groups[1].Value.Length == 0 ? 1 : long.Parse(m.Groups[1].Value);
        }

        /// <summary>
        /// The size in whole GB; a size below 1 GB, or not a whole number of GB, is rejected.
        /// </summary>
        public static long ToGigaByte(string size)
        {
            long perUnit;
            long megaBytes = Parse(size, out perUnit) * perUnit;
            if (megaBytes % 1024 != 0)
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid unit size: {0}", size));
            }
            return megaBytes / 1024;
        }

        /// <summary>
        /// capacity counted in unit (GB if no unit), in MB.
        /// </summary>
        public static long ToMegaByte(long capacity, string unit)
        {
            if (string.IsNullOrWhiteSpace(unit))
            {
                return capacity * 1024;
            }
            long perUnit;
            return capacity * Parse(unit, out perUnit) * perUnit;
        }
    }
}
