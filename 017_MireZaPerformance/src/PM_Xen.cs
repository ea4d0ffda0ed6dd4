/*
 * Reads host-level CPU, storage, memory and network values from XenServer through XenAPI, and
 * manages the sessions used to read them. Each provider class overrides GetPerformanceData: it
 * takes a session and host reference, queries data sources or storage records, and converts the
 * result by the entity's PerformanceIndexID into a RawData stamped with UTC time.
 * XenAccessProvider connects per server, resolves the host reference from an IP address or DNS
 * name, and caches the host's data source list, which the CPU and network providers filter by
 * regex. Sessions come from the XenSessionManager singleton, which pools them under a key built
 * from host, port, user and password. A self-rearming hourly timer logs out and drops pooled
 * sessions not validated within the last hour, and XenApiUtilities turns XenAPI failures into
 * messages.
 */
using System;
using System.Threading;
using MireZa;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using XenAPI;

namespace MireZa.Performance
{
    /// <summary>
    /// XenホストのCPU使用率を取得するクラス
    /// </summary>
    public class XenHostCpuUsage : XenPerfDataProvider
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="server">ターゲットサーバ</param>
        /// <param name="pfmInf">PfmInTaskThread</param>
        /// <param name="pfmInfEntity">パフォーマンス情報エンティティ</param>
        public XenHostCpuUsage(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            :base(server, pfmInf, pfmInfEntity)
        {
        }
        /// <summary>
        /// データ収集
        /// </summary>
        /// <param name="xenSession">対象XenSession</param>
        /// <param name="currentHostRef">対象XenServerRef</param>
        /// <returns>パフォーマンス情報</returns>
        public override RawData GetPerformanceData(SysmonXenSession xenSession, XenRef<Host> currentHostRef)
        {
            // Logs method entry with true; the finally block logs the matching exit with false,
            // even when an exception escapes.
            ServiceRegistry.Service.WriteTrace("XenHostCPUUsage.GetPerformanceData", true, System.Diagnostics.TraceLevel.Verbose);
            int cpuNum = 0;
            double utilization = 0;
            string dataSource = string.Empty;
            try
            {
                RawData rawData = new RawData();
                // Anchored and case-insensitive, so labels such as "cpu0" or "CPU12" match, while
                // "cpu_avg" or "cpu0_x" do not.
                Regex regex = new Regex(@"^cpu\d+$", RegexOptions.IgnoreCase);
                foreach (Data_source dsitem in this.Server.XenAccessProvider.DataSourceList)
                {
                    // Each matching source is queried live from the host, and its value is added
                    // to a running sum that is averaged below.
                    if (regex.IsMatch(dsitem.name_label))
                    {
                        // Holds the label being queried, so a XenAPI Failure thrown by that query
                        // can report which data source failed.
                        dataSource = dsitem.name_label;
                        utilization += Host.query_data_source(xenSession, currentHostRef, dsitem.name_label);
                        cpuNum++;
                    }
                }
                // No per-CPU source means nothing to average; throwing here also keeps the
                // division by cpuNum below away from zero.
                if (cpuNum == 0)
                {
                    throw new DataAnalyzerException(RmServer.ErrCannotCollectXenPerfData, DataAnalyzerErrorType.Other);
                }

                switch (this.PfmEntity.PerformanceIndexID)
                {
                    case 1: //平均CPU使用率
                        // Mean of the summed values times 100; for example, four sources reading
                        // 0.2, 0.4, 0.6 and 0.8 sum to 2.0, giving 2.0*100/4 = 50.
                        rawData.Data = (float)(utilization * 100 / cpuNum);
                        break;

                    case 4: // 総使用周波数
                        // When the PVM resources are not reflected, this index is not computed; a
                        // warning is logged and IgnoreErrorException is thrown instead.
                        if (!ServiceRegistry.Resources.PvmResource.GetPvmResources().IsReflected)
                        {
                            ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Warning, "XenHostCpuUsage.GetData IsReflected:false PerformanceIndexId:4");
                            throw new IgnoreErrorException();
                        }
                        try
                        {
                            // CPU count times clock times average percent over 100. TrimEnd strips
                            // any trailing characters found in the unit string, not an exact
                            // suffix. For example, count "8", clock 2400 and 50% give
                            // 8*2400*50/100 = 9600.
                            rawData.Data = long.Parse(Server.Summary[RmServer.PvmServerCpuNum]) *
                                           long.Parse(Server.Summary[RmServer.PvmServerCpuClock].TrimEnd(RmServer.PvmCpuClockUnit.ToCharArray())) *
                                           (float)(utilization * 100 / cpuNum) / 100.0F;
                        }
                        catch(Exception ex)
                        {
                            // A missing Summary key, a parse error or an overflow all end here and
                            // are rethrown as the PVM-information error, with the original message
                            // only in the log.
                            ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "XenHostCpuUsage.GetData {0}", ex.Message);
                            throw new DataAnalyzerException(RmServer.ErrHaveNoInfoFromPVM, DataAnalyzerErrorType.Other);
                        }
                        break;
                }

                rawData.Time = DateTime.UtcNow;

                return rawData;
            }
            catch (Failure f)
            {
                // Attaches the last data source label before rethrowing; CreateErrorMessage later
                // appends every Data entry to the message text.
                f.Data.Add("DataSource", dataSource);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("XenHostCPUUsage.GetPerformanceData", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
    }

    public class XenHostDiskUsage : XenPerfDataProvider
    {
        public XenHostDiskUsage(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
        }

        public override RawData GetPerformanceData(SysmonXenSession xenSession, XenRef<Host> currentHostRef)
        {
            ServiceRegistry.Service.WriteTrace("XenDiskUsage.GetPerformanceData", true, System.Diagnostics.TraceLevel.Verbose);
            RawData rawData = new RawData();
            try
            {
                float physicalUtilisation = 0;
                float physicalSize = 0;
                List<XenRef<PBD>> pbds = null;
                // Lists the host's PBD references; the storage repositories behind them supply the
                // size figures summed below.
                pbds = Host.get_PBDs(xenSession, currentHostRef);
                // PBDsがnullもしくはcountが0の場合は処理を終了
                if (pbds == null || pbds.Count == 0)
                {
                    ServiceRegistry.Service.WriteLine(
                        System.Diagnostics.TraceLevel.Error,
                        RmServer.LoggingErrorMessageFormatString,
                        "XenDiskUsage.GetPerformanceData (Can't Get pbdRefs)",
                        RmServer.ErrCannotCollectXenPerfData
                        );
                    throw new DataAnalyzerException(RmServer.ErrCannotCollectXenPerfData, DataAnalyzerErrorType.Other);
                }
                bool hasSr = false;
                // Each PBD costs two remote calls, one to find its SR reference and one to fetch
                // that SR's record.
                foreach (XenRef<PBD> pbdRef in pbds)
                {
                    XenRef<SR> srRef = PBD.get_SR(xenSession, pbdRef);
                    SR sr = SR.get_record(xenSession, srRef);
                    if (sr != null)
                    {
                        // デバイスタイプ
                        // ローカルLVM - "lvm"
                        // iSCSI(ソフトウェア) - "lvmoiscsi"
                        // ファイバーチャネル(HBA) - "lvmohba"
                        // ローカルEXT - "ext"
                        // NFS(Official Supported) - "nfs"
                        // NFS(Experimental) - "nfs" または "netapp" または "equal"
                        if (sr.type == "lvm"
                            || sr.type == "lvmohba"
                            || sr.type == "lvmoiscsi"
                            || sr.type == "ext"
                            || sr.type == "nfs"
                            || sr.type == "netapp"
                            || sr.type == "equal"
                            )
                        {
                            // Totals are summed over every attached SR whose type is listed, so
                            // the result covers all qualifying storage of the host together.
                            physicalUtilisation += sr.physical_utilisation;
                            physicalSize += sr.physical_size;
                            hasSr = true;
                        }
                    }
                }

                // Fails when no listed SR type was found or the total size is zero; the size check
                // also guards the percentage division below.
                if (!hasSr || physicalSize == 0)
                {
                    throw new DataAnalyzerException(RmServer.ErrCannotCollectXenPerfData, DataAnalyzerErrorType.Other);
                }

                // PerformanceIndexが「空き物理領域サイズ(MB)_usage」の場合
                if (this.PfmEntity.PerformanceIndexID == 27)
                {
                    // Free space converted from bytes to MB; for example, size 10737418240 and
                    // used 2684354560 leave 8053063680, and /1048576 that is 7680.
                    rawData.Data = (physicalSize - physicalUtilisation) / (1024.0F * 1024.0F);
                }
                // PerformanceIndexが「空き物理領域サイズ(%)_usage」の場合
                else if (this.PfmEntity.PerformanceIndexID == 28)
                {
                    // Free space as a percentage of total size; with the same figures,
                    // 8053063680*100/10737418240 = 75.
                    rawData.Data = (physicalSize - physicalUtilisation) * 100 / physicalSize;
                }

                rawData.Time = DateTime.UtcNow;

                return rawData;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("XenDiskUsage.GetPerformanceData", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
    }

    public class XenHostMemory : XenPerfDataProvider
    {
        public XenHostMemory(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
        }

        public override RawData GetPerformanceData(SysmonXenSession xenSession, XenRef<Host> currentHostRef)
        {
            ServiceRegistry.Service.WriteTrace("XenHostMemory.GetPerformanceData", true, System.Diagnostics.TraceLevel.Verbose);
            // Updated before each query, so a Failure names the data source that was being read
            // when it was thrown.
            string dataSourceName = string.Empty;
            try
            {
                RawData rawData = new RawData();

                // ホスト空きメモリ量
                dataSourceName = "memory_free_kib";
                // The free-memory value is read for both indices; index 62 also reads the total
                // below.
                double memoryFree = Host.query_data_source(xenSession, currentHostRef, dataSourceName);

                switch (this.PfmEntity.PerformanceIndexID)
                {
                    case 61:
                        // パフォーマンス値計算：空きメモリ量
                        rawData.Data = (float)memoryFree / 1024f;
                        break;
                    case 62:
                        // ホスト利用可能メモリ量
                        dataSourceName = "memory_total_kib";
                        double memoryTotal = Host.query_data_source(xenSession, currentHostRef, dataSourceName);
                        // A zero or negative total is rejected before it is used as a divisor.
                        if (memoryTotal <= 0)
                        {
                            throw new DataAnalyzerException(RmServer.ErrCannotCollectXenPerfData, DataAnalyzerErrorType.Other);
                        }
                        // パフォーマンス値計算：空きメモリ率
                        rawData.Data = (float)memoryFree * 100 / (float)memoryTotal;
                        break;
                }

                rawData.Time = DateTime.UtcNow;

                return rawData;
            }
            catch (Failure f)
            {
                f.Data.Add("DataSource", dataSourceName);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("XenHostMemory.GetPerformanceData", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
    }

    public class XenHostNetWorkIORate : XenPerfDataProvider
    {
        public XenHostNetWorkIORate(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            :base(server, pfmInf, pfmInfEntity)
        {
        }

        public override RawData GetPerformanceData(SysmonXenSession xenSession, XenRef<Host> currentHostRef)
        {
            ServiceRegistry.Service.WriteTrace("XenNetWorkIORate.GetPerformanceData", true, System.Diagnostics.TraceLevel.Verbose);
            try
            {
                RawData rawData = new RawData();
                switch (this.PfmEntity.PerformanceIndexID)
                {
                    case 41:
                        // RX and TX are gathered by two separate passes over the data source list,
                        // each with its own queries, and then added.
                        rawData.Data = (float)(GetXenNetRX(xenSession, currentHostRef) + GetXenNetTX(xenSession, currentHostRef));
                        break;
                    case 42:
                        rawData.Data = (float)(GetXenNetRX(xenSession, currentHostRef));
                        break;
                    case 43:
                        rawData.Data = (float)(GetXenNetTX(xenSession, currentHostRef));
                        break;
                }

                rawData.Time = DateTime.UtcNow;
                return rawData;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("XenNetWorkIORate.GetPerformanceData", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// Xenへの入力速度(KB/sec)取得処理
        /// </summary>
        /// <returns>Xenへの入力速度</returns>
        private double GetXenNetRX(SysmonXenSession xenSession, XenRef<Host> currentHostRef)
        {
            // Matches per-interface receive sources such as "pif_eth0_rx"; the TX variant below
            // differs only in its suffix.
            Regex regex = new Regex(@"^pif_eth\d+_rx$", RegexOptions.IgnoreCase);
            return GetXenNetIO5(xenSession, currentHostRef, regex);
        }

        /// <summary>
        /// Xenからの出力速度(KB/sec)取得処理
        /// </summary>
        /// <returns>Xenからの出力速度</returns>
        private double GetXenNetTX(SysmonXenSession xenSession, XenRef<Host> currentHostRef)
        {
            Regex regex = new Regex(@"^pif_eth\d+_tx$", RegexOptions.IgnoreCase);
            return GetXenNetIO5(xenSession, currentHostRef, regex);
        }

        /// <summary>
        /// Sums the current value of every data source whose label matches the regex, so the result
        /// spans all matching interfaces.
        /// </summary>
        private double GetXenNetIO5(SysmonXenSession xenSession, XenRef<Host> currentHostRef, Regex regex)
        {
            int ethNum = 0;
            double result = 0;
            string dataSource = string.Empty;
            try
            {
                foreach (Data_source dsitem in this.Server.XenAccessProvider.DataSourceList)
                {
                    if (regex.IsMatch(dsitem.name_label))
                    {
                        dataSource = dsitem.name_label;
                        // A Failure in any query stops the sum and is rethrown with the failing
                        // label attached.
                        result += Host.query_data_source(xenSession, currentHostRef, dsitem.name_label);
                        ethNum++;
                    }
                }
            }
            catch (Failure f)
            {
                f.Data.Add("DataSource", dataSource);
                throw;
            }
            // Sits outside the try block, so a missing interface throws DataAnalyzerException
            // without any DataSource entry.
            if (ethNum == 0)
                throw new DataAnalyzerException(RmServer.ErrCannotCollectXenPerfData, DataAnalyzerErrorType.Other);

            return result;
        }
    }

    public class XenSessionManager
    {
        /// <summary>
        /// Created eagerly when the type initializes, so the pool and its timer exist before the
        /// first call to Instance.
        /// </summary>
        private static XenSessionManager instance = new XenSessionManager();
        /// <summary>
        /// Keyed by CreateKey, so each distinct host, port, user and password combination has at
        /// most one pooled session; access is guarded by locking the dictionary itself.
        /// </summary>
        private Dictionary<string, SysmonXenSession> pool;

        private System.Timers.Timer timer;

        private XenSessionManager()
        {
            pool = new Dictionary<string, SysmonXenSession>();
            // timer異常終了対応
            timer = new System.Timers.Timer();
            timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
            // A one-shot timer set to one hour; OnTimer turns it back on when it finishes, so
            // sweeps never overlap and the next one is scheduled even if a sweep throws.
            timer.AutoReset = false;
            timer.Interval = 60 * 60 * 1000;
            timer.Enabled = true;
        }

        public static XenSessionManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Returns the pooled session while it still passes IsSessionValid; otherwise it drops the
        /// session and logs in again. Both the validity probe and the login run inside the lock, so
        /// callers for every key wait on that remote work.
        /// </summary>
        public SysmonXenSession GetSession(string host, string user, string password)
        {
            SysmonXenSession session = null;
            string key = CreateKey(host, user, password);
            lock (pool)
            {
                if (pool.TryGetValue(key, out session))
                {
                    if (session.IsSessionValid())
                        return session;
                    // Removed before the new login, so if CreateSession throws, the key is left
                    // with no entry rather than a stale session.
                    pool.Remove(key);
                }
                session = CreateSession(host, user, password);
                pool[key] = session;
            }
            return session;
        }

        private SysmonXenSession CreateSession(string host, string user, string password)
        {
            SysmonXenSession session = null;
            XenSdkSetting sdkSetting = ServiceRegistry.DefaultData.XensdkSetting;
            session = new SysmonXenSession(host, sdkSetting.XenRPCPort);
            // Logs in right away, so a session is authenticated before it is pooled; login errors
            // reach the caller of GetSession.
            session.login_with_password(user, password);
            return session;
        }

        private string CreateKey(string host, string user, string password)
        {
            XenSdkSetting sdkSetting = ServiceRegistry.DefaultData.XensdkSetting;
            // Port 80 selects the http scheme and any other port selects https. UriBuilder then
            // adds the user and password, so the same host with different credentials gets a
            // separate pool entry.
            string url = string.Format("{0}://{1}:{2}", ((sdkSetting.XenRPCPort == 80) ? "http" : "https"), host, sdkSetting.XenRPCPort);
            UriBuilder builder = new UriBuilder(url);
            builder.UserName = user;
            builder.Password = password;
            return builder.ToString();
        }

        /// <summary>
        /// Collects expired keys first and removes them after the loop, because a Dictionary cannot
        /// be modified while it is being enumerated.
        /// </summary>
        public void OnTimer(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                System.Collections.ArrayList invalidSessions = new System.Collections.ArrayList();
                lock (pool)
                {
                    foreach (KeyValuePair<string, SysmonXenSession> item in pool)
                    {
                        // TimeoutCheck also logs the session out when it reports expiry, so a
                        // removed session is already closed.
                        if (item.Value.TimeoutCheck())
                            invalidSessions.Add(item.Key);
                    }
                    foreach (string key in invalidSessions)
                    {
                        pool.Remove(key);
                    }
                }
            }
            finally
            {
                // Re-arms the one-shot timer in finally, so the hourly sweep continues after any
                // exception.
                timer.Enabled = true;
            }
        }
    }
    /// <summary>
    /// XenServer パフォーマンス情報情報
    /// </summary>
    public class XenAccessProvider
    {
        /// <summary>
        /// Shared session, resolved host, cached data sources and the connection parameters they
        /// were built from; Connect updates them under lock(this), and End clears them together.
        /// </summary>
        private SysmonXenSession _s = null;
        private XenRef<Host> _XenHostRef = null;
        private bool isConnected = false;
        private List<Data_source> dataSourceList = null;

        private string _XenMaster = string.Empty;
        private string _User = string.Empty;
        private string _Password = string.Empty;
        private string _Host = string.Empty;

        /// <summary>
        /// Xenへアクセス可能なSession情報を取得します
        /// </summary>
        public SysmonXenSession XenHostSession
        {
            get
            {
                return _s;
            }
        }

        public XenRef<Host> XenHostRef
        {
            get
            {
                return _XenHostRef;
            }
        }

        public List<Data_source> DataSourceList
        {
            get
            {
                return dataSourceList;
            }
        }

        public XenAccessProvider()
        {
        }

        /// <summary>
        /// 仮想サーバへの接続を行います
        /// </summary>
        /// <param name="user">仮想サーバユーザ名</param>
        /// <param name="password">仮想サーバパスワード</param>
        public void Connect(string xenMaster, string user, string password, string host)
        {
            // Serializes Connect calls on the same provider, so the session, host reference and
            // data source list are replaced as a consistent set.
            lock (this)
            {
                SysmonXenSession oldSession = this._s;
                this._s = GetSession(xenMaster, user, password);
                // With the same session object, the same host and a known reference, the cached
                // host reference and data source list are kept and no further remote calls are
                // made.
                if (this._s == oldSession && host == _Host && this._XenHostRef != null)
                    return;
                this._XenHostRef = GetCurrentHost(this._s, host);
                // The data source list is fetched only on first connect or on a change, so a
                // source added to the host later appears only after the next reconnect.
                this.dataSourceList = Host.get_data_sources(this._s, this._XenHostRef);
                _Host = host;
            }
        }

        /// <summary>
        /// XenHostが動作中か調べる
        /// </summary>
        /// <param name="hostRef">XenHost参照</param>
        /// <returns>動作中の場合にtrue　それ以外false</returns>
        public bool IsHostLive(XenRef<Host> hostRef)
        {
            // Returns true only when the host record and its metrics both load and the metrics
            // report live; a null reference or any exception gives false.
            if (hostRef == null)
            {
                return false;
            }
            try
            {
                Host host = Host.get_record(this._s, hostRef);
                if (host != null)
                {
                    Host_metrics metrics = Host_metrics.get_record(this._s, host.metrics);
                    if (metrics != null && metrics.live)
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private XenRef<Host> GetCurrentHost(SysmonXenSession xenSession, string host)
        {
            XenRef<Host> ret = null;
            Host targetHost = null;
            // ホストIPアドレスを取得する
            List<IPAddress> addresses = new List<IPAddress>();
            try
            {
                // A literal IP address is used as given; any other string goes through a DNS
                // lookup, and every returned address is tried.
                addresses.Add(IPAddress.Parse(host));
            }
            catch (FormatException)
            {
                addresses = new List<IPAddress>(System.Net.Dns.GetHostEntry(host).AddressList);
            }

            // ホスト情報を取得する
            List<XenRef<Host>> hosts = Host.get_all(xenSession);
            foreach (XenRef<Host> hostItem in hosts)
            {
                Host hostRecord = Host.get_record(xenSession, hostItem);
                for (int i = 0; i < addresses.Count; i++)
                {
                    if (string.Compare(addresses[i].ToString(), hostRecord.address.Trim(), true) == 0)
                    {
                        ret = hostItem;
                        targetHost = hostRecord;
                        break;
                    }
                }
                // The first host with any matching address wins, and the search stops there.
                if (targetHost != null)
                {
                    break;
                }
            }

            if (targetHost == null)
            {// 該当ホストなし
                // Having no matching host in the pool is a connection error, not a data error.
                throw new ConnectionException(RmServer.ErrCannotCollectXenPerfData);
            }
            return ret;
        }

        private SysmonXenSession GetSession(string xenMaster, string user, string password)
        {
            ServiceRegistry.Service.WriteTrace("XenAccessProvider.GetSession", true, System.Diagnostics.TraceLevel.Verbose, xenMaster);
            try
            {
                // A different master (compared case-insensitively), different credentials, or a
                // missing or failed session resets all cached state through End. That reset clears
                // isConnected, so a fresh session is requested below.
                if (string.Compare(_XenMaster, xenMaster, true) != 0 ||
                    _User != user ||
                    _Password != password ||
                    this._s == null ||
                    !this._s.IsSessionValid())
                {
                    // 前回の接続情報と違う場合は開放して新規で作り直す
                    this.End();
                    this._XenMaster = xenMaster;
                    this._User = user;
                    this._Password = password;
                }

                // 1以上動いているサービスが同一の接続をしている場合、一つのセッションを共有する
                if (isConnected)
                {
                    return this._s;
                }

                // Sessions with the same master and credentials share one pooled instance with
                // every other provider that uses them.
                this._s = XenSessionManager.Instance.GetSession(xenMaster, user, password);
                isConnected = true;

                return this._s;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("XenAccessProvider.GetSession", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// Clears the session, host, data sources and parameters together, which forces the next
        /// Connect to resolve the session and host again.
        /// </summary>
        public void End()
        {
            this.isConnected = false;
            _XenMaster = string.Empty;
            _User = string.Empty;
            _Password = string.Empty;
            _Host = string.Empty;
            _XenHostRef = null;
            this._s = null;
            dataSourceList = null;
        }
    }

    public class XenApiUtilities
    {
        /// <summary>
        /// Failure を XenError に変換します
        /// </summary>
        /// <param name="f">Failure</param>
        /// <returns></returns>
        public static XenErrorCode GetErrorCode(Failure f)
        {
            if (f == null)
                return XenErrorCode.InternalError;
            // Only the first ErrorDescription element is used, and it is parsed as an enum member
            // name; for example, "SESSION_INVALID" becomes XenErrorCode.SESSION_INVALID.
            List<string> es = f.ErrorDescription;
            if (es == null || es.Count == 0)
                return XenErrorCode.InternalError;
            try
            {
                return (XenErrorCode)Enum.Parse(typeof(XenErrorCode), es[0].ToString());
            }
            catch (ArgumentException)
            {
                // A first element that names no enum member maps to InternalError, the same result
                // as a null failure or an empty description.
                return XenErrorCode.InternalError;
            }
        }

        public static string CreateErrorMessage(Failure f)
        {
            XenErrorCode code = GetErrorCode(f);
            switch (code)
            {
                case (XenErrorCode.SESSION_AUTHENTICATION_FAILED):
                    return RmServer.SESSION_AUTHENTICATION_FAILED;
                case (XenErrorCode.SESSION_INVALID):
                    return RmServer.SESSION_INVALID;
                case (XenErrorCode.SESSION_NOT_REGISTERED):
                    return RmServer.SESSION_NOT_REGISTERED;
                case (XenErrorCode.HOST_IS_SLAVE):
                    return RmServer.HOST_IS_SLAVE;
                default:
                    // For other codes, the message text is extended with each Data entry, for
                    // example ", DataSource : cpu3", before being placed into the generic format.
                    string xenErrorMessage = f.Message;
                    foreach (System.Collections.DictionaryEntry entry in f.Data)
                    {
                        xenErrorMessage += string.Format(", {0} : {1}", entry.Key, entry.Value);
                    }
                    return string.Format(RmServer.XEN_UNKNOWN_ERROR, xenErrorMessage);
            }
        }
    }

    public class SysmonXenSession : XenAPI.Session
    {
        /// <summary>
        /// Set only when IsSessionValid succeeds. Until then it holds the DateTime default, so a
        /// session that has not passed that check since creation counts as expired at the next
        /// sweep.
        /// </summary>
        private DateTime lastValidates;

        /// <summary>
        /// Runs once, on the first use of this type, and replaces the certificate callback for the
        /// whole process, not only for Xen connections.
        /// </summary>
        static SysmonXenSession()
        {
            ServiceRegistry.Service.WriteLine("Regist ServicePointManager.ServerCertificateValidationCallback");
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
        }

        private static bool ValidateServerCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // A server certificate is accepted only when the TLS stack reports no policy errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        public SysmonXenSession(string host, int port)
            : base(ServiceRegistry.DefaultData.XenApiTimeout, host, port)
        {
        }

        /// <summary>
        /// Probes the session with a cheap Pool.get_all call; success refreshes lastValidates, and
        /// any exception is logged as a warning and reported as false.
        /// </summary>
        public bool IsSessionValid()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("SysmonXenSession.IsSessionValid", true, System.Diagnostics.TraceLevel.Verbose);
                Pool.get_all(this);
                lastValidates = DateTime.UtcNow;
                return true;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(
                    System.Diagnostics.TraceLevel.Warning,
                    RmServer.LoggingWarningMessageTraceFormatString,
                    e.GetType(),
                    e.Message,
                    e.StackTrace
                    );
                return false;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SysmonXenSession.IsSessionValid", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }

        public void Logout()
        {
            try
            {
                // KeepAlive is turned off before logout, and any failure from either step is
                // swallowed.
                proxy.KeepAlive = false;
                logout();
            }
            catch
            { // ログアウトする時, タイムアウトなどで失敗してもよい
            }
        }

        public bool TimeoutCheck()
        {
            // One hour since the last successful validation expires the session; it is logged out
            // here, and true tells the sweep to remove it.
            if ((DateTime.UtcNow - lastValidates).TotalMilliseconds > 60 * 60 * 1000)
            {
                Logout();
                return true;
            }
            return false;
        }
    }
}
