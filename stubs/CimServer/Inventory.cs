// Part of the SMI-S provider stand-in (see CimServer.cs): the inventory file and its instances.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace CimServer
{
    /// <summary>
    /// The inventory: &lt;Inventory user password&gt; holding &lt;Instance namespace class isa&gt; elements,
    /// each with &lt;Key name&gt; and &lt;Property name&gt; (text, or &lt;Value&gt; children for an array).
    /// A key that refers to another instance holds its path, Class.Key="value",...
    /// </summary>
    internal class Inventory
    {
        public readonly XDocument Document;

        public Inventory(XDocument document)
        {
            Document = document;
        }

        public bool Authorized(string header)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)Document.Root.Attribute("user") + ":" + (string)Document.Root.Attribute("password")));
            return header == expected;
        }

        public IEnumerable<XElement> Instances { get { return Document.Root.Elements("Instance"); } }

        public bool HasNamespace(string ns)
        {
            return Instances.Any(i => string.Equals((string)i.Attribute("namespace"), ns, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsA(XElement instance, string className)
        {
            if (className == null) return true;
            return string.Equals((string)instance.Attribute("class"), className, StringComparison.OrdinalIgnoreCase)
                || ((string)instance.Attribute("isa") ?? "").Split(' ').Any(c => string.Equals(c, className, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>An instance's path: its class and keys.</summary>
        public static string PathOf(XElement instance)
        {
            return (string)instance.Attribute("class") + "." + string.Join(",", instance.Elements("Key").Select(k => (string)k.Attribute("name") + "=\"" + k.Value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
        }

        /// <summary>Class and keys of a path, to compare paths whatever their key order.</summary>
        public static string Normal(string path)
        {
            var keys = new List<string>();
            int dot = path.IndexOf('.');
            string cls = dot < 0 ? path : path.Substring(0, dot);
            int i = dot < 0 ? path.Length : dot + 1;
            while (i < path.Length)
            {
                int eq = path.IndexOf('=', i);
                string key = path.Substring(i, eq - i);
                var value = new StringBuilder();
                i = eq + 1;
                if (path[i] == '"')
                {
                    for (i++; path[i] != '"'; i++)
                    {
                        if (path[i] == '\\') i++;
                        value.Append(path[i]);
                    }
                    i++;
                }
                if (i < path.Length && path[i] == ',') i++;
                keys.Add(key.ToLowerInvariant() + "=" + value);
            }
            keys.Sort(StringComparer.Ordinal);
            return cls.ToLowerInvariant() + "." + string.Join(",", keys);
        }

        public XElement Find(string path)
        {
            string normal = Normal(path);
            return Instances.FirstOrDefault(i => Normal(PathOf(i)) == normal);
        }

        public static string Get(XElement instance, string property)
        {
            XElement p = instance.Elements("Property").FirstOrDefault(e => (string)e.Attribute("name") == property);
            return p == null ? null : p.Value;
        }

        public static void Set(XElement instance, string property, object value)
        {
            XElement p = instance.Elements("Property").FirstOrDefault(e => (string)e.Attribute("name") == property);
            if (p == null)
            {
                p = new XElement("Property", new XAttribute("name", property));
                instance.Add(p);
            }
            p.Value = value.ToString();
        }

        public XElement Add(string ns, string cls, string isa, params KeyValuePair<string, string>[] keys)
        {
            var instance = new XElement("Instance", new XAttribute("namespace", ns), new XAttribute("class", cls), new XAttribute("isa", isa),
                keys.Select(k => new XElement("Key", new XAttribute("name", k.Key), k.Value)));
            Document.Root.Add(instance);
            return instance;
        }

        /// <summary>An association of two instances under the given key names.</summary>
        public XElement Associate(string cls, string isa, string role1, XElement one, string role2, XElement two)
        {
            return Add((string)one.Attribute("namespace"), cls, isa, new KeyValuePair<string, string>(role1, PathOf(one)), new KeyValuePair<string, string>(role2, PathOf(two)));
        }

        /// <summary>The associations (of a class) that refer to an instance.</summary>
        public IEnumerable<XElement> ReferencesOf(XElement instance, string assocClass)
        {
            string normal = Normal(PathOf(instance));
            return Instances.Where(a => IsA(a, assocClass) && a.Elements("Key").Any(k => k.Value.Contains("=") && Normal(k.Value) == normal)).ToList();
        }

        /// <summary>The instances associated with one (through an association class, of a result class).</summary>
        public IEnumerable<XElement> AssociatorsOf(XElement instance, string assocClass, string resultClass)
        {
            string normal = Normal(PathOf(instance));
            return ReferencesOf(instance, assocClass)
                .SelectMany(a => a.Elements("Key").Where(k => Normal(k.Value) != normal).Select(k => Find(k.Value)))
                .Where(i => i != null && IsA(i, resultClass)).Distinct().ToList();
        }

        /// <summary>Removes an instance and the associations that refer to it.</summary>
        public void Remove(XElement instance)
        {
            foreach (XElement association in ReferencesOf(instance, null))
            {
                association.Remove();
            }
            instance.Remove();
        }
    }
}
