namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The Linux indicators' definitions (rm_linuxperformance.xml, read by
	/// LinuxPerformanceInformationDataManagerFactory). The console only loads them; the service
	/// reads their entries.
	/// </summary>
	[Serializable]
	public partial class LinuxPerformanceInformationDataManager
	{
	}
}
