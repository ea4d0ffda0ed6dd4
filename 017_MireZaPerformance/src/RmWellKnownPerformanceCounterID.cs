namespace MireZa.Performance
{
	/// <summary>
	/// Builtin indicator IDs (PerformanceIndexID) that an analyzer computes in its own way: the CPU
	/// ratio and the CPU usage (the data analyzer factory's indexes 1 and 4).
	/// </summary>
	public static class RmWellKnownPerformanceCounterID
	{
		public const int CpuRatio = 1;
		public const int CpuUsage = 4;
	}
}
