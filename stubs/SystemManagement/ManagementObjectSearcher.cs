// Stand-in for System.Management's SelectQuery, ManagementObjectSearcher and
// ManagementObjectCollection: the objects of one class in a namespace of the ManagementInventory
// whose properties meet the query's condition ("Prop = value", joined by AND).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    public class SelectQuery
    {
        public SelectQuery(string className, string condition)
        {
            ClassName = className;
            Condition = condition;
        }

        public string ClassName { get; private set; }
        public string Condition { get; private set; }

        internal bool Matches(ManagementObject item)
        {
            if (!string.Equals(item.ClassName, ClassName, StringComparison.OrdinalIgnoreCase)) return false;
            if (string.IsNullOrWhiteSpace(Condition)) return true;
            foreach (string term in Condition.Split(new[] { " AND ", " and " }, StringSplitOptions.None))
            {
                string[] parts = term.Split('=');
                if (parts.Length != 2) throw new ManagementException(ManagementStatus.InvalidQuery);
                object value;
                try { value = item[parts[0].Trim()]; }
                catch (ManagementException) { return false; }
                if (!string.Equals(Convert.ToString(value), parts[1].Trim().Trim('\'', '"'), StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope scope;
        private readonly SelectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            if (!scope.IsConnected) scope.Connect();
            lock (scope.Namespace.Objects)
            {
                return new ManagementObjectCollection(scope.Namespace.Objects.Where(query.Matches).ToList());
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
