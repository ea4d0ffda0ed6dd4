namespace MireZa.Performance
{
	/// <summary>
	/// Total and free size of a Hyper-V host's disks (WMIAccessProvider.GetDiskInfo).
	/// </summary>
	public class DiskInfo
	{
		public float TotalSize;
		public float FreeSpace;
	}
}
