using System.Collections.Generic;
using System.Reflection;

namespace ZenvoNor.Provider.VM.VMware
{
    public abstract partial class ManagedObject
    {
        /// <summary>
        /// The property paths a wrapper reads: the PROP_ constants its type and its bases declare.
        /// </summary>
        protected virtual string[] GetAllPropertyNames()
        {
            List<string> names = new List<string>();
            foreach (FieldInfo field in this.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
            {
                if (field.IsLiteral && field.Name.StartsWith("PROP_"))
                {
                    names.Add((string)field.GetRawConstantValue());
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// A wrapper that accepts only some values of a property throws here; the base takes all.
        /// </summary>
        protected virtual void CheckProperty(string name, object value)
        {
        }
    }
}
