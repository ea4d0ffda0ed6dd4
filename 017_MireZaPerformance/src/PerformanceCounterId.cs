namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The builtin indicator IDs (Linux and ESX service console) that the analyzers compute from
	/// their command output; the data analyzer factory picks an analyzer by the same numbers.
	/// </summary>
	[Serializable]
	public enum PerformanceCounterId
	{
		CpuPercentOfCatProc = 1,
		CpuMHzOfCatProc = 4,
		DiskKBytePerSecondOfCatProc = 21,
		DiskIOPerSecondOfCatProc = 22,
		DiskReadKBytePerSecondOfCatProc = 23,
		DiskReadIOPerSecondOfCatProc = 24,
		DiskWriteKBytePerSecondOfCatProc = 25,
		DiskWriteIOPerSecondOfCatProc = 26,
		DiskAvailableMByteOfCatProc = 27,
		DiskAvailableRateOfCatProc = 28,
		NetworkKBytePerSecondOfCatProc = 41,
		NetworkInputKBytePerSecondOfCatProc = 42,
		NetworkOutputKBytePerSecondOfCatProc = 43,
		MemoryAvailableMByteOfCatProc = 61,
		MemoryAvailableRateOfCatProc = 62
	}
}
