namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How the service gets one builtin indicator: from Windows (and Hyper-V) performance
	/// counters, from the Linux indicator of LinuxPerformanceIndexID, or from PVM.
	/// </summary>
	[Serializable]
	public class BuiltinPerformanceEntityData
	{
		public PerformanceInformationType Type;
		public string CategoryName = "";
		public string CounterName = "";
		public string InstanceName = "";
		public string HyperVCategoryName = "";
		public string HyperVCounterName = "";
		public string HyperVInstanceName = "";
		public int LinuxResourceID;
		public int LinuxPerformanceIndexID;
	}
}
