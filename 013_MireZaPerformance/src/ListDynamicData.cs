namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The columns a list adds for the indicators (PerformanceDatas) and the statistics it may
	/// show them by, DefaultStatistics giving the one used when none is chosen.
	/// </summary>
	[Serializable]
	public class ListDynamicData
	{
		public ListPerformanceData[] PerformanceDatas = new ListPerformanceData[0];
		public ListStatistics[] Statistics = new ListStatistics[0];
		public int DefaultStatistics;
	}
}
