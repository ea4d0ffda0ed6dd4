/*
 * Deserializes the builtin indicator definitions from a fixed file name beside the program.
 * BuiltinResource and BuiltinPerformanceIndex are handed to SettingFile as extra types.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;

	/// <summary>
	/// Reads the builtin indicators' definitions (rm_builtinperformance.xml beside the program).
	/// </summary>
	public class BuiltinPerformanceInformationDataManagerFactory
	{
		public const string FileName = "rm_builtinperformance.xml";

		public BuiltinPerformanceInformationDataManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(BuiltinPerformanceInformationDataManager), new Type[] { typeof(BuiltinResource), typeof(BuiltinPerformanceIndex) });
			return (BuiltinPerformanceInformationDataManager)file.Load();
		}
	}
}
