/*
 * Reads rm_reflectionsetting.xml from the application's base directory through SettingFile and
 * casts the loaded object to ReflectionSettingDataManager.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;

	public class ReflectionSettingDataManagerFactory
	{
		public const string FileName = "rm_reflectionsetting.xml";

		public ReflectionSettingDataManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(ReflectionSettingDataManager), null);
			return (ReflectionSettingDataManager)file.Load();
		}
	}
}
