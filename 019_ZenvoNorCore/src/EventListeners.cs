using System;

namespace ZenvoNor.Core
{
    /// <summary>
    /// A module that listens to another module's events: the listener interfaces it takes and
    /// the names of the modules it listens to.
    /// </summary>
    public interface IEventListener
    {
        Type[] GetListenerInterface();
        string[] GetBaseModuleName();
    }

    /// <summary>
    /// A source of resource events whose events can be listed and switched on and off.
    /// </summary>
    public interface IResourceEventFilter
    {
        void EventEnable(bool mode);
        bool EventEnable();
        ResourceEvent[] AllEvents();
        ResourceEvent[] Filter();
        void AddEnableEvents(ResourceEvent[] item);
        void RemoveEnableEvents(ResourceEvent[] item);
    }

    /// <summary>
    /// The module that receives the machines' traps and hands them to its listeners (the SNMP trap
    /// manager); whether vendor specific traps are received at all is set by the server.
    /// </summary>
    internal static class MachineEventManager
    {
        static MachineEventManager()
        {
            IsEnableReceivingSnmpTrap = true;
        }

        internal static bool IsEnableReceivingSnmpTrap { get; set; }
    }
}
