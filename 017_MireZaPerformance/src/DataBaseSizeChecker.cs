/*
 * Periodically measures the database size and raises a warning when it reaches a threshold. The
 * constructor fixes a base time and starts a one-shot timer through Init. Each time the timer
 * fires, OnTimer re-reads the warning value from the service configuration, queries the size, and
 * logs and notifies when the size is at or above that value. It then re-arms the timer. End stops
 * and disposes the timer under the same lock that OnTimer holds while it checks.
 */
using System;
using System.Timers;
using System.Diagnostics;

namespace MireZa.Performance
{
	/// <summary>
	/// データベースのサイズを定期的に確認するクラス。
	/// </summary>
	public class DataBaseSizeChecker
	{
		private Timer _Timer;
		private TimeSpan _CheckSpan;
		/// <summary>
		/// Midnight (UTC) of the day the checker was built. It never changes afterwards, and
		/// together with _CheckSpan it is what every RmTime.GetInterval call uses to compute the
		/// next wait.
		/// </summary>
		private DateTime _BaseTime;
		private float _WarningValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="checkSpan"></param>
		/// <param name="warningValue"></param>
		public DataBaseSizeChecker(TimeSpan checkSpan, float warningValue)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("DataBaseSizeChecker.DataBaseSizeChecker",true);
				this._CheckSpan = checkSpan;
				this._WarningValue = warningValue;
				this._BaseTime = DateTime.UtcNow.Date;

				this._Timer = new Timer();
				this._Timer.Elapsed += new ElapsedEventHandler(this.OnTimer);
				// One-shot timer: it fires once per arming and stays idle until Init or the
				// finally block of OnTimer enables it again.
				this._Timer.AutoReset = false;
				this.Init();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("DataBaseSizeChecker.DataBaseSizeChecker",false);
			}
		}

		/// <summary>
		/// タイマーを開始する。
		/// </summary>
		public void Init()
		{
		
			this._Timer.Interval = RmTime.GetInterval(this._BaseTime, this._CheckSpan);
			this._Timer.Enabled = true;
		}

		/// <summary>
		/// タイマーを停止して破棄する。
		/// </summary>
        public void End()
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("DataBaseSizeChecker.End",true);
                
                // Shares the lock on this object with OnTimer, so End waits for a size check in
                // progress to finish before disabling and disposing the timer.
                lock(this)
                {
                    this._Timer.Enabled = false;
                    this._Timer.Dispose();
                }
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("DataBaseSizeChecker.End",false);
            }
        }

		/// <summary>
		/// タイマー満了時にデータベースサイズを確認する。
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void OnTimer(object source, ElapsedEventArgs e)
		{
			try
			{
                ServiceRegistry.Service.WriteTrace(
                    "DataBaseSizeChecker.OnTimer", true, TraceLevel.Verbose);
                // Skipping while the service is not running or is aborting still passes through
                // the finally block, so the timer is re-armed and checks resume on a later tick.
                if (ServiceRegistry.Service.Status != RmServiceStatus.Running
                    || ServiceRegistry.IsAbortEndStart)
                {
                    return;
                }
                lock (this)
                {
					// The threshold is re-read from the configuration on every tick, so a changed
					// DBSizeWarningValue takes effect at the next check and replaces the value
					// given to the constructor.
					this._WarningValue = ServiceRegistry.Service.Config.DBSizeWarningValue;
					
					float dbSize = RmDBSizeReaderUtil.GetDBSize(ServiceRegistry.DataBase.DataBaseConnectionDBSize, ServiceRegistry.DBSetting.DataBaseName);

					// Reaching the threshold exactly counts: a warning value of 100 and a measured
					// size of 100 produce both the log entry and the notification.
					if(dbSize >= this._WarningValue)
					{
						ServiceRegistry.Service.WriteLine(TraceLevel.Warning, 
							RmServer.EvtDBSizeWarning, 
							dbSize, this._WarningValue);
                        ServiceRegistry.Service.Notify(67, null,
							dbSize, this._WarningValue);
						return;
					}
                }
			}
			finally
			{
				this._Timer.Interval = RmTime.GetInterval(this._BaseTime, this._CheckSpan);
				// The wait is padded by 50,000 ms, so if GetInterval yields 3,600,000 ms the next
				// tick comes after 3,650,000 ms.
				this._Timer.Interval += 50000;
				// Enable is automatically set to false if the timer is configured to raise 
				// the Elapsed event only once (i.e., if the AutoReset property value is false). 
				// It cannot be reset to true using the Enabled property.
				this._Timer.Enabled = true;
				ServiceRegistry.Service.WriteTrace("DataBaseSizeChecker.OnTimer",false, TraceLevel.Verbose);
			}
		}
    }
}
