/*
 * Builds the ordered list of TaskInformation items that carries out one change to the server and
 * group tree: client notices, creating or deleting performance gathering instances, deleting
 * collect targets, and changing threshold monitoring instances and settings. Each factory stores
 * the affected nodes and flags in its constructor. It reads the live registries in ServiceRegistry
 * only when Make is called, so the tasks reflect the state at that moment. In most factories a
 * client notice comes first unless StopClNotice is set. Some Make methods count entries first and
 * fill a fixed-size array; others grow a list and copy it out.
 */
using System;
using System.Collections.Generic;

namespace MireZa.Performance
{
	/// <summary>
	/// contract for servers group create
	/// </summary>
	public class TFAddServerGroup : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
        public TFAddServerGroup(int id, bool stopClNotice)
		{
			// ID names the group the notice will refer to; nothing else is read from the group.
			this.ID = id;
			this.StopClNotice = stopClNotice;
		}

		/// <summary>
		/// make add server group information
		/// </summary>
        /// <returns>added group information</returns>
		public override TaskInformation[] Make()
		{
			// The length is counted before the array is filled, so the count must match the writes
			// below: 1 when notices are on, 0 when StopClNotice is true, which returns an empty
			// array rather than null.
			int len = 0;

            if (StopClNotice == false)
            {
                len++;
            }

			TaskInformation[] infoArr = new TaskInformation[len];

            int indx = 0;

            if (StopClNotice == false)
            {
                infoArr[indx++] = new TIServerGroupChangeClientNotice(this.ID);
            }

			return infoArr;
		}

		/// <summary>
		/// new group id
		/// </summary>
        private int ID;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;
	}

	/// <summary>
	/// contract for server group remove
	/// </summary>
	public class TFRemoveServerGroup : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
		/// <param name="group">remove group object</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        public TFRemoveServerGroup(ServerGroupNode group, bool stopClNotice)
		{
			// Group is kept by reference, so Make reads its Nodes and SucceedFlag as they are when
			// Make runs, not as they were at construction.
			this.Group = group;
            StopClNotice = stopClNotice;
		}

		/// <summary>
		/// make remove server group information
		/// </summary>
        /// <returns>removed group information</returns>
		public override TaskInformation[] Make()
		{
			// Tasks are listed in a fixed order: the optional client notice, gathering instance
			// deletions, collect target deletions, and finally one threshold setting deletion for
			// the whole group.
			IList<TaskInformation> list = new List<TaskInformation>();

            if (StopClNotice == false)
            {
                list.Add(new TIServerGroupRemoveClientNotice(Group.ID));
            }

            // 性能情報(通常)の削除をタスクに登録する
            PerformanceDataGatheringInstance[] pfmInfs = ServiceRegistry.GatheringInstanceManager.AllInstance();

            // The instance snapshot taken above is scanned once per server. An instance is deleted
            // only when both its group ID and its server ID match, so instances of the same server
            // under other groups stay. Each node is cast to ServerNode, so any other node type in
            // Group.Nodes throws InvalidCastException.
            foreach (Node node in Group.Nodes)
			{
				ServerNode svr = (ServerNode)node;

				foreach (PerformanceDataGatheringInstance inf in pfmInfs)
				{
					if (inf.Group.ID == Group.ID
						&& inf.Server.ID == svr.ID )
					{
						list.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager, inf.PfmInf, inf.Group, inf.Server));
					}
				}
			}

			// 収集対象の削除をタスクに登録する
			foreach (Node node in Group.Nodes)
			{
				var svr = (ServerNode)node;
				// Collect targets are deleted only for servers whose SucceedFlag is false; servers
				// with the flag set get no collect target task here.
				if (!svr.SucceedFlag)
				{
					foreach (var c in ServiceRegistry.CollectSettingManager.FindCollectTargets(svr))
					{
						list.Add(new TIPerformanceCollectTargetDelete(ServiceRegistry.CollectSettingManager, c));
					}
				}
			}

			// The same rule applies at group level: the group's own collect targets are deleted
			// only when its SucceedFlag is false.
			if (!Group.SucceedFlag)
			{
				foreach (var c in ServiceRegistry.CollectSettingManager.FindCollectTargets(Group))
				{
					list.Add(new TIPerformanceCollectTargetDelete(ServiceRegistry.CollectSettingManager, c));
				}
			}

            // 閾値監視の削除をタスクに登録する
            list.Add(new TIThresholdSettingDeleting(ServiceRegistry.ThresholdSetting, null, Group, null));

            // 列挙子を配列に詰めなおす
            TaskInformation[] result = new TaskInformation[list.Count];

			// The list is copied entry by entry into an array of exactly list.Count slots, so the
			// result never has unused null slots.
			int index = 0;

            foreach (TaskInformation info in list)
			{
				result[index++] = info;
			}

			return result;
		}

		/// <summary>
		/// removed group information
		/// </summary>
		private ServerGroupNode Group;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;
	}

	/// <summary>
	/// contract for server group change
	/// </summary>
	public class TFChangeServerGroup : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
		/// <param name="group">changed group object</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        public TFChangeServerGroup(ServerGroupNode group, bool stopClNotice)
		{
			// This overload keeps DeleteThresholdInstance false, so Make modifies the group's
			// threshold setting rather than deleting it.
			this.Group = group;
			StopClNotice = stopClNotice;
            DeleteThresholdInstance = false;
		}

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="group">changed group object</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="deleteThresholdInstance">thresholdInstalce削除フラグ</param>
        public TFChangeServerGroup(ServerGroupNode group, bool stopClNotice, bool deleteThresholdInstance)
        {
            this.Group = group;
            StopClNotice = stopClNotice;
            DeleteThresholdInstance = deleteThresholdInstance;
        }

		/// <summary>
		/// make change server group information
		/// </summary>
        /// <returns>changed group information</returns>
		public override TaskInformation[] Make()
		{
			// The result has one or two entries: an optional client notice and always exactly one
			// threshold setting task for the group.
			IList<TaskInformation> pi = new List<TaskInformation>();

			if (StopClNotice == false)
			{
				pi.Add(new TIServerGroupChangeClientNotice(Group.ID));
			}
            // [#16652] サーバグループ名変更時閾値監視状態消失
            if (DeleteThresholdInstance)
            {
                // With the flag set the group's threshold setting is deleted instead of modified.
                // Both tasks get the same arguments: the group in the second slot and null in the
                // others.
                pi.Add(new TIThresholdSettingDeleting(ServiceRegistry.ThresholdSetting, null, Group, null));
            }
            else
            {
                pi.Add(new TIThresholdSettingModifing(ServiceRegistry.ThresholdSetting, null, Group, null));
            }

			int len = pi.Count;

			TaskInformation[] tasks = new TaskInformation[len];

			int index = 0;

			foreach (TaskInformation inf in pi)
			{
				tasks[index++] = inf;
			}

			return tasks;
		}

		/// <summary>
		/// changed group information
		/// </summary>
		private ServerGroupNode Group;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;

        /// <summary>
        /// thresholdInstance削除フラグ
        /// </summary>
        private bool DeleteThresholdInstance;
	}

	/// <summary>
	/// contract for server add
	/// </summary>
	public class TFAddServer : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
        /// <param name="server">xml更新対象となるサーバーノード</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        public TFAddServer(SvServerNode server, bool stopClNotice)
		{
			// This overload sets MakeThresholdInsnace to true, so Make also creates threshold
			// monitoring instances for the new server.
			Server = server;
			StopClNotice = stopClNotice;
            MakeThresholdInsnace = true;
		}

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="server">xml更新対象となるサーバーノード</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="makeThresholdInstance">閾値Instance生成フラグ</param>
        public TFAddServer(SvServerNode server, bool stopClNotice, bool makeThresholdInstance)
        {
            Server = server;
            StopClNotice = stopClNotice;
            MakeThresholdInsnace = makeThresholdInstance;
        }

		/// <summary>
		/// make add server information
		/// </summary>
        /// <returns>added server information</returns>
		public override TaskInformation[] Make()
		{
			System.Collections.Generic.IList<ThresholdTarget> thresholdTargetList = new System.Collections.Generic.List<ThresholdTarget>();

            // 登録する必要がある閾値監視をリストアップする
            if (MakeThresholdInsnace)
            {
                // Two kinds of threshold target apply to the added server: Atomic targets defined
                // at the parent group's level, and Server targets defined for this server at
                // server level. The NodeLevel checks differ, so no target matches both and each is
                // added at most once.
                foreach (ThresholdTarget tt in ServiceRegistry.ThresholdSetting.ThresholdTargets)
                {
                    if (tt.NodeID == Server.Parent.ID &&
                        tt.NodeLevel == RmTargetNodeLevel.ServerGroup &&
                        tt.NodeType == TargetNodeType.Atomic)
                    {
                        thresholdTargetList.Add(tt);
                    }

                    if (tt.NodeID == Server.ID &&
                        tt.NodeLevel == RmTargetNodeLevel.ServerNode &&
                        tt.NodeType == TargetNodeType.Server)
                    {
                        thresholdTargetList.Add(tt);
                    }
                }
            }

			// The size is counted exactly: threshold targets, plus collect targets, plus one slot
			// when notices are on. For example, 2 threshold targets, 3 collect targets and notices
			// on give 6 slots: index 0 for the notice, 1 to 3 for gathering instances, and 4 and 5
			// for threshold instances.
			int c = thresholdTargetList.Count;

			System.Collections.Generic.List<PerformanceCollectTarget> targets = ServiceRegistry.CollectSettingManager.FindCollectTargets(Server);

			c += targets.Count;

            if (StopClNotice == false)
            {
                c++;
            }

			TaskInformation[] infos = new TaskInformation[c];

            int index = 0;

            if (StopClNotice == false)
            {
                // The notice carries the parent group's ID, so Server.Parent must be set before
                // Make is called.
                infos[index++] = new TIRemovedServersChangeClientNotice(Server.Parent.ID);
            }

			foreach (PerformanceCollectTarget target in targets)
			{
				// Each collect target's performance information is looked up by ID. Server.Parent
				// is cast to ServerGroupNode, which throws InvalidCastException if the parent is
				// another node type.
				var info = ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID);

				infos[index++] = new TIPerformanceInformationMaking(
																ServiceRegistry.GatheringInstanceManager,
																info,
																(ServerGroupNode)Server.Parent,
																Server,
																target.GatheringTimeSpan );
			}

			foreach (ThresholdTarget tt in thresholdTargetList)
			{
				// Instances are always made at ServerNode level for this server, even for targets
				// that were found at group level.
				infos[index++] = new TIThresholdMonitoringInstanceMaking(ServiceRegistry.ThresholdManager, tt, Server.ID, RmTargetNodeLevel.ServerNode);
			}

			return infos;
		}

		/// <summary>
		/// added server informaion
		/// </summary>
		private SvServerNode Server;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;

        /// <summary>
        /// 閾値監視Instance生成フラグ
        /// </summary>
        private bool MakeThresholdInsnace;
	}

	/// <summary>
	/// contract for server move
	/// </summary>
	public class TFMoveServer : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
		/// <param name="from">move from server group</param>
		/// <param name="to">move to server group</param>
		/// <param name="server">removed server</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        public TFMoveServer(ServerGroupNode from, ServerGroupNode to, SvServerNode server, bool stopClNotice)
		{
			FromGroup = from;
			ToGroup = to;
			Server = server;
			StopClNotice = stopClNotice;
		}

		/// <summary>
		/// make move information
		/// </summary>
        /// <returns>changed group and server information</returns>
		public override TaskInformation[] Make()
		{
			// Threshold targets are sorted into buckets. remainFromThreshold holds FromGroup
			// Atomic targets, whose instances on this server are deleted. removedFromThreshold
			// holds ToGroup Atomic targets, which may get new instances. removeServerThreshold
			// holds the server's own targets. removeDumpThreshold holds FromGroup Group-type
			// targets when FromGroup is empty. reMake holds server targets duplicated by a ToGroup
			// target.
			System.Collections.ArrayList removedFromThreshold = new System.Collections.ArrayList();
			System.Collections.ArrayList removeDumpThreshold = new System.Collections.ArrayList();
			System.Collections.ArrayList remainFromThreshold = new System.Collections.ArrayList();
			System.Collections.ArrayList reMake = new System.Collections.ArrayList();
			System.Collections.ArrayList removeServerThreshold = new System.Collections.ArrayList();

			// The else-if chain is tested in order and puts each target into at most one bucket.
			foreach (ThresholdTarget target in ServiceRegistry.ThresholdSetting.ThresholdTargets)
			{
				// 閾値監視対象ノード定義が移動元のグループかつ、グループかつ、原子であれば削除対象とする
				if (target.NodeID == FromGroup.ID &&
					target.NodeLevel == RmTargetNodeLevel.ServerGroup &&
					target.NodeType == TargetNodeType.Atomic)
				{
					remainFromThreshold.Add(target);
				}
				// 移動先のグループが閾値監視対象として定義が対象であればその定義をRemake対象とする
				else if (target.NodeID == ToGroup.ID &&
				target.NodeLevel == RmTargetNodeLevel.ServerGroup &&
				target.NodeType == TargetNodeType.Atomic)
				{
					removedFromThreshold.Add(target);
				}
				// サーバが閾値監視対象ノードとなる定義であれば、その定義をRemake対象とする。
				else if (target.NodeID == Server.ID &&
					target.NodeLevel == RmTargetNodeLevel.ServerNode &&
					target.NodeType == TargetNodeType.Server)
				{
					removeServerThreshold.Add(target);
				}
				// if none server included in the ServerGroup, it might not have targetnode for Threshold-Monitor
				else if (FromGroup.Count == 0 &&
				target.NodeID == FromGroup.ID &&
				target.NodeLevel == RmTargetNodeLevel.ServerGroup &&
				target.NodeType == TargetNodeType.Group)
				{
					removeDumpThreshold.Add(target);
				}
			}

            // 移動先のグループに同じ監視方法の定義があれば、再作成対象とする
			foreach (ThresholdTarget tt in removeServerThreshold)
			{
				// A server target goes into reMake when ToGroup has an Atomic target with the same
				// Method.ID. The break adds it only once, even if several ToGroup targets share
				// that method.
				foreach (ThresholdTarget t in ServiceRegistry.ThresholdSetting.ThresholdTargets)
				{
					if (t.NodeID == ToGroup.ID && t.NodeLevel == RmTargetNodeLevel.ServerGroup && t.NodeType == TargetNodeType.Atomic && tt.Method.ID == t.Method.ID)
					{
						reMake.Add(tt);
						break;
					}
				}
			}

			System.Collections.Generic.List<PerformanceCollectTarget> toTargets;
			System.Collections.Generic.List<PerformanceCollectTarget> fromTargets;
			System.Collections.Generic.List<PerformanceCollectTarget> svrTargets;
			// Server.SucceedFlag chooses which collect targets drive the gathering changes. With
			// the flag set, the from-group and to-group targets are used and svrTargets stays
			// empty. Otherwise only the server's own targets are used and both group lists stay
			// empty.
			if (Server.SucceedFlag)
			{
				fromTargets = new System.Collections.Generic.List<PerformanceCollectTarget>(ServiceRegistry.CollectSettingManager.FindCollectTargets(FromGroup));
				toTargets = new System.Collections.Generic.List<PerformanceCollectTarget>(ServiceRegistry.CollectSettingManager.FindCollectTargets(ToGroup));
                svrTargets = new System.Collections.Generic.List<PerformanceCollectTarget>();
			}
			else
			{
				svrTargets = new System.Collections.Generic.List<PerformanceCollectTarget>(ServiceRegistry.CollectSettingManager.FindCollectTargets(Server));
                fromTargets = new System.Collections.Generic.List<PerformanceCollectTarget>();
                toTargets = new System.Collections.Generic.List<PerformanceCollectTarget>();
			}

			System.Collections.Generic.List<TaskInformation> lists = new System.Collections.Generic.List<TaskInformation>();

            if (StopClNotice == false)
            {
                // A single move notice carries both group IDs, so clients learn about the source
                // and the destination together.
                lists.Add(new TIServerMoveClientNotice(FromGroup.ID, ToGroup.ID));
            }

			// With SucceedFlag set, the server gets a gathering instance for every to-group
			// collect target and loses one for every from-group target, and the makings are listed
			// before the deletions. Otherwise each of its own targets is remade against ToGroup
			// with its gathering time span.
			if (Server.SucceedFlag)
			{
			// 収集対象を元に性能情報(通常)の登録、削除タスクをつくる
				foreach (PerformanceCollectTarget target in toTargets)
				{
					lists.Add(new TIPerformanceInformationMaking(
														ServiceRegistry.GatheringInstanceManager,
														ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID),
														ToGroup, 
														Server,
														target.GatheringTimeSpan));
				}

				// 収集対象を元に性能情報(通常)の登録、削除タスクをつくる
				foreach (PerformanceCollectTarget target in fromTargets)
				{
					lists.Add(new TIPerformanceInformationDeleting(
														ServiceRegistry.GatheringInstanceManager,
														ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID),
														FromGroup,
														Server));
				}
			}
			else
			{
				foreach (PerformanceCollectTarget target in svrTargets)
				{
					lists.Add(new TIPerformanceInformationRemaking(
									ServiceRegistry.GatheringInstanceManager,
									ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID),
									ToGroup,
									Server,
					target.GatheringTimeSpan));
				}
			}

			// temp collects the server's instances at ServerNode level, except those whose Target
			// is, by reference, one of remainFromThreshold. Those are deleted by the
			// remainFromThreshold loop below, so each instance gets only one deletion task.
			System.Collections.Generic.List<ThresholdMonitoringInstance> temp = new System.Collections.Generic.List<ThresholdMonitoringInstance>();

			// サーバーに対する閾値監視をしているものを掃き出す
			foreach (ThresholdMonitoringInstance o in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances)
			{
				bool isMatched = false;

				foreach (ThresholdTarget rt in remainFromThreshold)
				{
					if (System.Object.ReferenceEquals(o.Target, rt))
					{
						isMatched = true;
						break;
					}
				}
				if (!isMatched && o.TargetNodeID == Server.ID &&
					o.TargetNodeLevel == RmTargetNodeLevel.ServerNode)
				{
					temp.Add(o);
				}
			}

			// targets starts with the server's own Server targets plus ToGroup's Atomic targets.
			// The two removal passes below drop the entries found in reMake and in
			// removedFromThreshold, and whatever is left can get new instances further down.
			System.Collections.Generic.List<ThresholdTarget> targets = new System.Collections.Generic.List<ThresholdTarget>();

			// 古い定義をリストアップ
			foreach (ThresholdTarget tt in ServiceRegistry.ThresholdSetting.ThresholdTargets)
			{
				if ((tt.NodeID == Server.ID &&
					tt.NodeLevel == RmTargetNodeLevel.ServerNode &&
					tt.NodeType == TargetNodeType.Server) ||
					(tt.NodeID == ToGroup.ID &&
					tt.NodeLevel == RmTargetNodeLevel.ServerGroup &&
					tt.NodeType == TargetNodeType.Atomic))
				{
					targets.Add(tt);
				}
			}

			// 再登録、登録する定義を除く
			foreach (ThresholdTarget target in reMake)
			{
				foreach (ThresholdTarget tt in targets)
				{
					// Removing from targets while iterating over it works only because the break
					// leaves the inner foreach at once; without it, the next MoveNext would throw
					// InvalidOperationException. Matching is by reference, so an equal but
					// distinct object is not removed.
					if (object.ReferenceEquals(tt, target))
					{
						targets.Remove(tt);
						break;
					}
				}
			}
			foreach (ThresholdTarget target in removedFromThreshold)
			{
				foreach (ThresholdTarget tt in targets)
				{
					if (object.ReferenceEquals(tt, target))
					{
						targets.Remove(tt);
						break;
					}
				}
			}

			// 掃く
			foreach (ThresholdTarget target in remainFromThreshold)
			{
				// Every FromGroup Atomic target gets a deletion of its instance for this server at
				// ServerNode level, whether or not such an instance is currently registered.
				lists.Add( new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, target, Server.ID, RmTargetNodeLevel.ServerNode) );
			}

			// 掃く、サーバーに対する定義を掃く
			foreach (ThresholdMonitoringInstance temp1 in temp)
			{
				// The remaining server-level instances gathered in temp are deleted next, each
				// through its own Target.
				lists.Add(new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, temp1.Target, Server.ID, RmTargetNodeLevel.ServerNode));
			}

			// ここのからReflesh后のグループの閾値監視を作る、サーバーからの閾値監視のデータを利用
			foreach (ThresholdTarget target in removedFromThreshold)
			{
				// 監視対象のグループを含みオブジェクトがサーバーに対して監視対象設定
				foreach (PerformanceCollectTarget collector in ServiceRegistry.CollectSettingManager.FindCollectTargets(Server))
				{
					// An instance is made for a ToGroup target only when the server has a collect
					// target for the same performance information. The break keeps this to one
					// task per threshold target. FindCollectTargets(Server) is called again for
					// every threshold target.
					if (target.Method.PerformanceInformation.ID == collector.PerformanceInformationID)
					{
						lists.Add(new TIThresholdMonitoringInstanceMaking(ServiceRegistry.ThresholdManager, target, Server.ID, RmTargetNodeLevel.ServerNode));
						break;
					}
				}
			}

			// The same performance information check applies to the targets left after the removal
			// passes.
			foreach (ThresholdTarget target in targets)
			{
				foreach (PerformanceCollectTarget collector in ServiceRegistry.CollectSettingManager.FindCollectTargets(Server))
				{
					if (target.Method.PerformanceInformation.ID == collector.PerformanceInformationID)
					{
						lists.Add(new TIThresholdMonitoringInstanceMaking(ServiceRegistry.ThresholdManager, target, Server.ID, RmTargetNodeLevel.ServerNode));
						break;
					}
				}
			}

			foreach (ThresholdTarget target in removeDumpThreshold)
			{
				// For an emptied FromGroup, Group-type targets are remade at their own node ID and
				// level, not at the moved server.
				lists.Add(new TIThresholdMonitoringInstanceRemaking(ServiceRegistry.ThresholdManager, target, target.NodeID, target.NodeLevel));
			}

			// 再作成対象となったサーバーの閾値監視定義を削除する
			foreach (ThresholdTarget target in reMake)
			{
				// Server targets in reMake have their threshold setting deleted, with the target
				// passed in the third slot. They were already removed from targets, so no new
				// instance is made for them.
				lists.Add(new TIThresholdSettingDeleting(ServiceRegistry.ThresholdSetting, null, null, target));
			}

			// The list grows as needed, so unlike the fixed-size factories no count is taken
			// beforehand.
			return lists.ToArray();
		}

		/// <summary>
		/// from group
		/// </summary>
		private ServerGroupNode FromGroup;

		/// <summary>
		/// to group
		/// </summary>
		private ServerGroupNode ToGroup;

		/// <summary>
		/// moved server
		/// </summary>
		private SvServerNode Server;

		/// <summary>
		/// client通知停止フラグ
		/// </summary>
		private bool StopClNotice;
	}

	/// <summary>
	/// contract for server remove
	/// </summary>
	public class TFRemoveServer : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
		/// <param name="group">parent server group</param>
		/// <param name="server">add to server group</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        public TFRemoveServer(ServerGroupNode group, SvServerNode server, bool stopClNotice)
		{
			// Server and Group are kept by reference. Svr is a copy of the server whose Parent is
			// a copy of the group, and Make uses it only for the collect target lookup on the
			// second path, so that lookup sees the pair as it was at construction.
			Group = group;
			Server = server;
			Svr = (ServerNode)server.Copy();
			Svr.Parent = (ServerGroupNode)group.Copy();
			StopClNotice = stopClNotice;
		}

		/// <summary>
		/// make remove information
		/// </summary>
        /// <returns>changed group and server information</returns>
		public override TaskInformation[] Make()
		{
			// Short path: when the group gathers and the server's SucceedFlag is set, everything
			// bound to the server is removed and Make returns early, without sorting threshold
			// targets.
			if (Group.GatheringFlag == (RmGathering)GatheringFlag.Yes && Server.SucceedFlag == true)
			{
				System.Collections.Generic.List<TaskInformation> tasks = new System.Collections.Generic.List<TaskInformation>();

                if (StopClNotice == false)
                {
                    tasks.Add(new TIRemovedServersChangeClientNotice(Group.ID));
                }


				// Every gathering instance of this server is deleted, matched by server ID alone,
				// so its instances under any group are included.
				PerformanceDataGatheringInstance[] pfmInfs = ServiceRegistry.GatheringInstanceManager.AllInstance();
				foreach (PerformanceDataGatheringInstance inf in pfmInfs)
				{
					if (this.Server.ID == inf.Server.ID)
					{
						tasks.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager, inf.PfmInf, inf.Group, inf.Server));
					}
				}

                // サーバーの閾値監視をすべて削除
                foreach (ThresholdMonitoringInstance inf in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances)
                {
                    // Every threshold monitoring instance on this server at ServerNode level is
                    // deleted, using the instance's own target, node ID and level.
                    if (inf.TargetNodeID == Server.ID &&
                        inf.TargetNodeLevel == RmTargetNodeLevel.ServerNode)
                    {
                        tasks.Add(new TIThresholdMonitoringInstanceDeleting(
                            ServiceRegistry.ThresholdManager, inf.Target, inf.TargetNodeID, inf.TargetNodeLevel));
                    }
                }

                // Deleting the server's own threshold setting is the last task on this path.
                tasks.Add(new TIThresholdSettingDeleting(
                    ServiceRegistry.ThresholdSetting, null, Server, null));

				return tasks.ToArray();
			}

			System.Collections.ArrayList removedFromThreshold = new System.Collections.ArrayList();
			System.Collections.ArrayList remainFromThreshold = new System.Collections.ArrayList();
			System.Collections.ArrayList removeThresholdTarget = new System.Collections.ArrayList();

			// Atomic targets whose NodeID equals the group ID, at any NodeLevel, and Server
			// targets of this server both lead to deleting the server's instance. Group-type
			// targets of the group are remade only when Group.Count is 0.
			foreach (ThresholdTarget target in ServiceRegistry.ThresholdSetting.ThresholdTargets)
			{
				// 収集対象となっているのグループを含むノード情報
				if (target.NodeType == TargetNodeType.Atomic && target.NodeID == Group.ID)
				{
					removedFromThreshold.Add(target);
				}
				// 収集対象となっているサーバを含むノード情報
				else if (target.NodeType == TargetNodeType.Server && target.NodeID == Server.ID)
				{
					removedFromThreshold.Add(target);
				}
				// サーバがなくなったグループの閾値監視は作り直す
				else if (Group.Count == 0 &&
					target.NodeID == Group.ID &&
					target.NodeLevel == RmTargetNodeLevel.ServerGroup &&
					target.NodeType == TargetNodeType.Group)
				{
					removeThresholdTarget.Add(target);
				}
			}

			// Collect targets are looked up through the Svr copy taken in the constructor, not
			// through the live Server.
			System.Collections.Generic.List<PerformanceCollectTarget> targets = ServiceRegistry.CollectSettingManager.FindCollectTargets(Svr);

			// The count covers deleted and remade threshold targets, collect targets, one slot for
			// the final setting deletion, and one more when notices are on. For example, counts of
			// 1, 0 and 2 with notices on give 5 slots: 0 for the notice, 1 and 2 for collect
			// tasks, 3 for the instance deletion, and 4 for the setting deletion.
			int count = removedFromThreshold.Count +
						removeThresholdTarget.Count +
						targets.Count + 1;
            if (StopClNotice == false)
            {
                count++;
            }


			TaskInformation[] tasks1 = new TaskInformation[count];

            int index = 0;

            if (StopClNotice == false)
            {
                tasks1[index++] = new TIRemovedServersChangeClientNotice(Group.ID);
            }


			foreach (PerformanceCollectTarget target in targets)
			{
				// SucceedFlag can still be true here when the group does not gather. In that case
				// gathering instances are deleted by performance information; otherwise the
				// collect targets themselves are deleted. Either way each target yields exactly
				// one task, so the precomputed count holds.
				if (this.Server.SucceedFlag)
				{
					tasks1[index++] = new TIPerformanceInformationDeleting(
														ServiceRegistry.GatheringInstanceManager,
														ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID),
														Group,
														Server);
				}
				else
				{
					tasks1[index++] = new TIPerformanceCollectTargetDelete(
														ServiceRegistry.CollectSettingManager,
														target);
				}
			}
				
			foreach (ThresholdTarget target in removedFromThreshold)
			{
				// The deletion is made at ServerNode level for this server, whichever kind of
				// target matched.
				tasks1[index++] = new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, target, Server.ID, RmTargetNodeLevel.ServerNode);
			}

			foreach (ThresholdTarget target in removeThresholdTarget)
			{
				// Emptied-group targets are remade at the target's own node ID and level.
				tasks1[index++] = new TIThresholdMonitoringInstanceRemaking(ServiceRegistry.ThresholdManager, target, target.NodeID, target.NodeLevel);
			}

			// This fills the slot reserved by the +1 in the count, so the array has no null
			// entries.
			tasks1[index++] = new TIThresholdSettingDeleting(ServiceRegistry.ThresholdSetting, null, this.Server, null);

			return tasks1;
		}

		/// <summary>
		/// parent server group
		/// </summary>
		private ServerGroupNode Group;

		/// <summary>
		/// removed server
		/// </summary>
		private SvServerNode Server;

        /// <summary>
        /// 比較用に生成したサーバーノード
        /// </summary>
        private ServerNode Svr;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;
	}

	/// <summary>
	/// contract for server change
	/// </summary>
	public class TFChangeServer : TaskFactory
	{
		/// <summary>
		/// constractor
		/// </summary>
		/// <param name="server">add to server group</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="isServerResurrection">サーバー復活フラグ</param>
        public TFChangeServer(SvServerNode server, bool stopClNotice, bool isServerResurrection)
		{
			Server = server;
			// The parent is cast to SvServerGroupNode. A parent of another type throws
			// InvalidCastException, and a null parent leaves ServerGroup null.
			ServerGroup = (SvServerGroupNode)this.Server.Parent;
			StopClNotice = stopClNotice;
            IsServerResurrection = isServerResurrection;
            MakeThresholdInstance = true;
		}

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="server">add to server group</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="isServerResurrection">サーバー復活フラグ</param>
        /// <param name="makeThresholdInstance">thresholdInstalnce生成フラグ</param>
        public TFChangeServer(SvServerNode server, bool stopClNotice, bool isServerResurrection, bool makeThresholdInstance)
        {
            Server = server;
            ServerGroup = (SvServerGroupNode)this.Server.Parent;
            StopClNotice = stopClNotice;
            IsServerResurrection = isServerResurrection;
            MakeThresholdInstance = makeThresholdInstance;
        }

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="serverGroup">parent server group</param>
        /// <param name="server">add to server group</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="isServerResurrection">サーバー復活フラグ</param>
        public TFChangeServer(SvServerGroupNode serverGroup, SvServerNode server, bool stopClNotice, bool isServerResurrection)
		{
            Server = server;
            // The overloads that take a group use it as given instead of deriving it from
            // Server.Parent.
            ServerGroup = serverGroup;
			StopClNotice = stopClNotice;
            IsServerResurrection = isServerResurrection;
            MakeThresholdInstance = true;
		}

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="serverGroup">親サーバーグループノード</param>
        /// <param name="server">更新対象サーバーノード</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="isServerResurrection">サーバー復活フラグ</param>
        /// <param name="makeThresholdInstance">thresholdInstalnce生成フラグ</param>
        public TFChangeServer(SvServerGroupNode serverGroup, SvServerNode server, bool stopClNotice, bool isServerResurrection, bool makeThresholdInstance)
        {
            Server = server;
            ServerGroup = serverGroup;
            StopClNotice = stopClNotice;
            IsServerResurrection = isServerResurrection;
            MakeThresholdInstance = makeThresholdInstance;
        }

		/// <summary>
		/// make change information
		/// </summary>
        /// <returns>changed group and server information</returns>
		public override TaskInformation[] Make()
		{
			// Targets are chosen by NodeType and NodeID only, at any NodeLevel: Atomic targets of
			// the group and Server targets of this server. The two NodeTypes differ, so no target
			// is added twice.
			System.Collections.Generic.List<ThresholdTarget> thresholdTargetList = new System.Collections.Generic.List<ThresholdTarget>();

            // 登録する必要がある閾値監視をリストアップする
            if (MakeThresholdInstance)
            {
                foreach (ThresholdTarget tt in ServiceRegistry.ThresholdSetting.ThresholdTargets)
                {
                    if (tt.NodeType == TargetNodeType.Atomic &&
                        tt.NodeID == this.ServerGroup.ID)
                    {
                        thresholdTargetList.Add(tt);
                    }

                    if (tt.NodeType == TargetNodeType.Server &&
                        tt.NodeID == Server.ID)
                    {
                        thresholdTargetList.Add(tt);
                    }
                }
            }

			// All gathering instances of the server, across every group, are deleted, and then the
			// server's collect targets are made again against ServerGroup, which rebuilds its
			// gathering.
			System.Collections.Generic.List<PerformanceDataGatheringInstance> removes = new System.Collections.Generic.List<PerformanceDataGatheringInstance>();

			// 性能情報の削除、状態変更は関係削除
			foreach (PerformanceDataGatheringInstance inst in ServiceRegistry.GatheringInstanceManager.AllInstance())
			{
				if (inst.Server.ID == Server.ID)
				{
					removes.Add(inst);
				}
			}

            System.Collections.Generic.List<PerformanceCollectTarget> adds = ServiceRegistry.CollectSettingManager.FindCollectTargets(this.Server);

			// Example: 1 threshold target, 2 instances, 2 collect targets and notices on give 6
			// slots: 0 for the notice, 1 and 2 for deletions, 3 and 4 for makings, and 5 for the
			// remake.
			int c = thresholdTargetList.Count + removes.Count + adds.Count;

            if (StopClNotice == false)
            {
                c++;
            }


			TaskInformation[] tasks = new TaskInformation[c];

			int index = 0;

            if (StopClNotice == false)
            {
                // IsServerResurrection chooses the notice type: a resurrected server is announced
                // with the removed-servers notice, and any other change with the group-change
                // notice. Both carry the group ID.
                if (IsServerResurrection)
                {
                    tasks[index++] = new TIRemovedServersChangeClientNotice(this.ServerGroup.ID);
                }
                else
                {
				    tasks[index++] = new TIServerGroupChangeClientNotice(this.ServerGroup.ID);
                }
            }

			foreach (PerformanceDataGatheringInstance inst in removes)
			{
				tasks[index++] = new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager, inst.PfmInf, inst.Group, inst.Server);
			}

			foreach (PerformanceCollectTarget pict in adds)
			{
				tasks[index++] = new TIPerformanceInformationMaking(
												ServiceRegistry.GatheringInstanceManager,
												ServiceRegistry.PerformanceSetting.Find(pict.PerformanceInformationID),
												this.ServerGroup,
												this.Server,
												pict.GatheringTimeSpan);
			}

			foreach (ThresholdTarget target in thresholdTargetList)
			{
				// Remaking happens at ServerNode level for this server, even for targets selected
				// at group level.
				tasks[index++] = new TIThresholdMonitoringInstanceRemaking(ServiceRegistry.ThresholdManager, target, this.Server.ID, RmTargetNodeLevel.ServerNode);
			}

			return tasks;
		}

		/// <summary>
		///  server group
		/// </summary>
		private SvServerGroupNode ServerGroup;

        /// <summary>
        /// move server
        /// </summary>
        private SvServerNode Server;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;

        /// <summary>
        /// サーバー復活フラグ
        /// </summary>
        private bool IsServerResurrection;

        /// <summary>
        /// thresholdInstance生成フラグ
        /// </summary>
        private bool MakeThresholdInstance;
	}

    /// <summary>
    /// contract for group performance information status change
    /// </summary>
    public class TFChangeGroupPerformanceInformationStatus : TaskFactory
    {
        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="group">change group</param>
        /// <param name="stopClNotice">client通知停止フラグ</param>
        /// <param name="isServerResurrection">サーバー復活フラグ</param>
        public TFChangeGroupPerformanceInformationStatus(SvServerGroupNode group, bool stopClNotice, bool isServerResurrection)
        {
            Group = group;
            StopClNotice = stopClNotice;
            IsServerResurrection = isServerResurrection;
        }

        /// <summary>
        /// make change information
        /// </summary>
        /// <returns>changed Group and server information</returns>
        public override TaskInformation[] Make()
        {
            // The result is always exactly one notice carrying the group's ID.
            return new TaskInformation[] { new TIGroupPerformanceInformationStatusClientNotice(Group.ID) };
        }

        /// <summary>
        ///  server group
        /// </summary>
        private SvServerGroupNode Group;

        /// <summary>
        /// client通知停止フラグ
        /// </summary>
        private bool StopClNotice;

        /// <summary>
        /// サーバー復活フラグ
        /// </summary>
        private bool IsServerResurrection;
    }

	/// <summary>
	/// contract for server init error
	/// </summary>
	public class TFServerInitError : TaskFactory
	{
		/// <summary>
		///constractor
		/// </summary>
        public TFServerInitError(SvServerNode server)
		{
			Server = server;
		}

		/// <summary>
		/// make information
		/// </summary>
        /// <returns>changed group information</returns>
		public override TaskInformation[] Make()
		{
			// Returns null rather than an empty array when the server or its parent is missing;
			// otherwise returns one group-change notice for the parent group.
			if (Server != null && Server.Parent != null)
			{
				int id = Server.Parent.ID;
				return new TaskInformation[]{new TIServerGroupChangeClientNotice(id)};
			}

			return null;
		}

		private SvServerNode Server;
	}

	/// <summary>
	/// contract for server error
	/// </summary>
	public class TFServerError : TaskFactory
	{
		/// <summary>
		/// Defaults to PhysicalMachine, but the constructor always overwrites it with its type
		/// argument. Make compares it with the RmServer constants to decide which instances to
		/// remove.
		/// </summary>
		private string collectType = RmServer.PhysicalMachine; // [#21918]

		/// <summary>
		/// constractor
		/// </summary>
        /// <param name="server">能力エラーの発覚したサーバーノード</param>
        /// <param name="type">サーバーノードの種別</param>
		public TFServerError(SvServerNode server, string type)
		{
			Server = server;
			collectType = type; // [#21918]
		}

		/// <summary>
		/// make delete information
		/// </summary>
        /// <returns>changed group information</returns>
		public override TaskInformation[] Make()
		{
			int length = 0;
			System.Collections.ArrayList removes = new System.Collections.ArrayList();

			// Only this server's instances at ServerNode level are examined. Each is first
			// classified by its performance information, then kept or removed according to
			// ServerKind and collectType.
			foreach (ThresholdMonitoringInstance inst in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances)
			{
				if (inst.TargetNodeID == this.Server.ID &&
					inst.TargetNodeLevel == RmTargetNodeLevel.ServerNode)
				{
					// _isBuiltinPerfInfo marks builtin group-provider data or WMI/CIM custom data.
					// _isVMInfo marks SSH custom data on a WindowsServer or VMware host. _id holds
					// the builtin performance index and stays 0 for anything else.
					bool _isBuiltinPerfInfo = false;
					bool _isVMInfo = false;
					int _id = 0;
					// The builtin branch expects Entities[0] to be a
					// BuiltinPerformanceInformation, and the cast throws InvalidCastException
					// otherwise. The first EntityDatas entry of the registered builtin data sets
					// the flag.
					if (inst.Target.Method.PerformanceInformation.Type == PerformanceInformationSettingType.Builtin)
					{
						// instは、Builtinのはずなので、Entitiesの１つ目はBuiltinPerformanceInformationだろう
						BuiltinPerformanceInformation _builtin = (BuiltinPerformanceInformation)inst.Target.Method.PerformanceInformation.Entities[0];
						_id = _builtin.PerformanceIndexID;

						// 種別チェック
						if (ServiceRegistry.BuiltinPfmData.Find(_builtin.PerformanceIndexID).EntityDatas[0].Type == PerformanceInformationType.GroupProvider)
						{
							_isBuiltinPerfInfo = true;
						}
					}
					else
					{
						// TARGEのみ、BuiltinではないのでCustomということはわかるが一応instanceOfでしらべる。
						var _item = inst.Target.Method.PerformanceInformation.Entities[0];
						// A non-builtin entry that is not a CustomPerformanceInformation leaves
						// both flags false and _id at 0.
						if (_item is CustomPerformanceInformation)
						{
							CustomPerformanceInformation _custom = (CustomPerformanceInformation)_item;
							if (_custom.ProviderType == ProviderType.WMI || _custom.ProviderType == ProviderType.CIM)
							{
								_isBuiltinPerfInfo = true;
							}
							else if (_custom.ProviderType == ProviderType.SSH)
							{
								if (Server.OSType == OSType.WindowsServer || Server.OSType == OSType.VMware) // [#15293]
								{
									_isVMInfo = true;
								}
							}
						}

					}

					// リソースインスタンス
					if (this.Server.ServerKind == ServerKind.Resource)
					{
						if (collectType == RmServer.WindowsSSHAccess)
						{
							if (_isVMInfo)
							{
								removes.Add(inst);
							}
						}
						else if (collectType == RmServer.PhysicalMachine)
						{
							if (!_isBuiltinPerfInfo && !_isVMInfo)
							{
								removes.Add(inst);
							}
						}
						else
						{
							// SYSTEM PROVISIONING
							if (_isBuiltinPerfInfo)
							{
								removes.Add(inst);
							}
						}
					}
					// サーバインスタンス
					else
					{
						// [#21918]
						if (collectType == RmServer.WindowsSSHAccess)
						{
							if (_isVMInfo)
							{
								removes.Add(inst);
							}
						}
						else if (collectType == RmServer.SystemProvisioning && _id == 101)
						{
							removes.Add(inst); // [#19319]
						}
						else
						{
							if (collectType == RmServer.PhysicalMachine && _id != 101 && !_isVMInfo)
							{
								removes.Add(inst);
							}
						}
					}
				}
			}

			length += removes.Count;

			// One extra slot holds the group notice, always at index 0. This factory has no notice
			// flag, and Server.Parent must be non-null.
			length++;

			TaskInformation[] tasks = new TaskInformation[length];

			tasks[0] = new TIServerGroupChangeClientNotice(this.Server.Parent.ID);

			int index = 1;

			foreach (ThresholdMonitoringInstance inst in removes)
			{
				// Each deletion reuses the instance's own target, node ID and level, so exactly
				// the matched instance is addressed.
				tasks[index] = new TIThresholdMonitoringInstanceDeleting(
												ServiceRegistry.ThresholdManager,
												inst.Target,
												inst.TargetNodeID,
												inst.TargetNodeLevel);
				index++;
			}

			return tasks;
		}

		private SvServerNode Server;
	}

    /// <summary>
    /// contract for pvm-serverGroup informationDeleting
    /// </summary>
    public class TFReflectPVMServerGroup : TaskFactory
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public TFReflectPVMServerGroup()
        {
        }

        /// <summary>
        /// タスクファクトリを作成し、返します。
        /// </summary>
        /// <returns>作成したタスクファクトリ</returns>
        public override TaskInformation[] Make()
        {
            // Takes no state and always returns a single resources-changed notice.
            return new TaskInformation[] { new TIResourcesChangedClientNotice() };
        }
    }
}
