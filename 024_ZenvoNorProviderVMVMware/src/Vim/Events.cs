using System;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object EventManager: the events the vCenter logs.
    /// </summary>
    public partial class EventManager : ManagedObject
    {
        public static new string CLASS { get { return "EventManager"; } }

        internal EventManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        /// <summary>The events logged since the time given, oldest first.</summary>
        internal Event[] QueryEvents(DateTime since)
        {
            EventFilterSpec filter = new EventFilterSpec { time = new EventFilterSpecByTime { beginTime = since } };
            return this.InvokeMethod(() => this.Conn.VimService.QueryEvents(this.Self, filter)) ?? new Event[0];
        }
    }

    public partial class AlarmManager
    {
        /// <summary>The alarms defined on the vCenter's root folder.</summary>
        internal Alarm[] GetAlarm()
        {
            ManagedObjectReference[] alarms = this.InvokeMethod(() => this.Conn.VimService.GetAlarm(this.Self, null)) ?? new ManagedObjectReference[0];
            return Array.ConvertAll(alarms, mor => this.Conn.CreateAlarm(mor));
        }
    }

    public partial class Alarm
    {
        public const string PROP_Info = "info";

        public AlarmInfo AlarmInfo { get { return this.GetProperty(PROP_Info) as AlarmInfo; } }
    }

    public partial class PerformanceManager
    {
        public const string PROP_PerfCounter = "perfCounter";

        /// <summary>The key of the counter of the spec's name, group and rollup; -1 when there is none.</summary>
        internal int GetCounterId(PerfCounterSpec spec)
        {
            PerfCounterInfo[] counters = this.Refresh(PROP_PerfCounter) as PerfCounterInfo[] ?? new PerfCounterInfo[0];
            PerfCounterInfo counter = Array.Find(counters, c => c.nameInfo.key == spec.Name.ToString()
                && c.groupInfo.key == spec.Group.ToString() && c.rollupType == spec.Rollup);
            return counter == null ? -1 : counter.key;
        }
    }

    public partial class HostSystem
    {
        public const string PROP_Hardware = "hardware";

        internal void RefreshHardware()
        {
            this.Refresh(PROP_Hardware);
        }

        /// <summary>The host's UUID (its hardware's system information).</summary>
        internal Guid GetUuid()
        {
            return new Guid(((HostHardwareInfo)this.GetProperty(PROP_Hardware)).systemInfo.uuid);
        }
    }

    public partial class VirtualMachine
    {
        public const string PROP_InstanceUuid = "config.instanceUuid";

        public string InstanceUuid { get { return (string)this.GetProperty(PROP_InstanceUuid); } }

        internal void RefreshUuid()
        {
            this.Refresh(PROP_Uuid);
        }

        internal void RefreshInstanceUuid()
        {
            this.Refresh(PROP_InstanceUuid);
        }

        /// <summary>The host the VM runs on now.</summary>
        internal ManagedObjectReference RefreshHost()
        {
            return (ManagedObjectReference)this.Refresh(PROP_Host);
        }
    }
}
