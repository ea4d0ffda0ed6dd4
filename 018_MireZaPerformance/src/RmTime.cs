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
	}
}
