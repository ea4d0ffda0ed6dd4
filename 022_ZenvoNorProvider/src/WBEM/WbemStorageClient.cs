/*
 * Sends CIM-XML requests over HTTP and turns the replies into model objects. Each operation builds
 * an XML call and hands it to Send, which wraps it in a CIM, MESSAGE and SIMPLEREQ envelope, posts
 * it to /cimom with Basic credentials and returns the SIMPLERSP element. ThrowIfError then turns
 * any ERROR child into a WBEMException. Intrinsic operations return their IRETURNVALUE contents as
 * CIMInstance objects, while InvokeMethod rebuilds a CIM object tree from the METHODRESPONSE.
 * Initialize fills two case-insensitive tables from definition files and must run before
 * GetClassType or GetClassInfo can find anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ZenvoNor.WBEM.Storage
{
    /// <summary>
    /// A client of a CIM server over CIM-XML (DSP0200 operations, DSP0201 encoding) on HTTP(S):
    /// the intrinsic operations the SMI-S objects read and change the array through, and
    /// extrinsic method calls.
    /// </summary>
    public class WbemStorageClient
    {
        /// <summary>
        /// Shared by every client in the process and increased with Interlocked, so message IDs
        /// stay unique across threads; the first request gets 1.
        /// </summary>
        private static int messageId;
        private readonly string user, password;
        /// <summary>
        /// Case-insensitive, so CIM_Foo and cim_foo find the same entry, here and in classInfos.
        /// </summary>
        private readonly Dictionary<string, Type> classTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CIMClassInfo> classInfos = new Dictionary<string, CIMClassInfo>(StringComparer.OrdinalIgnoreCase);

        public Uri Url { get; private set; }
        /// <summary>The namespace that operations are sent to.</summary>
        public string CIMNameSpace { get; set; }
        /// <summary>The namespace of instances whose path names none.</summary>
        public string DefaultNameSpace { get; set; }
        public int Timeout { get; set; }

        public WbemStorageClient(Uri url, string user, string password, string nameSpace)
        {
            Url = url;
            this.user = user;
            this.password = password;
            CIMNameSpace = DefaultNameSpace = nameSpace;
            // HttpWebRequest.Timeout is in milliseconds, so 600000 allows ten minutes per request.
            Timeout = 600000;
        }

        /// <summary>
        /// Reads the client definitions (*.xml) in the given folder: for each CIM class the object
        /// type that stands for it, and the texts of its methods' return values.
        /// </summary>
        public void Initialize(string directory)
        {
            // Files are read in Directory.GetFiles order; a class named in two files keeps the
            // entry read last, because both tables are assigned, not merged.
            foreach (string file in Directory.GetFiles(directory, "*.xml"))
            {
                foreach (XElement c in XDocument.Load(file).Root.Elements("Class"))
                {
                    string name = (string)c.Attribute("Name");
                    string typeName = (string)c.Attribute("Type");
                    if (typeName != null)
                    {
                        // Searches every assembly loaded at this moment and takes the first that
                        // knows the full type name; a name that can't be resolved leaves the class
                        // out of classTypes without an error.
                        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
                        if (type != null)
                        {
                            classTypes[name] = type;
                        }
                    }
                    // A class's info is stored even when it has no methods or its type was not
                    // resolved.
                    var info = new CIMClassInfo();
                    foreach (XElement m in c.Elements("Method"))
                    {
                        // Maps each Return element's Value attribute to its text; two Returns with
                        // the same Value in one method make ToDictionary throw.
                        info._Methods[(string)m.Attribute("Name")] = m.Elements("Return").ToDictionary(r => (string)r.Attribute("Value"), r => r.Value);
                    }
                    classInfos[name] = info;
                }
            }
        }

        internal Type GetClassType(string className)
        {
            Type type;
            // Null for a null or unknown class name.
            return className != null && classTypes.TryGetValue(className, out type) ? type : null;
        }

        internal CIMClassInfo GetClassInfo(string className)
        {
            CIMClassInfo info;
            // A class entry counts only when it has methods; otherwise the * entry is used, and
            // with neither an empty info is returned, so the result is never null. Example: CIM_A
            // listed without methods, with * present, gives the * info.
            if ((className != null && classInfos.TryGetValue(className, out info) && info._Methods.Count > 0) || classInfos.TryGetValue("*", out info))
            {
                return info;
            }
            return new CIMClassInfo();
        }

        #region Extrinsic methods

        public CIM InvokeMethod(INSTANCENAME instance, string methodName, List<PARAMVALUE> parameters)
        {
            // The target goes as LOCALINSTANCEPATH, made of the current namespace path and the
            // instance's XML form.
            var call = new XElement("METHODCALL", new XAttribute("NAME", methodName),
                new XElement("LOCALINSTANCEPATH", NamespacePath(), instance.ToXElement()),
                parameters.Select(ParamToXml));
            // The CIMObject header carries the namespace, a colon and the object path text, for
            // example root/x:CIM_X.Name="a".
            XElement response = Send(call, methodName, CIMNameSpace + ":" + instance);
            var method = response.Element("METHODRESPONSE");
            ThrowIfError(method);
            var items = new List<object>();
            XElement ret = method.Element("RETURNVALUE");
            if (ret != null)
            {
                RETURNVALUEPARAMTYPE type;
                var rv = new RETURNVALUE { Item = (string)ret.Element("VALUE") };
                // A missing or unknown PARAMTYPE sets PARAMTYPESpecified false and leaves type at
                // its default, boolean.
                rv.PARAMTYPESpecified = Enum.TryParse((string)ret.Attribute("PARAMTYPE"), out type);
                rv.PARAMTYPE = type;
                // The return value is added first, so it comes before the out parameters, which
                // keep their response order.
                items.Add(rv);
            }
            foreach (XElement p in method.Elements("PARAMVALUE"))
            {
                items.Add(ParamFromXml(p));
            }
            // The versions are fixed texts; only the ID comes from the server, read from MESSAGE,
            // which is the parent of the SIMPLERSP that Send returns.
            return new CIM
            {
                CIMVERSION = "2.0",
                DTDVERSION = "2.0",
                Item = new MESSAGE
                {
                    ID = (string)response.Parent.Attribute("ID"),
                    PROTOCOLVERSION = "1.0",
                    Item = new SIMPLERSP { Item = new METHODRESPONSE { NAME = methodName, Items = items.ToArray() } }
                }
            };
        }

        private static XElement ParamToXml(PARAMVALUE p)
        {
            // VALUE_REFERENCE is sent as reference; every other member is written under its own
            // name.
            string type = p.PARAMTYPE == PARAMVALUEPARAMTYPE.VALUE_REFERENCE ? "reference" : p.PARAMTYPE.ToString();
            return new XElement("PARAMVALUE", new XAttribute("NAME", p.NAME), new XAttribute("PARAMTYPE", type), ValueToXml(p.Item));
        }

        /// <summary>
        /// An INSTANCENAME alone is written bare, while a VALUEREFERENCE wraps it in
        /// VALUE.REFERENCE; null becomes an empty VALUE and any other object becomes its ToString
        /// text.
        /// </summary>
        private static object ValueToXml(object value)
        {
            if (value is VALUEARRAY)
                return new XElement("VALUE.ARRAY", ((VALUEARRAY)value).VALUE.Select(v => new XElement("VALUE", v)));
            // Each entry is a VALUEREFERENCE, so the recursive call yields one VALUE.REFERENCE per
            // entry.
            if (value is VALUEREFARRAY)
                return new XElement("VALUE.REFARRAY", ((VALUEREFARRAY)value).VALUEREFERENCE.Select(ValueToXml));
            if (value is VALUEREFERENCE)
                return new XElement("VALUE.REFERENCE", ((VALUEREFERENCE)value).Item.ToXElement());
            if (value is INSTANCENAME)
                return ((INSTANCENAME)value).ToXElement();
            return new XElement("VALUE", value == null ? "" : value.ToString());
        }

        private static PARAMVALUE ParamFromXml(XElement p)
        {
            PARAMVALUEPARAMTYPE type;
            // The type stays boolean when PARAMTYPE is missing or unknown; reference parses to the
            // reference member, never to VALUE_REFERENCE.
            Enum.TryParse((string)p.Attribute("PARAMTYPE"), out type);
            object value = null;
            // Only the first child element is read; with no child, or with an element not listed
            // below, the value stays null.
            XElement v = p.Elements().FirstOrDefault();
            if (v == null) { }
            else if (v.Name == "VALUE") value = v.Value;
            else if (v.Name == "VALUE.ARRAY") value = new VALUEARRAY(v.Elements("VALUE").Select(x => x.Value).ToArray());
            else if (v.Name == "VALUE.REFERENCE") value = new VALUEREFERENCE(RefFromXml(v));
            else if (v.Name == "VALUE.REFARRAY") value = new VALUEREFARRAY(v.Elements("VALUE.REFERENCE").Select(r => new VALUEREFERENCE(RefFromXml(r))).ToArray());
            return new PARAMVALUE((string)p.Attribute("NAME"), type, value);
        }

        private static INSTANCENAME RefFromXml(XElement reference)
        {
            // Takes the first INSTANCENAME at any depth, so INSTANCEPATH, LOCALINSTANCEPATH and
            // bare forms all work, but any host or namespace is dropped; First throws when no
            // INSTANCENAME is present.
            return INSTANCENAME.FromXml(reference.Descendants("INSTANCENAME").First());
        }

        #endregion

        #region Intrinsic methods

        /// <summary>SetProperty: InstanceName, PropertyName and NewValue.</summary>
        public void SetProperty(INSTANCENAME instance, List<IPARAMVALUE> parameters)
        {
            // An INSTANCENAME value goes as its XML, anything else as VALUE text; the reply is
            // used only for the ERROR check in Intrinsic.
            Intrinsic("SetProperty", parameters.Select(p => new XElement("IPARAMVALUE", new XAttribute("NAME", p.NAME),
                p.Item is INSTANCENAME ? ((INSTANCENAME)p.Item).ToXElement() : new XElement("VALUE", p.Item))));
        }

        /// <summary>The instances of a class and its subclasses, each with its name.</summary>
        internal IEnumerable<CIMInstance> EnumerateInstances(string className)
        {
            XElement ret = Intrinsic("EnumerateInstances", new XElement("IPARAMVALUE", new XAttribute("NAME", "ClassName"), new XElement("CLASSNAME", new XAttribute("NAME", className))));
            // Each result gets the client's current CIMNameSpace, not a namespace from the reply,
            // and ToList builds all results at once; a reply without IRETURNVALUE gives an empty
            // list.
            return ret.Elements("VALUE.NAMEDINSTANCE").Select(v => new CIMInstance(INSTANCENAME.FromXml(v.Element("INSTANCENAME")), CIMNameSpace, v.Element("INSTANCE"))).ToList();
        }

        internal CIMInstance GetInstance(INSTANCENAME name)
        {
            XElement ret = Intrinsic("GetInstance", new XElement("IPARAMVALUE", new XAttribute("NAME", "InstanceName"), name.ToXElement()));
            // Keeps the caller's name; Instance is null when the reply holds no INSTANCE.
            return new CIMInstance(name, CIMNameSpace, ret.Element("INSTANCE"));
        }

        /// <summary>Associators (or References when references is set) of an instance.</summary>
        internal IEnumerable<CIMInstance> Associators(INSTANCENAME name, string assocClass, string resultClass, bool references)
        {
            var parameters = new List<XElement> { new XElement("IPARAMVALUE", new XAttribute("NAME", "ObjectName"), name.ToXElement()) };
            if (assocClass != null)
                parameters.Add(new XElement("IPARAMVALUE", new XAttribute("NAME", references ? "ResultClass" : "AssocClass"), new XElement("CLASSNAME", new XAttribute("NAME", assocClass))));
            if (resultClass != null)
                parameters.Add(new XElement("IPARAMVALUE", new XAttribute("NAME", "ResultClass"), new XElement("CLASSNAME", new XAttribute("NAME", resultClass))));
            XElement ret = Intrinsic(references ? "References" : "Associators", parameters);
            return ret.Elements("VALUE.OBJECTWITHPATH").Select(v =>
            {
                XElement path = v.Element("INSTANCEPATH");
                // Rebuilds the namespace from the reply's NAMESPACE names joined by slashes, so
                // root and x give root/x.
                string ns = string.Join("/", path.Element("NAMESPACEPATH").Element("LOCALNAMESPACEPATH").Elements("NAMESPACE").Select(n => (string)n.Attribute("NAME")));
                return new CIMInstance(INSTANCENAME.FromXml(path.Element("INSTANCENAME")), ns, v.Element("INSTANCE"));
            }).ToList();
        }

        private XElement Intrinsic(string name, params object[] parameters)
        {
            XElement response = Send(new XElement("IMETHODCALL", new XAttribute("NAME", name), NamespacePath(), parameters), name, CIMNameSpace);
            XElement method = response.Element("IMETHODRESPONSE");
            ThrowIfError(method);
            // A missing IRETURNVALUE becomes an empty element, so callers' Elements queries yield
            // nothing instead of throwing.
            return method.Element("IRETURNVALUE") ?? new XElement("IRETURNVALUE");
        }

        #endregion

        private XElement NamespacePath()
        {
            // Splits on slashes, so root/x gives the NAMESPACE elements root and x, in that order.
            return new XElement("LOCALNAMESPACEPATH", CIMNameSpace.Split('/').Select(n => new XElement("NAMESPACE", new XAttribute("NAME", n))));
        }

        private static void ThrowIfError(XElement response)
        {
            // Reads the CODE and DESCRIPTION attributes; a missing attribute becomes null in the
            // ERROR.
            XElement error = response.Element("ERROR");
            if (error != null)
            {
                throw new WBEMException(new ERROR { CODE = (string)error.Attribute("CODE"), DESCRIPTION = (string)error.Attribute("DESCRIPTION") });
            }
        }

        /// <summary>Posts one simple request and hands back its SIMPLERSP.</summary>
        private XElement Send(XElement call, string method, string cimObject)
        {
            var doc = new XElement("CIM", new XAttribute("CIMVERSION", "2.0"), new XAttribute("DTDVERSION", "2.0"),
                new XElement("MESSAGE", new XAttribute("ID", Interlocked.Increment(ref messageId)), new XAttribute("PROTOCOLVERSION", "1.0"),
                    new XElement("SIMPLEREQ", call)));
            // XElement.ToString writes no XML declaration, so one is added by hand;
            // UTF8Encoding(false) leaves out the byte order mark, so the declaration starts the
            // body.
            byte[] body = new System.Text.UTF8Encoding(false).GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + doc.ToString(SaveOptions.DisableFormatting));

            // The leading slash makes /cimom replace any path in Url while the scheme, host and
            // port are kept.
            var request = (HttpWebRequest)WebRequest.Create(new Uri(Url, "/cimom"));
            request.Method = "POST";
            request.ContentType = "application/xml; charset=\"utf-8\"";
            request.Timeout = Timeout;
            request.Headers["CIMOperation"] = "MethodCall";
            // Method and object are percent-escaped, so the quotes and spaces in an object path
            // travel in the headers as %22 and %20.
            request.Headers["CIMMethod"] = Uri.EscapeDataString(method);
            request.Headers["CIMObject"] = Uri.EscapeDataString(cimObject);
            // The credentials are sent with the first request instead of waiting for a challenge.
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(user + ":" + password));
            // The body must be written and the stream closed before GetResponse is called.
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    // Returns SIMPLERSP, which InvokeMethod and Intrinsic read; its parent MESSAGE
                    // stays reachable for the ID.
                    return XDocument.Load(stream).Root.Element("MESSAGE").Element("SIMPLERSP");
                }
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                // Only HTTP 401 becomes a WBEMCertificationException, with the WebException kept
                // as the inner exception; every other failure is rethrown with its stack intact.
                if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new WBEMCertificationException(e.Message, e);
                }
                throw;
            }
        }
    }

    /// <summary>An instance as the server sent it: its name, namespace and properties.</summary>
    internal class CIMInstance
    {
        public INSTANCENAME Name;
        public string Namespace;
        /// <summary>
        /// The raw INSTANCE element, with its properties still in XML; it is null when the reply
        /// had none.
        /// </summary>
        public XElement Instance;

        public CIMInstance(INSTANCENAME name, string nameSpace, XElement instance)
        {
            Name = name;
            Namespace = nameSpace;
            Instance = instance;
        }
    }

    /// <summary>What the client definitions tell of a class: its methods' return value texts by code.</summary>
    public class CIMClassInfo
    {
        public readonly MethodTable _Methods = new MethodTable();

        public class MethodTable : Dictionary<string, Dictionary<string, string>>
        {
            /// <summary>
            /// Falls back to the * entry, then to a new empty map that is not stored; because new
            /// hides the base indexer, this fallback applies only when called through MethodTable,
            /// and the setter writes with no fallback.
            /// </summary>
            public new Dictionary<string, string> this[string name]
            {
                get { Dictionary<string, string> map; return TryGetValue(name, out map) || TryGetValue("*", out map) ? map : new Dictionary<string, string>(); }
                set { base[name] = value; }
            }
        }
    }
}
