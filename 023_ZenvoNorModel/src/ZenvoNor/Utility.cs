using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace ZenvoNor
{
    /// <summary>
    /// Helpers the model classes call: caller names for logs, argument checks and the date
    /// rounding that keeps a written date equal to the one the configuration database stores.
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// Rounds a date the way a SQL Server datetime column stores it (steps of 1/300 second:
        /// the last millisecond digit becomes 0, 3 or 7), so a value compared after a round trip
        /// matches. Ticks below one millisecond are dropped.
        /// </summary>
        public static DateTime ConvertDate(DateTime value)
        {
            int millisecond = value.Millisecond;
            int lastDigit = millisecond % 10;
            int rounded = lastDigit <= 1 ? 0 : (lastDigit <= 4 ? 3 : (lastDigit <= 8 ? 7 : 10));
            DateTime seconds = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Kind);
            return seconds.AddMilliseconds(millisecond - lastDigit + rounded);
        }

        /// <summary>
        /// The four byte orders in which a machine's UUID may have been stored (as given; with its
        /// first three fields byte-swapped, as a big-endian reading gives them; and both of these
        /// for the bytes reversed), for the configuration DB's UUID lookups (the core's SNMP rules).
        /// </summary>
        public static System.Collections.Generic.List<Guid> CreateUuidList(byte[] uuid)
        {
            byte[] reversed = (byte[])uuid.Clone();
            Array.Reverse(reversed);
            return new System.Collections.Generic.List<Guid> { new Guid(uuid), new Guid(SwapUuidFields(uuid)), new Guid(reversed), new Guid(SwapUuidFields(reversed)) };
        }

        private static byte[] SwapUuidFields(byte[] uuid)
        {
            byte[] swapped = (byte[])uuid.Clone();
            Array.Reverse(swapped, 0, 4);
            Array.Reverse(swapped, 4, 2);
            Array.Reverse(swapped, 6, 2);
            return swapped;
        }

        /// <summary>
        /// The product's configuration directory: the ConfPath value under
        /// HKLM\SOFTWARE\CALTETIX\PVM, or the installed default when the value is missing.
        /// </summary>
        public static string GetConfDirectoryPath()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\PVM"))
                {
                    string path = key == null ? null : key.GetValue("ConfPath") as string;
                    if (!string.IsNullOrEmpty(path))
                    {
                        return path;
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            return @"C:\Program Files (x86)\CALTETIX\PVM\conf";
        }

        /// <summary>
        /// "Class.Method" of the method that calls this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMethodName()
        {
            return GetFrameName(2);
        }

        /// <summary>
        /// "Class.Method" of the caller of the method that calls this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCallerMethodName()
        {
            return GetFrameName(3);
        }

        /// <summary>
        /// Throws ArgumentNullException naming <paramref name="parameterName"/> when any of the
        /// values is null.
        /// </summary>
        public static void ThrowNullException(string methodName, string parameterName, params object[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(parameterName, methodName);
            }
            foreach (object value in values)
            {
                if (value == null)
                {
                    throw new ArgumentNullException(parameterName, methodName);
                }
            }
        }

        private static string GetFrameName(int level)
        {
            MethodBase mb = new StackFrame(level).GetMethod();
            if (mb == null)
            {
                return string.Empty;
            }
            return mb.DeclaringType == null ? mb.Name : string.Format("{0}.{1}", mb.DeclaringType.Name, mb.Name);
        }
    }
}
