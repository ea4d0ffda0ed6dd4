using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The event monitor of one manager.
    /// </summary>
    internal class EventMonitor
    {
        public EventMonitor(Manager manager)
        {
            this.Manager = manager;
        }

        public Manager Manager { get; private set; }
    }
}
