/*
 * Collects performance samples for a virtual machine through the ESX host it runs on, and turns
 * the outcome of each collection into regather entries, host access error state and notifications.
 * The constructor builds an EsxHostPerfDataProvider and points its access provider at the host
 * node through SetHostAccessProvider. GetRawData looks the host up again when the stored address
 * or account cannot be used, then fetches samples. On failure it queues a regather, records an
 * access error or sends a notification, then rethrows. On success it clears the error flags and
 * counters and removes the regather entry.
 */
using System;
using System.Diagnostics;
using System.Management;
using VimApi;

namespace MireZa.Performance
{
    /// <summary>
    /// Gathering instance for VM servers; GetRawData rejects every other server kind with
    /// IgnoreErrorException.
    /// </summary>
    public class HostGatheringInstance : PerformanceDataGatheringInstance
    {
        /// <summary>
        /// Written into VMServerIp when the host node cannot be found. GetRawData treats this value
        /// as a reason to look the host up again.
        /// </summary>
        private const String UNKNOWNHOST = "unknown";
        /// <summary>
        /// Its HostAccessProvider property reads and writes the EsxAccessProvider stored on the
        /// server node, so error counts set through it live on that node.
        /// </summary>
        HostPerfDataProvider perfDataProvider;

        public HostGatheringInstance(
            ServerGroupNode groupNode,
            SvServerNode serverNode,
            PerformanceInformation pfmInf,
            PerformanceInformationEntity pfmInfEntity,
            TimeSpan gatheringSpan)
            : base(groupNode, serverNode, pfmInf, pfmInfEntity,
                   gatheringSpan)
        {
            perfDataProvider =
                 new EsxHostPerfDataProvider(
                    serverNode, PfmEntity, _GatheringSpan, pfmInf);
            // Exceptions are swallowed here, including the one thrown when the host is missing.
            // Construction therefore always completes, and GetRawData retries the lookup.
            try
            {
                // 監視ターゲットマシンでアクセス先の認証情報等が変更されている場合も考え
                // 一応現状の認証情報で更新を行っておく
                SetHostAccessProvider();
            }
            catch
            {
            }
        }

        public override RawData[] GetRawData()
        {
            RawData[] rawDatas;
            // Captured before the try block. If SetHostAccessProvider swaps in the host's provider
            // below, this variable still refers to the earlier provider, whose error count is also
            // reset on success.
            EsxAccessProvider hostAccessProvider = perfDataProvider.HostAccessProvider;

            try
            {
                if (Server.ServerKind != ServerKind.SERVER_KIND_VM)
                {
                    throw new IgnoreErrorException();
                }

                // The host is looked up again when the address is empty or UNKNOWNHOST, when
                // ClearHostAccount has emptied the account, or when the provider still has an
                // empty identifier.
                if (string.IsNullOrEmpty(Server.VMManagerDetail.VMServerIp) ||
                    Server.VMManagerDetail.VMServerIp == UNKNOWNHOST ||
                    string.IsNullOrEmpty(Server.VMManagerDetail.VMServerAccount.UserName) ||
                    perfDataProvider.HostAccessProvider.Identifier.Equals(Guid.Empty))
                {
                    SetHostAccessProvider();
                }
                rawDatas = perfDataProvider.GetData();
            }
            catch (IgnoreErrorException)
            { 
                //Error reset
                Server.RemoveRegatherInfo(PfmInf.ID);
                // A skipped metric counts as handled: its regather entry is removed before the
                // exception is passed on.
                throw;
            }
            catch (ArgumentException ae)
            {
                // Unlike the two handlers below, this one keeps the stored host account.
                Server.AddRegatherInfo(PfmInf, PfmEntity, _GatheringSpan);
                if (perfDataProvider.HostAccessProvider.IsAccessError())
                {
                    perfDataProvider.HostAccessProvider.AccessErrorTime = DateTime.UtcNow;
                    ServiceRegistry.Resources.SetHostAccessError(Server);
                }
                else
                {
                    NotifyPfmError(ae);
                }
                throw;
            }
            catch (DataAnalyzerException dae)
            {
                // データ取得失敗
                Server.AddRegatherInfo(PfmInf, PfmEntity, _GatheringSpan);
                if (perfDataProvider.HostAccessProvider.IsAccessError())
                {
                    perfDataProvider.HostAccessProvider.AccessErrorTime = DateTime.UtcNow;
                    ServiceRegistry.Resources.SetHostAccessError(Server);
                }
                else
                {
                    NotifyPfmError(dae);
                }
                // Clearing the account gives the next GetRawData an empty user name, which makes
                // it reload the host's address and credentials.
                ClearHostAccount();
                throw;
            }
            catch (Exception ge)
            {
                // データ取得失敗。認証情報の問題が考えられるので
                // 次回取得時に再取得が行われるようにアカウント情報をクリアする
                Server.AddRegatherInfo(PfmInf, PfmEntity, _GatheringSpan);
                // If the provider is already in the access-error state, only the error time is
                // refreshed and the host is marked. Otherwise NotifyHostError reports and counts
                // the failure.
                if (perfDataProvider.HostAccessProvider.IsAccessError())
                {
                    perfDataProvider.HostAccessProvider.AccessErrorTime = DateTime.UtcNow;
                    ServiceRegistry.Resources.SetHostAccessError(Server);
                }
                else
                {
                    // ホスト内からのアクセス
                    NotifyHostError(ge);
                }
                ClearHostAccount();
                throw;
            }

            // A restore event is sent once after an earlier failure had set the error flag in
            // NotifyPfmError.
            if (IsPerformanceInformationError)
            {
                IsPerformanceInformationError = false;
                ServiceRegistry.Service.Notify((uint)AdafEvents.EVENT_COLLECT_RESTORE,
                              null, ((Node)Server).Name, PfmInf.Title);
            }

            //アクセスエラーが発生しているかどうかをチェック
            if (perfDataProvider.HostAccessProvider.IsAccessError())
            {
                // Host access had failed before this success, so the host is reported as
                // recovered.
                ServiceRegistry.Resources.SvSetHostAccessRecover(Server);
            }
            // The per-instance count and the provider counts are set back to zero, including those
            // of the provider held before any swap.
            LocalAccessErrors = 0;
            perfDataProvider.HostAccessProvider.InitAccessErrors();
            hostAccessProvider.InitAccessErrors();

            //正常にデータ取得できた
            Server.RemoveRegatherInfo(PfmInf.ID);

            for (int i = 0; i < rawDatas.Length; i++)
            {
                // Writes one verbose trace line per sample, with the value in exponent notation,
                // the metric title and ID, and the server's parent name and own name.
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4},{5}",
                    rawDatas[i].Data, PfmInf.Title, PfmInf.ID, ((Node)Server).Parent.Name, ((Node)Server).Name,
                    rawDatas[i].Time, Server.VMManagerDetail.VMServerIp);
            }
            return rawDatas;
        }

        /// <summary>
        /// Reports only the first failure after a success: IsPerformanceInformationError blocks
        /// repeats and is cleared only when GetRawData succeeds. Custom metrics report category,
        /// instance and counter. Built-in metrics report the resource name, measurement object and
        /// index name from the built-in table.
        /// </summary>
        protected void NotifyPfmError(ArgumentException e)
        {
            if (IsPerformanceInformationError)
                return;

            CustomPerformanceInformation customPfm;

            if (PfmEntity is CustomPerformanceInformation)
            {
                customPfm = (CustomPerformanceInformation)PfmEntity;
                IsPerformanceInformationError = true;
                ServiceRegistry.Service.NotifyEx(AdafEvents.EVENT_COLLECT_AP_FAILED_DETAIL, e, null,
                              new String[] { ((Node)Server).Name, 
                                             PfmInf.Title,
                                             customPfm.CategoryName,
                                             customPfm.InstanceName, 
                                             customPfm.CounterName });
            }
            else
            {
                //ビルトイン監視情報
                BuiltinPerformanceInformationData BuiltinFfmData
                    = ServiceRegistry.BuiltinPfmData.Find((PfmEntity as BuiltinPerformanceInformation).PerformanceIndexID);
                
                IsPerformanceInformationError = true;
                ServiceRegistry.Service.NotifyEx(AdafEvents.EVENT_COLLECT_AP_FAILED_DETAIL2, e, null,
                              new String[] { ((Node)Server).Name, 
                                             PfmInf.Title,
                                             BuiltinFfmData.Resource.Name, 
                                             (PfmEntity as BuiltinPerformanceInformation).MeasurementObject, 
                                             BuiltinFfmData.PerformanceIndex.Name });
            }
        }

        /// <summary>
        /// Same flow as the ArgumentException overload, but it reports EVENT_COLLECT_AP_DATA_MISS
        /// for both custom and built-in metrics.
        /// </summary>
        protected void NotifyPfmError(DataAnalyzerException e)
        {
            if (IsPerformanceInformationError)
                return;

            CustomPerformanceInformation customPfm;

            if (PfmEntity is CustomPerformanceInformation)
            {
                customPfm = (CustomPerformanceInformation)PfmEntity;
                IsPerformanceInformationError = true;
                ServiceRegistry.Service.NotifyEx(AdafEvents.EVENT_COLLECT_AP_DATA_MISS, e, null,
                              new String[] { ((Node)Server).Name, 
                                             PfmInf.Title,
                                             customPfm.CategoryName, 
                                             customPfm.InstanceName, 
                                             customPfm.CounterName });
            }
            else
            {
                //ビルトイン監視情報
                BuiltinPerformanceInformationData BuiltinFfmData
                    = ServiceRegistry.BuiltinPfmData.Find((PfmEntity as BuiltinPerformanceInformation).PerformanceIndexID);
                
                IsPerformanceInformationError = true;
                ServiceRegistry.Service.NotifyEx(AdafEvents.EVENT_COLLECT_AP_DATA_MISS, e, null,
                              new String[] { ((Node)Server).Name, 
                                             PfmInf.Title,
                                             BuiltinFfmData.Resource.Name, 
                                             (PfmEntity as BuiltinPerformanceInformation).MeasurementObject, 
                                             BuiltinFfmData.PerformanceIndex.Name });
            }
        }

        protected void NotifyHostError(Exception e)
        {
            // If the provider has no access errors while this instance has counted some, the count
            // is reset and this failure is not reported. Reporting then resumes with the next
            // failure.
            if (perfDataProvider.HostAccessProvider.AccessErrors == 0 &&
                LocalAccessErrors > 0)
            {
                LocalAccessErrors = 0;
                return;
            }

            string serverName = ((Node)Server).Name;
            // When Server.IPAddress is not empty, it is appended in parentheses after a label.
            if (Server.IPAddress != "")
                serverName += "(" + RmServer.IPAddress + ":" + Server.IPAddress + ")";

            string eMessage = string.Format(RmServer.FailedToAccessDataProvider, Server.VMManagerDetail.VMServerIp, RmServer.VMSEsxName);
            CustomPerformanceInformation customPfm;
            if (PfmEntity is CustomPerformanceInformation)
            {
                customPfm = (CustomPerformanceInformation)PfmEntity;
                ServiceRegistry.Service.NotifyEx(AdafEvents.EVENT_COLLECT_AP_FAILED, eMessage, e,
                              new String[] { serverName, 
                                             PfmInf.Title,
                                             customPfm.CategoryName, 
                                             customPfm.InstanceName, 
                                             customPfm.CounterName });
            }
            else
            {
                //ビルトイン監視情報
                BuiltinPerformanceInformationData BuiltinFfmData
                    = ServiceRegistry.BuiltinPfmData.Find((PfmEntity as BuiltinPerformanceInformation).PerformanceIndexID);
                ServiceRegistry.Service.NotifyEx(AdafEvents.EVENT_COLLECT_AP_FAILED, eMessage, e,
                              new String[] { serverName, 
                                             PfmInf.Title,
                                             BuiltinFfmData.Resource.Name, 
                                             (PfmEntity as BuiltinPerformanceInformation).MeasurementObject, 
                                             BuiltinFfmData.PerformanceIndex.Name });
            }

            LocalAccessErrors++;
            // Once this instance has failed more than AllowGatheringErrorNum times, extra
            // SvSetHostAccessError calls fill the gap from the provider's current AccessErrors up
            // to that number, and the line below adds one more. Example: with an allowance of 3
            // and AccessErrors 1, the loop makes two calls and the line after makes one.
            if (LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
            {
                //許容回数を超えていたエラーカウントをすべてカウントする
                for (int idx = perfDataProvider.HostAccessProvider.AccessErrors; idx < ServiceRegistry.DefaultData.AllowGatheringErrorNum; idx++)
                {
                    ServiceRegistry.Resources.SvSetHostAccessError(Server, perfDataProvider.HostAccessProvider);
                }
            }
            ServiceRegistry.Resources.SvSetHostAccessError(Server, perfDataProvider.HostAccessProvider);
        }

        /// <summary>
        /// Returns true and queues a regather when the provider has recorded access errors and
        /// RmTime.CheckNowTime returns false for the base time, the last error time and the
        /// gathering span. Otherwise it returns false.
        /// </summary>
        protected override bool CheckAccessErrorTime()
        {
            if (perfDataProvider.HostAccessProvider.AccessErrors > 0 &&
               !RmTime.CheckNowTime(_BaseTime, perfDataProvider.HostAccessProvider.AccessErrorTime, _GatheringSpan))
            {
                //収集再処理に追加
                Server.AddRegatherInfo(PfmInf, PfmEntity, _GatheringSpan);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the host node by VMServerHostIdentifier and makes this server share that node's
        /// EsxAccessProvider object. The error count and time from the previous provider are copied
        /// onto it, which overwrites them on the shared provider. The host's access name and
        /// account become VMServerIp and VMServerAccount. If the host is missing, VMServerIp
        /// becomes UNKNOWNHOST and a provider is created when there was none, so later calls on
        /// HostAccessProvider find an object. An exception is then thrown, which GetRawData's
        /// general handler catches.
        /// </summary>
        protected void SetHostAccessProvider()
        {
            SvServerNode hostNode = ServiceRegistry.Resources.FindVMServer(Server.VMManagerDetail.VMServerHostIdentifier);

            if (hostNode != null)
            {
                EsxAccessProvider hostAccessProvider = null;

                if (perfDataProvider.HostAccessProvider != null)
                    hostAccessProvider = perfDataProvider.HostAccessProvider;
                perfDataProvider.HostAccessProvider = hostNode.EsxAccessProvider;
                if (hostAccessProvider != null)
                {
                    perfDataProvider.HostAccessProvider.AccessErrors = hostAccessProvider.AccessErrors;
                    perfDataProvider.HostAccessProvider.AccessErrorTime = hostAccessProvider.AccessErrorTime;
                }
                perfDataProvider.HostAccessProvider.Identifier = hostNode.Identifier;

                Server.VMManagerDetail.VMServerIp = hostNode.AccessName;
                Server.VMManagerDetail.VMServerAccount = hostNode.Account;
            }
            else
            {
                Server.VMManagerDetail.VMServerIp = UNKNOWNHOST;
                if (perfDataProvider.HostAccessProvider == null)
                    perfDataProvider.HostAccessProvider = new EsxAccessProvider();
                throw new Exception(string.Format(RmServer.ErrHostServerNotExist, ((Node)Server).Name));
            }
        }

        /// <summary>
        /// Sets an empty AccountSetting rather than null, so the UserName check in GetRawData finds
        /// no user name.
        /// </summary>
        protected void ClearHostAccount()
        {
            Server.VMManagerDetail.VMServerAccount = new AccountSetting();
        }

        public override void End()
        {
            base.End();
        }
        
    }
}
