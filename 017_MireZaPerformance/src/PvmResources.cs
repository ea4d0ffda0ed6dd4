/*
 * Pulls host groups, disk arrays and resource pools from PVM through one UCConnector client and
 * merges them into the SystemMonitor node tree, its collect settings and its threshold settings.
 * Reflect runs each resource type through the same pipeline: fetch, build add/change/remove plans
 * against a copy of the root tree, then save and apply them through the registry managers.
 * Failures are recorded per type in one dictionary and reported together in a single notification.
 * The access-error count and time live on the connector and are read and changed under lock(this).
 * Most steps check Service.Status and throw ServiceEndException, so a shutdown aborts the whole
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

using MireZa.Performance.Collect;
using MireZa.Performance.NormalNotice;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;

namespace MireZa.Performance
{
    // PVMとの通信処理を担当するクラス
    public class PvmResources
    {
        /// <summary>
        /// UCConnector
        /// </summary>
        private UCConnector UCConnector;
        /// <summary>
        /// PVMと通信できなかった場合に任意の障害通知コードを出力するかどうかを扱う変数
        /// </summary>
        private static bool _IsLastError = false;
        /// <summary>
        /// 存在しないPFM情報の名称リスト
        /// </summary>
        List<string> _DoNotExistPfmInfos = new List<string>();
        /// <summary>
        /// PVMとの接続先名称
        /// </summary>
        private string PvmServerName;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PvmResources()
        {
            // Only builds the connector; nothing is contacted yet. Every remote call in this class
            // goes through this single connector, which also holds the access-error count and time
            // that the members below read and change.
            this.UCConnector = new UCConnector();
        }

        /// <summary>
        /// Init and End only forward to the connector, so starting and stopping the PVM link is
        /// left to whoever owns this instance.
        /// </summary>
        public void Init()
        {
            this.UCConnector.Init();
        }

        public void End()
        {
            this.UCConnector.End();
        }

        /// <summary>
        /// PVMとの接続確認
        /// </summary>
        public bool IsConnected
        {
            // Read without taking the lock, unlike the access-error members below, so this is only
            // the connector's state at the moment of the call.
            get { return this.UCConnector.IsConnect; }
        }

        /// <summary>
        /// PVMからの情報リフレクション有無フラグ
        /// </summary>
        public bool IsReflected = false;

        /// <summary>
        /// PVMにアクセスエラーが規定数以上であるかどうかを返す。
        /// </summary>
        public bool IsAccessError()
        {
            // lock(this) serialises this read with SetPvmAccessError, InitPvmAccessError and the
            // error-time setter, which all change the same connector fields. The test is strictly
            // greater: with AllowGatheringErrorNum at 3, counts 0 to 3 return false, and the
            // fourth recorded error makes it true.
            lock (this)
            {
                if (this.UCConnector.AccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 最後にPVMにアクセスして発生したエラーが起こった数を返す。
        /// </summary>
        public int PvmAccessErrorCount
        {
            get
            {
                int errCount;
                // The count is copied inside the lock and returned after it is released, so a
                // caller never holds this object's lock while it uses the value.
                lock (this)
                    errCount = this.UCConnector.AccessErrors;
                return errCount;
            }
        }

        /// <summary>
        /// 最後にPVMにアクセスして発生したエラーが起こった時間を返す。
        /// </summary>
        public DateTime PvmAccessErrorTime
        {
            get
            {
                DateTime acTime;
                lock (this)
                    acTime = this.UCConnector.AccessErrorTime;
                return acTime;
            }
            set
            {
                // The setter takes the same lock as the getter. This lets a caller move the error
                // time forward without touching the count, which is also what SetPvmAccessError
                // does once the limit has been passed.
                lock (this)
                    this.UCConnector.AccessErrorTime = value;
            }
        }

        /// <summary>
        /// 最後にPVMにアクセスして発生したエラーが起こった時間のカウントを
        /// 起こった数を＋１してＰＶＭのアクセスエラー時間を更新する
        /// </summary>
        public void SetPvmAccessError(SvServerNode node, string title, PerformanceInformationEntity pfmEntity, BuiltinPerformanceInformationData perfData, Exception e)
        {
            // Once the count is already past the limit, only the time is refreshed: no
            // notification is sent and the count stops growing. Example with a limit of 3: a call
            // that finds count 3 notifies, raises the count to 4, stamps the time and then
            // triggers the server-wide switch below. Every later call only stamps the time, until
            // InitPvmAccessError resets the count.
            lock (this)
            {
                if (this.UCConnector.AccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
                {
                    this.UCConnector.AccessErrorTime = DateTime.UtcNow;
                    return;
                }

                //障害通知用文言作成
                String iNode = node.Name;
                // The node label gets a suffix only when the node has a non-empty IP address. The
                // suffix puts the RmServer.IPAddress resource text, a colon and the address in
                // parentheses, so a node named web1 becomes web1(text:address).
                if (node.IPAddress != "")
                    iNode = iNode + "(" + RmServer.IPAddress + ":" + node.IPAddress + ")";
                // The message names the configured SystemProvisioningServerName, so the notice
                // says which provisioning server could not be reached.
                string errmesAccessDataProvider = string.Format(RmServer.FailedToAccessDataProvider, ServiceRegistry.Service.Config.SystemProvisioningServerName, RmServer.SystemProvisioning);

                // Notification 41 carries the node label, the caller's title, the resource name,
                // the measurement object and the index name. pfmEntity must be a
                // BuiltinPerformanceInformation, because the cast throws InvalidCastException for
                // any other type. Such an exception would leave the count and the time unchanged,
                // since both are updated only after the notify call.
                ServiceRegistry.Service.NotifyEx(
                    41,
                    errmesAccessDataProvider,
                    e,
                    new object[] {
                        iNode,
                        title,
                        perfData.Resource.Name,
                        ((BuiltinPerformanceInformation)pfmEntity).MeasurementObject,
                        perfData.PerformanceIndex.Name
                    });
                // The count and time are updated under the same lock their getters take, so a
                // reader never sees the count halfway through an update.
                this.UCConnector.AccessErrors = this.UCConnector.AccessErrors + 1;
                this.UCConnector.AccessErrorTime = DateTime.UtcNow;
            }

            //規定回数以上連続してPVMにアクセスしたら全てのサーバを未収集に変更
            if (this.UCConnector.AccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
            {
                // Runs after the lock is released, so the registry call that marks every server as
                // not gathering is not made while this object is locked. It fires on the call that
                // crosses the limit; later calls return early above and do not repeat it.
                ServiceRegistry.Resources.SetPvmAccessError();
            }
        }

        /// <summary>
        /// 最後にＰＶＭのアクセスエラーカウントを0にする。
        /// </summary>
        public void InitPvmAccessError()
        {
            lock (this)
            {
                // Only the count is reset. AccessErrorTime keeps its last value, so the time of
                // the most recent failure can still be read after recovery.
                this.UCConnector.AccessErrors = 0;
            }
        }

        /// <summary>
        /// PVMとの接続先を取得する
        /// </summary>
        public PvmResources GetPvmResources()
        {
            lock (this)
            {
                // Refreshes PvmServerName from the current configuration on every call and returns
                // this same instance rather than a new one. Callers therefore share the one
                // connector and its error counters.
                PvmServerName = ServiceRegistry.Service.Config.SystemProvisioningServerName;
                return this;
            }
        }

        #region Reflect

        /// <summary>
        /// Runs one full reflection pass. auto is false for a manual request: such a pass starts
        /// and ends with _IsLastError cleared, so an earlier failure never silences it and it never
        /// silences the next pass. _IsLastError is static, so this suppression is shared by every
        /// instance and is also reset by GetPvmInformation.
        /// </summary>
        public void Reflect(bool auto)
        {
            // Each reflect step records its failure here under its resource type instead of
            // throwing, so one failing type does not stop the others. Only ServiceEndException
            // escapes the steps and reaches the handlers below.
            Dictionary<MonitorResourceType, Exception> exceptionList = new Dictionary<MonitorResourceType, Exception>();
            try
            {
                try
                {
                    // Entry and exit traces are paired: the outer finally writes the exit trace on
                    // every path, including the early returns inside.
                    ServiceRegistry.Service.WriteTrace("PvmResources.Reflect [Auto:{0}]", true, TraceLevel.Info, auto);

                    if (!auto)
                    {
                        _IsLastError = false;
                    }

                    UniversalConnectorServerClient Client = null;
                    try
                    {
                        // Reading UCClient is where a connection failure surfaces. Notification 30
                        // is sent only when the previous attempt did not already fail. The method
                        // then returns with IsReflected unchanged, and the outer finally still
                        // runs.
                        Client = UCConnector.UCClient;
                    }
                    catch (Exception ex)
                    {
                        if (!_IsLastError)
                        {
                            ServiceRegistry.Service.Notify(30, ex.Message);
                        }
                        _IsLastError = true;
                        return;
                    }
                    try
                    {
                        //仮想リソースプール以外の情報を取得。取得できない場合はリフレクション失敗
                        ReflectPvmInformation(MonitorResourceType.GroupHost, exceptionList);
                        ReflectPvmInformation(MonitorResourceType.GroupDiskArray, exceptionList);

                        //カスタムリソース(仮想リソースプール等)の情報を取得
                        ReflectPvmCustomResourceInformation(exceptionList);

                        // Notification 44 reports a pass with no recorded failure; its third
                        // argument is true only for a manual pass.
                        if (exceptionList.Count == 0)
                        {
                            ServiceRegistry.Service.Notify(44, null, !auto);
                        }
                        else
                        {
                            // An empty exception thrown only to jump to the outer catch, which
                            // builds the real message from exceptionList. The inner finally runs
                            // first and clears _IsLastError, so that catch always sends
                            // notification 31 for a failed pass.
                            throw new Exception();
                        }
                    }
                    catch (ServiceEndException)
                    {
                        // A shutdown detected by any step ends the pass quietly: no notification
                        // is sent and IsReflected keeps its previous value.
                        ServiceRegistry.Service.WriteLine("ServiceEndException is occured.");
                        return;
                    }
                    finally
                    {
                        // Runs before the outer catch sees the exception, which is why a failure
                        // of the reflect steps is never suppressed. The flag that the catch sets
                        // afterwards only silences a connection-failure notice on a following
                        // automatic pass.
                        _IsLastError = false;
                    }
                    // Set only after a pass that recorded no failure; nothing in this class sets
                    // it back to false.
                    IsReflected = true;
                }
                catch
                {
                    if (!_IsLastError)
                    {
                        string message = string.Empty;
                        foreach (MonitorResourceType resourceType in exceptionList.Keys)
                        {
                            // Every recorded failure is traced with its stack. Its type-specific
                            // heading from GetExceptionMessage and its message are then appended
                            // to the notice text, each followed by CRLF.
                            ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.Reflect", exceptionList[resourceType].Message, exceptionList[resourceType].StackTrace);
                            message += GetExceptionMessage(resourceType) + "\r\n" + exceptionList[resourceType].Message + "\r\n";
                        }
                        
                        // Cuts off the final CRLF. For two failed types the text reads heading1,
                        // message1, heading2, message2 on four lines, with no line break at the
                        // end.
                        ServiceRegistry.Service.Notify(31, message.Remove(message.LastIndexOf("\r\n")));
                    }
                    // Set after the notice, so that on the next automatic pass a connection
                    // failure does not also send notification 30.
                    _IsLastError = true;
                }
            }
            finally
            {
                if (!auto)
                {
                    // A manual pass leaves the flag cleared whatever happened, so the next
                    // automatic pass reports its own connection failure.
                    _IsLastError = false;
                }

                ServiceRegistry.Service.WriteTrace("PvmResources.Reflect", false);
            }
        }

        private string GetExceptionMessage(MonitorResourceType resourceType)
        {
            // The message is a static property on RmServer named "ErrReflect" plus one of the
            // type's enum names, for example ErrReflectServerGroup for GroupHost (its names share
            // one value, and ToString gives any of them). Every type that can land in
            // exceptionList needs a matching property.
            Type type = typeof(RmServer);
            string ExceptionName = "ErrReflect" + Array.Find(Enum.GetNames(typeof(MonitorResourceType)),
                n => Enum.Parse(typeof(MonitorResourceType), n).Equals(resourceType) && type.GetProperty("ErrReflect" + n) != null);
            PropertyInfo property = type.GetProperty(ExceptionName);
            return (string)property.GetValue(null, null);
        }

        /// <summary>
        /// Runs one built-in resource type end to end: fetch from PVM, convert against the current
        /// local groups of that type, then save and apply. Any failure other than
        /// ServiceEndException is stored under resourceType, replacing an earlier entry for the
        /// same key, and swallowed; that is how Reflect learns which types failed. For a type other
        /// than GroupHost or GroupDiskArray nothing is fetched, and the plan is built from an empty
        /// list.
        /// </summary>
        private void ReflectPvmInformation(MonitorResourceType resourceType, Dictionary<MonitorResourceType, Exception> exceptionList)
        {
            try
            {
                // Checked before fetching and again before applying, so a shutdown that starts
                // during the slow remote calls aborts before any configuration is changed.
                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

                List<PvmServerGroupInfo> pvmGroupInfos = new List<PvmServerGroupInfo>();

                if (resourceType == MonitorResourceType.GroupHost)
                {
                    GetGroupHostInformation(pvmGroupInfos);
                }
                else if (resourceType == MonitorResourceType.GroupDiskArray)
                {
                    GetDiskArrayInformation(pvmGroupInfos);
                }

                ReflectRootInfo refRootInfo;
                List<ReflectServerGroupInfo> refGroupInfos;
                List<ReflectServerGroupMonitoringSetting> refMonitorSettings;
                List<PvmThresholdSetting> refThresholdSettings;
                List<PvmHostThresholdSetting> refServerThresholdSettings;

                //PVM取得情報をSMの構成情報に反映させる形に変換する
                MakeReflectInformation(pvmGroupInfos, out refRootInfo, out refGroupInfos, out refMonitorSettings, out refThresholdSettings,
                    out refServerThresholdSettings, resourceType);

                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

                //構成情報へを反映させる
                ReflectPvmInformation(refRootInfo, refGroupInfos, refMonitorSettings, refThresholdSettings,
                        refServerThresholdSettings, resourceType);

            }
            catch (ServiceEndException)
            {
                // Rethrown so that it bypasses exceptionList and reaches Reflect, which then ends
                // the whole pass rather than just this type.
                throw;
            }
            catch (Exception e)
            {
                exceptionList[resourceType] = e;
            }
        }

        /// <summary>
        /// Fetches the monitored disk arrays and turns each one into a group of its managed
        /// volumes. Errors other than a shutdown are traced here and rethrown, so
        /// ReflectPvmInformation records them for the final notice. The exit trace is written on
        /// every path.
        /// </summary>
        private void GetDiskArrayInformation(List<PvmServerGroupInfo> pvmGroupInfos)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.GetDiskArrayInformation", true);

            try
            {
                Dictionary<DiskArray, MonitoringProfile> monitoringDiskArrays = GetMonitoringDiskArrayInfo();
                ReflectDiskArrayInfo(pvmGroupInfos, monitoringDiskArrays);
            }
            catch (ServiceEndException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.GetDiskArrayInformation", e.Message, e.StackTrace);
                throw e;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetDiskArrayInformation", false);
            }
        }

        private void ReflectDiskArrayInfo(List<PvmServerGroupInfo> pvmGroupInfos, Dictionary<DiskArray, MonitoringProfile> monitoringDiskArrays)
        {
            // No monitored arrays means nothing is added, so pvmGroupInfos stays empty for this
            // type. The later plan then treats every PVM-made disk-array group that still has a
            // PVM id as gone. This return also comes before the entry and exit traces.
            if (monitoringDiskArrays == null || monitoringDiskArrays.Count == 0)
            {
                return;
            }
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.ReflectDiskArrayInfo", true);

                // All array ids are collected first, so the managed volumes of every array come
                // back in a single remote call. The split per array is then done locally by
                // GetManagedDiskVolumeByDiskArrayId. Null keys are skipped here and in the loop
                // below.
                List<Guid> reflectDiskArraysIds = new List<Guid>();
                foreach (DiskArray diskArray in monitoringDiskArrays.Keys)
                {
                    if (diskArray != null)
                    {
                        reflectDiskArraysIds.Add(diskArray.Identifier);
                    }
                }
                DiskVolumeCollection allManagedDiskVolumes = GetAllManagedDiskVolumes(reflectDiskArraysIds);

                foreach (DiskArray diskArray in monitoringDiskArrays.Keys)
                {
                    if (diskArray != null)
                    {
                        // The group path comes from the array name, normalised by
                        // ConvertSysPvGroupName. An array named A becomes the path \\A and so
                        // matches a path-linked local group whose SysPvGroupName is A or /A/.
                        PvmServerGroupInfo groupInfo = new PvmServerGroupInfo(diskArray);
                        groupInfo.MonitoringProfile = monitoringDiskArrays[diskArray];
                        groupInfo.GroupFullPath = ConvertSysPvGroupName(diskArray.Name);

                        DiskVolumeCollection managedDiskVolumesInDiskArray = GetManagedDiskVolumeByDiskArrayId(allManagedDiskVolumes, diskArray.Identifier);
                        List<PvmServerInfo> disksInRG = new List<PvmServerInfo>();
                        foreach (DiskVolume diskVolume in managedDiskVolumesInDiskArray)
                        {
                            if (diskVolume != null)
                            {
                                // Each volume becomes a server-like entry under the array's name
                                // and reuses the array's profile. HasMonitoringProfile is not set
                                // here, so volumes are never treated as having a profile of their
                                // own.
                                PvmServerInfo ServerInfo = new PvmServerInfo(diskArray.Name, diskVolume);
                                ServerInfo.MonitoringProfile= groupInfo.MonitoringProfile;
                                disksInRG.Add(ServerInfo);

                            }
                        }
                        groupInfo.Servers = disksInRG;
                        pvmGroupInfos.Add(groupInfo);
                    }
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.ReflectDiskArrayInfo", false);
            }
        }

        /// <summary>
        /// 指定したDiskArray群配下の管理対象のディスクボリュームのリストを取得する。
        /// </summary>
        /// <param name="reflectDiskArrayIds">DiskArrayの識別子のリスト</param>
        private DiskVolumeCollection GetAllManagedDiskVolumes(List<Guid> reflectDiskArrayIds)
        {
            // Only volumes whose status is Managed are requested. The ids are sent as one array,
            // so an id list that is empty because every key was null still makes the call.
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetAllManagedDiskVolumes", true);
                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();
                return UCConnector.UCClient.EnumerateDiskVolumeByDiskArrayIdsAndManaged(reflectDiskArrayIds.ToArray(), ZenvoNor.ManagedStatus.Managed);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetAllManagedDiskVolumes", false);
            }
        }

        /// <summary>
        /// DiskArray配下の管理対象のDiskVolumeを取得する
        /// </summary>
        private DiskVolumeCollection GetManagedDiskVolumeByDiskArrayId(DiskVolumeCollection allManagedDiskVolumes, Guid diskArrayGuid)
        {
            // Linear filter over the whole batch, run once per array, so the cost grows with
            // arrays times volumes. An array with no managed volumes gets an empty collection and
            // therefore a group with no servers.
            DiskVolumeCollection managedDiskVolumes = new DiskVolumeCollection();
            foreach (DiskVolume managedDiskVolume in allManagedDiskVolumes)
            {
                if (managedDiskVolume.DiskArrayId == diskArrayGuid)
                {
                    managedDiskVolumes.Add(managedDiskVolume);
                }
            }
            return managedDiskVolumes;
        }

        private Dictionary<DiskArray, MonitoringProfile> GetMonitoringDiskArrayInfo()
        {
            try
            {
                // The request is scoped by the addresses GetSysmonManagerNames reports for this
                // machine, so the answer depends on that name list.
                ServiceRegistry.Service.WriteTrace("PvmResources.GetMonitoringDiskArrayInfo", true);
                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();
                return UCConnector.UCClient.EnumerateMonitoringDiskArray(GetSysmonManagerNames());
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetMonitoringDiskArrayInfo", false);
            }
        }

        private void GetGroupHostInformation(List<PvmServerGroupInfo> pvmGroupInfos)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.GetGroupHostInformation", true);

            try
            {
                // Groups that have a PVM monitoring profile come first. GetSysmonManualPVMGroup
                // then appends groups that local nodes link by path; those have no key in
                // monitoringGroups and so end up without a profile.
                Dictionary<ServerGroup, MonitoringProfile> monitoringGroups = GetMonitoringServerGroupInfo();
                List<ServerGroup> reflectGroups = new List<ServerGroup>();
                reflectGroups.AddRange(monitoringGroups.Keys);

                GetSysmonManualPVMGroup(reflectGroups);
                ReflectServerGroupInfo(pvmGroupInfos, monitoringGroups, reflectGroups);
            }
            catch (ServiceEndException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Same handling as for disk arrays: traced, rethrown, and then recorded by
                // ReflectPvmInformation under GroupHost.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.GetGroupHostInformation", e.Message, e.StackTrace);
                throw e;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetGroupHostInformation", false);
            }


        }

        private void ReflectServerGroupInfo(List<PvmServerGroupInfo> pvmGroupInfos, Dictionary<ServerGroup, MonitoringProfile> monitoringGroups, List<ServerGroup> reflectGroups)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.ReflectServerGroupInfo", true);

                // No groups at all ends here with pvmGroupInfos unchanged; the finally still
                // writes the exit trace.
                if (reflectGroups.Count == 0) { return; }

                Dictionary<ServerDefinition, MachineDetail> allRunningMachines = null;
                Dictionary<ServerDefinition, MonitoringProfile> allMonitoringProfiles = null;

                // One call for all group ids returns every in-use host with its machine detail and
                // its own profile, and also refreshes the custom variables. The loop below then
                // picks each group's share locally instead of asking PVM again.
                List<Guid> reflectGroupsIds = new List<Guid>();
                foreach (ServerGroup grp in reflectGroups)
                {
                    if (grp != null)
                    {
                        reflectGroupsIds.Add(grp.Identifier);
                    }
                }

                GetRunningMachinesByServerGroupIds(out allRunningMachines, out allMonitoringProfiles,reflectGroupsIds.ToArray());

                //サーバグループ情報を作成
                {
                    Dictionary<Guid, MachineProcessor> allMachinesProcessors = null;
                    {
                        Dictionary<Guid, Parts[]> allMachinesParts = null;
                        {
                            //ホスト情報を取得
                            List<Guid> list = new List<Guid>();
                            // Machine ids of all running hosts feed two batched calls, socket info
                            // and parts. With no running hosts both calls are skipped and the
                            // dictionaries stay null; no lookup reaches them then, because every
                            // group's host list is empty.
                            foreach (MachineDetail detail in allRunningMachines.Values)
                            {
                                list.Add(detail.Machine.Identifier);
                            }

                            if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();
                            if (list.Count > 0)
                            {
                                allMachinesProcessors = UCConnector.UCClient.GetMachinesSocketInfo(list.ToArray());
                                allMachinesParts = UCConnector.UCClient.EnumeratePartsByMachineIds(list.ToArray());
                            }

                            foreach (ServerGroup reflectGroup in reflectGroups)
                            {
                                if (reflectGroup != null)
                                {
                                    //サーバグループ情報
                                    PvmServerGroupInfo pvmGroupInfo = new PvmServerGroupInfo(reflectGroup);

                                    try
                                    {
                                        // Groups appended from manual path links have no key in
                                        // monitoringGroups. The indexer throws
                                        // KeyNotFoundException and the empty catch leaves
                                        // MonitoringProfile unset for such a group.
                                        pvmGroupInfo.MonitoringProfile = monitoringGroups[reflectGroup];
                                    }
                                    catch
                                    {
                                    }

                                    if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();


                                    #region <<Get SysPv Group Full Path>>
                                    
                                    try
                                    {
                                        string key = "fullpath";

                                        // A fullpath extended parameter on the group is used as
                                        // given; only when it is absent is the path asked from
                                        // PVM. Both go through ConvertSysPvGroupName so they
                                        // compare with local SysPvGroupName values. A
                                        // ConnectionException ends this type; any other error is
                                        // traced and the group keeps no path, so no path-linked
                                        // local group can match it.
                                        if (reflectGroup.ExtendedParameters.ContainsKey(key))
                                        {
                                            pvmGroupInfo.GroupFullPath = ConvertSysPvGroupName(reflectGroup.ExtendedParameters[key]);
                                        }
                                        else
                                        {
                                            pvmGroupInfo.GroupFullPath = ConvertSysPvGroupName(GetGroupFullPath(reflectGroup));

                                        }
                                    }
                                    catch (ConnectionException)
                                    {
                                        throw;
                                    }
                                    catch (Exception ex)
                                    {
                                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get pvm path for group '{0}' is failure. Detail : {1} {2}", reflectGroup.Name, ex.Message, ex.StackTrace);
                                    }

                                    #endregion


                                    // 配下サーバ全件取得
                                    Dictionary<ServerDefinition, MachineDetail> allHosts = new Dictionary<ServerDefinition, MachineDetail>();
                                    try
                                    {
                                        if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

                                        // A Category group takes no hosts of its own here. Hosts
                                        // are gathered from its subgroups and, for subgroups that
                                        // are categories too, from their subgroups, two levels
                                        // down. Any other group takes the hosts owned by it or
                                        // running in it.
                                        if (reflectGroup.Type == ServerGroupType.Category)
                                        {
                                            ServerGroupCollection childGroups = UCConnector.UCClient.EnumerateSubgroup(reflectGroup.Identifier);
                                            if (childGroups != null && childGroups.Count > 0)
                                            {
                                                foreach (ServerGroup grp in childGroups)
                                                {
                                                    if (grp != null)
                                                    {
                                                        if (grp.Type == ServerGroupType.Category)
                                                        {
                                                            ServerGroupCollection childGroups2 = UCConnector.UCClient.EnumerateSubgroup(grp.Identifier);
                                                            if (childGroups2 != null && childGroups2.Count > 0)
                                                            {
                                                                foreach (ServerGroup grp2 in childGroups2)
                                                                {
                                                                    if (grp2 != null)
                                                                    {
                                                                        Dictionary<ServerDefinition, MachineDetail> childGroups2Machine = GetRunningMachinesByServerGroupId(allRunningMachines, grp2.Identifier);
                                                                        foreach (ServerDefinition serverdef in childGroups2Machine.Keys)
                                                                        {
                                                                            // Dictionary.Add throws ArgumentException when the
                                                                            // same ServerDefinition is already present. The
                                                                            // catch below traces that and keeps the hosts merged
                                                                            // up to that point.
                                                                            allHosts.Add(serverdef, childGroups2Machine[serverdef]);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // 配下グループのホスト情報をマージ
                                                            Dictionary<ServerDefinition, MachineDetail> childGroupsMachine = GetRunningMachinesByServerGroupId(allRunningMachines, grp.Identifier);
                                                            foreach (ServerDefinition serverdef in childGroupsMachine.Keys)
                                                            {
                                                                allHosts.Add(serverdef, childGroupsMachine[serverdef]);
                                                            }
                                                        }

                                                        // 配下グループのホスト情報をマージ
                                                        Dictionary<ServerDefinition, MachineDetail> childGroupsMachine2 = GetRunningMachinesByServerGroupId(allRunningMachines, grp.Identifier);
                                                        foreach (ServerDefinition serverdef in childGroupsMachine2.Keys)
                                                        {
                                                            allHosts.Add(serverdef, childGroupsMachine2[serverdef]);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            allHosts = GetRunningMachinesByServerGroupId(allRunningMachines, reflectGroup.Identifier);
                                        }
                                    }
                                    catch (ConnectionException)
                                    {
                                        // Losing the connection ends the whole type; any other
                                        // error only shortens this group's host list.
                                        throw;
                                    }
                                    catch (Exception e)
                                    {
                                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get machines of group '{0}' is failure. Detail : {1} {2}", reflectGroup.Name, e.Message, e.StackTrace);
                                    }

                                    List<PvmServerInfo> pvmServers = new List<PvmServerInfo>();
                                    // Each host becomes a PvmServerInfo. A host with its own PVM
                                    // profile keeps it and is marked HasMonitoringProfile;
                                    // otherwise it borrows the group's profile, which may be unset
                                    // for manually linked groups.
                                    foreach (ServerDefinition serverdef in allHosts.Keys)
                                    {
                                        if (serverdef != null)
                                        {
                                            MachineDetail detail = allHosts[serverdef];
                                            if (detail != null && detail.Machine != null)
                                            {
                                                //サーバ情報
                                                PvmServerInfo pvmServerInfo = new PvmServerInfo(reflectGroup.Name, detail.Machine);
                                                pvmServerInfo.ServerInfo = serverdef;
                                                // allMonitoringProfiles was filled with exactly the
                                                // keys of allRunningMachines, from which allHosts is
                                                // drawn, so this indexer finds every host; a null
                                                // value means the host has no profile of its own.
                                                if (allMonitoringProfiles[serverdef] == null)
                                                {
                                                    pvmServerInfo.MonitoringProfile = pvmGroupInfo.MonitoringProfile;
                                                }
                                                else
                                                {
                                                    pvmServerInfo.MonitoringProfile = allMonitoringProfiles[serverdef];
                                                    pvmServerInfo.HasMonitoringProfile = true;
                                                }
                                                // ManageIP is the management address from the
                                                // machine detail. IPAddressSet validates it later,
                                                // before it is copied to a node.
                                                pvmServerInfo.ManageIP = detail.IpAddress;
                                                try
                                                {
                                                    // A machine missing from either batch result throws
                                                    // KeyNotFoundException; the error is traced and the
                                                    // host is still listed. Parts is assigned first, so
                                                    // a missing processor entry leaves only Processor
                                                    // unset.
                                                    pvmServerInfo.Parts = allMachinesParts[detail.Machine.Identifier];
                                                    pvmServerInfo.Processor = allMachinesProcessors[detail.Machine.Identifier];
                                                }
                                                catch (Exception e)
                                                {
                                                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Failed to get Parts information on machine '{0}'. Detail : {1} {2}", serverdef.HostName, e.Message, e.StackTrace);
                                                }
                                                pvmServers.Add(pvmServerInfo);
                                            }
                                        }
                                    }

                                    pvmGroupInfo.Servers = pvmServers;
                                    pvmGroupInfos.Add(pvmGroupInfo);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.ReflectServerGroupInfo", false);
            }
        }
        /// <summary>
        /// ServerGroupから算出したPVMのグループフルパスを取得
        /// </summary>
        /// <param name="pvmGroup">ServerGroup</param>
        /// <returns>SysPvGroupName</returns>
        public string GetGroupFullPath(ServerGroup pvmGroup)
        {
            // A Container subgroup reports its parent group's path rather than its own, while any
            // other group is asked by its own id. A null group gives an empty string without any
            // remote call.
            string sysPvGroupName = string.Empty;
            if (pvmGroup != null)
            {
                if (pvmGroup.SubType == ServerGroupSubType.Container)
                {
                    sysPvGroupName = UCConnector.UCClient.GetGroupFullPath(pvmGroup.ParentGroupId);
                }
                else
                {
                    sysPvGroupName = UCConnector.UCClient.GetGroupFullPath(pvmGroup.Identifier);
                }
            }

            return sysPvGroupName;
        }

        private void GetVariableByMonitoringHosts(MonitoringHost[] monitoringHosts)
        {
            // Builds the custom-property map keyed by ServerDefinition.Identifier from every host
            // returned, in use or not. The result replaces
            // ServiceRegistry.CustomVariable.Variables as a whole, so properties of hosts that no
            // longer appear are dropped. Hosts without variables or without a definition are
            // skipped.
            Dictionary<Guid, Dictionary<string, string>> variables = new Dictionary<Guid, Dictionary<string, string>>();

            foreach (MonitoringHost host in monitoringHosts)
            {
                if (monitoringHosts != null && host.variables != null && host.serverDefinition != null)
                {
                    // Keys compare with OrdinalIgnoreCase, so Rack and RACK count as one property
                    // and only the value seen first is kept.
                    Dictionary<string, string> Variable =
                         new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // カスタムプロパティ設定する
                    foreach (string Key in host.variables.Keys)
                    {
                        //カスタムプロパティ名が重複している場合は、最初の１つめを設定する
                        if (!Variable.ContainsKey(Key))
                        {
                            Variable.Add(Key, host.variables[Key]);
                        }
                    }

                    //ホストの順序指定IDが重複している場合は、最初の１つめを設定する
                    if (!variables.ContainsKey(host.serverDefinition.Identifier))
                    {
                        variables.Add(host.serverDefinition.Identifier, Variable);
                    }
                }
            }

            ServiceRegistry.CustomVariable.Variables = variables;
        }


        /// <summary>
        /// 運用中ホスト情報を取得する。
        /// </summary>
        private void GetRunningMachinesByServerGroupIds(out Dictionary<ServerDefinition, MachineDetail> allRunningMachines, out Dictionary<ServerDefinition, MonitoringProfile> allMonitoringProfiles,
            Guid[] groupIdentifiers)
        {
            // A shutdown check before the remote call, since this runs deep inside
            // ReflectServerGroupInfo and a long fetch should not start during shutdown.
            if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

            allRunningMachines = new Dictionary<ServerDefinition, MachineDetail>();
            allMonitoringProfiles = new Dictionary<ServerDefinition, MonitoringProfile>();
            // Only hosts whose definition has UsedFlag set and that carry machine details are
            // kept. Both output maps receive the same keys; the profile value is null for a host
            // without its own profile.
            MonitoringHost[] monitoringHosts = UCConnector.UCClient.EnumerateMonitoringHostByGroupIds(groupIdentifiers);
            foreach (MonitoringHost monitoringHost in monitoringHosts)
            {
                if (monitoringHost.serverDefinition.UsedFlag && monitoringHost.machineDetail != null && monitoringHost.machineDetail.Machine != null)
                {
                    //運用中ホストを取得
                    allRunningMachines.Add(monitoringHost.serverDefinition, monitoringHost.machineDetail);
                    allMonitoringProfiles.Add(monitoringHost.serverDefinition, monitoringHost.monitoringProfile);
                }
            }
            // Custom properties are secondary here: a failure is traced and the host maps are
            // still returned to the caller.
            try
            {
                GetVariableByMonitoringHosts(monitoringHosts);
            }
            catch (Exception ex)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Fail to reflect Custom Property from SystemProvisioning. detail : {0}\r\n{1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// 指定したグループ配下に属する運用中ホストの情報を返す。
        /// </summary>
        /// <param name="allRunningMachines">すべての運用中ホストの情報</param>
        /// <param name="groupIdentifier">指定したグループID</param>
        /// <returns>指定したグループ配下の情報</returns>
        private Dictionary<ServerDefinition, MachineDetail> GetRunningMachinesByServerGroupId(Dictionary<ServerDefinition, MachineDetail> allRunningMachines, Guid groupIdentifier)
        {
            // A host matches when it is owned by or currently running in the group, so one host
            // can be returned for two groups, for example owned by A and running in B.
            Dictionary<ServerDefinition, MachineDetail> dictionary = new Dictionary<ServerDefinition, MachineDetail>();
            foreach (ServerDefinition definition in allRunningMachines.Keys)
            {
                if ((definition.OwnerGroupId == groupIdentifier) || (definition.RunningGroupId == groupIdentifier))
                {
                    dictionary.Add(definition, allRunningMachines[definition]);
                }
            }
            return dictionary;
        }

        private void GetSysmonManualPVMGroup(List<ServerGroup> reflectGroups)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetSysmonManualPVMGroup", true);

                // Walks the top-level nodes of a copy of the root. Every such node is cast to
                // ServerGroupNode, so a top-level node of another class would throw
                // InvalidCastException. The node type is not checked, so linked groups of any
                // resource type are resolved here.
                Node[] groupNodes = ((GroupNode)((RootNode)ServiceRegistry.Resources.Root).Copy()).Nodes;

                foreach (Node node in groupNodes)
                {
                    ServerGroupNode SvGroupNode = (ServerGroupNode)node;
                    // Only nodes linked to PVM by path (SysPvFlag) but not created from PVM are
                    // resolved here; PVM-made groups are left to the monitoring-group list.
                    if (SvGroupNode.SysPvFlag && !SvGroupNode.SysPvMadeFlag)
                    {
                        ServerGroup pvmGroup = null;
                        if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();
                        try
                        {
                            // The stored path is normalised before the lookup. A
                            // ConnectionException aborts the type; any other error is traced and
                            // handled as a missing group.
                            pvmGroup = UCConnector.UCClient.GetCategoryOrModelByPath(ConvertSysPvGroupName(SvGroupNode.SysPvGroupName));
                        }
                        catch (ConnectionException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            ServiceRegistry.Service.WriteLine(TraceLevel.Error, "group : {0} does not exist. detail : {1} {2}", SvGroupNode.SysPvGroupName, e.Message, e.StackTrace);
                        }

                        if (pvmGroup == null)
                        {
                            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "group is null");
                            // A missing group sends notification 31 on every pass for as long as
                            // the local link remains.
                            ServiceRegistry.Service.Notify(31, string.Format(RmServer.ErrNotExistPvmGroup, SvGroupNode.SysPvGroupName));
                        }
                        else
                        {
                            // Duplicates are found by Identifier, so a group already returned with
                            // a monitoring profile is not added a second time and keeps that
                            // profile.
                            bool existFlag = false;
                            foreach (ServerGroup group in reflectGroups)
                            {
                                if (group.Identifier.Equals(pvmGroup.Identifier))
                                {
                                    existFlag = true;
                                    break;
                                }
                            }
                            if (!existFlag)
                            {
                                reflectGroups.Add(pvmGroup);
                            }
                        }
                    }
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetSysmonManualPVMGroup", false);
            }
        }

        /// <summary>
        /// SystemProvisioningからホストグループ(アプライアンスは含まない)の一覧を取得する。
        /// </summary>
        private Dictionary<ServerGroup, MonitoringProfile> GetMonitoringServerGroupInfo()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetMonitoringServerGroupInfo", true);

                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();
                return UCConnector.UCClient.EnumerateMonitoringGroup(GetSysmonManagerNames());
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetMonitoringServerGroupInfo", false);
            }
        }

        /// <summary>
        /// SystemMonitor管理サーバとして通知するアドレスの一覧を取得する。
        /// </summary>
        private string[] GetSysmonManagerNames()
        {
            List<string> managers = new List<string>();

            //アドレスが指定されていない場合はすべて設定する
            if (string.IsNullOrEmpty(ServiceRegistry.DefaultData.SysmonHostName))
            {
                IPAddress[] hostAddresses = null;
                try
                {
                    // A failed local lookup is traced and leaves hostAddresses null. No local
                    // addresses are then listed, and only the loopback test below can still add an
                    // entry.
                    hostAddresses = Dns.GetHostEntry(Environment.MachineName).AddressList;
                }
                catch (Exception e)
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get ip address failure by host name. Detail : {0}", e.Message);
                }

                if (hostAddresses != null)
                {
                    foreach (IPAddress ip in hostAddresses)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            managers.Add(ip.ToString());
                        }
                    }
                }

                //要求元アドレスを取得
                # region <<GetHost>>

                List<IPAddress> targetAddresses = new List<IPAddress>();
                try
                {
                    // A literal address is used as given; a host name fails Parse with
                    // FormatException and is resolved through DNS instead.
                    targetAddresses.Add(IPAddress.Parse(ServiceRegistry.Service.Config.SystemProvisioningServerName));
                }
                catch (FormatException)
                {
                    targetAddresses = new List<IPAddress>(Dns.GetHostEntry(ServiceRegistry.Service.Config.SystemProvisioningServerName).AddressList);
                }
                catch (Exception e)
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Get ip address failure by SystemProvisioning server name. Detail : {0}", e.Message);
                }
                

               #endregion


                if (targetAddresses != null)
                {
                    string LOCALHOST = "127.0.0.1";
                    foreach (IPAddress targetAddress in targetAddresses)
                    {
                        if (targetAddress.AddressFamily == AddressFamily.InterNetwork)
                        {
                            //要求元アドレスがloopbackアドレスである場合追加
                            if (IPAddress.IsLoopback(targetAddress))
                            {
                                managers.Add(LOCALHOST);
                                break;
                            }
                            //要求元アドレスが上記以外で、ローカルホストに属している場合、"127.0.0.1"を追加
                            if (hostAddresses != null)
                            {
                                bool haveAdress = false;
                                foreach (IPAddress hostAddress in hostAddresses)
                                {
                                    if ((hostAddress.AddressFamily == AddressFamily.InterNetwork) && hostAddress.Equals(targetAddress))
                                    {
                                        haveAdress = true;
                                        break;
                                    }
                                }
                                if (haveAdress)
                                {
                                    managers.Add(LOCALHOST);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            //アドレスが指定されている場合は追加する
            else
            {
                managers.Add(ServiceRegistry.DefaultData.SysmonHostName);
            }

            return managers.ToArray();
        }

        /// <summary>
        /// Applies the plan for one built-in type. GetMoveNodes runs first so that servers which
        /// changed group are saved as moves. Groups and servers, collect settings and thresholds
        /// are saved and return their deltas. Groups and servers are then applied, moved servers
        /// appended to dboServers, and only then are collect and threshold settings applied,
        /// because both take dboServers. No finally is used, so an exception skips the exit trace.
        /// </summary>
        private void ReflectPvmInformation(ReflectRootInfo refRootInfo, List<ReflectServerGroupInfo> refGroupInfos,
            List<ReflectServerGroupMonitoringSetting> refMonitorSettings, List<PvmThresholdSetting> refThresholdSettings,
            List<PvmHostThresholdSetting> refServerThresholdSettings, MonitorResourceType targetType)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.ReflectPvmInformation", true);

            //SystemMonitorの構成情報を取得する
            List<SvServerGroupNode> dboGroups, adGroups, changeGroups;
            List<SvServerNode> dboServers, changeServers;
            List<SvResourceManager.RemoveServerData> removeServers;

            Dictionary<int, ServerNode> adds = null;
            Dictionary<int, ServerNode> news = null;
            // adds goes into the save as the moved original nodes; news holds the rewritten add
            // nodes keyed by the same node IDs.
            GetMoveNodes(refGroupInfos, out adds, out news);

            ServiceRegistry.Resources.SavePvmGroupsAndServers(refRootInfo, refGroupInfos, adds,
                out dboGroups, out adGroups, out changeGroups, out dboServers, out changeServers, out removeServers, targetType);

            //監視設定を取得
            List<PerformanceCollectTarget> addCTargets, removeCTargets, changeCTargets;
            ServiceRegistry.CollectSettingManager.SavePvmMonitoringSetting(refMonitorSettings,
                out addCTargets, out removeCTargets, out changeCTargets, targetType);

            //閾値設定を取得
            ThresholdSettingInfo tsInfo;
            ServiceRegistry.ThresholdSetting.SavePvmThresholdSetting(refThresholdSettings, refServerThresholdSettings, out tsInfo, targetType);

            //SystemMonitorの構成情報へ反映させる。
            ServiceRegistry.Resources.ReflectPvmGroupsAndServers(dboGroups, adGroups, changeGroups,
                dboServers, changeServers, removeServers);
            foreach (ServerNode node in news.Values)
            {
                // Each moved server is fetched by its kept node ID after the apply step, so it
                // must exist in Resources by then. It joins dboServers and a TFChangeServer task
                // is queued for it with both flags true.
                SvServerNode moveServer = ServiceRegistry.Resources.SvServerNode(node.ID);
                dboServers.Add(moveServer);

                TaskFactory factory = new TFChangeServer(moveServer, true, true);
                ServiceRegistry.TaskManager.Add(factory);
            }

            //監視設定を反映
            ServiceRegistry.CollectSettingManager.ReflectPvmMonitoringSetting(addCTargets, removeCTargets, changeCTargets,
                adGroups, dboServers, changeServers, GetGroupNodeByType(targetType));

            //閾値設定を反映
            ServiceRegistry.ThresholdSetting.ReflectPvmThresholdSetting(tsInfo,
                adGroups, dboServers, changeServers, addCTargets, removeCTargets);

            ServiceRegistry.Service.WriteTrace("PvmResources.ReflectPvmInformation", false);
        }

        /// <summary>
        /// 追加と削除に跨張り替えるノードを抽出する。
        /// </summary>
        private void GetMoveNodes(List<ReflectServerGroupInfo> refGroupInfos, out Dictionary<int, ServerNode> moveServrs, out Dictionary<int, ServerNode> newServers)
        {
            // A move is a server removed from one group and added to another with the same PVM
            // Identifier. Example: a host with Identifier G, node 7 in group A, now reported under
            // group B. Node 7 lands in moveServrs, the add node for G is given ID 7, and that add
            // node is stored in newServers under 7.
            moveServrs = new Dictionary<int, ServerNode>();
            newServers = new Dictionary<int, ServerNode>();

            List<ServerNode> addServers = new List<ServerNode>();
            List<ServerNode> removeServers = new List<ServerNode>();

            // Removals and additions are pooled across all groups, so a server leaving one group
            // and entering another can be matched.
            foreach (ReflectServerGroupInfo info in refGroupInfos)
            {
                if (info.RemoveServers.Count > 0)
                {
                    removeServers.AddRange(info.RemoveServers);
                }

                if (info.AddServers.Count > 0)
                {
                    addServers.AddRange(info.AddServers);
                }
            }

            if (addServers.Count > 0 && removeServers.Count > 0)
            {
                foreach (ServerNode removeServer in removeServers)
                {
                    //PVMの識別子一致、紐付くGroupのIDが異なる
                    foreach (ServerNode addServer in addServers)
                    {
                        Guid addId = addServer.Identifier;

                        // Same PVM Identifier and a different parent ID are both required; a
                        // server removed from and re-added to the same group is not a move.
                        if (
                            addId.Equals(removeServer.Identifier) &&
                            addServer.Parent.ID != removeServer.Parent.ID)
                        {
                            // A removed node that appears twice is taken once; Dictionary.Add
                            // would throw on the repeated key.
                            if (moveServrs.ContainsKey(removeServer.ID))
                            {
                                break;
                            }
                            moveServrs.Add(removeServer.ID, removeServer);
                            break;
                        }
                    }
                }
            }

            if (moveServrs.Count > 0)
            {
                foreach (ServerNode moveServer in moveServrs.Values)
                {
                    // 一致する情報を抽出
                    bool Exist = false;
                    foreach (ReflectServerGroupInfo info in refGroupInfos)
                    {
                        foreach (ServerNode newServer in info.AddServers)
                        {
                            // The add node is the same object held in refGroupInfos, so giving it
                            // the old ID here also changes what SavePvmGroupsAndServers receives.
                            // Only the first matching add node across all groups is rewritten.
                            if (newServer.Identifier.Equals(moveServer.Identifier))
                            {
                                // 移動するサーバのIDをadd情報へ設定
                                newServer.ID = moveServer.ID;

                                // サーバに接続情報が設定されている場合
                                if ((int)(moveServer.GetConnectionRule & AcquireConnectionSettingRule.NodeType) == (int)AcquireConnectionSettingRule.NodeType)
                                {
                                    newServer.GetConnectionRule = moveServer.GetConnectionRule;
                                    newServer.ConnectionSettingInformation = (ConnectionSetting)moveServer.ConnectionSettingInformation.Clone();
                                }

                                newServers[newServer.ID] = newServer;

                                Exist = true;
                                break;
                            }
                        }

                        if (Exist)
                        {
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// PVMから取得した情報を構成情報へ反映でき得る形式に変換する。
        /// </summary>
        public PvmInformation GetPvmInformation()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetPvmInformation", true);

                // Clearing the shared static flag here means a connection failure in this call is
                // always reported. It also resets the suppression that Reflect relies on.
                _IsLastError = false;

                UniversalConnectorServerClient Client = null;

                try
                {
                    Client = UCConnector.UCClient;
                }
                catch (Exception ex)
                {
                    if (!_IsLastError)
                    {
                        ServiceRegistry.Service.Notify(30, ex.Message);
                    }
                    _IsLastError = true;
                    return null;
                }

                PvmInformation info = new PvmInformation();

                ServerGroupCollection serverGroups = UCConnector.UCClient.EnumerateGroupTop();
                if (serverGroups == null)
                {
                    return info;
                }

                foreach (ServerGroup serverGroup in serverGroups)
                {
                    PvmGroup lvGroup = new PvmGroup();
                    lvGroup.Name = serverGroup.Name;
                    try
                    {
                        lvGroup.FullName = GetGroupFullPath(serverGroup);
                    }
                    catch (FaultException<ArgumentException>)
                    {
                        continue;
                    }
                    info.GroupList.Add(lvGroup);

                    // Each level makes one EnumerateSubgroup call per group, so the number of
                    // remote calls grows with the number of groups in the first two levels.
                    ServerGroupCollection childGroups = UCConnector.UCClient.EnumerateSubgroup(serverGroup.Identifier);
                    if (childGroups != null)
                    {
                        foreach (ServerGroup childGroup in childGroups)
                        {
                            PvmGroup childgroup = new PvmGroup();
                            childgroup.Name = childGroup.Name;

                            try
                            {
                                childgroup.FullName = GetGroupFullPath(childGroup);
                            }
                            catch (FaultException<ArgumentException>)
                            {
                                continue;
                            }

                            lvGroup.GroupList.Add(childgroup);

                            ServerGroupCollection childGroup2s =
                                UCConnector.UCClient.EnumerateSubgroup(childGroup.Identifier);
                            if (childGroup2s != null)
                            {
                                foreach (ServerGroup childGroup2 in childGroup2s)
                                {
                                    PvmGroup childGroup2lv = new PvmGroup();
                                    childGroup2lv.Name = childGroup2.Name;
                                    try
                                    {
                                        childGroup2lv.FullName = GetGroupFullPath(childGroup2);
                                    }
                                    catch (FaultException<ArgumentException>)
                                    {
                                        continue;
                                    }

                                    childgroup.GroupList.Add(childGroup2lv);
                                }
                            }
                        }
                    }
                }
                return info;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.GetPvmInformation", e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify(31, e.Message);
                return null;
            }
            finally
            {
                // Cleared again on every exit, so this call never leaves Reflect's suppression
                // switched on.
                _IsLastError = false;

                ServiceRegistry.Service.WriteTrace("PvmResources.GetPvmInformation", false);
            }
        }

        /// <summary>
        /// Builds the four plans for one type from a single set of local group nodes. Groups come
        /// first because MakeAddRemoveServers reads refRootInfo.AddGroups and RemoveGroups; the
        /// monitoring and threshold plans only read pvmGroupInfos and the local nodes.
        /// </summary>
        private void MakeReflectInformation(
            List<PvmServerGroupInfo> pvmGroupInfos, out ReflectRootInfo refRootInfo, out List<ReflectServerGroupInfo> refGroupInfos,
            out List<ReflectServerGroupMonitoringSetting> refMonitorSettings, out List<PvmThresholdSetting> refThresholdSettings,
            out List<PvmHostThresholdSetting> refServerThresholdSettings, MonitorResourceType targetType)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeReflectInformation", true);

                Node[] groupnodes = GetGroupNodeByType(targetType);

                //ServerGroupの追加/削除作成
                MakeAddRemoveGroups(pvmGroupInfos, out refRootInfo, groupnodes);

                //ServerGroup/ServerNodeの追加/変更/削除データ作成
                MakeAddRemoveServers(pvmGroupInfos, refRootInfo, out refGroupInfos, groupnodes);

                //モニタリング設定変更データ作成
                MakeMonitoringSetting(pvmGroupInfos, out refMonitorSettings, groupnodes);

                //閾値設定変更データ作成
                MakeThresholdSetting(pvmGroupInfos, out refThresholdSettings, out refServerThresholdSettings, groupnodes);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeReflectInformation", false);
            }
        }
        private Node[] GetGroupNodeByType(MonitorResourceType targetType)
        {
            List<Node> groupnodeList = new List<Node>();
            // Filters the top-level nodes of Root.Copy() by Type, so planning works on the copied
            // nodes rather than on Root itself. Only direct children of the root are considered.
            foreach (Node node in ((GroupNode)((RootNode)ServiceRegistry.Resources.Root).Copy()).Nodes)
            {
                if ((node.Type == targetType))
                {
                    groupnodeList.Add(node);
                }
            }
            return groupnodeList.ToArray();

        }

        /// <summary>
        /// For every PVM group and each local group it matches, all local children start as
        /// removals and all PVM servers as additions, and the two are then paired. A pair becomes a
        /// change when the refreshed copy differs. New groups get all their servers added, removed
        /// groups lose all children, and groups without any difference produce no entry.
        /// </summary>
        private void MakeAddRemoveServers(
            List<PvmServerGroupInfo> pvmGroupInfos, ReflectRootInfo refRootInfo, out List<ReflectServerGroupInfo> refGroupInfos, Node[] grouplist)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveServers", true);

            refGroupInfos = new List<ReflectServerGroupInfo>();

            try
            {
                foreach (PvmServerGroupInfo pvmGroupInfo in pvmGroupInfos)
                {
                    //SystemMonitorサーバグループ走査
                    foreach (Node nd in grouplist)
                    {
                        ServerGroupNode svGroup = (ServerGroupNode)nd;
                        // Type must match and the local group must be PVM-linked. The two nested
                        // tests then mean: a PVM-made group matches by PvmGroupIdentifier, a
                        // path-linked group by its normalised full path compared ignoring case, so
                        // \\A\B matches /a/b/.
                        if (pvmGroupInfo.Type == svGroup.Type && svGroup.SysPvFlag)
                        {
                            //PVMグループIDが同一、もしくはIDが同一でないがフルパスが一致
                            if (!svGroup.SysPvMadeFlag || svGroup.PvmGroupIdentifier == pvmGroupInfo.Identifier)
                            {
                                if (svGroup.SysPvMadeFlag || string.Compare(ConvertSysPvGroupName(svGroup.SysPvGroupName), pvmGroupInfo.GroupFullPath, true) == 0)
                                {
                                    // A path-linked group steps aside when another PVM-made group
                                    // already holds this PVM id, so the made group alone receives
                                    // the servers.
                                    if (!svGroup.SysPvMadeFlag && string.Compare(ConvertSysPvGroupName(svGroup.SysPvGroupName), pvmGroupInfo.GroupFullPath, true) == 0)
                                    {
                                        bool isReflect = false;

                                        foreach (Node nd5 in grouplist)
                                        {
                                            ServerGroupNode svGroup5 = (ServerGroupNode)nd5;
                                            if (( ((Node)svGroup).ID != ((Node)svGroup5).ID) && svGroup5.SysPvMadeFlag && svGroup5.PvmGroupIdentifier == pvmGroupInfo.Identifier)
                                            {
                                                isReflect = true;
                                                break;
                                            }
                                        }
                                        if (isReflect)
                                        {
                                            continue;
                                        }


                                    }

                                    ReflectServerGroupInfo refGroupInfo = new ReflectServerGroupInfo(svGroup);

                                    // All current children start as removals; each child paired
                                    // with a PVM server below is taken out of the list again.
                                    foreach (Node nd1 in ((GroupNode)svGroup).Nodes)
                                    {
                                        ServerNode svSvr = (ServerNode)nd1;
                                        refGroupInfo.RemoveServers.Add(svSvr);
                                    }

                                    //追加対象リソースをArrayListへ格納
                                    ArrayList addList = new ArrayList();
                                    foreach (PvmServerInfo pvmServerInfo in pvmGroupInfo.Servers)
                                    {
                                        addList.Add(pvmServerInfo);
                                    }

                                    //SystemMonitorサーバグループが保持する情報走査
                                    foreach (Node nd2 in ((GroupNode)svGroup).Nodes)
                                    {
                                        ServerNode svSvr = (ServerNode)nd2;
                                        foreach (PvmServerInfo pvmServerInfo in pvmGroupInfo.Servers)
                                        {
                                            //リソース種別とPVM識別子が一致、追加対象リソースに含まれているかどうか
                                            if (svSvr.Type == pvmServerInfo.Type &&
                                                (pvmServerInfo.ServerInfo != null || pvmServerInfo.DiskVolume != null))
                                            {
                                                // PVMサーバ名参照か、PVMサーバIDを参照するか判別し検索
                                                if ((svSvr.PvmHostIdentifier != Guid.Empty && svSvr.PvmHostIdentifier == pvmServerInfo.Identifier) ||
                                                    (svSvr.PvmHostIdentifier == Guid.Empty && string.Compare(svSvr.Name, pvmServerInfo.Name, true) == 0))
                                                {
                                                    // Edits go to a copy, so the live node is untouched
                                                    // until the plan is applied.
                                                    ServerNode svSvrUpt = (ServerNode)svSvr.Copy();
                                                    svSvrUpt.PVMFlag = true;

                                                    //各データを設定
                                                    if (pvmServerInfo.Type == MonitorResourceType.Host)
                                                    {
                                                        //StatusInfoSetが例外発生した場合、このリソースを飛ばして次へ進む。
                                                        if (!StatusInfoSet(svSvrUpt, pvmServerInfo))
                                                            continue;

                                                        // When StatusInfoSet returns false the loop tries
                                                        // the next PVM server. If none pairs, this node
                                                        // stays in RemoveServers, while the same PVM entry
                                                        // stays in addList, where StatusInfoSet fails again
                                                        // and it is skipped.
                                                        if (svGroup.ReflectIPAddress)
                                                            IPAddressSet(svSvrUpt, pvmServerInfo);

                                                        //接続情報更新
                                                        if ((int)(svSvrUpt.GetConnectionRule & AcquireConnectionSettingRule.NodeType) != (int)AcquireConnectionSettingRule.NodeType)
                                                        {
                                                            //監視プロファイルから生成
                                                            if (pvmServerInfo.MonitoringProfile != null)
                                                                SetNodeAccountInfo(pvmServerInfo.MonitoringProfile, svSvrUpt);
                                                        }

                                                        // SucceedFlag is cleared only when the host has its
                                                        // own enabled profile; a host using the group's
                                                        // profile, or none, keeps it set.
                                                        if (pvmServerInfo.HasMonitoringProfile && pvmServerInfo.MonitoringProfile != null && pvmServerInfo.MonitoringProfile.Enabled)
                                                        {
                                                            svSvrUpt.SucceedFlag = false;
                                                        }
                                                        else
                                                        {
                                                            svSvrUpt.SucceedFlag = true;
                                                        }
                                                    }
                                                    else if (pvmServerInfo.Type == MonitorResourceType.DiskVolume)
                                                    {
                                                        // Volumes always keep SucceedFlag set, since they
                                                        // carry no profile of their own.
                                                        DiskVolumeInfoSet(svSvrUpt, pvmServerInfo);
                                                        svSvrUpt.SucceedFlag = true;
                                                    }

                                                    // 取得範囲に差異が存在するか
                                                    if (!svSvr.Check(svSvrUpt))
                                                    {
                                                        refGroupInfo.ChangeServers.Add(svSvrUpt);
                                                    }

                                                    //削除対象リソースから削除
                                                    refGroupInfo.RemoveServers.Remove(svSvr);
                                                    addList.Remove(pvmServerInfo);

                                                    // Stops after the first pairing, so one local node
                                                    // takes at most one PVM entry.
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    //addListの情報を追加対象リソースにする
                                    foreach (PvmServerInfo pvmServerInfo in addList)
                                    {
                                        // Whatever PVM entry was not paired becomes a new node
                                        // under this group, marked as made from PVM.
                                        ServerNode svSvrAd = new ServerNode();
                                        svSvrAd.Type = pvmServerInfo.Type;
                                        svSvrAd.Parent = svGroup;
                                        svSvrAd.PVMFlag = true;
                                        svSvrAd.SysPvMadeFlag = true;

                                        if (pvmServerInfo.Type == MonitorResourceType.Host)
                                        {
                                            //StatusInfoSetが例外発生した場合、このリソースを追加対象から除外して次へ進む。
                                            if (!StatusInfoSet(svSvrAd, pvmServerInfo))
                                                continue;

                                            if (svGroup.ReflectIPAddress)
                                                IPAddressSet(svSvrAd, pvmServerInfo);

                                            // Account information is copied from any enabled
                                            // profile, the host's own or the inherited one.
                                            // SucceedFlag is set false only when the host has its
                                            // own enabled profile; otherwise it keeps its initial
                                            // value.
                                            if (pvmServerInfo.HasMonitoringProfile && pvmServerInfo.MonitoringProfile != null && pvmServerInfo.MonitoringProfile.Enabled)
                                            {
                                                //監視プロファイルから生成
                                                SetNodeAccountInfo(pvmServerInfo.MonitoringProfile, svSvrAd);

                                                svSvrAd.SucceedFlag = false;
                                            }
                                            else if (pvmServerInfo.MonitoringProfile != null && pvmServerInfo.MonitoringProfile.Enabled)
                                            {
                                                //監視プロファイルから生成
                                                SetNodeAccountInfo(pvmServerInfo.MonitoringProfile, svSvrAd);
                                            }

                                        }
                                        else if (pvmServerInfo.Type == MonitorResourceType.DiskVolume)
                                        {
                                            DiskVolumeInfoSet(svSvrAd, pvmServerInfo);
                                            svSvrAd.SucceedFlag = true;
                                        }


                                        refGroupInfo.AddServers.Add(svSvrAd);
                                    }

                                    if (refGroupInfo.AddServers.Count != 0 ||
                                        refGroupInfo.ChangeServers.Count != 0 ||
                                        refGroupInfo.RemoveServers.Count != 0)
                                    {
                                        refGroupInfos.Add(refGroupInfo);
                                    }
                                }
                            }
                        }
                    }
                }

                //追加対象ノードの場合
                foreach (ServerGroupNode svsvgrp in refRootInfo.AddGroups)
                {
                    // New groups from MakeAddRemoveGroups have no children yet, so each receives
                    // every server of the PVM group with the same type and normalised full path.
                    foreach (PvmServerGroupInfo pvmGroupInfo in pvmGroupInfos)
                    {
                        //リソース種別 & PVM識別子
                        if (svsvgrp.Type == pvmGroupInfo.Type && svsvgrp.SysPvFlag)
                        {
                            if (string.Compare(pvmGroupInfo.GroupFullPath, ConvertSysPvGroupName(svsvgrp.SysPvGroupName), true) == 0)
                            {
                                ReflectServerGroupInfo refGroupInfo = new ReflectServerGroupInfo(svsvgrp);

                                foreach (PvmServerInfo pvmServerInfo in pvmGroupInfo.Servers)
                                {
                                    ServerNode svSvrAd = new ServerNode();
                                    svSvrAd.Type = pvmServerInfo.Type;
                                    svSvrAd.Parent = svsvgrp;
                                    svSvrAd.PVMFlag = true;
                                    svSvrAd.SysPvMadeFlag = true;

                                    if (pvmServerInfo.Type == MonitorResourceType.Host)
                                    {
                                        //StatusInfoSetが例外発生した場合、追加対象リソースから除外してループを抜ける。
                                        if (!StatusInfoSet(svSvrAd, pvmServerInfo))
                                            break;

                                        if (svsvgrp.ReflectIPAddress)
                                            IPAddressSet(svSvrAd, pvmServerInfo);

                                        if (pvmServerInfo.HasMonitoringProfile && pvmServerInfo.MonitoringProfile != null && pvmServerInfo.MonitoringProfile.Enabled)
                                        {
                                            SetNodeAccountInfo(pvmServerInfo.MonitoringProfile, svSvrAd);
                                            svSvrAd.SucceedFlag = false;
                                        }
                                        else if (pvmServerInfo.MonitoringProfile != null && pvmServerInfo.MonitoringProfile.Enabled)
                                        {
                                            SetNodeAccountInfo(pvmServerInfo.MonitoringProfile, svSvrAd);
                                        }

                                    }
                                    else if (pvmServerInfo.Type == MonitorResourceType.DiskVolume)
                                    {
                                        DiskVolumeInfoSet(svSvrAd, pvmServerInfo);
                                        svSvrAd.SucceedFlag = true;
                                    }

                                    refGroupInfo.AddServers.Add(svSvrAd);
                                }

                                // Because a failed host ends the loop, servers listed after it are
                                // not added in this pass; if it was the first, the new group gets
                                // no entry at all. The break means only the first matching PVM
                                // group is used.
                                if (refGroupInfo.AddServers.Count == 0) break;

                                refGroupInfos.Add(refGroupInfo);
                                break;
                            }
                        }
                    }
                }

                //削除対象ノードの場合
                foreach (ServerGroupNode svsvgrp in refRootInfo.RemoveGroups)
                {
                    // Removed groups lose every child. Only PVM-linked groups are handled, and a
                    // removed group without children produces no entry.
                    if (svsvgrp.SysPvFlag)
                    {
                        ReflectServerGroupInfo refGroupInfo = new ReflectServerGroupInfo(svsvgrp);

                        foreach (Node nd in ((GroupNode)svsvgrp).Nodes)
                        {
                            refGroupInfo.RemoveServers.Add((ServerNode)nd);
                        }

                        if (refGroupInfo.RemoveServers.Count != 0)
                        {
                            refGroupInfos.Add(refGroupInfo);
                        }
                    }
                }
            }
            catch (ServiceEndException)
            {
                // ServiceEndException passes without the error trace; other errors are traced and
                // rethrown, so the whole type fails.
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeAddRemoveServers", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveServers", false);
            }
        }

        private void DiskVolumeInfoSet(ServerNode sysmonServer, PvmServerInfo pvmServer)
        {
            // Name and PvmHostIdentifier come from the volume. Gathering stays OFF when it was
            // turned off; any other value, including OFF_WR_NODELETE, becomes ON.
            sysmonServer.Name = pvmServer.Name;
            sysmonServer.PvmHostIdentifier = pvmServer.Identifier;

            if (sysmonServer.GatheringFlag != RmGathering.OFF)
            {
                sysmonServer.GatheringFlag = RmGathering.ON;
            }

        }

        /// <summary>
        /// Builds one group threshold set per PVM group, from the optional VM-optimisation bounds
        /// and the group profile, and one host set per threshold of each server that has its own
        /// profile. Any exception, ServiceEndException included, is traced and rethrown.
        /// </summary>
        private void MakeThresholdSetting(
            List<PvmServerGroupInfo> pvmGroupInfos,
            out List<PvmThresholdSetting> refThresholdSettings, out List<PvmHostThresholdSetting> refServerThresholdSettings, Node[] grouplist)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeThresholdSetting", true);

            //閾値設定を返すリスト
            refThresholdSettings = new List<PvmThresholdSetting>();
            refServerThresholdSettings = new List<PvmHostThresholdSetting>();

            try
            {
                foreach (PvmServerGroupInfo pvmGroupInfo in pvmGroupInfos)
                {
                    //閾値設定
                    List<ThresholdMethod> groupMethods = new List<ThresholdMethod>();

                    bool vmOptimizationIsAvailable = false;
                    try
                    {
                        // A missing key or an unparsable value throws and is swallowed, leaving
                        // the optimisation bounds off for this group.
                        vmOptimizationIsAvailable = bool.Parse(pvmGroupInfo.ServerGroup.ExtendedParameters["VMOptimizationIsAvailable"]);
                    }
                    catch { }

                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "VMOptimizationIsAvailable=" + vmOptimizationIsAvailable);
                    //仮想リソース配置最適化
                    if (vmOptimizationIsAvailable)
                    {
                        // Both bounds attach to the configured CPU Usage (%) entry; without that
                        // entry no optimisation threshold is made.
                        PerformanceInformation pi = ServiceRegistry.PerformanceSetting.Find("CPU Usage (%)");
                        if (pi != null)
                        {
                            //仮想リソース配置最適化用のCPU高負荷閾値設定を閾値設定リストに追加する。
                            if (pvmGroupInfo.ServerGroup.ExtendedParameters.ContainsKey("HighLoadBound"))
                            {
                                PvmThresholdMethod highLoadMethod = new PvmThresholdMethod();

                                Threshold highLoadThreshold = new Threshold();
                                try
                                {
                                    // float.Parse uses the current culture. A parse failure only
                                    // skips this bound and is traced in the catch below.
                                    highLoadThreshold.Value = float.Parse(pvmGroupInfo.ServerGroup.ExtendedParameters["HighLoadBound"]);

                                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "high load value=" + highLoadThreshold.Value);

                                    highLoadThreshold.NoticeDivision.NoticeType = NoticeType.Event;
                                    // イベント出力テンプレートの「仮想リソース配置最適化用アラート」を使用する
                                    highLoadThreshold.NoticeDivision.Num = 6;
                                    highLoadThreshold.CheckDir = CheckDirection.Upper;
                                    highLoadThreshold.ErrorLevel = ErrorLevel.Error;
                                    highLoadMethod.Thresholds.Add(highLoadThreshold);

                                    // High load must persist: CheckCount, IntervalCount and
                                    // OverCount are all 10, against 30 for the low-load bound
                                    // below.
                                    highLoadMethod.CheckCount = 10;
                                    highLoadMethod.IntervalCount = 10;
                                    highLoadMethod.OverCount = 10;

                                    // The method name wraps a [VMServer] label, the group path and
                                    // the CPU text in the high-load template, so it differs per
                                    // group.
                                    string methodName =
                                        string.Format(RmServer.PvmThreHighLoadMethNameString,
                                                      string.Format("[VMServer] {0} {1}", pvmGroupInfo.GroupFullPath,
                                                                    RmServer.PvmPerInfoCPUString));
                                    highLoadMethod.MethodName = methodName;

                                    // PVMGroupID ties the method to the PVM group it came from.
                                    highLoadMethod.PVMGroupID = pvmGroupInfo.Identifier;
                                    highLoadMethod.PerformanceInformation = pi.Copy();

                                    groupMethods.Add(highLoadMethod);
                                }
                                catch (Exception ex)
                                {
                                    ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                                                                      "Message:{0},detail:{1}", ex.Message, ex.StackTrace);
                                }

                            }

                            //仮想リソース配置最適化用のCPU低負荷閾値設定を閾値設定リストに追加する。
                            if (pvmGroupInfo.ServerGroup.ExtendedParameters.ContainsKey("LowLoadBound"))
                            {
                                PvmThresholdMethod lowLoadMethod = new PvmThresholdMethod();

                                Threshold lowLoadThreshold = new Threshold();
                                try
                                {
                                    lowLoadThreshold.Value = float.Parse(pvmGroupInfo.ServerGroup.ExtendedParameters["LowLoadBound"]);

                                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "low load value=" + lowLoadThreshold.Value);

                                    // The low bound notifies through a user notice rather than an
                                    // event, checks downward, and waits 30 periods before it
                                    // fires.
                                    lowLoadThreshold.NoticeDivision.NoticeType = NoticeType.UserNotice;
                                    // イベント出力テンプレートの「仮想リソース配置最適化用ユーザー通知」を使用する
                                    lowLoadThreshold.NoticeDivision.Num = 7;
                                    lowLoadThreshold.CheckDir = CheckDirection.Lower;
                                    lowLoadThreshold.ErrorLevel = ErrorLevel.Error;
                                    lowLoadMethod.Thresholds.Add(lowLoadThreshold);

                                    lowLoadMethod.CheckCount = 30;
                                    lowLoadMethod.IntervalCount = 30;
                                    lowLoadMethod.OverCount = 30;

                                    string methodName =
                                        string.Format(RmServer.PvmThreLowLoadMethNameString,
                                                      string.Format("[VMServer] {0} {1}", pvmGroupInfo.GroupFullPath,
                                                                    RmServer.PvmPerInfoCPUString));
                                    lowLoadMethod.MethodName = methodName;

                                    lowLoadMethod.PVMGroupID = pvmGroupInfo.Identifier;
                                    lowLoadMethod.PerformanceInformation = pi.Copy();

                                    groupMethods.Add(lowLoadMethod);
                                }
                                catch (Exception ex)
                                {
                                    ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                                                                      "Message:{0},detail:{1}", ex.Message, ex.StackTrace);
                                }
                            }
                        }
                    }

                    //閾値設定
                    if (pvmGroupInfo.MonitoringProfile != null)
                    {
                        // Profile thresholds are added after the optimisation bounds, so both end
                        // up in the same group setting.
                        List<ThresholdMethod> methods = MakeGroupThresholdSetting(pvmGroupInfo.MonitoringProfile.MonitoringSettings,
                            pvmGroupInfo.GroupFullPath,
                            pvmGroupInfo.Identifier);
                        groupMethods.AddRange(methods);
                    }
                    if (groupMethods.Count != 0)
                    {
                        // A setting is created only when at least one method exists. Each method
                        // is copied, so the stored setting shares no objects with groupMethods.
                        // The cast to PvmThresholdMethod in the loop holds because both sources
                        // create only that type.
                        PvmThresholdSetting thresholdSetting = new PvmThresholdSetting(pvmGroupInfo.GroupFullPath, pvmGroupInfo.Type);
                        thresholdSetting.ThresholdMethods = new List<ThresholdMethod>();
                        foreach (PvmThresholdMethod method in groupMethods)
                        {
                            thresholdSetting.ThresholdMethods.Add((ThresholdMethod)method.Copy());
                        }
                        refThresholdSettings.Add(thresholdSetting);
                    }

                    foreach (PvmServerInfo serverInfo in pvmGroupInfo.Servers)
                    {
                        //閾値設定
                        if (serverInfo.HasMonitoringProfile && serverInfo.MonitoringProfile != null)
                        {
                            refServerThresholdSettings.AddRange(MakeServerThresholdSetting(pvmGroupInfo, serverInfo));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeThresholdSetting", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeThresholdSetting", false);
            }
        }

        /// <summary>
        /// Turns each enabled threshold of every setting whose Name is a configured performance
        /// entry into one method. The lookup uses the setting Name directly, unlike the monitoring
        /// items, which prefer the title found by MetricId. A failing threshold is traced and
        /// skipped on its own.
        /// </summary>
        List<ThresholdMethod> MakeGroupThresholdSetting(MonitoringSetting[] MonitoringSettings, string groupFullPath, Guid identifier)
        {
            List<ThresholdMethod> GroupMethods = new List<ThresholdMethod>();

            if (MonitoringSettings != null)
            {
                foreach (MonitoringSetting monitoringSetting in MonitoringSettings)
                {
                    PerformanceInformation pfmInfo1 = ServiceRegistry.PerformanceSetting.Find(monitoringSetting.Name);

                    if (pfmInfo1 != null)
                    {
                        foreach (MonitoringThreshold thredShold in monitoringSetting.MonitoringThresholds)
                        {
                            if (thredShold.Enabled == true)
                            {
                                PvmThresholdMethod pro = new PvmThresholdMethod();
                                Threshold th = new Threshold();
                                try
                                {
                                    th.Value = thredShold.ThresholdValue;
                                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, thredShold.Type.ToString() + "=" + th.Value);
                                    // Event ids arrive as hexadecimal strings, so 1A gives 26. A
                                    // value that is not hex throws FormatException and drops this
                                    // threshold only.
                                    th.NoticeDivision = NoticeDivision.ConvertToNoticeDivision(Convert.ToUInt32(thredShold.ExceededEventId, 16));
                                    th.RecoverDivision = NoticeDivision.ConvertToNoticeDivision(Convert.ToUInt32(thredShold.RecoveryEventId, 16));
                                    SetThreshold(thredShold, th);
                                    pro.Thresholds.Add(th);
                                    // Counts are numbers of samples: ConsecutivePeriod minutes
                                    // times 60, divided by the Interval in seconds. Example: 5
                                    // minutes at 60 s gives 5; at 120 s, 2, through integer
                                    // division. An Interval of 0 throws DivideByZeroException and
                                    // the threshold is skipped.
                                    pro.IntervalCount = pro.OverCount = pro.CheckCount = thredShold.ConsecutivePeriod * 60 / monitoringSetting.Interval;
                                    pro.RenotifyFlag = thredShold.Renotify;


                                    pro.NodeType = GetTargetNodeType(thredShold);
                                    // The outer format is chosen by the threshold type; the inner
                                    // one holds the group path, the target type name, the
                                    // performance title and the statistic name.
                                    string nm = string.Format(GetThredSholdType(thredShold), string.Format(RmServer.SystemProvisioningThreMethodName, groupFullPath, GetTargetNodeTypeName(pro.NodeType), pfmInfo1.Title, GetStatiscalMethod(thredShold)));
                                    pro.MethodName = nm;
                                    
                                    pro.PVMGroupID = identifier;
                                    pro.PerformanceInformation = pfmInfo1.Copy();

                                    // The PVM statistic value is cast by number to the local
                                    // StatisticalMethod.
                                    pro.StatMethod = (StatisticalMethod)thredShold.StatisticalMethod;

                                    GroupMethods.Add(pro);
                                }
                                catch (Exception ex)
                                {
                                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Message:{0},detail:{1}", ex.Message, ex.StackTrace);
                                }
                            }
                        }
                    }
                }
            }
            return GroupMethods;
        }

        /// <summary>
        /// Builds host-level thresholds from a server's own profile. Only thresholds aimed at
        /// Machine apply. Each becomes its own PvmHostThresholdSetting with NodeType Host, and
        /// PVMGroupID carries the server's identifier instead of a group's.
        /// </summary>
        List<PvmHostThresholdSetting> MakeServerThresholdSetting(PvmServerGroupInfo groupInfo, PvmServerInfo serverInfo)
        {
            List<PvmHostThresholdSetting> serverMethods = new List<PvmHostThresholdSetting>();
 
            foreach (MonitoringSetting monitoringSetting in serverInfo.MonitoringProfile.MonitoringSettings)
            {
                PerformanceInformation pfmInfo1 = ServiceRegistry.PerformanceSetting.Find(monitoringSetting.Name);

                if (pfmInfo1 != null)
                {
                    foreach (MonitoringThreshold thredShold in monitoringSetting.MonitoringThresholds)
                    {
                        if (thredShold.Enabled == true)
                        {
                            if (thredShold.TargetNodeType != ZenvoNor.TargetNodeType.Machine)
                            {
                                continue;
                            }

                            PvmThresholdMethod pro = new PvmThresholdMethod();
                            Threshold th = new Threshold();
                            try
                            {
                                th.Value = thredShold.ThresholdValue;
                                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, thredShold.Type.ToString() + "=" + th.Value);
                                th.NoticeDivision = NoticeDivision.ConvertToNoticeDivision(Convert.ToUInt32(thredShold.ExceededEventId, 16));
                                th.RecoverDivision = NoticeDivision.ConvertToNoticeDivision(Convert.ToUInt32(thredShold.RecoveryEventId, 16));
                                SetThreshold(thredShold, th);
                                pro.Thresholds.Add(th);
                                pro.IntervalCount = pro.OverCount = pro.CheckCount = thredShold.ConsecutivePeriod * 60 / monitoringSetting.Interval;
                                pro.RenotifyFlag = thredShold.Renotify;

                                pro.NodeType = TargetNodeType.Host;

                                // The name path is group path, backslash, server name, so each
                                // host gets distinct method names.
                                string nm = string.Format(GetThredSholdType(thredShold), string.Format(RmServer.SystemProvisioningThreMethodName, groupInfo.GroupFullPath + "\\" + serverInfo.Name, GetTargetNodeTypeName(pro.NodeType), pfmInfo1.Title, GetStatiscalMethod(thredShold)));
                                pro.MethodName = nm;

                                pro.PVMGroupID = serverInfo.Identifier;
                                pro.PerformanceInformation = pfmInfo1.Copy();

                                pro.StatMethod = (StatisticalMethod)thredShold.StatisticalMethod;


                                PvmHostThresholdSetting thresholdSetting = new PvmHostThresholdSetting(groupInfo.GroupFullPath, serverInfo.Identifier, groupInfo.Type);
                                thresholdSetting.ThresholdMethods = new List<ThresholdMethod>();
                                thresholdSetting.ThresholdMethods.Add((ThresholdMethod)pro.Copy());

                                serverMethods.Add(thresholdSetting);
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Message:{0},detail:{1}", ex.Message, ex.StackTrace);
                            }
                        }
                    }
                }
            }

            return serverMethods;
        }

        /// <summary>
        /// Builds, per PVM group, the group-level collect items and per-host child items. For a
        /// matched local group, existing non-PVM items are kept and PVM items are merged in only
        /// for performance entries not already present; unmatched PVM groups get PVM items only.
        /// Profile names that match no configured performance entry are collected and notified
        /// once.
        /// </summary>
        private void MakeMonitoringSetting(List<PvmServerGroupInfo> pvmGroupInfos, out List<ReflectServerGroupMonitoringSetting> refMonitorSettings, Node[] grouplist)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeMonitoringSetting", true);

            refMonitorSettings = new List<ReflectServerGroupMonitoringSetting>();
            List<string> doNotExistPfmInfos = new List<string>();

            try
            {
                //モニタリング設定を作成
                foreach (PvmServerGroupInfo pvmGroupInfo in pvmGroupInfos)
                {
                    bool isSettingNode = false;
                    //既存のサーバグループと一致するかを判定する
                    foreach (Node nd in grouplist)
                    {
                        ServerGroupNode svGroup = (ServerGroupNode)nd;
                        // Matching follows MakeAddRemoveServers: type, link flag, then PVM id for
                        // made groups or normalised path for linked ones.
                        if (pvmGroupInfo.Type != svGroup.Type)
                        {
                            continue;
                        }
                        if (!svGroup.SysPvFlag)
                        {
                            continue;
                        }
                        if (svGroup.SysPvMadeFlag && svGroup.PvmGroupIdentifier != pvmGroupInfo.Identifier)
                        {
                            continue;
                        }

                        if (!svGroup.SysPvMadeFlag && string.Compare(ConvertSysPvGroupName(svGroup.SysPvGroupName), pvmGroupInfo.GroupFullPath, true) != 0)
                        {
                            continue;
                        }

                        if (!svGroup.SysPvMadeFlag && string.Compare(ConvertSysPvGroupName(svGroup.SysPvGroupName), pvmGroupInfo.GroupFullPath, true) == 0)
                        {
                            bool isReflect = false;
                            // This check scans the live Root nodes of every type and origin, not
                            // the copied list, and any other node holding this PVM id makes the
                            // linked group step aside.
                            foreach (Node nd2 in ((GroupNode)ServiceRegistry.Resources.Root).Nodes)
                            {
                                ServerGroupNode svGroup2 = (ServerGroupNode)nd2;
                                if (svGroup.ID != svGroup2.ID && svGroup2.PvmGroupIdentifier == pvmGroupInfo.Identifier)
                                {
                                    isReflect = true;
                                    break;
                                }
                            }
                            if (isReflect)
                            {
                                continue;
                            }
                        }

                        ReflectServerGroupMonitoringSetting refMonitorSetting = new ReflectServerGroupMonitoringSetting(pvmGroupInfo.GroupFullPath, pvmGroupInfo.Type);

                        // 変更前の監視設定情報の一覧
                        List<MonitoringSettingInfo> oldGroupSettings = new List<MonitoringSettingInfo>();

                        if (pvmGroupInfo.MonitoringProfile != null)
                        {
                            // Existing collect targets of the group without PvmFlag are recorded
                            // as GROUP items; targets with PvmFlag are left out, since the fresh
                            // PVM items below stand in for them.
                            foreach (PerformanceCollectTarget target in ServiceRegistry.CollectSettingManager.FindCollectTargets(svGroup))
                            {
                                if (!target.PvmFlag)
                                {
                                    MonitoringSettingInfo info = new MonitoringSettingInfo();
                                    info.PfminfoId = target.PerformanceInformationID;
                                    info.NodeName = refMonitorSetting.SysPvmGroupPath;
                                    info.NodeType = RmTargetNodeLevel.GROUP;
                                    info.GatheringTimeSpan = target.GatheringTimeSpan;
                                    info.PvmFlag = false;
                                    oldGroupSettings.Add(info);
                                }
                            }
                        }

                        List<MonitoringSettingInfo> collectGroupSettings = new List<MonitoringSettingInfo>();
                        if (pvmGroupInfo.MonitoringProfile != null)
                        {
                            #region <<Group>>

                            //PVM監視プロファイルのモニタリング項目
                            foreach (MonitoringSetting setting in pvmGroupInfo.MonitoringProfile.MonitoringSettings)
                            {
                                if (setting.Enabled)
                                {
                                    PerformanceInformation pfmInfo = GetPerformanceInformation(setting);

                                    if (pfmInfo == null)
                                    {
                                        if (!doNotExistPfmInfos.Contains(setting.Name))
                                        {
                                            doNotExistPfmInfos.Add(setting.Name);
                                        }
                                    }
                                    else
                                    {
                                        _DoNotExistPfmInfos.Remove(pfmInfo.Title);

                                        //PVMサーバ情報(グループ)
                                        MonitoringSettingInfo info = new MonitoringSettingInfo();
                                        info.PfminfoId = pfmInfo.ID;
                                        info.NodeName = refMonitorSetting.SysPvmGroupPath;
                                        info.NodeType = RmTargetNodeLevel.GROUP;
                                        // Interval is in seconds, so 300 gives a five-minute
                                        // gathering span.
                                        info.GatheringTimeSpan = new TimeSpan(0, 0, setting.Interval);
                                        info.PvmFlag = true;
                                        collectGroupSettings.Add(info);
                                    }
                                }
                            }

                            #endregion
                        }

                        // Non-PVM items are kept only while the group's SucceedFlag is set;
                        // MakeAddRemoveGroups clears that flag for a linked group with an enabled
                        // profile, leaving only PVM items.
                        if (svGroup.SucceedFlag)
                        {
                            //サーバごとの和集合を作成する前に、サーバグループのモニタリング項目を反映する。
                            foreach (MonitoringSettingInfo info in oldGroupSettings)
                            {
                                refMonitorSetting.Settings.Add(info);
                            }
                        }
                        //サーバごとの和集合を作成する前に、サーバグループのモニタリング項目を反映する。
                        foreach (MonitoringSettingInfo info in collectGroupSettings)
                        {
                            // The first entry wins per PfminfoId. Example: a non-PVM item for
                            // entry 5 every 300 s and a PVM item for entry 5 every 60 s leave the
                            // 300 s one.
                            bool Exist = false;
                            foreach (MonitoringSettingInfo info2 in refMonitorSetting.Settings)
                            {
                                if (info2.PfminfoId == info.PfminfoId)
                                {
                                    Exist = true;
                                    break;
                                }
                            }
                            if (!Exist)
                            {
                                refMonitorSetting.Settings.Add(info);
                            }
                        }


                        //運用中サーバ情報を、検出順で法則するためのコレクション
                        ArrayList addList = new ArrayList();
                        foreach (PvmServerInfo pvmServerInfo in pvmGroupInfo.Servers)
                        {
                            addList.Add(pvmServerInfo);
                        }

                        #region <<Machine>>

                        foreach (PvmServerInfo pvmServerInfo in pvmGroupInfo.Servers)
                        {
                            // Only hosts (ServerInfo set) are paired with existing nodes here;
                            // every other entry stays in addList for the next loop.
                            if (pvmServerInfo.ServerInfo != null)
                            {
                                // 変更後の監視設定情報の一覧
                                ReflectServerMonitoringSetting refServerMonitorSetting = new ReflectServerMonitoringSetting(pvmServerInfo.Name, pvmServerInfo.Type);

                                foreach (Node nd4 in ((GroupNode)svGroup).Nodes)
                                {
                                    ServerNode svsv = (ServerNode)nd4;

                                    // PVMサーバ名参照か、PVMサーバIDを参照するか判別し検索
                                    if (!((svsv.PvmHostIdentifier != Guid.Empty && svsv.PvmHostIdentifier == pvmServerInfo.Identifier) ||
                                        (svsv.PvmHostIdentifier == Guid.Empty && string.Compare(svsv.Name, pvmServerInfo.Name, true) == 0)))
                                    {
                                        continue;
                                    }

                                    addList.Remove(pvmServerInfo);

                                    // Child settings are made only for hosts with their own
                                    // profile; hosts using the group profile rely on the group
                                    // items.
                                    if (pvmServerInfo.HasMonitoringProfile)
                                    {
                                        #region Collect

                                        refServerMonitorSetting.SucceedFlag = false;

                                        //PVM監視プロファイルのモニタリング項目
                                        List<MonitoringSettingInfo> TneMonitoringSettings = GetHostMonitoringSetting(doNotExistPfmInfos, pvmServerInfo);
                                        //モニタリング項目を追加する
                                        if (svsv.SucceedFlag && !svGroup.SysPvMadeFlag)
                                        {
                                            List<MonitoringSettingInfo> oldServerSettings = new List<MonitoringSettingInfo>();
                                            foreach (PerformanceCollectTarget target in ServiceRegistry.CollectSettingManager.FindCollectTargets(svsv))
                                            {
                                                if (!target.PvmFlag)
                                                {
                                                    MonitoringSettingInfo info = new MonitoringSettingInfo();
                                                    info.PfminfoId = target.PerformanceInformationID;
                                                    info.NodeName = refMonitorSetting.SysPvmGroupPath;
                                                    info.NodeType = RmTargetNodeLevel.HOST;
                                                    info.GatheringTimeSpan = target.GatheringTimeSpan;
                                                    info.PvmFlag = false;
                                                    oldServerSettings.Add(info);
                                                }
                                            }
                                            foreach (MonitoringSettingInfo info in oldServerSettings)
                                            {
                                                refServerMonitorSetting.Settings.Add(info);
                                            }
                                        }

                                        //モニタリング項目を追加する
                                        foreach (MonitoringSettingInfo info in TneMonitoringSettings)
                                        {
                                            bool Exist = false;
                                            foreach (MonitoringSettingInfo info2 in refServerMonitorSetting.Settings)
                                            {
                                                if (info2.PfminfoId == info.PfminfoId)
                                                {
                                                    Exist = true;
                                                    break;
                                                }
                                            }
                                            if (!Exist)
                                            {
                                                refServerMonitorSetting.Settings.Add(info);
                                            }
                                        }
                                        #endregion

                                        refMonitorSetting.ChildSettings.Add(refServerMonitorSetting);
                                    }
                                }
                            }
                        }
                        #endregion

                        #region <<Server By Collect>>
                        //サーバ情報
                        foreach (PvmServerInfo pvmServerInfo in addList)
                        {
                            // Servers not yet present locally. In a linked group they inherit the
                            // group's non-PVM items recast as HOST items under the server's name,
                            // then receive PVM items for entries not already present.
                            if (pvmServerInfo.HasMonitoringProfile)
                            {
                                ReflectServerMonitoringSetting refServerMonitorSetting = new ReflectServerMonitoringSetting(pvmServerInfo.Name, pvmServerInfo.Type);

                                refServerMonitorSetting.SucceedFlag = false;

                                //PVM監視プロファイルのモニタリング項目
                                List<MonitoringSettingInfo> TneMonitoringSettings = GetHostMonitoringSetting(doNotExistPfmInfos, pvmServerInfo);
                                //PVMから作成したグループの場合は、PVMの監視プロファイルの情報のみを設定する
                                if (svGroup.SysPvMadeFlag)
                                {
                                    refServerMonitorSetting.Settings = TneMonitoringSettings;
                                }
                                else
                                {
                                    List<MonitoringSettingInfo> collectServerSettings = new List<MonitoringSettingInfo>();
                                    foreach (PerformanceCollectTarget target in ServiceRegistry.CollectSettingManager.FindCollectTargets(svGroup))
                                    {
                                        if (!target.PvmFlag)
                                        {
                                            MonitoringSettingInfo info = new MonitoringSettingInfo();
                                            info.PfminfoId = target.PerformanceInformationID;
                                            info.NodeName = pvmServerInfo.Name;
                                            info.NodeType = RmTargetNodeLevel.HOST;
                                            info.GatheringTimeSpan = target.GatheringTimeSpan;
                                            info.PvmFlag = false;
                                            collectServerSettings.Add(info);
                                        }
                                    }
                                    foreach (MonitoringSettingInfo info in collectServerSettings)
                                    {
                                        refServerMonitorSetting.Settings.Add(info);
                                    }
                                    //サーバグループで定義された情報にPVMの情報を混在させる
                                    foreach (MonitoringSettingInfo info in TneMonitoringSettings)
                                    {
                                        bool Exist = false;
                                        foreach (MonitoringSettingInfo info2 in refServerMonitorSetting.Settings)
                                        {
                                            if (info2.PfminfoId == info.PfminfoId)
                                            {
                                                Exist = true;
                                                break;
                                            }
                                        }
                                        if (!Exist)
                                        {
                                            refServerMonitorSetting.Settings.Add(info);
                                        }
                                    }
                                }


                                refMonitorSetting.ChildSettings.Add(refServerMonitorSetting);
                            }
                        }
                        #endregion

                        refMonitorSettings.Add(refMonitorSetting);

                        // Marks that a local group matched, so the fallback below that builds a
                        // PVM-only setting is skipped.
                        isSettingNode = true;
                    }

                    //既存のサーバグループと一致しない場合はグループ情報を作成する
                    if (!isSettingNode)
                    {
                        // No local group matched, as for a group MakeAddRemoveGroups is about to
                        // add: the setting holds PVM items only, and every host with its own
                        // profile gets its PVM items.
                        ReflectServerGroupMonitoringSetting refMonitorSetting = new ReflectServerGroupMonitoringSetting(pvmGroupInfo.GroupFullPath, pvmGroupInfo.Type);

                        #region <<Group>>

                        if (pvmGroupInfo.MonitoringProfile != null)
                        {
                            //PVM監視プロファイルのモニタリング項目
                            foreach (MonitoringSetting setting in pvmGroupInfo.MonitoringProfile.MonitoringSettings)
                            {
                                if (setting.Enabled)
                                {
                                    PerformanceInformation pfmInfo = GetPerformanceInformation(setting);

                                    if (pfmInfo == null)
                                    {
                                        if (!doNotExistPfmInfos.Contains(setting.Name))
                                        {
                                            doNotExistPfmInfos.Add(setting.Name);
                                        }
                                    }
                                    else
                                    {
                                        _DoNotExistPfmInfos.Remove(pfmInfo.Title);

                                        //PVMサーバ情報(グループ)
                                        MonitoringSettingInfo info = new MonitoringSettingInfo();
                                        info.PfminfoId = pfmInfo.ID;
                                        info.NodeName = refMonitorSetting.SysPvmGroupPath;
                                        info.NodeType = RmTargetNodeLevel.GROUP;
                                        info.GatheringTimeSpan = new TimeSpan(0, 0, setting.Interval);
                                        info.PvmFlag = true;

                                        refMonitorSetting.Settings.Add(info);
                                    }
                                }
                            }
                        }
                        #endregion

                        #region <<Server>>

                        foreach (PvmServerInfo pvmServerInfo in pvmGroupInfo.Servers)
                        {
                            if (pvmServerInfo.HasMonitoringProfile)
                            {
                                ReflectServerMonitoringSetting refServerMonitorSetting = new ReflectServerMonitoringSetting(pvmServerInfo.Name, pvmServerInfo.Type);

                                refServerMonitorSetting.SucceedFlag = false;

                                //PVM監視プロファイルのモニタリング項目
                                List<MonitoringSettingInfo> TneMonitoringSettings = GetHostMonitoringSetting(doNotExistPfmInfos, pvmServerInfo);
                                refServerMonitorSetting.Settings = TneMonitoringSettings;

                                refMonitorSetting.ChildSettings.Add(refServerMonitorSetting);
                            }

                        }
                        #endregion

                        refMonitorSettings.Add(refMonitorSetting);
                    }
                }
                // A missing name is notified once for this instance's lifetime; the Remove calls
                // above drop a name when its entry is found again, so a later loss notifies again.
                // Removal uses pfmInfo.Title while additions use setting.Name, so the two only
                // cancel when those strings are equal.
                foreach (string name in doNotExistPfmInfos)
                {
                    if (!_DoNotExistPfmInfos.Contains(name))
                    {
                        _DoNotExistPfmInfos.Add(name);
                        ServiceRegistry.Service.Notify(
                            31,
                            string.Format(RmServer.ErrNotExistPfmInf + "({0})", name));
                    }
                }

            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeMonitoringSetting", e.Message, e.StackTrace);

                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeMonitoringSetting", false);
            }
        }

        private List<MonitoringSettingInfo> GetHostMonitoringSetting(List<string> doNotExistPfmInfos, PvmServerInfo svInfo)
        {
            // Turns a server's own enabled profile items into HOST items named after the server;
            // entries not configured locally go into doNotExistPfmInfos instead. A null profile
            // gives an empty list.
            List<MonitoringSettingInfo> TopSettings = new List<MonitoringSettingInfo>();

            if (svInfo.MonitoringProfile != null)
            {
                //PVM監視プロファイルのモニタリング項目
                foreach (MonitoringSetting setting in svInfo.MonitoringProfile.MonitoringSettings)
                {
                    if (setting.Enabled)
                    {
                        PerformanceInformation pfmInfo = GetPerformanceInformation(setting);
                        
                        if (pfmInfo == null)
                        {
                            if (!doNotExistPfmInfos.Contains(setting.Name))
                            {
                                doNotExistPfmInfos.Add(setting.Name);
                            }
                        }
                        else
                        {
                            _DoNotExistPfmInfos.Remove(pfmInfo.Title);

                            MonitoringSettingInfo info = new MonitoringSettingInfo();
                            info.PfminfoId = pfmInfo.ID;
                            info.NodeName = svInfo.Name;
                            info.NodeType = RmTargetNodeLevel.HOST;
                            info.GatheringTimeSpan = new TimeSpan(0, 0, setting.Interval);
                            info.PvmFlag = true;
                            TopSettings.Add(info);
                        }
                    }
                }
            }

            return TopSettings;
        }


        private PerformanceInformation GetPerformanceInformation(MonitoringSetting setting)
        {
            // Prefers the title of the built-in entry with this MetricId; when Find gives null,
            // the Title access throws and the profile's own Name is used. The chosen name is then
            // looked up among the configured performance settings, giving null when none is
            // configured.
            string sName = string.Empty;
            try
            {
                sName = ServiceRegistry.BuiltinPfmData.Find(setting.MetricId).Title;
            }
            catch
            {
                sName = setting.Name;
            }

            return ServiceRegistry.PerformanceSetting.Find(sName);
        }

        private void MakeAddRemoveGroups(List<PvmServerGroupInfo> pvmGroupInfos, out ReflectRootInfo refRootInfo, Node[] groupNodes)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveGroups", true);

            // Plans group additions, changes and removals for one type. PVM-made local groups
            // start as removal candidates and every PVM group as an addition; each pairing takes
            // the PVM group out of the additions and may clear the local group from the removals.
            // Names are then made unique against the whole root before they are stored in
            // refRootInfo.
            refRootInfo = new ReflectRootInfo();

            try
            {
                //既存のSystemMonitorグループのノード
                List<ServerGroupNode> svGroupNodes = new List<ServerGroupNode>();
                foreach (Node nd in groupNodes)
                {
                    ServerGroupNode svGroupNode = (ServerGroupNode)nd;
                    // Only groups created from PVM can be removed automatically; path-linked
                    // groups are never removal candidates here.
                    if (svGroupNode.SysPvFlag && svGroupNode.SysPvMadeFlag)
                    {
                        svGroupNodes.Add(svGroupNode);
                    }
                }

                List<PvmServerGroupInfo> addPvmGroupInfos = new List<PvmServerGroupInfo>();
                foreach (PvmServerGroupInfo pvmsvgrp in pvmGroupInfos)
                {
                    addPvmGroupInfos.Add(pvmsvgrp);
                }

                //既存のサーバグループをPVMから受信した情報で更新する処理。
                //一致しないものは順番に削除用、更新用に振り分けていく。
                List<ServerGroupNode> changeGroups = new List<ServerGroupNode>();
                foreach (Node nd in groupNodes)
                {
                    ServerGroupNode svGroup = (ServerGroupNode)nd;
                    if (svGroup.SysPvFlag == false) { continue; }

                    foreach (PvmServerGroupInfo pvmGroupInfo in pvmGroupInfos)
                    {
                        if (svGroup.Type != pvmGroupInfo.Type)
                        {
                            continue;
                        }

                        //一致するPVMサーバグループが取得できていたら、受信した情報で更新する作業を行う。
                        //SysMonのサーバグループがPVMグループから作成されていて、PVMからの受信したPVMグループ識別子がが一致した場合
                        //もしくは
                        //PVMから受信したPVMグループのフルパスが、SysMonのサーバグループのもつPVMフルパスと一致、アスタリスク削除
                        if ((svGroup.SysPvMadeFlag && svGroup.PvmGroupIdentifier == pvmGroupInfo.Identifier)
                            || (!svGroup.SysPvMadeFlag && string.Compare(ConvertSysPvGroupName(svGroup.SysPvGroupName), pvmGroupInfo.GroupFullPath, true) == 0))
                        {
                            // The pairing test reads the original node; all edits go to a copy
                            // that is compared with Check afterwards.
                            ServerGroupNode svGroupUpdate = (ServerGroupNode)svGroup.Copy();


                            // A made group follows a PVM rename: the stored path is replaced and,
                            // below, the name is rebuilt from it.
                            if (svGroupUpdate.SysPvMadeFlag && string.Compare(ConvertSysPvGroupName(svGroupUpdate.SysPvGroupName), pvmGroupInfo.GroupFullPath, true) != 0)
                            {
                                svGroupUpdate.SysPvGroupName = pvmGroupInfo.GroupFullPath;
                            }
                            else if (!svGroupUpdate.SysPvMadeFlag)
                            {
                                bool isReflect = false;
                                foreach (Node nd2 in groupNodes)
                                {
                                    ServerGroupNode svGroup2 = (ServerGroupNode)nd2;
                                    if ((svGroupUpdate.ID != svGroup2.ID) && svGroup2.SysPvMadeFlag && svGroup2.PvmGroupIdentifier == pvmGroupInfo.Identifier)
                                    {
                                        isReflect = true;
                                        break;
                                    }
                                }
                                if (isReflect)
                                {
                                    // A linked group leaves the PVM group to the made group that
                                    // already holds its id. break exits before the PVM group is
                                    // taken out of the additions, so the made group's own pairing
                                    // removes it.
                                    break;
                                }
                            }


                            //PVMグループからSystemMonitorグループを作成しているものならば、SystemMonitorグループ名をPVMグループ名にする。
                            if (svGroupUpdate.SysPvMadeFlag)
                            {
                                // Made groups are renamed from the path, so \\A\B becomes A-B;
                                // uniqueness is settled later.
                                svGroupUpdate.Name = GetAutoPvmGroupName(pvmGroupInfo.GroupFullPath);
                            }
                            // A group whose gathering was paused without deletion is turned back
                            // on, now that PVM reports it again.
                            if (svGroupUpdate.GatheringFlag == RmGathering.OFF_WR_NODELETE)
                            {
                                svGroupUpdate.GatheringFlag = RmGathering.ON;
                            }
                            // ホストグループ、かつホストグループからアカウント情報を設定しない場合、アカウント情報を設定する
                            if (pvmGroupInfo.Type == MonitorResourceType.GroupHost && (int)(svGroupUpdate.GetConnectionRule & AcquireConnectionSettingRule.NodeType) != (int)AcquireConnectionSettingRule.NodeType)
                            {
                                //監視プロファイルから生成
                                if (pvmGroupInfo.MonitoringProfile != null)
                                {
                                    // Host groups without node-level connection settings take
                                    // their account from the group profile.
                                    SetNodeAccountInfo(pvmGroupInfo.MonitoringProfile, svGroupUpdate);
                                }
                            }
                            svGroupUpdate.PvmGroupIdentifier = pvmGroupInfo.Identifier;
                            // A linked group with an enabled profile clears SucceedFlag, which
                            // drops its non-PVM collect items in MakeMonitoringSetting; made
                            // groups keep the flag they already have.
                            if (!svGroupUpdate.SysPvMadeFlag && pvmGroupInfo.MonitoringProfile != null && pvmGroupInfo.MonitoringProfile.Enabled)
                            {
                                svGroupUpdate.SucceedFlag = false;
                            }

                            if (pvmGroupInfo.MonitoringProfile != null)
                            {
                                svGroupUpdate.HasMonitoringProfile = true;
                            }
                            else
                            {
                                svGroupUpdate.HasMonitoringProfile = false;
                            }

                            //変更点が存在しない場合3は除外
                            if (!svGroup.Check(svGroupUpdate))
                            {
                                changeGroups.Add(svGroupUpdate);
                            }

                            // A made host group stays a removal candidate while neither it nor any
                            // of its servers has a profile; a made disk-array group is always kept
                            // once paired. Example: a made host group whose PVM group lost its
                            // profile, with hosts that have none, is updated above and still
                            // removed below.
                            if (svGroup.SysPvMadeFlag)
                            {
                                if (svGroup.Type == MonitorResourceType.GroupHost)
                                {
                                    if (pvmGroupInfo.MonitoringProfile != null)
                                    {
                                        svGroupNodes.Remove(svGroup);
                                    }
                                    else
                                    {
                                        bool Exist = false;

                                        foreach (PvmServerInfo pvmServer in pvmGroupInfo.Servers)
                                        {
                                            if (pvmServer.HasMonitoringProfile)
                                            {
                                                Exist = true;
                                                break;
                                            }
                                        }
                                        if (Exist)
                                        {
                                            svGroupNodes.Remove(svGroup);
                                        }
                                    }
                                }
                                else if (svGroup.Type == MonitorResourceType.GroupDiskArray)
                                {
                                    svGroupNodes.Remove(svGroup);
                                }
                            }

                            //一致したサーバグループは削除対象リソースからはずす
                            addPvmGroupInfos.Remove(pvmGroupInfo);
                            // Each local group pairs with at most one PVM group.
                            break;
                        }
                    }
                }

                //除かれたものは削除資源であり、子ノードはサーバのみなので、ホストを削除するためにリストへ突っ込むだけ
                foreach (ServerGroupNode svGroup in svGroupNodes)
                {
                    // Candidates without a PVM id are dropped from the plan without removal. For
                    // the rest PVM is asked once more: a group still found gets its current path
                    // and name, one not found has its id cleared, and either way it is removed.
                    // GetPVMServerGroup returns null on any error, so a failed query also clears
                    // the id.
                    Guid pgId = svGroup.PvmGroupIdentifier;

                    if (pgId != Guid.Empty)
                    {
                        ServerGroup pvmGroup = GetPVMServerGroup(pgId);
                        if (pvmGroup != null)
                        {
                            svGroup.SysPvGroupName = GetGroupFullPath(pvmGroup);

                            svGroup.Name = GetAutoPvmGroupName(svGroup.SysPvGroupName);
                        }
                        else
                        {
                            svGroup.PvmGroupIdentifier = Guid.Empty;
                        }
                        refRootInfo.RemoveGroups.Add(svGroup);
                    }
                }

                //サーバグループ名は、対象ノードをすべて作成した後で、かぶり防止で再作成する。
                ArrayList groupNameCheck = new ArrayList(((GroupNode)((RootNode)ServiceRegistry.Resources.Root).Copy()).Nodes);
                //除外するノード名は、除外しておく
                foreach (ServerGroupNode svGroup in refRootInfo.RemoveGroups)
                {
                    // groupNameCheck holds every root group; a removed group whose PVM id was
                    // cleared is taken out of it, so its name becomes free for the others.
                    svGroup.HasMonitoringProfile = false;
                    if (svGroup.PvmGroupIdentifier == Guid.Empty)
                    {
                        foreach (ServerGroupNode nd in groupNameCheck)
                        {
                            if (svGroup.ID == nd.ID)
                            {
                                groupNameCheck.Remove(nd);
                                break;
                            }
                        }
                    }
                }

                //順次グループ名を仮確定していき、次に同一名称の場合は後ろにリトライカウントを付与する。
                foreach (ServerGroupNode svGroup in changeGroups)
                {
                    //ポイントする
                    foreach (ServerGroupNode nd in groupNameCheck)
                    {
                        // Each changed group is taken out of the check list, renamed against the
                        // rest, then put back, so later groups must avoid its final name.
                        if (svGroup.ID == nd.ID)
                        {
                            groupNameCheck.Remove(nd);
                            break;
                        }
                    }

                    svGroup.Name = GetAutoPvmGroupName((Node[])groupNameCheck.ToArray(typeof(ServerGroupNode)), svGroup.Name);

                    foreach (Node nd in groupNodes)
                    {
                        ServerGroupNode updNode = (ServerGroupNode)nd;
                        if (updNode.ID == svGroup.ID)
                        {
                            // Compared with the original node; only a group whose update or rename
                            // makes a difference reaches ChangeGroups.
                            if (!updNode.Check(svGroup))
                            {
                                refRootInfo.ChangeGroups.Add(svGroup);
                            }
                            break;
                        }
                    }

                    groupNameCheck.Add(svGroup);
                }

                //残ったもの全部を追加資源にしてしまう。
                foreach (PvmServerGroupInfo pvmGroup in addPvmGroupInfos)
                {
                    ServerGroupNode svGroupAdd = new ServerGroupNode();
                    svGroupAdd.Type = pvmGroup.Type;

                    //ポイントする
                    groupNameCheck.AddRange(refRootInfo.AddGroups);

                    // All groups added so far are appended to the check list on each pass of this
                    // loop, so new groups also avoid each other's names; repeated entries in the
                    // list do not change the result.
                    svGroupAdd.Name = GetAutoPvmGroupName((Node[])groupNameCheck.ToArray(typeof(ServerGroupNode)), GetAutoPvmGroupName(pvmGroup.GroupFullPath));

                    svGroupAdd.SysPvFlag = true;
                    svGroupAdd.SysPvGroupName = pvmGroup.GroupFullPath;
                    svGroupAdd.ReflectIPAddress = true;
                    // New host groups always take their connection settings from the profile.
                    if (pvmGroup.Type == MonitorResourceType.GroupHost)
                    {
                        //監視プロファイルから生成する為、固定値
                        svGroupAdd.GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting;

                        //監視プロファイルから生成
                        if (pvmGroup.MonitoringProfile != null)
                            SetNodeAccountInfo(pvmGroup.MonitoringProfile, svGroupAdd);
                    }

                    // New groups start with SucceedFlag false and are marked as made from PVM with
                    // the PVM id, which later passes pair them by.
                    svGroupAdd.SucceedFlag = false;
                    svGroupAdd.SysPvMadeFlag = true;
                    svGroupAdd.PvmGroupIdentifier = pvmGroup.Identifier;
                    if (pvmGroup.MonitoringProfile != null)
                    {
                        svGroupAdd.HasMonitoringProfile = true;
                    }

                    refRootInfo.AddGroups.Add(svGroupAdd);
                }

                #region <<Remove Groups Name Auto Make From Pvm>>

                foreach (ServerGroupNode svGroup in refRootInfo.RemoveGroups)
                {
                    // Removed groups still known to PVM get a unique name too, since they were
                    // renamed from the current path above.
                    if (svGroup.PvmGroupIdentifier != Guid.Empty)
                    {
                        //ポイントする
                        foreach (ServerGroupNode nd in groupNameCheck)
                        {
                            if (svGroup.ID == nd.ID)
                            {
                                groupNameCheck.Remove(nd);
                                break;
                            }
                        }

                        svGroup.Name = GetAutoPvmGroupName((Node[])groupNameCheck.ToArray(typeof(ServerGroupNode)), svGroup.Name);
                    }
                }

                #endregion
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeAddRemoveGroups", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveGroups", false);
            }
        }

        public string GetAutoPvmGroupName(string pvmGroupFullPath)
        {
            // Turns a normalised path into a group name: leading backslashes are dropped, the
            // remaining ones replaced by '-', and the result capped at 256 characters. Example:
            // \\DC\Web\Prod becomes DC-Web-Prod.
            string vGroupFullPath = pvmGroupFullPath.TrimStart(new char[] { '\\' });
            string groupName = vGroupFullPath.Replace('\\', '-');

            if (groupName.Length > 256)
            {
                groupName = groupName.Remove(256);
            }
            return groupName;
        }

        /// <summary>
        /// 名称かぶり対策で、監視サーバ名称へワードを付加して抑止する
        /// </summary>
        public string GetAutoPvmGroupName(Node[] groupNodes, string groupName)
        {
            // Returns groupName unchanged unless an existing group already uses exactly that name;
            // Contains is case-sensitive, while the renaming loop below compares ignoring case.
            string tmpGroupName = string.Format("{0}", groupName);

            List<string> _groupName = new List<string>();
            foreach (Node nd in groupNodes)
            {
                ServerGroupNode svGroup = (ServerGroupNode)nd;
                _groupName.Add(svGroup.Name);
            }
            _groupName.Sort();

            if (_groupName.Contains(tmpGroupName))
            {
                // Truncated to 251 characters before a (n) suffix is appended.
                if (tmpGroupName.Length > 251)
                {
                    tmpGroupName = tmpGroupName.Remove(251);
                }
                int count = 1;
                string tempName = tmpGroupName;
                // Names are sorted so suffixed variants follow the base name and are met in order.
                // Example: existing Web, Web(2), Web(1) sort as Web, Web(1), Web(2); Web matches
                // and the candidate becomes Web(1), which matches and becomes Web(2), which
                // matches and becomes Web(3).
                foreach (string _grp in _groupName)
                {
                    if (string.Compare(_grp, tmpGroupName, true) == 0)
                    {
                        tmpGroupName = string.Format("{0}({1})", tempName, count++);
                    }
                }
            }

            return tmpGroupName;
        }

        /// <summary>
        /// 監視プロファイルからアカウント情報を設定する
        /// </summary>
        private void SetNodeAccountInfo(MonitoringProfile monitoringProfile, Node node)
        {
            // Does nothing without a profile or its extended parameters. The account name and
            // decoded password from the profile are written into both the Windows and the Linux
            // account of a clone of the node's settings, which is then stored with
            // GetConnectionRule forced to ConnectionSetting. Only ServerGroupNode and ServerNode
            // are changed; for any other node the work is discarded.
            if (monitoringProfile == null || monitoringProfile.ExtendedParameters == null)
            {
                return;
            }

            AccountSetting AS = new AccountSetting();

            if (monitoringProfile.ExtendedParameters.ContainsKey("SysmonPerfAccountName"))
            {
                AS.UserName = monitoringProfile.ExtendedParameters["SysmonPerfAccountName"];
            }
            if (monitoringProfile.ExtendedParameters.ContainsKey("SysmonPerfAccountPassword"))
            {
                // The profile holds the password encoded with ZenvoNor.Encoding; it is decoded
                // here and encrypted again below with Cryptography.EncodeCryptoString.
                AS.Password =
                    ZenvoNor.Encoding.Decode(monitoringProfile.ExtendedParameters["SysmonPerfAccountPassword"]);
            }

            ConnectionSetting Ci = null;
            if (node is ServerGroupNode)
            {
                Ci = (ConnectionSetting)((ServerGroupNode)node).ConnectionSettingInformation.Clone();
            }
            else if (node is ServerNode)
            {
                Ci = (ConnectionSetting)((ServerNode)node).ConnectionSettingInformation.Clone();
            }

            if (Ci == null)
            {
                Ci = new ConnectionSetting();
            }

            // Same user: only the password and its encrypted form change, keeping protocol, auth
            // type and identity file. A different user replaces all of them with the values of a
            // fresh AccountSetting.
            if (Ci.WindowsAccount.UserName == AS.UserName)
            {
                Ci.WindowsAccount.Password = AS.Password;
                Ci.WindowsAccount.CryptPassword = Cryptography.EncodeCryptoString(AS.Password);
            }
            else
            {
                Ci.WindowsAccount.UserName = AS.UserName;
                Ci.WindowsAccount.Password = AS.Password;

                Ci.WindowsAccount.CryptUserName = Cryptography.EncodeCryptoString(AS.UserName);
                Ci.WindowsAccount.CryptPassword = Cryptography.EncodeCryptoString(AS.Password);
                Ci.WindowsAccount.Protocol = AS.Protocol;
                Ci.WindowsAccount.AuthType = AS.AuthType;
                Ci.WindowsAccount.IdentityFile = AS.IdentityFile;
            }

            // The Linux account is handled independently with the same rule, so both accounts end
            // up with the profile's user.
            if (Ci.LinuxAccount.UserName == AS.UserName)
            {
                Ci.LinuxAccount.Password = AS.Password;
                Ci.LinuxAccount.CryptPassword = Cryptography.EncodeCryptoString(AS.Password);
            }
            else
            {
                Ci.LinuxAccount.UserName = AS.UserName;
                Ci.LinuxAccount.Password = AS.Password;

                Ci.LinuxAccount.CryptUserName = Cryptography.EncodeCryptoString(AS.UserName);
                Ci.LinuxAccount.CryptPassword = Cryptography.EncodeCryptoString(AS.Password);
                Ci.LinuxAccount.Protocol = AS.Protocol;
                Ci.LinuxAccount.AuthType = AS.AuthType;
                Ci.LinuxAccount.IdentityFile = AS.IdentityFile;
            }

            if (node is ServerGroupNode)
            {
                ((ServerGroupNode)node).GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting;
                ((ServerGroupNode)node).ConnectionSettingInformation.Set(Ci);
            }
            else if (node is ServerNode)
            {
                ((ServerNode)node).GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting;
                ((ServerNode)node).ConnectionSettingInformation.Set(Ci);
            }
        }

        /// <summary>
        /// OSバージョンを取得
        /// </summary>
        private string GetOSVersion(Machine machine)
        {
            // Returns name and version of the first installed software of type OperatingSystem,
            // joined by a space; with no such entry both parts are empty and the result is a
            // single space. A null collection returns an empty string.
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetOSVersion", true);

                string name = "";
                string version = "";
                string OSlongName = "";
                InstalledSoftwareCollection installedSoftwares = UCConnector.UCClient.EnumerateInstalledSoftwareByMachineId(machine.Identifier);
                if (installedSoftwares == null)
                {
                    return "";
                }
                foreach (InstalledSoftware installedSoftware in installedSoftwares)
                {
                    if (installedSoftware != null && installedSoftware.Type == SoftwareType.OperatingSystem)
                    {
                        name = installedSoftware.Name;
                        version = installedSoftware.Version;
                        break;
                    }
                }

                OSlongName = string.Format("{0} {1}", name, version);
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, " OS Name ={0} and OS Version ={1} and OS Long Name ={2}", name, version, OSlongName);

                return OSlongName;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetOSVersion", false);
            }
        }

        /// <summary>
        /// SystemProvisioningから状態を設定する
        /// </summary>
        /// <returns>情報が設定されたかどうかのフラグ</returns>
        private bool StatusInfoSet(ServerNode smServer, PvmServerInfo pvmServer)
        {
            // Fills a node from the PVM machine: name, ids, gathering state, OS type, VM host
            // details and a readable summary. Returns false, with the node left as it was, when
            // the machine or its server definition is missing; ServiceEndException is thrown
            // before the trace starts.
            if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();
            bool statusInfoSetFlag = false;

            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.StatusInfoSet [ServerInfo.HostName:{0}]", true, TraceLevel.Info, pvmServer.Name);

                if (pvmServer.Server == null || pvmServer.ServerInfo == null)
                {
                    return false;
                }

                smServer.Name = pvmServer.Name;
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "PvmResources.StatusInfoSet [HostName:{0}]", pvmServer.Name);

                smServer.PvmHostIdentifier = pvmServer.Identifier;
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "PvmResources.StatusInfoSet [PvmHostIdentifier:{0}]", pvmServer.Identifier);

                // PvmHostIdentifier takes the PvmServerInfo identifier that later passes pair on,
                // and Identifier the machine's own id.
                smServer.Identifier = pvmServer.Server.Identifier;
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "PvmResources.StatusInfoSet [Identifier:{0}]", pvmServer.Server.Identifier);

                // A node switched OFF stays OFF. Otherwise gathering pauses without deletion
                // (OFF_WR_NODELETE) while isGatheringStopStatus reports the machine as not
                // running, and returns to ON when it runs.
                if (smServer.GatheringFlag != RmGathering.OFF)
                {
                    //ステータスが稼動中ではない場合
                    if (isGatheringStopStatus(pvmServer.Server))
                        smServer.GatheringFlag = RmGathering.OFF_WR_NODELETE;
                    else
                        smServer.GatheringFlag = RmGathering.ON;
                }

                ServiceRegistry.Service.WriteLine(TraceLevel.Info, "PvmResources.StatusInfoSet [Gathering:{0}] [Hardware:{1}] [ExecuteStatus:{2}] [Power:{3}] [OS:{4}]",
                    smServer.GatheringStatus, pvmServer.Server.HardwareStatus, pvmServer.Server.ExecuteStatus, pvmServer.Server.PowerStatus, pvmServer.Server.OperatingSystemStatus);

                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "OS OperatingSystem ={0}", pvmServer.ServerInfo.OperatingSystem);
                // Starts from the unknown OS type and its id; the tests below overwrite both when
                // the machine type or OS bits are recognised.
                smServer.OSID = 50001;
                smServer.OSType = OSType.UNKNOWN_CHECK_HOST;

                string osTypeString = string.Empty;

                // VMServer with HyperV or Kvm decides first. Only while the type is still unknown
                // are the OS bits read, and then VMServer with VMware or Xen overrides them.
                // Example: a VMServer|VMware machine with Windows bits is first set to HOST_WIN
                // and then to VSM_ESX.
                if ((pvmServer.Server.Type & MachineType.VMServer) != 0 && (pvmServer.Server.Type & MachineType.HyperV) != 0)
                {
                    smServer.OSID = 9101;
                    smServer.OSType = OSType.VSM_WIN;
                    osTypeString = RmServer.VMSHyperVName;
                }
                else if ((pvmServer.Server.Type & MachineType.VMServer) != 0 && (pvmServer.Server.Type & MachineType.Kvm) != 0)
                {
                    smServer.OSID = 40001;
                    smServer.OSType = OSType.HOST_LINUX;
                    osTypeString = RmServer.VMSKvmName;
                }

                if (smServer.OSType == OSType.UNKNOWN_CHECK_HOST)
                {
                    //OS
                    if ((pvmServer.ServerInfo.OperatingSystem & OperatingSystemType.WindowsClient) == OperatingSystemType.WindowsClient
                        || (pvmServer.ServerInfo.OperatingSystem & OperatingSystemType.WindowsServer) == OperatingSystemType.WindowsServer
                        || (pvmServer.ServerInfo.OperatingSystem & OperatingSystemType.WindowsIpf) == OperatingSystemType.WindowsIpf)
                    {
                        smServer.OSID = 9001;
                        smServer.OSType = OSType.HOST_WIN;
                    }
                    else if ((pvmServer.ServerInfo.OperatingSystem & OperatingSystemType.Linux) == OperatingSystemType.Linux
                        || (pvmServer.ServerInfo.OperatingSystem & OperatingSystemType.LinuxIpf) == OperatingSystemType.LinuxIpf)
                    {
                        smServer.OSID = 19001;
                        smServer.OSType = OSType.HOST_LINUX;
                    }

                    if ((pvmServer.Server.Type & MachineType.VMServer) != 0 && (pvmServer.Server.Type & MachineType.VMware) != 0)
                    {
                        smServer.OSID = 20001;
                        smServer.OSType = OSType.VSM_ESX;
                        osTypeString = RmServer.VMSEsxName;
                    }
                    else if ((pvmServer.Server.Type & MachineType.VMServer) != 0 && (pvmServer.Server.Type & MachineType.Xen) != 0)
                    {
                        smServer.OSID = 30001;
                        smServer.OSType = OSType.VSM_XEN;
                        osTypeString = RmServer.VMSXenName;
                    }
                }

                // A guest asks PVM for its host machine to fill VMManagerDetail; on any failure
                // the host name stays unknown. The UUID is stored only when the host type maps to
                // VSM_ESX.
                if ((pvmServer.Server.Type & MachineType.VirtualMachine) != 0)
                {
                    smServer.ServerKind = ServerKind.VirtualServer;

                    smServer.VMManagerDetail.VMServerName = "unknown";

                    try
                    {
                        MachineDetail detail = UCConnector.UCClient.GetVMServerMachineByVMMachineId(pvmServer.Server.Identifier);
                        ServerDefinition serverDefine = GetPVMHostByMachineIdentifier(detail.Machine.Identifier);
                        smServer.VMManagerDetail.VMServerIdentifier = detail.Machine.Identifier;
                        smServer.VMManagerDetail.VMServerName = detail.Machine.Name;
                        smServer.VMManagerDetail.VMServerType = GetVMServerOSType(detail.Machine.Type);
                        if (serverDefine != null)
                            smServer.VMManagerDetail.VMServerHostIdentifier = serverDefine.Identifier;
                        if (smServer.VMManagerDetail.VMServerType == OSType.VSM_ESX)
                        {
                            smServer.VMUUID = pvmServer.Server.Uuid.ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, string.Format(RmServer.ErrCannotGetVirtualManager, smServer.Name, smServer.Parent.Name) + e.Message);
                    }

                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "PvmResources.StatusInfoSet [{0}]", smServer.VMManagerDetail.DebugString());
                }
                else
                {
                    smServer.ServerKind = ServerKind.HostServer;
                    try
                    {
                        if ((pvmServer.Server.Type & MachineType.VMServer) == MachineType.VMServer)
                        {
                            //仮想アプライアンスはホスト側を表示するため、ホスト側のIDを登録する
                            smServer.Identifier = pvmServer.Server.Identifier;
                        }

                        // For a Xen host the manager name is the first non-blank value of the
                        // manager's IP address, host name and URL host.
                        if (smServer.OSType == OSType.VSM_XEN)
                        {
                            Guid v_MachineId = pvmServer.Server.Identifier;
                            Manager manager = UCConnector.UCClient.GetVirtualManagerByVMServerMachineId(v_MachineId);
                            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "PvmResources.StatusInfoSet pvmServer.Server:{0}|machineId:{1}|Manager:{2}|smServer.VMManagerDetail.ManagerName:{3}",
                                pvmServer.Server.Name,
                                v_MachineId,
                                manager == null ? "Manager is Null" : "Manager is not Null",
                                smServer.VMManagerDetail.ManagerName);
                            if (manager.IpAddress != null &&
                                !string.IsNullOrEmpty(manager.IpAddress.ToString().Trim()))
                            {
                                smServer.VMManagerDetail.ManagerName = manager.IpAddress.ToString().Trim();
                            }
                            else if (manager.HostName != null &&
                                     !string.IsNullOrEmpty(manager.HostName.Trim()))
                            {
                                smServer.VMManagerDetail.ManagerName = manager.HostName.Trim();
                            }
                            else if (manager.Url != null &&
                                     manager.Url.Host != null &&
                                     !string.IsNullOrEmpty(manager.Url.Host.Trim()))
                            {
                                smServer.VMManagerDetail.ManagerName = manager.Url.Host.Trim();
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "PvmResources.StatusInfoSet Xen Server {0} and VMManagerDetail.ManagerName:{1}Info Reflection {2}",
                            smServer.Name, smServer.VMManagerDetail.ManagerName, ex1.Message);
                    }
                }

                smServer.PVMFlag = false;
                // The summary is rebuilt from scratch on each call. An ArgumentException from any
                // Add ends the rebuild early, but the node is still marked and true is returned.
                smServer.Summary.Clear();
                try
                {
                    // Only Suspend, Off and On have their own entries; Off and On show the enum
                    // name and every other state shows the unknown text.
                    switch (pvmServer.Server.PowerStatus)
                    {
                        case PowerStatus.Suspend:
                            smServer.Summary.Add(RmServer.PvmPowerStatus, RmServer.PvmPowerStatusSuspend);
                            break;
                        case PowerStatus.Off:
                        case PowerStatus.On:
                            smServer.Summary.Add(RmServer.PvmPowerStatus, pvmServer.Server.PowerStatus.ToString());
                            break;
                        default:
                            smServer.Summary.Add(RmServer.PvmPowerStatus, RmServer.PvmServerStatusUnknown);
                            break;
                    }

                    switch (pvmServer.Server.HardwareStatus)
                    {
                        case HardwareStatus.Ready:
                            smServer.Summary.Add(RmServer.PvmHardwareStatus, RmServer.PvmHardwareStatusReady);
                            break;
                        case HardwareStatus.Faulted:
                            smServer.Summary.Add(RmServer.PvmHardwareStatus, RmServer.PvmHardwareStatusFaulted);
                            break;
                        case HardwareStatus.Degraded:
                            smServer.Summary.Add(RmServer.PvmHardwareStatus, RmServer.PvmHardwareStatusDegraded);
                            break;
                        default:
                            smServer.Summary.Add(RmServer.PvmHardwareStatus, RmServer.PvmServerStatusUnknown);
                            break;
                    }

                    switch (pvmServer.Server.OperatingSystemStatus)
                    {
                        case OperatingSystemStatus.Off:
                        case OperatingSystemStatus.On:
                            smServer.Summary.Add(RmServer.PvmOperatingSystemStatus, pvmServer.Server.OperatingSystemStatus.ToString());
                            break;
                        default:
                            smServer.Summary.Add(RmServer.PvmOperatingSystemStatus, RmServer.PvmServerStatusUnknown);
                            break;
                    }

                    switch (pvmServer.Server.ExecuteStatus)
                    {
                        case ExecuteStatus.InProcess:
                            smServer.Summary.Add(RmServer.PvmExecuteStatus, RmServer.PvmExecuteStatusInProcess);
                            break;
                        // Wait is shown with the unknown text, like the unlisted states.
                        case ExecuteStatus.Wait:
                            smServer.Summary.Add(RmServer.PvmExecuteStatus, RmServer.PvmServerStatusUnknown);
                            break;
                        case ExecuteStatus.Abort:
                            smServer.Summary.Add(RmServer.PvmExecuteStatus, RmServer.PvmExecuteStatusAbort);
                            break;
                        default:
                            smServer.Summary.Add(RmServer.PvmExecuteStatus, RmServer.PvmServerStatusUnknown);
                            break;
                    }

                    // The CPU count is CpuThreads when non-zero, else the number of processor
                    // entries; clock and product come from the first entry. Example: CpuThreads 0
                    // with two entries gives 2.
                    if (pvmServer.Processor != null)
                    {
                        PartsGroup group = pvmServer.Processor.PartsGroup;
                        Parts parts = pvmServer.Processor.Processors[0];

                        if (group.CpuThreads != 0)
                        {
                            smServer.Summary.Add(RmServer.PvmServerCpuNum, group.CpuThreads.ToString());
                        }
                        else
                        {
                            smServer.Summary.Add(RmServer.PvmServerCpuNum, pvmServer.Processor.Processors.Length.ToString());
                        }

                        smServer.Summary.Add(RmServer.PvmServerCpuClock, parts.Spec.ToString() + RmServer.PvmCpuClockUnit);
                        smServer.Summary.Add(RmServer.PvmServerCpuType, parts.Product);
                    }

                    if (pvmServer.Parts != null)
                    {
                        Parts mem = null;
                        //最初に見つかったメモリを保持する
                        foreach (Parts prts in pvmServer.Parts)
                        {
                            if (prts.Type == PartsType.Memory && mem == null)
                            {
                                mem = prts;
                            }
                        }
                        if (mem != null)
                        {
                            smServer.Summary.Add(RmServer.PvmServerMemorySize, mem.Spec.ToString() + RmServer.PvmMemorySizeUnit);
                        }
                    }

                    if (smServer.ServerKind == ServerKind.VirtualServer)
                    {
                        smServer.Summary.Add(RmServer.PvmServerKind, RmServer.PvmVirtualMachine);
                        if (!string.IsNullOrEmpty(smServer.VMManagerDetail.VMServerName))
                        {
                            smServer.Summary.Add(RmServer.PvmVMServerName, smServer.VMManagerDetail.VMServerName);
                        }
                    }
                    else
                    {
                        smServer.Summary.Add(RmServer.PvmServerKind, RmServer.PvmPhysicalServer);
                        if (smServer.OSType == OSType.VSM_ESX ||
                            smServer.OSType == OSType.VSM_XEN ||
                            smServer.OSType == OSType.VSM_WIN)
                        {
                            smServer.Summary.Add(RmServer.PvmVMSType, osTypeString);
                        }
                    }
                }
                catch (ArgumentException)
                {
                }

                // PVMFlag is false while the node is being filled and true on return, so a node
                // leaving this method by exception keeps it false.
                smServer.PVMFlag = true;

                statusInfoSetFlag = true;

                return statusInfoSetFlag;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.StatusInfoSet : {0}", false, TraceLevel.Info, statusInfoSetFlag);
            }
        }

        /// <summary>
        /// PVMライブ型のサーバのタイプを、識別時に表示できるOSTypeへ変換する
        /// </summary>
        /// <param name="type">PVMライブサーバタイプ</param>
        /// <returns>OSType</returns>
        private OSType GetVMServerOSType(MachineType type)
        {
            // Tested in the order VMware, Xen, HyperV, Kvm; the first bit present decides, and
            // none of them gives the unknown type.
            if ((type & MachineType.VMware) == MachineType.VMware) return OSType.VSM_ESX;
            if ((type & MachineType.Xen) == MachineType.Xen) return OSType.VSM_XEN;
            if ((type & MachineType.HyperV) == MachineType.HyperV) return OSType.VSM_WIN;
            if ((type & MachineType.Kvm) == MachineType.Kvm) return OSType.HOST_LINUX;

            return OSType.UNKNOWN_CHECK_HOST;
        }

        /// <summary>
        /// SystemProvisioningからIPAddressを取得し設定する
        /// </summary>
        private void IPAddressSet(ServerNode server, PvmServerInfo pvmServer)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.IPAddressSet", true, TraceLevel.Verbose);

                // A missing machine or definition clears both the stored management address and
                // the node's address. A null address clears only the node's. Otherwise the text is
                // validated by RmString.Check with a limit of 64, and any failure is logged and
                // clears the node's address.
                if (pvmServer.Server == null || pvmServer.ServerInfo == null)
                {
                    pvmServer.ManageIP = null;
                    server.IPAddress = "";
                    return;
                }

                if (pvmServer.ManageIP == null)
                {
                    server.IPAddress = "";
                    ServiceRegistry.Service.WriteLine("PvmResources.IPAddressSet [IPAddress:{0}]", server.IPAddress);
                    return;
                }

                try
                {
                    RmString.Check(pvmServer.ManageIP.ToString(), RmServer.IPAddress, 64, false);
                }
                catch
                {
                    ServiceRegistry.Service.WriteLine(string.Format(RmServer.ErrCanotGetIPAddressInfo, pvmServer.Name, pvmServer.GroupName));
                    server.IPAddress = "";
                    return;
                }
                server.IPAddress = pvmServer.ManageIP.ToString();
                ServiceRegistry.Service.WriteLine("PvmResources.IPAddressSet [IPAddress:{0}]", pvmServer.ManageIP);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.IPAddressSet", false, TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// PvmServerGroupから表記状態の序列をSystemMonitor内部構成名に変換
        /// </summary>
        /// <param name="sysPvGroupName">PvmServerGroup.SysPvGroupName</param>
        /// <returns>SvManager.BuilderData.Name</returns>
        public static string ConvertSysPvGroupName(string sysPvGroupName)
        {
            // Normalises any spelling of a path so paths compare: slashes become backslashes,
            // outer backslashes are trimmed, and exactly two are put in front. Example: /DC/Web/
            // and \\DC\Web both give \\DC\Web. Null or empty gives an empty string.
            if (string.IsNullOrEmpty(sysPvGroupName)) { return ""; }
            string pvmGroupName = sysPvGroupName.Replace('/', '\\');
            pvmGroupName = pvmGroupName.Trim(new char[] { '\\' });

            return @"\\" + pvmGroupName;
        }

        /// <summary>
        /// システムプロビジョニングからマシン情報一覧を取得する
        /// </summary>
        public Machine GetPVMMachine(Guid machineIdentifier)
        {
            Machine machine = null;
            try
            {
                // Any failure, a lost connection included, is logged and returns null.
                machine = UCConnector.UCClient.QueryMachine(machineIdentifier);
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Fail to get the pvm machine(Guid:{0}) info. Mesage: {1}", machineIdentifier.ToString(), e.Message);
            }

            return machine;
        }

        /// <summary>
        /// システムプロビジョニングからサーバグループ情報を取得する
        /// </summary>
        public ServerGroup GetPVMServerGroup(Guid groupIdentifier)
        {
            ServerGroup serverGroup = null;
            try
            {
                // Any failure returns null; MakeAddRemoveGroups reads null as a deleted PVM group
                // and clears the stored id, so a failed query has the same effect.
                serverGroup = UCConnector.UCClient.QueryGroup(groupIdentifier);
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Fail to get the pvm group(Guid:{0}) info. Mesage: {1}", groupIdentifier.ToString(), e.Message);
            }

            return serverGroup;
        }

        //停止中のホストかどうかを返す
        public bool isGatheringStopStatus(Machine pvmMachine)
        {
            if (pvmMachine == null)
            {
                //稼働中ではないことに間違いは無い
                return true;
            }

            bool IsGatheringStop = false;
            // Not running means OS off, power off or suspended, an operation in progress, or OS,
            // power and execute state all unknown; && binds tighter than ||, so the unknown case
            // needs all three. A null machine counts as stopped. Example: power on with OS and
            // execute unknown keeps gathering.
            if (pvmMachine.OperatingSystemStatus == OperatingSystemStatus.Off || pvmMachine.PowerStatus == PowerStatus.Off || pvmMachine.PowerStatus == PowerStatus.Suspend
                || pvmMachine.ExecuteStatus == ExecuteStatus.InProcess
                || pvmMachine.OperatingSystemStatus == OperatingSystemStatus.Unknown && pvmMachine.PowerStatus == PowerStatus.Unknown && pvmMachine.ExecuteStatus == ExecuteStatus.Unknown)
            {
                IsGatheringStop = true;
            }
            return IsGatheringStop;
        }

        /// <summary>
        /// 閾値通知条件の設定を行う。
        /// </summary>
        private void SetThreshold(ZenvoNor.Model.MonitoringThreshold thredShold, Threshold th)
        {
            // Maps the four PVM threshold types to direction and level; any other type leaves th
            // as it was.
            switch (thredShold.Type)
            {
                case ZenvoNor.ThresholdType.LowerWarning:
                    th.CheckDir = CheckDirection.Lower;
                    th.ErrorLevel = ErrorLevel.Warning;
                    break;
                case ZenvoNor.ThresholdType.LowerError:
                    th.CheckDir = CheckDirection.Lower;
                    th.ErrorLevel = ErrorLevel.Error;
                    break;
                case ZenvoNor.ThresholdType.UpperWarning:
                    th.CheckDir = CheckDirection.Upper;
                    th.ErrorLevel = ErrorLevel.Warning;
                    break;
                case ZenvoNor.ThresholdType.UpperError:
                    th.CheckDir = CheckDirection.Upper;
                    th.ErrorLevel = ErrorLevel.Error;
                    break;
            }
        }

        /// <summary>
        /// 閾値通知条件からて閾値名を取得する。
        /// </summary>
        private string GetThredSholdType(ZenvoNor.Model.MonitoringThreshold thredShold)
        {
            switch (thredShold.Type)
            {
                case ZenvoNor.ThresholdType.LowerWarning:
                    return RmServer.LowerWarning;
                case ZenvoNor.ThresholdType.LowerError:
                    return RmServer.LowerError;
                case ZenvoNor.ThresholdType.UpperWarning:
                    return RmServer.UpperWarning;
                case ZenvoNor.ThresholdType.UpperError:
                    return RmServer.UpperError;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// ターゲットノードタイプを取得する。
        /// </summary>
        private TargetNodeType GetTargetNodeType(ZenvoNor.Model.MonitoringThreshold thredShold)
        {
            // Both Machine and unlisted targets map to Children; only Group maps to Group. Host is
            // set directly by MakeServerThresholdSetting.
            switch (thredShold.TargetNodeType)
            {
                case ZenvoNor.TargetNodeType.Machine:
                    return TargetNodeType.Children;
                case ZenvoNor.TargetNodeType.Group:
                    return TargetNodeType.Group;
                default:
                    return TargetNodeType.Children;
            }
        }

        /// <summary>
        /// ターゲットノードタイプの名前を取得する。
        /// </summary>
        private string GetTargetNodeTypeName(TargetNodeType type)
        {
            // Unlisted values fall back to the Children text.
            switch (type)
            {
                case TargetNodeType.Children:
                    return RmServer.Children;
                case TargetNodeType.Group:
                    return RmServer.ServerGroup;
                case TargetNodeType.Host:
                    return RmServer.Server;
                default:
                    return RmServer.Children;
            }
        }

        /// <summary>
        /// 統計方法名を取得を行う。
        /// </summary>
        private string GetStatiscalMethod(ZenvoNor.Model.MonitoringThreshold thredShold)
        {
            // Unlisted statistics fall back to the Average text.
            switch (thredShold.StatisticalMethod)
            {
                case ZenvoNor.StatisticalMethod.Average:
                    return RmServer.Average;
                case ZenvoNor.StatisticalMethod.Maximum:
                    return RmServer.Maximum;
                case ZenvoNor.StatisticalMethod.Minimum:
                    return RmServer.Minimum;
                case ZenvoNor.StatisticalMethod.Summation:
                    return RmServer.Summation;
                default:
                    return RmServer.Average;
            }
        }

        /// <summary>
        /// マシンの識別子からサーバ定義情報を取得する
        /// </summary>
        public ServerDefinition GetPVMHostByMachineIdentifier(Guid machineIdentifier)
        {
            ServerDefinition serverDefinition = null;
            try
            {
                // Returns null on any failure, which StatusInfoSet handles as a guest without a
                // host definition.
                serverDefinition = UCConnector.UCClient.GetServerDefinitionByMachineId(machineIdentifier);
            }
            catch (Exception ex)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Failed to get the running host informantion of VM Server({0}).\r\nException:{1}", machineIdentifier, ex.Message);
            }
            return serverDefinition;
        }

        #endregion Reflect

        #region CustomResource

        /// <summary>
        /// リフレクション設定に定義されたカスタムリソースの情報を反映する。
        /// </summary>
        private void ReflectPvmCustomResourceInformation(Dictionary<MonitorResourceType, Exception> exceptionList)
        {
            // Each reflection setting names a resource type. An empty name is only traced and
            // never reaches exceptionList. A name that is not a MonitorResourceType member is
            // recorded under ResourcePool, the variable's initial value, so it is reported as a
            // resource-pool failure.
            foreach (ReflectionSetting setting in ServiceRegistry.ReflectionSettingData.ReflectionSettings)
            {
                if (string.IsNullOrEmpty(setting.ResourceType))
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The ResourceType setting of rm_reflectionsetting.xml is empty.");
                }
                else
                {
                    MonitorResourceType resourceType = MonitorResourceType.ResourcePool;
                    try
                    {
                        // Enum.Parse here is case-sensitive, so a name differing only in case
                        // fails.
                        resourceType = (MonitorResourceType)Enum.Parse(typeof(MonitorResourceType), setting.ResourceType);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The type {0} is invalid Enum type.", setting.ResourceType);
                        exceptionList[resourceType] = ex;
                        continue;
                    }

                    ServiceRegistry.Service.WriteLine(TraceLevel.Info, "Start to reflect information of {0}.", setting.ResourceType);
                    ReflectPvmCustomResourceInformation(resourceType, exceptionList);
                }
            }
        }

        /// <summary>
        /// 指定したリソース種別のカスタムリソースの情報を反映する。
        /// </summary>
        private void ReflectPvmCustomResourceInformation(MonitorResourceType resourceType, Dictionary<MonitorResourceType, Exception> exceptionList)
        {
            try
            {
                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

                // The setting is found again by the type's enum name; a missing one becomes a
                // failure for this type.
                ReflectionSetting setting = ServiceRegistry.ReflectionSettingData.GetReflectionSetting(resourceType.ToString());
                if (setting == null)
                {
                    throw new Exception(string.Format(RmServer.ErrFailedGetResourceTypeSetting, resourceType.ToString()));
                }

                //情報取得メソッドを呼び出す
                List<PvmCustomResourceGroupInfo> customGroupInfos = null;
                try
                {
                    Type type = typeof(PvmResources);
                    // GetInfoMethod names a public, parameterless instance method of this class
                    // returning List<PvmCustomResourceGroupInfo>, such as
                    // GetResourcePoolInformation; it is found by name and invoked on this object.
                    // Invoke wraps errors in TargetInvocationException, so the inner exception is
                    // rethrown, which lets a ServiceEndException from that method still stop the
                    // pass.
                    MethodInfo method = type.GetMethod(setting.GetInfoMethod);
                    customGroupInfos = (List<PvmCustomResourceGroupInfo>)method.Invoke(this, null);
                }
                catch (Exception ex)
                {
                    throw ex.InnerException;
                }

                ReflectRootInfo refRootInfo;
                List<ReflectServerGroupInfo> refGroupInfos;
                List<ReflectServerGroupMonitoringSetting> refMonitorSettings;
                List<PvmThresholdSetting> refThresholdSettings;

                MonitorResourceType groupType = MonitorResourceType.ResourcePoolGroup;
                try
                {
                    // The group type is the resource type's name plus Group, so ResourcePool gives
                    // ResourcePoolGroup; a name with no such member fails this type.
                    groupType = (MonitorResourceType)Enum.Parse(typeof(MonitorResourceType), resourceType.ToString() + "Group");
                }
                catch
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The type {0} is invalid Enum type.", resourceType.ToString() + "Group");
                    throw;
                }

                //取得情報を構成情報に反映させる形に変換する
                MakeCustomResourceReflectInformation(customGroupInfos, out refRootInfo, out refGroupInfos, out refMonitorSettings, out refThresholdSettings, groupType);

                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

                //構成情報へ反映させる
                ReflectCustomResourceInformation(refRootInfo, refGroupInfos, refMonitorSettings, refThresholdSettings, groupType);

                ServiceRegistry.Service.WriteLine(TraceLevel.Info, "Reflect information of {0} is finished.", resourceType.ToString());
            }
            catch (ServiceEndException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Faild to reflect information of {0} with error: {1}.", resourceType.ToString(), e.Message);
                exceptionList[resourceType] = e;
            }
        }

        private void ReflectCustomResourceInformation(ReflectRootInfo refRootInfo, List<ReflectServerGroupInfo> refGroupInfos,
            List<ReflectServerGroupMonitoringSetting> refMonitorSettings, List<PvmThresholdSetting> refThresholdSettings, MonitorResourceType resType)
        {
            // Same save-then-apply order as the built-in path, but with no move detection (an
            // empty move map) and no host-level thresholds.
            ServiceRegistry.Service.WriteTrace("PvmResources.ReflectCustomResourceInformation", true);

            //構成情報を保存する
            List<SvServerGroupNode> dboGroups, adGroups, changeGroups;
            List<SvServerNode> dboServers, changeServers;
            List<SvResourceManager.RemoveServerData> removeServers;
            ServiceRegistry.Resources.SavePvmGroupsAndServers(refRootInfo, refGroupInfos, new Dictionary<int, ServerNode>(),
                out dboGroups, out adGroups, out changeGroups, out dboServers, out changeServers, out removeServers, resType);

            //監視設定を取得
            List<PerformanceCollectTarget> addCTargets, removeCTargets, changeCTargets;
            ServiceRegistry.CollectSettingManager.SavePvmMonitoringSetting(refMonitorSettings,
                out addCTargets, out removeCTargets, out changeCTargets, resType);

            //閾値設定を取得
            ThresholdSettingInfo tsInfo;
            ServiceRegistry.ThresholdSetting.SavePvmThresholdSetting(refThresholdSettings, new List<PvmHostThresholdSetting>(), out tsInfo, resType);

            //SystemMonitorの構成情報へ反映させる。
            ServiceRegistry.Resources.ReflectPvmGroupsAndServers(dboGroups, adGroups, changeGroups,
                dboServers, changeServers, removeServers);

            //監視設定を反映
            ServiceRegistry.CollectSettingManager.ReflectPvmMonitoringSetting(addCTargets, removeCTargets, changeCTargets,
                adGroups, dboServers, changeServers, GetGroupNodeByType(resType));

            //閾値設定を反映
            ServiceRegistry.ThresholdSetting.ReflectPvmThresholdSetting(tsInfo,
                adGroups, dboServers, changeServers, addCTargets, removeCTargets);

            ServiceRegistry.Service.WriteTrace("PvmResources.ReflectCustomResourceInformation", false);
        }

        private void MakeCustomResourceReflectInformation(
            List<PvmCustomResourceGroupInfo> pvmCustomGroupInfos, out ReflectRootInfo refRootInfo, out List<ReflectServerGroupInfo> refGroupInfos,
            out List<ReflectServerGroupMonitoringSetting> refMonitorSettings, out List<PvmThresholdSetting> refThresholdSettings, MonitorResourceType resType)
        {
            try
            {
                // Same order as for built-in types: groups first, because the resource plan reads
                // refRootInfo.AddGroups and RemoveGroups.
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeCustomReflectInfo[Type:{0}]", true, TraceLevel.Verbose, resType.ToString());

                // At most one local group node, the first of this group type.
                List<Node> groupNodes = GetPvmCustomResourceGroupNode(resType);

                //グループの追加/削除作成
                MakeAddRemoveCustomResourceGroups(pvmCustomGroupInfos, out refRootInfo, groupNodes);

                //リソースの追加/変更/削除データ作成
                MakeAddRemoveCustomResource(pvmCustomGroupInfos, refRootInfo, out refGroupInfos, groupNodes);

                //モニタリング設定変更データ作成
                MakeCustomResourceMonitoringSetting(pvmCustomGroupInfos, out refMonitorSettings, groupNodes);

                //閾値設定変更データ作成
                MakeCustomResourceThresholdSetting(pvmCustomGroupInfos, out refThresholdSettings);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeCustomReflectInfo[Type:{0}]", false, TraceLevel.Verbose, resType.ToString());
            }
        }

        private void MakeAddRemoveCustomResourceGroups(List<PvmCustomResourceGroupInfo> pvmCustomGroupInfos, out ReflectRootInfo refRootInfo, List<Node> groupNodes)
        {
            // Unlike built-in groups, pairing here is by type only: each local group of the type
            // is updated from PVM groups of the same type, unmatched local groups are removed, and
            // unmatched PVM groups are added.
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveCustomResourceGroups", true);

            refRootInfo = new ReflectRootInfo();

            try
            {
                //削除対象候補のグループ
                List<ServerGroupNode> removeGroups = new List<ServerGroupNode>();
                foreach (ServerGroupNode svGroup in groupNodes)
                {
                    removeGroups.Add(svGroup);
                }

                //追加対象候補のグループ
                List<PvmCustomResourceGroupInfo> addGroupInfos = new List<PvmCustomResourceGroupInfo>();
                foreach (PvmCustomResourceGroupInfo customGroupInfo in pvmCustomGroupInfos)
                {
                    addGroupInfos.Add(customGroupInfo);
                }

                //既存のグループを受信した情報で更新する
                List<ServerGroupNode> changeGroups = new List<ServerGroupNode>();
                foreach (ServerGroupNode svGroup in groupNodes)
                {
                    foreach (PvmCustomResourceGroupInfo customGroupInfo in pvmCustomGroupInfos)
                    {
                        if (svGroup.Type == customGroupInfo.Type)
                        {
                            ServerGroupNode svGroupUpdate = (ServerGroupNode)svGroup.Copy();

                            if (customGroupInfo.MonitoringProfile != null)
                            {
                                svGroupUpdate.HasMonitoringProfile = true;
                            }
                            else
                            {
                                svGroupUpdate.HasMonitoringProfile = false;
                            }

                            // A paused group is switched back on when PVM reports it.
                            if (svGroupUpdate.GatheringFlag == RmGathering.OFF_WR_NODELETE)
                            {
                                svGroupUpdate.GatheringFlag = RmGathering.ON;
                            }

                            if (!svGroup.Check(svGroupUpdate))
                            {
                                changeGroups.Add(svGroupUpdate);
                            }

                            addGroupInfos.Remove(customGroupInfo);
                            removeGroups.Remove(svGroup);
                        }
                    }
                }

                foreach (ServerGroupNode svGroup in removeGroups)
                {
                    refRootInfo.RemoveGroups.Add(svGroup);
                }

                foreach (ServerGroupNode svGroup in changeGroups)
                {
                    refRootInfo.ChangeGroups.Add(svGroup);
                }

                //グループ名のかぶり防止用
                ArrayList groupNameCheck = new ArrayList(((GroupNode)((RootNode)ServiceRegistry.Resources.Root).Copy()).Nodes);
                // Every removed group's name is freed, without the PVM-id condition used for
                // built-in groups.
                foreach (ServerGroupNode svGroup in refRootInfo.RemoveGroups)
                {
                    svGroup.HasMonitoringProfile = false;
                    foreach (ServerGroupNode nd in groupNameCheck)
                    {
                        if (svGroup.ID == nd.ID)
                        {
                            groupNameCheck.Remove(nd);
                            break;
                        }
                    }
                }

                //残ったものを追加資源にする
                foreach (PvmCustomResourceGroupInfo customGroupInfo in addGroupInfos)
                {
                    ServerGroupNode svGroupAdd = new ServerGroupNode();
                    svGroupAdd.Type = customGroupInfo.Type;

                    groupNameCheck.AddRange(refRootInfo.AddGroups);

                    // A new group is named from its path and made unique against the root and the
                    // groups added earlier.
                    svGroupAdd.Name = GetAutoPvmGroupName((Node[])groupNameCheck.ToArray(typeof(ServerGroupNode)), GetAutoPvmGroupName(customGroupInfo.GroupFullPath));
                    svGroupAdd.SysPvFlag = true;
                    svGroupAdd.SysPvGroupName = customGroupInfo.GroupFullPath;
                    svGroupAdd.ReflectIPAddress = true;
                    svGroupAdd.SucceedFlag = false;
                    svGroupAdd.SysPvMadeFlag = true;
                    svGroupAdd.PvmGroupIdentifier = customGroupInfo.Identifier;
                    if (customGroupInfo.MonitoringProfile != null)
                    {
                        svGroupAdd.HasMonitoringProfile = true;
                    }

                    refRootInfo.AddGroups.Add(svGroupAdd);
                }
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeAddRemoveCustomResourceGroups", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveCustomResourceGroups", false);
            }
        }

        private void MakeAddRemoveCustomResource(List<PvmCustomResourceGroupInfo> pvmCustomGroupInfos, ReflectRootInfo refRootInfo, out List<ReflectServerGroupInfo> refGroupInfos, List<Node> groupNodes)
        {
            // Pairs existing children with PVM resources by type and PvmHostIdentifier only, with
            // no name fallback. Paired resources give changed copies, unpaired ones new nodes, and
            // unpaired children are removed. SucceedFlag is the inverse of HasMonitoringProfile.
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveCustomResource", true);

            refGroupInfos = new List<ReflectServerGroupInfo>();

            try
            {
                foreach (PvmCustomResourceGroupInfo customGroupInfo in pvmCustomGroupInfos)
                {
                    foreach (ServerGroupNode svGroup in groupNodes)
                    {
                        if (customGroupInfo.Type == svGroup.Type)
                        {
                            ReflectServerGroupInfo refGroupInfo = new ReflectServerGroupInfo(svGroup);

                            foreach (Node nd1 in ((GroupNode)svGroup).Nodes)
                            {
                                ServerNode svSvr = (ServerNode)nd1;
                                refGroupInfo.RemoveServers.Add(svSvr);
                            }

                            //追加対象リソースをArrayListへ格納
                            ArrayList addList = new ArrayList();
                            foreach (PvmCustomResourceInfo customResource in customGroupInfo.CustomResources)
                            {
                                addList.Add(customResource);
                            }

                            foreach (Node nd2 in ((GroupNode)svGroup).Nodes)
                            {
                                ServerNode svSvr = (ServerNode)nd2;
                                foreach (PvmCustomResourceInfo customResource in customGroupInfo.CustomResources)
                                {
                                    //リソース種別とPVM識別子が一致
                                    if (svSvr.Type == customResource.Type && svSvr.PvmHostIdentifier == customResource.PvmIdentifier)
                                    {
                                        ServerNode svSvrUpt = (ServerNode)svSvr.Copy();
                                        svSvrUpt.PVMFlag = true;
                                        CustomResourceInfoSet(svSvrUpt, customResource);

                                        if (customResource.HasMonitoringProfile)
                                        {
                                            svSvrUpt.SucceedFlag = false;
                                        }
                                        else
                                        {
                                            svSvrUpt.SucceedFlag = true;
                                        }

                                        // As in the host path, Check returning false queues the
                                        // copy as a change; an equal copy only clears the pair
                                        // from both lists.
                                        if (!svSvr.Check(svSvrUpt))
                                        {
                                            refGroupInfo.ChangeServers.Add(svSvrUpt);
                                        }

                                        refGroupInfo.RemoveServers.Remove(svSvr);
                                        addList.Remove(customResource);
                                        break;
                                    }
                                }
                            }

                            //addListの情報を追加対象リソースにする
                            foreach (PvmCustomResourceInfo customResource in addList)
                            {
                                ServerNode svSvrAd = new ServerNode();
                                svSvrAd.Type = customResource.Type;
                                svSvrAd.Parent = svGroup;
                                svSvrAd.PVMFlag = true;
                                svSvrAd.SysPvMadeFlag = true;
                                CustomResourceInfoSet(svSvrAd, customResource);

                                if (customResource.HasMonitoringProfile)
                                {
                                    svSvrAd.SucceedFlag = false;
                                }
                                else
                                {
                                    svSvrAd.SucceedFlag = true;
                                }

                                refGroupInfo.AddServers.Add(svSvrAd);
                            }

                            if (refGroupInfo.AddServers.Count != 0 ||
                                refGroupInfo.ChangeServers.Count != 0 ||
                                refGroupInfo.RemoveServers.Count != 0)
                            {
                                refGroupInfos.Add(refGroupInfo);
                            }
                        }
                    }
                }

                //追加対象ノードの場合
                foreach (ServerGroupNode svsvgrp in refRootInfo.AddGroups)
                {
                    // New groups get every resource of the first PVM group of the same type.
                    foreach (PvmCustomResourceGroupInfo customGroupInfo in pvmCustomGroupInfos)
                    {
                        if (svsvgrp.Type == customGroupInfo.Type)
                        {
                            ReflectServerGroupInfo refGroupInfo = new ReflectServerGroupInfo(svsvgrp);

                            foreach (PvmCustomResourceInfo customResource in customGroupInfo.CustomResources)
                            {
                                ServerNode svSvrAd = new ServerNode();
                                svSvrAd.Type = customResource.Type;
                                svSvrAd.Parent = svsvgrp;
                                svSvrAd.PVMFlag = true;
                                svSvrAd.SysPvMadeFlag = true;
                                CustomResourceInfoSet(svSvrAd, customResource);

                                if (customResource.HasMonitoringProfile)
                                {
                                    svSvrAd.SucceedFlag = false;
                                }
                                else
                                {
                                    svSvrAd.SucceedFlag = true;
                                }

                                refGroupInfo.AddServers.Add(svSvrAd);
                            }

                            if (refGroupInfo.AddServers.Count == 0) break;

                            refGroupInfos.Add(refGroupInfo);
                            break;
                        }
                    }
                }

                //削除対象ノードの場合
                foreach (ServerGroupNode svsvgrp in refRootInfo.RemoveGroups)
                {
                    // All children of removed groups are removed, with no link-flag test, unlike
                    // the built-in path.
                    ReflectServerGroupInfo refGroupInfo = new ReflectServerGroupInfo(svsvgrp);

                    foreach (Node nd in ((GroupNode)svsvgrp).Nodes)
                    {
                        refGroupInfo.RemoveServers.Add((ServerNode)nd);
                    }

                    if (refGroupInfo.RemoveServers.Count != 0)
                    {
                        refGroupInfos.Add(refGroupInfo);
                    }
                }
            }
            catch (ServiceEndException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeAddRemoveCustomResource", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeAddRemoveCustomResource", false);
            }
        }

        private void MakeCustomResourceMonitoringSetting(List<PvmCustomResourceGroupInfo> pvmCustomGroupInfos, out List<ReflectServerGroupMonitoringSetting> refMonitorSettings, List<Node> groupNodes)
        {
            // Matching needs the PvmGroupIdentifier as well as the type, which the fixed
            // resource-pool group id keeps the same across passes. A matched group gets its PVM
            // group items, and each resource with its own profile gets HOST items; non-PVM items
            // are not merged here.
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeCustomResourceMonitoringSetting", true);

            refMonitorSettings = new List<ReflectServerGroupMonitoringSetting>();
            List<string> doNotExistPfmInfos = new List<string>();

            try
            {
                foreach (PvmCustomResourceGroupInfo customGroupInfo in pvmCustomGroupInfos)
                {
                    bool isSettingNode = false;
                    //既存のグループと一致するかを判定する
                    foreach (ServerGroupNode svGroup in groupNodes)
                    {
                        if (customGroupInfo.Type != svGroup.Type || svGroup.PvmGroupIdentifier != customGroupInfo.Identifier)
                        {
                            continue;
                        }

                        ReflectServerGroupMonitoringSetting refMonitorSetting = new ReflectServerGroupMonitoringSetting(customGroupInfo.GroupFullPath, customGroupInfo.Type);
                        List<MonitoringSettingInfo> groupSettings = GetCustomResoureGroupMonitoringSetting(doNotExistPfmInfos, customGroupInfo);
                        refMonitorSetting.Settings.AddRange(groupSettings);

                        ArrayList addList = new ArrayList();
                        foreach (PvmCustomResourceInfo customResource in customGroupInfo.CustomResources)
                        {
                            addList.Add(customResource);
                        }

                        foreach (PvmCustomResourceInfo customResource in customGroupInfo.CustomResources)
                        {
                            string fullPath = customResource.FullPath;
                            // Child settings of existing resources are named by FullPath, while
                            // unregistered ones below use Name; GetResourcePoolInformation sets
                            // FullPath to Name for sub-pools.
                            ReflectServerMonitoringSetting refServerMonitorSetting = new ReflectServerMonitoringSetting(fullPath, customResource.Type);

                            foreach (Node nd in ((GroupNode)svGroup).Nodes)
                            {
                                ServerNode svsv = (ServerNode)nd;
                                // Resources pair with children by PVM id alone. A paired resource
                                // without a profile gets no child setting.
                                if (customResource.PvmIdentifier != svsv.PvmHostIdentifier)
                                {
                                    continue;
                                }

                                addList.Remove(customResource);

                                if (!customResource.HasMonitoringProfile)
                                {
                                    break;
                                }

                                refServerMonitorSetting.SucceedFlag = false;
                                List<MonitoringSettingInfo> resourceSettings = GetCustomResoureMonitoringSetting(doNotExistPfmInfos, customResource);
                                refServerMonitorSetting.Settings.AddRange(resourceSettings);
                                refMonitorSetting.ChildSettings.Add(refServerMonitorSetting);
                                break;
                            }
                        }

                        //未登録のリソース
                        foreach (PvmCustomResourceInfo customResource in addList)
                        {
                            if (customResource.HasMonitoringProfile)
                            {
                                ReflectServerMonitoringSetting refServerMonitorSetting = new ReflectServerMonitoringSetting(customResource.Name, customResource.Type);
                                refServerMonitorSetting.SucceedFlag = false;
                                List<MonitoringSettingInfo> resourceSettings = GetCustomResoureMonitoringSetting(doNotExistPfmInfos, customResource);
                                refServerMonitorSetting.Settings.AddRange(resourceSettings);
                                refMonitorSetting.ChildSettings.Add(refServerMonitorSetting);
                            }
                        }

                        refMonitorSettings.Add(refMonitorSetting);

                        isSettingNode = true;
                    }

                    //既存のグループと一致しない場合はグループ情報を作成する
                    if (!isSettingNode)
                    {
                        ReflectServerGroupMonitoringSetting refMonitorSetting = new ReflectServerGroupMonitoringSetting(customGroupInfo.GroupFullPath, customGroupInfo.Type);
                        List<MonitoringSettingInfo> groupSettings = GetCustomResoureGroupMonitoringSetting(doNotExistPfmInfos, customGroupInfo);
                        refMonitorSetting.Settings.AddRange(groupSettings);

                        foreach (PvmCustomResourceInfo customResource in customGroupInfo.CustomResources)
                        {
                            if (customResource.HasMonitoringProfile)
                            {
                                string fullPath = customResource.FullPath;
                                ReflectServerMonitoringSetting refServerMonitorSetting = new ReflectServerMonitoringSetting(fullPath, customResource.Type);
                                refServerMonitorSetting.SucceedFlag = false;
                                refServerMonitorSetting.Settings = GetCustomResoureMonitoringSetting(doNotExistPfmInfos, customResource);
                                refMonitorSetting.ChildSettings.Add(refServerMonitorSetting);
                            }
                        }

                        refMonitorSettings.Add(refMonitorSetting);
                    }
                }

                // Same once-per-instance reporting of unknown performance names as for built-in
                // groups, through the shared _DoNotExistPfmInfos list.
                foreach (string name in doNotExistPfmInfos)
                {
                    if (!_DoNotExistPfmInfos.Contains(name))
                    {
                        _DoNotExistPfmInfos.Add(name);
                        ServiceRegistry.Service.Notify(
                            31,
                            string.Format(RmServer.ErrNotExistPfmInf + "({0})", name));
                    }
                }
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeCustomResourceMonitoringSetting", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeCustomResourceMonitoringSetting", false);
            }
        }

        private List<MonitoringSettingInfo> GetCustomResoureGroupMonitoringSetting(List<string> doNotExistPfmInfos, PvmCustomResourceGroupInfo svgInfo)
        {
            // GROUP items named by the group's full path, built from enabled profile items that
            // have a configured performance entry.
            List<MonitoringSettingInfo> groupSettings = new List<MonitoringSettingInfo>();

            if (svgInfo.MonitoringProfile != null)
            {
                //PVM監視プロファイルのモニタリング項目
                foreach (MonitoringSetting setting in svgInfo.MonitoringProfile.MonitoringSettings)
                {
                    if (setting.Enabled)
                    {
                        PerformanceInformation pfmInfo = GetPerformanceInformation(setting);

                        if (pfmInfo == null)
                        {
                            if (!doNotExistPfmInfos.Contains(setting.Name))
                            {
                                doNotExistPfmInfos.Add(setting.Name);
                            }
                        }
                        else
                        {
                            _DoNotExistPfmInfos.Remove(pfmInfo.Title);

                            MonitoringSettingInfo info = new MonitoringSettingInfo();
                            info.PfminfoId = pfmInfo.ID;
                            info.NodeName = svgInfo.GroupFullPath;
                            info.NodeType = RmTargetNodeLevel.GROUP;
                            info.GatheringTimeSpan = new TimeSpan(0, 0, setting.Interval);
                            info.PvmFlag = true;
                            groupSettings.Add(info);
                        }
                    }
                }
            }

            return groupSettings;
        }

        private List<MonitoringSettingInfo> GetCustomResoureMonitoringSetting(List<string> doNotExistPfmInfos, PvmCustomResourceInfo svInfo)
        {
            // HOST items named by the resource's Name; a null profile gives an empty list.
            List<MonitoringSettingInfo> resourceSettings = new List<MonitoringSettingInfo>();

            if (svInfo.MonitoringProfile != null)
            {
                //PVM監視プロファイルのモニタリング項目
                foreach (MonitoringSetting setting in svInfo.MonitoringProfile.MonitoringSettings)
                {
                    if (setting.Enabled)
                    {
                        PerformanceInformation pfmInfo = GetPerformanceInformation(setting);

                        if (pfmInfo == null)
                        {
                            if (!doNotExistPfmInfos.Contains(setting.Name))
                            {
                                doNotExistPfmInfos.Add(setting.Name);
                            }
                        }
                        else
                        {
                            _DoNotExistPfmInfos.Remove(pfmInfo.Title);

                            MonitoringSettingInfo info = new MonitoringSettingInfo();
                            info.PfminfoId = pfmInfo.ID;
                            info.NodeName = svInfo.Name;
                            info.NodeType = RmTargetNodeLevel.HOST;
                            info.GatheringTimeSpan = new TimeSpan(0, 0, setting.Interval);
                            info.PvmFlag = true;
                            resourceSettings.Add(info);
                        }
                    }
                }
            }

            return resourceSettings;
        }

        private void MakeCustomResourceThresholdSetting(List<PvmCustomResourceGroupInfo> pvmCustomGroupInfos, out List<PvmThresholdSetting> refThresholdSettings)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.MakeCustomResourceThresholdSetting", true);

            // Only group-level thresholds are built for custom resources; a group whose profile
            // yields no usable threshold stores no setting.
            refThresholdSettings = new List<PvmThresholdSetting>();

            try
            {
                foreach (PvmCustomResourceGroupInfo customGroupInfo in pvmCustomGroupInfos)
                {
                    List<ThresholdMethod> groupMethods = new List<ThresholdMethod>();
                    if (customGroupInfo.MonitoringProfile != null)
                    {
                        groupMethods = MakeGroupThresholdSetting(customGroupInfo.MonitoringProfile.MonitoringSettings, customGroupInfo.GroupFullPath, customGroupInfo.Identifier);
                    }
                    if (groupMethods.Count != 0)
                    {
                        PvmThresholdSetting thresholdSetting = new PvmThresholdSetting(customGroupInfo.GroupFullPath, customGroupInfo.Type);
                        thresholdSetting.ThresholdMethods = new List<ThresholdMethod>();
                        foreach (PvmThresholdMethod method in groupMethods)
                        {
                            thresholdSetting.ThresholdMethods.Add((ThresholdMethod)method.Copy());
                        }
                        refThresholdSettings.Add(thresholdSetting);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "PvmResources.MakeCustomResourceThresholdSetting", e.Message, e.StackTrace);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.MakeCustomResourceThresholdSetting", false);
            }
        }

        private void CustomResourceInfoSet(ServerNode sysmonServer, PvmCustomResourceInfo pvmResource)
        {
            // Both Identifier and PvmHostIdentifier take the PVM id, which
            // MakeAddRemoveCustomResource pairs on. Gathering follows the DiskVolumeInfoSet rule:
            // OFF stays, anything else becomes ON.
            sysmonServer.Identifier = pvmResource.PvmIdentifier;
            sysmonServer.Name = pvmResource.FullPath;
            sysmonServer.PvmHostIdentifier = pvmResource.PvmIdentifier;

            if (sysmonServer.GatheringFlag != RmGathering.OFF)
            {
                sysmonServer.GatheringFlag = RmGathering.ON;
            }
        }

        private List<Node> GetPvmCustomResourceGroupNode(MonitorResourceType type)
        {
            // Stops at the first top-level node of the type, so the list holds zero or one node.
            List<Node> groupNodes = new List<Node>();
            foreach (Node node in ((GroupNode)((RootNode)ServiceRegistry.Resources.Root).Copy()).Nodes)
            {
                if (node.Type == type)
                {
                    groupNodes.Add(node);
                    break;
                }
            }
            return groupNodes;
        }

        #endregion CustomResource

        #region ResourcePool

        /// <summary>
        /// 仮想リソース情報を取得
        /// </summary>
        public List<PvmCustomResourceGroupInfo> GetResourcePoolInformation()
        {
            // Public because it is invoked by name from the reflection settings. All pools go into
            // one synthetic group. An empty or null answer gives an empty list, which makes the
            // plan remove the existing group.
            try
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetResourcePoolInformation", true);

                if (ServiceRegistry.Service.Status != RmServiceStatus.Started) throw new ServiceEndException();

                Dictionary<ResourcePoolCompound, MonitoringProfile> resourceGroups =
                    this.UCConnector.UCClient.EnumerateMonitoringResourcePool(GetSysmonManagerNames());
                if (resourceGroups == null || resourceGroups.Count == 0)
                {
                    return new List<PvmCustomResourceGroupInfo>();
                }

                //グループ情報作成
                PvmCustomResourceGroupInfo pvmGroupInfo = CreateResourcePoolGroup();

                bool isFirst = false;
                List<PvmCustomResourceInfo> customResources = new List<PvmCustomResourceInfo>();
                MonitoringSetting[] baseMonitoringSetting = null;
                foreach (ResourcePoolCompound resourcePool in resourceGroups.Keys)
                {
                    // The group takes the profile of the first pool enumerated, which follows the
                    // dictionary's enumeration order.
                    if (!isFirst)
                    {
                        pvmGroupInfo.MonitoringProfile = resourceGroups[resourcePool];
                        isFirst = true;

                    }

                    PvmCustomResourceInfo customResource = new PvmCustomResourceInfo(resourcePool.Name,
                        resourcePool.Identifier, MonitorResourceType.ResourcePool);
                    //設定
                    if (Guid.Empty.Equals(resourcePool.ParentId))
                    {
                        //OnActionからの取得であるため設定はない
                    }
                    else
                    {
                        // Sub-pools (non-empty ParentId) share one filtered settings array,
                        // computed from the first sub-pool with a profile and written into every
                        // sub-pool profile, so the objects returned by the call are changed. A
                        // sub-pool without a profile is still marked HasMonitoringProfile with a
                        // null profile, which later yields no items.
                        if (resourceGroups[resourcePool] != null)
                        {
                            // リソースプール配下では使用しないモニタリング項目を除く
                            if (baseMonitoringSetting == null)
                            {
                                baseMonitoringSetting = GetSubResourcePoolMonitoringSettings(resourceGroups[resourcePool].MonitoringSettings);
                            }
                            resourceGroups[resourcePool].MonitoringSettings = baseMonitoringSetting;
                        }

                        customResource.HasMonitoringProfile = true;
                        customResource.MonitoringProfile = resourceGroups[resourcePool];
                        customResource.FullPath = customResource.Name;
                    }

                    // サブリソースプール空間情報も結果に含める
                    customResources.Add(customResource);
                }

                pvmGroupInfo.CustomResources = customResources;

                return new List<PvmCustomResourceGroupInfo>() { pvmGroupInfo };
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetResourcePoolInformation", false);
            }
        }

        /// <summary>
        /// リソースプールグループ情報を構成情報へ反映できる形式に変換する。
        /// </summary>
        private PvmCustomResourceGroupInfo CreateResourcePoolGroup()
        {
            // The identifier is a fixed constant, so the local group keeps the same
            // PvmGroupIdentifier on every pass and MakeCustomResourceMonitoringSetting can match
            // it. The path is the configured group name, normalised.
            return new PvmCustomResourceGroupInfo()
            {
                Identifier = Guid.Parse("AB07132B-D1FC-4729-8842-311379268AA5"),
                Type = MonitorResourceType.ResourcePoolGroup,
                GroupFullPath = ConvertSysPvGroupName(RmServer.ResourcePoolGroupName)
            };
        }

        /// <summary>
        /// サブリソースプールに対する監視プロファイルの情報作成
        /// </summary>
        private MonitoringSetting[] GetSubResourcePoolMonitoringSettings(MonitoringSetting[] monitoringSettings)
        {
            // Drops settings whose MetricId is in SubResourcePoolUnsupportPerfs and keeps the
            // others in order. Null or empty input gives an empty array.
            List<MonitoringSetting> resultMonitoringSettings = new List<MonitoringSetting>();

            // 非対象収集項目を取得
            List<int> unsupportSubResourcePoolMetricIds =
                ServiceRegistry.BuiltinPfmData.SubResourcePoolUnsupportPerfs;

            // 収集対象項目を抽出する処理を定義する。
            if (monitoringSettings != null && monitoringSettings.Length > 0)
            {
                // 非対象の項目を除く処理
                foreach (MonitoringSetting monitoringSetting in monitoringSettings)
                {
                    if (!unsupportSubResourcePoolMetricIds.Contains(monitoringSetting.MetricId))
                    {
                        resultMonitoringSettings.Add(monitoringSetting);
                    }
                }
            }
            return resultMonitoringSettings.ToArray();
        }

        /// <summary>
        /// リソースプールの空間情報を取得する。
        /// </summary>
        /// <param name="node">対象リソースプールノード</param>
        /// <returns>リソースプールの空間情報</returns>
        public ResourcePoolCompoundData GetResourcePoolCompound(SvServerNode node, TimeSpan interval)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.GetResourcePoolCompound", true, TraceLevel.Verbose);

            try
            {
                // Answers from the cache keyed by the pool's PVM id when it holds an entry for
                // this interval. The fetched result is cached before its null check, so a null
                // answer is cached too, and while that entry is returned calls fail at once
                // without asking PVM.
                ResourcePoolCompoundData ResourcePoolPerfInfo =
                    ResourcePoolPerfInfoCache.Query(node.PvmHostIdentifier, interval);
                if (ResourcePoolPerfInfo != null)
                {
                    if (ResourcePoolPerfInfo.ResourcePoolCompound == null)
                    {
                        string[] parameter = { ((Node)node).Name };
                        throw new Exception(string.Format(RmServer.ErrFailedGetResourcePoolPerfData, parameter));
                    }

                    return ResourcePoolPerfInfo;
                }

                ResourcePoolCompoundData resourcePoolPerfInfo = new ResourcePoolCompoundData();
                ResourcePoolCompound resourcePoolCompound =
                    UCConnector.UCClient.GetResourcePoolCompound(node.PvmHostIdentifier);

                resourcePoolPerfInfo.ResourcePoolCompound = resourcePoolCompound;
                resourcePoolPerfInfo.Time = DateTime.UtcNow;
                ResourcePoolPerfInfoCache.Update(node.PvmHostIdentifier, resourcePoolPerfInfo);

                if (resourcePoolCompound == null)
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error,
                                                      "The ResourcePoolCompound get from PVM of ResourcePool({0}) is null.",
                                                      ((Node)node).Name);
                    string[] parameter = { ((Node)node).Name };
                    throw new Exception(string.Format(RmServer.ErrFailedGetResourcePoolPerfData, parameter));
                }

                return resourcePoolPerfInfo;
            }
            catch (ConnectionException)
            {
                // Connection and communication errors pass through unchanged; any other error,
                // including both null cases, is logged and wrapped as a DataAnalyzerException of
                // type PvmError.
                throw;
            }
            catch (CommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine("PvmResources.GetResourcePoolCompound ERROR!! : {0} {1}",
                                                  e.GetType().FullName, e.Message);
                throw new DataAnalyzerException(e.Message, DataAnalyzerErrorType.PvmError);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetResourcePoolCompound", false, TraceLevel.Verbose);
            }
        }
        #endregion

        #region MachineSummary

        /// <summary>
        /// マシンのサマリ情報を取得する。
        /// </summary>
        /// <param name="node">対象仮想ゲストノード</param>
        /// <returns>リソースプールのマシンのサマリ情報</returns>
        public MachineSummaryData GetMachineSummary(SvServerNode node, TimeSpan interval)
        {
            ServiceRegistry.Service.WriteTrace("PvmResources.GetMachineSummary", true);

            try
            {
                MachineSummaryData MachineSummaryInfo = null;
                // Cached by the guest's Identifier. On a miss, the host id is looked up once and
                // stored on the node, then summaries for every machine on that host are fetched in
                // one call and cached, so sibling guests are served from the cache afterwards.
                MachineSummaryInfo = MachineSummaryDictionary.Query(node.Identifier, interval);
                if (MachineSummaryInfo != null)
                {
                    return MachineSummaryInfo;
                }

                MachineDetail detail = null;
                MachineCollection machines = null;
                if (Guid.Empty == node.VMManagerDetail.VMServerIdentifier)
                {
                    detail = UCConnector.UCClient.GetVMServerMachineByVMMachineId(node.Identifier);

                    if (detail == null)
                    { 
                        ServiceRegistry.Service.WriteLine("detail is null. PvmResources.GetMachineSummary");
                        // No host detail or no machine list returns null rather than throwing.
                        return null; 
                    }

                    node.VMManagerDetail.VMServerIdentifier = detail.Machine.Identifier;
                }

                machines = UCConnector.UCClient.EnumerateMachineByVMServerMachineId(node.VMManagerDetail.VMServerIdentifier);

                if (machines == null)
                {
                    ServiceRegistry.Service.WriteLine("machines is null. PvmResources.GetMachineSummary");
                    return null;
                }

                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Machines : [Count:{0}]", machines.Count);

                int i = 0;
                // The ids are copied into an array sized from Count for the single batch call.
                Guid[] machineIdentifiers = new Guid[machines.Count];
                foreach (Machine m in machines)
                {
                    machineIdentifiers[i] = m.Identifier;
                    i++;
                }

                Dictionary<Guid, MachineSummary> idMachineSummaryDictionary;
                idMachineSummaryDictionary = UCConnector.UCClient.EnumerateMachineSummary(machineIdentifiers, MachineSummaryScope.All);
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Summarys : [Count:{0}]", idMachineSummaryDictionary.Count);

                MachineSummaryDictionary.Update(idMachineSummaryDictionary);

                // Read back through the cache rather than from the batch result, so the same
                // interval rule applies as for a cache hit.
                return MachineSummaryDictionary.Query(node.Identifier, interval);
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (CommunicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine("PvmResources.GetMachineSummary ERROR!! : {0} {1}", e.GetType().FullName, e.Message);
                throw new DataAnalyzerException(e.Message, DataAnalyzerErrorType.PvmError);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PvmResources.GetMachineSummary", false);
            }
        }

        public double? GetWattage(Guid id)
        {
            try
            {
                double? tmp;
                tmp = null;
                // A null from PVM is passed on as null. ConnectionException passes through; every
                // other error, CommunicationException included, is wrapped as a
                // DataAnalyzerException of type PvmError.
                tmp = UCConnector.UCClient.GetWattage(id);
                return tmp;
            }
            catch (ConnectionException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "PvmResources.GetWattage Failed. {0}", ex.Message);
                throw new DataAnalyzerException(ex.Message, DataAnalyzerErrorType.PvmError);
            }
        }

        
        #endregion
    }
}
