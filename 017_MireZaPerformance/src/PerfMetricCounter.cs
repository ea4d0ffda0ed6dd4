namespace MireZa.Performance
{
	/// <summary>
	/// The ESX performance counters the service asks vCenter/ESX for; rm_esxperformance.xml
	/// gives each one the counter key it matches on the host.
	/// </summary>
	public enum PerfMetricCounter
	{
		IDX_USAGE_PERCENT,
		IDX_USAGE_MHZ,
		CpuWaitTimes,
		IDX_MEMORY_USAGE,
		IDX_USED_MB,
		Used,
		IDX_READ_KBPS,
		IDX_WRITE_KBPS,
		IDX_DISK_READ_REQ_S,
		IDX_DICK_WRITE_REQ_S,
		IDX_DISK_READ_LATENCY,
		IDX_DISK_WRITE_LATENCY,
		Received,
		Transmitted,
		PacketsReceived,
		PacketsTransmitted,
		ReceivingPacketLoss,
		SendingPacketLoss
	}
}
