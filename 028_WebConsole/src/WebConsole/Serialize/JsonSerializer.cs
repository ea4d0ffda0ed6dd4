/*
 * Turns an object graph into JSON text by recursion, and turns a JSON array back into typed
 * objects. ToJson hands a fresh StringBuilder to Write. Write picks a form from the value's
 * runtime type and calls itself for each dictionary value, collection item and property.
 * SerializedProperties decides which properties an object contributes, and WriteString escapes
 * every string and key. ArrayFromJson parses with the framework's JavaScriptSerializer and builds
 * each element through FromDictionary, which first picks a constructor and then fills writable
 * properties. The shared instance keeps no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web.Script.Serialization;

namespace WebConsole.Serialize
{
    /// <summary>
    /// Writes the console's models as JSON for the pages' scripts: of a type with
    /// [SerializeAttribute(true)] properties only those, of any other type its public properties;
    /// dictionaries as objects, other collections as arrays, enums as numbers, dates as
    /// milliseconds since 1970-01-01 UTC. Reads arrays back for the error page.
    /// </summary>
    public class JsonSerializer
    {
        /// <summary>
        /// The one instance serves all callers, since the only state while writing is the builder
        /// passed down through each call.
        /// </summary>
        private static readonly JsonSerializer instance = new JsonSerializer();
        /// <summary>
        /// Reference point for dates: one second after this instant is written as 1000.
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private JsonSerializer()
        {
        }

        public static JsonSerializer GetInstance()
        {
            return instance;
        }

        public string ToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            // Everything is appended to this one builder, so nested values never create their own
            // strings.
            Write(sb, obj);
            return sb.ToString();
        }

        private void Write(StringBuilder sb, object obj)
        {
            // DBNull from data rows is written as JSON null, the same as a null reference.
            if (obj == null || obj is DBNull)
            {
                sb.Append("null");
            }
            else if (obj is string || obj is char || obj is Guid)
            {
                // Chars and Guids become JSON strings through ToString; a Guid gives its default
                // hyphenated form.
                WriteString(sb, obj.ToString());
            }
            else if (obj is bool)
            {
                sb.Append((bool)obj ? "true" : "false");
            }
            else if (obj is Enum)
            {
                // Enums are written as their underlying number, so a member with value 2 gives 2
                // rather than its name.
                sb.Append(Convert.ToInt64(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (obj is DateTime)
            {
                DateTime time = (DateTime)obj;
                // ToUniversalTime converts Local and Unspecified values as local time and leaves
                // Utc unchanged; the cast drops any fraction of a millisecond, so 1970-01-01
                // 00:00:01.5009 UTC gives 1500.
                long ms = (long)(time.ToUniversalTime() - Epoch).TotalMilliseconds;
                sb.Append(ms.ToString(CultureInfo.InvariantCulture));
            }
            else if (obj.GetType().IsPrimitive || obj is decimal)
            {
                // The invariant culture keeps the decimal point, so 1.5 is written as 1.5 and not
                // 1,5 under a comma culture.
                sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
            }
            else if (obj is IDictionary)
            {
                // This branch must come before the IEnumerable one because dictionaries are also
                // enumerable. Strings were handled above because they would otherwise become
                // arrays of chars.
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    // Keys of any type are written through ToString, so a key of 5 becomes "5".
                    WriteString(sb, entry.Key.ToString());
                    sb.Append(':');
                    Write(sb, entry.Value);
                }
                sb.Append('}');
            }
            else if (obj is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)obj)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, item);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                // Any other object becomes a JSON object of the chosen properties, in reflection
                // order, with each value written recursively.
                foreach (PropertyInfo property in SerializedProperties(obj.GetType()))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, property.Name);
                    sb.Append(':');
                    Write(sb, property.GetValue(obj, null));
                }
                sb.Append('}');
            }
        }

        /// <summary>
        /// Takes readable, non-indexed public instance properties. If any of them carries
        /// SerializeAttribute, only those marked true are kept; otherwise all are. Example: A
        /// marked true, B marked false and C unmarked gives only A, while B alone marked false
        /// gives an empty object.
        /// </summary>
        private static List<PropertyInfo> SerializedProperties(Type type)
        {
            List<PropertyInfo> marked = new List<PropertyInfo>();
            List<PropertyInfo> all = new List<PropertyInfo>();
            bool anyMarked = false;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped because GetValue with no index arguments cannot read them;
                // write-only properties have nothing to read.
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                all.Add(property);
                // Inherit is true, so a mark on an overridden base property still counts.
                SerializeAttribute[] attributes = (SerializeAttribute[])property.GetCustomAttributes(typeof(SerializeAttribute), true);
                if (attributes.Length > 0)
                {
                    anyMarked = true;
                    if (attributes[0].Serialize)
                    {
                        marked.Add(property);
                    }
                }
            }
            return anyMarked ? marked : all;
        }

        private static void WriteString(StringBuilder sb, string text)
        {
            sb.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '<': sb.Append("\\u003c"); break;
                    case '>': sb.Append("\\u003e"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        /// <summary>
        /// Reads a JSON array of objects into T: through the constructor whose parameter names
        /// match the object's keys (case ignored), else the parameterless one and the writable
        /// properties.
        /// </summary>
        public T[] ArrayFromJson<T>(string json)
        {
            JavaScriptSerializer reader = new JavaScriptSerializer();
            // DeserializeObject gives object[] for a JSON array and a dictionary for a JSON
            // object. Anything that is not an array therefore yields an empty result instead of an
            // error.
            object[] items = reader.DeserializeObject(json) as object[];
            if (items == null)
            {
                return new T[0];
            }
            T[] result = new T[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                // An element that is not a JSON object gives null from FromDictionary.
                result[i] = (T)FromDictionary(typeof(T), items[i] as IDictionary<string, object>);
            }
            return result;
        }

        private static object FromDictionary(Type type, IDictionary<string, object> values)
        {
            if (values == null)
            {
                return null;
            }
            // Copies the keys into a case-insensitive map, so "Name" and "name" match the same
            // parameter or property. If two keys differ only by case, the later one wins.
            Dictionary<string, object> byName = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> pair in values)
            {
                byName[pair.Key] = pair.Value;
            }
            ConstructorInfo best = null;
            // Of the public constructors, takes the one with the most parameters among those whose
            // every parameter is a string named by a key; on a tie the first one found is kept.
            // Example: with keys name, id and x, the constructor (string name, string id) beats
            // (string name).
            foreach (ConstructorInfo ctor in type.GetConstructors())
            {
                ParameterInfo[] parameters = ctor.GetParameters();
                bool matches = parameters.Length > 0;
                foreach (ParameterInfo parameter in parameters)
                {
                    if (!byName.ContainsKey(parameter.Name) || parameter.ParameterType != typeof(string))
                    {
                        matches = false;
                    }
                }
                if (matches && (best == null || parameters.Length > best.GetParameters().Length))
                {
                    best = ctor;
                }
            }
            object obj;
            if (best != null)
            {
                ParameterInfo[] parameters = best.GetParameters();
                object[] args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    // Arguments are passed as text, so a JSON number 5 becomes "5"; a JSON null
                    // stays null.
                    args[i] = byName[parameters[i].Name] == null ? null : byName[parameters[i].Name].ToString();
                }
                obj = best.Invoke(args);
            }
            else
            {
                // With no matching constructor the type needs a public parameterless one.
                obj = Activator.CreateInstance(type);
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object value;
                // Runs after either constructor path, so a writable property that matches a
                // constructor parameter is set again. Keys holding null are skipped, which leaves
                // the constructor's value in place.
                if (property.CanWrite && property.GetIndexParameters().Length == 0 && byName.TryGetValue(property.Name, out value) && value != null)
                {
                    // Nullable targets are unwrapped, so an int? property converts to int.
                    Type target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    if (target.IsEnum)
                    {
                        // Enum properties take their member from the JSON number, so 2 gives the
                        // member whose value is 2.
                        property.SetValue(obj, Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture)), null);
                    }
                    else if (target.IsAssignableFrom(value.GetType()))
                    {
                        // Values that already fit, such as a string into a string property, are
                        // set as they are.
                        property.SetValue(obj, value, null);
                    }
                    else if (value is IConvertible)
                    {
                        // Other scalars are converted with the invariant culture, for example an
                        // int into a long property or "5" into an int. Values that are not
                        // IConvertible, such as nested objects or arrays, are left unset.
                        property.SetValue(obj, Convert.ChangeType(value, target, CultureInfo.InvariantCulture), null);
                    }
                }
            }
            return obj;
        }
    }
}
