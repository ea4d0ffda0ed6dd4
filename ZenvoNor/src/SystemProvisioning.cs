namespace SystemProvisioning
{
    /// <summary>
    /// Levels of the debug log (009, 011, 022, 027, core); lower values are more severe, and a line is written
    /// when its level is at or below the log's threshold.
    /// </summary>
    public enum DLevel
    {
        ERROR,
        FATAL = ERROR,
        CRITICAL = ERROR,
        FAULT = ERROR,
        WARN,
        WARNING = WARN,
        INFO,
        INFORMATION = INFO,
        TRACE,
        DEBUG,
        VERBOSE,
        DEVELOP,
        TEST,
        // The report document's levels (011).
        Error = ERROR,
        Warning = WARN,
        CustomerInfo = INFO,
        Trace = TRACE,
        Verbose = VERBOSE,
        // The storage providers' levels (022).
        Info = INFO,
        Warn = WARN,
        Enter = TRACE,
        Debug = DEBUG,
        DUMP = VERBOSE,
    }

    /// <summary>
    /// A debug log whose level threshold can be read (ZenvoNor.DebugLog).
    /// </summary>
    public interface pvmLogger
    {
        DLevel DebugLogLevel { get; }
    }
}
