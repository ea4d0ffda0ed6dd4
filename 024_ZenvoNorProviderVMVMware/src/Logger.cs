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

        /// <summary>
        /// While it lasts, what this thread logs is written that many levels finer (a detail of the
        /// step that shifts it).
        /// </summary>
        internal sealed class LevelShift : System.IDisposable
        {
            [System.ThreadStatic]
            private static int current;

            private readonly int levels;

            internal LevelShift(int levels)
            {
                this.levels = levels;
                current += levels;
            }

            internal static int Current { get { return current; } }

            public void Dispose()
            {
                current -= this.levels;
            }
        }
    }
}
