/*
 * Keeps the server's list of performance collection targets in step with the PfmCollectTarget
 * table. Each target links a performance information ID to a root, group or server node, with a
 * gathering interval and a flag. The constructor loads every row into _Targets. The save paths
 * work out add, change and delete lists, write them in one transaction, and only then apply the
 * same lists to _Targets. Most save paths then queue follow-up tasks and trace the list. Lookups
 * resolve a node to its targets by climbing to the parent while SucceedFlag is set, and the
 * counting methods sort a server's targets to decide which access errors to clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace MireZa.Performance
{
    /// <summary>パフォーマンス情報 収集情報設定管理 サーバ側のクラス</summary>
    public class SvPerformanceCollectSettingManager : MarshalByRefObject, TaskExecuter, PerformanceCollectSettingInterface
    {
        /// <summary>
        /// In-memory mirror of the PfmCollectTarget rows, one object per TargetID. Writers change
        /// it only after the database write has gone through, and most readers take lock(this).
        /// GetPerformanceCount instead reads a ToArray snapshot without the lock. CollectTargets
        /// and GetSetting hand out copies of the list, but the lookup methods return the stored
        /// target objects themselves.
        /// </summary>
        private List<PerformanceCollectTarget> _Targets;
        /// <summary>
        /// Index IDs checked only by IsVMPerfInfo. In GetCollectTargetCount, a builtin entity whose
        /// index ID is in this array is settled at once. It goes to the VM count on a
        /// PhysicalVMServer and to the invalid count elsewhere, and none of the later ID rules are
        /// reached for it.
        /// </summary>
        private int[] VMPerfInfoIndexIds = new int[] { 11, 12, 13, 14, 31, 32, 33, 34, 35, 36, 37, 38, 71, 72, 73, 74, 51 };
        /// <summary>パフォーマンス情報 収集情報設定管理 サーバ側のクラス</summary>
        public SvPerformanceCollectSettingManager()
        {
            // The list must exist before Init runs, because Init appends each loaded row to it.
            this._Targets = new List<PerformanceCollectTarget>();
            // Init has no catch, so a database or cast failure while loading escapes the
            // constructor and no manager is built.
            this.Init();
        }
        /// <summary>収集情報設定のリスト</summary>
        public List<PerformanceCollectTarget> CollectTargets
        {
            get
            {
                // The lock stops a writer from adding or removing while the list is copied. Only
                // the list is new: the caller gets the same target objects, so changing one of
                // them changes the stored target without touching the database.
                lock (this)
                {
                    List<PerformanceCollectTarget> targets = new List<PerformanceCollectTarget>();
                    foreach (PerformanceCollectTarget target in this._Targets)
                        targets.Add(target);
                    return targets;
                }
            }
        }
        #region initialize
        /// <summary>初期化を行います</summary>
        private void Init()
        {
            try
            {
                // The entry trace is paired with the exit trace in finally, which runs whether
                // loading ends normally or throws.
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.Init", true);
                // Every row of the table becomes a target with no filtering, so an empty table
                // leaves _Targets empty.
                DataTable table = ServiceRegistry.DataBase.PfmCollectTarget.GetTable();
                PerformanceCollectTarget target;
                foreach (DataRow row in table.Rows)
                {
                    target = new PerformanceCollectTarget();
                    // Each column is unboxed with a direct cast. A DBNull, or a column of another
                    // numeric type, throws InvalidCastException and stops the whole load.
                    target.ID = (int)row["TargetID"];
                    target.PerformanceInformationID = (int)row["PerformanceInformationID"];
                    target.NodeID = (int)row["NodeID"];
                    target.NodeType = (RmTargetNodeLevel)row["TargetNodeType"];
                    // The column holds whole seconds: a stored 300 becomes a TimeSpan of five
                    // minutes.
                    target.GatheringTimeSpan = new TimeSpan(0, 0, (int)row["GatheringTimeSpan"]);
                    // Only the stored value 1 reads as true here; 0 or any other number reads as
                    // false.
                    target.PvmFlag = (int)row["PvmFlag"] == 1;
                    this._Targets.Add(target);
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.Init", false);
            }
        }
        #endregion
        #region private method
        /*********************/
        /*   private method  */
        /*********************/
        /// <summary>
        /// 指定した収集情報設定を追加します
        /// </summary>
        /// <param name="target">収集情報設定</param>
        private void AddTarget(PerformanceCollectTarget target)
        {
            try
            {
                // Logs the values being inserted before the lock is taken. The interval is shown
                // as TotalSeconds, so a five-minute span appears as 300.
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.AddTarget\r\nNodeID                  : {0}\r\nNodeType                : {1}\r\nPerformanceInformation  : {2}\r\nGatheringTimeSpan       : {3}\r\nPvmFlag                 : {4}",
                    true, TraceLevel.Info, target.NodeID, target.NodeType.ToString(), target.PerformanceInformationID, target.GatheringTimeSpan.TotalSeconds, target.PvmFlag);
                // lock(this) is reentrant, so taking it again while SaveSettingToDB or
                // SavePvmMonitoringSetting already holds it does not block.
                lock (this)
                {
                    DataTable table = ServiceRegistry.DataBase.PfmCollectTarget.GetTable();
                    // TargetID is not set on the new row. Only the five setting columns are
                    // written, and the ID is read back once the update has run.
                    DataRow newRow = table.NewRow();
                    newRow["PerformanceInformationID"] = target.PerformanceInformationID;
                    newRow["NodeID"] = target.NodeID;
                    newRow["TargetNodeType"] = (int)target.NodeType;
                    // The cast drops fractional seconds: a span of 90.7 seconds is stored as 90.
                    newRow["GatheringTimeSpan"] = (int)target.GatheringTimeSpan.TotalSeconds;
                    newRow["PvmFlag"] = RmBool.ConvertToInt(target.PvmFlag);
                    table.Rows.Add(newRow);
                    //DataTableを更新する
                    ServiceRegistry.DataBase.PfmCollectTarget.Update();
                    // Copying the row's TargetID after Update() gives the caller's object the ID
                    // that ChangeTarget, DeleteTarget, GetTarget and SetSetting later match on.
                    // This same object is what SaveSettingToDB then appends to _Targets.
                    target.ID = (int)newRow["TargetID"];
                }
            }
            catch (Exception err)
            {
                // Errors are logged with the method name and message, then rethrown unchanged, so
                // the enclosing transaction code sees the failure and rolls back.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                                                   "SvPerformanceCollectSetting.AddTarget", err.Message);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.AddTarget", false);
            }
        }
        /// <summary>
        /// 指定した収集情報設定を更新します
        /// </summary>
        /// <param name="target">収集情報設定</param>
        private void ChangeTarget(PerformanceCollectTarget target)
        {
            try
            {
                // The row is read and rewritten under one lock, so the logged old values belong to
                // the very row that is then changed.
                lock (this)
                {
                    DataTable table = ServiceRegistry.DataBase.PfmCollectTarget.GetTable();
                    // The filter is built from the integer ID, for example "TargetID = 12". If no
                    // row has that ID, Select returns an empty array and indexing it throws; the
                    // catch below logs and rethrows that.
                    DataRow row = table.Select("TargetID = " + target.ID)[0];
                    // Old values are rebuilt from the row, not from _Targets, only to log the
                    // difference. Each traced field shows the old value alone when unchanged, or
                    // "old ==> new" otherwise. For example, NodeID moving from 5 to 7 logs "5 ==>
                    // 7".
                    PerformanceCollectTarget oldValue = new PerformanceCollectTarget();
                    oldValue.ID = (int)row["TargetID"];
                    oldValue.PerformanceInformationID = (int)row["PerformanceInformationID"];
                    oldValue.NodeID = (int)row["NodeID"];
                    oldValue.NodeType = (RmTargetNodeLevel)row["TargetNodeType"];
                    oldValue.GatheringTimeSpan = new TimeSpan(0, 0, (int)row["GatheringTimeSpan"]);
                    // Any nonzero stored value reads as true here.
                    oldValue.PvmFlag = (int)row["PvmFlag"] != 0;
                    /*ログ出力*/
                    ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.ChangeTarget\r\nNodeID                  : {0}\r\nNodeType                : {1}\r\nPerformanceInformation  : {2}\r\nGatheringTimeSpan       : {3}\r\nPvmFlag                 : {4}",
                                        true, TraceLevel.Info,
                                        target.NodeID == oldValue.NodeID ? oldValue.NodeID.ToString() : oldValue.NodeID + " ==> " + target.NodeID,
                                        target.NodeType == oldValue.NodeType ? oldValue.NodeType.ToString() : oldValue.NodeType + " ==> " + target.NodeType,
                                        target.PerformanceInformationID == oldValue.PerformanceInformationID ? oldValue.PerformanceInformationID.ToString() : oldValue.PerformanceInformationID + " ==> " + target.PerformanceInformationID,
                                        target.GatheringTimeSpan.TotalSeconds == oldValue.GatheringTimeSpan.TotalSeconds ? oldValue.GatheringTimeSpan.TotalSeconds.ToString() : oldValue.GatheringTimeSpan.TotalSeconds + " ==> " + target.GatheringTimeSpan.TotalSeconds,
                                        target.PvmFlag == oldValue.PvmFlag ? oldValue.PvmFlag.ToString() : oldValue.PvmFlag + " ==> " + target.PvmFlag);

                    // BeginEdit and EndEdit group the five column writes into one row edit, which
                    // Update() then sends to the database.
                    row.BeginEdit();
                    row["PerformanceInformationID"] = target.PerformanceInformationID;
                    row["NodeID"] = target.NodeID;
                    row["TargetNodeType"] = (int)target.NodeType;
                    // The interval is cut to whole seconds the same way AddTarget does it.
                    row["GatheringTimeSpan"] = (int)target.GatheringTimeSpan.TotalSeconds;
                    row["PvmFlag"] = RmBool.ConvertToInt(target.PvmFlag);
                    row.EndEdit();
                    //DataTableを更新する
                    ServiceRegistry.DataBase.PfmCollectTarget.Update();
                }
            }
            catch (Exception err)
            {
                // Logged and rethrown so the caller's transaction handler can roll back.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                                                   "SvPerformanceCollectSetting.ChangeTarget", err.Message);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.ChangeTarget", false);
            }
        }
        /// <summary>
        /// 指定した収集情報設定を削除します
        /// </summary>
        /// <param name="target">収集情報設定</param>
        private void DeleteTarget(PerformanceCollectTarget target)
        {
            try
            {
                // The trace shows the values carried by the argument, not those stored in the
                // table.
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.DeleteTarget\r\nNodeID                  : {0}\r\nNodeType                : {1}\r\nPerformanceInformation  : {2}\r\nGatheringTimeSpan       : {3}\r\nPvmFlag                 : {4}",
                    true, TraceLevel.Info, target.NodeID, target.NodeType.ToString(), target.PerformanceInformationID, target.GatheringTimeSpan.TotalSeconds, target.PvmFlag);
                lock (this)
                {
                    // Only the database row is removed, matched by TargetID alone. The in-memory
                    // list is left to the caller; SaveSettingToDB and SavePvmMonitoringSetting
                    // update it after the transaction.
                    ServiceRegistry.DataBase.PfmCollectTarget.Delete("TargetID = " + target.ID);
                }
            }
            catch (Exception err)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                                                   "SvPerformanceCollectSetting.DeleteTarget", err.Message);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.DeleteTarget", false);
            }
        }
        #endregion
        #region public method

        /*********************/
        /*   public method   */
        /*********************/
        /// <summary>設定を実行する</summary>
        /// <param name="ti">実行する設定を表すオブジェクト</param>
        public void Execute(TaskInformation ti)
        {
            //taskより設定の変更される収集情報取得
            TIPerformanceCollectSetting tiClient = (TIPerformanceCollectSetting)ti;
            //当設定の対象が実際に管理している収集情報設定のコレクション
            List<PerformanceCollectTarget> addTargets = new List<PerformanceCollectTarget>();
            // The direct cast of ti to TIPerformanceCollectSetting throws InvalidCastException for
            // any other task type. Three lists are filled below, but only the one matching the
            // runtime type of ti can get entries, so the other two stay empty.
            List<PerformanceCollectTarget> changeTargets = new List<PerformanceCollectTarget>();
            List<PerformanceCollectTarget> deleteTargets = new List<PerformanceCollectTarget>();

            // Stored targets are picked by the triple NodeID, NodeType and
            // PerformanceInformationID of the task's target. The lists therefore hold objects
            // already in _Targets, not the task's own object.
            lock (this)
            {
                foreach (PerformanceCollectTarget target in this._Targets)
                {
                    if (target.NodeID == tiClient.Target.NodeID
                        && target.NodeType == tiClient.Target.NodeType
                        && target.PerformanceInformationID == tiClient.Target.PerformanceInformationID)
                    {
                        //追加
                        if (ti.GetType() == typeof(TIPerformanceCollectTargetAdd))
                        {
                            addTargets.Add(target);
                        }
                        //更新
                        else if (ti.GetType() == typeof(TIPerformanceCollectTargetChange))
                        {
                            changeTargets.Add(target);
                        }
                        //削除
                        else if (ti.GetType() == typeof(TIPerformanceCollectTargetDelete))
                        {
                            deleteTargets.Add(target);
                        }
                    }
                }
            }
            // ApplySetting runs outside this lock, but SaveSettingToDB takes it again, so the
            // database write and the _Targets update still happen under the lock. The queued tasks
            // get these same objects.
            this.ApplySetting(addTargets, changeTargets, deleteTargets);

            //トレースに出力する
            SvPerformanceCollectSettingManager.WriteData();

            // The delete list goes to the change task with true, whereas SetSetting and
            // SaveTargetsForMoveServer pass false.
            TFPerformanceCollectSettingChange tf = new TFPerformanceCollectSettingChange(deleteTargets, true);
            ServiceRegistry.TaskManager.Add(tf);
        }
        /// <summary>現在の設定を取得する</summary>
        /// <returns>現在の設定</returns>
        public object GetSetting()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.GetSetting", true);
                // This locks this object, as the writers do, so they are excluded while reading;
                // copies are handed out so callers cannot change stored targets.
                lock (this)
                {
                    // The new setting gets one Copy() per stored target, in list order, so an
                    // empty _Targets gives an empty setting.
                    ClientPerformanceCollectSetting newSetting = new ClientPerformanceCollectSetting();
                    foreach (PerformanceCollectTarget target in this._Targets)
                    {
                        newSetting.AddTarget(target.Copy());
                    }
                    return newSetting;
                }
            }
            catch (Exception err)
            {
                // On failure the error is logged and rethrown, and finally still writes the exit
                // trace.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                                                   "SvPerformanceCollectSetting.GetSetting", err.Message);
                throw;
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.GetSetting", false);
            }
        }
        /// <summary>設定を適用する</summary>
        /// <param name="setting">設定</param>
        public void SetSetting(object setting)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.SetSetting", true);
                // The cast throws InvalidCastException for any other setting type; the catch logs
                // and rethrows it before any list is built.
                ClientPerformanceCollectSetting newSetting = (ClientPerformanceCollectSetting)setting;
                List<PerformanceCollectTarget> addList = new List<PerformanceCollectTarget>();
                List<PerformanceCollectTarget> chngList = new List<PerformanceCollectTarget>();
                // delList starts as every stored target and addList as every incoming one. The
                // matching loop below removes the pairs that exist on both sides.
                List<PerformanceCollectTarget> delList = new List<PerformanceCollectTarget>();

                // The diff and the database write happen under one lock, so no other writer can
                // change _Targets between comparing and saving.
                lock (this)
                {
                    //削除設定リスト
                    foreach (PerformanceCollectTarget target in this._Targets)
                        delList.Add(target);
                    //追加設定リスト
                    foreach (PerformanceCollectTarget target in newSetting.CollectTargets)
                        addList.Add(target);

                    /*  設定の変更を実情報のものと比較する  */
                    foreach (PerformanceCollectTarget newTarget in newSetting.CollectTargets)
                    {
                        // A pair matches only when both TargetID and PerformanceInformationID
                        // agree. Example: stored {ID 1, PI 10} and {ID 2, PI 20}; incoming {ID 1,
                        // PI 10, new interval} plus a target whose ID matches none. ID 1 leaves
                        // both lists and goes to chngList if Check returns false. ID 2 stays in
                        // delList, and the unmatched one stays in addList. A stored ID arriving
                        // with another PI ID is treated as one delete plus one add.
                        foreach (PerformanceCollectTarget oldTarget in this._Targets)
                        {
                            if (newTarget.ID == oldTarget.ID &&
                                newTarget.PerformanceInformationID == oldTarget.PerformanceInformationID)
                            {
                                //クライアントから来た情報は全て追加リストから削除
                                addList.Remove(newTarget);
                                //変更のないものは削除リストから削除
                                delList.Remove(oldTarget);
                                // chngList gets the incoming object, which carries the stored
                                // target's ID. SaveSettingToDB uses that ID to find the row and to
                                // copy the values onto the stored object with Set.
                                if (!newTarget.Check(oldTarget))
                                {
                                    chngList.Add(newTarget);
                                }
                                // Stops at the first stored match, so each incoming target is
                                // paired with at most one stored target.
                                break;
                            }
                        }
                    }

                    // Runs while the lock is still held. If it throws, _Targets stays as it was,
                    // and the node changes, tasks and notification below are skipped.
                    this.SaveSettingToDB(addList, chngList, delList);
                }
                /* 各ノードのディスカバリ結果が変更されて来る場合は、同時に適用する     */
                foreach (Node node in newSetting.ChangedNodes)
                {
                    // Server nodes are applied together with their parent's ID. A changed node of
                    // any other type is passed over.
                    if (node is ServerNode)
                    {
                        ServiceRegistry.Resources.ChangeServerWithNoTask(node.Parent.ID, node.ID, (ServerNode)node);
                    }
                    if (node is ServerGroupNode)
                    {
                        ServiceRegistry.Resources.ChangeServerGroupWithNoTask(node.ID, (ServerGroupNode)node);
                    }
                }
                // 実装や媒体を上記処理にあわせて更新する
                ServiceRegistry.Resources.RefreshAllStatus();
                // The client-setting task gets all three lists and the changed nodes. It is queued
                // before the settings-change task, which gets only the delete list and false.
                TFClientPerformanceCollectSetting tfSetting = new TFClientPerformanceCollectSetting(addList, chngList, delList, newSetting.ChangedNodes);
                ServiceRegistry.TaskManager.Add(tfSetting);
                TFPerformanceCollectSettingChange tf = new TFPerformanceCollectSettingChange(delList, false);
                ServiceRegistry.TaskManager.Add(tf);
                // The notification goes out after both tasks are queued. A failure anywhere above
                // skips it, but finally still traces the current list.
                ServiceRegistry.Service.Notify(AsyncMessage.PerformanceComponentWasChanged, null);
            }
            catch (Exception err)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString,
                                                   "SvPerformanceCollectSetting.SetSetting", err.Message);
                throw;
            }
            finally
            {
                /*  トレースに出力   */
                WriteData();
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.SetSetting", false);
            }
        }
        #endregion

        #region パフォーマンス情報収集対象ノードのレジストリメソッド
        /// <summary>
        /// 収集情報設定が行われた場合に、綴りを行います
        /// </summary>
        /// <param name="addList">追加する設定</param>
        /// <param name="chngList">変更する設定</param>
        /// <param name="delList">削除する設定</param>
        private void ApplySetting(List<PerformanceCollectTarget> addList, List<PerformanceCollectTarget> chngList, List<PerformanceCollectTarget> delList)
        {
            // Persisting comes first, so if SaveSettingToDB throws, no task is queued. By the time
            // the tasks are built, targets in addList already carry the IDs set by AddTarget.
            this.SaveSettingToDB(addList, chngList, delList);

            /*      TaskManager    */
            TFPerformanceCollectTargetMaking taskMake;
            // One task per target, queued in the order make, modify, delete; an empty list queues
            // nothing.
            foreach (PerformanceCollectTarget target in addList)
            {
                taskMake = new TFPerformanceCollectTargetMaking(target);
                ServiceRegistry.TaskManager.Add(taskMake);
            }
            TFPerformanceCollectTargetModifing taskModify;
            foreach (PerformanceCollectTarget target in chngList)
            {
                taskModify = new TFPerformanceCollectTargetModifing(target);
                ServiceRegistry.TaskManager.Add(taskModify);
            }
            TFPerformanceCollectTargetDeleting taskDelete;
            foreach (PerformanceCollectTarget target in delList)
            {
                taskDelete = new TFPerformanceCollectTargetDeleting(target);
                ServiceRegistry.TaskManager.Add(taskDelete);
            }
        }
        /// <summary>収集情報設定をDBに保存します</summary>
        /// <param name="addTargets">追加する設定</param>
        /// <param name="chgTargets">変更する設定</param>
        /// <param name="delTargets">削除する設定</param>
        private void SaveSettingToDB(List<PerformanceCollectTarget> addTargets, List<PerformanceCollectTarget> chgTargets, List<PerformanceCollectTarget> delTargets)
        {
            // The lock is held across both the transaction and the in-memory update, so readers
            // that lock never see _Targets half applied.
            lock (this)
            {
                try
                {
                    // Writes go in the order adds, changes, deletes, all in one transaction. If
                    // any of them throws, RollbackTransaction runs and the exception is rethrown.
                    // The loops over _Targets below are then not reached, and memory keeps its old
                    // state.
                    this.BeginTransaction();
                    foreach (PerformanceCollectTarget target in addTargets)
                        this.AddTarget(target);

                    foreach (PerformanceCollectTarget target in chgTargets)
                        this.ChangeTarget(target);

                    foreach (PerformanceCollectTarget target in delTargets)
                        this.DeleteTarget(target);
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
                finally
                {
                    this.EndTransaction();
                }
                // Reached only after every write succeeded. Added objects are stored by reference,
                // so the caller's objects become the stored ones.
                foreach (PerformanceCollectTarget target in addTargets)
                    this._Targets.Add(target);

                // Each changed target's ID must already be in _Targets. GetTarget returns null
                // otherwise, and the Set call then throws.
                foreach (PerformanceCollectTarget target in chgTargets)
                    this.GetTarget(target.ID).Set(target);

                // Remove drops the first element equal to the given object. A target not in the
                // list is passed over without error.
                foreach (PerformanceCollectTarget target in delTargets)
                    this._Targets.Remove(target);
            }
        }
        /// <summary>リソース移動により収集情報設定を変更します</summary>
        /// <param name="addTargets">追加する設定</param>
        /// <param name="chgTargets">変更する設定</param>
        /// <param name="delTargets">削除する設定</param>
        public void SaveTargetsForMoveServer(List<PerformanceCollectTarget> addTargets, List<PerformanceCollectTarget> chgTargets, List<PerformanceCollectTarget> delTargets)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.SaveTargetsForMoveServer", true);
                // A null list is replaced by an empty one, so a caller may pass null for any kind
                // of change it does not have.
                if (addTargets == null) addTargets = new List<PerformanceCollectTarget>();
                if (chgTargets == null) chgTargets = new List<PerformanceCollectTarget>();
                if (delTargets == null) delTargets = new List<PerformanceCollectTarget>();

                // There is no catch here: a failed save propagates after the exit trace, and
                // neither the trace dump nor the task below runs.
                this.SaveSettingToDB(addTargets, chgTargets, delTargets);
                /*  トレースに出力   */
                SvPerformanceCollectSettingManager.WriteData();
                // Only the delete list is passed on, with the flag false.
                TFPerformanceCollectSettingChange tf = new TFPerformanceCollectSettingChange(delTargets, false);
                ServiceRegistry.TaskManager.Add(tf);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSetting.SaveTargetsForMoveServer", false);
            }
        }
        /// <summary>指定した収集情報設定を返します</summary>
        /// <param name="targetID">収集設定ID</param>
        /// <returns>収集設定</returns>
        private PerformanceCollectTarget GetTarget(int targetID)
        {
            // Linear scan that returns the first target with the given ID, or null. Callers that
            // already hold the lock can take it again without blocking.
            lock (this)
            {
                foreach (PerformanceCollectTarget target in this._Targets)
                {
                    if (target.ID == targetID) return target;
                }
                return null;
            }
        }
        #endregion

        #region debug

        /// <summary>収集情報設定をトレースに出力します</summary>
        public static void WriteData()
        {
            // Static, so it reads the manager registered in ServiceRegistry rather than any
            // particular instance. Each read of CollectTargets builds a new copy under the lock,
            // and the loop walks a snapshot that later changes do not affect.
            if (ServiceRegistry.CollectSettingManager.CollectTargets == null) return;

            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "-----CollectTargets");
            foreach (PerformanceCollectTarget target in ServiceRegistry.CollectSettingManager.CollectTargets)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, target.DebugString());
            }
            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "-----");
        }

        #endregion

        #region Transaction
        /// <summary>Transactionを開始する</summary>
        private void BeginTransaction()
        {
            // Thin wrappers around the table's transaction calls. The save paths call Begin, then
            // Rollback on error, then End in finally.
            ServiceRegistry.DataBase.PfmCollectTarget.BeginTransaction();
        }
        /// <summary>Transactionを終了する</summary>
        private void EndTransaction()
        {
            ServiceRegistry.DataBase.PfmCollectTarget.CommitTransaction();
        }
        /// <summary>Transactionをrollbackする</summary>
        private void RollbackTransaction()
        {
            ServiceRegistry.DataBase.PfmCollectTarget.RollbackTransaction();
        }
        #endregion

        /// <summary>
        /// Exact match on node ID, node level and performance information ID, returning the first
        /// hit or null. No climbing through SucceedFlag happens here; the public overload does
        /// that.
        /// </summary>
        private PerformanceCollectTarget FindCollectTarget(int nodeID, RmTargetNodeLevel nodeType, int pfminfID)
        {
            lock (this)
            {
                foreach (PerformanceCollectTarget target in this._Targets)
                {
                    if (target.NodeID == nodeID && target.NodeType == nodeType && target.PerformanceInformationID == pfminfID)
                    {
                        return target;
                    }
                }
                return null;
            }
        }

        /// <summary> 指定したノードで対象の設定を返します </summary>
        /// <param name="node">ノード</param>
        /// <param name="pfminfID">パフォーマンス情報定義ID</param>
        /// <returns></returns>
        public PerformanceCollectTarget FindCollectTarget(Node node, int pfminfID)
        {
            // A group or server with SucceedFlag set takes its parent's target, recursively.
            // Example: a flagged server in a flagged group resolves to the root's target for that
            // PI ID. If the group's flag is clear, the server resolves to the group's own target
            // instead. Any other node type returns null.
            if (node is RootNode)
            {
                return FindCollectTarget(node.ID, RmTargetNodeLevel.RootNode, pfminfID);
            }
            else if (node is ServerGroupNode)
            {
                if (((ServerGroupNode)node).SucceedFlag)
                {
                    return FindCollectTarget(node.Parent, pfminfID);
                }
                else
                {
                    return FindCollectTarget(node.ID, RmTargetNodeLevel.ServerGroup, pfminfID);
                }
            }
            else if (node is ServerNode)
            {
                if (((ServerNode)node).SucceedFlag)
                {
                    return FindCollectTarget(node.Parent, pfminfID);
                }
                else
                {
                    return FindCollectTarget(node.ID, RmTargetNodeLevel.Server, pfminfID);
                }
            }
            return null;
        }

        /// <summary> 指定したノードで対象の設定リストを返します </summary>
        /// <param name="node">ノード</param>
        /// <returns></returns>
        public List<PerformanceCollectTarget> FindCollectTargets(Node node)
        {
            // Same climbing rule as FindCollectTarget, but it collects every target at the
            // resolved level. Each pass over CollectTargets works on a fresh copy of the list,
            // though the objects returned are the stored ones. An unknown node type gives an empty
            // list.
            List<PerformanceCollectTarget> targets = new List<PerformanceCollectTarget>();
            if (node is RootNode)
            {
                foreach (PerformanceCollectTarget target in CollectTargets)
                {
                    if (target.NodeID == node.ID && target.NodeType == RmTargetNodeLevel.RootNode)
                    {
                        targets.Add(target);
                    }
                }
            }
            if (node is ServerGroupNode)
            {
                if (((ServerGroupNode)node).SucceedFlag)
                {
                    // The recursion returns the parent's list, so a flagged node shows exactly its
                    // parent's targets and none of its own.
                    targets.AddRange(FindCollectTargets(node.Parent));
                }
                else
                {
                    foreach (PerformanceCollectTarget target in CollectTargets)
                    {
                        if (target.NodeID == node.ID && target.NodeType == RmTargetNodeLevel.ServerGroup)
                        {
                            targets.Add(target);
                        }
                    }
                }
            }
            if (node is ServerNode)
            {
                if (((ServerNode)node).SucceedFlag)
                {
                    targets.AddRange(FindCollectTargets(node.Parent));
                }
                else
                {
                    foreach (PerformanceCollectTarget target in CollectTargets)
                    {
                        if (target.NodeID == node.ID && target.NodeType == RmTargetNodeLevel.Server)
                        {
                            targets.Add(target);
                        }
                    }
                }
            }
            return targets;
        }

        /// <summary> 指定したパフォーマンス情報定義の設定リストを返します </summary>
        /// <param name="pfminf">パフォーマンス情報定義</param>
        /// <returns></returns>
        public List<PerformanceCollectTarget> FindCollectTargets(PerformanceInformation pfminf)
        {
            // Matches on PI ID alone, whatever the node. pfminf.ID is read once per stored target,
            // so a null argument throws unless _Targets is empty.
            List<PerformanceCollectTarget> targets = new List<PerformanceCollectTarget>();

            lock (this)
            {
                foreach (PerformanceCollectTarget target in this._Targets)
                {
                    if (target.PerformanceInformationID == pfminf.ID)
                        targets.Add(target);
                }
            }
            return targets;
        }

        /// <summary>
        /// Rebuilds the PvmFlag targets of groups of targetType that have SysPvFlag set, and of
        /// their servers, from refMonitorSettings, and keeps targets whose PvmFlag is false. It
        /// writes the diff and updates _Targets the way SaveSettingToDB does. The three lists go
        /// back through the out parameters, and no tasks are queued here.
        /// </summary>
        public void SavePvmMonitoringSetting(List<ReflectServerGroupMonitoringSetting> refMonitorSettings, out List<PerformanceCollectTarget> addList, out List<PerformanceCollectTarget> chngList, out List<PerformanceCollectTarget> delList, MonitorResourceType targetType)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSettingManager.SavePvmMonitoringSetting", true);

                // The out lists are created before the lock, so they are assigned on every path
                // that returns normally.
                addList = new List<PerformanceCollectTarget>();
                chngList = new List<PerformanceCollectTarget>();
                delList = new List<PerformanceCollectTarget>();

                // One lock covers reading _Targets, building the diff, the database writes and the
                // in-memory update.
                lock (this)
                {
                    // upperLayerTargets will hold the targets the settings ask for. currentTargets
                    // will hold the stored targets of the same groups and servers.
                    List<PerformanceCollectTarget> upperLayerTargets = new List<PerformanceCollectTarget>();
                    List<PerformanceCollectTarget> currentTargets = new List<PerformanceCollectTarget>();

                    // 取得しているものとは別のコピーから読み取る    
                    Node[] nodes = ((RootNode)ServiceRegistry.Resources.Root.Copy()).Nodes;
                    // Every child of the root is cast to ServerGroupNode, so a child of another
                    // type throws. Only groups of the requested type with SysPvFlag set are
                    // considered.
                    foreach (Node node in nodes)
                    {
                        ServerGroupNode group = (ServerGroupNode)node;
                        if (group.Type == targetType && group.SysPvFlag)
                        {
                            List<ReflectServerMonitoringSetting> serverSettings = null;
                            foreach (ReflectServerGroupMonitoringSetting setting in refMonitorSettings)
                            {
                                //ディスカバリと比較するとき、SPPVMはSPでのグループ名なので、VIOMからはPV_を外しておく
                                if (String.Compare(setting.SysPvmGroupPath, PvmResources.ConvertSysPvGroupName(group.SysPvGroupName), true) == 0)
                                {
                                    // Group paths are compared case-insensitively after
                                    // ConvertSysPvGroupName. If this group's resources are not yet
                                    // made, a setting is skipped when another made group of the
                                    // same type maps to the same path, so one setting is not
                                    // applied to two groups. The continue moves to the next
                                    // setting, not the next group.
                                    if (!group.SysPvMadeFlag)
                                    {
                                        //グループリソースが未生成ならば、反映設定が重複しないよう、現在生成済みのリソースから重複の有無を確認する
                                        bool overlapedSetting = false;
                                        foreach (Node otherNode in nodes)
                                        {
                                            ServerGroupNode otherGroup = (ServerGroupNode)otherNode;
                                            if (otherGroup.Type == targetType && group.ID != otherGroup.ID && otherGroup.SysPvMadeFlag && String.Compare(setting.SysPvmGroupPath, PvmResources.ConvertSysPvGroupName(otherGroup.SysPvGroupName), true) == 0)
                                            {
                                                overlapedSetting = true;
                                                break;
                                            }
                                        }
                                        if (overlapedSetting)
                                        {
                                            continue;
                                        }
                                    }
                                    // The first setting with a matching path and type wins. Its
                                    // Settings become group-level targets, its ChildSettings are
                                    // kept for the servers, and the search stops.
                                    if (setting.Type == group.Type)
                                    {
                                        serverSettings = setting.ChildSettings;
                                        foreach (MonitoringSettingInfo info in setting.Settings)
                                        {
                                            PerformanceCollectTarget newTarget = new PerformanceCollectTarget();
                                            newTarget.NodeID = group.ID;
                                            newTarget.NodeType = RmTargetNodeLevel.ServerGroup;
                                            newTarget.PerformanceInformationID = info.PfminfoId;
                                            newTarget.GatheringTimeSpan = info.GatheringTimeSpan;
                                            newTarget.PvmFlag = info.PvmFlag;
                                            upperLayerTargets.Add(newTarget);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Server-level targets are built only when the matched setting has
                            // child settings. For each server, the first child setting with the
                            // same name and type is used. Server names are compared with ==, which
                            // is case-sensitive, unlike the group path.
                            if (serverSettings != null && serverSettings.Count != 0)
                            {
                                foreach (Node serverNode in group.Nodes)
                                {
                                    ServerNode server = (ServerNode)serverNode;

                                    foreach (ReflectServerMonitoringSetting setting in serverSettings)
                                    {
                                        if (setting.ServerName == server.Name && setting.Type == server.Type)
                                        {
                                            foreach (MonitoringSettingInfo info in setting.Settings)
                                            {
                                                PerformanceCollectTarget newTarget = new PerformanceCollectTarget();
                                                newTarget.NodeID = server.ID;
                                                newTarget.NodeType = RmTargetNodeLevel.Server;
                                                newTarget.PerformanceInformationID = info.PfminfoId;
                                                newTarget.GatheringTimeSpan = info.GatheringTimeSpan;
                                                newTarget.PvmFlag = info.PvmFlag;
                                                upperLayerTargets.Add(newTarget);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Collects the stored targets that belong to a considered group or to a server
                    // in one. A node matches only when the target's NodeType equals Node.GetLevel
                    // of that node's path, so a target at another level with the same ID is not
                    // picked up.
                    foreach (PerformanceCollectTarget target in this._Targets)
                    {
                        foreach (Node node in nodes)
                        {
                            ServerGroupNode group = (ServerGroupNode)node;
                            if (group.Type == targetType && group.SysPvFlag)
                            {
                                foreach (Node serverNode in group.Nodes)
                                {
                                    ServerNode server = (ServerNode)serverNode;
                                    if (target.NodeID == server.ID && target.NodeType == Node.GetLevel(server.Path))
                                    {
                                        currentTargets.Add(target);
                                        break;
                                    }
                                }
                                // The group check runs after the server scan. Breaking here leaves
                                // the group loop once the target has matched the group.
                                if (target.NodeID == group.ID && target.NodeType == Node.GetLevel(group.Path))
                                {
                                    currentTargets.Add(target);
                                    break;
                                }
                            }
                        }
                    }

                    // Every current target with PvmFlag set is first marked for deletion. Targets
                    // with PvmFlag false are never deleted by this method.
                    foreach (PerformanceCollectTarget current in currentTargets)
                    {
                        if (current.PvmFlag)
                        {
                            //PVM情報、かつ現在適用されているもの＝　収集情報の削除
                            delList.Add(current);
                        }
                    }

                    // Every requested target is first marked for addition.
                    foreach (PerformanceCollectTarget upper in upperLayerTargets)
                    {
                        //PVM情報からは追加
                        addList.Add(upper);
                    }

                    //任意は残す
                    foreach (PerformanceCollectTarget upper in upperLayerTargets)
                    {
                        // Pairs a requested target with a current one on node level, node ID and
                        // PI ID, and takes the pair out of both lists. A change is recorded only
                        // when the interval differs and the current target has PvmFlag set.
                        // Example: current server 7, PI 10, 60 s, PvmFlag true, and requested 300
                        // s, gives a change carrying the current ID. If the current PvmFlag is
                        // false, nothing is written and that target stays as it is.
                        foreach (PerformanceCollectTarget current in currentTargets)
                        {
                            if (upper.NodeType == current.NodeType && upper.NodeID == current.NodeID && upper.PerformanceInformationID == current.PerformanceInformationID)
                            {
                                addList.Remove(upper);
                                delList.Remove(current);
                                if (upper.GatheringTimeSpan != current.GatheringTimeSpan && current.PvmFlag)
                                {
                                    // The requested object takes the stored ID, so ChangeTarget
                                    // finds the row and GetTarget finds the object that Set
                                    // updates.
                                    upper.ID = current.ID;
                                    chngList.Add(upper);
                                }
                                break;
                            }
                        }
                    }

                    // Same transaction pattern as SaveSettingToDB: writes go in add, change,
                    // delete order. A failure rolls back and rethrows before _Targets is touched.
                    try
                    {
                        this.BeginTransaction();
                        foreach (PerformanceCollectTarget target in addList)
                            this.AddTarget(target);

                        foreach (PerformanceCollectTarget target in chngList)
                            this.ChangeTarget(target);

                        foreach (PerformanceCollectTarget target in delList)
                            this.DeleteTarget(target);
                    }
                    catch
                    {
                        this.RollbackTransaction();
                        throw;
                    }
                    finally
                    {
                        this.EndTransaction();
                    }
                    // Reached only after all writes succeeded; added objects become stored objects
                    // by reference.
                    foreach (PerformanceCollectTarget target in addList)
                        this._Targets.Add(target);

                    foreach (PerformanceCollectTarget target in chngList)
                        this.GetTarget(target.ID).Set(target);

                    foreach (PerformanceCollectTarget target in delList)
                        this._Targets.Remove(target);
                }
            }
            catch (Exception err)
            {
                // This path also logs the stack trace, using the trace format string, then
                // rethrows. finally dumps the list either way.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString,
                                                   "SvPerformanceCollectSettingManager.SavePvmMonitoringSetting", err.Message, err.StackTrace);
                throw;
            }
            finally
            {
                /*  トレースに出力   */
                WriteData();
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSettingManager.SavePvmMonitoringSetting", false);
            }
        }

        /// <summary>
        /// Queues tasks for add, change and delete lists, passing each task the groups and servers
        /// that chgGroups, addServers and chgServers leave out. It does not write the database or
        /// change _Targets. There is no catch, so an exception propagates after the exit trace.
        /// </summary>
        public void ReflectPvmMonitoringSetting(List<PerformanceCollectTarget> addList, List<PerformanceCollectTarget> chngList, List<PerformanceCollectTarget> delList, List<SvServerGroupNode> chgGroups, List<SvServerNode> addServers, List<SvServerNode> chgServers, Node[] groupNodes)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSettingManager.ReflectPvmMonitoringSetting", true);

                //グループ・サーバ設定変更がない場合の情報取得
                List<ServerNode> unchangedServers;
                List<ServerGroupNode> unchangedServerGroups;
                // Worked out before any task is built, so every task gets the same unchanged
                // lists.
                GetUnchangedGroupAndServers(chgGroups, addServers, chgServers, groupNodes, out unchangedServers, out unchangedServerGroups);

                /*      TaskManager    */
                //ディスカバリ実行中にもTaskが動作するため、実装・メディアの最新状態を取得する     
                ServiceRegistry.Resources.RefreshAllStatus();

                // Make and modify tasks get both unchanged lists; delete tasks get only the
                // unchanged servers.
                TFPerformanceCollectTargetMaking taskMake;
                foreach (PerformanceCollectTarget target in addList)
                {
                    taskMake = new TFPerformanceCollectTargetMaking(target, unchangedServers, unchangedServerGroups);
                    ServiceRegistry.TaskManager.Add(taskMake);
                }

                TFPerformanceCollectTargetModifing taskModify;
                foreach (PerformanceCollectTarget target in chngList)
                {
                    taskModify = new TFPerformanceCollectTargetModifing(target, unchangedServers, unchangedServerGroups);
                    ServiceRegistry.TaskManager.Add(taskModify);
                }
                TFPerformanceCollectTargetDeleting taskDelete;
                foreach (PerformanceCollectTarget target in delList)
                {
                    taskDelete = new TFPerformanceCollectTargetDeleting(target, unchangedServers);
                    ServiceRegistry.TaskManager.Add(taskDelete);
                }

                // Last comes one settings-change task with the delete list and true, the same flag
                // Execute passes.
                TFPerformanceCollectSettingChange tf = new TFPerformanceCollectSettingChange(delList, true);
                ServiceRegistry.TaskManager.Add(tf);
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("SvPerformanceCollectSettingManager.ReflectPvmMonitoringSetting", false);
            }
        }

        /// <summary>
        /// グループ・サーバ設定変更がない場合の情報を取得する
        /// </summary>
        /// <param name="chgGroups">変更グループ</param>
        /// <param name="addServers">追加サーバ</param>
        /// <param name="chgServers">変更サーバ</param>
        /// <param name="groupNodes">セットされているグループ</param>
        /// <param name="unchangedServers">変更がないサーバ</param>
        /// <param name="unchangedServerGroups"> 変更がないグループ</param>
        private void GetUnchangedGroupAndServers(List<SvServerGroupNode> chgGroups, List<SvServerNode> addServers, List<SvServerNode> chgServers, Node[] groupNodes, out List<ServerNode> unchangedServers, out List<ServerGroupNode> unchangedServerGroups)
        {
            //グループ・サーバ設定変更がない場合の情報取得
            unchangedServers = new List<ServerNode>();
            unchangedServerGroups = new List<ServerGroupNode>();
            // Only groups in groupNodes with SysPvFlag set contribute, and entries and their
            // children must be ServerGroupNode and ServerNode or the casts throw. Membership is by
            // ID, and servers of a changed group are still checked one by one. Example: group A
            // (ID 1) holds servers 10 and 11, group B (ID 2) is in chgGroups, and 11 is in
            // addServers. The unchanged groups are then A, and the unchanged servers are 10 plus
            // any of B's servers not listed.
            foreach (Node groupNode in groupNodes)
            {
                ServerGroupNode group = (ServerGroupNode)groupNode;
                if (group.SysPvFlag)
                {
                    bool containsChgGroups = false;
                    foreach (ServerGroupNode chgGroup in chgGroups)
                    {
                        if (group.ID == chgGroup.ID)
                        {
                            containsChgGroups = true;
                            break;
                        }
                    }
                    if (!containsChgGroups)
                    {
                        unchangedServerGroups.Add(group);
                    }

                    foreach (Node serverNode in group.Nodes)
                    {
                        ServerNode server = (ServerNode)serverNode;
                        bool containsChgServer = false;
                        foreach (ServerNode addServer in addServers)
                        {
                            if (addServer.ID == server.ID)
                            {
                                containsChgServer = true;
                                break;
                            }
                        }
                        // A server counts as changed if it is in either list. The second loop runs
                        // even when the first already matched.
                        foreach (ServerNode chgServer in chgServers)
                        {
                            if (chgServer.ID == server.ID)
                            {
                                containsChgServer = true;
                                break;
                            }
                        }
                        if (!containsChgServer)
                        {
                            unchangedServers.Add(server);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counts the targets that FindCollectTargets would return for the node, with the same
        /// climbing through SucceedFlag, without building a list.
        /// </summary>
        public int GetPerformanceCount(Node node)
        {
            int count = 0;
            // Works on an array copy taken without lock(this). Each recursive call for a parent
            // takes its own copy.
            PerformanceCollectTarget[] targets = _Targets.ToArray();
            if (node is RootNode)
            {
                foreach (PerformanceCollectTarget target in targets)
                {
                    if (target.NodeID == node.ID && target.NodeType == RmTargetNodeLevel.RootNode)
                        count++;
                }
            }

            if (node is ServerGroupNode)
            {
                if (((ServerGroupNode)node).SucceedFlag)
                    count += GetPerformanceCount(node.Parent);
                else
                {
                    foreach (PerformanceCollectTarget target in targets)
                    {
                        if (target.NodeID == node.ID && target.NodeType == RmTargetNodeLevel.ServerGroup)
                            count++;
                    }
                }
            }
            if (node is ServerNode)
            {
                if (((ServerNode)node).SucceedFlag)
                    count += GetPerformanceCount(node.Parent);
                else
                {
                    foreach (PerformanceCollectTarget target in targets)
                    {
                        if (target.NodeID == node.ID && target.NodeType == RmTargetNodeLevel.Server)
                            count++;
                    }
                }
            }
            return count;
        }
        /// <summary>Index ID が VM対応のPI定義かの判定(Index ID 11,12,13,14,31-38,71-74,51)
        /// </summary>
        /// <param name="indexID"></param>
        /// <returns>戻り値    VM対応の場合は true</returns>
        private bool IsVMPerfInfo(int indexID)
        {
            // Linear membership test against VMPerfInfoIndexIds; any ID not in the array returns
            // false.
            foreach (int id in VMPerfInfoIndexIds)
            {
                if (indexID == id)
                {
                    return true;
                }
            }
            return false;
        }
        //【監視対象の収集テスト】
        /// <summary>【監視対象の収集テスト】対象PI数取得(Windows OSは、sshのアクセスエラーに対応する)
        /// </summary>
        /// <param name="node">監視対象</param>
        /// <param name="physicalPerfCount">物理サーバのパフォーマンス情報収集対象の数</param>
        /// <param name="pvmPerfCount">pvm情報監視に紐づけのパフォーマンス情報収集対象の数</param>
        /// <param name="vmPerfCount">VMware監視(VMware VMの割り当て物理情報)で有効なPIの数</param>
        /// <param name="windowsSSHPerfCount">SSH自動接続の場合、かつローカルスクリプトでない物理管理対象のSHELL(スクリプト)のPI数</param>
        /// <param name="localScriptPerfCount">ローカルスクリプトの場合、かつ物理管理対象のSHELL(スクリプト)のPI数</param>
        /// <param name="wmiPerfCount">物理管理対象のWQL(スクリプト)のPI数</param>
        public void GetCollectTargetCount(SvServerNode node, ref int physicalPerfCount, ref int pvmPerfCount, ref int vmPerfCount, ref int windowsSSHPerfCount, ref int localScriptPerfCount, ref int wmiPerfCount)
        {
            // The five counters other than physicalPerfCount are only incremented, never reset, so
            // the caller must pass zeros. physicalPerfCount is overwritten at the end.
            // invalidPerfCount is local and only feeds the final subtraction.
            int invalidPerfCount = 0;
            // Targets are resolved with the SucceedFlag climb, so a flagged server is classified
            // by its group's or root's targets.
            List<PerformanceCollectTarget> targets = FindCollectTargets(node);
            int allPerfCount = targets.Count;

            foreach (PerformanceCollectTarget target in targets)
            {
                try
                {
                    // If Find throws, or returns null so that reading Entities throws, the catch
                    // below counts the target as invalid.
                    PerformanceInformation pfmInfo = ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID);
                    if (pfmInfo.Entities.Length < 1)
                    {
                        invalidPerfCount++;      //entity情報がない場合は有効ではない(削除されたPI情報は対象外にする,pfmInfo生成時にtry catchいるの)
                        continue;
                    }
                    //ビルトイン対象
                    if (pfmInfo.Type == PerformanceInformationSettingType.Builtin)
                    {
                        // Builtin PIs are classified by the index ID of their first entity. Every
                        // builtin path ends in continue, so none reaches the entity-count checks
                        // below. The cast throws if the first entity is not builtin, and the catch
                        // counts that as invalid.
                        BuiltinPerformanceInformation builtinPerfInfo = (BuiltinPerformanceInformation)pfmInfo.Entities[0];
                        if (builtinPerfInfo == null)
                        {
                            invalidPerfCount++;      //entity情報がない場合は有効ではない
                            continue;
                        }
                        // VM-set IDs are settled here alone; the later ID rules never see them.
                        if (IsVMPerfInfo(builtinPerfInfo.PerformanceIndexID) == true)
                        {
                            //VMにおけるビルトイン⇒VM監視 対象の物理情報のみを使うので、phyVMServer限定とする
                            if ((node.ServerKind == ServerKind.PhysicalVMServer))
                            {
                                vmPerfCount++;

                            }
                            //VM管理はVMの物理情報対象なので、物理情報件数には含めない
                            else
                            {
                                invalidPerfCount++;      //ビルトインPI（ハイパーバイザとViosのPI定義が区別できないので、名称で対応する）
                            }
                            continue;
                        }
                        //  Windowsにおけるビルトイン⇒ハイパーバイザCPU使用率の対応（視野はflagで潰すように見えるが・・・
                        if (builtinPerfInfo.PerformanceIndexID == 4)
                        {
                            // ID 4 stays in the physical count only on a Server-kind node with
                            // PVMFlag; on any other node it is invalid.
                            if (!((node.PVMFlag) && (node.ServerKind == ServerKind.Server)))
                            {
                                invalidPerfCount++;      //ビルトインPI（ハイパーバイザとViosのPI定義が区別できないので、名称で対応する）
                            }
                        }
                        //  Linuxにおけるビルトイン⇒ハイパーバイザCPU使用率の対応（視野はflagで潰すように見えるが・・・
                        if (builtinPerfInfo.PerformanceIndexID == 62)
                        {
                            // ID 62 is invalid only on Hypervisor or PhysicalHyperVServer nodes
                            // without PVMFlag. On other OS types it stays in the physical count.
                            if ((node.OSType == OSType.Hypervisor) || (node.OSType == OSType.PhysicalHyperVServer))
                            {
                                if (!node.PVMFlag)
                                {
                                    invalidPerfCount++;      //LinuxにおけるハイパーバイザCPU使用率対応
                                }
                            }
                        }
                        //■制御系■ビルトインPI⇒ 003.消費電力の対応
                        if (builtinPerfInfo.PerformanceIndexID == 101)
                        {
                            // ID 101 goes to the pvm count on a Server-kind node with PVMFlag and
                            // is invalid otherwise, so it never stays physical.
                            if ((node.PVMFlag) && (node.ServerKind == ServerKind.Server))
                            {
                                pvmPerfCount++;

                            }
                            else
                            {
                                invalidPerfCount++;      //ビルトインPI（ハイパーバイザとViosのPI定義が区別できないので、名称で対応する）
                            }
                        }
                        //ビルトイン⇒HyperVストレージコントローラ
                        if ((builtinPerfInfo.PerformanceIndexID == 27) || (builtinPerfInfo.PerformanceIndexID == 28))
                        {
                            // IDs 27 and 28 go to the WMI count only on a PhysicalHyperVServer
                            // with EnableCsvMonitoring set in the defaults; otherwise they stay
                            // physical.
                            if ((node.OSType == OSType.PhysicalHyperVServer) && (ServiceRegistry.DefaultData.EnableCsvMonitoring))
                            {
                                wmiPerfCount++;
                            }
                        }
                        //ビルトイン⇒ ☆ＴＣＰ.Extentionの判定をいれないとVMが増加しているが・・　200 ～ 224
                        if ((builtinPerfInfo.PerformanceIndexID >= 200) && (builtinPerfInfo.PerformanceIndexID <= 224))
                        {
                            // IDs 200 through 224, inclusive, go to the pvm count whatever the
                            // node. Builtin IDs that match no rule here stay in the physical
                            // count.
                            pvmPerfCount++;

                        }
                        continue;
                    }
                    //エンティティが2つの場合は、Linux系でLinuxPerformanceInformationの場合 非同期監視(CPU使用率TOP5以下)情報
                    if (pfmInfo.Entities.Length > 1)
                    {
                        // Multi-entity PIs only touch the invalid count. On Linux, VMware or HPUX
                        // nodes, each ForLinux entity with index ID 4 counts as invalid unless the
                        // node is a Server-kind node with PVMFlag. There is no continue, but the
                        // single-entity block's own test then fails, so the target otherwise stays
                        // physical.
                        if ((node.OSType == OSType.Linux) || (node.OSType == OSType.VMware) || (node.OSType == OSType.HPUX))
                        {
                            foreach (PerformanceInformationEntity entity in pfmInfo.Entities)
                            {
                                if (entity.Type == PerformanceInformationEntityType.ForLinux)
                                {
                                    if (((LinuxPerformanceInformation)entity).PerformanceIndexID == 4)
                                    {
                                        if (!((node.PVMFlag) && (node.ServerKind == ServerKind.Server)))
                                        {
                                            invalidPerfCount++;      //Linuxにおける非同期監視(CPU使用率TOP5以下)情報
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //*エンティティ数1
                    if (pfmInfo.Entities.Length == 1)
                    {
                        // A single entity is classified by its class and, for custom PIs, by
                        // provider type.
                        PerformanceInformationEntity entity = pfmInfo.Entities[0];
                        if (entity == null)
                        {
                            invalidPerfCount++;      //ビルトインPI（ハイパーバイザとViosのPI定義が区別できないので、名称で対応する）
                            continue;
                        }
                        if (entity is CustomPerformanceInformation)
                        {
                            // ユーザ定義（ＵＤ）
                            CustomPerformanceInformation customPerfInfo = entity as CustomPerformanceInformation;
                            if (customPerfInfo == null)
                            {
                                invalidPerfCount++;      //ビルトインPI（ハイパーバイザとViosのPI定義が区別できないので、名称で対応する）
                                continue;
                            }
                            // For Shell, the order of checks matters. A local script counts as
                            // local on any node. Otherwise Hypervisor and PhysicalHyperVServer
                            // nodes count it as Windows SSH, Linux nodes keep it physical, and
                            // every other OS type marks it invalid.
                            if (customPerfInfo.ProviderType == ProviderType.Shell)
                            {
                                // SHELL:ローカルスクリプト(sshなし)、SSHのWindowsスクリプト、LinuxスクリプトOS情報
                                // ローカルスクリプト
                                if (customPerfInfo.IsLocalScript() == true)
                                {
                                    localScriptPerfCount++;
                                    continue;
                                }
                                //windowsSSHの場合(ローカルスクリプトでないSHELL(スクリプト)のみ)
                                // Windows&&SSHの場合
                                if ((node.OSType == OSType.Hypervisor) || (node.OSType == OSType.PhysicalHyperVServer))
                                {
                                    windowsSSHPerfCount++;
                                    continue;
                                }
                                // linux対応後loop
                                if (!(node.OSType == OSType.Linux))
                                {
                                    invalidPerfCount++;      //LinusにおけるSHELL(スクリプト)で、validの場合はないのだが・・・
                                    continue;
                                }
                                continue;
                            }
                            // For VimCpm and HttpPerfService on a PhysicalVMServer, the target
                            // counts as VM only when the VM manager type is VMware and
                            // CollectVMPerfInforFromVMware is on; otherwise it is invalid. On
                            // other server kinds it stays physical only on VMware OS nodes.
                            if ((customPerfInfo.ProviderType == ProviderType.VimCpm) || (customPerfInfo.ProviderType == ProviderType.HttpPerfService))
                            {

                                //旧監視と同じロジックとする(at the CPMCollector.cs)
                                if (node.ServerKind == ServerKind.PhysicalVMServer)
                                {
                                    if (node.VMManagerDetail.VMServerType == OSType.VMware)
                                    {
                                        if (ServiceRegistry.DefaultData.CollectVMPerfInforFromVMware)
                                        {
                                            vmPerfCount++;
                                        }
                                        else
                                        {
                                            invalidPerfCount++;
                                        }
                                    }
                                    else
                                    {
                                        invalidPerfCount++;
                                    }
                                    continue;
                                }
                                //非PhyVMも考慮する
                                if (!(node.OSType == OSType.VMware))
                                {
                                    invalidPerfCount++;      //非PhyVmにおけるVMPIで、validの場合はないのだが・・・
                                    continue;
                                }
                                continue;

                            }
                            // ウインドウズじゃない場合はWMI不可とする
                            if (!((node.OSType == OSType.Hypervisor) || (node.OSType == OSType.PhysicalHyperVServer)))
                            {
                                // Any other provider type is valid only on Hypervisor or
                                // PhysicalHyperVServer nodes, where it stays in the physical count
                                // rather than the WMI count.
                                invalidPerfCount++;      //Linusにおける UD:ProviderType.WQL で、validの場合はないのだが・・・
                                continue;
                            }
                        }
                        else
                        {
                            // LinuxスクリプトOS情報(windows,Linux)
                            if ((node.OSType == OSType.Hypervisor) || (node.OSType == OSType.PhysicalHyperVServer))
                            {
                                invalidPerfCount++;      //WindowsッにおけるLinuxスクリプトOS情報で、validの場合はないのだが・・・
                                continue;
                            }
                            // Any non-custom single entity is invalid on Hypervisor and
                            // PhysicalHyperVServer nodes. The as-cast gives null for an entity
                            // that is not LinuxPerformanceInformation; reading its ID then throws,
                            // and the catch counts it as invalid.
                            LinuxPerformanceInformation builtinPerfInfo = entity as LinuxPerformanceInformation;
                            if (builtinPerfInfo.PerformanceIndexID == 4)
                            {
                                // Same ID 4 rule as for builtin PIs.
                                if (!((node.PVMFlag) && (node.ServerKind == ServerKind.Server)))
                                {
                                    invalidPerfCount++;      //Linuxにおける OSの「ハイパーバイザ CPU使用率」情報
                                }
                            }
                        }

                    }
                }
                catch
                {
                    // Any exception while classifying one target counts that target as invalid and
                    // moves on, so one bad definition never stops the count.
                    invalidPerfCount++;      //ビルトインPI（ハイパーバイザとViosのPI定義が区別できないので、名称で対応する）
                    continue;
                }
            }
            // Whatever was not placed in another category is physical. Example: 10 targets, 2 VM,
            // 1 pvm, 0 local, 1 SSH, 3 invalid and 0 WMI give 10 - 2 - 1 - 0 - 1 - 3 - 0 = 3.
            // Counters passed in nonzero are subtracted as well.
            physicalPerfCount = (allPerfCount - vmPerfCount) - pvmPerfCount - localScriptPerfCount - windowsSSHPerfCount - invalidPerfCount - wmiPerfCount;
        }
        //【監視対象の収集テスト】 対象target　消費電力情報があるかどうか
        /// <summary>【監視対象の情報取得含む監視テスト】対象target　消費電力情報があるかどうかの判定</summary>
        /// <param name="node">監視対象</param>        
        /// <returns>戻り値    true:判定あり,false:なし</returns>
        public bool IsHavePowerUsageTarget(SvServerNode node)
        {
            // Uses the same target resolution as GetCollectTargetCount and returns true at the
            // first builtin PI whose first entity has index ID 101, without checking node kind or
            // PVMFlag. Lookup or cast failures skip that target, and no targets at all gives
            // false.
            List<PerformanceCollectTarget> targets = FindCollectTargets(node);
            foreach (PerformanceCollectTarget target in targets)
            {
                try
                {
                    PerformanceInformation pfmInfo = ServiceRegistry.PerformanceSetting.Find(target.PerformanceInformationID);
                    if (pfmInfo.Type == PerformanceInformationSettingType.Builtin)
                    {
                        if (pfmInfo.Entities.Length < 1) continue;      //entity情報がない場合は有効ではない(削除されたPI情報は対象外にする)
                        BuiltinPerformanceInformation builtinPerfInfo = (BuiltinPerformanceInformation)pfmInfo.Entities[0];
                        if (builtinPerfInfo == null) continue;        
                        //消費電力
                        if (builtinPerfInfo.PerformanceIndexID == 101) return true;
                    }
                }
                catch
                {
                    continue;
                }
            }
            return false;
        }
        //【監視対象の収集エラークリア】収集対象が無い場合は、収集エラー状態をクリアする
        /// <summary>【監視対象の収集エラークリア】収集対象が無い場合は、収集エラー状態をクリアする</summary>
        /// <param name="node">監視対象</param>        
        public void ResetAccessError(SvServerNode node)
        {
            // The counters start at zero, which GetCollectTargetCount relies on because it only
            // increments them.
            int physicalPerfCount = 0;
            int pvmPerfCount = 0;
            int vmPerfCount = 0;
            int windowsSSHPerfCount = 0;
            int localScriptPerfCount = 0;
            int wmiPerfCount = 0;

            ServiceRegistry.CollectSettingManager.GetCollectTargetCount(node,ref  physicalPerfCount, ref pvmPerfCount, ref vmPerfCount, ref windowsSSHPerfCount, ref localScriptPerfCount, ref wmiPerfCount);

            // Each error kind is cleared only when the node is flagged for it and no target of the
            // matching category remains. The categories are independent, so SetAccessErrorRecover
            // may run several times in one call. On a node that is not a PhysicalVMServer, the pvm
            // count governs IsPvmTypeError.
            if (node.ServerKind != ServerKind.PhysicalVMServer)
            {
                if (pvmPerfCount == 0 )
                {
                    if (node.IsPvmTypeError)
                    {
                        node.SetAccessErrorRecover();
                        node.IsPvmTypeError = false;
                    }
                }
                if  (windowsSSHPerfCount == 0 ) 
                {
                    if (node.isWindowsSSHAccessError())
                    {
                        node.SetAccessErrorRecover();
                        node.WindowsSSHAccessErrors = 0;
                    }
                }
                if (wmiPerfCount == 0)
                {
                    if (node.isWMIAccessError())
                    {
                        node.SetAccessErrorRecover();
                        node.WindowsWMIAccessErrors = 0;
                    }
                }
                // physicalPerfCount can be 0 while other categories are not, so plain access
                // errors clear even if VM, SSH or WMI targets remain.
                if (physicalPerfCount == 0)
                {
                    if (node.isAccessError())
                    {
                        node.SetAccessErrorRecover();
                        node.AccessErrors = 0;
                    }
                }
            }
            else
            {
                // On a PhysicalVMServer, the VM count governs both IsHostTypeError and
                // IsPvmTypeError, and the pvm count is not consulted. Example: vmPerfCount 0 with
                // IsHostTypeError set clears both flags.
                if (vmPerfCount == 0)
                {
                    if (node.IsHostTypeError || node.IsPvmTypeError)
                    {
                        node.SetAccessErrorRecover();
                        node.IsPvmTypeError = false;
                        node.IsHostTypeError = false;
                    }
                }
                if (windowsSSHPerfCount == 0)
                {
                    if (node.isWindowsSSHAccessError())
                    {
                        node.SetAccessErrorRecover();
                        node.WindowsSSHAccessErrors = 0;
                    }
                }
                if (wmiPerfCount == 0)
                {
                    if (node.isWMIAccessError())
                    {
                        node.SetAccessErrorRecover();
                        node.WindowsWMIAccessErrors = 0;
                    }
                }
                if (physicalPerfCount == 0)
                {
                    if (node.isAccessError())
                    {
                        node.SetAccessErrorRecover();
                        node.AccessErrors = 0;
                    }
                }
            }
        }
        /// <summary>監視テスト　チェックしたノードで対象の設定のサーバノードを返す </summary>
        /// <param name="target">収集情報設定</param>
        /// <returns></returns>
        public List<SvServerNode> GetServerNodesByTarget(PerformanceCollectTarget target)
        {
            // Failures from Find are swallowed, so a node that cannot be found, or whose lookup
            // throws, gives an empty list.
            List<SvServerNode> nodes = new List<SvServerNode>();
            Node node = null;
            try
            {
                node = ServiceRegistry.Resources.Find(target.NodeType, target.NodeID);
            }
            catch
            {
            }
            if (node == null) return nodes;
            // The branch follows the target's stored NodeType. From the root, only groups with
            // SucceedFlag are entered, and only their servers with SucceedFlag are taken: the
            // servers that resolve to the root's targets. A group yields its flagged servers, and
            // a server yields itself whatever its flag. Children must be SvServerNode, or the cast
            // throws uncaught.
            switch (target.NodeType)
            {
                case RmTargetNodeLevel.RootNode:
                    foreach (Node group in ((RootNode)node).Nodes)
                    {
                        if (((ServerGroupNode)group).SucceedFlag)
                        {
                            foreach (Node childNode in ((ServerGroupNode)group).Nodes)
                            {
                                SvServerNode childServerNode = (SvServerNode)childNode;
                                if (childServerNode.SucceedFlag)
                                {
                                    nodes.Add(childServerNode);
                                }
                            }
                        }
                    }
                    break;
                case RmTargetNodeLevel.ServerGroup:
                    foreach (Node childNode in ((ServerGroupNode)node).Nodes)
                    {
                        SvServerNode childServerNode = (SvServerNode)childNode;
                        if (childServerNode.SucceedFlag)
                        {
                            nodes.Add(childServerNode);
                        }
                    }
                    break;
                case RmTargetNodeLevel.Server:
                    nodes.Add((SvServerNode)node);
                    break;
            }
            return nodes;
        }
        /// <summary> 指定したノードでと配下の情報取得対象世設定のノードを全て返す　</summary>
        /// <param name="target">収集情報設定</param>
        /// <returns></returns>
        public List<Node> FindNodes(PerformanceCollectTarget target)
        {
            List<Node> nodes = new List<Node>();
            Node node = null;
            try
            {
                node = ServiceRegistry.Resources.Find(target.NodeType, target.NodeID);
            }
            catch
            {
            }
            if (node == null) return nodes;
            // Unlike GetServerNodesByTarget, the branch is chosen from the found node's path via
            // Node.GetLevel, and the node itself and each flagged group are included too. Example:
            // root with group G flagged (server S1 flagged, S2 not) and group H unflagged gives
            // root, G, S1.
            switch (Node.GetLevel(node.Path))
            {
                case RmTargetNodeLevel.RootNode:
                    nodes.Add(node);
                    foreach (Node group in ((RootNode)node).Nodes)
                    {
                        ServerGroupNode serverGroupNode = (ServerGroupNode)group;
                        if (serverGroupNode.SucceedFlag)
                        {
                            nodes.Add(serverGroupNode);
                            foreach (Node childNode in serverGroupNode.Nodes)
                            {
                                SvServerNode childServerNode = (SvServerNode)childNode;
                                if (childServerNode.SucceedFlag)
                                {
                                    nodes.Add(childServerNode);
                                }
                            }
                        }
                    }
                    break;
                case RmTargetNodeLevel.ServerGroup:
                    nodes.Add(node);
                    foreach (Node childNode in ((ServerGroupNode)node).Nodes)
                    {
                        SvServerNode childServerNode = (SvServerNode)childNode;
                        if (childServerNode.SucceedFlag)
                        {
                            nodes.Add(childServerNode);
                        }
                    }
                    break;
                case RmTargetNodeLevel.Server:
                    nodes.Add((SvServerNode)node);
                    break;
            }
            return nodes;
        }
    }
}
