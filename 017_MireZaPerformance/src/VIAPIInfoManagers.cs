/*
 * Caches data from VimApi performance calls so later requests can reuse it. A host connection
 * record stays valid only inside the current gathering window. Query results are looked up by
 * interval, time range and optionally a virtual machine UUID. A static datastore table is shared
 * by all callers and prunes stale entries as summaries arrive. A counter table pairs each
 * configured ESX performance entry with the host's matching PerfCounterInfo and builds the metric
 * ids for those counters.
 */
using System;
using System.Collections.Generic;
using VimApi;

namespace MireZa.Performance
{
    public class HostConnectInfoManager
    {
        private HostConnectInfo hostConnectInfo;
        /// <summary>
        /// Set from DateTime.UtcNow by Set; Get compares it with the start of the current gathering
        /// window.
        /// </summary>
        private DateTime timeStamp; // UTC

        public void Set(HostConnectInfo hostConnectInfo)
        {
            this.hostConnectInfo = hostConnectInfo;
            this.timeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// Returns the cached record only if it was stored after the start of the current window.
        /// With a 5-minute span at 10:07, the window starts at 10:05, so a record stored at 10:06
        /// is returned and one stored at 10:04 gives null.
        /// </summary>
        public HostConnectInfo Get(TimeSpan gatheringSpan)
        {
            if (null == this.hostConnectInfo)
            {
                return null;
            }

            // A zero span would divide by zero in the window calculation below, so it yields null
            // instead.
            if (gatheringSpan == TimeSpan.Zero)
            {
                return null;
            }

            // Integer division of ticks rounds the current time down to a multiple of the span,
            // counted from DateTime's zero tick.
            if (new DateTime(DateTime.UtcNow.Ticks / gatheringSpan.Ticks * gatheringSpan.Ticks)
                  < this.timeStamp)
            {
                return this.hostConnectInfo;
            }

            return null;
        }

    }

    public class QueriedInformationManager
    {
        System.Collections.ArrayList QueryList;
        public QueriedInformationManager()
        {
            this.QueryList = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Any stored entry whose intervalId matches any incoming entry is dropped, whatever its
        /// time range or virtual machine, and then the whole batch is appended. Matches are
        /// collected first because removing from the ArrayList while enumerating it throws.
        /// </summary>
        public void Add(QueriedInformation[] queriedInfos)
        {
            var removeList = new System.Collections.Generic.List<QueriedInformation>();
            foreach (var info in queriedInfos)
            {
                foreach (QueriedInformation temp in this.QueryList)
                {
                    if (temp.QuerySpec.intervalId == info.QuerySpec.intervalId)
                    {
                        removeList.Add(temp);
                    }
                }
            }
            foreach (var remove in removeList)
            {
                this.QueryList.Remove(remove);
            }
            this.QueryList.AddRange(queriedInfos);
        }

        /// <summary>
        /// Guid.Empty selects host-level entries, which have no VMInfo; any other value selects
        /// entries for that virtual machine. The first match in insertion order wins. The UUID is
        /// compared case-sensitively against Guid's lower-case hyphenated text.
        /// </summary>
        public QueriedInformation Get(PerfQuerySpec spec, Guid vmUUID)
        {
            if(vmUUID.Equals(Guid.Empty))
            {
                foreach (QueriedInformation info in this.QueryList)
                {
                    if (null == info.VMInfo && CheckTime(spec, info.QuerySpec))
                        return info;
                }
            } else  {
                foreach (QueriedInformation info in this.QueryList)
                {
                    if (null != info.VMInfo &&
                         string.Compare(vmUUID.ToString(), info.VMInfo.Summary.config.uuid) == 0 &&
                         CheckTime(spec, info.QuerySpec))
                        return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Time ranges match only when intervalId, startTime and endTime are all exactly equal.
        /// </summary>
        private bool CheckTime(PerfQuerySpec spec, PerfQuerySpec targetSpec)
        {
            if (spec.intervalId == targetSpec.intervalId &&
                spec.startTime == targetSpec.startTime && spec.endTime == targetSpec.endTime)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A null VMInfo marks a host-level result, which is how QueriedInformationManager.Get tells
    /// the two kinds apart.
    /// </summary>
    public class QueriedInformation
    {
        public PerfEntityMetric EntityMetric;
        public PerfQuerySpec QuerySpec;
        public DateTime GatheredTime; // UTC
        public VirtualMachineInfo VMInfo;
        public QueriedInformation(PerfEntityMetric metric, VirtualMachineInfo vmInfo, PerfQuerySpec spec)
        {
            this.EntityMetric = metric;
            this.QuerySpec = spec;
            this.VMInfo = vmInfo;
            this.GatheredTime = DateTime.UtcNow;
        }
    }

    public class DatastoreInfoManager
    {
        /// <summary>
        /// Static, so one table is shared across the process. Locking it also guards
        /// LastMaintainanceDateTime.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DatastoreInfo> storageDic = new System.Collections.Generic.Dictionary<string, DatastoreInfo>();
        static DateTime LastMaintainanceDateTime = DateTime.UtcNow;
        /// <summary>
        /// Only updates entries that already exist; entries are created by Get. A null summary
        /// returns inside the lock before any maintenance sweep.
        /// </summary>
        public static void Set(DatastoreSummary summary)
        {
            ServiceRegistry.Service.WriteTrace("DatastoreInfoManager.Set [{0}]", true, System.Diagnostics.TraceLevel.Verbose, null == summary ? null : summary.datastore.Value);
            try
            {
                lock (storageDic)
                {
                    if (null == summary)
                        return;
                    if (storageDic.ContainsKey(summary.datastore.Value))
                    {
                        storageDic[summary.datastore.Value].Summary = summary;
                        storageDic[summary.datastore.Value].RefreshedTime = DateTime.UtcNow;
                    }
                    // TimeSpan(days, hours, minutes, seconds) makes the setting count hours. With
                    // 24, a sweep runs at most once per 24 hours, or immediately if the stored
                    // time is in the future after a clock change.
                    if (LastMaintainanceDateTime <
                            DateTime.UtcNow - new TimeSpan(0, ServiceRegistry.DefaultData.EsxDatastoreSummaryDeletingInterval, 0, 0)
                        || LastMaintainanceDateTime > DateTime.UtcNow)
                    {
                        ClearOldEntry();
                        LastMaintainanceDateTime = DateTime.UtcNow;
                    }
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("DatastoreInfoManager.Set", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// A missing id gets an empty placeholder with RefreshedTime at MinValue, so a later Set
        /// can fill it in. Callers hold the shared instance, so field updates made by Set are
        /// visible to them.
        /// </summary>
        public static DatastoreInfo Get(string id)
        {
            ServiceRegistry.Service.WriteTrace("DatastoreInfoManager.Get [{0}]", true, System.Diagnostics.TraceLevel.Verbose, id);
            try
            {
                // Allocated before taking the lock; it is discarded when the id already exists.
                DatastoreInfo info = new DatastoreInfo();

                lock (storageDic)
                {
                    if (!storageDic.ContainsKey(id))
                    {
                        storageDic.Add(id, info);
                        return info;
                    }
                    else
                    {
                        info = storageDic[id];
                    }
                }
                return info;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("DatastoreInfoManager.Get", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// Runs only from Set while the lock on storageDic is held. It removes entries refreshed
        /// longer ago than the interval or stamped in the future, including placeholders never
        /// filled by Set. Keys are gathered first because the dictionary cannot change while it is
        /// being enumerated.
        /// </summary>
        private static void ClearOldEntry()
        {
            ServiceRegistry.Service.WriteTrace("DatastoreInfoManager.ClearOldEntry", true, System.Diagnostics.TraceLevel.Verbose);
            try
            {
                System.Collections.ArrayList removeList = new System.Collections.ArrayList();
                foreach (string key in storageDic.Keys)
                {
                    DatastoreInfo info = storageDic[key];
                    if (info.RefreshedTime <
                            DateTime.UtcNow - new TimeSpan(0, ServiceRegistry.DefaultData.EsxDatastoreSummaryDeletingInterval, 0, 0)
                        || info.RefreshedTime > DateTime.UtcNow)
                    {
                        removeList.Add(key);
                    }
                }
                foreach (string key in removeList)
                {
                    storageDic.Remove(key);
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "DatastoreInfoEntry[{0}] is removed.", key);
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("DatastoreInfoManager.ClearOldEntry", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
    }
    public class DatastoreInfo
    {
        public DatastoreSummary Summary;
        /// <summary>
        /// MinValue marks an entry that Set has never refreshed.
        /// </summary>
        public DateTime RefreshedTime = DateTime.MinValue;
        public DatastoreInfo()
        {
        }
        public DatastoreInfo(DatastoreSummary summary, DateTime refreshed)
        {
            this.RefreshedTime = refreshed;
            this.Summary = summary;
        }
    }

    public class PerfCounterInfoDataManager
    {
        public System.Collections.ArrayList PerfCounterInfoDatas;
        public PerfMetricId[] MetricId;
        public PerfCounterInfoDataManager()
        {
            this.PerfCounterInfoDatas = new System.Collections.ArrayList();
        }

        /// <summary>
        /// For each configured entry, takes the first host counter whose group, name and unit keys
        /// match and whose rollup and stats enum names match. That pair is stored, and a metric id
        /// with the counter key and the configured instance is added. MetricId is sized to all
        /// configured entries but filled in match order. With three configured and two matched,
        /// slots 0 and 1 are set and slot 2 stays null.
        /// </summary>
        public void Init(PerfCounterInfo[] counterInfo)
        {
            this.MetricId = new PerfMetricId[ServiceRegistry.EsxPfmData.EsxPerformanceInformationDatas.Length];
            int index = 0;

            foreach (var esxPerfData in ServiceRegistry.EsxPfmData.EsxPerformanceInformationDatas)
            {

                foreach (var counter in counterInfo)
                {
                    if(
                        esxPerfData.CounterKey.GroupInfo == counter.groupInfo.key &&
                        esxPerfData.CounterKey.NameInfo == counter.nameInfo.key &&
                        esxPerfData.CounterKey.UnitInfo == counter.unitInfo.key &&
                        esxPerfData.CounterKey.RollupType == counter.rollupType.ToString() &&
                        esxPerfData.CounterKey.StatsType == counter.statsType.ToString()
                      )
                    {

                        PerfCounterInfoData data = new PerfCounterInfoData();
                        data.EsxPerformanceInfoData = esxPerfData;
                        data.CounterInfo = counter;
                        this.PerfCounterInfoDatas.Add(data);

                        var id = new PerfMetricId();
                        id.counterId = counter.key;
                        id.instance = esxPerfData.PerfMetricInstance;
                        this.MetricId[index++] = id;

                        // Stops at the first matching counter, so one configured entry yields at
                        // most one pair.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over the pairs built by Init, so Init must run first. Throws
        /// ArgumentException when no pair has the requested counter.
        /// </summary>
        public PerfCounterInfoData Find(PerfMetricCounter counter)
        {
            foreach (PerfCounterInfoData data in this.PerfCounterInfoDatas)
            {
                if (data.EsxPerformanceInfoData.PerfMetricCounter == counter)
                    return data;
            }
            throw new ArgumentException(RmServer.ErrCounterInfoNotFound);
        }
    }
    public class PerfCounterInfoData
    {
        public EsxPerformanceInformationData EsxPerformanceInfoData;
        public PerfCounterInfo CounterInfo;
    }
    /// <summary>
    /// Type names such as VirtualMachine and Folder are capitalized, and property names such as
    /// summary and childEntity are lower-case. ResourcePool and resourcePool are separate constants
    /// that differ only in case.
    /// </summary>
    public class VIAPIClassName
    {
        public const string VirtualMachine = "VirtualMachine";
        public const string summary = "summary";
        public const string guest = "guest";
        public const string name = "name";
        public const string Datacenter = "Datacenter";
        public const string vmFolder = "vmFolder";
        public const string hostFolder = "hostFolder";
        public const string ComputeResource = "ComputeResource";
        public const string ResourcePool = "ResourcePool";
        public const string resourcePool = "resourcePool";
        public const string host = "host";
        public const string Folder = "Folder";
        public const string childEntity = "childEntity";
    }
}
