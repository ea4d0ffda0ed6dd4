/*
 * Runs every configured summary on one shared one-shot timer. Init builds one summary instance per
 * setting with a nonzero save period, each writing through the table adapter registered for its
 * summary interval. It then arms the timer on the shortest of those intervals. When the timer
 * fires, OnTimer passes the precomputed summary time to every instance in list order and re-arms
 * through StartTimer. End disposes the timer and clears the field, so no further arming happens.
 * The constructor also turns on summary-scope readjustment in the registry's summary manager when
 * the default data asks for it.
 */
using System;
using System.Collections;
using System.Timers;
using System.Diagnostics;

namespace MireZa.Performance
{
	/// <summary>
	/// 定期的にサマリ処理を実行するクラス。
	/// </summary>
	public class OnTimerSummaryManager
	{
		/// <summary>
		/// One OntimerSummaryInstance per qualifying setting, appended by Init and executed in that
		/// order by OnTimer.
		/// </summary>
		private ArrayList _InstanceList;

		private Timer _Timer;
		/// <summary>
		/// Predicted firing time, computed when the timer is armed rather than when the tick
		/// arrives. Every instance receives this same value in a given round.
		/// </summary>
		private DateTime _SummaryTime;
		/// <summary>
		/// Shortest SummaryInterval among the qualifying settings. Zero means no setting qualified,
		/// and StartTimer then never arms the timer.
		/// </summary>
		private TimeSpan _Interval;

		private bool _ReadjustSummaryDataScope;
		private int _ReadjustTime;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OnTimerSummaryManager()
		{
            try
            {
                ServiceRegistry.Service.
                    WriteTrace(
                    "OnTimerSummaryManager.OnTimerSummaryManager",
                    true,
                    TraceLevel.Verbose);

                this._SummaryTime = DateTime.UtcNow;
                this._Interval = TimeSpan.Zero;
                this._Timer = null;

                this._InstanceList = new ArrayList();

                // The comparison ignores case, so "on" or "ON" also enable readjustment. The
                // values are stored on the object held by ServiceRegistry.SummaryManager, not
                // through this instance.
                if (string.Compare(
                    ServiceRegistry.DefaultData.ReadjustSummaryDataScope, "On", true) == 0)
                {
                    ServiceRegistry.SummaryManager.ReadjustSummaryDataScope = true;
                    ServiceRegistry.SummaryManager.ReadjustTime = 
                        ServiceRegistry.DefaultData.ReadjustTime;
                }
            }
            finally
            {
                ServiceRegistry.Service.
                    WriteTrace(
                    "OnTimerSummaryManager.OnTimerSummaryManager",
                    false,
                    TraceLevel.Verbose);
            }
		}

		/// <summary>
		/// サマリ設定ごとのサマリインスタンスを作成し、タイマーを開始する。
		/// </summary>
        /// <param name="summarySettingList"></param>
        /// <param name="adapterDictionary"></param>
		/// <param name="dbSetting"></param>
        public void Init(IList summarySettingList, IDictionary adapterDictionary,
                              DataBaseSetting dbSetting)
		{
            DataBaseTableAdapter dataBaseTableAdapter;
            RmSummaryDataWriter summaryDataWriter;
            OntimerSummaryInstance summaryInstance;

            foreach (SummarySetting setting in summarySettingList)
            {
                // A setting with a zero save period gets no instance and does not influence the
                // timer interval.
                if (setting.SavePeriod == TimeSpan.Zero)
                {
                    continue;
                }

                dataBaseTableAdapter = (DataBaseTableAdapter) adapterDictionary[setting.SummaryInterval];

                summaryDataWriter = new RmSummaryDataWriter(dataBaseTableAdapter);
                
                summaryInstance = new OntimerSummaryInstance(setting, summaryDataWriter,
                                                             dbSetting);

                // Keeps the shortest interval seen. For settings of 5 minutes, 1 hour and 1 day,
                // the timer is driven by 5 minutes, and every instance is executed on each of
                // those ticks.
                if (this._Interval == TimeSpan.Zero)
                {
                    this._Interval = setting.SummaryInterval;
                }
                else if (this._Interval > setting.SummaryInterval)
                {
                    this._Interval = setting.SummaryInterval;
                }

                this._InstanceList.Add(summaryInstance);
            }

			this._Timer = new Timer();
			this._Timer.Elapsed += new ElapsedEventHandler(this.OnTimer);
			this._Timer.AutoReset = false;
            //サマリ間隔の時間をもとにTimerを開始する
            StartTimer();

		}

		/// <summary>
		/// 次のサマリ時刻に向けてタイマーを開始する。
		/// </summary>
		private void StartTimer()
		{
			lock(this)
			{
				// A null timer (after EndTimer) or a zero interval leaves the timer unarmed. This
				// is how End stops the re-arming done in OnTimer's finally block.
				if(this._Timer != null && this._Interval != TimeSpan.Zero)
				{
                    this._Timer.Interval = RmTime.GetInterval(DateTime.MinValue,
                                                              this._Interval);

					// Adds 40,000 ms to the computed wait. If GetInterval yields 300,000 ms, the
					// timer waits 340,000 ms and _SummaryTime becomes now plus 340,001 ms.
					this._Timer.Interval +=40000;

                    this._SummaryTime = DateTime.UtcNow.AddMilliseconds(this._Timer.Interval+1);

                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose,
                        "Next summary time is {0}(wait for {1}ms)",
                        this._SummaryTime, this._Timer.Interval);

					this._Timer.Enabled = true;
				}
			}
		}
		
		/// <summary>
		/// タイマーを停止して破棄する。
		/// </summary>
		private void EndTimer()
		{
			lock(this)
			{
				// Expects Init to have created the timer; before Init, _Timer is still null here.
				this._Timer.Enabled = false;
				this._Timer.Dispose();
				this._Timer = null;
			}
		}

		/// <summary>
		/// タイマー満了時にサマリ処理を実行する。
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void OnTimer(object source, ElapsedEventArgs e)
		{
			try
			{
                ServiceRegistry.Service.WriteTrace(
                    "OnTimerSummaryManager.OnTimer",
                    true,
                    TraceLevel.Verbose);
                if (ServiceRegistry.Service.Status != RmServiceStatus.Running
                    || ServiceRegistry.IsAbortEndStart)
                {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Info,
                        "OnTimerSummaryManager.OnTimer[Service.Status:{0};IsAbortEndStart:{1}]"
                        , ServiceRegistry.Service.Status, ServiceRegistry.IsAbortEndStart);
                    return;
                }

                // An exception from one instance ends the loop, so later instances are skipped for
                // that tick. The catch logs the message and the finally block still re-arms.
                foreach (OntimerSummaryInstance summaryInstance in this._InstanceList)
                {
                    summaryInstance.Execute(this._SummaryTime);

                }
			}
			catch(Exception ex)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Error,
					RmServer.LoggingErrorMessageFormatString, 
					"OnTimerSummaryManager.OnTimer",ex.Message);
			}
			finally
			{
                // Runs on every exit path, including the early return for a stopped service, so
                // summaries resume once the service is running again.
                this.StartTimer();
				ServiceRegistry.Service.
					WriteTrace("OnTimerSummaryManager.OnTimer",
					false,TraceLevel.Verbose);
			}
		}

        public void End()
        {
            this.EndTimer();
        }

		/// <summary>
		/// 閾値に相当するサマリ中の配列の中に種別もしくはインスタンス
		/// に該当する値が存在しなかった場合に削除を行うタスクオペのパフォーマンスを向上を
		/// 目的としたサマリ配列参照用範囲（何日前から何日後まで）の取得を行うか否かの設定フラグ
		/// </summary>
		public bool ReadjustSummaryDataScope
		{
			set
			{
				this._ReadjustSummaryDataScope = value;
			}
			get
			{
				return this._ReadjustSummaryDataScope;
			}
		}
		/// <summary>
		/// サマリ参照用範囲再計算の起動時間(UTC)
		/// </summary>
		public int ReadjustTime
		{
			set
			{
				this._ReadjustTime = (int)value;
			}
			get
			{
				return (int)this._ReadjustTime;
			}
		}

	}
}
