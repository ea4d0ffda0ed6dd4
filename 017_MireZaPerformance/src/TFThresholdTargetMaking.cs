/*
 * Task factories that turn a threshold target into tasks that create, delete or re-create
 * threshold-monitoring instances. Making and Modifing resolve the target's node in three ways. A
 * group yields one task per child node. A server yields one task. Any other node type yields one
 * task at the target's own node and level. A node is skipped when it is in the added or changed
 * server lists, and the target is skipped when it is reached through an added or changed
 * collection setting, because those changes produce the instance themselves. Deleting scans the
 * existing instances in ThresholdManager and emits one task per instance sharing the target ID.
 * ThresholdInstanceUtility holds both skip checks.
 */
using System.Collections.Generic;
using System.Collections;

using MireZa.Common;

namespace MireZa.Performance
{
    /// <summary>
    /// Produces TIThresholdMonitoringInstanceMaking tasks for a newly added threshold target.
    /// </summary>
    public class TFThresholdTargetMaking : TaskFactory
    {
        /// <summary>
        /// Read by Make to choose the branch and passed into every task it builds.
        /// </summary>
        public ThresholdTarget Target;

        // マシンのターゲット監視対象は含まない。
        private List<SvServerNode> AddServers;  // 追加された表示マシン。
        private List<SvServerNode> ChangeServers;   // 変更された表示マシン。

        private List<PerformanceCollectTarget> AddPerfCollectTargets;   // 追加された性能情報収集設定。
        private List<PerformanceCollectTarget> ChangePerfCollectTargets;    // 変更された性能情報収集設定。

        // しきい値監視対象を追加したときにしきい値の定義を得る。
        public TFThresholdTargetMaking(ThresholdTarget target)
        {
            Target = target;
            // Empty lists make both utility checks return false, so with this constructor nothing
            // is ever skipped.
            AddServers = new List<SvServerNode>();
            ChangeServers = new List<SvServerNode>();
            AddPerfCollectTargets = new List<PerformanceCollectTarget>();
            ChangePerfCollectTargets = new List<PerformanceCollectTarget>();
        }

        // 追加・変更されたマシンおよび性能情報収集設定を指定する場合のコンストラクタ。
        public TFThresholdTargetMaking(ThresholdTarget target, List<SvServerNode> addServers, List<SvServerNode> chgServers, List<PerformanceCollectTarget> addList, List<PerformanceCollectTarget> chngList)
        {
            Target = target;
            // The caller's lists are stored by reference; a null list would make the utility loops
            // throw.
            AddServers = addServers;
            ChangeServers = chgServers;
            AddPerfCollectTargets = addList;
            ChangePerfCollectTargets = chngList;
        }

        public override TaskInformation[] Make()
        {
            List<TIThresholdMonitoringInstanceMaking> tis = new List<TIThresholdMonitoringInstanceMaking>();
            // NODE means the id names a server group, SERVER a single server; every other type is
            // handled in the final branch.
            if (Target.NodeType == MireZa.Performance.TargetNodeType.NODE)
            {
                // viewer で指定されたのがグループかどうか調べる。
                ServerGroupNode sgn = null;
                try
                {
                    // If Find throws or its result is not a ServerGroupNode, Make returns null
                    // rather than an empty array.
                    sgn = (ServerGroupNode)ServiceRegistry.Resources.Find(Target.NodeLevel, Target.NodeID);
                }
                catch
                {
                    return null;
                }

                // グループなら監視対象を登録する。(ノードがないグループの場合は何もしなくてよい)
                foreach (Node n in sgn.Nodes)
                {
                    // マシンは自動監視対象かのチェックを行う。
                    if (!ThresholdInstanceUtility.isTIMadeByModifyServer(n, AddServers, ChangeServers)
                        && !ThresholdInstanceUtility.isTIMadeByModifyPerfTarget(Target, AddPerfCollectTargets, ChangePerfCollectTargets))
                    {
                        // Each child gets its own task at NODE level, using the child's id rather
                        // than the group's.
                        tis.Add(new TIThresholdMonitoringInstanceMaking(ServiceRegistry.ThresholdManager, Target, n.ID, RmTargetNodeLevel.NODE));
                    }
                }
            }
            else if (Target.NodeType == MireZa.Performance.TargetNodeType.SERVER)
            {
                // viewer で指定されたのがノードかどうか調べる。
                ServerNode sn = null;
                try
                {
                    // Same lookup as above, now expecting a ServerNode; on failure the result is
                    // again null.
                    sn = (ServerNode)ServiceRegistry.Resources.Find(Target.NodeLevel, Target.NodeID);
                }
                catch
                {
                    return null;
                }

                // ノードなら監視対象を登録する。
                // マシンは自動監視対象かじゃないかをチェックする必要がある。
                if (!ThresholdInstanceUtility.isTIMadeByModifyServer(sn, AddServers, ChangeServers)
                    && !ThresholdInstanceUtility.isTIMadeByModifyPerfTarget(Target, AddPerfCollectTargets, ChangePerfCollectTargets))
                {
                    // The task is built from sn.ID at NODE level.
                    tis.Add(new TIThresholdMonitoringInstanceMaking(ServiceRegistry.ThresholdManager, Target, sn.ID, RmTargetNodeLevel.NODE));
                }
            }
            else
            {
                // 収集目的変更はここへ来る。(ターゲット定義に影響する変更の操作を受けたときにはここへは来ない。)
                if (!ThresholdInstanceUtility.isTIMadeByModifyPerfTarget(Target, AddPerfCollectTargets, ChangePerfCollectTargets))
                {
                    // No node lookup here: the target's own id and level are used as given.
                    tis.Add(new TIThresholdMonitoringInstanceMaking(ServiceRegistry.ThresholdManager, Target, Target.NodeID, Target.NodeLevel));
                }
            }
            // Can be an empty array when every candidate was skipped or the group had no nodes.
            return tis.ToArray();
        }
    }

    /// <summary>
    /// Builds delete tasks for all existing monitoring instances created from one target.
    /// </summary>
    public class TFThresholdTargetDeleting : TaskFactory
    {
        public ThresholdTarget Target;

        public TFThresholdTargetDeleting(ThresholdTarget target)
        {
            Target = target;
        }

        public override TaskInformation[] Make()
        {
            // 削除されるしきい値監視対象は、削除対象 ROOT の監視対象一覧を得て、対象 IDが同じなら、削除する。

            // 監視対象数による。
            TIThresholdMonitoringInstanceDeleting[] tis;
            ArrayList arr = new ArrayList();
            // Matches by target ID only, so all instances of the target are collected, whatever
            // node they belong to.
            foreach (ThresholdMonitoringInstance tmi in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances)
            {
                if (Target.ID == tmi.Target.ID)
                {
                    arr.Add(tmi);
                }
            }
            // Sized to the matches; zero matches give an empty array, never null.
            tis = new TIThresholdMonitoringInstanceDeleting[arr.Count];
            int i = 0;
            foreach (ThresholdMonitoringInstance d in arr)
            {
                // Each task takes the node id and level stored on the instance, so every collected
                // instance gets its own delete task.
                tis[i++] = new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, d.Target, d.TargetNodeID, d.TargetNodeLevel);
            }
            return tis;
        }
    }

    /// <summary>
    /// Same flow as TFThresholdTargetMaking, but builds TIThresholdMonitoringInstanceRemaking tasks
    /// for a changed target.
    /// </summary>
    public class TFThresholdTargetModifing : TaskFactory
    {
        public ThresholdTarget Target;
        // マシンのターゲット監視対象は含まない。
        private List<SvServerNode> AddServers;  // 追加された表示マシン。
        private List<SvServerNode> ChangeServers;   // 変更された表示マシン。

        private List<PerformanceCollectTarget> AddPerfCollectTargets;   // 追加された性能情報収集設定。
        private List<PerformanceCollectTarget> ChangePerfCollectTargets;    // 変更された性能情報収集設定。

        // しきい値監視対象を変更した時にしきい値の定義を得る。
        public TFThresholdTargetModifing(ThresholdTarget target)
        {
            // Empty lists here too, so nothing is skipped.
            Target = target;
            AddServers = new List<SvServerNode>();
            ChangeServers = new List<SvServerNode>();
            AddPerfCollectTargets = new List<PerformanceCollectTarget>();
            ChangePerfCollectTargets = new List<PerformanceCollectTarget>();
        }

        public TFThresholdTargetModifing(ThresholdTarget target, List<SvServerNode> addServers, List<SvServerNode> chgServers, List<PerformanceCollectTarget> addList, List<PerformanceCollectTarget> chngList)
        {
            Target = target;
            // Stored by reference, as in the Making factory.
            AddServers = addServers;
            ChangeServers = chgServers;
            AddPerfCollectTargets = addList;
            ChangePerfCollectTargets = chngList;
        }

        public override TaskInformation[] Make()
        {
            List<TIThresholdMonitoringInstanceRemaking> tis = new List<TIThresholdMonitoringInstanceRemaking>();
            if (Target.NodeType == MireZa.Performance.TargetNodeType.NODE)
            {
                // viewer で指定されたのがグループかどうか調べる。
                ServerGroupNode sgn = null;
                try
                {
                    // A failed lookup or cast makes Make return null.
                    sgn = (ServerGroupNode)ServiceRegistry.Resources.Find(Target.NodeLevel, Target.NodeID);
                }
                catch
                {
                    return null;
                }

                // グループなら監視対象を登録する。(ノードがないグループの場合は何もしなくてよい)
                foreach (Node n in sgn.Nodes)
                {
                    // マシンは自動監視対象かじゃないかをチェックする必要がある。
                    if (!ThresholdInstanceUtility.isTIMadeByModifyServer(n, AddServers, ChangeServers)
                        && !ThresholdInstanceUtility.isTIMadeByModifyPerfTarget(Target, AddPerfCollectTargets, ChangePerfCollectTargets))
                    {
                        // One re-create task per child node at NODE level.
                        tis.Add(new TIThresholdMonitoringInstanceRemaking(ServiceRegistry.ThresholdManager, Target, n.ID, RmTargetNodeLevel.NODE));
                    }
                }
            }
            else if (Target.NodeType == MireZa.Performance.TargetNodeType.SERVER)
            {
                // viewer で指定されたのがノードかどうか調べる。
                ServerNode sn = null;
                try
                {
                    // Lookup expecting a single ServerNode; failure again gives null.
                    sn = (ServerNode)ServiceRegistry.Resources.Find(Target.NodeLevel, Target.NodeID);
                }
                catch
                {
                    return null;
                }

                // ノードなら監視対象を登録する。
                // マシンは自動監視対象かじゃないかを調べる。
                if (!ThresholdInstanceUtility.isTIMadeByModifyServer(sn, AddServers, ChangeServers)
                    && !ThresholdInstanceUtility.isTIMadeByModifyPerfTarget(Target, AddPerfCollectTargets, ChangePerfCollectTargets))
                {
                    // Passes Target.NodeID, the id used for the lookup, where the Making factory
                    // passes sn.ID.
                    tis.Add(new TIThresholdMonitoringInstanceRemaking(ServiceRegistry.ThresholdManager, Target, Target.NodeID, RmTargetNodeLevel.NODE));
                }
            }
            else
            {
                // 収集目的変更はここへ来る。(ターゲット定義に影響する変更の操作を受けたときにはここへは来ない。)
                if (!ThresholdInstanceUtility.isTIMadeByModifyPerfTarget(Target, AddPerfCollectTargets, ChangePerfCollectTargets))
                {
                    // The target's own id and level are used unchanged.
                    tis.Add(new TIThresholdMonitoringInstanceRemaking(ServiceRegistry.ThresholdManager, Target, Target.NodeID, Target.NodeLevel));
                }
            }
            return tis.ToArray();
        }
    }

    /// <summary>監視対象を作成・更新するかどうかのチェック</summary>
    public class ThresholdInstanceUtility
    {
        // 監視対象を作成・更新するかどうかのチェック
        // @param node：対象のノード。
        // @param addServers：追加されるマシン。
        // @param chgServers：変更されるマシン。
        // @return true：マシンの追加・変更により作成・更新される。false：それ以外。
        public static bool isTIMadeByModifyServer(Node node, List<SvServerNode> addServers, List<SvServerNode> chgServers)
        {
            // 追加されるサーバ。
            foreach (SvServerNode addNode in addServers)
            {
                // The added list is checked before the changed list; the first id match returns
                // true.
                if (node.ID == addNode.ID) { return true; }
            }
            // 変更されるサーバ。
            foreach (SvServerNode chgNode in chgServers)
            {
                if (node.ID == chgNode.ID) { return true; }
            }

            return false;
        }

        // @param TITarget：対象のターゲット。
        // @param addList：追加される性能情報収集設定。
        // @param chngList：変更される性能情報収集設定。
        // @return true：性能情報収集設定の追加・変更により作成・更新される。false：それ以外。
        public static bool isTIMadeByModifyPerfTarget(ThresholdTarget TITarget, List<PerformanceCollectTarget> addList, List<PerformanceCollectTarget> chngList)
        {
            // 新規追加されるマシン以外のターゲットに属するしきい値監視対象経由で登録されるしきい値監視対象である場合、直接しきい値監視対象を作らない。
            foreach (PerformanceCollectTarget pct in addList)
            {
                // For each added setting, ThresholdSetting lists the targets that refer to it; a
                // match needs the same target ID and the same performance-information ID. The node
                // under test is not an input, so in Make's group loop the result is the same for
                // every child.
                foreach (ThresholdTarget t in ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(pct).Keys)
                {
                    if ((pct.PerformanceInformationID == t.Method.PerformanceInformation.ID) && t.ID == TITarget.ID)
                    {
                        return true;
                    }
                }
            }
            // 変更されるマシン以外のターゲットに属するしきい値監視対象経由で登録されるしきい値監視対象である場合、直接しきい値監視対象を作らない。
            foreach (PerformanceCollectTarget pct in chngList)
            {
                // Same test for changed settings.
                foreach (ThresholdTarget t in ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(pct).Keys)
                {
                    if ((pct.PerformanceInformationID == t.Method.PerformanceInformation.ID) && t.ID == TITarget.ID)
                    {
                        return true;
                    }
                }
            }

            // False when neither list contains a referring setting, including when both are empty.
            return false;
        }
    }
}
