// Stand-in for the vSphere Web Services SDK client (VimApi): no vCenter or ESX host here. It
// holds an inventory of hosts (VimInventory: their accounts, datastores, virtual machines,
// performance counters and current counter values) and answers the queries the resource
// monitor service makes against it: log in, host and datastore summaries, guest disks,
// counter catalogue and performance samples.
namespace VimApi
{
	using System;
	using System.Collections.Generic;

	public class ManagedObjectReference
	{
		public string type;
		public string Value;
	}

	public class ElementDescription
	{
		public string key;
		public string label;
		public string summary;
	}

	public enum PerfSummaryType { average, maximum, minimum, latest, summation, none }

	public enum PerfStatsType { absolute, delta, rate }

	public class PerfCounterInfo
	{
		public int key;
		public ElementDescription nameInfo;
		public ElementDescription groupInfo;
		public ElementDescription unitInfo;
		public PerfSummaryType rollupType;
		public PerfStatsType statsType;
	}

	public class PerfMetricId
	{
		public int counterId;
		public string instance = "";
	}

	public class PerfQuerySpec
	{
		public ManagedObjectReference entity;
		public DateTime startTime;
		public DateTime endTime;
		public int intervalId;
		public PerfMetricId[] metricId;
	}

	public class PerfSampleInfo
	{
		public DateTime timestamp;
		public int interval;
	}

	public class PerfMetricSeries
	{
		public PerfMetricId id;
	}

	public class PerfMetricIntSeries : PerfMetricSeries
	{
		public long[] value;
	}

	public class PerfEntityMetricBase
	{
		public ManagedObjectReference entity;
	}

	public class PerfEntityMetric : PerfEntityMetricBase
	{
		public PerfSampleInfo[] sampleInfo;
		public PerfMetricSeries[] value;
	}

	public class GuestDiskInfo
	{
		public string diskPath;
		public long capacity;
		public long freeSpace;
	}

	public class GuestInfo
	{
		public string hostName;
		public GuestDiskInfo[] disk;
	}

	public class VirtualMachineConfigSummary
	{
		public string name;
		public string uuid;
		public int numCpu;
		public int memorySizeMB;
	}

	public class VirtualMachineQuickStats
	{
		public int overallCpuUsage;
		public int hostMemoryUsage;
	}

	public class VirtualMachineSummary
	{
		public ManagedObjectReference vm;
		public VirtualMachineConfigSummary config;
		public VirtualMachineQuickStats quickStats;
	}

	public class HostHardwareSummary
	{
		public long memorySize;
		public int cpuMhz;
		public short numCpuCores;
	}

	public class HostListSummaryQuickStats
	{
		public int overallCpuUsage;
		public int overallMemoryUsage;
	}

	public partial class HostListSummary
	{
		public ManagedObjectReference host;
		public HostHardwareSummary hardware;
		public HostListSummaryQuickStats quickStats;
	}

	public partial class DatastoreSummary
	{
		public ManagedObjectReference datastore;
		public string name;
		public long capacity;
		public long freeSpace;
		public bool accessible;
	}

	public class HostDatastoreConnectInfo
	{
		public DatastoreSummary summary;
	}

	public class HostConnectInfo
	{
		public HostListSummary host;
		public HostDatastoreConnectInfo[] datastore;
		public VirtualMachineSummary[] vm;
	}

	/// <summary>
	/// One host of the inventory.
	/// </summary>
	public partial class VimHost
	{
		public string UserName = "";
		public string Password = "";
		public HostConnectInfo ConnectInfo = new HostConnectInfo();
		public Dictionary<string, GuestInfo> Guests = new Dictionary<string, GuestInfo>();
		public PerfCounterInfo[] Counters = new PerfCounterInfo[0];
		/// <summary>Current value by entity, counter key and instance ("entity/key/instance").</summary>
		public Dictionary<string, long> Values = new Dictionary<string, long>();

		public static string ValueKey(string entity, int counterId, string instance)
		{
			return entity + "/" + counterId + "/" + (instance ?? "");
		}
	}

	/// <summary>
	/// The hosts the stand-in answers for, by name or address.
	/// </summary>
	public static class VimInventory
	{
		public static readonly Dictionary<string, VimHost> Hosts = new Dictionary<string, VimHost>(StringComparer.OrdinalIgnoreCase);
	}

	public class VimFault : Exception
	{
		public VimFault(string message) : base(message) { }
	}

	/// <summary>
	/// A connection to one host's web service (https://host:port/sdk).
	/// </summary>
	public partial class VimService
	{
		public string Url;
		private VimHost _Host;

		private VimHost Host
		{
			get
			{
				if (_Host == null)
					throw new VimFault("NotAuthenticated");
				if (_Host.DownUntil > DateTime.Now)
					throw new System.Net.WebException("Unable to connect to the remote server " + new Uri(Url).Host);
				return _Host;
			}
		}

		/// <summary>
		/// This Login takes no session manager reference or locale and returns nothing. The SDK's
		/// Login returns the new UserSession.
		/// </summary>
		public void Login(string userName, string password)
		{
			string name = new Uri(Url).Host;
			VimHost host;
			lock (VimInventory.Hosts)
			{
				if (!VimInventory.Hosts.TryGetValue(name, out host) || host.DownUntil > DateTime.Now)
					throw new System.Net.WebException("Unable to connect to the remote server " + name);
			}
			if (host.UserName != userName || host.Password != password)
				throw new VimFault("InvalidLogin");
			_Host = host;
		}

		public void Logout()
		{
			_Host = null;
		}

		public HostConnectInfo QueryHostConnectionInfo()
		{
			return Host.ConnectInfo;
		}

		public PerfCounterInfo[] QueryPerfCounter()
		{
			return Host.Counters;
		}

		public GuestInfo GetGuestInfo(ManagedObjectReference vm)
		{
			GuestInfo info;
			return Host.Guests.TryGetValue(vm.Value, out info) ? info : new GuestInfo { disk = new GuestDiskInfo[0] };
		}

		public void RefreshDatastore(ManagedObjectReference datastore)
		{
			// Here the refresh only checks that the host lists the datastore, and its capacity and
			// free space stay as the inventory holds them. A real refresh rereads both from
			// storage.
			foreach (HostDatastoreConnectInfo info in Host.ConnectInfo.datastore ?? new HostDatastoreConnectInfo[0])
			{
				if (info.summary.datastore.Value == datastore.Value)
					return;
			}
			throw new VimFault("ManagedObjectNotFound " + datastore.Value);
		}

		/// <summary>
		/// One sample per interval of each spec's range, of the counters it asks for, at the
		/// values the inventory holds.
		/// </summary>
		public PerfEntityMetricBase[] QueryPerf(PerfQuerySpec[] querySpec)
		{
			List<PerfEntityMetricBase> result = new List<PerfEntityMetricBase>();
			foreach (PerfQuerySpec spec in querySpec)
			{
				int interval = spec.intervalId > 0 ? spec.intervalId : 20;
				List<PerfSampleInfo> samples = new List<PerfSampleInfo>();
				for (DateTime t = spec.startTime.AddSeconds(interval); t <= spec.endTime; t = t.AddSeconds(interval))
					samples.Add(new PerfSampleInfo { timestamp = t, interval = interval });
				List<PerfMetricSeries> series = new List<PerfMetricSeries>();
				foreach (PerfMetricId id in spec.metricId ?? new PerfMetricId[0])
				{
					if (id == null)
						continue;
					long value;
					if (!Host.Values.TryGetValue(VimHost.ValueKey(spec.entity.Value, id.counterId, id.instance), out value))
						continue;
					// Every sample of a series repeats the one value the inventory holds, while a
					// real host returns a value measured in each interval.
					long[] values = new long[samples.Count];
					for (int i = 0; i < values.Length; i++)
						values[i] = value;
					series.Add(new PerfMetricIntSeries { id = id, value = values });
				}
				result.Add(new PerfEntityMetric { entity = spec.entity, sampleInfo = samples.ToArray(), value = series.ToArray() });
			}
			return result.ToArray();
		}
	}
}
