/*
 * Small extension methods used across the provider for null tests, boolean negation, null-to-empty
 * strings and type compatibility checks. They exist so checks read as fluent calls such as
 * x.IsNotNull() or flag.Not(), and they are marked to be stepped over in the debugger.
 */
using System;

namespace ZenvoNor.Provider.VM.VMware
{
    using System.Diagnostics;

    [DebuggerStepThrough]
    internal static class TypeExtension
    {
        /// <summary>
        /// A null type returns false instead of throwing.
        /// </summary>
        public static bool EqualsOrIsSubclassOf<T>(this Type self)
        {
            if (self == null)
            {
                return false;
            }

            return self.EqualsOrIsSubclassOf(typeof(T));
        }

        public static bool EqualsOrIsSubclassOf(this Type self, Type value)
        {
            if (self.IsNull())
            {
                return false;
            }

            if (value.IsNull())
            {
                return false;
            }

            // The equality check is needed because Type.IsSubclassOf returns false for the type
            // itself. It also ignores implemented interfaces.
            return self == value || self.IsSubclassOf(value);
        }
    }

    [DebuggerStepThrough]
    internal static class ObjectExtension
    {
        public static bool IsNull(this object self)
        {
            // Called on an object-typed receiver, so == is a reference comparison and user-defined
            // equality operators are not used.
            return self == null;
        }

        public static bool IsNotNull(this object self)
        {
            return self.IsNull().Not();
        }

        public static bool EqualTypeOrIsSubclassOf(this object self, Type type)
        {
            if (self.IsNull())
            {
                return false;
            }
            // Compares the runtime type, so a derived instance matches its base type.
            return self.GetType().EqualsOrIsSubclassOf(type);
        }

        public static bool EqualTypeOrIsSubclassOf(this object self, object obj)
        {
            if (obj.IsNull())
            {
                return false;
            }
            // Compares against obj's runtime type. Null on either side yields false.
            return self.EqualTypeOrIsSubclassOf(obj.GetType());
        }
    }

    [DebuggerStepThrough]
    internal static class BooleanExtension
    {
        public static bool Not(this bool self)
        {
            return self == false;
        }
    }

    [DebuggerStepThrough]
    internal static class StringExtension
    {
        /// <summary>
        /// Lets callers treat a null string as "" without a separate check.
        /// </summary>
        internal static string OrEmpty(this string self)
        {
            if (self.IsNull())
            {
                return string.Empty;
            }
            return self;
        }
    }
}
