// Stand-in for Spring.NET's XML application context (Spring.Context.Support.XmlApplicationContext),
// which no registry serves. The web console (028) creates it from its objects file and asks it for
// objects by id (GetObject). It reads <objects><object id type singleton> with <property name
// value|ref> and <list>/<dictionary> values, creates each object on first request (a new one every
// time when singleton="false") and sets its properties; a read-only list or dictionary property is
// filled in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Spring.Objects.Factory
{
    /// <summary>Hands out the objects the container defines, by id.</summary>
    public interface IObjectFactory
    {
        object GetObject(string name);
    }
}

namespace Spring.Context
{
    public interface IApplicationContext : Spring.Objects.Factory.IObjectFactory
    {
    }
}

namespace Spring.Context.Support
{
    public class XmlApplicationContext : IApplicationContext
    {
        private readonly Dictionary<string, XmlElement> definitions = new Dictionary<string, XmlElement>();
        private readonly Dictionary<string, object> singletons = new Dictionary<string, object>();

        /// <param name="configurationLocations">Files of object definitions: "~/x.xml" or a path
        /// relative to the application base directory, "file://" prefixes allowed.</param>
        public XmlApplicationContext(string[] configurationLocations)
        {
            foreach (string location in configurationLocations)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ResolvePath(location));
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null && element.LocalName == "object")
                    {
                        // Only the id attribute is registered here, whereas Spring.NET also lets
                        // an object be looked up by the names or aliases given in its name
                        // attribute.
                        definitions[element.GetAttribute("id")] = element;
                    }
                }
            }
        }

        private static string ResolvePath(string location)
        {
            string path = location;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring("file://".Length);
            }
            if (path.StartsWith("~/"))
            {
                path = path.Substring(2);
            }
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
            return path;
        }

        public object GetObject(string name)
        {
            XmlElement definition;
            if (!definitions.TryGetValue(name, out definition))
            {
                // Spring.NET throws NoSuchObjectDefinitionException for an unknown name, while
                // this stub throws ArgumentException.
                throw new ArgumentException("No object named '" + name + "' is defined.");
            }
            bool singleton = definition.GetAttribute("singleton") != "false";
            object instance;
            if (singleton && singletons.TryGetValue(name, out instance))
            {
                return instance;
            }
            // Spring.NET builds non-lazy singletons when the context is constructed. This stub
            // builds them only here, so a faulty definition fails on first GetObject instead of in
            // the constructor.
            instance = Create(definition);
            if (singleton)
            {
                singletons[name] = instance;
            }
            return instance;
        }

        private object Create(XmlElement definition)
        {
            Type type = Type.GetType(definition.GetAttribute("type"), true);
            // Only the parameterless constructor is used, and constructor-arg elements are
            // skipped. Spring.NET would pass them to a matching constructor.
            object instance = Activator.CreateInstance(type);
            foreach (XmlNode node in definition.ChildNodes)
            {
                XmlElement property = node as XmlElement;
                if (property == null || property.LocalName != "property")
                {
                    continue;
                }
                PropertyInfo info = type.GetProperty(property.GetAttribute("name"));
                if (info == null)
                {
                    throw new ArgumentException(type.FullName + " has no property " + property.GetAttribute("name"));
                }
                XmlElement valueElement = FirstElement(property);
                if (info.CanWrite)
                {
                    object value = valueElement != null ? Value(valueElement, info.PropertyType) : Simple(property, info.PropertyType);
                    info.SetValue(instance, value, null);
                }
                else
                {
                    Fill(info.GetValue(instance, null), valueElement);
                }
            }
            return instance;
        }

        private static XmlElement FirstElement(XmlNode parent)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child is XmlElement)
                {
                    return (XmlElement)child;
                }
            }
            return null;
        }

        /// <summary>A value or ref attribute of a property or entry.</summary>
        private object Simple(XmlElement element, Type targetType)
        {
            string reference = element.HasAttribute("ref") ? element.GetAttribute("ref") : element.GetAttribute("value-ref");
            if (!string.IsNullOrEmpty(reference))
            {
                return GetObject(reference);
            }
            return Convert(element.GetAttribute("value"), targetType);
        }

        private static object Convert(string text, Type targetType)
        {
            if (targetType.IsEnum)
            {
                return Enum.Parse(targetType, text);
            }
            if (targetType == typeof(object))
            {
                return text;
            }
            return System.Convert.ChangeType(text, targetType);
        }

        private object Value(XmlElement element, Type targetType)
        {
            switch (element.LocalName)
            {
                case "ref":
                    return GetObject(element.GetAttribute("object"));
                case "object":
                    return Create(element);
                case "value":
                    return Convert(element.InnerText, targetType);
                case "list":
                    ArrayList items = new ArrayList();
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            items.Add(Value((XmlElement)node, typeof(object)));
                        }
                    }
                    if (targetType.IsArray)
                    {
                        return items.ToArray(targetType.GetElementType());
                    }
                    object list = Activator.CreateInstance(targetType.IsInterface ? typeof(ArrayList) : targetType);
                    Fill(list, element);
                    return list;
                case "dictionary":
                    object dictionary = Activator.CreateInstance(targetType.IsInterface ? typeof(Hashtable) : targetType);
                    Fill(dictionary, element);
                    return dictionary;
                default:
                    throw new ArgumentException("Unknown value element " + element.LocalName);
            }
        }

        /// <summary>Adds the list items or dictionary entries of element to an existing collection.</summary>
        private void Fill(object collection, XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement item = node as XmlElement;
                if (item == null)
                {
                    continue;
                }
                if (element.LocalName == "dictionary")
                {
                    XmlElement inner = FirstElement(item);
                    object value = inner != null ? Value(inner, typeof(object)) : Simple(item, typeof(object));
                    collection.GetType().GetMethod("Add", new Type[] { KeyType(collection), ValueType(collection) })
                        .Invoke(collection, new object[] { item.GetAttribute("key"), value });
                }
                else
                {
                    object value = Value(item, typeof(object));
                    MethodInfo add = collection.GetType().GetMethod("Add");
                    add.Invoke(collection, new object[] { value });
                }
            }
        }

        private static Type KeyType(object collection)
        {
            Type[] args = collection.GetType().IsGenericType ? collection.GetType().GetGenericArguments() : null;
            return args != null && args.Length == 2 ? args[0] : typeof(object);
        }

        private static Type ValueType(object collection)
        {
            Type[] args = collection.GetType().IsGenericType ? collection.GetType().GetGenericArguments() : null;
            return args != null && args.Length == 2 ? args[1] : typeof(object);
        }
    }
}
