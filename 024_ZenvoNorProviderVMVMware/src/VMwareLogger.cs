/*
 * Defines shared LoggerAdapter instances, each created once by the static initializer and never
 * replaced. Trace1 logs at INFO like Info, while Trace3, Trace4 and Trace5 all log at DEBUG and
 * differ only by name; no Trace2 exists.
 */
using SystemProvisioning;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VMware provider's log levels, Trace1 the coarsest and Trace5 the finest.
    /// </summary>
    internal static class VMwareLogger
    {
        public static readonly LoggerAdapter Error = new LoggerAdapter(DLevel.ERROR);
        public static readonly LoggerAdapter Warning = new LoggerAdapter(DLevel.WARN);
        public static readonly LoggerAdapter Info = new LoggerAdapter(DLevel.INFO);
        public static readonly LoggerAdapter Trace1 = new LoggerAdapter(DLevel.INFO);
        public static readonly LoggerAdapter Trace3 = new LoggerAdapter(DLevel.DEBUG);
        public static readonly LoggerAdapter Trace4 = new LoggerAdapter(DLevel.DEBUG);
        public static readonly LoggerAdapter Trace5 = new LoggerAdapter(DLevel.DEBUG);
    }
}
