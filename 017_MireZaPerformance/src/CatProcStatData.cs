namespace MireZa.Performance
{
	/// <summary>
	/// CPU time counters of the cpu line of /proc/stat, in jiffies.
	/// </summary>
	public class CatProcStatData
	{
		public long Total;
		public long Idle;
	}
}
