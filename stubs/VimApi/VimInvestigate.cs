// Stand-in for the vSphere Web Services SDK client (VimApi): what the VMware provider (024) reads
// when it investigates a VM server: the datastores' kinds ("summary": its type, NFS or VMFS, and
// whether several hosts reach it) and their mounts on each host ("host": read-write or read-only,
// accessible or not), a directory made on a datastore through the file manager (refused on a
// datastore that is not accessible, or that the host mounts read-only), and the alarms triggered
// on an entity ("triggeredAlarmState"): VimHost.TriggerAlarm keeps an alarm's state on the entity
// (green clears it) and logs its AlarmStatusChangedEvent.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public partial class DatastoreSummary
	{
		public string type;
		public bool multipleHostAccess;
	}

	public partial class DatastoreHostMount
	{
		public HostMountInfo mountInfo;
	}

	public class HostMountInfo
	{
		public string path;
		public string accessMode;
		public bool accessible;
	}

	public enum HostMountMode { readWrite, readOnly }

	public class CannotAccessFile : MethodFault
	{
	}

	public class AlarmState
	{
		public string key;
		public ManagedObjectReference entity;
		public ManagedObjectReference alarm;
		public ManagedEntityStatus overallStatus;
		public DateTime time;
	}

	public partial class VimHost
	{
		/// <summary>
		/// Sets the alarm's state on the entity (kept in its "triggeredAlarmState", taken out when
		/// green) and logs the change as an AlarmStatusChangedEvent.
		/// </summary>
		public void TriggerAlarm(ManagedObjectReference alarm, ManagedObjectReference entity, ManagedEntityStatus status)
		{
			VimObject target = Find(entity);
			VimObject definition = Find(alarm);
			AlarmState previous;
			lock (Objects)
			{
				object value;
				List<AlarmState> states = ((target.Properties.TryGetValue("triggeredAlarmState", out value) ? value as AlarmState[] : null) ?? new AlarmState[0]).ToList();
				previous = states.FirstOrDefault(s => s.alarm.Value == alarm.Value);
				states.RemoveAll(s => s.alarm.Value == alarm.Value);
				if (status != ManagedEntityStatus.green)
					states.Add(new AlarmState { key = alarm.Value + "." + entity.Value, entity = entity, alarm = alarm, overallStatus = status, time = DateTime.Now });
				target.Properties["triggeredAlarmState"] = states.ToArray();
			}
			var change = new AlarmStatusChangedEvent
			{
				alarm = new AlarmEventArgument { alarm = alarm, name = ((AlarmInfo)definition.Properties["info"]).name },
				from = previous == null ? "green" : previous.overallStatus.ToString(),
				to = status.ToString(),
			};
			if (entity.type == "HostSystem")
				change.host = new HostEventArgument { host = entity, name = target.Properties["name"] as string };
			else if (entity.type == "VirtualMachine")
				change.vm = new VmEventArgument { vm = entity, name = target.Properties["name"] as string };
			LogEvent(change);
		}
	}

	public partial class VimService
	{
		/// <summary>Makes the directory ("[ds] path") on the datastore of its name.</summary>
		public void MakeDirectory(ManagedObjectReference fileManager, string name, ManagedObjectReference datacenter, bool createParentDirectories)
		{
			VimHost host = Host;
			lock (host.Objects)
			{
				object value;
				string dsName = name.StartsWith("[") && name.Contains("]") ? name.Substring(1, name.IndexOf(']') - 1) : null;
				VimObject ds = host.Objects.Values.FirstOrDefault(o => o.Type == "Datastore" && o.Properties.TryGetValue("name", out value) && (string)value == dsName);
				if (ds == null)
					throw new VimMethodFaultException(new FileNotFound { file = name }, "The datastore of " + name + " was not found.");
				var summary = ds.Properties.TryGetValue("summary", out value) ? value as DatastoreSummary : null;
				var mounts = (ds.Properties.TryGetValue("host", out value) ? value as DatastoreHostMount[] : null) ?? new DatastoreHostMount[0];
				if ((summary != null && !summary.accessible) || mounts.Any(m => m.mountInfo != null && (m.mountInfo.accessMode == HostMountMode.readOnly.ToString() || !m.mountInfo.accessible)))
					throw new VimMethodFaultException(new CannotAccessFile(), "Cannot access the file " + name + ".");
				if (host.FileExists(name))
					throw new VimMethodFaultException(new FileAlreadyExists(), "The file " + name + " already exists.");
				host.DatastoreFiles.Add(name);
			}
		}
	}
}
