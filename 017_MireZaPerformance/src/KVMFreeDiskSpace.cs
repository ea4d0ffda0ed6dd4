namespace MireZa.Performance
{
	/// <summary>
	/// Free disk space of a KVM host: the file system that holds its guests' images.
	/// </summary>
	public class KVMFreeDiskSpace : LDADfK
	{
		public KVMFreeDiskSpace(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
			: base(server, pfmInf, pfmInfEntity, "df -k -P /var/lib/libvirt/images")
		{
		}
	}
}
