/*
 * Keeps one event monitor per manager identifier in a single shared instance. Adding a monitor
 * stops any earlier one for the same identifier and replaces it. A lookup returns null when no
 * monitor is registered for the identifier. Removal stops the monitor before dropping it. All
 * access to the dictionary is made under a lock on the dictionary.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The event monitors of the managers the provider manages, one per manager.
    /// </summary>
    internal class EventManage : VMwareEventManageBase
    {
        public static readonly EventManage Instance = new EventManage();

        /// <summary>
        /// Keyed by manager identifier, so at most one monitor is held per manager; it is also the
        /// lock object for every read and write.
        /// </summary>
        private readonly Dictionary<Guid, EventMonitor> monitors = new Dictionary<Guid, EventMonitor>();

        public void AddEventMonitor(Manager manager)
        {
            EventMonitor monitor = new EventMonitor(manager);
            lock (this.monitors)
            {
                EventMonitor old;
                if (this.monitors.TryGetValue(manager.Identifier, out old))
                {
                    old.Stop();
                }
                this.monitors[manager.Identifier] = monitor;
            }
            // Started after the lock is released, so Start never runs while other callers wait on
            // the dictionary.
            monitor.Start();
        }

        public EventMonitor GetEventMonitor(Guid managerId)
        {
            lock (this.monitors)
            {
                EventMonitor monitor;
                return this.monitors.TryGetValue(managerId, out monitor) ? monitor : null;
            }
        }

        public void RemoveEventMonitor(Manager manager)
        {
            if (manager == null)
            {
                return;
            }
            lock (this.monitors)
            {
                EventMonitor monitor;
                if (this.monitors.TryGetValue(manager.Identifier, out monitor))
                {
                    monitor.Stop();
                    this.monitors.Remove(manager.Identifier);
                }
            }
        }
    }
}
