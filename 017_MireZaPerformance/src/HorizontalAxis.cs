/*
 * Tracks two time windows for a graph's horizontal axis. GetData is the range still to be read
 * from the database, and Calc is the one-plot-period bucket that samples are currently counted
 * into. InitStart or InitEnd sets both windows. Update then moves GetData forward to the present.
 * UpdateCalcPeriod moves Calc forward as sample times pass its end. CorrectedTime snaps times onto
 * a grid of plot periods anchored at BaseTime, so BaseTime must be set before InitEnd or Update is
 * called.
 */
namespace MireZa.Performance
{
	using System;

	/// <summary>
	///  横軸計算用クラス
	/// </summary>
	public class HorizontalAxis
	{
		/// <summary>
		/// プロット間隔
		/// </summary>
		public TimeSpan PlotPeriod;
		/// <summary>
		/// サマリ間隔
		/// </summary>
		public TimeSpan? SummarySpan;
		/// <summary>
		/// 計算対象期間
		/// </summary>
		public Period Calc;
		/// <summary>
		/// データ取得対象期間
		/// </summary>
		public Period GetData;
		/// <summary>
		/// 基準時刻
		/// </summary>
		public DateTime BaseTime;
		/// <summary>
		/// 最古のデータの時刻
		/// </summary>
		public DateTime OldestDataTime = DateTime.MinValue;

		/// <summary>
		/// 最初に使用するインスタンス変数の値を初期化する
		/// </summary>
		/// <param name="startTime">開始時刻</param>
		/// <param name="period">表示期間</param>
		/// <param name="plotPeriod">プロット間隔</param>
		/// <param name="readFromCollectData">収集データテーブルから取得する</param>
		public void InitStart(DateTime startTime, TimeSpan period, TimeSpan plotPeriod, bool readFromCollectData)
		{
			RmTime.CheckDateTime(startTime, RmServer.ErrIllegalDisplayEndTime);
			RmTime.CheckTimeSpan(period, RmServer.ErrIllegalDisplaySpan);
			// Rebuilding from days, hours, minutes and seconds drops any sub-second part. For
			// example, 1 min 0.5 s becomes 1 min.
			TimeSpan plotPer = new TimeSpan(plotPeriod.Days, plotPeriod.Hours, plotPeriod.Minutes, plotPeriod.Seconds);
			DateTime endTime = startTime + period;
			DateTime start = startTime;

			//表示終了時刻が現在時刻より前の場合
			if( readFromCollectData == false && endTime <= DateTime.UtcNow )
			{
				//補正後の表示終了時刻
				DateTime correctedEndTime = GetEnableTime();
				if( endTime > correctedEndTime )
				{
					//プロット間隔の倍数に切捨て
					endTime = endTime - new TimeSpan( ( (endTime - correctedEndTime).Ticks / plotPer.Ticks + 1 ) * plotPer.Ticks );
				}

				// The end is never allowed to fall before the start.
				endTime = ( endTime > start )? endTime : start;
			}

			this.PlotPeriod = plotPer;
			this.GetData.End = endTime;
			this.GetData.Start = start;
			this.Calc.Start = this.GetData.Start;
			// Calc starts out as the first plot interval of the window.
			this.Calc.End = this.GetData.Start + this.PlotPeriod;
		}

		/// <summary>
		/// 終了時刻から表示を開始する
		/// </summary>
		/// <param name="endTime"></param>
		/// <param name="period"></param>
		/// <param name="plotPeriod"></param>
		public void InitEnd(DateTime endTime, TimeSpan period, TimeSpan plotPeriod)
		{
			RmTime.CheckDateTime(endTime, RmServer.ErrIllegalDisplayEndTime);
			RmTime.CheckTimeSpan(period, RmServer.ErrIllegalDisplaySpan);
			TimeSpan plotPer = new TimeSpan(plotPeriod.Days, plotPeriod.Hours, plotPeriod.Minutes, plotPeriod.Seconds);
			// Both ends are snapped to the BaseTime grid. Any failure while computing or checking
			// the start is reported as an out-of-range display span.
			DateTime end = CorrectedTime(this.BaseTime, endTime, plotPer);
			DateTime start;
			try
			{
				start = CorrectedTime(this.BaseTime, endTime - period, plotPer);
				RmTime.CheckDateTime(start, RmServer.ErrIllegalDisplaySpan);
			}
			catch
			{
				throw new ArgumentOutOfRangeException(RmServer.ErrIllegalDisplaySpan);
			}

			this.PlotPeriod = plotPer;
			this.GetData.End = end;
			this.GetData.Start = start;

			this.Calc.Start =this.GetData.Start;
			this.Calc.End = this.GetData.Start + this.PlotPeriod;
	
		}

		/// <summary>
		/// データ取得期間を更新する
		/// </summary>
		public void Update()
		{

			DateTime current = DateTime.UtcNow;
			// Sub-second precision is dropped before snapping.
			current = new DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, current.Second);
			// The new read range begins where the last one ended, so successive reads are
			// contiguous.
			this.GetData.Start = this.GetData.End;
			this.GetData.End = CorrectedTime(this.BaseTime, current, this.PlotPeriod);
		}

		/// <summary>
		/// 取得可能な最大時刻を取得する
		/// </summary>
		/// <returns></returns>
		public DateTime GetEnableTime()
		{
			DateTime current = DateTime.UtcNow;
			current = new DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, current.Second);

			DateTime end;
			if( this.SummarySpan.HasValue )
			{
                // 5分に省略比率を掛けた分を差し引き、サマリ間隔に切り捨て
                TimeSpan summarySpan = this.SummarySpan.Value;
	            // 3,000,000,000 ticks is five minutes. The result is floored to a multiple of the
	            // summary span. For example, with a ratio of 1 and a one-hour span, 10:03 minus 5
	            // min is 9:58, which floors to 9:00.
	            end = new DateTime((current.Ticks - (Int64)(3000000000f * ServiceRegistry.DefaultData.CommandOmitRatio)) / summarySpan.Ticks * summarySpan.Ticks);
            }
			else
			{
				// Without a summary span, the backoff is the plot period times the omit ratio,
				// with no flooring.
				end = new DateTime(current.Ticks - (Int64)(this.PlotPeriod.Ticks * ServiceRegistry.DefaultData.CommandOmitRatio));
			}
			return end;
			
		}

		/// <summary>
		/// 計算開始時刻・計算終了時刻・プロット間隔を比較し、計算開始時刻と計算終了時刻のセットを更新する
		/// </summary>
		public bool UpdateCalcPeriod(DateTime time)
		{

			//時刻が、現在保持している計算終了時刻以降かどうか

			if (this.Calc.End <= time)
			{
				TimeSpan tmp;

				tmp = RmTime.MultiplePlotPeriod(time - this.Calc.End, this.PlotPeriod);
				//取得時点で、ぴったりプロット間隔で取れている場合
				if ((long)((time - this.Calc.End).TotalMilliseconds % this.PlotPeriod.TotalMilliseconds) == 0)
					tmp += this.PlotPeriod;

				this.Calc.End = this.Calc.End + tmp; // 計算終了時刻をプロット間隔分移動
				// Calc always stays exactly one plot period wide.
				this.Calc.Start = this.Calc.End - this.PlotPeriod; // 計算開始時刻を終了時刻の１プロット前

				// True tells the caller that a bucket boundary was crossed and the previous bucket
				// is complete.
				return true;
			}

			return false;

		}


		/// <summary>
		/// 指定された時刻を、指定されたプロット間隔幅の目的の値に変換する
		/// </summary>
		/// <param name="baseTime">プロット間隔の基準となる時刻</param>
		/// <param name="time">変換前の時刻</param>
		/// <param name="plotPeriod">プロット間隔</param>
		/// <returns>変換後の時刻</returns>
		public static DateTime CorrectedTime(DateTime baseTime, DateTime time, TimeSpan plotPeriod)
		{
			DateTime ans = new DateTime(0);

			// The grid anchor is BaseTime moved back by the plot period times the omit ratio,
			// rounded up to whole ticks.
			DateTime target = baseTime - new TimeSpan((long)Math.Ceiling((double)plotPeriod.Ticks * ServiceRegistry.DefaultData.CommandOmitRatio));
			// Floor division snaps down onto the grid, even for times before the anchor. With an
			// anchor of 10:00 and a 5 min plot, 10:12 gives 10:10 and 9:57 gives 9:55.
			ans = target + new TimeSpan((long)(Math.Floor((double)(time - target).Ticks / plotPeriod.Ticks) * plotPeriod.Ticks));

			return ans;
		}
	}
}
