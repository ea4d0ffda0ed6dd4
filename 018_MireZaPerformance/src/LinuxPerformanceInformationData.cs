namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One Linux indicator: its resource and index (the index ID chooses the analyzer).
	/// </summary>
	[Serializable]
	public class LinuxPerformanceInformationData
	{
		public BuiltinResource Resource = new BuiltinResource();
		public BuiltinPerformanceIndex PerformanceIndex = new BuiltinPerformanceIndex();
	}
}
