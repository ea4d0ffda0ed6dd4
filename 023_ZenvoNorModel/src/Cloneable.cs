using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Copies every property value of one model into another (ModelBase.Copy).
    /// </summary>
    internal static class Cloneable
    {
        /// <summary>
        /// Copies each field of the model's own classes (below ModelBase) from source to
        /// destination, so every property reads the same afterwards. No setter runs, so the copy
        /// records no change in the destination's diff; the caller copies the diff when
        /// copyDiffFlag asks for it. The extended parameters are copied into the destination's own
        /// dictionary.
        /// </summary>
        internal static void CopyModel<T>(T source, T destination, bool copyDiffFlag) where T : ModelBase
        {
            Utility.ThrowNullException(Utility.GetMethodName(), "source", source);
            Utility.ThrowNullException(Utility.GetMethodName(), "destination", destination);

            for (Type type = source.GetType(); type != null && type != typeof(ModelBase); type = type.BaseType)
            {
                if (!type.IsInstanceOfType(destination))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(destination, field.GetValue(source));
                }
            }

            Dictionary<string, string> target = destination.ExtendedParameters;
            target.Clear();
            foreach (KeyValuePair<string, string> pair in source.ExtendedParameters)
            {
                target.Add(pair.Key, pair.Value);
            }
        }
    }
}
