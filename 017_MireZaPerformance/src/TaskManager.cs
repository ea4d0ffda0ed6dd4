/*
 * Runs queued work as task objects: each TaskInformation records its kind and the executer that
 * runs it, and its Execute passes the task itself to that executer. Factories build the tasks, and
 * Make returns them as an array. TFThresholdStatusChange produces a single
 * TIThresholdStatusChange, which acts as its own executer. That task hands itself to
 * ServiceRegistry.Service.NotifyClient and later answers the per-client Notify callback.
 */
using System;

using MireZa.Computation;
using MireZa.Reflection;
using ZenvoNor.UniversalConnector;
using MireZa.Performance;

namespace MireZa.Performance {
    /// <summary>
    /// The constructor leaves Executer unset (null), so every subclass constructor assigns Executer
    /// and Type before Execute can run.
    /// </summary>
    public class TaskInformation {
        public TaskExecuter Executer;
        public TaskType Type;

        public TaskInformation() {
        }

        /// <summary>
        /// The executer receives the task object itself, so it can check the task's runtime type
        /// and read its fields.
        /// </summary>
        public void Execute() {
            Executer.Execute(this);
        }
    }

    /// <summary>
    /// The Making, Remaking and Deleting subclasses add nothing and all keep
    /// THRESHOLD_MONITORING_INSTANCE, so code that must tell them apart has to test the runtime
    /// type.
    /// </summary>
    public class TIThresholdMonitoringInstance : TaskInformation {
        public ThresholdTarget Target;
        public int NodeID;
        public RmTargetNodeLevel NodeLevel;

        public TIThresholdMonitoringInstance(TaskExecuter executer, ThresholdTarget target, int id, RmTargetNodeLevel level) {
            Executer = executer;
            Type = TaskType.THRESHOLD_MONITORING_INSTANCE;
            Target = target;
            NodeID = id;
            NodeLevel = level;
        }
        /// <summary>
        /// Builds a task with no target, node 0 and level NONE, for callers that have no node to
        /// name.
        /// </summary>
        public TIThresholdMonitoringInstance(TaskExecuter executer) {
            Executer = executer;
            Type = TaskType.THRESHOLD_MONITORING_INSTANCE;
            Target = null;
            NodeID = 0;
            NodeLevel = RmTargetNodeLevel.NONE;
        }
    }

    public class TIThresholdMonitoringInstanceMaking : TIThresholdMonitoringInstance {
        public TIThresholdMonitoringInstanceMaking(TaskExecuter executer, ThresholdTarget target, int id, RmTargetNodeLevel level)
            : base(executer, target, id, level) {
        }
    }

    public class TIThresholdMonitoringInstanceRemaking : TIThresholdMonitoringInstance {
        public TIThresholdMonitoringInstanceRemaking(TaskExecuter executer, ThresholdTarget target, int id, RmTargetNodeLevel level)
            : base(executer, target, id, level) {
        }
    }

    public class TIThresholdMonitoringInstanceDeleting : TIThresholdMonitoringInstance {
        public TIThresholdMonitoringInstanceDeleting(TaskExecuter executer, ThresholdTarget target, int id, RmTargetNodeLevel level)
            : base(executer, target, id, level) {
        }
    }

    /// <summary>
    /// Both subclasses keep NOTIFY_TO_PVM. ThresholdNotice.Execute tells a notice from a recovery
    /// by comparing GetType() against each subclass, so a third subclass would send an empty
    /// message.
    /// </summary>
    public class TINotifyToPVM : TaskInformation {
        public TINotifyToPVM(TaskExecuter executer) {
            Executer = executer;
            Type = TaskType.NOTIFY_TO_PVM;
        }
    }

    public class TIThresholdMonitoringNotifyToPVM : TINotifyToPVM {
        public TIThresholdMonitoringNotifyToPVM(TaskExecuter executer)
            : base(executer) {
        }
    }

    public class TIThresholdMonitoringRecoverNotifyToPVM : TINotifyToPVM {
        public TIThresholdMonitoringRecoverNotifyToPVM(TaskExecuter executer)
            : base(executer) {
        }
    }

    public class TaskFactory {
        public TaskFactory() {
        }

        /// <summary>
        /// The base factory returns null, not an empty array, so callers must handle null.
        /// </summary>
        public virtual TaskInformation[] Make() {
            return null;
        }
    }

    public class TFThresholdStatusChange : TaskFactory {
        public int NodeID;
        public RmTargetNodeLevel NodeLevel;

        public TFThresholdStatusChange(int targetNodeID, RmTargetNodeLevel targetNodeLevel) {
            NodeID = targetNodeID;
            NodeLevel = targetNodeLevel;
        }

        /// <summary>
        /// Always returns exactly one task, which copies this factory's node id and level.
        /// </summary>
        public override TaskInformation[] Make() {
            return new TaskInformation[] { new TIThresholdStatusChange(NodeID, NodeLevel) };
        }
    }

    public class TIThresholdStatusChange : TIClientNotice, TaskExecuter, NotifyClient {
        public int NodeID;
        public RmTargetNodeLevel NodeLevel;

        public TIThresholdStatusChange(int targetNodeID, RmTargetNodeLevel targetNodeLevel) {
            Executer = this;
            Type = TaskType.THRESHOLD_STATUS_CHANGE;
            NodeID = targetNodeID;
            NodeLevel = targetNodeLevel;
        }

        /// <summary>
        /// The ti argument is ignored. The task reports its own node id and level, since it is its
        /// own executer.
        /// </summary>
        public void Execute(TaskInformation ti) {
            ServiceRegistry.Service.NotifyClient(this, NodeID, NodeLevel);
        }

        /// <summary>
        /// Only fromserver is passed through; args is not used.
        /// </summary>
        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args) {
            receiveNotice.NotifyServerThresholdStatusChange(fromserver, NodeID, NodeLevel);
        }
    }
}
