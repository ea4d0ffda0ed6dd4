// Stand-in for System.Management's ObjectQuery, SelectQuery, RelatedObjectQuery,
// ManagementObjectSearcher and ManagementObjectCollection: the objects of a namespace of the
// ManagementInventory that a WQL query selects ("SELECT * FROM Class [WHERE Prop = value | Prop <>
// value | Prop LIKE 'x%', joined by AND]"; a class matches its own name and those in its
// __DERIVATION), or the objects of a class related to an object (its devices and settings: those
// whose SystemName is its Name, or whose InstanceID extends its own).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            // The stub parses and checks the query when it is built, and throws InvalidQuery at
            // once. System.Management keeps the string unchecked and reports a bad query only when
            // the search runs.
            Match match = Regex.Match(queryString ?? "", @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!match.Success) throw new ManagementException(ManagementStatus.InvalidQuery);
            ClassName = match.Groups[1].Value;
            Condition = match.Groups[2].Success ? match.Groups[2].Value : null;
        }

        protected ObjectQuery(string className, string condition, bool select)
        {
            ClassName = className;
            Condition = condition;
        }

        public string ClassName { get; private set; }
        public string Condition { get; private set; }

        internal static bool IsA(ManagementObject item, string className)
        {
            if (string.Equals(item.ClassName, className, StringComparison.OrdinalIgnoreCase)) return true;
            string[] derivation = item.Has("__DERIVATION") ? item["__DERIVATION"] as string[] : null;
            return derivation != null && derivation.Contains(className, StringComparer.OrdinalIgnoreCase);
        }

        internal virtual bool Matches(ManagementObject item)
        {
            if (!IsA(item, ClassName)) return false;
            if (string.IsNullOrWhiteSpace(Condition)) return true;
            foreach (string term in Regex.Split(Condition, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                Match match = Regex.Match(term.Trim(), @"^(\w+)\s*(=|<>|!=|\s+LIKE\s+)\s*(.*)$", RegexOptions.IgnoreCase);
                if (!match.Success) throw new ManagementException(ManagementStatus.InvalidQuery);
                string expected = match.Groups[3].Value.Trim();
                if (expected.Length > 1 && (expected[0] == '\'' || expected[0] == '"')) expected = expected.Substring(1, expected.Length - 2).Replace("\\\\", "\\").Replace("\\'", "'");
                string actual = item.Has(match.Groups[1].Value) ? Convert.ToString(item[match.Groups[1].Value]) : null;
                string op = match.Groups[2].Value.Trim().ToUpperInvariant();
                // Only % and _ act as wildcards in a LIKE pattern here. Brackets are escaped, so
                // they match only literally, whereas in WQL [ ] gives a character set or range.
                bool equal = op == "LIKE"
                    ? actual != null && Regex.IsMatch(actual, "^" + Regex.Escape(expected).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline)
                    : string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
                if (equal == (op == "<>" || op == "!=")) return false;
            }
            return true;
        }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string className, string condition)
            : base(className, condition, true)
        {
        }

        /// <summary>The properties selected: the objects are handed whole.</summary>
        public SelectQuery(string className, string condition, string[] selectedProperties)
            : base(className, condition, true)
        {
        }
    }

    public class RelatedObjectQuery : ObjectQuery
    {
        public RelatedObjectQuery(string sourceObject, string relatedClass)
            : base(relatedClass, null, true)
        {
            SourceObject = new ManagementPath(sourceObject);
        }

        public ManagementPath SourceObject { get; private set; }

        internal ManagementObject Source { get; set; }

        internal override bool Matches(ManagementObject item)
        {
            if (Source == null || !IsA(item, ClassName)) return false;
            string name = Source.Has("Name") ? Convert.ToString(Source["Name"]) : null;
            string instance = Source.Has("InstanceID") ? Convert.ToString(Source["InstanceID"]) : null;
            return (name != null && item.Has("SystemName") && string.Equals(Convert.ToString(item["SystemName"]), name, StringComparison.OrdinalIgnoreCase))
                || (instance != null && item.Has("InstanceID") && Convert.ToString(item["InstanceID"]).StartsWith(instance + "\\", StringComparison.OrdinalIgnoreCase));
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            if (!scope.IsConnected || scope.Namespace.Down) scope.Connect();
            RelatedObjectQuery related = query as RelatedObjectQuery;
            if (related != null)
            {
                related.Source = scope.Namespace.Find(related.SourceObject.RelativePath);
                if (related.Source == null) throw new ManagementException(ManagementStatus.NotFound);
            }
            lock (scope.Namespace.Objects)
            {
                return new ManagementObjectCollection(scope.Namespace.Objects.Where(query.Matches).Select(o => o.Copy()).ToList());
            }
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public int Count { get { return items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
