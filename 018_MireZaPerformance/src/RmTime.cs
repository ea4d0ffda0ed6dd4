namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Time grid of the collected and summarised data.
	/// </summary>
	public class RmTime
	{
		/// <summary>
		/// Snaps time down onto the grid of span-long steps that starts at baseTime; e.g. base
		/// DateTime.MinValue, span one hour and 10:12 give 10:00.
		/// </summary>
		public static DateTime CorrectedTime(DateTime baseTime, DateTime time, TimeSpan span)
		{
			long ticks = (time - baseTime).Ticks;
			long steps = ticks / span.Ticks;
			if (ticks % span.Ticks < 0)
			{
				steps--;
			}
			return baseTime + new TimeSpan(steps * span.Ticks);
		}
			/// <summary>
		/// Milliseconds from now (UTC) to the next step of the span-long grid that starts at
		/// baseTime: the wait of a timer that runs on that grid. Never less than 1.
		/// </summary>
		public static double GetInterval(DateTime baseTime, TimeSpan span)
		{
			return GetInterval(baseTime, span, false);
		}

		/// <summary>
		/// As GetInterval(baseTime, span); with wholeSpanOnStep, a now that lies on a step waits a
		/// whole span instead of (almost) nothing.
		/// </summary>
		public static double GetInterval(DateTime baseTime, TimeSpan span, bool wholeSpanOnStep)
		{
			DateTime now = DateTime.UtcNow;
			DateTime next = CorrectedTime(baseTime, now, span) + span;
			double ms = (next - now).TotalMilliseconds;
			if (!wholeSpanOnStep && ms >= span.TotalMilliseconds)
				ms = 1;
			return ms < 1 ? 1 : ms;
		}

		/// <summary>
		/// True once a whole span has passed since errorTime: the time to try a server again after
		/// an access error, for a gathering on the grid of baseTime.
		/// </summary>
		public static bool CheckNowTime(DateTime baseTime, DateTime errorTime, TimeSpan span)
		{
			return CorrectedTime(baseTime, DateTime.UtcNow, span) >= CorrectedTime(baseTime, errorTime, span) + span;
		}

		/// <summary>
		/// The span rounded up to a whole number of plot periods (at least one).
		/// </summary>
		public static TimeSpan MultiplePlotPeriod(TimeSpan span, TimeSpan plotPeriod)
		{
			long n = (span.Ticks + plotPeriod.Ticks - 1) / plotPeriod.Ticks;
			return new TimeSpan((n < 1 ? 1 : n) * plotPeriod.Ticks);
		}

		/// <summary>
		/// ArgumentException with the given message unless the time lies within what the database
		/// keeps (SQL Server's datetime, from 1753).
		/// </summary>
		public static void CheckDateTime(DateTime time, string message)
		{
			if (time < new DateTime(1753, 1, 1) || time > new DateTime(9999, 12, 31))
				throw new ArgumentException(message);
		}

		/// <summary>
		/// ArgumentException with the given message unless the span is positive.
		/// </summary>
		public static void CheckTimeSpan(TimeSpan span, string message)
		{
			if (span <= TimeSpan.Zero)
				throw new ArgumentException(message);
		}
	}
}
