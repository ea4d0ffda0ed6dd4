namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Reads and writes (count and sectors) summed over the disks of /proc/diskstats.
	/// </summary>
	public class DiskStatsData
	{
		public long Reads;
		public long ReadSectors;
		public long Writes;
		public long WriteSectors;
		public DateTime DateTime;
	}
}
