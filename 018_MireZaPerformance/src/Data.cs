namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One value of a performance indicator at one time, as collected (RM_PerformanceData's
	/// Datetime and Data columns) and handed between the service, its console and the data tool.
	/// A value type: the service's threshold checks keep samples as Nullable<Data>.
	/// </summary>
	[Serializable]
	public struct Data
	{
		public DateTime Time;
		public float Value;
	}
}
