using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace ZenvoNor.WebConnector.Base.Extensions
{
    /// <summary>
    /// Checks and conversions on strings, collections and values that the operations and logics
    /// call on their requests and models. Conversions of request values take the parameter's name
    /// and answer a bad request naming it when the value does not convert.
    /// </summary>
    public static class Extensions
    {
        // strings

        public static bool IsEmpty(this string s) { return string.IsNullOrEmpty(s); }

        public static bool IsNotEmpty(this string s) { return !string.IsNullOrEmpty(s); }

        public static bool IsBlank(this string s) { return string.IsNullOrWhiteSpace(s); }

        public static bool IsNotBlank(this string s) { return !string.IsNullOrWhiteSpace(s); }

        public static string ToLowerString(this string s) { return s == null ? null : s.ToLowerInvariant(); }

        public static string MapBackSlashToSlash(this string s) { return s == null ? null : s.Replace('\\', '/'); }

        public static string MapSlashToBackSlash(this string s) { return s == null ? null : s.Replace('/', '\\'); }

        /// <summary>
        /// An RFC 3339 date and time ("2015-12-01T10:00:00Z", "2015-12-01T19:00:00+09:00");
        /// anything else is a bad request.
        /// </summary>
        public static DateTime ToDateTime(this string s, string paramName)
        {
            DateTime value;
            if (s.IsBlank() || !DateTime.TryParse(s.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value))
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, s));
            }
            return value;
        }

        /// <summary>
        /// A time span as "hh:mm:ss" or as an ISO 8601 duration ("PT5M"); anything else is a bad
        /// request.
        /// </summary>
        public static TimeSpan ToTimeSpan(this string s, string paramName)
        {
            TimeSpan value;
            if (s.IsNotBlank() && TimeSpan.TryParse(s.Trim(), CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            try
            {
                return System.Xml.XmlConvert.ToTimeSpan(s.Trim());
            }
            catch (Exception e)
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, s), e);
            }
        }

        /// <summary>
        /// null for a blank value, else as ToTimeSpan.
        /// </summary>
        public static TimeSpan? SafeToTimeSpan(this string s, string paramName)
        {
            return s.IsBlank() ? (TimeSpan?)null : s.ToTimeSpan(paramName);
        }

        public static string RegexReplace(this string s, string pattern, string replacement)
        {
            return Regex.Replace(s, pattern, replacement);
        }

        public static int ToInt32(this string s, int fromBase) { return Convert.ToInt32(s, fromBase); }

        public static string ToString(this int i, int toBase) { return Convert.ToString(i, toBase); }

        /// <summary>
        /// The enum value named by s, the case ignored ("enable", "Enable"); a blank or unknown
        /// name is a bad request.
        /// </summary>
        public static T ToEnum<T>(this string s, string paramName) where T : struct
        {
            T value;
            if (s.IsBlank() || !Enum.TryParse(s.Trim(), true, out value) || !Enum.IsDefined(typeof(T), value))
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, s));
            }
            return value;
        }

        /// <summary>
        /// The enum's default (its 0 value, such as None) for a blank value, else as ToEnum.
        /// </summary>
        public static T SafeToEnum<T>(this string s, string paramName) where T : struct
        {
            return s.IsBlank() ? default(T) : s.ToEnum<T>(paramName);
        }

        /// <summary>
        /// The enum value of the number, or the enum's 0 value (such as Custom) when T has no such value.
        /// </summary>
        public static T ToEnum<T>(this int i) where T : struct
        {
            return Enum.IsDefined(typeof(T), i) ? (T)Enum.ToObject(typeof(T), i) : default(T);
        }

        public static T ToEnum<T>(this int i, string paramName) where T : struct
        {
            if (!Enum.IsDefined(typeof(T), i))
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, i));
            }
            return (T)Enum.ToObject(typeof(T), i);
        }

        /// <summary>
        /// The enum name of the number, or the number itself when T has no such value.
        /// </summary>
        public static string ToEnumName<T>(this int i) where T : struct
        {
            return Enum.IsDefined(typeof(T), i) ? Enum.GetName(typeof(T), i) : i.ToString(CultureInfo.InvariantCulture);
        }

        public static IPAddress ToIPAddress(this string s, string paramName)
        {
            IPAddress address;
            if (s.IsBlank() || !IPAddress.TryParse(s.Trim(), out address))
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, s));
            }
            return address;
        }

        /// <summary>
        /// null for a blank value, else as ToIPAddress.
        /// </summary>
        public static IPAddress SafeToIPAddress(this string s, string paramName)
        {
            return s.IsBlank() ? null : s.ToIPAddress(paramName);
        }

public static bool IsIPv4(this System.Net.IPAddress address)
        {
            return address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
        }

        public static bool IsIPv6(this System.Net.IPAddress address)
        {
            return address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;
        }

        /// <summary>
        /// As ToIPAddress, and the address must be of the IP version given (any when null).
        /// </summary>
        public static IPAddress ToIPAddress(this string s, string paramName, IpVersionType? version)
        {
            IPAddress address = s.ToIPAddress(paramName);
            if (version != null && address.IsIPv6() != (version == IpVersionType.IPv6))
            {
                throw new HttpInvalidArgumentException(string.Format("Invalid {0}: {1}", paramName, s));
            }
            return address;
        }

        /// <summary>
        /// null for a blank value, else as ToIPAddress with the IP version.
        /// </summary>
        public static IPAddress SafeToIPAddress(this string s, string paramName, IpVersionType version)
        {
            return s.IsBlank() ? null : s.ToIPAddress(paramName, version);
        }

        public static string SafeToString(this object o) { return o == null ? null : o.ToString(); }

        // tags: a comma-separated list of names

        public static Models.Base.StringCollection ToTagCollection(this string tags)
        {
            return new Models.Base.StringCollection((tags ?? "").Split(',').Select(t => t.Trim()).Where(t => t.Length > 0));
        }

        public static string NormalizeTag(this IEnumerable<string> tags)
        {
            return tags == null ? null : string.Join(",", tags.Where(t => t.IsNotBlank()).Select(t => t.Trim()));
        }

        // enums

        public static string ToLowerString<T>(this T value) where T : struct
        {
            return value.ToString().ToLowerInvariant();
        }

        public static string ToUpperString<T>(this T value) where T : struct
        {
            return value.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Whether all the bits of flag are set in value.
        /// </summary>
        public static bool IsSet<T>(this T value, T flag) where T : struct
        {
            long f = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & f) == f;
        }

        public static bool IsNotSet<T>(this T value, T flag) where T : struct
        {
            return !value.IsSet(flag);
        }

        // values

        public static bool IsEmpty(this Guid g) { return g == Guid.Empty; }

        public static bool IsNotEmpty(this Guid g) { return g != Guid.Empty; }

        public static DateTime TreatUnspecifiedAsUtc(this DateTime t)
        {
            return t.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(t, DateTimeKind.Utc) : t;
        }

        /// <summary>
        /// "2015-12-01T10:00:00Z" for UTC, "2015-12-01T19:00:00+09:00" for local time.
        /// </summary>
        public static string ToRfc3339String(this DateTime t)
        {
            return t.Kind == DateTimeKind.Utc
                ? t.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)
                : t.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        // collections

        public static bool IsEmpty<T>(this IEnumerable<T> items) { return items == null || !items.Any(); }

        public static bool IsNotEmpty<T>(this IEnumerable<T> items) { return !items.IsEmpty(); }

        public static IEnumerable<T> AsSafeEnumerable<T>(this IEnumerable<T> items)
        {
            return items ?? Enumerable.Empty<T>();
        }

        public static T ToEmptyIfNull<T>(this T items) where T : class, new()
        {
            return items ?? new T();
        }

        public static T[] ToEmptyIfNull<T>(this T[] items) { return items ?? new T[0]; }

        public static IEnumerable<T> ToEmptyIfNull<T>(this IEnumerable<T> items) { return items.AsSafeEnumerable(); }

        public static string Join<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items.AsSafeEnumerable());
        }

        public static TCollection ToCollection<TCollection, TItem>(this IEnumerable<TItem> items)
            where TCollection : ICollection<TItem>, new()
        {
            var collection = new TCollection();
            foreach (var item in items.AsSafeEnumerable())
            {
                collection.Add(item);
            }
            return collection;
        }

        /// <summary>
        /// The items by key (an empty dictionary for null); of items with the same key, the first.
        /// </summary>
        public static Dictionary<TKey, T> SafeToDictionary<TKey, T>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var result = new Dictionary<TKey, T>();
            foreach (var item in items ?? Enumerable.Empty<T>())
            {
                if (!result.ContainsKey(key(item)))
                {
                    result.Add(key(item), item);
                }
            }
            return result;
        }

        public static TValue SafeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value))
            {
                return default(TValue);
            }
            return value;
        }

        public static TValue SafeGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            return ((IDictionary<TKey, TValue>)dictionary).SafeGetValue(key);
        }
    }
}
