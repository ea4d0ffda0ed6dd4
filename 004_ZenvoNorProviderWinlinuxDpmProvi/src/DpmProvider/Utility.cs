using System.Diagnostics;

namespace ZenvoNor.Provider.DpmProvider
{
    /// <summary>Helpers of the DPM provider.</summary>
    internal static class Utility
    {
        /// <summary>The class and method that called, as the log names them ("Class.Method").</summary>
        public static string GetClassName()
        {
            var method = new StackFrame(1).GetMethod();
            return method.ReflectedType.Name + "." + method.Name;
        }
    }
}
