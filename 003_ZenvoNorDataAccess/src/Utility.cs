/*
 * Internal helpers that name a calling method as "Type.Method" from a stack frame. They also pick
 * a node name for a manager from its host name, IP address or https URL.
 */
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    static class Utility
    {
	// MethodInfoは取り出すのも遅くjsonSerializerとかで変換しても遅いのでstringで変換する
        internal static string GetMethodName()
        {
            // Frame 0 is GetMethodName itself, so frame 1 is the method that called it.
            StackFrame sf = new StackFrame(1);
            MethodBase mb = sf.GetMethod();
            return string.Format("{0}.{1}", mb.DeclaringType.Name, mb.Name);
        }

	internal static string GetMethodName(int level)
        {
            // Levels count from this overload: 0 names GetMethodName(int) itself, and 1 names its
            // caller.
            StackFrame sf = new StackFrame(level);
            MethodBase mb = sf.GetMethod();
            return string.Format("{0}.{1}", mb.DeclaringType.Name, mb.Name);
        }

        internal static string GetNodeName(Model.Manager manager)
        {
            string nodeName = "";
            // The host name takes priority over the IP address, which takes priority over the URL;
            // with none set, the result is empty.
            if (!string.IsNullOrEmpty(manager.HostName))
            {
                nodeName = manager.HostName;
            }
            else if (manager.IpAddress != null)
            {
                nodeName = manager.IpAddress.ToString();
            }
            else if (manager.Url != null)
            {
                Regex regEx = new Regex(@"^https://(?<host>[^:/]+)(:(?<port>[0-9]+))?[/$]?(?<etc>.*)$");
                Match m = regEx.Match(manager.Url.ToString());
                if (!m.Success) { return nodeName; }
                nodeName = m.Groups["host"].Value;
            }
            return nodeName;
        }
        
    }
}
