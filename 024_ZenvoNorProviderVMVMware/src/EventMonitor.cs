using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The event monitor of one manager.
    /// </summary>
    internal class EventMonitor : VMwareEventMonitorBase
    {
        public EventMonitor(Manager manager)
            : base(manager)
        {
        }
    }
}
