/*
 * Models CIM-XML messages as plain objects and converts instance names between their three forms.
 * A method call's answer nests CIM, then MESSAGE, then SIMPLERSP, then METHODRESPONSE, which holds
 * the RETURNVALUE and the out PARAMVALUEs. At each level the underscore property casts Item and
 * gives null when Item holds another type. Parameters are built from PARAMVALUE and IPARAMVALUE,
 * with VALUEARRAY, VALUEREFERENCE and VALUEREFARRAY as values. INSTANCENAME is the shared key
 * type: it parses and prints the object path text, reads and writes the XML form, and compares
 * names by class and key set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

// The CIM-XML elements (DSP0201) that the SMI-S provider builds and reads: a message, its simple
// response, a method's return value and parameters, and references to instances.
namespace ZenvoNor.WBEM
{
    /// <summary>
    /// Member names match the PARAMTYPE attribute text, with @ letting string stand as a name, so
    /// ToString and Enum.TryParse map straight to and from the XML; VALUE_REFERENCE is extra and is
    /// sent as reference.
    /// </summary>
    public enum PARAMVALUEPARAMTYPE { boolean, @string, char16, uint8, sint8, uint16, sint16, uint32, sint32, uint64, sint64, datetime, real32, real64, reference, VALUE_REFERENCE }

    /// <summary>
    /// Same names as PARAMVALUEPARAMTYPE without VALUE_REFERENCE, so a received reference type
    /// still parses.
    /// </summary>
    public enum RETURNVALUEPARAMTYPE { boolean, @string, char16, uint8, sint8, uint16, sint16, uint32, sint32, uint64, sint64, datetime, real32, real64, reference }

    /// <summary>CIM_StorageHardwareID.IDType</summary>
    public enum IDType { Other = 1, PortWWN = 2, NodeWWN = 3, HostName = 4, iSCSIName = 5, SwitchWWN = 6, SASAddress = 7 }

    /// <summary>CIM_StorageClientSettingData.ClientTypes</summary>
    public enum ClientType { Unknown = 0, Other = 1, Standard = 2, Solaris = 3, HPUX = 4, OpenVMS = 5, Tru64 = 6, Netware = 7, Sequent = 8, AIX = 9, DGUX = 10, Dynix = 11, Irix = 12, CiscoISCSIStorageRouter = 13, Linux = 14, MicrosoftWindows = 15, OS400 = 16, TRESPASS = 17, HIUX = 18, VMwareESXi = 19, MicrosoftWindowsServer2008 = 20, MicrosoftWindowsServer2003 = 21 }

    public class CIM
    {
        public string CIMVERSION;
        public string DTDVERSION;
        public object Item;
        public MESSAGE _Message { get { return Item as MESSAGE; } }
    }

    public class MESSAGE
    {
        public string ID;
        public string PROTOCOLVERSION;
        public object Item;
        public SIMPLERSP _SimpleRsp { get { return Item as SIMPLERSP; } }
    }

    public class SIMPLERSP
    {
        public object Item;
        public METHODRESPONSE _MethodResponse { get { return Item as METHODRESPONSE; } }
    }

    public class METHODRESPONSE
    {
        public string NAME;
        /// <summary>The RETURNVALUE and the out PARAMVALUEs.</summary>
        public object[] Items;
        /// <summary>
        /// Null both when Items is null and when no RETURNVALUE is among them; only the first one
        /// counts.
        /// </summary>
        public RETURNVALUE _ReturnValue { get { return Items == null ? null : Items.OfType<RETURNVALUE>().FirstOrDefault(); } }
    }

    public class RETURNVALUE
    {
        public RETURNVALUEPARAMTYPE PARAMTYPE;
        /// <summary>
        /// False when the response's PARAMTYPE was missing or not a member name; PARAMTYPE then
        /// holds boolean only because it is the default.
        /// </summary>
        public bool PARAMTYPESpecified;
        public object Item;
        /// <summary>
        /// Null when Item is null, which happens when the response's RETURNVALUE carried no VALUE
        /// element.
        /// </summary>
        public string ConvertToString() { return Item == null ? null : Item.ToString(); }
    }

    public class ERROR
    {
        public string CODE;
        public string DESCRIPTION;
        /// <summary>
        /// Gives CODE:DESCRIPTION; a null part prints as nothing, since string.Format writes null
        /// as empty.
        /// </summary>
        public override string ToString() { return string.Format("{0}:{1}", CODE, DESCRIPTION); }
    }

    /// <summary>A method's parameter: a string, a VALUEARRAY, a VALUEREFERENCE or a VALUEREFARRAY.</summary>
    public class PARAMVALUE
    {
        public string NAME;
        public PARAMVALUEPARAMTYPE PARAMTYPE;
        public object Item;
        public PARAMVALUE() { }
        public PARAMVALUE(string name, PARAMVALUEPARAMTYPE type, object value) { NAME = name; PARAMTYPE = type; Item = value; }
    }

    /// <summary>An intrinsic method's parameter.</summary>
    public class IPARAMVALUE
    {
        public string NAME;
        public object Item;
        public IPARAMVALUE(string name, object value) { NAME = name; Item = value; }
    }

    public class VALUEARRAY
    {
        public string[] VALUE;
        public VALUEARRAY(string[] values) { VALUE = values; }
    }

    public class VALUEREFARRAY
    {
        public VALUEREFERENCE[] VALUEREFERENCE;
        public VALUEREFARRAY(VALUEREFERENCE[] values) { VALUEREFERENCE = values; }
    }

    public class VALUEREFERENCE
    {
        public INSTANCENAME Item;
        public VALUEREFERENCE(INSTANCENAME name) { Item = name; }
    }

    /// <summary>
    /// An instance's class and keys. Its string form is the object path's model part,
    /// Class.Key1="v1",Key2="v2", which the provider stores and hands back.
    /// </summary>
    public class INSTANCENAME
    {
        public string CLASSNAME;
        /// <summary>
        /// Keeps insertion order for printing, although Equals ignores order; it starts empty, so a
        /// class-only name prints without a dot.
        /// </summary>
        public List<KeyValuePair<string, string>> KEYBINDING = new List<KeyValuePair<string, string>>();

        public INSTANCENAME() { }

        /// <summary>From the XML form (as ToXml gives it) or the object path form.</summary>
        public INSTANCENAME(string path)
        {
            // Text starting with < after leading spaces is taken as the ToXml form; anything else
            // is read as an object path.
            if (path.TrimStart().StartsWith("<"))
            {
                INSTANCENAME parsed = FromXml(XElement.Parse(path));
                CLASSNAME = parsed.CLASSNAME;
                KEYBINDING = parsed.KEYBINDING;
                return;
            }
            // For CIM_X.Name="a\"b",Id=5 the class is CIM_X, up to the first dot; Name gets a"b,
            // because a backslash makes the next character literal, and Id gets 5, read unquoted
            // up to the next comma or the end.
            int dot = path.IndexOf('.');
            CLASSNAME = dot < 0 ? path : path.Substring(0, dot);
            // Without a dot, i starts at the end, so the loop is skipped and only CLASSNAME is
            // set.
            int i = dot < 0 ? path.Length : dot + 1;
            while (i < path.Length)
            {
                int eq = path.IndexOf('=', i);
                string key = path.Substring(i, eq - i);
                i = eq + 1;
                var value = new StringBuilder();
                if (path[i] == '"')
                {
                    for (i++; path[i] != '"'; i++)
                    {
                        if (path[i] == '\\') i++;
                        value.Append(path[i]);
                    }
                    // Steps past the closing quote, leaving i on the comma or at the end.
                    i++;
                }
                else
                {
                    for (; i < path.Length && path[i] != ','; i++) value.Append(path[i]);
                }
                KEYBINDING.Add(new KeyValuePair<string, string>(key, value.ToString()));
                // Skips the separating comma so the next pass starts on a key name.
                if (i < path.Length && path[i] == ',') i++;
            }
        }

        public override string ToString()
        {
            if (KEYBINDING.Count == 0) return CLASSNAME;
            // Always quotes values and escapes backslash before quote, so the constructor reads
            // the text back to the same keys; escaping the quote first would make the backslashes
            // it adds be doubled too.
            return CLASSNAME + "." + string.Join(",", KEYBINDING.Select(k => k.Key + "=\"" + k.Value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
        }

        public override bool Equals(object obj)
        {
            var other = obj as INSTANCENAME;
            // Class and key names compare case-insensitively and values compare exactly; keys may
            // come in any order, but the counts must match.
            return other != null && string.Equals(CLASSNAME, other.CLASSNAME, StringComparison.OrdinalIgnoreCase)
                && KEYBINDING.Count == other.KEYBINDING.Count
                && KEYBINDING.All(k => other.KEYBINDING.Any(o => string.Equals(o.Key, k.Key, StringComparison.OrdinalIgnoreCase) && o.Value == k.Value));
        }

        /// <summary>
        /// Hashes only the lowercased class name, so names that Equals accepts always share a hash;
        /// the keys are left out because Equals ignores their order.
        /// </summary>
        public override int GetHashCode() { return (CLASSNAME ?? "").ToLowerInvariant().GetHashCode(); }

        /// <summary>The XML form, which the provider stores as the instance's name.</summary>
        public string ToXml()
        {
            // DisableFormatting writes the element on one line with no added indentation.
            return ToXElement().ToString(SaveOptions.DisableFormatting);
        }

        internal XElement ToXElement()
        {
            return new XElement("INSTANCENAME", new XAttribute("CLASSNAME", CLASSNAME),
                KEYBINDING.Select(k => new XElement("KEYBINDING", new XAttribute("NAME", k.Key), new XElement("KEYVALUE", k.Value))));
        }

        internal static INSTANCENAME FromXml(XElement e)
        {
            // A missing CLASSNAME attribute or KEYVALUE element gives null, not an error; only
            // KEYBINDING children and their KEYVALUE text are read.
            var name = new INSTANCENAME { CLASSNAME = (string)e.Attribute("CLASSNAME") };
            foreach (var k in e.Elements("KEYBINDING"))
            {
                name.KEYBINDING.Add(new KeyValuePair<string, string>((string)k.Attribute("NAME"), (string)k.Element("KEYVALUE")));
            }
            return name;
        }
    }
}
