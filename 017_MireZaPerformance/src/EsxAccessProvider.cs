/*
 * Every host call goes through Call, which logs in on demand via Connect and drops the session
 * when a call throws, so the next call opens a new one. Counters fetches the counter catalogue
 * once per session; that catalogue feeds both the counter lookups and the metric list of each
 * query. GetSpec builds the time window, GetQueriedInformation fills in the entity and the metrics
 * and caches the result, and GetStatsData picks one counter and instance out of that result. Host
 * summaries, the session with its catalogue, and the query results each have their own lock.
 */
namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;
	using VimApi;

	/// <summary>
	/// Reaches an ESX host (or the host of a guest) through its web service: host and datastore
	/// summaries, the counter catalogue and the performance samples, each kept for the gathering
	/// span so that the instances of one server share one query.
	/// </summary>
	public class EsxAccessProvider
	{
		/// <summary>Realtime statistics: one sample every 20 seconds.</summary>
		public const int RealtimeInterval = 20;

		public Guid Identifier = Guid.Empty;
		/// <summary>
		/// Failure count raised by SvResourceManager.SvSetHostAccessError and cleared by
		/// InitAccessErrors; AccessErrorTime holds the UTC time of the last failure.
		/// </summary>
		public int AccessErrors;
		public DateTime AccessErrorTime = DateTime.MinValue;

		/// <summary>
		/// The logged-in session and the host it belongs to; Connect always sets the two together
		/// under lock(this).
		/// </summary>
		private VimService _Service;
		private string _Host;
		private HostConnectInfoManager _HostInfo = new HostConnectInfoManager();
		private QueriedInformationManager _Queried = new QueriedInformationManager();
		/// <summary>
		/// Counter catalogue of the current session; Connect clears both fields when it logs in, so
		/// they are fetched again from the new session.
		/// </summary>
		private PerfCounterInfoDataManager _Counters;
		private PerfCounterInfo[] _CounterInfos;

		public bool IsAccessError()
		{
			// With an AllowGatheringErrorNum of 3, counts 0 to 2 give false and 3 or more give
			// true.
			return AccessErrors >= ServiceRegistry.DefaultData.AllowGatheringErrorNum;
		}

		public void InitAccessErrors()
		{
			AccessErrors = 0;
		}

		private VimService Connect(string host, string user, string password, int port)
		{
			lock (this)
			{
				// A new login happens when there is no session (none yet, or Call dropped one) or
				// when another host is asked for; the port only goes into a new URL, so a change
				// of port alone reuses the old session.
				if (_Service == null || _Host != host)
				{
					VimService service = new VimService();
					service.Url = string.Format("https://{0}:{1}/sdk", host, port);
					// Login runs before any field is set, so a failed login leaves the fields as
					// they were and the exception reaches Call.
					service.Login(user, password);
					_Service = service;
					_Host = host;
					_Counters = null;
					_CounterInfos = null;
				}
				return _Service;
			}
		}

		/// <summary>
		/// Runs a call on the host; a failed call drops the connection so the next one logs in
		/// again.
		/// </summary>
		private T Call<T>(string host, string user, string password, int port, Func<VimService, T> call)
		{
			try
			{
				return call(Connect(host, user, password, port));
			}
			catch
			{
				// Any exception clears the session, including one thrown by the call itself rather
				// than by the login; throw keeps the original stack trace.
				lock (this)
				{
					_Service = null;
				}
				throw;
			}
		}

		public HostConnectInfo GetHostConnectInfo(string host, string user, string password, int port, TimeSpan span)
		{
			// The check, fetch and store all run under the _HostInfo lock, so concurrent callers
			// wait for one query instead of each sending their own.
			lock (_HostInfo)
			{
				HostConnectInfo info = _HostInfo.Get(span);
				if (info != null)
					return info;
				// A failed query throws out of here before Set, leaving the cached entry as it
				// was.
				info = Call(host, user, password, port, s => s.QueryHostConnectionInfo());
				_HostInfo.Set(info);
				// Datastore summaries go to DatastoreInfoManager only when fresh host information
				// is fetched, not when it comes from the cache.
				if (info != null && info.datastore != null)
				{
					foreach (HostDatastoreConnectInfo datastore in info.datastore)
						DatastoreInfoManager.Set(datastore.summary);
				}
				return info;
			}
		}

		public void RefreshDatastore(string host, string user, string password, int port, TimeSpan span, string id)
		{
			Call(host, user, password, port, s =>
			{
				s.RefreshDatastore(new ManagedObjectReference { type = "Datastore", Value = id });
				return true;
			});
		}

		/// <summary>
		/// The host's CPU clock summed over its cores (MHz).
		/// </summary>
		public float GetHostHardwareCpuMhz(string host, string user, string password, int port, TimeSpan span)
		{
			HostHardwareSummary hardware = GetHostConnectInfo(host, user, password, port, span).host.hardware;
			// The per-core clock is multiplied by the core count, with at least one core: 2400 MHz
			// on 8 cores gives 19200, and a core count of 0 gives 2400.
			return (float)hardware.cpuMhz * Math.Max((int)hardware.numCpuCores, 1);
		}

		/// <summary>
		/// The host's memory (MB).
		/// </summary>
		public float GetHostHardwareMemorySize(string host, string user, string password, int port, TimeSpan span)
		{
			// memorySize is in bytes: 68719476736 divided by 1048576 gives 65536 MB.
			return GetHostConnectInfo(host, user, password, port, span).host.hardware.memorySize / 1048576F;
		}

		private PerfCounterInfoDataManager Counters(string host, string user, string password, int port)
		{
			lock (this)
			{
				// Fetched once per session and kept until Connect starts a new one; Call re-enters
				// lock(this) through Connect on the same thread, which the monitor allows.
				if (_Counters == null)
				{
					_CounterInfos = Call(host, user, password, port, s => s.QueryPerfCounter());
					PerfCounterInfoDataManager counters = new PerfCounterInfoDataManager();
					counters.Init(_CounterInfos);
					_Counters = counters;
				}
				return _Counters;
			}
		}

		public PerfCounterInfoData GetCounterData(string host, string user, string password, int port, PerfMetricCounter counter)
		{
			return Counters(host, user, password, port).Find(counter);
		}

		/// <summary>
		/// The host counter of a custom indicator: its group and "name (rollup)".
		/// </summary>
		public PerfCounterInfoData GetCounterData(string host, string user, string password, int port, CustomPerformanceInformation customPfm)
		{
			// Called only so that _CounterInfos is filled; the loop then reads the raw array
			// rather than the PerfCounterInfoData lookup.
			Counters(host, user, password, port);
			foreach (PerfCounterInfo info in _CounterInfos)
			{
				// The group key must match exactly, and the counter name must match the built form
				// such as "usage (average)"; the first match wins and an unknown pair throws
				// ArgumentException.
				if (info.groupInfo.key == customPfm.CategoryName && CounterName(info) == customPfm.CounterName)
				{
					PerfCounterInfoData data = new PerfCounterInfoData();
					data.CounterInfo = info;
					return data;
				}
			}
			throw new ArgumentException(RmServer.ErrCounterInfoNotFound);
		}

		private static string CounterName(PerfCounterInfo info)
		{
			return info.nameInfo.key + " (" + info.rollupType + ")";
		}

		/// <summary>
		/// The counters a console may choose, by group.
		/// </summary>
		public List<PerfCounterInformation> GetCounter(string host, string user, string password, Guid vmUUID)
		{
			// The port comes from the service defaults rather than from a parameter.
			int port = ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort;
			Counters(host, user, password, port);
			Dictionary<string, PerfCounterInformation> groups = new Dictionary<string, PerfCounterInformation>();
			List<PerfCounterInformation> list = new List<PerfCounterInformation>();
			foreach (PerfCounterInfo info in _CounterInfos)
			{
				PerfCounterInformation group;
				// A group is created the first time its key appears, so groups and their counters
				// keep the order in which the host returned the catalogue.
				if (!groups.TryGetValue(info.groupInfo.key, out group))
				{
					group = new PerfCounterInformation();
					group.Resource = info.groupInfo.key;
					groups[info.groupInfo.key] = group;
					list.Add(group);
				}
				CounterInformation counter = new CounterInformation();
				counter.Counter.Name = CounterName(info);
				counter.Counter.Description = info.nameInfo.summary ?? "";
				// Each counter offers one empty instance name, which GetStatsData matches against
				// a series with no instance.
				counter.Instances.Add("");
				group.CounterInfos.Add(counter);
			}
			return list;
		}

		public List<PerfCounterInformation> GetCounter(string host, string user, string password, string vmUUID)
		{
			// A null or empty UUID means the host itself; any other string must parse as a Guid,
			// otherwise the Guid constructor throws FormatException.
			return GetCounter(host, user, password, string.IsNullOrEmpty(vmUUID) ? Guid.Empty : new Guid(vmUUID));
		}

		/// <summary>
		/// The query of the last whole gathering span of realtime statistics, for every counter
		/// the service gathers.
		/// </summary>
		public PerfQuerySpec GetSpec(TimeSpan span, SvServerNode server, bool isVM)
		{
			// The current UTC time is truncated to a whole multiple of span, so every caller
			// within one span builds the same window: with a 5-minute span at 10:07:30 the window
			// runs from 10:00 to 10:05. The span must be positive, because a zero span divides by
			// zero.
			DateTime end = new DateTime(DateTime.UtcNow.Ticks / span.Ticks * span.Ticks, DateTimeKind.Utc);
			PerfQuerySpec spec = new PerfQuerySpec();
			// At 20 seconds per realtime sample, a 5-minute window holds up to 15 samples per
			// series.
			spec.intervalId = RealtimeInterval;
			spec.startTime = end - span;
			spec.endTime = end;
			return spec;
		}

		public QueriedInformation GetQueriedInformation(string host, PerfQuerySpec spec, string user, string password, int port, string vmUUID, SvServerNode server)
		{
			return GetQueriedInformation(host, spec, user, password, port, string.IsNullOrEmpty(vmUUID) ? Guid.Empty : new Guid(vmUUID), server);
		}

		/// <summary>
		/// The samples of the host (vmUUID empty) or of its guest, queried once per range.
		/// </summary>
		public QueriedInformation GetQueriedInformation(string host, PerfQuerySpec spec, string user, string password, int port, Guid vmUUID, SvServerNode server)
		{
			// The _Queried lock is held across the host calls, so a second instance asking for the
			// same window waits and then finds the first instance's result in the cache.
			lock (_Queried)
			{
				QueriedInformation info = _Queried.Get(spec, vmUUID);
				if (info != null)
					return info;

				// A zero span is passed for the host summary; the VM list in that summary is what
				// the guest lookup below searches.
				HostConnectInfo hostInfo = GetHostConnectInfo(host, user, password, port, TimeSpan.Zero);
				VirtualMachineInfo vmInfo = null;
				spec.entity = hostInfo.host.host;
				if (vmUUID != Guid.Empty)
				{
					foreach (VirtualMachineSummary vm in hostInfo.vm ?? new VirtualMachineSummary[0])
					{
						// UUIDs are compared as case-insensitive strings; every VM with a matching
						// UUID has its guest information fetched, and the last match is the one
						// kept.
						if (string.Compare(vm.config.uuid, vmUUID.ToString(), true) == 0)
						{
							vmInfo = new VirtualMachineInfo();
							vmInfo.VmRef = vm.vm;
							vmInfo.Summary = vm;
							vmInfo.GuestInfo = Call(host, user, password, port, s => s.GetGuestInfo(vm.vm));
						}
					}
					// An unknown guest returns null and nothing is cached, so the next call looks
					// it up again.
					if (vmInfo == null)
						return null;
					spec.entity = vmInfo.VmRef;
				}
				// All metrics of the catalogue's MetricId list are requested in one query, which
				// lets one cached result serve every indicator of the same entity.
				spec.metricId = Counters(host, user, password, port).MetricId;
				PerfEntityMetricBase[] metrics = Call(host, user, password, port, s => s.QueryPerf(new PerfQuerySpec[] { spec }));
				// Only the first entity of the reply is kept, and only when it is a
				// PerfEntityMetric; an empty reply yields a null metric, which is still cached.
				PerfEntityMetric metric = metrics.Length > 0 ? metrics[0] as PerfEntityMetric : null;
				info = new QueriedInformation(metric, vmInfo, spec);
				_Queried.Add(new QueriedInformation[] { info });
				return info;
			}
		}

		public List<float> GetStatsData(QueriedInformation queryInfo, PerfMetricCounter counter, TimeSpan span, PerfCounterInfoData counterData, SvServerNode server, int pfmInfID, bool isVM)
		{
			return GetStatsData(queryInfo, counterData, counterData.EsxPerformanceInfoData.PerfMetricInstance);
		}

		public List<float> GetStatsData(QueriedInformation queryInfo, CustomPerformanceInformation customPfm, TimeSpan span, PerfCounterInfoData counterData, SvServerNode server, int pfmInfID, bool isVM)
		{
			return GetStatsData(queryInfo, counterData, customPfm.InstanceName ?? "");
		}

		/// <summary>
		/// The samples of the counter's series; percentages come in hundredths.
		/// </summary>
		private static List<float> GetStatsData(QueriedInformation queryInfo, PerfCounterInfoData counterData, string instance)
		{
			List<float> values = new List<float>();
			foreach (PerfMetricSeries series in queryInfo.EntityMetric.value ?? new PerfMetricSeries[0])
			{
				PerfMetricIntSeries ints = series as PerfMetricIntSeries;
				// Series are skipped when they are not integer series, belong to another counter
				// key, or carry another instance; a null instance counts as the empty name.
				if (ints == null || ints.id.counterId != counterData.CounterInfo.key || (ints.id.instance ?? "") != instance)
					continue;
				// Percent counters arrive in hundredths, so 2534 becomes 25.34; values in other
				// units pass through unchanged.
				bool percent = counterData.CounterInfo.unitInfo != null && counterData.CounterInfo.unitInfo.key == "percent";
				foreach (long v in ints.value)
					values.Add(percent ? v / 100F : v);
			}
			// When not a single sample matches, the result is reported as missing data rather than
			// as an empty list.
			if (values.Count == 0)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
			return values;
		}
	}
}
