namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The loggers the VMware provider's helpers and operations write through.
    /// </summary>
    internal static class Logger
    {
        public static LoggerAdapter Information { get { return VMwareLogger.Info; } }
        public static LoggerAdapter Out { get { return VMwareLogger.Trace1; } }
    }
}
