namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The builtin indicators by their PerformanceIndexID (rm_builtinperformance.xml).
	/// </summary>
	[Serializable]
	public enum BuiltinPerformanceIndexID
	{
		CMDI_TYPE_CPU_TOTAL = 1,
		CMDI_TYPE_MEMORY_USED_PERCENT = 2,
		CMDI_TYPE_POWER = 3,
		CMDI_TYPE_RESOURCEPOOL_CPU = 4,
		CMDI_TYPE_DISKFREE_SIZE = 5,
		CMDI_TYPE_DISKFREE_PERCENT = 6,
		CMDI_TYPE_NIC_TOTAL_BYTES = 7,
		CMDI_TYPE_NIC_RCVD_BYTES = 8,
		CMDI_TYPE_NIC_SENT_BYTES = 9
	}
}
