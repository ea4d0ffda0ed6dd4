using SystemProvisioning;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The loggers the VMware provider's helpers and operations write through; an operation's own
    /// log (VMwareOperation.Logger) is one of them.
    /// </summary>
    internal class Logger : LoggerAdapter
    {
        private Logger(DLevel level)
            : base(level)
        {
        }

        public static readonly Logger Information = new Logger(DLevel.INFO);
        public static readonly Logger Out = new Logger(DLevel.INFO);
    }
}
