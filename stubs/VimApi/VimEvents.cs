// Stand-in for the vSphere Web Services SDK client (VimApi): the events and alarms the VMware
// provider's (024) event monitoring reads. Each inventory host keeps the events logged on it
// (VimHost.LogEvent gives each its key and time, as the vCenter does) and answers them by time;
// alarms are managed objects of the inventory ("Alarm", with their definition as "info"), listed
// by the entity they are defined on.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class EntityEventArgument
	{
		public string name;
	}

	public class DatacenterEventArgument : EntityEventArgument
	{
		public ManagedObjectReference datacenter;
	}

	public class ComputeResourceEventArgument : EntityEventArgument
	{
		public ManagedObjectReference computeResource;
	}

	public class HostEventArgument : EntityEventArgument
	{
		public ManagedObjectReference host;
	}

	public class VmEventArgument : EntityEventArgument
	{
		public ManagedObjectReference vm;
	}

	public class AlarmEventArgument : EntityEventArgument
	{
		public ManagedObjectReference alarm;
	}

	public class Event
	{
		public int key;
		public DateTime createdTime;
		public DatacenterEventArgument datacenter;
		public ComputeResourceEventArgument computeResource;
		public HostEventArgument host;
		public VmEventArgument vm;
		public string fullFormattedMessage;
	}

	public class VmPoweredOffEvent : Event
	{
	}

	public class EventEx : Event
	{
		public string eventTypeId;
	}

	public class AlarmEvent : Event
	{
		public AlarmEventArgument alarm;
	}

	public class AlarmStatusChangedEvent : AlarmEvent
	{
		public string from;
		public string to;
	}

	public class EventFilterSpecByTime
	{
		public DateTime beginTime;
	}

	public class EventFilterSpec
	{
		public EventFilterSpecByTime time;
	}

	public abstract class AlarmExpression
	{
	}

	public class AndAlarmExpression : AlarmExpression
	{
		public AlarmExpression[] expression;
	}

	public class OrAlarmExpression : AlarmExpression
	{
		public AlarmExpression[] expression;
	}

	public enum StateAlarmOperator { isEqual, isUnequal }

	public class StateAlarmExpression : AlarmExpression
	{
		public string type;
		public string statePath;
		public StateAlarmOperator @operator;
	}

	public enum MetricAlarmOperator { isAbove, isBelow }

	public class MetricAlarmExpression : AlarmExpression
	{
		public string type;
		public PerfMetricId metric;
		public MetricAlarmOperator @operator;
	}

	public class AlarmInfo
	{
		public string name;
		public ManagedObjectReference entity;
		public AlarmExpression expression;
	}

	public class HostSystemInfo
	{
		public string uuid;
	}

	public class HostHardwareInfo
	{
		public HostSystemInfo systemInfo;
	}

	public partial class VimHost
	{
		/// <summary>The events logged on the host, oldest first.</summary>
		public readonly List<Event> Events = new List<Event>();

		/// <summary>Logs an event: it gets the next key and the current time.</summary>
		public Event LogEvent(Event item)
		{
			lock (Events)
			{
				item.key = Events.Count == 0 ? 1 : Events[Events.Count - 1].key + 1;
				item.createdTime = DateTime.Now;
				Events.Add(item);
			}
			return item;
		}
	}

	public partial class VimService
	{
		/// <summary>The events logged at or after the filter's begin time, oldest first.</summary>
		public Event[] QueryEvents(ManagedObjectReference eventManager, EventFilterSpec filter)
		{
			VimHost host = Host;
			lock (host.Events)
			{
				return host.Events.Where(e => filter == null || filter.time == null || e.createdTime >= filter.time.beginTime).ToArray();
			}
		}

		/// <summary>The alarms defined on the entity (on the root folder when none is given).</summary>
		public ManagedObjectReference[] GetAlarm(ManagedObjectReference alarmManager, ManagedObjectReference entity)
		{
			VimHost host = Host;
			string on = entity == null ? VimHost.RootFolder : entity.Value;
			lock (host.Objects)
			{
				return host.Objects.Values.Where(o => o.Type == "Alarm" && o.Properties.ContainsKey("info"))
					.Where(o => { AlarmInfo info = (AlarmInfo)o.Properties["info"]; return (info.entity == null ? VimHost.RootFolder : info.entity.Value) == on; })
					.Select(o => o.Ref).ToArray();
			}
		}
	}
}
