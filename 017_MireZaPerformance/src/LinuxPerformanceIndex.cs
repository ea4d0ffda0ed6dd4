namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The Linux indicator indexes that the memory analyzer computes.
	/// </summary>
	[Serializable]
	public enum LinuxPerformanceIndex
	{
		MEM_AVAIL_KB = 61,
		MEM_AVAIL_PERCENT = 62
	}
}
