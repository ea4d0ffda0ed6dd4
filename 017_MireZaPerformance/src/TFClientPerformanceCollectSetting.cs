/*
 * Turns one batch of collection-setting changes into the ordered list of tasks that create,
 * rebuild or remove performance-gathering and threshold-monitoring instances. Make first expands
 * each added, changed and removed target through its own task factory and sorts the results by
 * exact task type into six lists. It then walks ChangedNodes twice, once against the running
 * gathering instances and once against the threshold-monitoring instances. Each walk queues
 * deletions and makings based on each node's SucceedFlag and skips entries already queued.
 * Matching delete and make pairs are then cancelled or turned into rebuilds, and the lists are
 * emitted as makings, then rebuilds, then deletions.
 */
using System.Collections.Generic;
using System.Collections;

namespace MireZa.Performance
{
	/// <summary>
	/// 性能情報要求設定用のタスクファクトリクラス。
	/// </summary>
	public class TFClientPerformanceCollectSetting : TaskFactory
	{
        /// <summary>
        /// 追加された性能情報ターゲットのリストを返す。
        /// </summary>
        public List<PerformanceCollectTarget> AddTargets;
        
        /// <summary>
        /// 変更された性能情報ターゲットのリストを返す。
        /// </summary>
        public List<PerformanceCollectTarget> ChangeTargets;
        
        /// <summary>
        /// 削除された性能情報ターゲットのリストを返す。
        /// </summary>
        public List<PerformanceCollectTarget> RemoveTargets;
        
        /// <summary>
        /// ビジネスサーバグループまたはビジネスサーバに変化があったリストを返す。
        /// </summary>
        public List<Node> ChangedNodes;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="addTargets">追加されたリスト</param>
		/// <param name="chgTargets">変更されたリスト</param>
		/// <param name="remTargets">削除されたリスト</param>
		/// <param name="chgNodes">変化があったノードのリスト</param>
		public TFClientPerformanceCollectSetting( List<PerformanceCollectTarget> addTargets
				, List<PerformanceCollectTarget> chgTargets
				, List<PerformanceCollectTarget> remTargets
				, List<Node> chgNodes )
		{
			// The lists are kept by reference, not copied, and Make runs foreach over every one of
			// them. Each must therefore be non-null; an empty list just contributes nothing.
			this.AddTargets = addTargets;
			this.ChangeTargets = chgTargets;
			this.RemoveTargets = remTargets;
			this.ChangedNodes = chgNodes;
		}

		/// <summary>
		/// タスクを作成する。
		/// </summary>
		/// <returns>作成したタスク情報の配列</returns>
        public override TaskInformation[] Make()
        {
            // Set to true once an equal entry is found in the list being checked. A new task is
            // appended only while it is still false, so the node walks never queue the same key
            // twice in one list.
            bool InsertFlag;

            // Collects the final output; the order of the Add calls below is the order of the
            // returned array.
            ArrayList taskInfoList = new ArrayList();

            // Working lists for performance-information tasks (make, remake, delete) and, below,
            // the same three for threshold monitoring. Entries are added and removed here before
            // anything reaches taskInfoList.
            List<TaskInformation> makePerfInfs = new List<TaskInformation>();
            List<TaskInformation> reMakePerfInfs = new List<TaskInformation>();
            List<TaskInformation> delPerfInfs = new List<TaskInformation>();

            List<TaskInformation> makeThreshInfs = new List<TaskInformation>();
            List<TaskInformation> reMakeThreshInfs = new List<TaskInformation>();
            List<TaskInformation> delThreshInfs = new List<TaskInformation>();

            //
            // 追加項目のTaskInformation登録
            //
            foreach (PerformanceCollectTarget makeCollectTarget in this.AddTargets)
            {
                // The type test uses GetType() == typeof, an exact match, so a task of any other
                // type, including a subclass of these two, is dropped rather than forwarded.
                foreach (TaskInformation makeTaskInf in new TFPerformanceCollectTargetMaking(makeCollectTarget).Make())
                {
                    if (makeTaskInf.GetType() == typeof(TIPerformanceInformationMaking))
                    {
                        //性能情報インスタンスの作成
                        makePerfInfs.Add(makeTaskInf);
                    }
                    else if (makeTaskInf.GetType() == typeof(TIThresholdMonitoringInstanceMaking))
                    {
                        //閾値監視インスタンスの作成
                        makeThreshInfs.Add(makeTaskInf);
                    }
                }
            }

            //
            // 変更項目のTaskInformation登録
            //
            foreach (PerformanceCollectTarget reMakeCollectTarget in this.ChangeTargets)
            {
                // Changed targets feed the two remake lists directly. Later steps only append to
                // those lists and never remove these entries.
                foreach (TaskInformation remakeTaskInf in new TFPerformanceCollectTargetModifing(reMakeCollectTarget).Make())
                {
                    if (remakeTaskInf.GetType() == typeof(TIPerformanceInformationRemaking))
                    {
                        //性能情報インスタンスの更新
                        reMakePerfInfs.Add(remakeTaskInf);
                    }
                    else if (remakeTaskInf.GetType() == typeof(TIThresholdMonitoringInstanceRemaking))
                    {
                        //閾値監視インスタンスの更新
                        reMakeThreshInfs.Add(remakeTaskInf);
                    }
                }
            }

            //
            // 削除項目のTaskInformation登録
            //
            foreach (PerformanceCollectTarget delCollectTarget in this.RemoveTargets)
            {
                // Removed targets seed the delete lists, which the node walk below extends and the
                // pairing step can shrink.
                foreach (TaskInformation deleteTaskInf in new TFPerformanceCollectTargetDeleting(delCollectTarget).Make())
                {
                    if (deleteTaskInf.GetType() == typeof(TIPerformanceInformationDeleting))
                    {
                        //性能情報インスタンスの削除
                        delPerfInfs.Add(deleteTaskInf);
                    }
                    else if (deleteTaskInf.GetType() == typeof(TIThresholdMonitoringInstanceDeleting))
                    {
                        //閾値監視インスタンスの削除
                        delThreshInfs.Add(deleteTaskInf);
                    }
                }
            }


            //性能情報インスタンスの動作と停止

            PerformanceDataGatheringInstance[] allInstList
                = ServiceRegistry.GatheringInstanceManager.AllInstance();

            // Every existence check in this walk consults allInstList, the array returned by
            // AllInstance() before the loop started.
            foreach (Node changeNode in this.ChangedNodes)
            {

                // Nodes that are neither a ServerNode nor a ServerGroupNode are ignored.
                if (changeNode is ServerNode)
                {
                    // A server whose SucceedFlag is false loses every running instance bound to
                    // it. Each instance matching both its parent group ID and its own ID gets a
                    // deletion task.
                    if (((ServerNode)changeNode).SucceedFlag == false)
                    {
                        foreach (PerformanceDataGatheringInstance inst in allInstList)
                        {
                            if (changeNode.Parent.ID == inst.Group.ID && changeNode.ID == inst.Server.ID)
                            {
                                InsertFlag = false;

                                // The dedup key is group ID, server ID and performance-information
                                // ID. A deletion already queued for the same triple, from
                                // RemoveTargets or an earlier node, suppresses a second one.
                                foreach (TIPerformanceInformationDeleting deletingInfo 
                                            in delPerfInfs)
                                {
                                    if(    deletingInfo.ServerGroupNode.ID    == inst.Group.ID 
                                        && deletingInfo.ServerNode.ID         == inst.Server.ID 
                                        && deletingInfo.PerformanceInformation.ID == inst.PfmInf.ID)
                                    {
                                        InsertFlag = true;
                                        break;
                                    }
                                }

                                if (InsertFlag == false)
                                {
                                    delPerfInfs.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager
			                            , inst.PfmInf
			                            , inst.Group
			                            , inst.Server));
                                }
                            }
                        }
                    }
                    else
                    {
                        // A server whose SucceedFlag is true gets a making task for each collect
                        // target configured for it. This is skipped when a making with the same
                        // group, server and performance-information IDs is already queued, for
                        // example from AddTargets.
                        foreach (PerformanceCollectTarget collectTarget 
                                    in ServiceRegistry.CollectSettingManager.FindCollectTargets(changeNode))
                        {
                            InsertFlag = false;

                            foreach (TIPerformanceInformationMaking makingInfo in makePerfInfs)
                            {
                                if (makingInfo.ServerGroupNode.ID == changeNode.Parent.ID
                                    && makingInfo.ServerNode.ID == changeNode.ID
                                    && makingInfo.PerformanceInformation.ID == collectTarget.PerformanceInformationID)
                                {
                                    InsertFlag = true;
                                    break;
                                }
                            }

                            if (InsertFlag == false)
                            {
                                // Both casts throw InvalidCastException if the parent or the
                                // resource found for the server ID is of another type, which ends
                                // Make.
                                makePerfInfs.Add(new TIPerformanceInformationMaking(ServiceRegistry.GatheringInstanceManager
                                        , ServiceRegistry.PerformanceSetting.Find(collectTarget.PerformanceInformationID)
                                        , (ServerGroupNode)changeNode.Parent
                                        , (SvServerNode)ServiceRegistry.Resources.Find(RmTargetNodeLevel.Server, changeNode.ID)
                                        , collectTarget.GatheringTimeSpan));
                            }
                        }                       
                    }
                }
                else if (changeNode is ServerGroupNode)
                {
                    // Every child of a changed group is cast to ServerNode, so any other node type
                    // makes Make throw. Children whose SucceedFlag is false are not touched in
                    // this branch.
                    foreach (Node node in ((ServerGroupNode)changeNode).Nodes)
                    {
                        ServerNode server = (ServerNode)node;

                        // A succeeded child gets a deletion for each of its running instances and
                        // a making for each current collect target. The pairing step below cancels
                        // matching pairs, so only instances that disappeared, appeared or changed
                        // gathering span remain as tasks.
                        if (server.SucceedFlag)
                        {
                            foreach (PerformanceDataGatheringInstance inst in allInstList)
                            {
                                if (server.Parent.ID == inst.Group.ID && server.ID == inst.Server.ID)
                                {
                                    InsertFlag = false;

                                    foreach (TIPerformanceInformationDeleting deletingInfo in delPerfInfs)
                                    {
                                        if (   deletingInfo.ServerGroupNode.ID == inst.Group.ID 
                                            && deletingInfo.ServerNode.ID == inst.Server.ID
                                            && deletingInfo.PerformanceInformation.ID == inst.PfmInf.ID)
                                        {
                                            InsertFlag = true;
                                            break;
                                        }
                                    }

                                    if (InsertFlag == false)
                                    {
                                        delPerfInfs.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager
                                            , inst.PfmInf
                                            , inst.Group
                                            , inst.Server));
                                    }
                                }
                            }

                            foreach (PerformanceCollectTarget collectTarget 
                                    in ServiceRegistry.CollectSettingManager.FindCollectTargets(server))
                            {
                                InsertFlag = false;

                                foreach (TIPerformanceInformationMaking makingInfo in makePerfInfs)
                                {
                                    // The group ID compared here is changeNode.ID itself, because
                                    // changeNode is the group; the server branch above compares
                                    // changeNode.Parent.ID instead.
                                    if (makingInfo.ServerGroupNode.ID == changeNode.ID
                                        && makingInfo.ServerNode.ID == server.ID
                                        && makingInfo.PerformanceInformation.ID == collectTarget.PerformanceInformationID)
                                    {
                                        InsertFlag = true;
                                        break;
                                    }
                                }

                                if (InsertFlag == false)
                                {
                                    makePerfInfs.Add(new TIPerformanceInformationMaking(ServiceRegistry.GatheringInstanceManager
                                        , ServiceRegistry.PerformanceSetting.Find(collectTarget.PerformanceInformationID)
                                        , (ServerGroupNode)changeNode
                                        , (SvServerNode)ServiceRegistry.Resources.Find(RmTargetNodeLevel.Server, server.ID)
                                        , collectTarget.GatheringTimeSpan));
                                }
                            }
                        }
                    }
                }
            }


            {
                // The pairing loop removes entries from delPerfInfs and makePerfInfs. A List<T>
                // throws InvalidOperationException if it is changed during foreach, so the loops
                // iterate these ArrayList copies instead.
                ArrayList delPerfInfsAL = new ArrayList();
                ArrayList makePerfInfsAL = new ArrayList();

                foreach (TIPerformanceInformationDeleting deletingInfo in delPerfInfs)
                {
                    delPerfInfsAL.Add(deletingInfo);
                }

                foreach (TIPerformanceInformationMaking makingInfo in makePerfInfs)
                {
                    makePerfInfsAL.Add(makingInfo);
                }

                foreach (TIPerformanceInformationDeleting deletingInfo in delPerfInfsAL)
                {
                    foreach (TIPerformanceInformationMaking makingInfo in makePerfInfsAL)
                    {
                        // A deletion and a making for the same group, server and performance
                        // information mean the instance should stay. Both are cancelled, and a
                        // rebuild is queued only when the gathering span differs.
                        if (deletingInfo.ServerGroupNode.ID == makingInfo.ServerGroupNode.ID
                            && deletingInfo.ServerNode.ID == makingInfo.ServerNode.ID
                            && deletingInfo.PerformanceInformation.ID == makingInfo.PerformanceInformation.ID)
                        {
                            //更新対象が見つかったので変更
                            //ただし、収集周期が変更されたものに限る。
                            //（同一グループ同一サーバー同一性能情報の存在し、
                            //　かつ、収集周期が異なっている場合にのみ）
                            foreach(PerformanceDataGatheringInstance collectingInfo 
                                        in allInstList)
                            {
                                // Example: the running instance for group G1, server S1 and
                                // information P1 gathers every 30 seconds while the making asks
                                // for 60, so a remaking with 60 seconds is queued. If the making
                                // also asked for 30 seconds, nothing is queued and the instance
                                // keeps running unchanged.
                                if(   collectingInfo.Group.ID           == makingInfo.ServerGroupNode.ID
                                    && collectingInfo.Server.ID         == makingInfo.ServerNode.ID
                                    && collectingInfo.PfmInf.ID         == makingInfo.PerformanceInformation.ID
                                    && collectingInfo.GatheringTimeSpan != makingInfo.GatheringTimeSpan)
                                {
                                        reMakePerfInfs.Add(new TIPerformanceInformationRemaking(ServiceRegistry.GatheringInstanceManager
	                                        , makingInfo.PerformanceInformation
	                                        , makingInfo.ServerGroupNode
	                                        , makingInfo.ServerNode
	                                        , makingInfo.GatheringTimeSpan));
                                        break;
                                }
                            }

                            // Both entries leave the working lists even when no remaking was
                            // queued, so neither a delete nor a make task for this key reaches the
                            // output.
                            delPerfInfs.Remove(deletingInfo);
                            makePerfInfs.Remove(makingInfo);
                            // Each deletion pairs with the first matching making only; the next
                            // deletion starts its search from the top of the copy.
                            break;
                        }
                    }
                }

                // Performance tasks are emitted as makings, then remakings (those from
                // ChangeTargets first, then those found by pairing), then deletions.
                foreach (TIPerformanceInformationMaking makingInfo in makePerfInfs)
                {
                    taskInfoList.Add(makingInfo);
                }

                foreach (TIPerformanceInformationRemaking reMakeInfo in reMakePerfInfs)
                {
                    taskInfoList.Add(reMakeInfo);
                }

                foreach (TIPerformanceInformationDeleting deleteInfo in delPerfInfs)
                {
                    taskInfoList.Add(deleteInfo);
                }
            }

            //閾値監視インスタンスの動作と停止
            {
                // The same walk over ChangedNodes is repeated for threshold monitoring, checked
                // against ThresholdManager's instance list instead of the gathering instances.
                ArrayList instances =
                        ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances;

                foreach (Node changedNode in this.ChangedNodes)
                {
                    if (changedNode is ServerNode)
                    {
                        // A failed server loses only the instances registered at server level
                        // under its ID; group-level instances are handled in the group branch.
                        if (((ServerNode)changedNode).SucceedFlag == false)
                        {
                            foreach (ThresholdMonitoringInstance inst in instances)
                            {
                                if (inst.TargetNodeID == changedNode.ID
                                    && inst.TargetNodeLevel == RmTargetNodeLevel.Server)
                                {
                                    InsertFlag = false;

                                    foreach (TIThresholdMonitoringInstanceDeleting deletingInfo 
                                                in delThreshInfs)
                                    {
                                        // The threshold dedup key is target, node ID and node
                                        // level, each compared with ==.
                                        if (   deletingInfo.Target     == inst.Target 
                                            && deletingInfo.NodeID     == inst.TargetNodeID 
                                            && deletingInfo.NodeLevel  == inst.TargetNodeLevel)
                                        {
                                            InsertFlag = true;
                                            break;
                                        }
                                    }

                                    if (InsertFlag == false)
                                    {
                                        delThreshInfs.Add(new TIThresholdMonitoringInstanceDeleting(
                                                ServiceRegistry.ThresholdManager
                                                , inst.Target
                                                , inst.TargetNodeID
                                                , inst.TargetNodeLevel));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A succeeded server gets threshold making tasks derived from its
                            // collect targets. GetThresholdRefNodes maps each threshold target to
                            // the nodes it applies to, and one making is queued per target and
                            // node pair.
                            foreach (PerformanceCollectTarget collectTarget 
                                            in ServiceRegistry.CollectSettingManager.FindCollectTargets(changedNode))
                            {
                                Dictionary<ThresholdTarget,List<Node>> refNodeList =
                                    ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(collectTarget);

                                foreach (ThresholdTarget target in refNodeList.Keys)
                                {
                                    // Only threshold targets whose method reads the same
                                    // performance information as this collect target are used; the
                                    // other dictionary entries are ignored for it.
                                    if (target.Method.PerformanceInformation.ID
                                             == collectTarget.PerformanceInformationID)
                                    {
                                        foreach (Node node in refNodeList[target])
                                        {
                                            InsertFlag = false;

                                            foreach (TIThresholdMonitoringInstanceMaking makingInfo 
                                                        in makeThreshInfs)
                                            {
                                                if (   makingInfo.Target == target
                                                    && makingInfo.NodeID == node.ID
                                                    && makingInfo.NodeLevel == Node.GetLevel(node.Path))
                                                {
                                                    InsertFlag = true;
                                                    break;
                                                }
                                            }

                                            if (InsertFlag == false)
                                            {
                                                makeThreshInfs.Add(new TIThresholdMonitoringInstanceMaking(
                                                        ServiceRegistry.ThresholdManager
                                                        , target
                                                        , node.ID
                                                        , Node.GetLevel(node.Path)));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (changedNode is ServerGroupNode)
                    {
                        // A failed group loses its group-level threshold instances. Each child
                        // server whose own SucceedFlag is true also loses its server-level
                        // instances, while children already marked failed are skipped here.
                        if (((ServerGroupNode)changedNode).SucceedFlag == false)
                        {
                            foreach (ThresholdMonitoringInstance inst in instances)
                            {
                                //グループに登録されている
                                if (inst.TargetNodeID == changedNode.ID
                                        && inst.TargetNodeLevel == RmTargetNodeLevel.Group)
                                {
                                    InsertFlag = false;

                                    foreach (TIThresholdMonitoringInstanceDeleting deletingInfo 
                                                in delThreshInfs)
                                    {
                                        if (inst.Target == deletingInfo.Target
                                                && inst.TargetNodeID == deletingInfo.NodeID
                                                && inst.TargetNodeLevel == deletingInfo.NodeLevel)
                                        {
                                            InsertFlag = true;
                                            break;
                                        }
                                    }

                                    if (InsertFlag == false)
                                    {
                                        delThreshInfs.Add(new TIThresholdMonitoringInstanceDeleting(
                                                ServiceRegistry.ThresholdManager
                                                , inst.Target
                                                , inst.TargetNodeID
                                                , inst.TargetNodeLevel));
                                    }
                                }
                            }

                            foreach (Node node in ((ServerGroupNode)changedNode).Nodes)
                            {
                                // Same cast as in the performance walk: any child that is not a
                                // ServerNode throws InvalidCastException.
                                ServerNode server = (ServerNode)node;

                                if (server.SucceedFlag)
                                {
                                    //サーバーに登録されている
                                    foreach (ThresholdMonitoringInstance inst in instances)
                                    {
                                        if (inst.TargetNodeID == server.ID
                                                && inst.TargetNodeLevel == RmTargetNodeLevel.Server)
                                        {
                                            InsertFlag = false;

                                            foreach (TIThresholdMonitoringInstanceDeleting deletingInfo
                                                        in delThreshInfs)
                                            {
                                                if (   inst.Target == deletingInfo.Target
                                                    && inst.TargetNodeID == deletingInfo.NodeID
                                                    && inst.TargetNodeLevel == deletingInfo.NodeLevel)
                                                {
                                                    InsertFlag = true;
                                                    break;
                                                }
                                            }

                                            if (InsertFlag == false)
                                            {
                                                delThreshInfs.Add(new TIThresholdMonitoringInstanceDeleting(
                                                        ServiceRegistry.ThresholdManager
                                                        , inst.Target
                                                        , inst.TargetNodeID
                                                        , inst.TargetNodeLevel));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A succeeded group is handled like a succeeded server: makings come
                            // from its own collect targets and their threshold reference nodes,
                            // with the same dedup key.
                            foreach (PerformanceCollectTarget collectTarget 
                                        in ServiceRegistry.CollectSettingManager.FindCollectTargets(changedNode))
                            {
                                Dictionary<ThresholdTarget, List<Node>> refNodeList 
                                    = ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(collectTarget);

                                foreach (ThresholdTarget target in refNodeList.Keys)
                                {
                                    if (target.Method.PerformanceInformation.ID
                                            == collectTarget.PerformanceInformationID)
                                    {
                                        foreach (Node node in refNodeList[target])
                                        {
                                            InsertFlag = false;

                                            foreach (TIThresholdMonitoringInstanceMaking makingInfos 
                                                        in makeThreshInfs)
                                            {
                                                if (makingInfos.Target    == target
                                                    && makingInfos.NodeID == node.ID
                                                    && makingInfos.NodeLevel == Node.GetLevel(node.Path))
                                                {
                                                    InsertFlag = true;
                                                    break;
                                                }
                                            }

                                            if (InsertFlag == false)
                                            {
                                                makeThreshInfs.Add(new TIThresholdMonitoringInstanceMaking(
                                                        ServiceRegistry.ThresholdManager
                                                        , target
                                                        , node.ID
                                                        , Node.GetLevel(node.Path)));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                {
                    
                    // Copied for the same reason as the performance lists: the pairing loop
                    // removes from delThreshInfs and makeThreshInfs while iterating.
                    ArrayList delThreshInfsAL = new ArrayList();
                    ArrayList makeThreshInfsAL = new ArrayList();

                    foreach (TIThresholdMonitoringInstanceDeleting deletingInfo in delThreshInfs)
                    {
                        delThreshInfsAL.Add(deletingInfo);
                    }

                    foreach (TIThresholdMonitoringInstanceMaking makingInfo in makeThreshInfs)
                    {
                        makeThreshInfsAL.Add(makingInfo);
                    }

                    foreach (TIThresholdMonitoringInstanceDeleting deleteInfo in delThreshInfsAL)
                    {
                        foreach (TIThresholdMonitoringInstanceMaking makingInfo in makeThreshInfsAL)
                        {
                            // Unlike the performance pairing, every matching delete and make pair
                            // here becomes a remaking with no further condition.
                            if (   deleteInfo.Target == makingInfo.Target
                                && deleteInfo.NodeID == makingInfo.NodeID
                                && deleteInfo.NodeLevel == makingInfo.NodeLevel)
                            {
                                //更新対象発見 !
                                reMakeThreshInfs.Add(new TIThresholdMonitoringInstanceRemaking(
                                        ServiceRegistry.ThresholdManager
                                        , makingInfo.Target
                                        , makingInfo.NodeID
                                        , makingInfo.NodeLevel));

                                delThreshInfs.Remove(deleteInfo);
                                makeThreshInfs.Remove(makingInfo);

                                break;
                            }
                        }
                    }

                    // Threshold tasks follow all performance tasks, again ordered as makings,
                    // remakings, then deletions.
                    foreach (TIThresholdMonitoringInstanceMaking makingInfo in makeThreshInfs)
                    {
                        taskInfoList.Add(makingInfo);
                    }

                    foreach (TIThresholdMonitoringInstanceRemaking reMakeInfo in reMakeThreshInfs)
                    {
                        taskInfoList.Add(reMakeInfo);
                    }

                    foreach (TIThresholdMonitoringInstanceDeleting deleteInfo in delThreshInfs)
                    {
                        taskInfoList.Add(deleteInfo);
                    }
                }
            }

            // The ArrayList is copied into a typed array in the same order. With no changes at
            // all, the result is an empty array, never null.
            TaskInformation[] taskInfos = new TaskInformation[taskInfoList.Count];

            int cnt = 0;
            foreach (TaskInformation info in taskInfoList)
            {
                taskInfos[cnt++] = info;
            }

            return taskInfos;
        }
    }
}
