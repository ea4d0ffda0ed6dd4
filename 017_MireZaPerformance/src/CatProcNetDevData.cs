namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Network counters read from /proc/net/dev or vmware-cmd, with the time (or uptime) they
	/// were read at, so that two readings give a rate.
	/// </summary>
	public class CatProcNetDevData
	{
		public long Receive;
		public long Transmit;
		public DateTime DateTime;
		public long Uptime;
	}
}
