/*
 * Turns ESX performance queries for one virtual machine into timestamped RawData samples. The base
 * HostPerfDataProvider holds the server node, metric entity, gathering span and metric info, and
 * exposes the node's EsxAccessProvider; its GetData returns one zero sample.
 * EsxHostPerfDataProvider.GetData runs one VM query per call. Depending on the metric's
 * PerformanceIndexID, it then either reads counter statistics through the access provider or
 * computes a value from the VM's quick stats or guest disk data. Counter values are scaled per
 * counter and spread back in time by one gathering span per sample, and missing data or a zero or
 * NaN divisor raises DataAnalyzerException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VimApi;

namespace MireZa.Performance
{
    /// <summary>
    /// Base provider whose GetData subclasses override.
    /// </summary>
    public class HostPerfDataProvider
    {
        public HostPerfDataProvider(
            SvServerNode machine,
            PerformanceInformationEntity pfmInfEntity,
            TimeSpan gatheringSpan,
            PerformanceInformation pfmInfo)
        {
            Machine = machine;
            PfmEntity = pfmInfEntity;
            GatheringSpan = gatheringSpan;
            PfmInfo = pfmInfo;
        }

        public virtual RawData[] GetData()
        {
            // Placeholder sample with value 0, stamped with the current UTC time.
            RawData[] ret = { new RawData((float)0, System.DateTime.UtcNow) };
            return ret;
        }

        /// <summary>
        /// Has no storage of its own: it reads and writes Machine.EsxAccessProvider, so setting it
        /// changes the node.
        /// </summary>
        public EsxAccessProvider HostAccessProvider
        {
            get
            {
                return Machine.EsxAccessProvider;
            }
            set
            {
                Machine.EsxAccessProvider = value;
            }
        }

        /// <summary>
        /// Set once by the constructor. The ESX calls read the host address and account from
        /// Machine.VMManagerDetail.
        /// </summary>
        public SvServerNode Machine;
        public PerformanceInformationEntity PfmEntity;
        public TimeSpan GatheringSpan;
        public PerformanceInformation PfmInfo;
    }

    public class EsxHostPerfDataProvider : HostPerfDataProvider
    {
        public EsxHostPerfDataProvider(
            SvServerNode machine,
            PerformanceInformationEntity pfmInfEntity,
            TimeSpan gatheringSpan,
            PerformanceInformation pfmInfo)
            : base(machine, pfmInfEntity, gatheringSpan, pfmInfo)
        {
        }

        /// <summary>
        /// A null result is logged and turned into a DATA_MISS DataAnalyzerException, so every
        /// metric fails the same way when the query returns nothing.
        /// </summary>
        private QueriedInformation GetVirtualMachineQueriedInformation()
        {
            PerfQuerySpec pqs = HostAccessProvider.GetSpec(GatheringSpan, Machine, true);
            QueriedInformation queryInfo = HostAccessProvider.GetQueriedInformation(Machine.VMManagerDetail.VMServerIp,
                                                                         pqs,
                                                                         Machine.VMManagerDetail.VMServerAccount.UserName,
                                                                         Machine.VMManagerDetail.VMServerAccount.Password,
                                                                         ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort,
                                                                         Machine.VMUUID, Machine);

            if (queryInfo == null)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get queried information from esx:{0} failed due to return value is null for vm:{1}.",
                    Machine.VMManagerDetail.VMServerIp, ((Node)Machine).Name);
                throw new DataAnalyzerException(RmServer.ErrCannotCollectEsxPerfData,
                    DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
            }
            return queryInfo;
        }

        /// <summary>
        /// Fails with DATA_MISS when the query returned no entity metrics. Otherwise it looks up
        /// the counter description for this custom metric and passes it with the query to the
        /// access provider, which returns the values.
        /// </summary>
        private List<float> GetStatsData(QueriedInformation queryInfo, CustomPerformanceInformation customPfm)
        {
            if (queryInfo.EntityMetric == null)
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                                                DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
            }
            PerfCounterInfoData counterData = HostAccessProvider.GetCounterData(Machine.VMManagerDetail.VMServerIp,
                  Machine.VMManagerDetail.VMServerAccount.UserName,
                  Machine.VMManagerDetail.VMServerAccount.Password,
                  ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort,
                  customPfm);

            return HostAccessProvider.GetStatsData(queryInfo,
                                                   customPfm,
                                                   GatheringSpan,
                                                   counterData,
                                                   Machine, PfmInfo.ID, true);
        }

        /// <summary>
        /// Same steps as the custom overload, for a built-in PerfMetricCounter.
        /// </summary>
        private List<float> GetStatsData(QueriedInformation queryInfo, PerfMetricCounter counter)
        {
            if (queryInfo.EntityMetric == null)
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                                                DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
            }
            PerfCounterInfoData counterData = HostAccessProvider.GetCounterData(Machine.VMManagerDetail.VMServerIp,
                  Machine.VMManagerDetail.VMServerAccount.UserName,
                  Machine.VMManagerDetail.VMServerAccount.Password,
                  ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort,
                  counter);

            return HostAccessProvider.GetStatsData(queryInfo,
                                                   counter,
                                                   GatheringSpan,
                                                   counterData,
                                                   Machine, PfmInfo.ID, true);
        }

        /// <summary>
        /// The VM query runs before the type check, so custom and built-in metrics both depend on
        /// it.
        /// </summary>
        public override RawData[] GetData()
        {
            float v = 0;

            QueriedInformation queryInfo = GetVirtualMachineQueriedInformation();
            if (PfmEntity.Type == PerformanceInformationEntityType.PERFORMANCEINFORMATIONENTITY_TYPE_CUSTOM)
            {
                //カスタム監視情報
                return GetRawDatas(queryInfo, (CustomPerformanceInformation)PfmEntity);
            }
            
            // Counter-based built-in cases go through GetRawDatas and its scaling. The other cases
            // compute a single sample stamped with the query time.
            int pmid = (PfmEntity as BuiltinPerformanceInformation).PerformanceIndexID;

            switch (pmid)
            {
                //INDEXID 11 : cpu使用率（物理CPU使用率) 
                case 11:
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_USAGE_PERCENT);

                //INDEXID 12 : cpu使用率（物理CPU使用率) 
                case 12:
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_USAGE_MHZ);

                //INDEXID 13 : cpu使用率（VMの総MHz数に対する使用率）
                case 13:
                    if (queryInfo.VMInfo == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }

                    // The host CPU speed comes from a separate call that uses the same host
                    // address, account and port as the query.
                    float cpuMhz = HostAccessProvider.GetHostHardwareCpuMhz(
                          Machine.VMManagerDetail.VMServerIp,
                          Machine.VMManagerDetail.VMServerAccount.UserName,
                          Machine.VMManagerDetail.VMServerAccount.Password,
                          ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort,
                          GatheringSpan);

                    CheckDividend(cpuMhz);
                    // Percentage of the host CPU speed: overallCpuUsage 500 with cpuMhz 2000 gives
                    // 500 * 100 / 2000 = 25.
                    v = (float)queryInfo.VMInfo.Summary.quickStats.overallCpuUsage * (float)100 / cpuMhz;
                    return new RawData[] { new RawData(v, queryInfo.GatheredTime) };

                //INDEXID 14 : cpu使用率（数値化したVMのcpu使用率）
                case 14:
                    if (queryInfo.VMInfo == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }
                    v = queryInfo.VMInfo.Summary.quickStats.overallCpuUsage;
                    return new RawData[] { new RawData(v, queryInfo.GatheredTime) };

                //INDEXID 31 : Diskスループット（書き込みKB／秒＋読取りKB／秒） 
                case 31:
                    // Read and write values are added per sample, and the sum is scaled by the
                    // first counter only, WRITE_KBPS. For example, 10 + 6 gives 16 * 1024 = 16384.
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_WRITE_KBPS, PerfMetricCounter.IDX_READ_KBPS);

                case 32:
                    // The first counter has no case in CaculateData, so the summed request rates
                    // pass through unchanged.
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_DISK_READ_REQ_S, PerfMetricCounter.IDX_DICK_WRITE_REQ_S);

                //INDEXID 33 : Disk書き込みスループット（書き込みKB／秒） 
                case 33:
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_WRITE_KBPS);

                case 34:
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_DISK_READ_REQ_S);

                //INDEXID 35 : Disk読み取りスループット（読取りKB／秒） 
                case 35:
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_READ_KBPS);

                case 36:
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_DICK_WRITE_REQ_S);

                //INDEXID 37 : Disk使用量（B）
                case 37:
                    if (queryInfo.VMInfo == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }
                    if (queryInfo.VMInfo.GuestInfo.disk == null || queryInfo.VMInfo.GuestInfo.disk.Length == 0)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }
                    foreach (GuestDiskInfo gd in queryInfo.VMInfo.GuestInfo.disk)
                    {
                        v = v + (gd.capacity - gd.freeSpace);
                    }
                    // Capacity minus free space, summed over all disks, is divided by 1,048,576.
                    // One disk of 10,737,418,240 with 4,294,967,296 free gives 6,442,450,944 /
                    // 1,048,576 = 6144.
                    v = v / (1024 * 1024);
                    return new RawData[] { new RawData(v, queryInfo.GatheredTime) };

                //INDEXID 38 : Disk使用量（％）
                case 38:
                    if (queryInfo.VMInfo == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }
                    if (queryInfo.VMInfo.GuestInfo.disk == null || queryInfo.VMInfo.GuestInfo.disk.Length == 0)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }
                    // Totals are summed as long before the division. Capacity 200 and free space
                    // 50 across the disks give (200 - 50) * 100 / 200 = 75.
                    long capacity = 0;
                    long freeSpace = 0;
                    foreach (GuestDiskInfo gd in queryInfo.VMInfo.GuestInfo.disk)
                    {
                        capacity = capacity + gd.capacity;
                        freeSpace = freeSpace + gd.freeSpace;
                    }
                    // CheckDividend takes a float, so the long total is converted, and only an
                    // exact zero total is rejected.
                    CheckDividend(capacity);
                    v = (float)((float)(capacity - freeSpace) * 100 / (float)capacity);
                    return new RawData[] { new RawData(v, queryInfo.GatheredTime) };

                //INDEXID 51 : Disk遅延時間（ms） 
                case 51:
                    // Latencies are added per sample and pass through unscaled, because
                    // CaculateData returns READ_LATENCY values as they are.
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_DISK_READ_LATENCY, PerfMetricCounter.IDX_DISK_WRITE_LATENCY);

                //INDEXID 71 : メモリ使用率（MB）
                case 71:
                    // IDX_MEMORY_USAGE values are divided by 100, so 4523 becomes 45.23.
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_MEMORY_USAGE);

                //INDEXID 72 : メモリ使用率（MB）
                case 72:
                    // IDX_USED_MB values are divided by 1024, so 2048 becomes 2.
                    return GetRawDatas(queryInfo, PerfMetricCounter.IDX_USED_MB);

                //INDEXID 73 : メモリ使用率（HOST内のメモリに対してVMが使用しているメモリの割合）
                case 73:
                    if (queryInfo.VMInfo == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }

                    float memorySize = HostAccessProvider.GetHostHardwareMemorySize(
                          Machine.VMManagerDetail.VMServerIp,
                          Machine.VMManagerDetail.VMServerAccount.UserName,
                          Machine.VMManagerDetail.VMServerAccount.Password,
                          ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort,
                          GatheringSpan);

                    CheckDividend(memorySize);
                    // memorySize is divided by 1,048,576 before the ratio is taken: 8,589,934,592
                    // gives 8192, and hostMemoryUsage 2048 then yields 2048 * 100 / 8192 = 25. The
                    // zero check runs on memorySize before this division.
                    v = (float)queryInfo.VMInfo.Summary.quickStats.hostMemoryUsage *
                          (float)100 / ((float)memorySize / (float)(1024 * 1024));
                    return new RawData[] { new RawData(v, queryInfo.GatheredTime) };

                //INDEXID 74 : メモリ使用量（数値化したVMのメモリ使用量）
                case 74:
                    if (queryInfo.VMInfo == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData,
                            DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
                    }
                    v = queryInfo.VMInfo.Summary.quickStats.hostMemoryUsage;
                    return new RawData[] { new RawData(v, queryInfo.GatheredTime) };

                default:
                    // An ID with no case here is treated as not collected, and
                    // HostGatheringInstance then removes its regather entry.
                    throw new IgnoreErrorException();
            }
        }

        /// <summary>
        /// Custom values are not scaled. Each sample is stamped one gathering span earlier than the
        /// one before it: with a five-minute span and a query time of 10:00, the first three
        /// samples get 10:00, 9:55 and 9:50.
        /// </summary>
        private RawData[] GetRawDatas(QueriedInformation queriedInfo,
                                      CustomPerformanceInformation customPerformanceInformation)
        {
            List<float> statusDatas = GetStatsData(queriedInfo, customPerformanceInformation);
            List<RawData> rawDatas = new List<RawData>();
            DateTime gatheredTime = queriedInfo.GatheredTime;
            for (Int32 i = 0; i < statusDatas.Count; i++)
            {
                float percentage = statusDatas[i];
                rawDatas.Add(new RawData(percentage, gatheredTime));
                gatheredTime = gatheredTime - GatheringSpan;
            }
            return rawDatas.ToArray();
        }

        /// <summary>
        /// Timestamps samples the same way as the custom overload, with each value scaled by
        /// CaculateData for the counter.
        /// </summary>
        private RawData[] GetRawDatas(QueriedInformation queriedInfo, PerfMetricCounter counter)
        {
            List<float> statusDatas = GetStatsData(queriedInfo, counter);
            List<RawData> rawDatas = new List<RawData>();
            DateTime gatheredTime = queriedInfo.GatheredTime;
            for (Int32 i = 0; i < statusDatas.Count; i++)
            {
                float percentage = statusDatas[i];
                percentage = CaculateData(percentage, counter);
                rawDatas.Add(new RawData(percentage, gatheredTime));
                gatheredTime = gatheredTime - GatheringSpan;
            }
            return rawDatas.ToArray();
        }

        /// <summary>
        /// Fetches both counters separately and adds them index by index. The loop length comes
        /// from the first list, so the second must have at least as many entries; a shorter one
        /// makes its indexer throw ArgumentOutOfRangeException.
        /// </summary>
        private RawData[] GetRawDatas(QueriedInformation queriedInfo,
                                      PerfMetricCounter counter1,
                                      PerfMetricCounter counter2)
        {
            List<float> statusDatas1 = GetStatsData(queriedInfo, counter1);
            List<float> statusDatas2 = GetStatsData(queriedInfo, counter2);
            List<RawData> rawDatas = new List<RawData>();
            DateTime gatheredTime = queriedInfo.GatheredTime;
            for (Int32 i = 0; i < statusDatas1.Count; i++)
            {
                float percentage = statusDatas1[i] + statusDatas2[i];
                percentage = CaculateData(percentage, counter1);
                rawDatas.Add(new RawData(percentage, gatheredTime));
                gatheredTime = gatheredTime - GatheringSpan;
            }
            return rawDatas.ToArray();
        }

        /// <summary>
        /// Unit conversion keyed by counter: percentages are divided by 100, KB rates are
        /// multiplied by 1024, USED_MB is divided by 1024, and every other counter is returned
        /// unchanged.
        /// </summary>
        private float CaculateData(float ret, PerfMetricCounter counter)
        {
            switch (counter)
            {
                //使用率
                case PerfMetricCounter.IDX_USAGE_PERCENT:
                    return ret / 100;
                //使用率
                case PerfMetricCounter.IDX_MEMORY_USAGE:
                    return ret / 100;

                //KBPS
                case PerfMetricCounter.IDX_WRITE_KBPS:
                    return ret * 1024;
                case PerfMetricCounter.IDX_READ_KBPS:
                    return ret * 1024;
                //DISK遅延時間
                case PerfMetricCounter.IDX_DISK_READ_LATENCY:
                    return ret;
                case PerfMetricCounter.IDX_DISK_WRITE_LATENCY:
                    return ret;
                //メモリサイズ
                case PerfMetricCounter.IDX_USED_MB:
                    return ret / 1024;
                default:
                    return ret;
            }
        }

        /// <summary>
        /// Rejects a divisor that is NaN or exactly zero with a DATA_MISS DataAnalyzerException.
        /// Any other value passes, including negative numbers and infinity.
        /// </summary>
        protected void CheckDividend(float value)
        {
            //NaN or 0 checker
            if (float.IsNaN(value) || value == 0)
                throw new DataAnalyzerException(
                  RmServer.ErrIllegadPfmData,
                  DataAnalyzerErrorType.DATAANALYZER_ERROR_DATA_MISS);
        }
    }
}
