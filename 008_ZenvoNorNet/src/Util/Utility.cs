using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ZenvoNor.Util
{
	public static class Utility
	{
		/// <summary>
		/// Name of the calling method, as "Type.Method".
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public static string GetMethodName ()
		{
			var method = new StackFrame (1, false).GetMethod ();
			return method == null ? string.Empty : method.DeclaringType.Name + "." + method.Name;
		}
	}
}
