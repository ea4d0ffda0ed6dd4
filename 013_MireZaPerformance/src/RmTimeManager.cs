/*
 * Maps each gathering interval choice to its length as a TimeSpan, from one minute up to one day.
 */
namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The lengths of the gathering intervals the console offers.
	/// </summary>
	public class RmTimeManager
	{
		public static TimeSpan GetTimeSpan(SpanTimeEnum span)
		{
			switch (span)
			{
				case SpanTimeEnum.Minute1: return TimeSpan.FromMinutes(1);
				case SpanTimeEnum.Minute3: return TimeSpan.FromMinutes(3);
				case SpanTimeEnum.Minute5: return TimeSpan.FromMinutes(5);
				case SpanTimeEnum.Minute10: return TimeSpan.FromMinutes(10);
				case SpanTimeEnum.Minute15: return TimeSpan.FromMinutes(15);
				case SpanTimeEnum.Minute30: return TimeSpan.FromMinutes(30);
				case SpanTimeEnum.Hour1: return TimeSpan.FromHours(1);
				case SpanTimeEnum.Day1: return TimeSpan.FromDays(1);
				// A value outside the listed choices, such as an integer cast to the enum, is
				// rejected rather than given a default length.
				default: throw new ArgumentOutOfRangeException("span");
			}
		}
	}
}
