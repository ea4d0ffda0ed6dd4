using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// Creates the class registered for a type: a class stands for itself, an interface for the
    /// one class of this assembly named like it without its leading "I" (IHostLogic: HostLogic)
    /// that implements it. One instance per type and factory, so within one request every logic
    /// is a singleton.
    /// </summary>
    public abstract class ObjectFactory
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        protected object Create<T>(out bool isSingleton)
        {
            object instance;
            if (!instances.TryGetValue(typeof(T), out instance))
            {
                instance = Activator.CreateInstance(GetImplementationType(typeof(T)), true);
                instances[typeof(T)] = instance;
            }
            isSingleton = true;
            return instance;
        }

        internal static Type GetImplementationType(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract)
            {
                return type;
            }
            string name = type.IsInterface && type.Name.StartsWith("I") ? type.Name.Substring(1) : type.Name;
            var candidates = type.Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t))
                .ToList();
            var found = candidates.FirstOrDefault(t => t.Name == name) ?? (candidates.Count == 1 ? candidates[0] : null);
            if (found == null)
            {
                throw new NotImplementedException(string.Format("No class implements {0}.", type.FullName));
            }
            return found;
        }
    }
}
