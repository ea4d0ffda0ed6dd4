/*
 * Sends error lines to Trace.TraceError, each prefixed with the caller and method names in
 * brackets.
 */
using System;
using System.Diagnostics;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Writes the model's error log lines through System.Diagnostics.Trace.
    /// </summary>
    internal static class LogWriter
    {
        internal static void Error(string callerName, string methodName, string message)
        {
            Trace.TraceError("[{0}] [{1}] {2}", callerName, methodName, message);
        }

        internal static void Exception(string callerName, string methodName, Exception ex)
        {
            // The exception is formatted by its ToString, stack trace included, right after the
            // EXCEPTION: marker.
            Trace.TraceError("[{0}] [{1}] EXCEPTION:{2}", callerName, methodName, ex);
        }
    }
}
