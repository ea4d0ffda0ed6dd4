/*
 * Computes the time window a graph covers, in UTC truncated to whole seconds, in real-time or
 * history mode. InitTime passes DisplaySpan through RmTime.MultiplePlotPeriod with PlotSpan, then
 * places the window: real-time mode ends it at the corrected current second, history mode ends it
 * DisplaySpan after StartTime. Update moves the end to now and, once LatestDataTime is set, starts
 * the window half a plot period after the latest received data. Every field holds MinValue until
 * assigned, and GraphMode starts as History.
 */
using System;
using MireZa;

namespace MireZa.Performance
{
	/// <summary>
	/// 描画タイムスパンのクラス
	/// </summary>
	public class TimeAxis : ICloneable
	{
		/// <summary>
		/// 表示期間
		/// </summary>
		public TimeSpan DisplaySpan;
		/// <summary>
		/// 描画開始日時
		/// </summary>
		public DateTime StartTime;
		/// <summary>
		/// 描画終了日時
		/// </summary>
		public DateTime EndTime;
		/// <summary>
		/// 描画周期
		/// </summary>
		public TimeSpan PlotSpan;
		/// <summary>
		/// 取得データ終了日時
		/// </summary>
		public DateTime LatestDataTime;
		/// <summary>
		/// 描画モード（リアルタイム、ヒストリ）
		/// </summary>
		public GraphMode GraphMode;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TimeAxis()
		{
			this.DisplaySpan = TimeSpan.MinValue;
			this.StartTime = DateTime.MinValue;
			this.EndTime = DateTime.MinValue;
			this.PlotSpan =  TimeSpan.MinValue;
			this.LatestDataTime = DateTime.MinValue;
			this.GraphMode = GraphMode.History;
		}

		/// <summary>
		/// 時間を初期化する
		/// </summary>
		public void InitTime()
		{
			switch ( this.GraphMode )
			{
				case GraphMode.Real:
					this.InitRealTimeAxis();					
					break;
					
				case GraphMode.History:
					this.InitHistoryAxis();
					break;
					
				// Any other mode leaves every field unchanged.
				default:
					//NOP
					break;
			}					
		}

		/// <summary>
		/// Realの時の時間を初期化する
		/// </summary>
		private void InitRealTimeAxis()
		{
			this.DisplaySpan = RmTime.MultiplePlotPeriod(
				this.DisplaySpan, this.PlotSpan
				);

			DateTime now = DateTime.UtcNow;
			// Rebuilding from its parts drops the sub-second ticks, and the result's Kind is
			// Unspecified.
			now = new DateTime(
				now.Year, now.Month, now.Day,
				now.Hour, now.Minute, now.Second
				);

			// EndTime is the current second passed through RmTime.CorrectedTime with PlotSpan, and
			// StartTime lies one DisplaySpan before it.
			this.EndTime = RmTime.CorrectedTime(DateTime.MinValue, now, this.PlotSpan);
			this.StartTime = this.EndTime - this.DisplaySpan;	
		}

		/// <summary>
		/// 描画時間を更新する
		/// </summary>
		public void Update()
		{
			DateTime now = DateTime.UtcNow;
			now = new DateTime(
				now.Year, now.Month, now.Day,
				now.Hour, now.Minute, now.Second
				);
			
			this.EndTime = RmTime.CorrectedTime(DateTime.MinValue, now, this.PlotSpan);			

			// MinValue means no data has arrived yet, so the window keeps its span and only slides
			// forward.
			if ( this.LatestDataTime == DateTime.MinValue )
			{
				this.StartTime = this.EndTime - this.DisplaySpan;			
			}
			else
			{
				// With data, the window starts half a plot period after the latest data and its
				// span is recomputed. Example: LatestDataTime 12:00:00 and PlotSpan 10 s give
				// StartTime 12:00:05; with EndTime 12:01:00 the DisplaySpan becomes 55 s.
				this.StartTime = this.LatestDataTime 
					+ new TimeSpan(this.PlotSpan.Ticks / (long)2);

				this.DisplaySpan = this.EndTime - this.StartTime;
			}
		}

		/// <summary>
		/// Historyの時の時間を初期化する
		/// </summary>
		private void InitHistoryAxis()
		{
			this.DisplaySpan =  RmTime.MultiplePlotPeriod(
				this.DisplaySpan, this.PlotSpan
				);

			// History mode keeps the caller's StartTime and derives only the end.
			this.EndTime = this.StartTime + this.DisplaySpan;
		}

		#region ICloneable メンバ

		/// <summary>
		/// クローンを作る
		/// </summary>
		/// <returns>クローンオブジェクト</returns>
		public object Clone()
		{
			// Each field is assigned directly to a new instance.
			TimeAxis obj = new TimeAxis();

			obj.DisplaySpan = this.DisplaySpan;
			obj.StartTime = this.StartTime;
			obj.EndTime = this.EndTime;
			obj.PlotSpan = this.PlotSpan;
			obj.LatestDataTime = this.LatestDataTime;
			obj.GraphMode = this.GraphMode;

			return obj;
		}

		#endregion
	}
}
