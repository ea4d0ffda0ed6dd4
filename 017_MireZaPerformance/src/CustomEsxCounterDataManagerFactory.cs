/*
 * Reads rm_customesxcounter.xml from the application's base directory through SettingFile and
 * casts the loaded object to CustomEsxCounterDataManager.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;

	public class CustomEsxCounterDataManagerFactory
	{
		public const string FileName = "rm_customesxcounter.xml";

		public CustomEsxCounterDataManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(CustomEsxCounterDataManager), null);
			return (CustomEsxCounterDataManager)file.Load();
		}
	}
}
