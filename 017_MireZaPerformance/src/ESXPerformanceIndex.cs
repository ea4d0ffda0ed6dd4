namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The ESX indicator indexes that the ESX web-service provider computes from its counters.
	/// </summary>
	[Serializable]
	public enum ESXPerformanceIndex
	{
		CPU_PERCENT = 1,
		CPU_USED_PERCENT = 2,
		CPU_IDLE_PERCENT = 3,
		CPU_USED_MHZ = 4,
		DISK_AVAILABLE_KB = 27,
		DISK_AVAILABLE_PERCENT = 28,
		NET_TOTAL_KB = 41,
		NET_RECEIVED_KB = 42,
		NET_TRANSMITTED_KB = 43,
		NET_PACKET_LOSS = 44,
		NET_PACKETS = 45,
		NET_RECEIVING_PACKET_LOSS = 46,
		NET_PACKETS_RECEIVED = 47,
		NET_SENDING_PACKET_LOSS = 48,
		NET_PACKETS_TRANSMITTED = 49,
		MEM_AVAILABLE_KB = 61,
		MEM_AVAILABLE_PERCENT = 62
	}
}
