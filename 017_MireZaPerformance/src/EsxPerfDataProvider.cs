/*
 * Collects VMware ESX host metrics for one server and one performance entry and returns them as
 * timestamped RawData arrays. A caller constructs it, calls InitTime to set the gathering span,
 * then calls GetRawData, which dispatches on the entry. Custom datastore counters and the disk and
 * memory indexes are computed from host and datastore summaries fetched through the server's
 * EsxAccessProvider. CPU, network and other custom counters query historical statistics and
 * convert each sample. Datastore summaries are reused from DatastoreInfoManager while they are
 * fresh, and failures to reach the host or read its data surface as DataAnalyzerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using MireZa.JobManagement;
using VimApi;
using MireZa.Client;

namespace MireZa.Performance
{
    /// <summary>VmwareESXサーバ用パフォーマンス収集クラス</summary>
    public class EsxPerfDataProvider
    {
        #region "フィールド"

        /// <summary>サーバ情報</summary>
        public SvServerNode Server;
        /// <summary>パフォーマンス情報エンティティ</summary>
        public PerformanceInformationEntity PfmEntity;
        /// <summary>取得基準時刻</summary>
        public DateTime BaseTime;
        /// <summary>取得期間</summary>
        public TimeSpan GatheringSpan;

        /// <summary>
        /// Its ID is passed along with each statistics conversion request.
        /// </summary>
        public PerformanceInformation PfmInfo;
        #endregion

        #region "コンストラクタ"
        /// <summary>データのプロバイダークラスの新しいインスタンスを初期化します。</summary>
        /// <param name="server">レスポンスタイム取得の対象サーバ</param>
        /// <param name="pfmInfEntity">パフォーマンス情報エンティティ</param>
        public EsxPerfDataProvider(SvServerNode server, PerformanceInformationEntity pfmInfEntity, PerformanceInformation pfmInfo)
        {
            // Stamps the server's identifier onto its EsxAccessProvider, so the server and its
            // provider must be non-null before construction.
            Server = server;
            PfmEntity = pfmInfEntity;
            Server.EsxAccessProvider.Identifier = server.Identifier;
            PfmInfo = pfmInfo;
        }
        #endregion

        #region "メソッド"

        /// <summary>
        /// Must run before GetRawData: GatheringSpan drives the statistics query window, the
        /// datastore refresh and the spacing of returned timestamps, and while it is still zero
        /// every returned sample carries the same time.
        /// </summary>
        public void InitTime(DateTime baseTime, TimeSpan gatheringSpan)
        {
            BaseTime = baseTime;
            GatheringSpan = gatheringSpan;
        }//InitTime(DateTime baseTime, TimeSpan gatheringSpan)End

        // 接続先設定情報で指定された接続先のESXサーバからホスト情報を取得する
        private HostConnectInfo GetHostConnectInfo(TimeSpan span)
        {
            // Requests host information covering the given span; a null answer means the host
            // could not be read and stops collection.
            HostConnectInfo hostInfo;
            hostInfo = Server.EsxAccessProvider.GetHostConnectInfo(Server.AccessName, Server.Account.UserName, Server.Account.Password, ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort, span);
            if (hostInfo == null)
            {
                throw new DataAnalyzerException(RmServer.ErrCannotCollectEsxPerfData, DataAnalyzerErrorType.Client);
            }
            return hostInfo;
        }
        private HostConnectInfo GetHostConnectInfo()
        {

            // Same lookup as the overload above but with a zero span, used after a datastore
            // refresh to re-read the host's current datastores.
            HostConnectInfo hostInfo;
            hostInfo = Server.EsxAccessProvider.GetHostConnectInfo(Server.AccessName, Server.Account.UserName, Server.Account.Password, ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort, TimeSpan.Zero);
            if (hostInfo == null)
            {
                throw new DataAnalyzerException(RmServer.ErrCannotCollectEsxPerfData, DataAnalyzerErrorType.Client);
            }
            return hostInfo;
        }
        //統計情報データの変換メソッド
        private List<float> GetStatsData(QueriedInformation queryInfo, CustomPerformanceInformation customPfm)
        {
            // Statistics can only be converted when the query returned metric data for the entity;
            // without it the sample is treated as invalid.
            if (queryInfo.EntityMetric == null)
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
            }
            // Fetches the counter's metadata first, since the conversion call needs it alongside
            // the query result and the gathering span.
            PerfCounterInfoData counterData = Server.EsxAccessProvider.GetCounterData(Server.AccessName, Server.Account.UserName, Server.Account.Password, ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort, customPfm);
            return Server.EsxAccessProvider.GetStatsData(queryInfo, customPfm, GatheringSpan, counterData, Server, PfmInfo.ID, false);
        }
        //統計情報データの変換メソッド
        private List<float> GetStatsData(QueriedInformation queryInfo, PerfMetricCounter counter)
        {
            if (queryInfo.EntityMetric == null)
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
            }
            // Same steps as the custom-counter overload, but for one of the built-in counters.
            PerfCounterInfoData counterData = Server.EsxAccessProvider.GetCounterData(Server.AccessName, Server.Account.UserName, Server.Account.Password, ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort, counter);
            return Server.EsxAccessProvider.GetStatsData(queryInfo, counter, GatheringSpan, counterData, Server, PfmInfo.ID, false);
        }

        /// <summary>取得に必要な統計情報の条件を収録する情報クラスオブジェクトを取得します。</summary>
        /// <returns>統計情報取得の条件情報を入手します。</returns>
        /// <remarks>当メソッドはキャッシュを行いません。</remarks>
        private QueriedInformation GetQueriedInformation()
        {
            PerfQuerySpec query;

            // Builds a query spec covering GatheringSpan for this server, then runs it against the
            // host.
            query = Server.EsxAccessProvider.GetSpec(GatheringSpan, Server, false);
            QueriedInformation qinf = Server.EsxAccessProvider.GetQueriedInformation(Server.AccessName, query, Server.Account.UserName, Server.Account.Password, ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort, Guid.Empty, Server);


            if(qinf == null)
            {
                // Logs the server as 'name(IP)' before failing so the host can be identified in
                // the trace.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get queried information from esx:{0} failed due to return value is null.", Server.Name + "(" + Server.IPAddress + ")");
                throw new DataAnalyzerException(RmServer.ErrCannotCollectEsxPerfData, DataAnalyzerErrorType.Client);
            }
            return qinf;
        }
        //保有ストレージ情報の一つを取得します。
        private DatastoreSummary GetDatastore(string id)
        {
            try
            {
                DatastoreSummary sum = null;
                // Looks up the cached entry for this datastore id and locks it, so callers holding
                // the same entry refresh it one at a time.
                var info = DatastoreInfoManager.Get(id);
                lock (info)
                {
                    // A cached summary is reused only when it was refreshed within the last
                    // EsxRefreshDatastoreInterval milliseconds and its time is not ahead of now;
                    // with 60000, a summary refreshed 30 seconds ago is returned and one from 90
                    // seconds ago is refreshed.
                    if (info != null && info.Summary != null
                        && info.RefreshedTime >= DateTime.UtcNow - new TimeSpan(0, 0, 0, 0, ServiceRegistry.DefaultData.EsxRefreshDatastoreInterval)
                        && info.RefreshedTime <= DateTime.UtcNow)
                    {
                        return info.Summary;
                    }
                    // Otherwise asks the host to refresh this datastore, re-reads the host's
                    // datastore list and picks the entry whose id matches.
                    Server.EsxAccessProvider.RefreshDatastore(Server.AccessName, Server.Account.UserName, Server.Account.Password, ServiceRegistry.DefaultData.VISdkSetting.VIWebServicePort, GatheringSpan, id);
                    HostConnectInfo hostInfo = GetHostConnectInfo();
                    foreach (var datastore in hostInfo.datastore)
                    {
                        if (datastore.summary.datastore.Value == id)
                        {
                            sum = datastore.summary;
                            break;
                        }
                    }
                    // An id the host no longer reports fails here, so callers never receive a null
                    // summary from this method.
                    if (sum == null)
                    {
                        throw new DataAnalyzerException(RmServer.ErrCannotCollectEsxPerfData, DataAnalyzerErrorType.Client);
                    }
                    // Stores the fresh summary so later calls within the interval skip the host
                    // round trip.
                    DatastoreInfoManager.Set(sum);
                }
                return sum;
            }
            catch (Exception ex)
            {
                // Logs and rethrows with 'throw;' so the original exception and stack trace reach
                // the caller unchanged.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get Esx datastore failure. {0}", ex.Message);
                throw;
            }
        }

        /// <summary>データの取得処理を行います。</summary>
        /// <returns></returns>
        public RawData[] GetRawData()
        {
            float usage = 0;

            QueriedInformation queryInfo = null;
            HostConnectInfo hostInfo = null;

            // Custom counters bypass the index switch entirely; every other entry is cast to
            // LinuxPerformanceInformation below.
            if (PfmEntity.Type == PerformanceInformationEntityType.Custom)
            {
                //カスタムカウンタの場合
                CustomPerformanceInformation customCounter = (CustomPerformanceInformation)PfmEntity;

                string counterNameRollTypeStr = customCounter.CounterName;
                bool exist = false;

                // A custom counter counts as registered when its category matches GroupInfo and
                // its name equals NameInfo plus the rollup type in parentheses; NameInfo
                // 'datastore.free' with rollup 'latest' must match 'datastore.free (latest)'.
                foreach (CustomEsxCounter item1 in ServiceRegistry.CustomEsxCounterData.CustomEsxCounters)
                {
                    if (item1.GroupInfo == customCounter.CategoryName &&
                        item1.NameInfo + " (" + item1.RollupType + ")" == counterNameRollTypeStr)
                    {
                        exist = true;
                        break;
                    }
                }

                // Only registered counters in the 'datastore' category are answered from datastore
                // summaries; unregistered counters and other categories go to the statistics
                // query.
                if (exist)
                {
                    switch (customCounter.CategoryName)
                    {
                        case "datastore":
                            return GetDatastoreData(customCounter);
                        default:
                            break;
                    }
                }
                queryInfo = GetQueriedInformation();
                return GetRawDatas(queryInfo, (CustomPerformanceInformation)PfmEntity);
            }
            // Each case maps a fixed index either to a statistics query over one or two counters
            // or to a value computed from the host's current summary.
            switch (((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID)
            {
                case (int)ESXPerformanceIndex.CPU_PERCENT:    // CPU使用状況   使用率
                    queryInfo = GetQueriedInformation();
                    // CPU percent is read from the CpuWaitTimes counter and scaled by
                    // CaculateData.
                    return GetRawDatas(queryInfo, PerfMetricCounter.CpuWaitTimes);

                // These two indexes are rejected with IgnoreErrorException instead of producing
                // data.
                case (int)ESXPerformanceIndex.CPU_USED_PERCENT:
                case (int)ESXPerformanceIndex.CPU_IDLE_PERCENT:
                    //Ignore bug no.307.
                    throw new IgnoreErrorException();

                case (int)ESXPerformanceIndex.CPU_USED_MHZ:    // CPU消費Mhz  Used
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.Used);

                case (int)ESXPerformanceIndex.NET_PACKET_LOSS:
                    queryInfo = GetQueriedInformation();
                    // The two-counter overload adds the receive and send series sample by sample.
                    return GetRawDatas(queryInfo, PerfMetricCounter.ReceivingPacketLoss, PerfMetricCounter.SendingPacketLoss);

                case (int)ESXPerformanceIndex.NET_PACKETS:
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.PacketsReceived, PerfMetricCounter.PacketsTransmitted);

                case (int)ESXPerformanceIndex.NET_RECEIVING_PACKET_LOSS:
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.ReceivingPacketLoss);

                case (int)ESXPerformanceIndex.NET_PACKETS_RECEIVED:
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.PacketsReceived);

                case (int)ESXPerformanceIndex.NET_SENDING_PACKET_LOSS:
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.SendingPacketLoss);

                case (int)ESXPerformanceIndex.NET_PACKETS_TRANSMITTED:
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.PacketsTransmitted);

                case (int)ESXPerformanceIndex.DISK_AVAILABLE_KB:    // Disk      使用量(KB) 
                    hostInfo = GetHostConnectInfo(GatheringSpan);
                    // A host with no datastores has no free space to report, so the sample fails
                    // instead of returning zero.
                    if (hostInfo.datastore == null || hostInfo.datastore.Length == 0)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "EsxPerfDataProvider.GetData {0}", "The VMware ESX Server does not have persistent storage.");
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
                    }
                    foreach (HostDatastoreConnectInfo info in hostInfo.datastore)
                    {
                        // Each summary comes through GetDatastore, so a fresh cached summary is
                        // reused instead of querying the host again.
                        DatastoreSummary sum = GetDatastore(info.summary.datastore.Value);
                        if (sum != null)
                        {
                            usage += sum.freeSpace;
                        }
                    }
                    // The summed free space is divided by 1048576; two datastores with 1073741824
                    // free each give 2147483648 / 1048576 = 2048.
                    usage = usage / 1048576;
                    return new RawData[] { new RawData(usage, DateTime.UtcNow) };
                case (int)ESXPerformanceIndex.DISK_AVAILABLE_PERCENT:   // Disk      使用量(%) 
                    hostInfo = GetHostConnectInfo(GatheringSpan);
                    long total = 0, free = 0;
                    if (hostInfo.datastore == null || hostInfo.datastore.Length == 0)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "EsxPerfDataProvider.GetData {0}", "The VMware ESX Server does not have persistent storage.");
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
                    }
                    foreach (HostDatastoreConnectInfo info in hostInfo.datastore)
                    {
                        DatastoreSummary sum = GetDatastore(info.summary.datastore.Value);
                        if (sum != null)
                        {
                            total += sum.capacity;
                            free += sum.freeSpace;
                        }
                    }
                    // A total capacity of zero would make the percentage a division by zero, so it
                    // fails the sample.
                    if (float.IsNaN((float)total) || total == 0)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
                    }
                    // Example: 300 free out of 1000 capacity across all datastores gives 30; the
                    // result is capped at 100.
                    usage = free * 100f / total;
                    if (usage > 100)
                    {
                        usage = 100;
                    }
                    return new RawData[] { new RawData(usage, DateTime.UtcNow) };

                case (int)ESXPerformanceIndex.NET_TOTAL_KB:    // Network   送受信
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.Received, PerfMetricCounter.Transmitted);

                case (int)ESXPerformanceIndex.NET_RECEIVED_KB:    // Network   受信 Received
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.Received);

                case (int)ESXPerformanceIndex.NET_TRANSMITTED_KB:    // Network   送信 Transmitted
                    queryInfo = GetQueriedInformation();
                    return GetRawDatas(queryInfo, PerfMetricCounter.Transmitted);

                case (int)ESXPerformanceIndex.MEM_AVAILABLE_KB:    // Memory 空き容量
                    //Total Available memory
                    hostInfo = GetHostConnectInfo(GatheringSpan);
                    // memorySize is divided by 1048576 before overallMemoryUsage is subtracted;
                    // 8589934592 gives 8192, and with usage 3000 the result is 5192, floored at 0.
                    var totalMemKb = hostInfo.host.hardware.memorySize;
                    var overallMemoryUsage = hostInfo.host.quickStats.overallMemoryUsage;
                    usage = ( totalMemKb  / (1024 * 1024f))  - overallMemoryUsage;
                    if(usage < 0) usage = 0;
                    return  new RawData[]{new RawData(usage, DateTime.UtcNow)};


                case (int)ESXPerformanceIndex.MEM_AVAILABLE_PERCENT:    // Memory 空き率
                    hostInfo = GetHostConnectInfo(GatheringSpan);
                    long targetMemKb = hostInfo.host.hardware.memorySize;
                    long overallMemUsage = hostInfo.host.quickStats.overallMemoryUsage;
                    // A zero memory size would divide by zero in the percentage, so it fails the
                    // sample.
                    if (float.IsNaN(targetMemKb) || targetMemKb == 0)
                    {
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
                    }
                    // Example: memorySize 8589934592 gives 8192; with usage 2048 the result is
                    // (8192 - 2048) * 100 / 8192 = 75, then clamped to 0..100.
                    usage = ((targetMemKb / (1024 * 1024f)) - overallMemUsage) * 100 / (targetMemKb / (1024 * 1024f));
                    if (usage > 100)
                    {
                        usage = 100;
                    }
                    else if (usage < 0)
                    {
                        usage = 0;
                    }

                    return new RawData[] { new RawData(usage, DateTime.UtcNow) };

                default:
                    // Any index not listed above is rejected as an invalid performance ID.
                    throw new ArgumentException(RmServer.ErrIllegalPfmInfID);
            }
        }/*　GetData()　End */

        /// <summary>カスタムパフォーマンス情報を取得します。</summary>
        /// <param name="queriedInfo">問い合わせ済み情報</param>
        /// <returns>カスタムパフォーマンス情報</returns>
        private RawData[] GetRawDatas(QueriedInformation queriedInfo, CustomPerformanceInformation customPerformanceInformation)
        {
            // Custom counter values are returned as GetStatsData converted them, without the
            // per-counter scaling applied to built-in counters.
            var list = GetStatsData(queriedInfo, customPerformanceInformation);

            List<RawData> rslt = new List<RawData>();

            // Samples are stamped newest first: the first value gets GatheredTime and each
            // following one GatheringSpan earlier, so with a 5-minute span three values get T, T -
            // 5 min and T - 10 min.
            DateTime targetTime = queriedInfo.GatheredTime;
            for (int i = 0; i < list.Count; i++)
            {
                var d = list[i];
                rslt.Add(new RawData(d, targetTime));

                targetTime -= GatheringSpan;
            }
            return rslt.ToArray();
        }

        /// <summary>パフォーマンス情報を取得します。</summary>
        /// <param name="queryInfo">問い合わせ情報</param>
        /// <param name="counter">パフォーマンスカウンタ</param>
        /// <returns>パフォーマンス情報</returns>
        private RawData[] GetRawDatas(QueriedInformation queryInfo, PerfMetricCounter counter)
        {
            var list = GetStatsData(queryInfo, counter);

            List<RawData> rslt = new List<RawData>();

            DateTime targetTime = queryInfo.GatheredTime;
            for (int i = 0; i < list.Count; i++)
            {
                var d = list[i];
                // Each value is scaled for its counter before it is stamped, using the same
                // newest-first times as the custom overload.
                d = CaculateData(d, counter);
                rslt.Add(new RawData(d, targetTime));

                targetTime -= GatheringSpan;
            }
            return rslt.ToArray();
        }
        /// <summary>パフォーマンス情報を取得します。</summary>
        /// <param name="queryInfo">問い合わせ情報</param>
        /// <param name="counter1">比較対象1のパフォーマンスカウンタ</param>
        /// <param name="counter2">比較対象2のパフォーマンスカウンタ</param>
        /// <returns>パフォーマンス情報</returns>
        private RawData[] GetRawDatas(QueriedInformation queryInfo, PerfMetricCounter counter1, PerfMetricCounter counter2)
        {
            var list1 = GetStatsData(queryInfo, counter1);
            var list2 = GetStatsData(queryInfo, counter2);

            List<RawData> rslt = new List<RawData>();

            DateTime targetTime = queryInfo.GatheredTime;
            // Pairs samples by index over the length of the first list, so the second list must be
            // at least as long or indexing throws.
            for (int i = 0; i < list1.Count; i++)
            {
                var d = list1[i] + list2[i];
                // Scaling follows counter1 only; for NET_TOTAL_KB the summed Received and
                // Transmitted value is multiplied by 1024, while summed packet counts pass through
                // unchanged.
                d = CaculateData(d, counter1);
                rslt.Add(new RawData(d, targetTime));

                targetTime -= GatheringSpan;
            }
            return rslt.ToArray();
        }

        /// <summary>データ計算を行います。</summary>
        /// <param name="ret">取得データ</param>
        /// <param name="counter">カウンター名</param>
        /// <returns>計算後データ</returns>
        private float CaculateData(float ret, PerfMetricCounter counter)
        {
            switch (counter)
            {
                // CpuWaitTimes is divided by 100 and capped at 100: 4500 becomes 45 and 12345
                // becomes 100.
                case PerfMetricCounter.CpuWaitTimes:
                    ret /= 100;
                    return ret > 100 ? 100 : ret;

                // The packet-loss and Received/Transmitted counters are multiplied by 1024; every
                // other counter returns unchanged.
                case PerfMetricCounter.ReceivingPacketLoss:
                    return ret * 1024;

                case PerfMetricCounter.SendingPacketLoss:
                    return ret * 1024;

                case PerfMetricCounter.Received:
                    return ret * 1024;

                case PerfMetricCounter.Transmitted:
                    return ret * 1024;

                default:
                    return ret;
            }

        }
        /// <summary>
        /// Answers a registered datastore counter either for one datastore named by InstanceName
        /// or, when that is blank, summed over all of the host's datastores.
        /// </summary>
        private RawData[] GetDatastoreData(CustomPerformanceInformation customPerfInfo)
        {
            HostConnectInfo hostInfo = GetHostConnectInfo(GatheringSpan);
            if (hostInfo.datastore == null || hostInfo.datastore.Length == 0)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "EsxPerfDataProvider.GetData {0}", "The VMware ESX Server does not have persistent storage.");
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.Client);
            }
            // Starts at 0, so it stays non-null and .Value below does not throw.
            float? usage = 0;

            string counterName = customPerfInfo.CounterName;
            string instanceName = customPerfInfo.InstanceName;

            if (string.IsNullOrWhiteSpace(instanceName))
            {
                foreach (var datastore in hostInfo.datastore)
                {
                    DatastoreSummary sum = GetDatastore(datastore.summary.datastore.Value);
                    usage += CalulateDatastoreData(counterName, sum);
                }
            }
            else
            {
                // A named instance is looked up by datastore id, so an id the host does not report
                // fails in GetDatastore.
                DatastoreSummary sum = GetDatastore(instanceName);
                usage += CalulateDatastoreData(counterName, sum);
            }

            // Divides by 1073741824; a datastore.size of 536870912000 gives 500.
            usage = usage / (1024 * 1024 * 1024);
            return new RawData[] { new RawData(usage.Value, DateTime.UtcNow) };
        }

        private float CalulateDatastoreData(string counter, DatastoreSummary summary)
        {
            string counterName = string.Empty;
            // Turns the 'NameInfo (RollupType)' string back into NameInfo using the first matching
            // registered counter, regardless of category; no match leaves an empty name, which
            // falls to the default.
            foreach (var item in ServiceRegistry.CustomEsxCounterData.CustomEsxCounters)
            {
                if (item.NameInfo + " (" + item.RollupType + ")" == counter)
                {
                    counterName = item.NameInfo;
                    break;
                }
            }
            // Example: capacity 1000 and free 400 give 400 for free, 600 for usage and 1000 for
            // size; any other name contributes 0.
            switch (counterName)
            {
                case "datastore.free":
                    return summary.freeSpace;
                case "datastore.usage":
                    return summary.capacity - summary.freeSpace;
                case "datastore.size":
                    return summary.capacity;
                default:
                    return 0;
            }


        }

        #endregion
    }

}
