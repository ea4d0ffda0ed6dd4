/*
 * Keeps the server's threshold settings in memory as two lists: threshold methods, each holding
 * its thresholds, and threshold targets, each binding a method to a node. It mirrors them in the
 * Thre, ThreMethod and ThreTarget tables. Init loads methods, then thresholds, then targets, and
 * drops and deletes rows that fail checks or lose their parent method. Client edits (SetSetting),
 * task notices (Execute) and PVM data (SavePvmThresholdSetting) are each reduced to remove, change
 * and add lists in a ThresholdSettingInfo. These are replayed first on a copy, whose helpers write
 * the tables inside one transaction, and then on the live lists. Access is guarded by lock(this),
 * and the public list properties hand out snapshots.
 */
namespace MireZa.Performance
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;
	using MireZa.Common;

	/// <summary>
	/// 閾値情報クラス。
	/// </summary>
	[Serializable]
	public class ThresholdSetting : MarshalByRefObject, TaskExecuter, ThresholdSettingInterface
	{
		/// <summary>
		/// 閾値対象情報配列。
		/// </summary>
		private ArrayList _ThresholdTargets;

		/// <summary>
		/// 閾値方式情報配列。
		/// </summary>
		private ArrayList _ThresholdMethods;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public ThresholdSetting()
		{
			// Both lists start empty; Init fills them from the database, and SettingErrorCheck
			// replaces them on a scratch instance with the client's own lists.
			_ThresholdTargets = new ArrayList();
			_ThresholdMethods = new ArrayList();
		}

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public void Init()
		{
			DataTable dt_thremthd;
			DataTable dt_thre;
			DataTable dt_thretarget;
			ThresholdMethod thremthd;
			Threshold thre;
			ThresholdMethod thremthdTbl;
			ThresholdTarget thretarget;
			// Collects DataRows that fail their checks; they are deleted only after each table's
			// loop finishes, and that table's Update then writes the deletions.
			ArrayList wkDelArray;

			try
			{
				// WriteTrace with true marks entry; the matching call with false sits in the
				// finally block, so exit is traced even when loading fails.
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.Init", true);

				// One transaction spans all three tables: a failure that escapes the per-row
				// handlers reaches the outer catch, which rolls back and rethrows, and the finally
				// block then calls EndTransaction either way.
				BeginTransaction();

				wkDelArray = new ArrayList();

				//ThreMethodテーブル処理
				dt_thremthd = ServiceRegistry.DataBase.ThreMethod.GetTable();
				// Methods must be loaded first, because threshold rows and target rows both find
				// their parent through GetMethod, which searches _ThresholdMethods.
				foreach(DataRow dr_thremthd in dt_thremthd.Rows)
				{
					thremthd = new ThresholdMethod();
					thremthd.ID = (int)dr_thremthd["MethodID"];
					thremthd.MethodName = (string)dr_thremthd["MethodName"];
					// Column values are unboxed with direct casts, so each column must hold
					// exactly the boxed type expected (int, or Guid for PVMGroupID); a boxed int
					// unboxes to an enum only when the enum's underlying type is int.
					thremthd.StatMethod = (StatisticalMethod)dr_thremthd["StatisticalMethod"];
					thremthd.CheckCount = (int)dr_thremthd["CheckCount"];
					thremthd.OverCount = (int)dr_thremthd["OverCount"];
					// Only a stored 1 counts as true; 0 and any other value give false.
					thremthd.RenotifyFlag = ((int)dr_thremthd["RenoticeFlag"] == 1);
					thremthd.IntervalCount = (int)dr_thremthd["IntervalCount"];
					//PVM対応
					thremthd.PVMGroupID = (System.Guid)dr_thremthd["PVMGroupID"];
					// The inner try isolates each row: a missing counter, a failed ErrorCheck or a
					// duplicate name removes just this method instead of aborting Init.
					try
					{
						// 閾値方式取得処理
						thremthd.PerformanceInformation = ServiceRegistry.PerformanceSetting.Find((int)dr_thremthd["CounterID"]);
						// MethodErrorCheck compares against methods already accepted, so when two
						// rows share a name the one read first is kept and the later one is
						// dropped and its row deleted.
						thremthd.ErrorCheck();

						// チェック処理
						MethodErrorCheck(thremthd);
					}
					catch(Exception ex)
					{
						// Each rejected method is logged as a warning and reported with
						// notification 26 before its row is queued for deletion.
						ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,
							"ThresholdSetting.Init", ex.Message );
						ServiceRegistry.Service.Notify(26, ex.Message, String.Format(RmServer.ErrCancelIllegalMethod));
						// 処理対象から除く
						wkDelArray.Add(dr_thremthd);
						// continue skips the Add below, so a rejected method never enters
						// _ThresholdMethods and its thresholds and targets later fail their
						// GetMethod lookup as well.
						continue;
					}
					_ThresholdMethods.Add(thremthd);
				}

				foreach(DataRow dr_thremthd in wkDelArray)
				{
					dr_thremthd.Delete();
				}
				// The rows deleted just above reach the ThreMethod table through this Update.
				ServiceRegistry.DataBase.ThreMethod.Update(); // Update内部でAcceptChangesしてるんで、下記の様にwkDelArray.Clear()はしない
				wkDelArray = new ArrayList();	// 新規作成

				//Thre テーブル処理
				dt_thre = ServiceRegistry.DataBase.Thre.GetTable();
				foreach(DataRow dr_thre in dt_thre.Rows)
				{
					// Each Thre row becomes a Threshold hung on its method's Thresholds list; no
					// separate list of thresholds is kept.
					thre = new Threshold();

					//THREテーブル
					thre.ID = (int)dr_thre["ThresholdID"];
					thre.CheckDir = (CheckDirection)dr_thre["CheckDirection"];
					thre.ErrorLevel = (ErrorLevel)dr_thre["ErrorLevel"];
					// ThresholdValue is unboxed as float, so the column must hold a System.Single;
					// any other boxed type throws here and aborts the whole load through the outer
					// catch.
					thre.Value = (float)dr_thre["ThresholdValue"];
					thre.NoticeToPVMFlag = ((int)dr_thre["NoticeToPVMFlag"] == 1);
					if ( thre.NoticeToPVMFlag == true )
					{
						// With the flag on, both stored PVM IDs are read as int, converted to
						// UInt32 and decoded by NoticeDivision; with it off, both divisions become
						// NotDefined with 0 and the ID columns are not read.
						thre.NoticeDivision = NoticeDivision.ConvertToNoticeDivision((UInt32)((int)dr_thre["NoticeToPVMID"]));
						thre.RecoverDivision = NoticeDivision.ConvertToNoticeDivision((UInt32)((int)dr_thre["RecoverNoticeToPVMID"]));
					}
					else
					{
						thre.NoticeDivision = new NoticeDivision(0, NoticeType.NotDefined);
						thre.RecoverDivision = new NoticeDivision(0, NoticeType.NotDefined);
					}
					//PVM通知を行わない設定でもNoticeToPVMFlagはtrue
					thre.NoticeToPVMFlag = true;
					thre.MessageShowFlag = ((int)dr_thre["MessageShowFlag"] == 1);
					//閾値条件を取得
					thremthdTbl = GetMethod((int)dr_thre["MethodID"]);
					// GetMethod returns null and logs a warning for a MethodID with no accepted
					// method, including methods rejected above, so such threshold rows are
					// deleted.
					if(thremthdTbl == null)
					{
						wkDelArray.Add(dr_thre);
						continue;
					}

					// Attached to the method object already in _ThresholdMethods, so the second
					// check below sees each method with its full threshold set.
					thremthdTbl.Thresholds.Add(thre);
				}

				foreach(DataRow dr_thre in wkDelArray)
				{
					dr_thre.Delete();
				}
				ServiceRegistry.DataBase.Thre.Update(); // Update内部でAcceptChangesしてるんで、下記の様にwkDelArray.Clear()はしない
				wkDelArray = new ArrayList();	// 新規作成

				ArrayList wkList = new ArrayList();

				//再度エラーチェックします（閾値を設定する前にエラーチェックを行っているので）
				foreach(ThresholdMethod mthd in _ThresholdMethods)
				{
					try
					{
						// Failures are only collected here; removing them inside this loop would
						// change the list being enumerated.
						mthd.ErrorCheck();
					}
					catch(Exception ex)
					{
						ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,
							"ThresholdSetting.Init", ex.Message );
						ServiceRegistry.Service.Notify(26, ex.Message, String.Format(RmServer.ErrCancelIllegalMethod));
						wkList.Add(mthd);
					}
				}

				// 不正な閾値方式を除く
				foreach(ThresholdMethod mthd in wkList)
				{
					// Removal runs after the loop because changing an ArrayList while it is
					// enumerated makes its enumerator throw. RemoveMethod deletes the method's
					// Thre and ThreMethod rows and drops it from the list; no targets are loaded
					// yet that could refer to it.
					RemoveMethod(mthd);
				}

				wkDelArray = new ArrayList();	// 新規作成

				//Threshold Target テーブル処理
				dt_thretarget = ServiceRegistry.DataBase.ThreTarget.GetTable();
				// Targets come last so each can be bound to an already accepted method.
				foreach(DataRow dr_thretarget in dt_thretarget.Rows)
				{
					thretarget = new ThresholdTarget();
					thretarget.NodeType = (TargetNodeType)dr_thretarget["TargetNodeType"];
					thretarget.NodeID = (int)dr_thretarget["NodeID"];
					// GroupAll and GroupIndividual both map to the Group level and Server to the
					// Server level. The continue in default leaves the switch and moves to the
					// next row, so rows of any other node type are skipped but, unlike rejected
					// rows, are not deleted.
					switch ( (int)thretarget.NodeType )
					{
						case (int)TargetNodeType.GroupAll: // 静的サーバグループの場合
							thretarget.NodeLevel = RmTargetNodeLevel.Group;
							break;
						case (int)TargetNodeType.Server:
							thretarget.NodeLevel = RmTargetNodeLevel.Server;
							break;
						case (int)TargetNodeType.GroupIndividual:	//サーバーグループの場合
							thretarget.NodeLevel = RmTargetNodeLevel.Group;
							break;
						default:
							// それ以外は処理対象外
							continue;
					}
					thretarget.ID = (int)dr_thretarget["TargetID"];

					try
					{
						//閾値方式を取得します。
						thretarget.Method = this.GetMethod((int)dr_thretarget["MethodID"]);
						// A missing method throws here so the shared catch below handles it like
						// any other invalid target, deleting the row.
						if(thretarget.Method == null)
						{
							throw new SvThresholdSettingException(String.Format(RmServer.ErrThresholdMethodNotExist));
						}

						//閾値対象の情報をセットします。
						thretarget.NodeName = ServiceRegistry.Resources.Find(
							thretarget.NodeLevel, thretarget.NodeID).Name;
						

						//チェック処理
						thretarget.ErrorCheck();
						// A node that cannot be found or named also fails into the catch.
						// TargetErrorCheck scans only targets accepted so far, so of two
						// overlapping rows the one read first survives.
						this.TargetErrorCheck(thretarget);
					}
					catch(Exception ex)
					{
						ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,
							"ThresholdSetting.Init", ex.Message );
						// Logged and reported with notification 26 and the target-cancel message,
						// then the row is queued for deletion.
						ServiceRegistry.Service.Notify(26, ex.Message, String.Format(RmServer.ErrCancelIllegalTarget));
						// 処理対象から除く
						wkDelArray.Add(dr_thretarget);
						continue;
					}

					_ThresholdTargets.Add(thretarget);
				}

				//エラーになった閾値対象を削除
				foreach(DataRow dr_thretarget in wkDelArray)
				{
					dr_thretarget.Delete();
				}

				// Writes the deletions of rejected target rows; rows skipped for their node type
				// stay in the table untouched.
				ServiceRegistry.DataBase.ThreTarget.Update(); // Update内部でAcceptChangesしてるんで、下記の様にwkDelArray.Clear()はしない
			}
			catch(Exception ex)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Warning, 
					RmServer.LoggingWarningMessageFormatString, 
					"ThresholdSetting.Init", ex.Message );
				// Notification 14 reports a failure that escaped the per-row handlers; entries
				// already added to the lists are not cleared before the rethrow.
				ServiceRegistry.Service.Notify(14, ex.Message);
				RollbackTransaction();
				throw;
			}
			finally
			{
				// EndTransaction commits all three tables; after a failure it runs right after
				// RollbackTransaction.
				EndTransaction();

				ServiceRegistry.Service.WriteTrace("ThresholdSetting.Init", false);
			}
		}

		/// <summary>
		/// 閾値対象の一覧を取得します。
		/// </summary>
		public ArrayList ThresholdTargets
		{
			// Copies the references into a new ArrayList under the lock, so callers can enumerate
			// or keep the result while the live list changes; the ThresholdTarget objects
			// themselves are shared with the live list.
			get
			{
				ArrayList list = new ArrayList();
				lock(this)
				{
					foreach(ThresholdTarget trg in _ThresholdTargets)
					{
						list.Add(trg);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// 閾値方式の一覧を取得します。
		/// </summary>
		public ArrayList ThresholdMethods
		{
			// Same snapshot pattern as ThresholdTargets, for the methods.
			get
			{
				ArrayList list = new ArrayList();
				lock(this)
				{
					foreach(ThresholdMethod mthd in _ThresholdMethods)
					{
						list.Add(mthd);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// 閾値情報の複製を作成します。
		/// </summary>
		/// <returns>複製した閾値情報</returns>
		private ThresholdSetting Copy()
		{
			// Builds the working copy used for the transactional pass in ApplySetting and
			// SavePvmThresholdSetting: methods go through Copy, and each copied target is relinked
			// by ID to the clone's method, so the clone's helpers search and edit the clone's own
			// lists.
			ThresholdSetting clone = new ThresholdSetting();
			lock(this)
			{
				foreach(ThresholdMethod mthd in _ThresholdMethods)
				{
					clone._ThresholdMethods.Add(mthd.Copy());
				}
				foreach(ThresholdTarget trg in _ThresholdTargets)
				{
					ThresholdTarget copyTrg = trg.Copy();
					// If no clone method has this ID, GetMethod logs a warning and the copied
					// target gets a null Method.
					copyTrg.Method = clone.GetMethod(trg.Method.ID);
					clone._ThresholdTargets.Add(copyTrg);
				}
			}
			return clone;
		}

		/// <summary>
		/// 閾値情報に関するタスクを実行します。
		/// </summary>
		/// <param name="ti">タスク情報</param>
		/// <exception cref="System.Exception">処理失敗</exception>
		public void Execute(TaskInformation ti)
		{
			// The cast throws InvalidCastException for any TaskInformation that is not a
			// TIThresholdSetting. The task's exact type, deleting or modifying, decides below
			// which lists each match goes to.
			TIThresholdSetting targetTI = (TIThresholdSetting)ti;
			// setinfo is filled under the lock but applied after it is released; ApplySetting
			// takes the lock again itself.
			ThresholdSettingInfo setinfo = new ThresholdSettingInfo();
			ArrayList wkList;

			lock(this)
			{
				// Node, PerformanceInformation and Target are checked in turn and may all
				// contribute; any early return skips the remaining checks, ApplySetting, WriteData
				// and the settings-change task.
				if(targetTI.Node != null)
				{
					//ノード
					RmTargetNodeLevel nodeLevel = RmTargetNodeLevel.Region;
					// Types are compared exactly with GetType, so only these four node classes are
					// handled; any other node, a subclass of them included, ends the task with no
					// change.
					if(targetTI.Node.GetType() == typeof(SvServerGroupNode) || targetTI.Node.GetType() == typeof(ServerGroupNode))
					{
						nodeLevel = RmTargetNodeLevel.Group;
					}
					else if(targetTI.Node.GetType() == typeof(SvServerNode) || targetTI.Node.GetType() == typeof(ServerNode))
					{
						nodeLevel = RmTargetNodeLevel.Server;
					}
					else
					{
						return;
					}

					wkList = new ArrayList();

					//変更・削除するノード
					foreach(ThresholdTarget trg in _ThresholdTargets)
					{
						// A target matches only when both its ID and its level equal the node's,
						// so a group and a server sharing a number are told apart.
						if(trg.NodeID == targetTI.Node.ID && trg.NodeLevel == nodeLevel )
						{
							wkList.Add(trg);
						}
					}

					//ノードがグループだったら、その下のサーバーも探す
					if(nodeLevel == RmTargetNodeLevel.Group)
					{
						// For a group, server-level targets whose node is a direct child of the
						// group are added too; the break stops at the first matching child, so
						// this pass adds each target once.
						foreach(ThresholdTarget trg in this._ThresholdTargets)
						{
							if(trg.NodeLevel == RmTargetNodeLevel.Server)
							{
								foreach(Node n in ((ServerGroupNode)targetTI.Node).Nodes)
								{
									if(trg.NodeID == n.ID)
									{
										wkList.Add(trg);
										break;
									}
								}
							}
						}
					}

					//変更・削除対象がなければ、いろいろと処理を抜ける。
					if(wkList.Count == 0)
					{
						return;
					}

					//変更・削除対象をセットする。
					foreach(ThresholdTarget trg in wkList)
					{
						// Both tests use the exact type of ti, so a task of any other subclass
						// adds nothing here.
						if(ti.GetType() == typeof(TIThresholdSettingDeleting))
						{
							setinfo.RemoveTargets.Add(trg);
						}
						if(ti.GetType() == typeof(TIThresholdSettingModifing))
						{
							setinfo.ChangeTargets.Add(trg);
						}
					}
				}
				// Counter branch: methods whose PerformanceInformation ID equals the task's are
				// gathered, which reads PerformanceInformation on every method.
				if(targetTI.PerformanceInformation != null)
				{
					//パフォーマンス情報
					wkList = new ArrayList();

					//変更・削除する閾値方式。
					foreach(MireZa.Performance.ThresholdMethod mthd in _ThresholdMethods)
					{
						if(mthd.PerformanceInformation.ID == targetTI.PerformanceInformation.ID)
						{
							wkList.Add(mthd);
						}
					}

					//変更・削除対象がなければ、いろいろと処理を抜ける。
					if(wkList.Count == 0)
					{
						return;
					}

					//変更・削除する閾値方式を確定。
					foreach(MireZa.Performance.ThresholdMethod mthd in wkList)
					{
						// Deleting a counter removes each matching method together with every
						// target that uses it; modifying queues the method and its targets as
						// changes instead.
						if(ti.GetType() == typeof(TIThresholdSettingDeleting))
						{
							setinfo.RemoveMethods.Add(mthd);
							//パフォーマンス情報を削除する閾値方式を閾値対象を取得し追加
							foreach(ThresholdTarget trg in _ThresholdTargets)
							{
								if(trg.Method.ID == mthd.ID)
								{
									setinfo.RemoveTargets.Add(trg);
								}
							}
						}
						if(ti.GetType() == typeof(TIThresholdSettingModifing))
						{
							setinfo.ChangeMethods.Add(mthd);
							//パフォーマンス情報を変更する閾値方式を閾値対象を取得し追加
							foreach(ThresholdTarget trg in _ThresholdTargets)
							{
								if(trg.Method.ID == mthd.ID)
								{
									setinfo.ChangeTargets.Add(trg);
								}
							}
						}
					}
				}
				// A directly given target is honoured only for deletion; any other task type
				// returns here and drops whatever the earlier branches collected.
				if(targetTI.Target != null)
				{
					//変更・削除されるの閾値対象
					if(ti.GetType() == typeof(TIThresholdSettingDeleting))
					{
						setinfo.RemoveTargets.Add(targetTI.Target);
					}
					else
					{
						return;
					}
				}
			}

			// ApplySetting persists the lists and queues the per-target tasks; WriteData then
			// dumps the result at verbose level, and the settings-change task is queued last.
			ApplySetting(setinfo);

			WriteData();

			//閾値対象の新規タスクを起動。
			TFThresholdSettingChange tfTSC = new TFThresholdSettingChange();
			ServiceRegistry.TaskManager.Add(tfTSC);
		}

		/// <summary>
		/// 閾値情報を設定する
		/// </summary>
		/// <param name="clSetting">閾値情報<see cref="ClientThresholdSetting"/></param>
		/// <exception cref="SvThresholdSettingException"></exception>
		public void SetSetting(Object clSetting)
		{
			// WriteData sits in the finally block, so the current settings are dumped even when
			// validation or applying fails.
			try
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.SetSetting", true);

				ClientThresholdSetting clientThresholdSetting = (ClientThresholdSetting)clSetting;
				ThresholdSettingInfo setinfo = new ThresholdSettingInfo();

				lock(this)
				{
					// Validation runs before any diffing; if it throws, nothing has been written
					// yet, so the lists and tables stay as they were.
					SettingErrorCheck(clientThresholdSetting);

					//変更確認処理

					//既存の閾値対象は、追加・変更・削除に
					//閾値対象は、いったん削除扱いに入れとく
					foreach(ThresholdTarget trg in this._ThresholdTargets)
					{
						// The diff pairs current and client entries by ID. For example, current
						// targets 1 and 2 with client targets 2 and 3 first give remove {1,2} and
						// add {2,3}. The pair with ID 2 leaves both, giving remove {1} and add
						// {3}, and the client's 2 joins ChangeTargets only when Check reports a
						// difference.
						setinfo.RemoveTargets.Add(trg);
					}

					//入力された閾値対象は、いったん追加扱いに入れとく
					foreach(ThresholdTarget trg in clientThresholdSetting.ClientThresholdTargets)
					{
						setinfo.AddTargets.Add(trg);
					}
				
					//本来対象の閾値対象と、入力された閾値対象が一致していれば、
					//追加・削除扱いから外す
					foreach(ThresholdTarget target1 in this._ThresholdTargets)
					{
						foreach(ThresholdTarget target2 in clientThresholdSetting.ClientThresholdTargets)
						{
							if(target1.ID == target2.ID)
							{
								//追加・削除から外す
								setinfo.RemoveTargets.Remove(target1);
								setinfo.AddTargets.Remove(target2);

								//閾値対象が変更されているかチェック
								if(!target1.Check(target2))
								{
									setinfo.ChangeTargets.Add(target2);
								}
							}
						}
					}

					//既存の閾値方式情報は、追加・変更・削除に
					//閾値方式は、いったん削除扱いに入れとく
					foreach(ThresholdMethod mthd in _ThresholdMethods)
					{
						// Methods are diffed the same way by ID, and Check decides whether a
						// matched pair becomes a change.
						setinfo.RemoveMethods.Add(mthd);
					}

					//入力された閾値方式は、いったん追加扱いに入れとく
					foreach(ThresholdMethod mthd in clientThresholdSetting.ClientThresholdMethods)
					{
						setinfo.AddMethods.Add(mthd);
					}
				
					//本来対象の閾値方式と、入力された閾値方式が一致していれば、
					//追加・削除扱いから外す
					foreach(ThresholdMethod mthd1 in _ThresholdMethods)
					{
						foreach(ThresholdMethod mthd2 in clientThresholdSetting.ClientThresholdMethods)
						{
							if(mthd1.ID == mthd2.ID)
							{
								//追加・削除から外す
								setinfo.RemoveMethods.Remove(mthd1);
								setinfo.AddMethods.Remove(mthd2);

								//閾値方式が変更されているかチェック
								if(!mthd1.Check(mthd2))
								{
									setinfo.ChangeMethods.Add(mthd2);
								}
							}
						}
					}

				}
				// Runs after the lock is released; ApplySetting retakes it and does the database
				// work on a copy before touching the live lists.
				this.ApplySetting(setinfo);

				TFThresholdSettingChange tfTSC = new TFThresholdSettingChange();
				// The settings-change task and notification 57 follow only a successful apply; an
				// exception skips both but not WriteData.
				ServiceRegistry.TaskManager.Add(tfTSC);

				// 閾値方式/閾値対象を変更(削除)したときの通知
				ServiceRegistry.Service.Notify(57, null, new Object[]{});

			}
			finally
			{
				WriteData();

				ServiceRegistry.Service.WriteTrace("ThresholdSetting.SetSetting", false);
			}
		}

		/// <summary>
		/// PVM連携用の閾値情報を設定する
		/// </summary>
		/// <param name="refThresholdSettings">VM用の閾値情報</param>
		/// <param name="refServerThresholdSettings">VMホスト用の閾値情報</param>
		/// <param name="setInfo">変更情報</param>
		/// <param name="targetType">Node対象の種類</param>
		public void SavePvmThresholdSetting(List<PvmThresholdSetting> refThresholdSettings, List<PvmHostThresholdSetting> refServerThresholdSettings
			, out ThresholdSettingInfo setInfo, MonitorResourceType targetType)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.SavePvmThresholdSetting", true);

				// setInfo collects the remove, change and add lists applied below and is handed
				// back through the out parameter.
				setInfo = new ThresholdSettingInfo();

				// lock(this) is re-entrant for the same thread, so the ThresholdTargets property,
				// GetMethod and the clone's helpers can take it again inside this block.
				lock(this)
				{
					//現在保持している閾値情報を取得
					Node[] currentGroupNodes = ((RootNode)ServiceRegistry.Resources.Root.Copy()).Nodes;
					// Holds copies of methods that reach a system-PV group of targetType through a
					// group-level target, with PVMGroupID taken from the group; later steps use it
					// to restore PVMGroupID on methods before comparing them.
					ArrayList currentGroupMethodList = new ArrayList();

					foreach (ThresholdTarget target in this.ThresholdTargets)
					{
						// Only methods that RmString.IsPvmThreMethodCheck accepts take part; every
						// other target and method stays out of the lists built here.
						if (RmString.IsPvmThreMethodCheck(target.Method.MethodName, target.Method.PVMGroupID)
							== false)
						{
							continue;
						}
						// The foreach casts each root child to ServerGroupNode; only system-PV
						// groups of targetType are matched against group-level targets.
						foreach (ServerGroupNode group in currentGroupNodes)
						{
							if (group.SysPvFlag == true && group.Type == targetType)
							{
								if (target.NodeID == group.ID
									&& target.NodeLevel == RmTargetNodeLevel.Group)
								{
									// A copy whose PVMGroupID is already set is not added; either
									// break leaves the group loop, so each target contributes at
									// most one entry.
									ThresholdMethod method = this.GetMethod(target.Method.ID).Copy();

									//PVM対象であればPVMグループIDを確認
									if (method.PVMGroupID == Guid.Empty)
									{
										method.PVMGroupID = group.PvmGroupIdentifier;
									}
									else
									{
										break;
									}

									currentGroupMethodList.Add(method);
									break;
								}
							}
						}

					}

					//PVMの閾値情報のみを取得
					foreach (ThresholdMethod method in this._ThresholdMethods)
					{
						// Each PVM method is queued for removal unless its node has the wrong
						// type; matches with incoming methods take it back out below.
						if (RmString.IsPvmThreMethodCheck(method.MethodName, method.PVMGroupID) == false)
						{
							continue;
						}

						Node targetNode = null;
						// The first target using the method supplies its node; a failed lookup
						// also ends the search and leaves targetNode null.
						foreach(ThresholdTarget thrTarget in this._ThresholdTargets)
						{
							if (thrTarget.Method.ID == method.ID)
							{
								try
								{
									targetNode = ServiceRegistry.Resources.Find(thrTarget.NodeLevel, thrTarget.NodeID);
									break;
								}
								catch
								{
									break;
								}
							}
						}

						// With no node found, the method is queued for removal whatever targetType
						// is; only a found node of another type keeps it out.
						if (targetNode != null)
						{
							// VM accepts VM and UnkonwDomU nodes, VMHost accepts VMHost and
							// UnknownDom0, and any other targetType goes through CheckTargetType.
							if (targetType == MonitorResourceType.VM)
							{
								if ((targetNode.Type != MonitorResourceType.VM) &&
									(targetNode.Type != MonitorResourceType.UnkonwDomU))
								{
									continue;
								}
							}
							else if (targetType == MonitorResourceType.VMHost)
							{
								if ((targetNode.Type != MonitorResourceType.VMHost) &&
									(targetNode.Type != MonitorResourceType.UnknownDom0))
								{
									continue;
								}
							}
							else
							{
								if (!CheckTargetType(targetType, targetNode))
								{
									continue;
								}
							}
						}

						setInfo.RemoveMethods.Add(method);
					}

					// Snapshot of the removal candidates, so the loops below can take entries out
					// of setInfo.RemoveMethods without enumerating the list they change.
					ArrayList targetMethodList = new ArrayList();
					foreach (ThresholdMethod method in setInfo.RemoveMethods)
					{
						targetMethodList.Add(method);
					}

					//更新情報に更新対象のPVM情報を追加
					ArrayList thresholdSettings = new ArrayList();
					// Methods from the VM and host settings are pooled; all start as additions and
					// are matched against the candidates below.
					foreach (PvmThresholdSetting pvmSetting in refThresholdSettings)
					{
						thresholdSettings.AddRange(pvmSetting.ThresholdMethods);
					}
					foreach (PvmHostThresholdSetting pvmSetting in refServerThresholdSettings)
					{
						thresholdSettings.AddRange(pvmSetting.ThresholdMethods);
					}
					foreach (ThresholdMethod method in thresholdSettings)
					{
						setInfo.AddMethods.Add(method);
					}

					//サーバグループ幅方式が存在していて、追加対象設定が存在していれば
					//削除対象からはずす
					foreach (ThresholdMethod targetMethod in targetMethodList)
					{
						// Every candidate is compared with every incoming method. The
						// currentGroupMethodList lookup first sets the candidate's PVMGroupID, and
						// the candidate is the live method object, so that assignment changes it
						// in place.
						foreach (ThresholdMethod thresMethod in thresholdSettings)
						{
							ThresholdMethod methodData = null;
							foreach (ThresholdMethod groupMethod in currentGroupMethodList)
							{
								if (groupMethod.ID == targetMethod.ID)
								{
									methodData = groupMethod;
									break;
								}
							}
							if (methodData != null)
							{
								targetMethod.PVMGroupID = methodData.PVMGroupID;
							}

							if (targetMethod.IsSameThresholdMethod(thresMethod))
							{
								// A match also needs an existing target of this method with the
								// incoming method's NodeType; incoming entries are cast to
								// PvmThresholdMethod for that test.
								foreach (ThresholdTarget methodTarget in this._ThresholdTargets)
								{
									if (methodTarget.Method.ID == targetMethod.ID
										&& methodTarget.NodeType ==
											((PvmThresholdMethod)thresMethod).NodeType)
									{
										// The incoming method takes over the existing ID, so it is
										// handled as an update of that method rather than a new
										// row.
										thresMethod.ID = targetMethod.ID;

										//PVMで通知設定変更時、通知回数などの内容を変更しないように修正する。
										if (RmString.PvmThreMethodCheck(thresMethod.MethodName) == true)
										{
											thresMethod.CheckCount = targetMethod.CheckCount;
											thresMethod.OverCount = targetMethod.OverCount;
											thresMethod.IntervalCount = targetMethod.IntervalCount;
											thresMethod.RenotifyFlag = targetMethod.RenotifyFlag;
										}
										//変更情報にPVM方式が既に定義してあるものは更新対象から除去
										//削除対象からも除去
										setInfo.RemoveMethods.Remove(targetMethod);
										setInfo.AddMethods.Remove(thresMethod);

										//閾値方式が変更されているかチェック
										if (!targetMethod.Check(thresMethod))
										{
											setInfo.ChangeMethods.Add(thresMethod);
										}
									}
								}
							}
						}
					}

					//現在保持している閾値対象を取得
					foreach (ThresholdTarget target in this._ThresholdTargets)
					{
						// Every PVM target is a removal candidate unless its node is found with
						// another type; a failed node lookup is swallowed and the target stays a
						// candidate.
						if (RmString.IsPvmThreMethodCheck(target.Method.MethodName, target.Method.PVMGroupID)
							== false)
						{
							continue;
						}

						Node targetNode = null;
						try
						{
							targetNode = ServiceRegistry.Resources.Find(target.NodeLevel, target.NodeID);
						}
						catch
						{
						}
						if (targetNode != null)
						{
							if (targetType == MonitorResourceType.VM)
							{
								if ((targetNode.Type != MonitorResourceType.VM) &&
									(targetNode.Type != MonitorResourceType.UnkonwDomU))
								{
									continue;
								}
							}
							else if (targetType == MonitorResourceType.VMHost)
							{
								if ((targetNode.Type != MonitorResourceType.VMHost) &&
									(targetNode.Type != MonitorResourceType.UnknownDom0))
								{
									continue;
								}
							}
							else
							{
								if (!CheckTargetType(targetType, targetNode))
								{
									continue;
								}
							}
						}

						setInfo.RemoveTargets.Add(target);
					}

					// Snapshot for the same reason as targetMethodList.
					ArrayList targetTargetList = new ArrayList();
					foreach (ThresholdTarget target in setInfo.RemoveTargets)
					{
						targetTargetList.Add(target);
					}

					// Collects the targets the incoming PVM settings call for.
					ArrayList targetTarget = new ArrayList();

					//監視対象を取得
					foreach (PvmThresholdSetting thrSettings in refThresholdSettings)
					{
						foreach (ServerGroupNode group in currentGroupNodes)
						{
							// A VM setting applies to system-PV groups of targetType whose
							// converted SysPvGroupName equals PvmGroupFullPath ignoring case; each
							// of its methods becomes a group-level target on that group.
							if (group.Type == targetType && group.SysPvFlag == true
								&& thrSettings.Type == group.Type
								&& String.Compare(thrSettings.PvmGroupFullPath, PvmResources.ConvertSysPvGroupName(group.SysPvGroupName), true)
									== 0)
							{
								foreach (PvmThresholdMethod method in thrSettings.ThresholdMethods)
								{
									ThresholdTarget target = new ThresholdTarget(method, group.Name, RmTargetNodeLevel.Group, method.NodeType, group.ID);
									targetTarget.Add(target);
								}
							}
						}
					}

					foreach (PvmHostThresholdSetting thrSettings in refServerThresholdSettings)
					{
						foreach (ServerGroupNode group in currentGroupNodes)
						{
							if (group.Type == targetType && group.SysPvFlag == true
								&& thrSettings.Type == group.Type
								&& String.Compare(thrSettings.PvmGroupFullPath, PvmResources.ConvertSysPvGroupName(group.SysPvGroupName), true)
									== 0)
							{
								// Host settings give server-level targets: one per method for each
								// PVM server in the matching group whose PvmHostIdentifier equals
								// the setting's. The foreach casts every group child to
								// ServerNode.
								foreach (ServerNode server in group.Nodes)
								{
									if (server.PVMFlag == false)
									{
										continue;
									}

									if (server.PvmHostIdentifier.Equals(thrSettings.PvmHostIdentifier))
									{
										foreach (PvmHostThresholdMethod method in thrSettings.ThresholdMethods)
										{
											ThresholdTarget target = new ThresholdTarget(method, server.Name, RmTargetNodeLevel.Server, method.NodeType, server.ID);
											targetTarget.Add(target);
										}
									}
								}
							}
						}
					}

					//変更登録
					foreach (ThresholdTarget target in targetTarget)
					{
						// All desired targets start as additions; the matching below turns
						// existing ones into no-ops or changes.
						setInfo.AddTargets.Add(target);
					}

					foreach (ThresholdTarget targetCurrent in targetTargetList)
					{
						foreach (ThresholdTarget targetTarg in targetTarget)
						{
							// Current and desired targets pair up by NodeID, level and NodeType.
							// They must also hold the same method by IsSameThresholdMethod, after
							// PVMGroupID is restored as for methods.
							if (targetTarg.NodeID == targetCurrent.NodeID
								&& targetTarg.NodeLevel == targetCurrent.NodeLevel
								&& targetTarg.NodeType == targetCurrent.NodeType)
							{
								ThresholdMethod methodData = null;
								foreach (ThresholdMethod groupMethod in currentGroupMethodList)
								{
									if (groupMethod.ID == targetCurrent.Method.ID)
									{
										methodData = groupMethod;
										break;
									}
								}
								if (methodData != null)
								{
									targetCurrent.Method.PVMGroupID = methodData.PVMGroupID;
								}

								if (targetCurrent.NodeType == targetTarg.NodeType &&
									targetCurrent.Method.IsSameThresholdMethod(targetTarg.Method))
								{
									// The desired target and its method inherit the existing IDs,
									// so applying the change updates the existing rows.
									targetTarg.ID = targetCurrent.ID;
									targetTarg.Method.ID = targetCurrent.Method.ID;
									//PVMで通知設定変更時、通知回数などの内容を変更しないように修正する。
									if (RmString.PvmThreMethodCheck(targetTarg.Method.MethodName) == true)
									{
										targetTarg.Method.CheckCount = targetCurrent.Method.CheckCount;
										targetTarg.Method.OverCount = targetCurrent.Method.OverCount;
										targetTarg.Method.IntervalCount = targetCurrent.Method.IntervalCount;
										targetTarg.Method.RenotifyFlag = targetCurrent.Method.RenotifyFlag;
									}

									// A matched pair leaves both the remove and the add lists; it
									// is queued as a change only when Check finds a difference.
									setInfo.RemoveTargets.Remove(targetCurrent);
									setInfo.AddTargets.Remove(targetTarg);

									if (!targetCurrent.Check(targetTarg))
									{
										//PVM情報変更時は、変更情報にしか登録しない。
										//方式を変更するPVMへダミー方式を追加しているため。
										setInfo.ChangeTargets.Add(targetTarg);
									}
								}
							}
						}
					}

					//設定情報を保留にして、各更新処理へ適用
					ThresholdSetting clone = this.Copy();

					// Same two-pass apply as ApplySetting: the clone writes the tables inside the
					// transaction, and the live lists are updated only if every step succeeds.
					try
					{
						BeginTransaction();

						// Order matters: targets are removed before the methods they may use, and
						// methods are added before targets, because AddTarget rebinds each target
						// to a method by ID and throws when none exists.
						foreach (ThresholdTarget target in setInfo.RemoveTargets)
						{
							clone.RemoveTarget(target);
						}

						foreach (ThresholdMethod method in setInfo.RemoveMethods)
						{
							clone.RemoveMethod(method);
						}
						foreach (ThresholdMethod method in setInfo.ChangeMethods)
						{
							clone.ChangeMethod(method);
						}
						foreach (ThresholdMethod method in setInfo.AddMethods)
						{
							// clone.AddMethod writes the new database IDs into these same method
							// objects, and these are the objects later added to the live list.
							clone.AddMethod(method);
						}

						foreach (ThresholdTarget target in setInfo.ChangeTargets)
						{
							clone.ChangeTarget(target);
						}
						foreach (ThresholdTarget target in setInfo.AddTargets)
						{
							clone.AddTarget(target);
						}
					}
					catch
					{
						// On failure the rollback runs and the exception propagates, so the
						// live-list updates below never run.
						RollbackTransaction();
						throw;
					}
					finally
					{
						EndTransaction();
					}

					// The live lists get the same changes in the same order without database
					// writes; changes are applied by calling Set on the live object with the same
					// ID.
					foreach (ThresholdTarget target in setInfo.RemoveTargets)
					{
						this._ThresholdTargets.Remove(target);
					}

					foreach (ThresholdMethod method in setInfo.RemoveMethods)
					{
						this._ThresholdMethods.Remove(method);
					}
					foreach (ThresholdMethod method in setInfo.ChangeMethods)
					{
						this.GetMethod(method.ID).Set(method);
					}
					foreach (ThresholdMethod method in setInfo.AddMethods)
					{
						this._ThresholdMethods.Add(method);
					}

					foreach (ThresholdTarget target in setInfo.ChangeTargets)
					{
						this.GetTarget(target.ID).Set(target);
					}
					foreach (ThresholdTarget target in setInfo.AddTargets)
					{
						this._ThresholdTargets.Add(target);
					}
				}
			}
			catch (Exception e)
			{
				// Errors are logged with their stack trace and rethrown; WriteData still runs in
				// finally.
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, 
					"ThresholdSetting.SavePvmThresholdSetting", e.Message, e.StackTrace);
				throw;
			}
			finally
			{
				WriteData();

				ServiceRegistry.Service.WriteTrace("ThresholdSetting.SavePvmThresholdSetting", false);
			}
		}

		/// <summary>
		/// ターゲットのノード種別がターゲットの変更種別と
		/// 同じ種類のノードかどうか確認する
		/// </summary>
		/// <param name="targetType"></param>
		/// <param name="targetNode"></param>
		/// <returns></returns>
		private bool CheckTargetType(MonitorResourceType targetType, Node targetNode)
		{
			// VMHostからホストインベントリを取得
			string strVmHost = targetType.ToString();
			// Derives a second accepted type by dropping the last five characters of targetType's
			// name and parsing the rest as a MonitorResourceType, so a name of n characters yields
			// its first n − 5. Substring throws for names shorter than five, and Enum.Parse throws
			// when no member has the shortened name.
			string strHostInv = strVmHost.Substring(0, strVmHost.Length - 5);
			MonitorResourceType hostInvType =
				(MonitorResourceType)Enum.Parse(typeof(MonitorResourceType), strHostInv);

			// A node passes when its type is targetType itself or the derived type.
			if ((targetNode.Type != targetType) && (targetNode.Type != hostInvType))
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// PVMからの情報連携
		/// </summary>
		/// <param name="setInfo">更新情報</param>
		/// <param name="chgGroups">変更対象サーバグループ配列</param>
		/// <param name="addServers">追加対象サーバ配列</param>
		/// <param name="chgServers">変更対象サーバ配列</param>
		/// <param name="addList">パフォーマンス追加対象配列</param>
		/// <param name="chngList">パフォーマンス変更対象配列</param>
		public void ReflectPvmThresholdSetting(ThresholdSettingInfo setInfo, List<SvServerGroupNode> chgGroups
			, List<SvServerNode> addServers, List<SvServerNode> chgServers, List<PerformanceCollectTarget> addList
			, List<PerformanceCollectTarget> chngList)
		{
			// Only queues tasks; setInfo is read, and neither the lists nor the tables change.
			// Every removed target gets a delete task. Changed and added targets on or under a
			// group in chgGroups are skipped, and the rest get tasks carrying the server and
			// collect-target lists. The settings-change task is queued in every case.
			try
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.ReflectPvmThresholdSetting", true);

				//タスクの登録
				foreach (ThresholdTarget target in setInfo.RemoveTargets)
				{
					TFThresholdTargetDeleting tfRemoveTarget = new TFThresholdTargetDeleting(target);
					ServiceRegistry.TaskManager.Add(tfRemoveTarget);
				}
				foreach (ThresholdTarget target in setInfo.ChangeTargets)
				{
					bool ismatch = this.isTargetServerGroupChanged(chgGroups, target);
					if (!ismatch)
					{
						TFThresholdTargetModifing tfModifTarget = new TFThresholdTargetModifing(target, addServers, chgServers, addList, chngList);
						ServiceRegistry.TaskManager.Add(tfModifTarget);
					}
				}
				foreach (ThresholdTarget target in setInfo.AddTargets)
				{
					bool ismatch = this.isTargetServerGroupChanged(chgGroups, target);
					if (!ismatch)
					{
						TFThresholdTargetMaking tfMakeTarget = new TFThresholdTargetMaking(target, addServers, chgServers, addList, chngList);
						ServiceRegistry.TaskManager.Add(tfMakeTarget);
					}
				}

				//閾値対象の新規タスクを起動。
				TFThresholdSettingChange tfTSC = new TFThresholdSettingChange();
				ServiceRegistry.TaskManager.Add(tfTSC);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.ReflectPvmThresholdSetting", false);
			}

		}

		/// <summary>
		/// Returns true when a group-level target names a group in chgGroups, or a server-level
		/// target names a direct child of one; an empty chgGroups gives false.
		/// </summary>
		private bool isTargetServerGroupChanged(List<SvServerGroupNode> chgGroups, ThresholdTarget target)
		{
			foreach (SvServerGroupNode group in chgGroups)
			{
				// 種別がグループのターゲット
				if (target.NodeLevel == RmTargetNodeLevel.Group && target.NodeID == group.ID)
				{
					return true;
				}
				// 種別がサーバのターゲットの場合、変更対象のサーバーグループ配下のサーバかどうか
				else if (target.NodeLevel == RmTargetNodeLevel.Server)
				{
					foreach (Node node in group.Nodes)
					{
						if (target.NodeID == node.ID)
						{
							return true;		// ターゲットのサーバIDが変更対象ServerGroup配下のサーバのもの
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 与えられた閾値情報を適用します。
		/// </summary>
		/// <param name="SetInfo">閾値情報</param>
		private void ApplySetting(ThresholdSettingInfo SetInfo)
		{
			// The whole diff is applied under the lock; the tasks are queued after the lock is
			// released.
			lock(this)
			{
				// The clone absorbs the database work: its helpers validate, write the tables and
				// edit the clone's lists, so a failure midway leaves the live lists as they were.
				ThresholdSetting clone = this.Copy();
				try
				{
					// Same order as SavePvmThresholdSetting: remove targets, remove methods,
					// change and add methods, then change and add targets, so added targets can
					// find their methods by ID.
					BeginTransaction();

					//変更したすべての閾値対象を削除
					foreach(ThresholdTarget trg in SetInfo.RemoveTargets)
					{
						clone.RemoveTarget(trg);
					}

					//変更したすべての閾値方式を削除
					foreach(ThresholdMethod mthd in SetInfo.RemoveMethods)
					{
						clone.RemoveMethod(mthd);
					}

					//変更したすべての閾値方式を変更
					foreach(ThresholdMethod mthd in SetInfo.ChangeMethods)
					{
						clone.ChangeMethod(mthd);
					}

					//変更したすべての閾値方式を追加
					foreach(ThresholdMethod mthd in SetInfo.AddMethods)
					{
						clone.AddMethod(mthd);
					}

					//変更したすべての閾値対象を変更
					foreach(ThresholdTarget trg in SetInfo.ChangeTargets)
					{
						clone.ChangeTarget(trg);
					}

					//変更したすべての閾値対象を追加
					foreach(ThresholdTarget trg in SetInfo.AddTargets)
					{
						clone.AddTarget(trg);
					}
				}
				catch
				{
					// Rolls back all three tables and rethrows; EndTransaction in finally still
					// runs.
					this.RollbackTransaction();
					throw;
				}
				finally
				{
					this.EndTransaction();
				}

				//変更したすべての閾値対象を削除
				foreach(ThresholdTarget trg in SetInfo.RemoveTargets)
				{
					// Only after the commit are the same changes mirrored onto the live lists:
					// Remove and Add act on the given objects, and changes go through GetMethod or
					// GetTarget by ID.
					this._ThresholdTargets.Remove(trg);
				}

				//変更したすべての閾値方式を削除
				foreach(ThresholdMethod mthd in SetInfo.RemoveMethods)
				{
					this._ThresholdMethods.Remove(mthd);
				}

				//変更したすべての閾値方式を変更
				foreach(ThresholdMethod mthd in SetInfo.ChangeMethods)
				{
					this.GetMethod(mthd.ID).Set(mthd);
				}

				//変更したすべての閾値方式を追加
				foreach(ThresholdMethod mthd in SetInfo.AddMethods)
				{
					this._ThresholdMethods.Add(mthd);
				}


				//変更したすべての閾値対象を変更
				foreach(ThresholdTarget trg in SetInfo.ChangeTargets)
				{
					this.GetTarget(trg.ID).Set(trg);
				}

				//変更したすべての閾値対象を追加
				foreach(ThresholdTarget trg in SetInfo.AddTargets)
				{
					this._ThresholdTargets.Add(trg);
				}
			}

			//変更したすべての閾値対象を削除
			foreach(ThresholdTarget trg in SetInfo.RemoveTargets)
			{
				// Tasks are queued per target, in delete, modify, make order; changes that touch
				// only methods queue no task here.
				TFThresholdTargetDeleting tfRemoveTarget = new TFThresholdTargetDeleting(trg);
				ServiceRegistry.TaskManager.Add(tfRemoveTarget);
			}

			//変更したすべての閾値対象は、いったん削除してオブジェクトを再生成して
			foreach(ThresholdTarget trg in SetInfo.ChangeTargets)
			{
				TFThresholdTargetModifing tfModifTarget = new TFThresholdTargetModifing(trg);
				ServiceRegistry.TaskManager.Add(tfModifTarget);
			}

			//変更したすべての閾値対象は、追加
			foreach(ThresholdTarget trg in SetInfo.AddTargets)
			{
				TFThresholdTargetMaking tfMakeTarget = new TFThresholdTargetMaking(trg);
				ServiceRegistry.TaskManager.Add(tfMakeTarget);
			}

		}


		/// <summary>
		/// 閾値対象・閾値方式のエラーをチェックする。
		/// </summary>
		/// <param name="clsetting">閾値情報<see cref="ClientThresholdSetting"/></param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void SettingErrorCheck(ClientThresholdSetting clsetting)
		{
			//あらかじめ検査用のクラスにデータを投入
			ThresholdSetting ts = new ThresholdSetting();
			// The scratch instance takes the client's own ArrayList objects, not copies, so
			// MethodErrorCheck and TargetErrorCheck compare client entries with each other instead
			// of with the live settings.
			ts._ThresholdTargets = clsetting.ClientThresholdTargets;
			ts._ThresholdMethods = clsetting.ClientThresholdMethods;

			//閾値方式を検査
			foreach(ThresholdMethod mthd in ts._ThresholdMethods)
			{
				// Each method is checked on its own, then for a name clash with another client
				// method of a different ID.
				mthd.ErrorCheck();
				ts.MethodErrorCheck(mthd);
			}

			//閾値対象を検査
			foreach(ThresholdTarget thre_trg in ts._ThresholdTargets)
			{
				// Targets are checked the same way; the node expansion inside TargetErrorCheck
				// still looks nodes up in the live resource tree.
				thre_trg.ErrorCheck();
				
				//全体検査
				ts.TargetErrorCheck(thre_trg);
			}
		}

		/// <summary>
		/// 閾値情報を取得する
		/// </summary>
		/// <returns>閾値情報(ClientThresholdSettingの実体)<see cref="ClientThresholdSetting"/></returns>
		public object GetSetting()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.GetSetting", true);
				// Returns copies: every method is copied, and each target is copied and relinked
				// to the copied method with the same ID. A target whose method ID is not in the
				// result is left out.
				ClientThresholdSetting clThSetting = new ClientThresholdSetting();
				lock(this)
				{
					foreach(ThresholdMethod tm in this._ThresholdMethods)
					{
						//返却用の閾値方式
						clThSetting.AddMethod(tm.Copy());
					}

					foreach(ThresholdTarget ttg in this._ThresholdTargets)
					{
						ThresholdMethod tm = clThSetting.GetMethod(ttg.Method.ID);
						if(tm != null)
						{
							ThresholdTarget newttg = ttg.Copy();
							newttg.Method = tm;
							clThSetting.AddTarget(newttg);
						}
					}
				}
				return clThSetting;

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.GetSetting", false);
			}	
		}



		#region 基本操作

		/// <summary>
		/// IDから、閾値方式を見つける。
		/// </summary>
		/// <param name="id">閾値方式ID</param>
		/// <returns>閾値方式</returns>
		private ThresholdMethod GetMethod(int id)
		{
			try
			{
				// A linear search that returns the first method with the ID; when none matches it
				// logs a warning and returns null.
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.GetMethod [ID:{0}]", true, TraceLevel.Info, id );
				lock(this)
				{
					//同じIDのものを探す
					foreach(ThresholdMethod mthd in _ThresholdMethods)
					{
						if(mthd.ID == id)
						{
							return mthd;
						}
					}
				}
				ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, 
					"ThresholdSetting.GetMethod", String.Format("Not Found Method[ID:{0}].", id));
				return null;

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.GetMethod", false);
			}
		}
		
		/// <summary>
		/// IDから、閾値対象を見つける。
		/// </summary>
		/// <param name="id">閾値対象ID</param>
		/// <returns>閾値対象</returns>
		private ThresholdTarget GetTarget(int id)
		{
			try
			{
				// Same linear search over targets; an absent ID gives a warning and null.
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.GetTarget [ID:{0}]", true, TraceLevel.Info, id );
				lock(this)
				{
					//同じIDのものを探す
					foreach(ThresholdTarget trg in _ThresholdTargets)
					{
						if(trg.ID == id)
						{
							return trg;
						}
					}
				}
				ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, 
					"ThresholdSetting.GetTarget", String.Format("Not Found Target[ID:{0}].", id));
				return null;

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.GetTarget", false);
			}
		}

		/// <summary>
		/// 与えられた閾値対象を追加する。
		/// 通報もここで行います。
		/// </summary>
		/// <param name="target">閾値対象</param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void AddTarget(ThresholdTarget target)
		{
			try
			{
				// This trace already reads target.Method.MethodName, so target and its Method must
				// be non-null on entry.
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.AddTarget [Node:{0}] [NodeLevel:{1}] [TargetLevel:{2}] [Method:{3}]", true, TraceLevel.Info, target.NodeName, target.NodeLevel, target.NodeType, target.Method.MethodName );
				// Validation phase: the node lookup must succeed, Method is replaced by this
				// instance's method with the same ID, NodeID comes from the found node, and
				// ErrorCheck and TargetErrorCheck run. Any failure is logged, reported with
				// notification 26 and rethrown before the table is touched.
				try
				{
				// それでもノードがあるかをチェックします。
					Node nd = ServiceRegistry.Resources.Find(
						target.NodeLevel, target.NodeID);
					target.Method = this.GetMethod(target.Method.ID);
					if(target.Method == null)
					{
						throw new SvThresholdSettingException(
							String.Format(RmServer.ErrThresholdMethodNotExist));
					}
					target.NodeID = nd.ID;
				
					//あやふやな引数はキチン確認します。
					target.ErrorCheck();
					this.TargetErrorCheck(target);
				}
				catch (Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ThresholdSetting.AddTarget", e.Message );
					ServiceRegistry.Service.Notify(26, e.Message, String.Format(RmServer.ErrCancelIllegalTarget));
					throw;
				}
				
				try
				{
					// Persist phase: only MethodID, NodeID and TargetNodeType are stored, and
					// TargetID is read back from the row after Update, which therefore has to fill
					// in the generated key.
					lock(this)
					{
						//さて、Dataに入れる準備
						DataRow dr = null;
						DataTable dt = ServiceRegistry.DataBase.ThreTarget.GetTable();
						dr = dt.NewRow();
						dr["MethodID"] = target.Method.ID;
						dr["NodeID"] = target.NodeID;
						dr["TargetNodeType"] = (int)target.NodeType;

						dt.Rows.Add(dr);
						ServiceRegistry.DataBase.ThreTarget.Update();

						target.ID = (int)dr["TargetID"];
						// The target joins the list only after its row is saved and its ID is
						// known.
						_ThresholdTargets.Add(target);
					}
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, 
						"ThresholdSetting.AddTarget", e.Message );
					throw;
				}

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.AddTarget", false);
			}
		}

		/// <summary>
		/// 与えられた閾値方式を追加する。
		/// </summary>
		/// <param name="method">閾値方式</param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void AddMethod(ThresholdMethod method)
		{
			try
			{
				// Validation: ErrorCheck, then a unique name from SetAutoThreMethodName, then
				// PerformanceInformation is replaced by the registered entry with the same ID.
				// Unlike Init, MethodErrorCheck is not called here.
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.AddMethod [Method:{0}]", true, TraceLevel.Info, method.MethodName );
				try
				{
					//入力が不正でないか調べて
					method.ErrorCheck();

					//名前を自動でつけて
					this.SetAutoThreMethodName(method);
					//パフォーマンス情報が存在するかを調べて
					method.PerformanceInformation =
						ServiceRegistry.PerformanceSetting.Find(
						method.PerformanceInformation.ID);
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, 
						"ThresholdSetting.AddMethod", e.Message );
					ServiceRegistry.Service.Notify(26, e.Message, 
						String.Format(RmServer.ErrCancelIllegalMethod));
					throw;
				}

				try
				{
					lock(this)
					{
						//まずはThreMethodテーブルに入れて
						DataTable dttm = ServiceRegistry.DataBase.ThreMethod.GetTable();
						// The method row is saved first, so its generated MethodID is known before
						// any Thre row refers to it.
						DataRow drtm = dttm.NewRow();
						drtm["MethodName"] = method.MethodName;
						drtm["CounterID"] = method.PerformanceInformation.ID;
						drtm["StatisticalMethod"] = (int)method.StatMethod;
						drtm["CheckCount"] = method.CheckCount;
						drtm["OverCount"] = method.OverCount;
						drtm["RenoticeFlag"] =RmBool.ConvertToInt(method.RenotifyFlag);
						drtm["IntervalCount"] = method.IntervalCount;
						drtm["PVMGroupID"] = method.PVMGroupID;
						dttm.Rows.Add(drtm);
						ServiceRegistry.DataBase.ThreMethod.Update();

						//IDを追加
						method.ID = (int)drtm["MethodID"];

						// Each threshold is saved with its own Update and gets its ThresholdID
						// read back; notice divisions are turned into stored PVM IDs using the
						// method's performance information.
						foreach(Threshold thre in method.Thresholds)
						{
							//閾値の展開
							DataTable dt = ServiceRegistry.DataBase.Thre.GetTable();
							DataRow dr = dt.NewRow();
							dr["MethodID"] = method.ID;
							dr["CheckDirection"] = (int)thre.CheckDir;
							dr["ErrorLevel"] = (int)thre.ErrorLevel;
							dr["ThresholdValue"] = thre.Value;
							dr["NoticeToPVMFlag"] = RmBool.ConvertToInt(thre.NoticeToPVMFlag);
							dr["NoticeToPVMID"] = NoticeDivision.ConvertToPVMID(thre.NoticeDivision, method.PerformanceInformation);
							dr["RecoverNoticeToPVMID"] = NoticeDivision.ConvertToPVMID(thre.RecoverDivision, method.PerformanceInformation);
							dr["MessageShowFlag"] = RmBool.ConvertToInt(thre.MessageShowFlag);
							dt.Rows.Add(dr);

							ServiceRegistry.DataBase.Thre.Update();

							thre.ID = (int)dr["ThresholdID"];
						}
						// The method joins the list only after all its rows are written; rows
						// written before a failure are left to the caller's transaction.
						this._ThresholdMethods.Add(method);
					}
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ThresholdSetting.AddMethod", e.Message );
					throw;
				}

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.AddMethod", false);
			}
		}

		/// <summary>
		/// 閾値対象のエラーチェックを行います。
		/// </summary>
		/// <param name="target">閾値対象<see cref="ThresholdTarget"/></param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void TargetErrorCheck(ThresholdTarget target)
		{
			//重複する順番チェック
			foreach(ThresholdTarget tg in ThresholdTargets)
			{
				// Scans a snapshot of the targets, skipping the entry with the target's own ID;
				// only targets whose methods share a MethodName are compared.
				if(target.ID != tg.ID)
				{
					// The two nested conditions below let a pair through only when both are
					// GroupIndividual or neither is. For example, a GroupIndividual target and a
					// Server target never clash, while a GroupAll target and a Server target are
					// compared.
					if(target.Method.MethodName == tg.Method.MethodName)
					{
						// TargetNodeType もチェック対象に入れた
						// (グループに対して個別で登録すると、サーバが対象だと例外エラーが出る対応)
						if (target.NodeType != TargetNodeType.GroupIndividual || tg.NodeType == TargetNodeType.GroupIndividual)
						{
							if (target.NodeType == TargetNodeType.GroupIndividual || tg.NodeType != TargetNodeType.GroupIndividual)
							{
								// An exact match of name, node and type is a duplicate.
								if (target.Method.MethodName == tg.Method.MethodName && target.NodeID == tg.NodeID && target.NodeType == tg.NodeType)
								{
									throw new SvThresholdSettingException(RmServer.ErrThresholdTargetAlreadyExist);
								}

								//個別ツリーとサーバーノードの対象比較
								ArrayList subTargetNodes = this.GetTargetNode(tg);
								// Otherwise the expanded node sets must not overlap. With the same
								// method name, GroupAll on a group holding servers S1 and S2 and a
								// Server target on S2 expand to {S1, S2} and {S2}; they share S2
								// and are rejected.
								ArrayList mainTargetNodes = this.GetTargetNode(target);
								foreach (Node chkNode in subTargetNodes)
								{
									foreach (Node mainNode in mainTargetNodes)
									{
										if (chkNode.ID == mainNode.ID)
										{
											throw new SvThresholdSettingException(RmServer.ErrThresholdTargetAlreadyExist);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// ターゲットとして指定されたノード群を返す
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		private ArrayList GetTargetNode(ThresholdTarget target)
		{
			// A failed node lookup gives an empty list, so a target on a missing node overlaps
			// nothing.
			ArrayList targetNodes = new ArrayList();

			Node sNode = null;
			try 
			{
				sNode = ServiceRegistry.Resources.Find(target.NodeLevel, target.NodeID);
			}
			catch
			{
				return targetNodes;
			}
			// Server and GroupIndividual targets stand for the node itself; GroupAll stands for
			// the group's direct children, not the group.
			if(target.NodeType == TargetNodeType.Server || 	target.NodeType == TargetNodeType.GroupIndividual)					// サーバ、またはグループ個別
			{
				targetNodes.Add(sNode);
			}
			// サーバグループ -> サーバを配下に持つので、サーバグループを登録する際は配下のサーバも登録する
			if(target.NodeType == TargetNodeType.GroupAll)					// 「グループ以下の~」のタイプ（PerformanceTargetGroupAll）
			{
				foreach(Node trNode in ((ServerGroupNode)sNode).Nodes)
				{
					targetNodes.Add(trNode);
				}
			}
			return targetNodes;
		}

		/// <summary>
		/// 与えられた閾値方式のエラーをチェック
		/// </summary>
		/// <param name="method">閾値方式<see cref="ThresholdMethod"/></param>
		private void MethodErrorCheck(ThresholdMethod method)
		{
			//名前の重複をチェック
			lock(this)
			{
				// Names are compared with ==, which is ordinal and case-sensitive, while
				// SetAutoThreMethodName compares them ignoring case.
				foreach(ThresholdMethod mthd in _ThresholdMethods)
				{
					if(method.ID != mthd.ID && method.MethodName == mthd.MethodName)
					{
						throw new SvThresholdSettingException(
							String.Format(RmServer.ErrThresholdMethodAlreadyExist,
							method.MethodName));
					}
				}
			}
		}

		/// <summary>
		/// 与えられた閾値方式の名前を存在しない名前にします。
		/// </summary>
		/// <param name="method">閾値方式<see cref="ThresholdMethod"/></param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void SetAutoThreMethodName(ThresholdMethod method)
		{
			// Builds a unique name by appending (1), (2) and so on to the original name. Worked
			// example: name A with other methods A and A(1) gives the sorted list A, A(1); A
			// equals the candidate, so it becomes A(1), then A(1) equals that, so it becomes A(2),
			// which is kept.
			lock(this)
			{
				//存在する名前リストを作成
				List<string> names = new List<string>();

				//自分は取り除く
				foreach(ThresholdMethod mthd in _ThresholdMethods)
				{
					// The method's own ID is excluded, so renaming a method that is already listed
					// does not clash with itself.
					if( method.ID != mthd.ID )
					{
						names.Add(mthd.MethodName);
					}
				}

				//とりあえず、ソートしておきましょう
				names.Sort();

				//名前の重複をチェック
				string baseName = method.MethodName;
				int serialNum = 1;
				foreach(string str in names)
				{
					if( String.Compare(str, baseName, true) == 0)
					{
						baseName = String.Format("{0}({1})",method.MethodName, serialNum++);
					}
				}
				method.MethodName = baseName;
			}
		}

		/// <summary>
		/// 与えられた閾値対象を削除する。
		/// </summary>
		/// <param name="target">閾値対象</param>
		private void RemoveTarget(ThresholdTarget target)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.RemoveTarget [Node:{0}] [NodeLevel:{1}] [TargetLevel:{2}] [Method:{3}]", true, TraceLevel.Info, target.NodeName, target.NodeLevel, target.NodeType, target.Method.MethodName );
				// Looks the target up by ID in this instance (the clone during an apply) and
				// removes that object, so the passed object need not be the listed one.
				ThresholdTarget ttg = this.GetTarget(target.ID);
				try
				{
					lock(this)
					{
						// The row is deleted by a TargetID filter, and the in-memory object is
						// removed only after that succeeds.
						ServiceRegistry.DataBase.ThreTarget.Delete("TargetID=" + ttg.ID);
						_ThresholdTargets.Remove(ttg);
					}
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, 
						"ThresholdSetting.RemoveTarget", e.Message );
					throw;
				}

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.RemoveTarget", false);
			}
		}

		/// <summary>
		/// 与えられた閾値方式を削除する。
		/// </summary>
		/// <param name="method">閾値方式</param>
		private void RemoveMethod(ThresholdMethod method)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.RemoveMethod [Method:{0}]", true, TraceLevel.Info, method.MethodName );
				// Also resolved by ID in this instance; targets using the method are not touched
				// here.
				ThresholdMethod mthd = this.GetMethod(method.ID);
				try
				{
					lock(this)
					{
						//先にThreテーブルから消し
						//ここでテーブルに関する制約を考え対象を絞った
						ServiceRegistry.DataBase.Thre.Delete("MethodID=" + mthd.ID);
						//Threメソッドテーブルから消す
						ServiceRegistry.DataBase.ThreMethod.Delete("MethodID=" + mthd.ID);
						//最後に消してしまう
						_ThresholdMethods.Remove(mthd);
					}
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, 
						RmServer.LoggingErrorMessageFormatString,  "ThresholdSetting.RemoveMethod", e.Message );
					throw;
				}

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.RemoveMethod", false);
			}
		}

		/// <summary>
		/// 与えられた閾値対象を変更する。
		/// </summary>
		/// <param name="newTarget">新規閾値対象</param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void ChangeTarget(ThresholdTarget newTarget)
		{
			ServiceRegistry.Service.WriteTrace("ThresholdSetting.ChangeTarget [Node:{0}] [NodeLevel:{1}] [TargetLevel:{2}] [Method:{3}]", true, TraceLevel.Info, newTarget.NodeName, newTarget.NodeLevel, newTarget.NodeType, newTarget.Method.MethodName );
			try
			{
				//エラーチェック
				try
				{
					//ノードは最新の情報を内部に投入
					Node nd = ServiceRegistry.Resources.Find(
						newTarget.NodeLevel, newTarget.NodeID);

					// Validation refreshes NodeID and NodeName from the resource tree and rebinds
					// Method by ID; unlike AddTarget, TargetErrorCheck is not run.
					newTarget.NodeID = nd.ID;
					newTarget.NodeName = nd.Name;

					//閾値方式を検査
					newTarget.Method = this.GetMethod(newTarget.Method.ID);
					if(newTarget.Method == null)
					{
						throw new SvThresholdSettingException(
							String.Format(RmServer.ErrThresholdMethodNotExist));
					}

					//あやふやな引数はキチンチェックします
					newTarget.ErrorCheck();
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ThresholdSetting.ChangeTarget", e.Message );
					ServiceRegistry.Service.Notify(26, e.Message, String.Format(RmServer.ErrCancelIllegalTarget));
					throw;
				}

				lock(this)
				{
					DataTable dt = ServiceRegistry.DataBase.ThreTarget.GetTable();
					// The existing row is located by TargetID and updated in place; indexing with
					// [0] requires that row to exist.
					DataRow dr = dt.Select("TargetID = " + newTarget.ID)[0];
					dr["MethodID"] = newTarget.Method.ID;
					dr["NodeID"] = newTarget.NodeID;
					dr["TargetNodeType"] = newTarget.NodeType;

					ServiceRegistry.DataBase.ThreTarget.Update();

					foreach(ThresholdTarget target in _ThresholdTargets)
					{
						if(target.ID == newTarget.ID)
						{
							// Set is then called on the listed target with the same ID.
							target.Set(newTarget);
							break;
						}
					}
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.ChangeTarget [Node:{0}] [NodeLevel:{1}] [TargetLevel:{2}] [Method:{3}]", false, TraceLevel.Info, newTarget.NodeName, newTarget.NodeLevel, newTarget.NodeType, newTarget.Method.MethodName );
			}
		}

		/// <summary>
		/// 与えられた閾値方式を変更する。
		/// </summary>
		/// <param name="newMethod">新規閾値方式<see cref="ThresholdMethod"/></param>
		/// <exception cref="SvThresholdSettingException"></exception>
		private void ChangeMethod(ThresholdMethod newMethod)
		{
			try
			{
				// Validation mirrors AddMethod: ErrorCheck, the registered PerformanceInformation
				// by ID, then a unique name.
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.ChangeMethod [ID:{0}] [Method:{1}] [PerfInfo:{2}] [Statistics:{3}]", true, TraceLevel.Info, newMethod.ID, newMethod.MethodName, newMethod.PerformanceInformation.Title, newMethod.StatMethod );
				//エラーチェック
				try
				{
					//入力規制と
					newMethod.ErrorCheck();

					//パフォーマンス情報
					newMethod.PerformanceInformation = ServiceRegistry.PerformanceSetting.Find(
						newMethod.PerformanceInformation.ID);


					//自動名前変更
					this.SetAutoThreMethodName(newMethod);
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ThresholdSetting.ChangeMethod", e.Message );
					ServiceRegistry.Service.Notify(26, e.Message, String.Format(RmServer.ErrCancelIllegalMethod));
					throw;
				}

				//更新
				try
				{
					lock(this)
					{
						//Threテーブル
						DataTable dtthre = ServiceRegistry.DataBase.Thre.GetTable();
						// Threshold rows are reconciled by the pair CheckDirection and ErrorLevel.
						// Example: old rows (D, L1) and (D, L2) with new thresholds (D, L1) and
						// (E, L1). The first threshold reuses row (D, L1) and the second gets a
						// new row; (D, L2) stays in delDataRows and is deleted after Update.
						DataRow[] dr_old = dtthre.Select(
							"MethodID=" + newMethod.ID);
						bool isFound;
						ArrayList delDataRows = new ArrayList();
						foreach(DataRow dr_thre in dr_old)
						{
							delDataRows.Add(dr_thre);			// 下記条件が OK の場合はこの削除リストから除外する
						}

						foreach(Threshold thre in newMethod.Thresholds)
						{
							// isFound ends up true when no old row matched, meaning a new row is
							// created and added.
							isFound = true;
							DataRow dr_new = null;

							foreach(DataRow dr_thre in dr_old)
							{
								if((int)dr_thre["CheckDirection"] == (int)thre.CheckDir &&
									(int)dr_thre["ErrorLevel"] == (int)thre.ErrorLevel)
								{
									dr_new = dr_thre;
									isFound = false;
									delDataRows.Remove(dr_thre);
									break;
								}
							}
							if(isFound)
							{
								dr_new = dtthre.NewRow();
							}
							dr_new["MethodID"] = newMethod.ID;
							dr_new["CheckDirection"] = (int)thre.CheckDir;
							dr_new["ErrorLevel"] = (int)thre.ErrorLevel;
							dr_new["ThresholdValue"] = thre.Value;
							dr_new["NoticeToPVMFlag"] = RmBool.ConvertToInt(thre.NoticeToPVMFlag);
							dr_new["NoticeToPVMID"] = NoticeDivision.ConvertToPVMID(thre.NoticeDivision, newMethod.PerformanceInformation);
							dr_new["RecoverNoticeToPVMID"] = NoticeDivision.ConvertToPVMID(thre.RecoverDivision, newMethod.PerformanceInformation);
							dr_new["MessageShowFlag"] = RmBool.ConvertToInt(thre.MessageShowFlag);
							if(isFound)
							{
								dtthre.Rows.Add(dr_new); 
							}
						}
						// Update writes the reused and new rows before the leftovers are deleted
						// by ThresholdID.
						ServiceRegistry.DataBase.Thre.Update();

						// 上記条件が OK の場合は上記で削除対象から除外したが、チェンジが無かった場合は、ここで削除
						foreach(DataRow dr_thre in delDataRows)
						{
							ServiceRegistry.DataBase.Thre.Delete("ThresholdID=" + (int)dr_thre["ThresholdID"]);
						}

						// IDs are read back with a Select on MethodID, CheckDirection and
						// ErrorLevel, so new rows must carry their ThresholdID after Update; [0]
						// needs a matching row to exist.
						foreach(Threshold thre in newMethod.Thresholds)
						{
							DataRow dr_new = dtthre.Select(
								"MethodID=" + newMethod.ID +
								" AND CheckDirection=" + (int)thre.CheckDir +
								" AND ErrorLevel=" + (int)thre.ErrorLevel)[0];
							
							if(dr_new != null)
							{
								thre.ID = (int)dr_new["ThresholdID"];
							}
						}

						// The method row is updated last, including the new name and PVMGroupID,
						// then Set is called on the listed method with the same ID.
						DataTable dtmthd = ServiceRegistry.DataBase.ThreMethod.GetTable();
						DataRow drm = dtmthd.Select("MethodID=" + newMethod.ID)[0];
						drm["MethodName"] = newMethod.MethodName;
						drm["CounterID"] = newMethod.PerformanceInformation.ID;
						drm["StatisticalMethod"] = (int)newMethod.StatMethod;
						drm["CheckCount"] = newMethod.CheckCount;
						drm["OverCount"] = newMethod.OverCount;
						drm["RenoticeFlag"] = RmBool.ConvertToInt(newMethod.RenotifyFlag);
						drm["IntervalCount"] = newMethod.IntervalCount;
						//PVM
						drm["PVMGroupID"] = (System.Guid)newMethod.PVMGroupID;
						ServiceRegistry.DataBase.ThreMethod.Update();

						foreach(ThresholdMethod mthd in _ThresholdMethods)
						{
							if(mthd.ID == newMethod.ID)
							{
								mthd.Set(newMethod);
								break;
							}
						}
					}
				}
				catch(Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "ThresholdSetting.ChangeMethod", e.Message );
					throw;
				}

			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdSetting.ChangeMethod [ID:{0}] [Method:{1}] [PerfInfo:{2}] [Statistics:{3}]", false, TraceLevel.Info, newMethod.ID, newMethod.MethodName, newMethod.PerformanceInformation.Title, newMethod.StatMethod );
			}
		}

		/// <summary>
		/// データテーブルのトランザクションを開始する。
		/// </summary>
		private void BeginTransaction()
		{
			// Begin, rollback and commit each act on Thre, ThreMethod and ThreTarget, in that
			// order.
			ServiceRegistry.DataBase.Thre.BeginTransaction();
			ServiceRegistry.DataBase.ThreMethod.BeginTransaction();
			ServiceRegistry.DataBase.ThreTarget.BeginTransaction();
		}

		/// <summary>
		/// データテーブルのトランザクションをロールバックする。
		/// </summary>
		private void RollbackTransaction()
		{
			ServiceRegistry.DataBase.Thre.RollbackTransaction();
			ServiceRegistry.DataBase.ThreMethod.RollbackTransaction();
			ServiceRegistry.DataBase.ThreTarget.RollbackTransaction();
		}

		/// <summary>
		/// データテーブルのトランザクションを終了する。
		/// </summary>
		private void EndTransaction()
		{
			// Called from finally blocks, so it also runs after a rollback.
			ServiceRegistry.DataBase.Thre.CommitTransaction();
			ServiceRegistry.DataBase.ThreMethod.CommitTransaction();
			ServiceRegistry.DataBase.ThreTarget.CommitTransaction();
		}

		#endregion 基本操作

		#region Debug

		/// <summary>
		/// データをダンプします。
		/// </summary>
		public static void WriteData()
		{
			// Static, so it dumps the instance registered as ServiceRegistry.ThresholdSetting
			// through its snapshot properties, whichever instance called it; all output is at
			// Verbose level.
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "----ThresholdSetting----");
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "----ThresholdTargets----");
			foreach(ThresholdTarget trg in ServiceRegistry.ThresholdSetting.ThresholdTargets)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, trg.DebugString());
			}
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "----ThresholdMethods----");
			foreach(ThresholdMethod mthd in ServiceRegistry.ThresholdSetting.ThresholdMethods)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, mthd.DebugString());
				foreach(Threshold thre in mthd.Thresholds)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, thre.DebugString());
				}
			}
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "------------------------");

		}
		#endregion Debug



		/// <summary>
		/// 与えられた性能収集対象に対する、閾値対象と、
		/// 収集対象に含まれるノードの対の表を返す。閾値対象はすべて、性能収集対象が
		/// 監視しているパフォーマンス情報を利用しており、かつ、
		/// 指定されたサーバが、性能収集対象と共通部分を持つ。
		/// </summary>
		/// <param name="perfCollectTarget">
		/// 閾値設定検索の元となる性能収集対象
		/// </param>
		/// <returns>
		/// 閾値対象と、それに含まれるノードの対応表
		/// </returns>
		public Dictionary<ThresholdTarget, List<Node>>
								GetThresholdRefNodes(
									PerformanceCollectTarget perfCollectTarget)
		{
			// Maps each relevant target to the nodes it shares with the collect target; the result
			// is empty when the collect target has no nodes.
			Dictionary<ThresholdTarget, List<Node>> ret =
												new Dictionary<ThresholdTarget, List<Node>>();

			// 指定された性能収集対象に対して、関係のあるサーバ一覧を取ってくる
			List<Node> nodeList = ServiceRegistry.CollectSettingManager.FindNodes(perfCollectTarget);
			if(nodeList.Count == 0 )
			{
				return ret;	// サーバが何もないの、早期リターン
			}

			// 一致するパフォーマンス情報のID番号のリスト
			List<Node> tmpNodes;
			// A target is relevant when its method watches the same performance information ID.
			// Its nodes come from FindNodes and are kept only if they also appear in nodeList,
			// compared with ==, each at most once.
			foreach (ThresholdTarget target in this.ThresholdTargets)
			{
				if (target.Method.PerformanceInformation.ID ==
					perfCollectTarget.PerformanceInformationID)
				{
					tmpNodes = new List<Node>();
					foreach (Node nd in this.FindNodes(target))
					{
						foreach (Node nd2 in nodeList)
						{
							if (nd == nd2 && (!tmpNodes.Contains(nd)))
							{
								tmpNodes.Add(nd);
							}
						}
					}

					// Targets with no shared node are left out, and the ContainsKey check keeps
					// Dictionary.Add from throwing on a repeated key.
					if (tmpNodes.Count > 0 && !ret.ContainsKey(target))
					{
						ret.Add(target, tmpNodes);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// 指定されたターゲットidのノードをすべて返す。
		/// </summary>
		/// <param name="target">対象の閾値対象</param>
		/// <returns>ノードリスト</returns>
		public List<Node> FindNodes(ThresholdTarget target)
		{
    		// Returns an empty list when the lookup throws or yields null.
    		List<Node> ret = new List<Node>();

			Node refNode = null;
			try
			{
				refNode = ServiceRegistry.Resources.Find(
					target.NodeLevel,
					target.NodeID);
			}
			catch
			{
				return ret;
			}
			if (refNode == null) return ret;

			// Group with GroupIndividual gives the group itself, Group with GroupAll gives its
			// direct children, and Server gives the server; any other level or type pairing gives
			// an empty list.
			switch(target.NodeLevel)
			{
				case RmTargetNodeLevel.Group:
					switch (target.NodeType)
					{
						case TargetNodeType.GroupIndividual :	// グループのみ
							ret.Add(refNode);
							break;
						case TargetNodeType.GroupAll:					// 「グループ以下の~」のタイプ（PerformanceTargetGroupAll）
							ret.AddRange(((ServerGroupNode)refNode).Nodes);
							break;
					}
					break;

				case RmTargetNodeLevel.Server:
					ret.Add(refNode);
					break;
			}

			return ret;
    	}
}
}
