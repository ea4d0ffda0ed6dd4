namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One value of a performance indicator at one time, as collected (RM_PerformanceData's
	/// Datetime and Data columns) and handed between the service, its console and the data tool.
	/// </summary>
	[Serializable]
	public class Data
	{
		public DateTime Time;
		public float Value;
	}
}
