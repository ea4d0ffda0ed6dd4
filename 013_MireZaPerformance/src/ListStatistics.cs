namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A statistic a list can show its indicators' values by, under its title.
	/// </summary>
	[Serializable]
	public class ListStatistics
	{
		public string Title;
		public StatisticalMethod Method;
	}
}
