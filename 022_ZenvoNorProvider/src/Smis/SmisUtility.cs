using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using ZenvoNor.Model;
using ZenvoNor.WBEM;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>Helpers of the SMI-S operations: log names, method answers and pool capacities.</summary>
    internal static class SmisUtility
    {
        private const ulong MB = 1024 * 1024;

        /// <summary>The calling method's class.</summary>
        public static string GetClassName()
        {
            MethodBase method = new StackFrame(1).GetMethod();
            return method == null || method.DeclaringType == null ? "" : method.DeclaringType.Name;
        }

        /// <summary>The calling method.</summary>
        public static string GetMethodName()
        {
            MethodBase method = new StackFrame(1).GetMethod();
            return method == null ? "" : method.Name;
        }

        /// <summary>The text of a method's return code, or an empty string when the class definitions name none.</summary>
        public static string GetReturnValueString(Dictionary<string, string> returnValues, string code)
        {
            string text;
            return returnValues != null && code != null && returnValues.TryGetValue(code, out text) ? text : "";
        }

        /// <summary>An out parameter of a method's answer (a reference, an array or a value), or null.</summary>
        public static object GetOutParam(CIM result, string name)
        {
            object[] items = result._Message._SimpleRsp._MethodResponse.Items ?? new object[0];
            PARAMVALUE param = items.OfType<PARAMVALUE>().FirstOrDefault(p => p.NAME == name);
            return param == null ? null : param.Item;
        }

        /// <summary>A pool's total, used, physical and consumed space in MB.</summary>
        public static void GetPoolCapacity(StoragePoolObj pool, out ulong size, out ulong usage, out ulong physicalSize, out ulong consumedSize)
        {
            size = pool.TotalManagedSpace / MB;
            usage = (pool.TotalManagedSpace - Math.Min(pool.RemainingManagedSpace, pool.TotalManagedSpace)) / MB;
            physicalSize = size;
            consumedSize = usage;
        }

        public static bool IsThinPool(StoragePoolObj pool)
        {
            return pool.ThinProvisionedPoolType != 0;
        }

        /// <summary>The addresses the manager's host resolves to (its literal address when it is one).</summary>
        public static IPAddress[] GetIPAddressesFromManager(Manager manager)
        {
            IPAddress address;
            if (IPAddress.TryParse(manager.Url.Host, out address))
            {
                return new[] { address };
            }
            return Dns.GetHostAddresses(manager.Url.Host);
        }

        /// <summary>An object's public fields, one "name=value" a line.</summary>
        public static string ObjectToString(object obj)
        {
            return string.Join(Environment.NewLine, obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f =>
            {
                object value = f.GetValue(obj);
                var array = value as Array;
                return f.Name + "=" + (array != null ? string.Join(",", array.Cast<object>()) : value);
            }));
        }

        /// <summary>Puts a prefix before each line of a message.</summary>
        public static string MsgPlus(string message, string prefix)
        {
            return string.Join(Environment.NewLine, message.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Select(l => prefix + l));
        }
    }
}
