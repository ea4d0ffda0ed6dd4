/*
 * Names the builtin indicators by their numeric identifiers. Each member carries an explicit value
 * that is not in sequence, so reordering or adding members doesn't shift the others.
 */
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
		CMDI_TYPE_MEMORY_USED_PERCENT = 62,
		CMDI_TYPE_POWER = 101,
		CMDI_TYPE_RESOURCEPOOL_CPU = 200,
		CMDI_TYPE_DISKFREE_SIZE = 27,
		CMDI_TYPE_DISKFREE_PERCENT = 28,
		CMDI_TYPE_NIC_TOTAL_BYTES = 41,
		CMDI_TYPE_NIC_RCVD_BYTES = 42,
		CMDI_TYPE_NIC_SENT_BYTES = 43
	}
}
