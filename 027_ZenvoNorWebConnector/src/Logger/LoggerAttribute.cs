/*
 * Marks classes and methods whose stack frames LoggerBase skips when it looks for the calling
 * method. Find returns the first such attribute on a member, including inherited ones, or null.
 */
using System;
using System.Reflection;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Logger
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
    public class LoggerAttribute : Attribute
    {
        internal static LoggerAttribute Find(MemberInfo m)
        {
            var list = m.GetCustomAttributes(typeof(LoggerAttribute), true);
            foreach (var e in list)
            {
                var a = e as LoggerAttribute;
                if (a != null) return a;
            }
            return null;
        }

    }
}
