using System;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A condition an operation waits for (VMwareOperation.WaitCondition), read anew at each check.
    /// </summary>
    internal class StateWatcher : IWatcherHelper
    {
        private readonly Func<bool> reached;

        public StateWatcher(Func<bool> reached)
        {
            this.reached = reached;
        }

        public bool Check(VMwareOperation op)
        {
            return this.reached();
        }
    }
}
