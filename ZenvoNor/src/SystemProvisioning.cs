namespace SystemProvisioning
{
    /// <summary>
    /// Levels of the debug log (022, 027); lower values are more severe, and a line is written
    /// when its level is at or below the log's threshold.
    /// </summary>
    public enum DLevel
    {
        ERROR,
        WARN,
        INFO,
        TRACE,
        DEBUG,
    }

    /// <summary>
    /// A debug log whose level threshold can be read (ZenvoNor.DebugLog).
    /// </summary>
    public interface pvmLogger
    {
        DLevel DebugLogLevel { get; }
    }
}
