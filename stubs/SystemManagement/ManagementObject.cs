// Stand-in for System.Management's ManagementBaseObject, ManagementObject, ManagementPath,
// ManagementException and ManagementStatus: an object of the ManagementInventory (class name and
// properties, its path by its key property) and the calls of its class's methods. As in WMI, a
// query hands out copies: a property set on one is kept once it is Put, or handed to a method
// in its text (GetText).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace System.Management
{
    public enum TextFormat { Mof, CimDtd20, WmiDtd20 }

    /// <summary>
    /// Both option classes are empty here and the calls that take them ignore them, where the
    /// System.Management ones carry settings such as a timeout.
    /// </summary>
    public class ObjectGetOptions { }

    public class InvokeMethodOptions { }

    public class ManagementBaseObject : IDisposable
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public ManagementPath ClassPath { get { return new ManagementPath(ClassName); } }

        public object this[string propertyName]
        {
            get
            {
                object value;
                lock (properties)
                {
                    if (!properties.TryGetValue(propertyName, out value)) throw new ManagementException(ManagementStatus.NotFound);
                }
                return value;
            }
            // Any property name is added here, where WMI accepts only the properties the object's
            // class declares.
            set { lock (properties) properties[propertyName] = value; }
        }

        internal bool Has(string propertyName)
        {
            lock (properties) return properties.ContainsKey(propertyName);
        }

        internal List<KeyValuePair<string, object>> Properties
        {
            get { lock (properties) return properties.ToList(); }
        }

        internal void CopyFrom(ManagementBaseObject other)
        {
            foreach (KeyValuePair<string, object> property in other.Properties)
            {
                this[property.Key] = property.Value is Array ? ((Array)property.Value).Clone() : property.Value;
            }
        }

        /// <summary>The object as a CIM-XML INSTANCE (its class, each property with its type and value).</summary>
        public string GetText(TextFormat format)
        {
            // The format argument is ignored: the text is always this CIM-XML INSTANCE, where
            // System.Management gives MOF text for TextFormat.Mof.
            XmlDocument doc = new XmlDocument();
            XmlElement instance = doc.CreateElement("INSTANCE");
            instance.SetAttribute("CLASSNAME", ClassName);
            doc.AppendChild(instance);
            foreach (KeyValuePair<string, object> property in Properties)
            {
                Array array = property.Value as Array;
                XmlElement element = doc.CreateElement(array != null ? "PROPERTY.ARRAY" : "PROPERTY");
                element.SetAttribute("NAME", property.Key);
                Type type = property.Value == null ? typeof(string) : (array != null ? array.GetType().GetElementType() : property.Value.GetType());
                element.SetAttribute("TYPE", CimTypes.First(t => t.Value == type).Key);
                if (array != null)
                {
                    XmlElement values = doc.CreateElement("VALUE.ARRAY");
                    foreach (object item in array) values.AppendChild(doc.CreateElement("VALUE")).InnerText = Convert.ToString(item);
                    element.AppendChild(values);
                }
                else if (property.Value != null)
                {
                    element.AppendChild(doc.CreateElement("VALUE")).InnerText = Convert.ToString(property.Value);
                }
                instance.AppendChild(element);
            }
            return doc.OuterXml;
        }

        private static readonly Dictionary<string, Type> CimTypes = new Dictionary<string, Type>
        {
            { "string", typeof(string) }, { "boolean", typeof(bool) }, { "uint8", typeof(byte) },
            { "uint16", typeof(ushort) }, { "uint32", typeof(uint) }, { "uint64", typeof(ulong) },
            { "sint32", typeof(int) }, { "sint64", typeof(long) },
        };

        /// <summary>An object read back from its CIM-XML text (what a method is handed).</summary>
        internal static ManagementBaseObject Parse(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            ManagementBaseObject result = new ManagementBaseObject(doc.DocumentElement.GetAttribute("CLASSNAME"));
            foreach (XmlElement element in doc.DocumentElement.ChildNodes)
            {
                Type type = CimTypes[element.GetAttribute("TYPE")];
                if (element.Name == "PROPERTY.ARRAY")
                {
                    XmlNodeList values = element.SelectNodes("VALUE.ARRAY/VALUE");
                    Array array = Array.CreateInstance(type, values.Count);
                    for (int i = 0; i < values.Count; i++) array.SetValue(Convert.ChangeType(values[i].InnerText, type), i);
                    result[element.GetAttribute("NAME")] = array;
                }
                else
                {
                    XmlNode value = element.SelectSingleNode("VALUE");
                    result[element.GetAttribute("NAME")] = value == null ? null : Convert.ChangeType(value.InnerText, type);
                }
            }
            return result;
        }

        /// <summary>
        /// Nothing is released here, where the System.Management object releases its underlying COM
        /// object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private ManagementObject origin;

        internal ManagementObject(string className) : base(className)
        {
        }

        /// <summary>The object at the path in the scope's namespace (a copy, as WMI hands it).</summary>
        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(path.ClassName)
        {
            if (!scope.IsConnected || scope.Namespace.Down) scope.Connect();
            ManagementObject found = scope.Namespace.Find(path.RelativePath);
            if (found == null) throw new ManagementException(ManagementStatus.NotFound);
            origin = found;
            Namespace = found.Namespace;
            CopyFrom(found);
        }

        /// <summary>The namespace the object stands in, with the key that names it there.</summary>
        internal WmiNamespace Namespace { get; set; }

        internal string Key { get; set; }

        internal ManagementObject Origin { get { return origin ?? this; } }

        public ManagementPath Path
        {
            get { return new ManagementPath(Namespace.Path + ":" + ClassName + "." + Key); }
        }

        internal ManagementObject Copy()
        {
            ManagementObject copy = new ManagementObject(ClassName) { origin = Origin, Namespace = Namespace, Key = Key };
            copy.CopyFrom(Origin);
            return copy;
        }

        /// <summary>Stores the properties set on this copy.</summary>
        public ManagementPath Put()
        {
            Origin.CopyFrom(this);
            return Path;
        }

        public void Delete()
        {
            Namespace.Remove(Origin);
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // Every method name gets an empty __PARAMETERS object here, where System.Management
            // hands the method's declared in-parameters and fails for a method the class lacks.
            return new ManagementBaseObject("__PARAMETERS");
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return ManagementInventory.Invoke(Origin, methodName, inParameters ?? new ManagementBaseObject("__PARAMETERS"));
        }
    }

    /// <summary>A WMI object path: \\server\namespace:Class.Key="value".</summary>
    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path ?? "";
        }

        public string Path { get; set; }

        public string Server
        {
            get { return Path.StartsWith(@"\\") ? Path.Substring(2).Split('\\')[0] : ""; }
        }

        public string NamespacePath
        {
            get { int colon = Path.IndexOf(':'); return colon < 0 ? "" : Path.Substring(0, colon); }
        }

        public string RelativePath
        {
            get { int colon = Path.IndexOf(':'); return colon < 0 ? Path : Path.Substring(colon + 1); }
        }

        public string ClassName
        {
            get { string relative = RelativePath; int dot = relative.IndexOf('.'); return dot < 0 ? relative : relative.Substring(0, dot); }
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidNamespace = unchecked((int)0x8004100E),
        NotSupported = unchecked((int)0x8004100C),
        InvalidQuery = unchecked((int)0x80041017),
        InvalidMethod = unchecked((int)0x8004102E),
    }

    /// <summary>
    /// This derives from ExternalException, where the System.Management class derives from
    /// SystemException, so a catch of ExternalException behaves differently with the real library.
    /// </summary>
    public class ManagementException : ExternalException
    {
        public ManagementException(ManagementStatus errorCode)
            : base("WMI: " + errorCode, (int)errorCode)
        {
            ErrorCode = errorCode;
        }

        public new ManagementStatus ErrorCode { get; private set; }
    }
}
