namespace MireZa.Performance
{
	/// <summary>
	/// Disk totals read from df -k or vdf (EDACatProcVmware).
	/// </summary>
	public class DfKData
	{
		public long Total;
		public long Available;
	}
}
