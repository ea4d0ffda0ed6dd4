/*
 * Renders an object graph as indented text for LoggerBase's dump methods. It walks public
 * properties and enumerables recursively, two spaces per level.
 */
using System.Collections;
using System.Reflection;
using System.Text;

namespace ZenvoNor.WebConnector.Logger
{
    /// <summary>
    /// Writes an object's public properties, one per line, lists item by item, nested objects
    /// indented.
    /// </summary>
    internal static class ObjectDumper
    {
        /// <summary>
        /// Past five levels an object is printed with ToString instead of being walked, which also
        /// bounds cyclic references.
        /// </summary>
        private const int MaxDepth = 5;

        public static string DumpToString(object obj)
        {
            var sb = new StringBuilder();
            Dump(sb, obj, 0);
            return sb.ToString();
        }

        private static void Dump(StringBuilder sb, object obj, int depth)
        {
            string indent = new string(' ', depth * 2);
            // Strings are matched here before the IEnumerable test, so they are printed whole and
            // not character by character.
            if (obj == null || obj is string || obj.GetType().IsPrimitive || obj.GetType().IsEnum || depth >= MaxDepth
                || obj is System.DateTime || obj is System.Guid || obj is decimal || obj is System.TimeSpan)
            {
                sb.Append(indent).Append(obj == null ? "null" : obj.ToString()).Append('\n');
                return;
            }
            var list = obj as IEnumerable;
            if (list != null)
            {
                int i = 0;
                foreach (var item in list)
                {
                    sb.Append(indent).Append('[').Append(i++).Append("]\n");
                    Dump(sb, item, depth + 1);
                }
                return;
            }
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Indexers are skipped because they cannot be read without an index; ExtensionData
                // is left out by name.
                if (property.GetIndexParameters().Length > 0 || property.Name == "ExtensionData") continue;
                object value = property.GetValue(obj, null);
                sb.Append(indent).Append(property.Name).Append(": ");
                // This inline test is narrower than the one at the top, so decimal and TimeSpan
                // values go on their own indented line below the property name. For example, Tags
                // holding x and y yields a Tags line, then [0] and [1], each followed by its item
                // two spaces deeper.
                if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is System.DateTime || value is System.Guid)
                {
                    sb.Append(value == null ? "null" : value.ToString()).Append('\n');
                }
                else
                {
                    sb.Append('\n');
                    Dump(sb, value, depth + 1);
                }
            }
        }
    }
}
