/*
 * Turns changes to performance information settings into tasks, and runs the tasks that start,
 * stop and restart gathering of performance data on each server. The task factories walk the
 * resource tree from the root through each server group to its servers. For one performance
 * information ID they emit collect-target tasks and a threshold task, while the timer factory
 * wraps a single gathering instance in an execution task. PerformanceDataGatheringInstanceManager
 * receives tasks through Execute and picks a gathering instance subclass from the server's OS
 * type, its server kind and the entity or provider type, then registers the instance and starts
 * its timer. The manager's instance list, the per-server instance counters and the summary
 * readjust settings change together under a lock on the manager, so Add and Remove must stay
 * mirror images of each other.
 */
using System;
using System.Collections;

namespace MireZa.Performance
{
	/// <summary>
	/// Adds no members; it is a separate type because Execute matches task types exactly, so this
	/// type is routed to Remake while its base type goes to Make.
	/// </summary>
	public class TIPerformanceInformationRemaking:TIPerformanceInformationMaking
	{
        /// <summary>
        /// Passes every argument straight to the base constructor, so a restart task carries the
        /// same executer, settings, group, server and gathering span as a start task.
        /// </summary>
        public TIPerformanceInformationRemaking(TaskExecuter executer, PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn, TimeSpan ts) :
            base(executer, pi, sg, sn, ts) { }
	}
    /// <summary>
    /// Builds the tasks that drop one performance information definition from every collect target
    /// that uses it and from the threshold settings.
    /// </summary>
    public class TFPerformanceInformationRemove : TaskFactory
    {
        /// <summary>
        /// Definition whose ID selects the collect targets to delete; it is also handed to the
        /// threshold deleting task.
        /// </summary>
        public PerformanceInformation PfmInf;
        public TFPerformanceInformationRemove(PerformanceInformation pfminf)
        {
            this.PfmInf = pfminf;
        }
        /// <summary>
        /// Visits the root, then each group followed by its servers, so the returned array lists
        /// deletions in that tree order and always ends with one threshold deleting task; when no
        /// collect target is found the result holds only that threshold task.
        /// </summary>
        public override TaskInformation[] Make()
        {
            ArrayList als = new ArrayList();
            // ルートの管理対象設定削除
            RootNode rootNode = ServiceRegistry.Resources.Root;
            // FindCollectTarget yields null when the node has no target for this ID, and only a
            // non-null result produces a delete task.
            PerformanceCollectTarget pct = ServiceRegistry.CollectSettingManager.FindCollectTarget(rootNode, this.PfmInf.ID);
            if (pct != null)
            {
                als.Add(new TIPerformanceCollectTargetDelete(ServiceRegistry.CollectSettingManager, pct));
            }
            // グループ、サーバの管理対象設定削除
            foreach (ServerGroupNode server_group in ((GroupNode)rootNode).Nodes)
            {
                // A set SucceedFlag skips the lookup for that node only: when a group is skipped,
                // its servers are still checked one by one below.
                if (!server_group.SucceedFlag)
                {
                    pct = ServiceRegistry.CollectSettingManager.FindCollectTarget(server_group, this.PfmInf.ID);
                    if (pct != null)
                    {
                        als.Add(new TIPerformanceCollectTargetDelete(ServiceRegistry.CollectSettingManager, pct));
                    }
                }
                // The foreach casts each child to ServerNode, just as the root's children are cast
                // to ServerGroupNode, so every child of a group is expected to be a server node.
                foreach (ServerNode server in ((GroupNode)server_group).Nodes)
                {
                    if (!server.SucceedFlag)
                    {
                        pct = ServiceRegistry.CollectSettingManager.FindCollectTarget(server, this.PfmInf.ID);
                        if (pct != null)
                        {
                            als.Add(new TIPerformanceCollectTargetDelete(ServiceRegistry.CollectSettingManager, pct));
                        }
                    }
                }
            }
            // しきい値設定削除
            als.Add(new TIThresholdSettingDeleting(ServiceRegistry.ThresholdSetting,
                        this.PfmInf, null, null));

            // Copies the ArrayList into a typed array in insertion order, because Make must return
            // TaskInformation[].
            TaskInformation[] tis = new TaskInformation[als.Count];
            int i = 0;
            foreach (TaskInformation ti in als) tis[i++] = ti;
            return tis;
        }
    }
    /// <summary>
    /// Adding a definition produces no tasks; Make returns an empty array, so callers still get a
    /// non-null result.
    /// </summary>
    public class TFPerformanceInformationAdd : TaskFactory
    {
        public PerformanceInformation PfmInf;
        public TFPerformanceInformationAdd(PerformanceInformation pfminf)
        {
            this.PfmInf = pfminf;
        }
        public override TaskInformation[] Make()
        {
            return new TaskInformation[0];
        }
    }
    /// <summary>
    /// Same traversal as the remove factory, but it emits a change task for each collect target
    /// found and ends with a threshold modifying task instead of deletions.
    /// </summary>
    public class TFPerformanceInformationChange : TaskFactory
    {
        public PerformanceInformation PfmInf;
        public TFPerformanceInformationChange(PerformanceInformation pfminf)
        {
            this.PfmInf = pfminf;
        }
        public override TaskInformation[] Make()
        {
            ArrayList als = new ArrayList();
            // ルートの管理対象設定変更
            RootNode rootNode = ServiceRegistry.Resources.Root;
            // Only targets that already exist for this ID get a change task; nodes without one are
            // left alone.
            PerformanceCollectTarget pct = ServiceRegistry.CollectSettingManager.FindCollectTarget(rootNode, this.PfmInf.ID);
            if (pct != null)
            {
                als.Add(new TIPerformanceCollectTargetChange(ServiceRegistry.CollectSettingManager, pct));
            }
            // グループ、サーバの管理対象設定変更
            foreach (ServerGroupNode server_group in ((GroupNode)rootNode).Nodes)
            {
                // As in the remove factory, a set SucceedFlag skips only the node itself and not
                // the servers under a group.
                if (!server_group.SucceedFlag)
                {
                    pct = ServiceRegistry.CollectSettingManager.FindCollectTarget(server_group, this.PfmInf.ID);
                    if (pct != null)
                    {
                        als.Add(new TIPerformanceCollectTargetChange(ServiceRegistry.CollectSettingManager, pct));
                    }
                }
                foreach (ServerNode server in ((GroupNode)server_group).Nodes)
                {
                    if (!server.SucceedFlag)
                    {
                        pct = ServiceRegistry.CollectSettingManager.FindCollectTarget(server, this.PfmInf.ID);
                        if (pct != null)
                        {
                            als.Add(new TIPerformanceCollectTargetChange(ServiceRegistry.CollectSettingManager, pct));
                        }
                    }
                }
            }
            // しきい値設定変更
            als.Add(new TIThresholdSettingModifing(ServiceRegistry.ThresholdSetting,
                        this.PfmInf, null, null));

            // The tasks keep the order root, each group followed by that group's servers, then the
            // threshold task.
            TaskInformation[] tis = new TaskInformation[als.Count];
            int i = 0;
            foreach (TaskInformation ti in als) tis[i++] = ti;
            return tis;
        }
    }
    /// <summary>性能情報収集実行指示を作成するクラス。</summary>
    /// <seealso cref="TIPerformanceInformationExecuting"/>
    public class TFPerformanceInstanceOnTimer : TaskFactory
    {
        /// <summary>生成インスタンス指定</summary>
        public PerformanceDataGatheringInstance GatheringInstance;
        /// <summary>性能情報設定定義</summary>
        public PerformanceInformation PerformanceInformation;
        /// <summary>収集対象サーバグループノード</summary>
        public ServerGroupNode ServerGroupNode;
        /// <summary>収集対象サーバノード</summary>
        public SvServerNode ServerNode;

        /// <summary>性能情報収集実行指示生成クラスコンストラクタ</summary>
        /// <param name="gi">生成インスタンス</param>
        /// <param name="pi">性能情報設定定義</param>
        /// <param name="sg">収集対象サーバグループノード</param>
        /// <param name="sn">収集対象サーバノード</param>
        public TFPerformanceInstanceOnTimer(PerformanceDataGatheringInstance gi, PerformanceInformation pi,
                                            ServerGroupNode sg, SvServerNode sn)
        {
            // The fields are public and read when Make runs, so any value assigned after
            // construction is what the execution task receives.
            GatheringInstance = gi;
            this.PerformanceInformation = pi;
            this.ServerGroupNode = sg;
            this.ServerNode = sn;
        }

        /// <summary>タスク情報クラスの作成</summary>
        /// <returns>作成したタスク情報クラスの配列を返します。</returns>
        public override TaskInformation[] Make()
        {
            // Always returns exactly one execution task, built from the four stored fields.
            return new TIPerformanceInformationExecuting[] {
				new TIPerformanceInformationExecuting(this.GatheringInstance, this.PerformanceInformation, this.ServerGroupNode, this.ServerNode) 
			};
        }
    }
    /// <summary>性能情報設定定義管理用クラス</summary>
    public class PerformanceDataGatheringInstanceManager : TaskExecuter
    {
        /// <summary>
        /// Every registered gathering instance; it is read and changed only inside lock(this), and
        /// AllInstance hands out copies so callers can iterate without holding the lock.
        /// </summary>
        private ArrayList _GatheringInstances;

        /// <summary>性能情報設定定義管理クラスコンストラクタ</summary>
        public PerformanceDataGatheringInstanceManager()
        {
            _GatheringInstances = new ArrayList();
        }
        /// <summary>性能情報設定定義の追加</summary>
        /// <param name="gi">性能情報設定定義</param>
        public void Add(PerformanceDataGatheringInstance gi)
        {
            // The branch order decides which counter changes: local script is tested before the
            // remote-script branch, and any instance type not named here counts as a physical type
            // instance.
            lock (this)
            {
                if (gi is PvmGatheringInstance)
                {
                    gi.Server.PvmTypeInstanceCount++;
                }
                else if (gi is HostGatheringInstance)
                {
                    gi.Server.HostTypeInstanceCount++;
                }
                else if (gi is WMIGatheringInstance)
                {
                    gi.Server.WMIExecuteInstanceCount++;
                }
                else if (gi is LocalScriptGatheringInstance)
                {
                    gi.Server.LocalScriptExecuteInstanceCount++;
                }
                else if (gi is RemoteScriptGatheringInstance && !(gi is LocalScriptGatheringInstance))
                {
                    // A remote-script instance counts as a remote script execution on Windows or
                    // an unknown OS and as a physical type instance on Linux; on any other OS it
                    // changes no counter.
                    if (gi.Server.OSType == OSType.WIN || gi.Server.OSType == OSType.Unknown)
                    {
                        gi.Server.RemoteScriptExecuteInstanceCount++;
                    }
                    else if (gi.Server.OSType == OSType.LINUX)
                    {
                        gi.Server.PhysicalTypeInstanceCount += 1;
                    }
                }
                else
                {
                    gi.Server.PhysicalTypeInstanceCount += 1;
                }                    
                _GatheringInstances.Add(gi);

                //サマリ調整データ化設定
                if ((gi is LocalScriptGatheringInstance) && string.Compare(ServiceRegistry.DefaultData.ReadjustSummaryDataScope,"Auto", true)==0)
                {
                    // With the default setting equal to "Auto" (compared ignoring case), any local
                    // script instance turns the readjust scope on, and ReadjustTime keeps the
                    // largest gathering span in minutes seen so far.
                    ServiceRegistry.SummaryManager.ReadjustSummaryDataScope = true;
                    if (gi.GatheringTimeSpan.TotalMinutes > ServiceRegistry.SummaryManager.ReadjustTime)
                    {
                        // The cast drops fractional minutes: a 7.5-minute span against a
                        // ReadjustTime of 5 stores 7, while a 3-minute span against 5 leaves 5
                        // unchanged.
                        ServiceRegistry.SummaryManager.ReadjustTime = (int)gi.GatheringTimeSpan.TotalMinutes;
                    }
                }
            }
        }
        /// <summary>性能情報設定定義の削除</summary>
        /// <param name="gi">性能情報設定定義</param>
        public void Remove(PerformanceDataGatheringInstance gi)
        {
            // Mirrors Add branch for branch so each counter returns to its prior value; OSType is
            // read again here, so the remote-script branch matches Add only while the server's OS
            // type is the same as when the instance was added.
            lock (this)
            {
                if (gi is PvmGatheringInstance)
                {
                    gi.Server.PvmTypeInstanceCount--;
                }
                else if (gi is HostGatheringInstance)
                {
                    gi.Server.HostTypeInstanceCount--;
                }
                else if (gi is WMIGatheringInstance)
                {
                    gi.Server.WMIExecuteInstanceCount--;
                }
                else if (gi is LocalScriptGatheringInstance)
                {
                    gi.Server.LocalScriptExecuteInstanceCount--;
                }
                else if (gi is RemoteScriptGatheringInstance && !(gi is LocalScriptGatheringInstance))
                {
                    if (gi.Server.OSType == OSType.WIN || gi.Server.OSType == OSType.Unknown)
                    {
                        gi.Server.RemoteScriptExecuteInstanceCount--;
                    }
                    else if (gi.Server.OSType == OSType.LINUX)
                    {
                        gi.Server.PhysicalTypeInstanceCount -= 1;
                    }
                }
                else
                {
                    gi.Server.PhysicalTypeInstanceCount -= 1;
                }                
                // ArrayList.Remove takes out the first element equal to gi and leaves the list
                // unchanged when gi is not in it, while the counters above are decremented either
                // way.
                _GatheringInstances.Remove(gi);
                //サマリ調整データ化設定
                if ((gi is LocalScriptGatheringInstance) && string.Compare(ServiceRegistry.DefaultData.ReadjustSummaryDataScope, "Auto", true) == 0)
                {
                    // ReadjustTime is recomputed only when the removed instance's span equals it;
                    // removing a shorter span leaves the current maximum in place.
                    if (gi.GatheringTimeSpan.TotalMinutes == ServiceRegistry.SummaryManager.ReadjustTime)
                    {
                        int length = 0;
                        // Scans the remaining local script instances: one whose span still equals
                        // ReadjustTime keeps that value and ends the scan, otherwise the largest
                        // remaining span wins. Example: ReadjustTime is 15 and the remaining spans
                        // are 5 and 10, so length becomes 10.
                        foreach (PerformanceDataGatheringInstance instance in _GatheringInstances)
                        {
                            if (instance is LocalScriptGatheringInstance)
                            {
                                if (instance.GatheringTimeSpan.TotalMinutes == ServiceRegistry.SummaryManager.ReadjustTime)
                                {
                                    length = ServiceRegistry.SummaryManager.ReadjustTime;
                                    break;
                                }
                                else if (instance.GatheringTimeSpan.TotalMinutes > length)
                                {
                                    length = (int)instance.GatheringTimeSpan.TotalMinutes;
                                }

                            }
                        }
                        // When no local script instance remains, length stays 0, the readjust
                        // scope is switched off and the stored time is reset to 0 minutes.
                        if (length == 0)
                        {
                            ServiceRegistry.SummaryManager.ReadjustSummaryDataScope = false;
                            ServiceRegistry.SummaryManager.ReadjustTime = 0;
                        }
                        else
                        {
                            // Lowers ReadjustTime to the largest span still registered and leaves
                            // the readjust scope switched on.
                            ServiceRegistry.SummaryManager.ReadjustTime = length;
                        }
                    }
                }
            }
        }
        /// <summary>性能情報設定定義一覧の取得</summary>
        /// <returns>性能情報設定定義配列</returns>
        public PerformanceDataGatheringInstance[] AllInstance()
        {
            // Copies the list into a new array while the lock is held, so later Add or Remove
            // calls do not alter an array already returned.
            lock (this)
            {
                PerformanceDataGatheringInstance[] gatheringInstances = new PerformanceDataGatheringInstance[_GatheringInstances.Count];
                for (int i = 0; i < _GatheringInstances.Count; i++)
                {
                    gatheringInstances[i] = (PerformanceDataGatheringInstance)_GatheringInstances[i];
                }
                return gatheringInstances;
            }
        }

        /// <summary>Task情報指示の実行</summary>
        /// <param name="ti">Task情報指示パッケージクラスのインスタンス</param>
        public void Execute(TaskInformation ti)
        {
            try
            {
                // Dispatch compares exact runtime types, so a subclass such as
                // TIPerformanceInformationRemaking never reaches the Make branch, and any other
                // task type is ignored without notice.
                if (ti.GetType() == typeof(TIPerformanceInformationMaking))
                {
                    // 指示目的を性能情報監視開始指示と判断
                    Make((TIPerformanceInformationMaking)ti);
                }
                else if (ti.GetType() == typeof(TIPerformanceInformationDeleting))
                {
                    // 指示目的を性能情報監視停止指示と判断
                    Delete((TIPerformanceInformationDeleting)ti);
                }
                else if (ti.GetType() == typeof(TIPerformanceInformationRemaking))
                {
                    // 指示目的を性能情報監視再開指示と判断
                    Remake((TIPerformanceInformationRemaking)ti);
                }
            }
            catch (Exception ex)
            {
                // An exception escaping Make, Delete or Remake is reported as message 26 together
                // with the task type and is not rethrown to the caller.
                ServiceRegistry.Service.Notify(26, ex.Message, new object[] { ti.GetType() });
            }
        }
        /// <summary>性能情報監視開始指示</summary>
        private void Make(TIPerformanceInformationMaking task)
        {
            try
            {
                // The finally block writes the matching exit trace, including on every early
                // return below.
                ServiceRegistry.Service.WriteTrace("PerformanceDataGatheringInstanceManager.Make", true, System.Diagnostics.TraceLevel.Verbose);

                // 性能情報監視開始できない場合
                if (ServiceRegistry.Service.Status != RmServiceStatus.RUNNING ||
                    ServiceRegistry.IsAbortEndStart ||
                    task.ServerNode.GatheringStatus == RmGathering.UNDETERMINED ||
                    task.ServerNode.GatheringStatus == RmGathering.STOP ||                    
                    task.PerformanceInformation.IsError)
                {
                    // Nothing is created while the service is not running, an abort-end start is
                    // flagged, the server's gathering state is undetermined or stopped, or the
                    // definition is marked in error.
                    return;
                }

                OSType osType = task.ServerNode.OSType;
                bool flag = true;
                PerformanceInformationEntity pie = null;
                // Chooses the entity to gather from and decides whether the server's OS can gather
                // this definition at all; pie is left at the entity where the loop stopped, or at
                // the last entity if the loop ran through, and stays null when Entities is empty.
                foreach (PerformanceInformationEntity pie_temp in task.PerformanceInformation.Entities)
                {
                    pie = pie_temp;
                    //OSType判定
                    if (task.ServerNode.Type == MonitorResourceType.SERVER)
                    {
                        // Only SERVER-type nodes are filtered: SDS is rejected at once, Windows or
                        // unknown skips RSL entities and accepts the first other one, and Xen
                        // skips PCL entities and accepts the first other one. Example: on Windows
                        // with entities RSL, RSL the loop ends with flag false and Make returns;
                        // other OS types keep flag true.
                        if (osType == OSType.SDS)
                        {
                            flag = false;
                            break;
                        }
                        else if (osType == OSType.WIN || osType == OSType.Unknown)
                        {
                            if (pie.Type == PerformanceInformationEntityType.RSL)
                            {
                                flag = false;
                                continue;
                            }
                            else
                            {
                                flag = true;
                                break;
                            }
                        }
                        else if (osType == OSType.XEN)
                        {
                            if (pie.Type == PerformanceInformationEntityType.PCL)
                            {
                                // There is no continue here, but the effect is the same as in the
                                // RSL case: the loop goes on to the next entity with flag false.
                                flag = false;
                            }
                            else
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                }
                if (!flag)
                {
                    return; 
                }                

                PerformanceCollectTarget collectTarget;

                collectTarget = ServiceRegistry.CollectSettingManager.FindCollectTarget(
                    task.ServerNode, task.PerformanceInformation.ID);

                PerformanceDataGatheringInstance gi = null;

                try
                {
                    // A SERVER-type node in a partial gathering state is initialised again before
                    // a new instance is attached to it; other nodes are left as they are.
                    if (task.ServerNode.GatheringStatus == RmGathering.PARTIAL &&
                        task.ServerNode.Type == MonitorResourceType.SERVER)
                    {
                        task.ServerNode.Init();
                    }
                    //pvmに関連する性能情報
                    BuiltinPerformanceInformation bpi;
                    // Built-in definitions are judged by the index ID of their first entity, not
                    // by pie.
                    if (task.PerformanceInformation.Type == PerformanceInformationSettingType.BUILTIN)
                    {
                        bpi = (BuiltinPerformanceInformation)task.PerformanceInformation.Entities[0];
                        // In the PVM case the parent group's SysPvFlag is required first; after
                        // that only index 101, indexes 200 to 244, and VM manager servers create
                        // an instance, and every other PVM case returns without creating anything.
                        if (ServiceRegistry.BuiltinPfmData.Find(bpi.PerformanceIndexID).EntityDatas[0].Type ==
                            PerformanceInformationType.PVM)
                        {
                            if (((ServerGroupNode)task.ServerNode.Parent).SysPvFlag == false)
                            {
                                return;
                            }
                            else if (bpi.PerformanceIndexID == 101)
                            {
                                // Index 101 is gathered only from nodes whose server kind is
                                // SERVER.
                                if (task.ServerNode.ServerKind == ServerKind.SERVER)
                                {
                                    gi = new PvmGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                  task.PerformanceInformation, pie,
                                                                  task.GatheringTimeSpan);
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else if (bpi.PerformanceIndexID >= 200 && bpi.PerformanceIndexID <= 244)
                            {
                                // Indexes 200 through 244, inclusive, are gathered only from VM
                                // nodes.
                                if (task.ServerNode.Type == MonitorResourceType.VmNode)
                                {
                                    gi = new PvmGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                  task.PerformanceInformation, pie,
                                                                  task.GatheringTimeSpan);
                                }
                                else
                                {
                                    return;
                                }
                            }

                            else if (task.ServerNode.ServerKind == ServerKind.VMMANAGER)
                            {
                                // A VMware manager uses the host-side instance when the default
                                // data asks for VM performance from VMware; otherwise it uses the
                                // PVM instance.
                                if (task.ServerNode.VMManagerDetail.VMServerType == OSType.VWR &&
                                    ServiceRegistry.DefaultData.CollectVMPerfInforFromVMware)
                                {
                                    gi = new HostGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                   task.PerformanceInformation, pie,
                                                                   task.GatheringTimeSpan);
                                }
                                else
                                {
                                    gi = new PvmGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                   task.PerformanceInformation, pie,
                                                                   task.GatheringTimeSpan);
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        if (bpi.PerformanceIndexID == 4 && osType != OSType.VWR) // CPU 使用率.
                        {
                            // This runs after the PVM branch: on any OS but VWR, index 4 needs a
                            // PVM-flagged node of server kind SERVER, so an instance made for a VM
                            // manager in that branch is dropped here.
                            if (!task.ServerNode.PVMFlag ||
                                task.ServerNode.ServerKind != ServerKind.SERVER)
                            {
                                return;
                            }
                        }
                        if (bpi.PerformanceIndexID == 62) //% Committed Limitの場合のみ
                        {
                            // On Windows or an unknown OS index 62 needs the PVM flag; other OS
                            // types go on to the default choice.
                            if (osType == OSType.WIN || osType == OSType.Unknown)
                            {
                                if (!task.ServerNode.PVMFlag)
                                {
                                    return;
                                }
                            }
                        }
                        if (bpi.PerformanceIndexID == 27 || bpi.PerformanceIndexID == 28) //CSV FS情報
                        {
                            // Indexes 27 and 28 use WMI only on Windows with CSV monitoring
                            // enabled; otherwise gi is left as it was and the OS default below
                            // applies.
                            if(osType == OSType.WIN && ServiceRegistry.DefaultData.EnableCsvMonitoring)
                            {
                                gi = new WMIGatheringInstance(task.ServerGroupNode, task.ServerNode, task.PerformanceInformation, pie, task.GatheringTimeSpan);
                                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose,
                                    "Created WMIGatheringInstance. Group:{0} Server:{1} PerfInfo:{2}",
                                    task.ServerGroupNode.Name,
                                    task.ServerNode.Name,
                                    task.PerformanceInformation.Title);
                            }
                        }
                        //VMから収集する性能情報の条件知恵
                        if (task.ServerNode.Type == MonitorResourceType.VmNode && ((bpi.PerformanceIndexID < 200)||(bpi.PerformanceIndexID > 244)))
                        {
                            // A VM node gathers only built-in indexes 200 to 244; everything else
                            // is refused here, even when an instance was already chosen above.
                            return;
                        }
                        
                    }
                    else
                    {
                        // Custom definitions are never gathered from VM nodes.
                        if (task.ServerNode.Type == MonitorResourceType.VmNode)
                        {
                            return;
                        }
                        // For RSL entities the only extra rule applies on Linux, VWR and Xen: when
                        // an RSL entity has index 4, the node must be a PVM-flagged server of kind
                        // SERVER; otherwise the OS default instance is created below.
                        if (pie.Type == PerformanceInformationEntityType.RSL)
                        {
                            if (osType == OSType.LINUX || osType == OSType.VWR || osType == OSType.XEN)
                            {
                                // Only the first RSL entity with index 4 is checked, and break
                                // ends the scan once it passes.
                                foreach (PerformanceInformationEntity pe in task.PerformanceInformation.Entities)
                                {
                                    if (pe.Type == PerformanceInformationEntityType.RSL
                                        && ((LinuxPerformanceInformation)pe).PerformanceIndexID == 4)
                                    {
                                        if (task.ServerNode.PVMFlag &&
                                            task.ServerNode.ServerKind == ServerKind.SERVER)
                                        {
                                            // pvm
                                        }
                                        else
                                        {
                                            return;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Entities that are not RSL are treated as custom ones, and their
                            // provider type decides which instance is built.
                            ProviderType providerType = ((CustomPerformanceInformation)pie).ProviderType;
                            if (providerType == ProviderType.SCRIPT) // script
                            {
                                CustomPerformanceInformation cpi = ((CustomPerformanceInformation)pie);
                                // Local scripts run whatever the OS type is; remote scripts run
                                // only on Windows, unknown or Linux servers.
                                if (cpi.IsLocalScript())// script in local
                                {
                                    gi = new LocalScriptGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                          task.PerformanceInformation, pie,
                                                                          task.GatheringTimeSpan);
                                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose,
                                        "Created LocalScriptGatheringInstance. Group:{0} Server:{1} PerfInfo:{2}",
                                        task.ServerGroupNode.Name,
                                        task.ServerNode.Name,
                                        task.PerformanceInformation.Title);
                                }
                                else
                                {
                                    if (osType == OSType.WIN ||
                                        osType == OSType.Unknown ||
                                        osType == OSType.LINUX)
                                    {
                                        gi = new RemoteScriptGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                               task.PerformanceInformation, pie,
                                                                               task.GatheringTimeSpan);
                                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, 
                                            "Created RemoteScriptGatheringInstance. Group:{0} Server:{1} PerfInfo:{2}",
                                                task.ServerGroupNode.Name,
                                                task.ServerNode.Name,
                                                task.PerformanceInformation.Title);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                            else if (task.ServerNode.ServerKind == ServerKind.SERVER)
                            {
                                // For SERVER-kind nodes with a provider other than a script these
                                // checks only filter: Linux and Xen are refused, Windows or
                                // unknown need XENAPI, and VWR refuses XENAPI; a case that passes
                                // gets the OS default instance below.
                                if (osType == OSType.LINUX || osType == OSType.XEN )
                                {
                                    return;
                                }
                                else if (osType == OSType.WIN || osType == OSType.Unknown)
                                {
                                    if (providerType != ProviderType.XENAPI)
                                    {
                                        return;
                                    }
                                }
                                if(osType == OSType.VWR && providerType == ProviderType.XENAPI)
                                {
                                    return;
                                }
                            }
                            else if (task.ServerNode.ServerKind == ServerKind.VMMANAGER)
                            {
                                // A VMware manager with VM collection enabled uses the host
                                // instance for VIMSERVICE or SNMP providers; any other VM manager
                                // case continues only on Windows or an unknown OS with a XENAPI
                                // provider.
                                if (task.ServerNode.VMManagerDetail.VMServerType == OSType.VWR  &&
                                    ServiceRegistry.DefaultData.CollectVMPerfInforFromVMware)
                                {
                                    if (providerType == ProviderType.VIMSERVICE||providerType == ProviderType.SNMP)
                                    {
                                        gi = new HostGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                       task.PerformanceInformation, pie,
                                                                       task.GatheringTimeSpan);
                                    }
                                }
                                if (gi == null)
                                {
                                    if ((osType != OSType.WIN && osType != OSType.Unknown) || providerType != ProviderType.XENAPI)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // Fallback choice by OS type when no specialised instance was picked; SDS and
                    // any other OS leave gi null.
                    if (gi == null)
                    {
                        if (osType == OSType.WIN || osType == OSType.Unknown)
                        {
                            gi = new WindowsGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                              task.PerformanceInformation, pie,
                                                              task.GatheringTimeSpan);
                        }
                        else if (osType == OSType.LINUX)
                        {
                            gi = new LinuxGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                                                   task.PerformanceInformation, pie,
                                                                                   task.GatheringTimeSpan);
                        }
                        else if (osType == OSType.VWR)
                        {
                            gi = new EsxGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                          task.PerformanceInformation, pie,
                                                          task.GatheringTimeSpan);
                        }
                        else if (osType == OSType.XEN)
                        {
                            gi = new XenGatheringInstance(task.ServerGroupNode, task.ServerNode,
                                                          task.PerformanceInformation, pie,
                                                          task.GatheringTimeSpan);
                        }
                    }

                    // No instance class fits: the server is marked with an access error
                    // AllowGatheringErrorNum + 1 times (for example 4 calls for a setting of 3),
                    // and message 40 is raised naming the definition and the server.
                    if (gi == null)
                    {
                        for (int i = 0; i <= ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++)
                        {
                            ServiceRegistry.Resources.SvSetAccessError(task.ServerNode);
                        }
                        if (task.ServerNode.Type == MonitorResourceType.SERVER)
                        {
                            // Only SERVER-type nodes add the OS name from the OS information
                            // manager; other nodes pass null.
                            string osName = ServiceRegistry.OSInformationManager.GetInfo(task.ServerNode.OSID).Name;
                            ServiceRegistry.Service.Notify(40, "OS:" + osName,
                                                           task.PerformanceInformation.Title, task.ServerNode.Name);                                
                        }
                        else
                        {
                            ServiceRegistry.Service.Notify(40, null,
                                                          task.PerformanceInformation.Title, task.ServerNode.Name);
                        }
                        return;
                    }
                }
                catch (DataAnalyzerFactoryException e)
                {
                    // Factory errors are only logged as warnings and IgnoreErrorException is
                    // dropped silently; in both cases the definition is not marked as in error.
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Warning, 
                        RmServer.LoggingWarningMessageFormatString, "PerformanceDataGatheringInstanceManager.Make", e.Message);
                }
                catch (IgnoreErrorException)
                { }
                catch (Exception ex)
                {
                    // Any other failure marks the definition's ID as in error in the performance
                    // settings and raises message 43 with the definition title.
                    ServiceRegistry.PerformanceSetting.SetError(task.PerformanceInformation.ID);
                    ServiceRegistry.Service.Notify(43, ex.Message, task.PerformanceInformation.Title);
                }

                // Also reached after each catch, so an instance that was built before an exception
                // is still registered and started.
                if (gi != null)
                {
                    // InstanceTypeNum is sampled before Add and compared after StartTimer; only a
                    // change in it triggers ChangeAccessStatus.
                    int childnumber = task.ServerNode.InstanceTypeNum;//VM情報
                    Add(gi);
                    // Add runs before StartTimer, so the instance is already listed and counted
                    // when gathering begins; ExecuteImmediate is passed through to the timer.
                    gi.StartTimer(task.ExecuteImmediate);

                    //VM件数変更通知
                    if (task.ServerNode.InstanceTypeNum != childnumber)
                    {
                        task.ServerNode.ChangeAccessStatus();
                    }
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PerformanceDataGatheringInstanceManager.Make", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
        /// <summary>性能情報監視停止指示</summary>
        private void Delete(TIPerformanceInformation task)
        {
            PerformanceDataGatheringInstance gi;
            try
            {
                ServiceRegistry.Service.WriteTrace("PerformanceDataGatheringInstanceManager.Delete", true, System.Diagnostics.TraceLevel.Verbose);

                gi = null;
                // The child count is sampled before removal, so a change caused by Remove and End
                // can be reported afterwards.
                int childnumber = task.ServerNode.InstanceTypeNum;//VM情報
                lock (this)
                {
                    // Only the first instance matching both the server ID and the definition ID is
                    // stopped; when none matches, the method does nothing beyond tracing.
                    foreach (PerformanceDataGatheringInstance tmp in _GatheringInstances)
                    {
                        if (tmp.Server.ID == task.ServerNode.ID &&
                            tmp.PfmInf.ID == task.PerformanceInformation.ID)
                        {
                            gi = tmp;
                            break;
                        }
                    }

                    if (gi != null)
                    {
                        // 性能情報監視停止指示が起動時初期化処理（性能情報インスタンス生成）前に行われるために、 性能情報インスタンスの非活性よりリソース種別による初期化より先に行う
                        if (gi.Server.GatheringStatus == RmGathering.UNDETERMINED || gi.Server.GatheringStatus == RmGathering.STOP)
                        {
                            gi.Server.End();
                        }

                        // Remove takes lock(this) again while the lock is already held; Monitor
                        // locks are re-entrant for the same thread, so this nests without
                        // blocking.
                        Remove(gi);
                    }
                }
                if (gi != null)
                {
                    // End runs after the lock is released, once the instance is no longer in the
                    // list.
                    gi.End();

                    //VM件数変更通知
                    if (task.ServerNode.InstanceTypeNum != childnumber)
                    {
                        task.ServerNode.ChangeAccessStatus();
                    }
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("PerformanceDataGatheringInstanceManager.Delete", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
        /// <summary>性能情報監視再開指示</summary>
        private void Remake(TIPerformanceInformationMaking task)
        {
            // 新しい管理対象で再開
            Delete(task);
            // Make runs only after Delete has stopped any existing instance for this server and
            // definition; if Make returns early, the pair is left with no instance.
            Make(task);
        }

        /// <summary>性能情報設定定義の有無判定</summary>
        /// <param name="server">サーバ</param>
        /// <returns>性能情報設定定義の有無</returns>
        public bool IsExist(SvServerNode server)
        {
            // Returns true as soon as any registered instance belongs to the server, whatever its
            // definition.
            lock (this)
            {
                foreach (PerformanceDataGatheringInstance tmp in _GatheringInstances)
                {
                    if (tmp.Server.ID == server.ID)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Adds to the caller's counters rather than setting them, so callers must start them at
        /// zero; only this node's instances with IsPerformanceInformationError set are counted,
        /// each in exactly one counter.
        /// </summary>
        public void GetPerfErrorCount(SvServerNode node, ref int physicalErrCount, ref int hostErrCount, ref int pvmErrCount,
            ref int sshErrCount, ref int localScriptErrors, ref int wmiErrors)
            {
                // Works on a snapshot from AllInstance, so the list lock is held only while
                // copying.
                PerformanceDataGatheringInstance[] gis = AllInstance();
                foreach (PerformanceDataGatheringInstance gi in gis)
                {
                    if (node.ID == gi.Server.ID)
                    {
                        if (gi is HostGatheringInstance && gi.IsPerformanceInformationError)
                        {
                            hostErrCount = hostErrCount + 1;
                        }
                        else if (gi is PvmGatheringInstance && gi.IsPerformanceInformationError)
                        {
                            pvmErrCount = pvmErrCount + 1;
                        }
                        else if (gi is LocalScriptGatheringInstance && gi.IsPerformanceInformationError)
                        {
                            localScriptErrors = localScriptErrors + 1;
                        }
                        else if (gi is WMIGatheringInstance && gi.IsPerformanceInformationError)
                        {
                            wmiErrors = wmiErrors + 1;
                        }
                        else
                        {
                            // Remote script errors count as SSH errors only on Windows or unknown
                            // OS nodes; on other OS types, and for every remaining instance type,
                            // an error counts as physical.
                            if (node.OSType == OSType.WIN || node.OSType == OSType.Unknown)
                            {
                                if (gi is RemoteScriptGatheringInstance &&
                                    !(gi is LocalScriptGatheringInstance) && gi.IsPerformanceInformationError)
                                {
                                    sshErrCount = sshErrCount + 1;
                                    continue;
                                }
                            }
                            if (gi.IsPerformanceInformationError)
                            {
                                physicalErrCount = physicalErrCount + 1;
                            }
                        }
                    }
                }
            }
    }
}
