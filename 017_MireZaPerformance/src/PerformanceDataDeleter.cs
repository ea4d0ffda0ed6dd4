/*
 * Holds three timer-driven background jobs. PerformanceDataDeleter removes stored and summarised
 * performance rows older than their keep periods. RemovedServerDataDeleter purges removed servers
 * older than a keep period. PVMResourcesReflecter queues a PVM resource reflection task on a
 * schedule. Each uses a one-shot System.Timers.Timer that is re-armed in a finally block, so a run
 * that returns early or throws still schedules the next one. Each skips its work unless the
 * service is running normally and not aborting, and End disables and disposes its timer under the
 * same lock that the work runs under.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Timers;
using MireZa.LOD;

namespace MireZa.Performance
{
	// ----------------------------------------------
	// Windows/Linux取得値保持期間
	// ユーザ設定情報を保持する。
	// ----------------------------------------------
	public class PerformanceDataDeleter
	{
		/// <summary>
		/// One-shot (AutoReset false) and re-armed after each run, so runs never overlap on this
		/// timer.
		/// </summary>
		private Timer	_Timer;
		private TimeSpan _DataSavePeriod;
		/// <summary>
		/// Enumerated as SummarySetting items in DeleteSummaryData.
		/// </summary>
		private IList	_SummarySettingList;
		/// <summary>
		/// Fixed at construction; every interval is computed from this anchor and _DeletingSpan by
		/// RmTime.GetInterval.
		/// </summary>
		private DateTime _BaseTime;
		private TimeSpan _DeletingSpan;

		public PerformanceDataDeleter ( TimeSpan deleteSpan, TimeSpan collectDataSavePeriod, IList summarySettingList )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "PerformanceDataDeleter.PerformanceDataDeleter", true );
				_DeletingSpan = deleteSpan;
				_DataSavePeriod = collectDataSavePeriod;
				_SummarySettingList = summarySettingList;
				_BaseTime = DateTime.UtcNow;

				_Timer = new Timer ();
				_Timer.Elapsed += new ElapsedEventHandler ( OnTimer );
				_Timer.AutoReset = false;

				// Arms the timer; Init can also be called again later to reschedule.
				Init ();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace ( "PerformanceDataDeleter.PerformanceDataDeleter", false );
			}
		}

		public void End ()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "PerformanceDataDeleter.End", true );

				lock ( this )
				{
					_Timer.Enabled = false;
					_Timer.Dispose ();
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace ( "PerformanceDataDeleter.End", false );
			}
		}

		public void Init ()
		{
			_Timer.Interval = RmTime.GetInterval ( _BaseTime, _DeletingSpan );
			_Timer.Enabled = true;
		}

		public void OnTimer ( object source, ElapsedEventArgs e )
		{
			DateTime	dt;

			try
			{
				ServiceRegistry.Service.WriteTrace ( "PerformanceDataDeleter.OnTimer", true, TraceLevel.Verbose );

				// ----------------------------------------------
				// 機能：サービスが起動中でなければリターンします 。
				// ----------------------------------------------
				if ( ServiceRegistry.Service.Status != RmServiceStatus.ServiceStartNormal ||
						ServiceRegistry.IsAbortEndStart )
				{
					return;
				}

				lock ( this )
				{
					//----------------------------------------------
					// 機能：古いデータを削除します。
					//----------------------------------------------
					dt = DateTime.UtcNow - _DataSavePeriod;
					// The cutoff is now minus the keep period, written in the sortable "s" format
					// (yyyy-MM-ddTHH:mm:ss), and rows with an earlier Datetime are deleted.
					ServiceRegistry.DataBase.PfmData.Delete ( "Datetime < '" + dt.ToString ( "s" ) + "'" );
					ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "-----Delete Data" );
					ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "**\tolder than {0}", dt.ToString ( "s" ) );
					ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "-----" );

					// Runs inside the same lock, so End cannot dispose the timer halfway through a
					// pass.
					DeleteSummaryData ();
				}
			}
			finally
			{
				//----------------------------------------------
				// 機能：タイマーを再設定します。
				//----------------------------------------------
				_Timer.Interval = RmTime.GetInterval ( _BaseTime, _DeletingSpan );
				_Timer.Enabled = true;

				ServiceRegistry.Service.WriteTrace ( "PerformanceDataDeleter.OnTimer", false, TraceLevel.Verbose );
			}
		}

		// --------------------------------------------
		// 各集計時間単位でデータの削除を行う
		// --------------------------------------------
		private void DeleteSummaryData ()
		{
			DateTime dtNow = DateTime.UtcNow;
			DateTime dt;
			DataBaseTableAdapter summaryDataTableAdapter;
			foreach ( SummarySetting setting in _SummarySettingList )
			{
				// A zero or negative keep period skips that interval, so its summary rows are
				// kept.
				if ( setting.SavePeriod > TimeSpan.Zero )
				{
					dt = dtNow - setting.SavePeriod;
					// The adapter is looked up by the summary interval, and an interval with no
					// adapter is skipped.
					summaryDataTableAdapter = (DataBaseTableAdapter)ServiceRegistry.DataBase.ConnectionForSummaryDataDic[setting.SummaryInterval];
					if ( summaryDataTableAdapter != null )
					{
						summaryDataTableAdapter.Delete ( "Datetime < '" + dt.ToString ( "s" ) + "'" );
						ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "-----Delete Sumamry Data of {0} minites", setting.SummaryInterval );
						ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "**\tolder than {0}", dt.ToString ( "s" ) );
						ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "-----" );
					}
				}
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////
	//
	// Version 4.2 仮想機能対応
	//
	// タイマー
	// （デスクリプションハンドルを作成する仕組み変更）
	//
	/////////////////////////////////////////////////////////////////////////////
	public class RemovedServerDataDeleter
	{
		/// <summary>
		/// One-shot timer re-armed after every run, like the one in PerformanceDataDeleter.
		/// </summary>
		private Timer	_Timer;
		private TimeSpan _DataSavePeriod;
		private DateTime _BaseTime;
		private TimeSpan _DeletingSpan;

		public RemovedServerDataDeleter ( TimeSpan deletingSpan, TimeSpan dataSavePeriod )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "RemovedServerDataDeleter.PerformanceDataDeleter", true );
				_DeletingSpan = deletingSpan;
				_BaseTime = DateTime.UtcNow;

				_Timer = new Timer ();
				_Timer.Elapsed += new ElapsedEventHandler ( OnTimer );
				_Timer.AutoReset = false;

				Init ( dataSavePeriod );
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace ( "RemovedServerDataDeleter.PerformanceDataDeleter", false );
			}
		}

		public void End ()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "RemovedServerDataDeleter.End", true );

				lock ( this )
				{
					_Timer.Enabled = false;
					_Timer.Dispose ();
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace ( "RemovedServerDataDeleter.End", false );
			}
		}

		/// <summary>
		/// Also lets the keep period be changed at runtime; it re-arms the timer from the fixed
		/// base time.
		/// </summary>
		public void Init ( TimeSpan dataSavePeriod )
		{
			_DataSavePeriod = dataSavePeriod;
			_Timer.Interval = RmTime.GetInterval ( _BaseTime, _DeletingSpan );
			_Timer.Enabled = true;
		}

		public void OnTimer ( object source, ElapsedEventArgs e )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "RemovedServerDataDeleter.OnTimer", true, TraceLevel.Verbose );

				// ----------------------------------------------
				// 機能：サービスが起動中でなければリターンします 。
				// ----------------------------------------------
				if ( ServiceRegistry.Service.Status != RmServiceStatus.ServiceStartNormal || ServiceRegistry.IsAbortEndStart )
				{
					return;
				}

				DateTime updated = DateTime.UtcNow - _DataSavePeriod;
				// The cutoff is now minus the keep period and is passed to the resources object to
				// remove older removed-server entries.
				ServiceRegistry.Resources.DeleteOldRemovedServer ( updated );
			}
			finally
			{
				//----------------------------------------------
				// 機能：タイマーを再設定します。
				//----------------------------------------------
				_Timer.Interval = RmTime.GetInterval ( _BaseTime, _DeletingSpan );
				_Timer.Enabled = true;
				ServiceRegistry.Service.WriteTrace ( "RemovedServerDataDeleter.OnTimer", false, TraceLevel.Verbose );
			}
		}
	}

	public class PVMResourcesReflecter
	{
		private Timer	 _Timer;
		private ReflectPvmOption _ReflectPvm;
		/// <summary>
		/// False means the pending tick is only a wait step and must not reflect resources.
		/// </summary>
		private bool           RefFlag = true;

		public PVMResourcesReflecter ( ReflectPvmOption reflectPvm )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "PVMResourcesReflecter.PVMResourcesReflecter", true );
				_Timer = new Timer ();
				_Timer.Elapsed += new ElapsedEventHandler ( OnTimer );
				_Timer.AutoReset = false;

				Init (reflectPvm );
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace ( "PVMResourcesReflecter.PVMResourcesReflecter", false );
			}
		}

		public void End ()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "PVMResourcesReflecter.End", true );

				lock ( this )
				{
					_Timer.Enabled = false;
					_Timer.Dispose ();
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace ( "PVMResourcesReflecter.End", false );
			}
		}

		public void Init (ReflectPvmOption reflectPvm)
		{
			_ReflectPvm = reflectPvm;
			// 時刻オプションが無しの場合開始時刻を記憶する。
			// ブロック化処理のため時刻オプション設定有りと扱う
			if ( !_ReflectPvm.StartTimeFlag )
			{
				// Without a start-time option, the current time becomes the schedule anchor.
				_ReflectPvm.StartTime = DateTime.UtcNow;
			}
			double span = RmTime.GetInterval ( _ReflectPvm.StartTime, _ReflectPvm.TimeSpan, true );
			// Intervals up to 7,200,000 ms (two hours) are used exactly. Longer ones are cut into
			// one-hour waits with RefFlag false, so a target five hours away is reached by several
			// non-reflecting ticks, then one exact final wait.
			if ( span <= 7200000 )
			{
				_Timer.Interval = span;
				RefFlag = true;
			}
			else
			{
				_Timer.Interval = 3600000;
				RefFlag = false;
			}
			// The timer runs only while the reflect option is switched on.
			_Timer.Enabled = _ReflectPvm.Flag;
		}

		public void OnTimer ( object source, ElapsedEventArgs e )
		{
			try
			{
				ServiceRegistry.Service.WriteTrace ( "PVMResourcesReflecter.OnTimer", true, TraceLevel.Verbose );

				// ----------------------------------------------
				// 機能：サービスが起動中でなければリターンします 。
				// ----------------------------------------------
				if ( ServiceRegistry.Service.Status != RmServiceStatus.ServiceStartNormal || ServiceRegistry.IsAbortEndStart || RefFlag==false )
				{
					return;
				}

				////////////////////////////////
				//
				// Version4.2
				//
				    // デスクリプションハンドルを作成する仕組みを変更
				    //  リソース情報の反映タスクをタスクマネージャオブジェクトに追加する
				    TFReflectPvmResources	reflectPvmResourcesTF = new TFReflectPvmResources(true);
				    // The work is queued on the task manager instead of being done on the timer
				    // thread.
				    ServiceRegistry.TaskManager.Add(reflectPvmResourcesTF);
			}
			catch(Exception et)
			{
				ServiceRegistry.Service.WriteLine ( TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,
					"PVMResourcesReflecter.OnTimer", et.Message );
				// The error is logged as a warning and rethrown, after the finally block has
				// re-armed the timer.
				throw;
			}
			finally
			{
				//----------------------------------------------
				// 機能：タイマーを再設定します。
				//----------------------------------------------
				double span = RmTime.GetInterval ( _ReflectPvm.StartTime, _ReflectPvm.TimeSpan, true);
				// Recomputes the next wait by the same two-hour rule as Init.
				if ( span <= 7200000 )
				{
					_Timer.Interval = span;
					RefFlag = true;
				}
				else
				{
					_Timer.Interval = 3600000;
					RefFlag = false;
				}
				_Timer.Enabled = _ReflectPvm.Flag;
				ServiceRegistry.Service.WriteTrace ( "PVMResourcesReflecter.OnTimer", false, TraceLevel.Verbose );
			}
		}
	}
}
