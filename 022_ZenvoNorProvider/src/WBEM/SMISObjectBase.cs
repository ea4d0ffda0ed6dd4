using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ZenvoNor.WBEM.Storage;

namespace ZenvoNor.WBEM
{
    /// <summary>
    /// An SMI-S object read from a CIM server. Its public fields take the instance's properties
    /// of the same name; the client definitions may name a subclass for a vendor's CIM class.
    /// </summary>
    public abstract class SMISObjectBase
    {
        public const string CIM_RETURN_SUCCESS = "0";
        public const string CIM_RETURN_JOBSTART = "4096";

        /// <summary>Called with a method's answer when it started a job; returns once the job has ended.</summary>
        public delegate void WatcherCallback(WbemStorageClient client, CIM result);

        public WbemStorageClient Client { get; private set; }
        public INSTANCENAME InstanceName { get; private set; }
        public string Namespace { get; private set; }
        public string CreationClassName { get; private set; }
        public CIMClassInfo ClassInfo { get { return Client.GetClassInfo(CreationClassName); } }

        /// <summary>The instance behind a name (an INSTANCENAME, a VALUEREFERENCE or its string form), or null.</summary>
        public static T GetInstance<T>(WbemStorageClient client, object instanceName) where T : SMISObjectBase
        {
            INSTANCENAME name = ToInstanceName(instanceName);
            if (name == null)
            {
                return null;
            }
            return Create<T>(client, client.GetInstance(name));
        }

        internal static INSTANCENAME ToInstanceName(object value)
        {
            if (value is VALUEREFERENCE) return ((VALUEREFERENCE)value).Item;
            if (value is VALUEREFARRAY) return ((VALUEREFARRAY)value).VALUEREFERENCE.Select(r => r.Item).FirstOrDefault();
            if (value is string) return new INSTANCENAME((string)value);
            return value as INSTANCENAME;
        }

        internal static T Create<T>(WbemStorageClient client, CIMInstance instance) where T : SMISObjectBase
        {
            Type type = client.GetClassType(instance.Name.CLASSNAME);
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                type = typeof(T);
            }
            var obj = (T)Activator.CreateInstance(type, true);
            obj.Client = client;
            obj.InstanceName = instance.Name;
            obj.Namespace = string.IsNullOrEmpty(instance.Namespace) ? client.DefaultNameSpace : instance.Namespace;
            obj.CreationClassName = instance.Name.CLASSNAME;
            foreach (XElement property in instance.Instance.Elements())
            {
                FieldInfo field = type.GetField((string)property.Attribute("NAME"), BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                {
                    continue;
                }
                XElement array = property.Element("VALUE.ARRAY");
                if (array != null && field.FieldType.IsArray)
                {
                    Type element = field.FieldType.GetElementType();
                    string[] values = array.Elements("VALUE").Select(v => v.Value).ToArray();
                    Array target = Array.CreateInstance(element, values.Length);
                    for (int i = 0; i < values.Length; i++)
                    {
                        target.SetValue(Convert(values[i], element), i);
                    }
                    field.SetValue(obj, target);
                }
                else if (property.Element("VALUE") != null)
                {
                    field.SetValue(obj, Convert(property.Element("VALUE").Value, field.FieldType));
                }
            }
            return obj;
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The instances of a class in the client's namespace.</summary>
        protected static IEnumerable<T> Enumerate<T>(WbemStorageClient client, string className) where T : SMISObjectBase
        {
            return client.EnumerateInstances(className).Select(i => Create<T>(client, i)).ToList();
        }

        /// <summary>The instances associated with this one, through an association class, of a result class.</summary>
        protected IEnumerable<T> Associators<T>(string assocClass, string resultClass) where T : SMISObjectBase
        {
            return Associators<T>(Client, InstanceName, assocClass, resultClass);
        }

        protected static IEnumerable<T> Associators<T>(WbemStorageClient client, INSTANCENAME name, string assocClass, string resultClass) where T : SMISObjectBase
        {
            return client.Associators(name, assocClass, resultClass, false).Select(i => Create<T>(client, i)).ToList();
        }

        /// <summary>The association instances that refer to this one.</summary>
        protected IEnumerable<T> References<T>(string resultClass) where T : SMISObjectBase
        {
            return Client.Associators(InstanceName, resultClass, null, true).Select(i => Create<T>(Client, i)).ToList();
        }

        /// <summary>Sets one property on the server and keeps it in the field of the same name.</summary>
        protected void SetProperty(string propertyName, string value)
        {
            Client.SetProperty(InstanceName, new List<IPARAMVALUE>
            {
                new IPARAMVALUE("InstanceName", InstanceName),
                new IPARAMVALUE("PropertyName", propertyName),
                new IPARAMVALUE("NewValue", value)
            });
            FieldInfo field = GetType().GetField(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(this, Convert(value, field.FieldType));
            }
        }

        /// <summary>Calls a method of this instance and hands back the answer when it succeeded or started a job.</summary>
        protected CIM Invoke(string methodName, List<PARAMVALUE> parameters)
        {
            CIM result = Client.InvokeMethod(InstanceName, methodName, parameters);
            string code = result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString();
            if (code == CIM_RETURN_SUCCESS || code == CIM_RETURN_JOBSTART)
            {
                return result;
            }
            string text;
            ClassInfo._Methods[methodName].TryGetValue(code, out text);
            throw new WBEMException(new ERROR { CODE = code, DESCRIPTION = string.Format("{0}: {1}", methodName, text) });
        }
    }
}
