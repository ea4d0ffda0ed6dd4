/*
 * Base class for gathering one performance item on one server on a timer. A one-shot timer fires
 * OnTimer, which checks service and server state and queues a task built from this instance.
 * Execute, which takes a TaskInformation, reads data through the virtual GetDatas, GetRawData or
 * GetData depending on the runtime type. It then drops invalid values, inserts rows, summarizes,
 * notifies when data lies past _LimitTime, and always reschedules in finally. End works with
 * Execute through IsEnd and EndReady, and IsPerformanceInformationError keeps the server's error
 * counter in step.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Timer = System.Timers.Timer;

namespace MireZa.Performance
{
	/// <summary>
	/// 性能情報収集インスタンス基底クラス
	/// <remarks>ModuleXXXXXを使用して性能情報を収集する場合は継承して使用する</remarks>
	/// </summary>
	public class PerformanceDataGatheringInstance : TaskExecuter
	{
		private Timer _Timer;
		public readonly ServerGroupNode Group;
		public readonly SvServerNode Server;
		public readonly PerformanceInformation PfmInf;
		public PerformanceInformationEntity PfmEntity;
		/// <summary>
		/// Set by End; Execute returns early once it is true.
		/// </summary>
		private bool IsEnd;

		/// <summary>
		/// Anchor time from PfmInf.DateTime that timer intervals and access-error checks are
		/// measured from.
		/// </summary>
		protected DateTime _BaseTime;
		/// <summary>
		/// End of the current gathering slot, set in OnTimer; data stamped later than this raises a
		/// notification.
		/// </summary>
		protected DateTime _LimitTime;
		protected TimeSpan _GatheringSpan;

		// @@@@@テストデータ生成用
		private TestDataMaker _TestDataMaker;
		// @@@@@テストデータ生成用ここまで

		protected int LocalAccessErrors;
		/// <summary>
		/// Whether this instance currently counts toward Server.PerformanceInformationErrors.
		/// </summary>
		private bool _IsPerformanceInformationError;

		public TimeSpan GatheringTimeSpan
		{
			get { return _GatheringSpan; }
		}

		public bool IsPerformanceInformationError
		{
			get
			{
				return _IsPerformanceInformationError;
			}
			set
			{
				// The counter changes only on transitions: true to false decrements, false to true
				// increments, and assigning the same value again leaves the count as it is.
				if (_IsPerformanceInformationError && (!value))
				{
					--Server.PerformanceInformationErrors;
					Server.ChangePerformanceInformationStatus();
				}
				if (!_IsPerformanceInformationError)
				{
					if (value)
					{
						++Server.PerformanceInformationErrors;
						Server.ChangePerformanceInformationStatus();
					}
				}
				_IsPerformanceInformationError = value;
			}
		}
		protected bool gatherFlag = true;   // Timeoverしたら収集しない。Begin時には収集しないが、タスクを進める為にタイマー処理
		/// <summary>
		/// Starts signalled so End does not block if Execute never ran; Execute resets it on entry
		/// and sets it in finally.
		/// </summary>
		private ManualResetEvent EndReady = new ManualResetEvent(true);

		// GroupNode,ServerNode,Performance
		public PerformanceDataGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
		{
			Group = groupNode;
			Server = serverNode;
			PfmInf = pfmInf;
			PfmEntity = pfmInfEntity;
			_GatheringSpan = gatheringSpan;

			// 基準時間と間隔時間初期化
			InitTime();

			// 収集タイマー
			_Timer = new Timer();
			_Timer.Elapsed += new ElapsedEventHandler(OnTimer);
			// One-shot timer: it fires once per StartTimer and is re-armed only by the next
			// StartTimer call.
			_Timer.AutoReset = false;

			// @@@@@テストデータ生成用
			if (ServiceRegistry.DefaultData.PerformanceDataTestMode)
			{
				int performanceIndexID;
				if (PfmInf.Type == PerformanceInformationSettingType.Builtin)
				{
					// Builtin items read their index ID from the entity cast to
					// BuiltinPerformanceInformation; other types use 0.
					BuiltinPerformanceInformation bpfmInf = (BuiltinPerformanceInformation)PfmEntity;
					performanceIndexID = bpfmInf.PerformanceIndexID;
				}
				else
				{
					performanceIndexID = 0;
				}
				if (ServiceRegistry.TestDataManager != null)
				{
					_TestDataMaker = ServiceRegistry.TestDataManager.Get(performanceIndexID, Server.Name);
				}
			}
			// @@@@@テストデータ生成用ここまで
		}

		public void StartTimer(bool executeImmediate)
		{
			// Locking with End keeps the timer from being used while it is disposed, and the null
			// check turns calls after End into no-ops.
			lock (this)
			{
				if (_Timer == null)
				{
					return;
				}
				double value = 0;
				if (!executeImmediate)
				{
					TimeSpan baseSpan = _GatheringSpan;
					if (Server.isAccessError())
					{
						try
						{
							// While the server is in access error the span is stretched, e.g. 5
							// minutes with AccessErrorSleepInterval 3 gives 15 minutes.
							baseSpan = new TimeSpan(baseSpan.Ticks * ServiceRegistry.DefaultData.AccessErrorSleepInterval);
						}
						catch
						{ }
					}
					value = RmTime.GetInterval(_BaseTime, baseSpan);
				}
				// With executeImmediate the interval is just these 100 ms.
				value += 100;	// 補正6/17based間隔+100
				// 7200000 ms is two hours. A longer wait, e.g. three hours, arms a one-hour timer
				// with gatherFlag false, so OnTimer only calls StartTimer again and recomputes the
				// remaining time.
				if (value <= 7200000)	// 最長2時間まで
				{
					_Timer.Interval = value;
					gatherFlag = true;
				}
				else            // 2時間を越える場合は収集タイマーを1時間にしてnoGatherで作動
				{
					_Timer.Interval = 3600000;
					gatherFlag = false;
				}
				_Timer.Enabled = true;
			}
		}

		public virtual void InitTime()
		{
			lock (this)
			{
				PerformanceCollectTarget pfmCT = ServiceRegistry.CollectSettingManager.FindCollectTarget(Server, PfmInf.ID);
				// The span from the collect target overrides the one passed to the constructor.
				_GatheringSpan = pfmCT.GatheringTimeSpan;
				_BaseTime = PfmInf.DateTime;
			}
			// During the constructor's call _TestDataMaker is still null, so Init runs only on
			// later InitTime calls.
			if (_TestDataMaker != null)
			{
				_TestDataMaker.Init();
			}
		}

		public virtual void End()
		{
			// IsEnd is set first so a run starting afterwards returns early, then End waits on
			// EndReady, which stays reset while Execute runs.
			IsEnd = true;
			EndReady.WaitOne();
			lock (this)
			{
				_Timer.Enabled = false;
				_Timer.Dispose();
				_Timer = null;
			}

			// 性能情報エラー設定を解除する
			IsPerformanceInformationError = false;
		}

		public void Execute(TaskInformation ti)
		{
			try
			{
				// The finally block runs even on early returns: StartTimer does nothing once End
				// has cleared _Timer, and EndReady is signalled again.
				EndReady.Reset();
				if (IsEnd)
				{
					return;
				}
				if (((TIPerformanceInformation)ti).IsExecuted)
				{
					return;
				}
				// サービスが停止中の場合はスキップ
				// サーバの収集状態が性能情報収集を行わない場合はスキップ
				// サーバの収集状態が性能情報のみ異常の場合はスキップ
				// 強制終了と強制開始処理中はスキップ
				if ((ServiceRegistry.Service.Status != RmServiceStatus.Running) ||
					(Server.GatheringStatus == RmGathering.None) ||
					(Server.GatheringStatus == RmGathering.AlarmOnly) ||
					(ServiceRegistry.IsAbortEndStart) ||
					(CheckAccessErrorTime()) ||
					(PfmInf.IsError))
				{
					return;
				}

				// Remote script instances save extended rows through a writer; ESX and host
				// instances save many rows; every other subclass saves one value.
				if (this is RemoteScriptGatheringInstance)
				{
					//リモート収集
					ExtendedRawData[] extendedRawDataList;
					try
					{
						// 性能情報を取得
						extendedRawDataList = this.GetDatas();
					}
					catch (Exception)
					{
						// データ取得失敗
						return;
					}
					if (extendedRawDataList != null && extendedRawDataList.Length > 0)
					{
						RmPfmCollectDataWriter writer = new RmPfmCollectDataWriter(ServiceRegistry.DataBase.PfmData);
						writer.SaveData(extendedRawDataList);
						writer.End();
					}
				}
				else
				{
					// ローカル収集
					if (this is EsxGatheringInstance || this is HostGatheringInstance)
					{
						RawData[] rawDataList;
						// ESX VMware or CALTETIX ESMPRO
						try
						{
							// 性能情報を取得
							// 収集したデータは降順に格納
							rawDataList = this.GetRawData();
						}
						catch (Exception)
						{
							// データ取得失敗
							return;
						}
						List<RawData> resultData = new List<RawData>();

						// NaN, infinite and negative values are skipped, e.g. -1 is never
						// inserted.
						foreach (RawData tmpRawData in rawDataList)
						{
							if (float.IsNaN(tmpRawData.Data) || float.IsInfinity(tmpRawData.Data) || tmpRawData.Data < 0)//値をチェックする
							{
								continue;
							}
							DBInsert(Group, Server, PfmInf, tmpRawData.Time, tmpRawData.Data);
							resultData.Add(tmpRawData);
						}
						//集計。リスト件数が0より大きいときだけ処理する
						if (resultData != null && resultData.Count > 0)
						{
							// Rows arrive newest first, so the last index holds the oldest time
							// and index 0 the newest, and the summary covers that range.
							DateTime startTime = resultData[resultData.Count - 1].Time;//最古の時間を取得
							DateTime endTime = resultData[0].Time;//最新の時間を取得
							IndividualSummary.Summary(Group.ID, Server.ID, PfmInf.ID, startTime, endTime);

							// 超過チェック処理
							if (resultData[0].Time > _LimitTime)
							{
								// Raised when the newest sample lies past _LimitTime; the message
								// carries the slot start (_LimitTime minus the span) and its end
								// in local time.
								ServiceRegistry.Service.Notify(63,
															   null, //サーバノードに関連する通知なので必ずnull
															   new object[]{
																	Server.Name,
																	PfmInf.Title,
																	(_LimitTime - _GatheringSpan).ToLocalTime().ToString(),//収集開始時刻
																	_LimitTime.ToLocalTime().ToString(),//収集終了時刻
																});
							}
						}
					}
					else
					{
						//スクリプト収集（ローカルのスクリプト含む）
						//１データだけ保存
						RawData rawData;
						try
						{
							// 性能情報を取得
							rawData = this.GetData();
						}
						catch (Exception)
						{
							// データ取得失敗
							return;
						}

						// A single invalid value ends the run without an insert.
						if (float.IsNaN(rawData.Data) || float.IsInfinity(rawData.Data) || rawData.Data < 0)
						{
							return;
						}

						DBInsert(Group, Server, PfmInf, rawData.Time, rawData.Data);

						// 超過チェック処理
						if (rawData.Time > _LimitTime)
						{
							ServiceRegistry.Service.Notify(63,
														   null, //サーバノードに関連する通知なので必ずnull
														   new object[]{
																Server.Name,
																PfmInf.Title,
																(_LimitTime - _GatheringSpan).ToLocalTime().ToString(),//収集開始時刻
																_LimitTime.ToLocalTime().ToString(),//収集終了時刻
															});
						}
					}
				}
			}
			finally
			{
				// 次の収集タイマー開始
				StartTimer(false);
				EndReady.Set();
			}
		}

		protected virtual bool CheckAccessErrorTime()
		{
			// Skips while the server has access errors and RmTime.CheckNowTime reports the retry
			// time has not come yet.
			if ((Server.AccessErrors > 0) &&
				(RmTime.CheckNowTime(_BaseTime, Server.AccessErrorTime, _GatheringSpan) == false))
			{
				// アクセスエラー時間後ではないのでスキップ
				return true;
			}
			return false;
		}

		// 必要に応じて実装すること
		public virtual RawData[] GetRawData()
		{
			// Default implementations return one zero value at the current UTC time; subclasses
			// replace them.
			RawData[] rows = new RawData[1];
			rows[0] = new RawData(0, DateTime.UtcNow);
			return rows;
		}

		// Module,Scriptは１データのみ
		public virtual RawData GetData()
		{
			RawData row = new RawData(0, DateTime.UtcNow);
			return row;
		}

		// 必要に応じて実装すること
		public virtual ExtendedRawData[] GetDatas()
		{
			ExtendedRawData[] rows = new ExtendedRawData[1];
			rows[0] = new ExtendedRawData(0, 0, 0, 0, DateTime.UtcNow);
			return rows;
		}

		public void OnTimer(object source, ElapsedEventArgs e)
		{
			// 収集するか確認してタスクに収集      サービスが停止中の場合はスキップ   サーバの収集状態が性能情報収集を行わない場合はスキップ サーバの収集状態が性能情報のみ異常の場合はスキップ
			if ((ServiceRegistry.Service.Status != RmServiceStatus.Running) ||
				(Server.GatheringStatus == RmGathering.None) ||
				(Server.GatheringStatus == RmGathering.AlarmOnly) ||
				(ServiceRegistry.IsAbortEndStart) ||
				(CheckAccessErrorTime()) ||
				(PfmInf.IsError) ||
				(gatherFlag == false))
			{
				// On a skip the timer is re-armed here directly and no task is queued.
				StartTimer(false);
				return;
			}

			// GatheringTimeLimit
			_LimitTime = RmTime.CorrectedTime(PfmInf.DateTime, DateTime.UtcNow, _GatheringSpan) + _GatheringSpan;

			// 性能データと通知、日報集計を行うタスクを追加
			TFPerformanceInstanceOnTimer task = new TFPerformanceInstanceOnTimer(this, PfmInf, Group, Server);
			// _LimitTime was just set one span past the slot time from RmTime.CorrectedTime; the
			// timer is not restarted on this path, since Execute's finally does that.
			ServiceRegistry.TaskManager.Add(task);
		}

		protected void DBInsert(ServerGroupNode gnode, ServerNode snode, PerformanceInformation pfminf, DateTime datetime, float data)
		{
			// パフォーマンス情報テーブルへ挿入
			string sqlstr = string.Format("INSERT {0} VALUES(@GroupID, @ServerID, @CounterID, @Datetime, @Data)",
										  ServiceRegistry.DataBase.PfmData.TableName);
			// Only the table name is formatted into the SQL; the IDs, time and value go in as
			// typed parameters.
			SqlParameter param1 = new SqlParameter("@GroupID", SqlDbType.Int, 4, "GroupID");
			param1.Value = gnode.ID;
			SqlParameter param2 = new SqlParameter("@ServerID", SqlDbType.Int, 4, "ServerID");
			param2.Value = snode.ID;
			SqlParameter param3 = new SqlParameter("@CounterID", SqlDbType.Int, 4, "CounterID");
			param3.Value = pfminf.ID;
			SqlParameter param4 = new SqlParameter("@Datetime", SqlDbType.DateTime, 8, "Datetime");
			param4.Value = datetime;
			SqlParameter param5 = new SqlParameter("@Data", SqlDbType.Real, 4, "Data");
			param5.Value = data;
			ServiceRegistry.DataBase.PfmData.Insert(sqlstr, new SqlParameter[] { param1, param2, param3, param4, param5 });
		}

		protected string GetErrorServerMsg()
		{
			string serverName = Server.Name;
			// A non-empty IP address is appended as Name(label:IP), with the label taken from
			// RmServer.IPAddress.
			if (Server.IPAddress != "")
			{
				serverName += "(" + RmServer.IPAddress + ":" + Server.IPAddress + ")";
			}
			return serverName;
		}

		protected string GetAccessErrorMsg(string gatheringType, System.Exception e)
		{
			// The formatted message names the access name and gathering type, and the exception
			// text follows on a new line.
			string msg = string.Format(RmServer.FailedToAccessDataProvider, Server.AccessName, gatheringType);
			msg += "\r\n" + e.Message;
			return msg;
		}
	}
}
