/*
 * Defines the threshold-setting tasks and the factory for the change notice. TIThresholdSetting
 * carries performance information, a node and a target to a given executer on the
 * threshold-setting channel. TIThresholdSettingChange is its own executer on the client-notice
 * channel and, when run, passes itself to NotifyClient. ThresholdSettingInfo groups the added,
 * removed and changed targets and methods.
 */
using System;
using System.Collections;

namespace MireZa.Performance
{
    /// <summary>
    /// All six lists start empty rather than null, so callers can add to them or iterate over them
    /// at once.
    /// </summary>
    public class ThresholdSettingInfo
    {
        public ArrayList AddTargets;        // 閾値設定変更通知対象(登録)
        public ArrayList RemoveTargets;   // 閾値設定変更通知対象(抹消)
        public ArrayList ChangeTargets;     // 閾値設定変更通知対象(変更)
        public ArrayList AddMethods;        // 閾値設定変更通知方法(登録)
        public ArrayList RemoveMethods;   // 閾値設定変更通知方法(抹消)
        public ArrayList ChangeMethods;     // 閾値設定変更通知方法(変更)

        public ThresholdSettingInfo()
        {
            AddTargets = new ArrayList();
            RemoveTargets = new ArrayList();
            ChangeTargets = new ArrayList();
            AddMethods = new ArrayList();
            RemoveMethods = new ArrayList();
            ChangeMethods = new ArrayList();
        }
    }

    /// <summary>
    /// 閾値設定一括作成用のタスク。
    /// </summary>
    public class TIThresholdSetting : TaskInformation
    {
        /// <summary>
        /// 閾値情報
        /// </summary>
        public PerformanceInformation PerformanceInformation;

        /// <summary>
        /// ノード
        /// </summary>
        public Node Node ;


        /// <summary>
        /// 閾値対象
        /// </summary>
        public ThresholdTarget Target;
     
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="executer">実行対象。</param>
        /// <param name="pfminfo">閾値情報。</param>
        /// <param name="node">ノード。</param>
        /// <param name="target">閾値対象。</param>
        public TIThresholdSetting(TaskExecuter executer,
            PerformanceInformation pfminfo,
            Node node,
            ThresholdTarget target )
        {
            Executer = executer;
            // TaskManager.Add routes ThresholdSetting tasks to ThresholdSettingTaskChannel, where
            // that channel's executer thread takes them.
            Type = TaskType.ThresholdSetting;

            this.PerformanceInformation = pfminfo;
            this.Node = node;
            this.Target = target;
        }
    }

    /// <summary>
    /// サーバ閾値設定作成通知のタスク。
    /// </summary>
    public class TIThresholdSettingChange :
        TIClientNotice, TaskExecuter, NotifyClient
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TIThresholdSettingChange()
        {
            // Executer points back at this object, whose Execute passes the task to NotifyClient.
            // Type SendClient makes TaskManager.Add put the task on the client-notice channel.
            this.Executer = this;
            this.Type = TaskType.SendClient;
        }

        /// <summary>
        /// 実行内容。
        /// </summary>
        /// <param name="ti">実行タスク。</param>
        public void Execute(TaskInformation ti)
        {
            // クライアントに通知---------------------
            // クライアントにサーバからの緊急通知
            ServiceRegistry.Service.NotifyClient(this);
        }

        /// <summary>
        /// 通信内容。
        /// </summary>
        /// <param name="receiveNotice">通信対象。</param>
        /// <param name="fromserver">サーバ番号。</param>
        /// <param name="args">引数。</param>
        public void Notify(
            ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            // クライアントに通知※ こちらはクライアントから呼ばれることになる。
            receiveNotice.NotifyThresholdSettingChange(fromserver);
        }
    }

    /// <summary>
    /// サーバ閾値設定変更通知タスクの作成。
    /// </summary>
    public class TFThresholdSettingChange : TaskFactory
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TFThresholdSettingChange()
        {
        }

        /// <summary>
        /// 通知タスクを作成します。
        /// </summary>
        /// <returns>作成したタスク。</returns>
        public override TaskInformation[] Make()
        {
            // Each call returns a new one-element array holding a fresh notice task, so each Make
            // yields exactly one notification.
            return new TIThresholdSettingChange[] { new TIThresholdSettingChange() };
        }
    }
}
