using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Conversions of request values: ids travel as Guids without dashes ("N"), lists as
    /// comma-separated strings.
    /// </summary>
    public static partial class SSCUtility
    {
        /// <summary>An id as the pages write it (32 hex digits).</summary>
        public static string GuidToString(Guid id)
        {
            return id.ToString("N");
        }

        /// <summary>The Guid of a request id; none given, or a value that is no id (such as an auto-select entry's "vmserverlist_blank"), is Guid.Empty.</summary>
        public static Guid StringToGuid(string id)
        {
            Guid guid;
            return string.IsNullOrEmpty(id) || !Guid.TryParse(id.Trim(), out guid) ? Guid.Empty : guid;
        }

        /// <summary>The parts of a comma-separated value, without empty ones; none for null.</summary>
        public static string[] StringSplit(string value)
        {
            return Array.FindAll(StringSplit(value, ','), part => part.Length > 0);
        }

        /// <summary>The fields of a value by the separator, an empty field kept in its place (the pages read them by position; an empty value is one empty field); none for null.</summary>
        public static string[] StringSplit(string value, char separator)
        {
            if (value == null)
            {
                return new string[0];
            }
            return value.Split(separator);
        }

        /// <summary>The Guids of a comma-separated list of ids.</summary>
        public static Guid[] StringToGuidArray(string ids)
        {
            return StringArrayToGuidArray(StringSplit(ids));
        }

        public static Guid[] StringArrayToGuidArray(string[] ids)
        {
            if (ids == null)
            {
                return new Guid[0];
            }
            return Array.ConvertAll(ids, StringToGuid);
        }

        /// <summary>A request number; none or one that does not parse is 0.</summary>
        public static int ParseStringToInt(string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        /// <summary>The member of an enum a request names (case ignored).</summary>
        public static object ConvertStringToEnum(Type enumType, string value)
        {
            return Enum.Parse(enumType, value, true);
        }

        /// <summary>The name of an enum value as the pages show and send it.</summary>
        public static string ConvertEnumTypeToString(Enum value)
        {
            return value.ToString();
        }

        /// <summary>part as a whole-number percentage of total; 0 when total is 0.</summary>
        public static int GetRatePercent(double part, double total)
        {
            if (total == 0)
            {
                return 0;
            }
            return (int)Math.Round(part * 100 / total, MidpointRounding.AwayFromZero);
        }

        /// <summary>Orders a list in place by one property's value, names ignoring case.</summary>
        public static void Sort(IList items, string propertyName, bool descending)
        {
            if (items == null || items.Count < 2)
            {
                return;
            }
            object[] sorted = new object[items.Count];
            items.CopyTo(sorted, 0);
            Comparison<object> compare = delegate(object a, object b)
            {
                object x = Property(a, propertyName);
                object y = Property(b, propertyName);
                int result;
                if (x == null || y == null)
                {
                    result = (x == null ? 0 : 1) - (y == null ? 0 : 1);
                }
                else if (x is string)
                {
                    result = string.Compare((string)x, y.ToString(), StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    result = ((IComparable)x).CompareTo(y);
                }
                return descending ? -result : result;
            };
            List<object> list = new List<object>(sorted);
            // Stable, so items of equal value keep their order.
            List<KeyValuePair<int, object>> indexed = new List<KeyValuePair<int, object>>();
            for (int i = 0; i < list.Count; i++)
            {
                indexed.Add(new KeyValuePair<int, object>(i, list[i]));
            }
            indexed.Sort(delegate(KeyValuePair<int, object> a, KeyValuePair<int, object> b)
            {
                int result = compare(a.Value, b.Value);
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            for (int i = 0; i < indexed.Count; i++)
            {
                items[i] = indexed[i].Value;
            }
        }

        private static object Property(object item, string propertyName)
        {
            if (item == null)
            {
                return null;
            }
            PropertyInfo property = item.GetType().GetProperty(propertyName);
            return property == null ? null : property.GetValue(item, null);
        }
    
        /// <summary>A running time as days, hours and minutes (leading zero units left out).</summary>
        public static string GetBootTime(TimeSpan time)
        {
            List<string> parts = new List<string>();
            if (time.Days > 0)
            {
                parts.Add(string.Format(Resources.Messages.Text_BootTimeFormat_Day, time.Days));
            }
            if (time.Days > 0 || time.Hours > 0)
            {
                parts.Add(string.Format(Resources.Messages.Text_BootTimeFormat_Hours, time.Hours));
            }
            parts.Add(string.Format(Resources.Messages.Text_BootTimeFormat_Minutes, time.Minutes));
            return string.Join(" ", parts.ToArray());
        }

        /// <summary>A machine's uptime, as GetBootTime writes running times.</summary>
        public static string GetTimeSpan(TimeSpan time)
        {
            return GetBootTime(time);
        }

        public static string GetBootTimeFromMinute(long minutes)
        {
            return GetBootTime(TimeSpan.FromMinutes(minutes));
        }
    }
}
