/*
 * Builds the tasks that follow a change to a performance collection target: a notice task that
 * carries the target, and three factories for when a target is created, modified or deleted. Each
 * factory looks up the target node in ServiceRegistry.Resources and expands it into server nodes.
 * A root target yields every server under it and a group target every server in that group,
 * keeping only entries whose SucceedFlag is true; a server target yields that one server. The
 * factories can narrow this set to server IDs the caller supplies. They emit one
 * gathering-instance task per server, then threshold-monitoring tasks for those thresholds linked
 * to the target by ServiceRegistry.ThresholdSetting whose method uses the same performance
 * information ID. The delete factory also clears regather info on the servers, and when the node
 * no longer resolves it matches existing instances by the stored ID instead.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace MireZa.Performance
{
    /// <summary>
    /// 性能情報収集の収集設定を変更時に、実行されるタスク情報
    /// サーバにクライアント通知で変更を知らせる
    /// </summary>
    public class TIPerformanceCollectSetting : TaskInformation
    {
        /// <summary>
        /// The changed collect target, stored exactly as passed to the constructor; it is not
        /// checked for null.
        /// </summary>
        public PerformanceCollectTarget Target;

        /// <summary>
        /// Sets Executer and Type on the base TaskInformation, so the task is handed to the given
        /// executer as a collect-setting task.
        /// </summary>
        public TIPerformanceCollectSetting(TaskExecuter executer, PerformanceCollectTarget target)
        {
            this.Executer = executer;
            this.Type = TaskType.TYPE_PERFORMANCE_COLLECT_SETTING;
            this.Target = target;
        }

    }


    /// <summary>
    /// 性能情報収集設定の対象を作成した際に、実行されるタスク作成
    /// </summary>
    public class TFPerformanceCollectTargetMaking : TaskFactory
    {
        /// <summary>
        /// Names the node (NodeType and NodeID), the performance information ID and the gathering
        /// time span that Make expands into tasks.
        /// </summary>
        private PerformanceCollectTarget Target;
        /// <summary>
        /// Optional filter on server IDs. It is null after the one-argument constructor, which
        /// means no filtering; an empty list removes every server.
        /// </summary>
        private List<ServerNode> ServerNodes;
        /// <summary>
        /// Optional filter on group IDs, applied only to threshold tasks. When it is null, every
        /// referenced node gets a task.
        /// </summary>
        private List<ServerGroupNode> ServerGroupNodes;


        /// <summary>
        /// Leaves both filters null, so Make covers every expanded server and every threshold node.
        /// </summary>
        public TFPerformanceCollectTargetMaking(PerformanceCollectTarget target)
            : base()
        {
            this.Target = target;
        }

        /// <summary>
        /// A null list argument becomes an empty list rather than null, so this constructor always
        /// filters. Passing null for svnodes yields no gathering tasks, and passing null for
        /// serverGroupNodes yields no threshold tasks.
        /// </summary>
        public TFPerformanceCollectTargetMaking(PerformanceCollectTarget target, List<ServerNode> svnodes, List<ServerGroupNode> serverGroupNodes)
            : base()
        {
            this.Target = target;
            if (svnodes == null)
            {
                this.ServerNodes = new List<ServerNode>();
            }
            else
            {
                this.ServerNodes = svnodes;
            }
            if (serverGroupNodes == null)
            {
                this.ServerGroupNodes = new List<ServerGroupNode>();
            }
            else
            {
                this.ServerGroupNodes = serverGroupNodes;
            }
        }

        /// <summary>
        /// Resolves the target, builds the filtered server list, and returns gathering tasks
        /// followed by threshold tasks in one array.
        /// </summary>
        public override TaskInformation[] Make()
        {

            Node resource = null;

            // If the node lookup throws, the whole build is abandoned with an empty array, so no
            // threshold tasks are made either.
            try
            {
                resource = ServiceRegistry.Resources.Find(
                    Target.NodeType, Target.NodeID);
            }
            catch
            {
                return new TIPerformanceInformationMaking[0];
            }

            PerformanceInformation pinfo = null;
            // The performance information lookup works the same way: a failure returns no tasks at
            // all.
            try
            {
                pinfo = ServiceRegistry.PerformanceSetting.Find(
                    Target.PerformanceInformationID);
            }
            catch
            {
                return new TIPerformanceInformationMaking[0];
            }

            // Holds Node objects. For Root and Group targets only children whose SucceedFlag is
            // true are added, while a Server target is added without that check.
            ArrayList serverNodeList = new ArrayList();

            // Any other NodeType leaves the list empty. That produces no gathering tasks, but
            // threshold tasks can still be made.
            switch (Target.NodeType)
            {
                case RmTargetNodeLevel.Root:
                    // The casts require every child of the root to be a ServerGroupNode and every
                    // child of a group to be a ServerNode; any other child type throws
                    // InvalidCastException out of Make.
                    foreach (Node svroot in ((RootNode)resource).Nodes)
                    {
                        ServerGroupNode sgnode = (ServerGroupNode)svroot;
                        // A group whose SucceedFlag is not true is skipped together with all its
                        // servers, even servers whose own flag is true.
                        if (sgnode.SucceedFlag == true)
                        {
                            foreach (Node svgroup in sgnode.Nodes)
                            {
                                ServerNode svnode = (ServerNode)svgroup;
                                if (svnode.SucceedFlag == true)
                                {
                                    serverNodeList.Add(svgroup);
                                }
                            }
                        }
                    }
                    break;
                case RmTargetNodeLevel.Group:
                    foreach (Node svgroup in ((ServerGroupNode)resource).Nodes)
                    {
                        ServerNode svnode = (ServerNode)svgroup;
                        if (svnode.SucceedFlag == true)
                        {
                            serverNodeList.Add(svgroup);
                        }
                    }
                    break;
                case RmTargetNodeLevel.Server:
                    serverNodeList.Add(resource);
                    break;
            }

            // Keeps only servers whose ID appears in ServerNodes, in the order of serverNodeList.
            // For example, servers A, B, C filtered by ServerNodes [C, A] give A, C.
            if (ServerNodes != null)
            {
                ArrayList nodeList = new ArrayList();
                foreach (ServerNode node in serverNodeList)
                {
                    foreach (ServerNode svnode in ServerNodes)
                    {
                        if (node.ID == svnode.ID)
                        {
                            nodeList.Add(node);
                            // The search stops at the first ID match, so a server listed twice in
                            // ServerNodes is still added only once.
                            break;
                        }
                    }
                }

                serverNodeList = nodeList;
            }

            // One gathering-instance making task per remaining server. The array is sized from the
            // list, so ctr ends equal to its length.
            TIPerformanceInformationMaking[] t1 = new TIPerformanceInformationMaking[serverNodeList.Count];
            int ctr = 0;
            foreach (Node svnode in serverNodeList)
            {
                // Each entry must be an SvServerNode whose Parent is a ServerGroupNode, because
                // both are cast here to build the task.
                SvServerNode sv = (SvServerNode)svnode;
                t1[ctr++] = new TIPerformanceInformationMaking(
                    ServiceRegistry.GatheringInstanceManager,
                    pinfo, (ServerGroupNode)sv.Parent, sv,
                    Target.GatheringTimeSpan);
            }

            List<TaskInformation> tiset = new List<TaskInformation>();
            // Maps each threshold that refers to this target to the nodes it is set on. Only
            // thresholds that measure this performance information ID become tasks.
            Dictionary<ThresholdTarget, List<Node>> nTable = ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(Target);
            foreach (ThresholdTarget thresh in nTable.Keys)
            {
                if (thresh.Method.PerformanceInformation.ID == Target.PerformanceInformationID)
                {

                    foreach (Node thnode in nTable[thresh])
                    {
                        // The level, derived from the node's Path, decides the filter.
                        // Server-level nodes are checked against the filtered server list and
                        // their parent group; nodes at other levels are checked against
                        // ServerGroupNodes directly.
                        RmTargetNodeLevel level = Node.GetLevel(thnode.Path);
                        if (level == RmTargetNodeLevel.Server)
                        {
                            // With no group filter every referenced node gets a task, including a
                            // server that was dropped from serverNodeList.
                            if (ServerGroupNodes == null)
                                tiset.Add(new TIThresholdMonitoringInstanceMaking(
                                    ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                            else
                            {
                                // A server node gets a task only if it survived the server filter
                                // and its parent's ID is in ServerGroupNodes. For example, server
                                // S in group G gets a task when G is listed and none otherwise.
                                foreach (Node svnode in serverNodeList)
                                {
                                    if (thnode.ID == svnode.ID)
                                    {
                                        foreach (Node groupnode in ServerGroupNodes)
                                        {
                                            if (svnode.Parent.ID == groupnode.ID)
                                            {
                                                tiset.Add(new TIThresholdMonitoringInstanceMaking(
                                                    ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                                                break;
                                            }
                                        }
                                        // The search ends at the first server whose ID matches,
                                        // whether or not a task was added for it.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (ServerGroupNodes == null)
                                tiset.Add(new TIThresholdMonitoringInstanceMaking(
                                    ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                            else
                            {
                                // Group-level and root-level nodes are matched by their own ID
                                // against ServerGroupNodes, giving at most one task per node.
                                foreach (Node grnode in ServerGroupNodes)
                                {
                                    if (thnode.ID == grnode.ID)
                                    {
                                        tiset.Add(new TIThresholdMonitoringInstanceMaking(
                                            ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Gathering tasks fill the first t1.Length slots and threshold tasks follow them. For
            // example, 3 servers and 2 thresholds give an array of 5, with the threshold tasks at
            // indexes 3 and 4.
            TaskInformation[] t = new TaskInformation[t1.Length + tiset.Count];
            t1.CopyTo(t, 0);
            tiset.CopyTo(t, t1.Length);
            
            return t;
        }
    }

    /// <summary>
    /// 性能情報収集設定の対象を変更した際に、実行されるタスク作成
    /// </summary>
    public class TFPerformanceCollectTargetModifing : TaskFactory
    {
        /// <summary>
        /// Takes the same inputs as the creation factory and applies the same filter rules; the
        /// filters stay null after the one-argument constructor, which disables filtering.
        /// </summary>
        private PerformanceCollectTarget Target;
        private List<ServerNode> ServerNodes;
        private List<ServerGroupNode> ServerGroupNodes;

        public TFPerformanceCollectTargetModifing(PerformanceCollectTarget target)
            : base()
        {
            this.Target = target;
        }

        /// <summary>
        /// Null list arguments become empty lists, so passing null here filters out every server,
        /// or every threshold node.
        /// </summary>
        public TFPerformanceCollectTargetModifing(PerformanceCollectTarget target, List<ServerNode> svnodes, List<ServerGroupNode> serverGroupNodes)
            : base()
        {
            this.Target = target;
            if (svnodes == null)
            {
                this.ServerNodes = new List<ServerNode>();
            }
            else
            {
                this.ServerNodes = svnodes;
            }
            if (serverGroupNodes == null)
            {
                this.ServerGroupNodes = new List<ServerGroupNode>();
            }
            else
            {
                this.ServerGroupNodes = serverGroupNodes;
            }
        }

        /// <summary>
        /// Goes through the same steps as the creation factory's Make but emits
        /// TIPerformanceInformationRemaking and TIThresholdMonitoringInstanceRemaking tasks
        /// instead.
        /// </summary>
        public override TaskInformation[] Make()
        {

            Node resource = null;

            // A failed node or performance information lookup returns an empty array, which drops
            // the threshold tasks too.
            try
            {
                resource = ServiceRegistry.Resources.Find(
                    Target.NodeType, Target.NodeID);
            }
            catch
            {
                return new TIPerformanceInformationRemaking[0];
            }

            PerformanceInformation pinfo = null;
            try
            {
                pinfo = ServiceRegistry.PerformanceSetting.Find(
                    Target.PerformanceInformationID);
            }
            catch
            {
                return new TIPerformanceInformationRemaking[0];
            }

            ArrayList serverNodeList = new ArrayList();

            switch (Target.NodeType)
            {
                case RmTargetNodeLevel.Root:
                    foreach (Node svroot in ((RootNode)resource).Nodes)
                    {
                        ServerGroupNode sgnode = (ServerGroupNode)svroot;
                        if (sgnode.SucceedFlag == true)
                        {
                            foreach (Node svgroup in ((GroupNode)sgnode).Nodes)
                            {
                                ServerNode svnode = (ServerNode)svgroup;
                                if (svnode.SucceedFlag == true)
                                {
                                    serverNodeList.Add(svgroup);
                                }
                            }
                        }
                    }
                    break;
                case RmTargetNodeLevel.Group:
                    foreach (Node svgroup in ((ServerGroupNode)resource).Nodes)
                    {
                        ServerNode svnode = (ServerNode)svgroup;
                        if (svnode.SucceedFlag == true)
                        {
                            serverNodeList.Add(svgroup);
                        }
                    }
                    break;
                case RmTargetNodeLevel.Server:
                    serverNodeList.Add(resource);
                    break;
            }

            // Order-preserving intersection of the server list with ServerNodes, matched by ID.
            if (ServerNodes != null)
            {
                ArrayList nodeList = new ArrayList();
                foreach (ServerNode node in serverNodeList)
                {
                    foreach (ServerNode svnode in ServerNodes)
                    {
                        if (node.ID == svnode.ID)
                        {
                            nodeList.Add(node);
                            break;
                        }
                    }
                }
                serverNodeList = nodeList;
            }


            TIPerformanceInformationRemaking[] t1 = new TIPerformanceInformationRemaking[serverNodeList.Count];
            int ctr = 0;
            foreach (Node svnode in serverNodeList)
            {
                SvServerNode sv = (SvServerNode)svnode;
                // Each remaking task gets the same manager, performance information, parent group,
                // server and time span that a creation task would get.
                t1[ctr++] = new TIPerformanceInformationRemaking(
                    ServiceRegistry.GatheringInstanceManager,
                    pinfo, (ServerGroupNode)sv.Parent, sv, Target.GatheringTimeSpan);
            }

            List<TaskInformation> tiset = new List<TaskInformation>();
            Dictionary<ThresholdTarget, List<Node>> nTable = ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(Target);
            foreach (ThresholdTarget thresh in nTable.Keys)
            {
                if (thresh.Method.PerformanceInformation.ID == Target.PerformanceInformationID)
                {
                    foreach (Node thnode in nTable[thresh])
                    {
                        RmTargetNodeLevel level = Node.GetLevel(thnode.Path);
                        if (level == RmTargetNodeLevel.Server)
                        {
                            // Threshold filtering matches the creation factory: a server-level
                            // node needs a surviving server and a listed parent group, while nodes
                            // at other levels need their own ID in the group list.
                            if (ServerGroupNodes == null)
                                tiset.Add(new TIThresholdMonitoringInstanceRemaking(
                                    ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                            else
                            {
                                foreach (Node svnode in serverNodeList)
                                {
                                    if (thnode.ID == svnode.ID)
                                    {
                                        foreach (Node groupnode in ServerGroupNodes)
                                        {
                                            if (svnode.Parent.ID == groupnode.ID)
                                            {
                                                tiset.Add(new TIThresholdMonitoringInstanceRemaking(
                                                    ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (ServerGroupNodes == null)
                                tiset.Add(new TIThresholdMonitoringInstanceRemaking(
                                    ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                            else
                            {
                                foreach (Node grnode in ServerGroupNodes)
                                {
                                    if (thnode.ID == grnode.ID)
                                    {
                                        tiset.Add(new TIThresholdMonitoringInstanceRemaking(
                                            ServiceRegistry.ThresholdManager, thresh, thnode.ID, level));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
                        
            // Remaking gathering tasks come first in the array, then the threshold remaking tasks.
            TaskInformation[] t = new TaskInformation[t1.Length + tiset.Count];
            t1.CopyTo(t, 0);
            tiset.CopyTo(t, t1.Length);
            return t;
        }
    }

    /// <summary>
    /// 性能情報収集設定の対象を削除した際に、実行されるタスク作成
    /// </summary>
    public class TFPerformanceCollectTargetDeleting : TaskFactory
    {
        /// <summary>
        /// Identifies the node and the performance information ID whose gathering and threshold
        /// instances are to be removed.
        /// </summary>
        private PerformanceCollectTarget Target;
        /// <summary>
        /// Optional server ID filter; it is null after the one-argument constructor, which means no
        /// filtering. This factory has no group filter.
        /// </summary>
        private List<ServerNode> ServerNodes;

        public TFPerformanceCollectTargetDeleting(PerformanceCollectTarget target)
            : base()
        {
            this.Target = target;
        }

        /// <summary>
        /// A null svnodes becomes an empty list, which removes every server from the gathering and
        /// threshold deletions when the node resolves.
        /// </summary>
        public TFPerformanceCollectTargetDeleting(PerformanceCollectTarget target, List<ServerNode> svnodes)
            : base()
        {
            this.Target = target;
            if (svnodes == null)
            {
                this.ServerNodes = new List<ServerNode>();
            }
            else
            {
                this.ServerNodes = svnodes;
            }
        }

        /// <summary>
        /// Deletion takes one of two paths. If the target node still resolves, it is expanded into
        /// servers as in the creation factory; if not, existing instances are matched against the
        /// stored node ID.
        /// </summary>
        public override TaskInformation[] Make()
        {

            Node resource = null;

            // A failed lookup is swallowed, so resource stays null and the unresolved path runs.
            // The other factories return an empty array in this case.
            try
            {
                resource = ServiceRegistry.Resources.Find(
                    Target.NodeType, Target.NodeID);
            }
            catch
            {
            }

            if (resource != null)
            {
                ArrayList serverNodeList = new ArrayList();

                switch (Target.NodeType)
                {
                    case RmTargetNodeLevel.Root:
                        foreach (Node svroot in ((RootNode)resource).Nodes)
                        {
                            ServerGroupNode sgnode = (ServerGroupNode)svroot;
                            if (sgnode.SucceedFlag == true)
                            {
                                foreach (Node svgroup in sgnode.Nodes)
                                {
                                    ServerNode svnode = (ServerNode)svgroup;
                                    if (svnode.SucceedFlag == true)
                                    {
                                        serverNodeList.Add(svgroup);
                                    }
                                }
                            }
                        }
                        break;
                    case RmTargetNodeLevel.Group:
                        foreach (Node svgroup in ((ServerGroupNode)resource).Nodes)
                        {
                            ServerNode svnode = (ServerNode)svgroup;
                            if (svnode.SucceedFlag == true)
                            {
                                serverNodeList.Add(svgroup);
                            }
                        }
                        break;
                    case RmTargetNodeLevel.Server:
                        serverNodeList.Add(resource);
                        break;
                }

                // Regather info for this performance information is cleared on every expanded
                // server before the ServerNodes filter runs, so servers outside that filter are
                // cleared too. A failure on one server is ignored and the loop moves on to the
                // next.
                foreach (ServerNode svnode in serverNodeList)
                {
                    try
                    {
                        // The SvServerNode is fetched again by ID from Resources rather than cast
                        // from the list entry.
                        SvServerNode sv = ServiceRegistry.Resources.SvServerNode(svnode.ID);
                        sv.RemoveRegatherInfo(Target.PerformanceInformationID);
                    }
                    catch { }
                }

                if (ServerNodes != null)
                {
                    ArrayList nodeList = new ArrayList();
                    foreach (ServerNode node in serverNodeList)
                    {
                        foreach (ServerNode svnode in ServerNodes)
                        {
                            if (node.ID == svnode.ID)
                            {
                                nodeList.Add(node);
                                break;
                            }
                        }
                    }
                    serverNodeList = nodeList;
                }

                // Scans every existing gathering instance and keeps those whose server is in the
                // filtered list and whose performance information ID matches. The break adds each
                // instance at most once.
                ArrayList delList = new ArrayList();
                foreach (PerformanceDataGatheringInstance inst in
                    ServiceRegistry.GatheringInstanceManager.AllInstance())
                {
                    foreach (Node svnode in serverNodeList)
                    {
                        SvServerNode sv = (SvServerNode)svnode;
                        if (svnode.ID == inst.Server.ID && Target.PerformanceInformationID == inst.PfmInf.ID)
                        {
                            delList.Add(inst);
                            break;
                        }
                    }
                }

                // One delete task per matched instance, built from the instance's own performance
                // information, group and server rather than from Target.
                TIPerformanceInformationDeleting[] t1 = new TIPerformanceInformationDeleting[delList.Count];
                int ctr = 0;
                foreach (PerformanceDataGatheringInstance inst in delList)
                {
                    t1[ctr++] = new TIPerformanceInformationDeleting(
                        ServiceRegistry.GatheringInstanceManager,
                        inst.PfmInf, inst.Group, inst.Server);

                }

                List<TaskInformation> tiset = new List<TaskInformation>();
                Dictionary<ThresholdTarget, List<Node>> nTable = ServiceRegistry.ThresholdSetting.GetThresholdRefNodes(Target);
                foreach (ThresholdTarget thresh in nTable.Keys)
                {
                    if (thresh.Method.PerformanceInformation.ID == Target.PerformanceInformationID)
                    {

                        // Only threshold nodes whose ID matches a server ID in the filtered list
                        // get a delete task here; the node's level is still taken from its Path.
                        foreach (Node thnode in nTable[thresh])
                        {
                            foreach (Node svnode in serverNodeList)
                            {
                                if (thnode.ID == svnode.ID)
                                {
                                    tiset.Add(new TIThresholdMonitoringInstanceDeleting(
                                        ServiceRegistry.ThresholdManager,
                                        thresh, thnode.ID, Node.GetLevel(thnode.Path)));
                                }
                            }
                        }
                    }
                }

                // Gathering delete tasks come first in the array, then the threshold delete tasks.
                TaskInformation[] t = new TaskInformation[t1.Length + tiset.Count];
                t1.CopyTo(t, 0);
                tiset.CopyTo(t, t1.Length);

                return t;
            }
            else
            {
                // With no resolved node, tasks are collected into a single list. Only Group and
                // Server targets are handled, so a Root target or any other level returns an empty
                // array.
                List<TaskInformation> list = new List<TaskInformation>();
                ArrayList delList = new ArrayList();
                if (Target.NodeType == RmTargetNodeLevel.Group)
                {
                    foreach (PerformanceDataGatheringInstance inst
                        in ServiceRegistry.GatheringInstanceManager.AllInstance())
                    {
                        // Every server of the group has its own gathering instance, so each one
                        // that matches gets a delete task.
                        if (inst.Group.ID == Target.NodeID &&
                            Target.PerformanceInformationID == inst.PfmInf.ID)
                        {
                            delList.Add(inst);
                        }
                    }

                    // Deletes only threshold instances set at group level on this group ID that
                    // measure the same performance information; server-level thresholds under the
                    // group are left alone.
                    foreach (ThresholdMonitoringInstance inst in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances)
                    {
                        if (inst.Target.Method.PerformanceInformation.ID == Target.PerformanceInformationID &&
                            inst.TargetNodeLevel == RmTargetNodeLevel.Group &&
                            inst.TargetNodeID == Target.NodeID)
                        {
                            list.Add(new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, inst.Target, Target.NodeID, inst.TargetNodeLevel));
                        }
                    }
                }
                else if (Target.NodeType == RmTargetNodeLevel.Server)
                {
                    // The break removes at most one gathering instance per server target, namely
                    // the first matching one in AllInstance order.
                    foreach (PerformanceDataGatheringInstance inst
                        in ServiceRegistry.GatheringInstanceManager.AllInstance())
                    {
                        if (inst.Server.ID == Target.NodeID &&
                            Target.PerformanceInformationID == inst.PfmInf.ID)
                        {
                            delList.Add(inst);
                            break;
                        }
                    }

                    // Matches server-level threshold instances on this server ID that measure the
                    // same performance information.
                    foreach (ThresholdMonitoringInstance inst in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances)
                    {
                        if (inst.Target.Method.PerformanceInformation.ID == Target.PerformanceInformationID &&
                            inst.TargetNodeLevel == RmTargetNodeLevel.Server &&
                            inst.TargetNodeID == Target.NodeID)
                        {
                            list.Add(new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, inst.Target, Target.NodeID, inst.TargetNodeLevel));
                        }
                    }
                }
                // In this path the gathering delete tasks are appended after the threshold delete
                // tasks, the reverse of the order used when the node resolves.
                foreach (PerformanceDataGatheringInstance inst in delList)
                {
                    list.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager, inst.PfmInf, inst.Group, inst.Server));
                }
                return list.ToArray();
            }
        }
    }
}
