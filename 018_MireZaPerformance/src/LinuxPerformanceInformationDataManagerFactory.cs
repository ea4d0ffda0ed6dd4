namespace MireZa.Performance
{
	using System;
	using System.IO;

	/// <summary>
	/// Reads the Linux indicators' definitions (rm_linuxperformance.xml beside the program).
	/// </summary>
	public class LinuxPerformanceInformationDataManagerFactory
	{
		public const string FileName = "rm_linuxperformance.xml";

		public LinuxPerformanceInformationDataManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(LinuxPerformanceInformationDataManager), null);
			return (LinuxPerformanceInformationDataManager)file.Load();
		}
	}
}
