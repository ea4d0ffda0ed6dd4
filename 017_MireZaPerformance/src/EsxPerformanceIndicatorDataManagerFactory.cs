/*
 * Reads rm_esxperformance.xml from the application's base directory through SettingFile and casts
 * the loaded object to EsxPerformanceIndicatorDataManager.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;

	public class EsxPerformanceIndicatorDataManagerFactory
	{
		public const string FileName = "rm_esxperformance.xml";

		public EsxPerformanceIndicatorDataManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(EsxPerformanceIndicatorDataManager), null);
			return (EsxPerformanceIndicatorDataManager)file.Load();
		}
	}
}
