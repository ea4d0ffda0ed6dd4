namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the wrappers over the VIM API, with the log they write to.
    /// </summary>
    public abstract class ManagedClass
    {
        internal static LoggerAdapter Trace { get { return VMwareLogger.Trace4; } }
    }
}
