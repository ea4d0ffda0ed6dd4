namespace MireZa.Performance
{
	/// <summary>
	/// Memory totals read from free -b or its like (EDAVcmdMem, EDACatProcVmware).
	/// </summary>
	public class FreeBData
	{
		public long Total;
		public long Available;
	}
}
