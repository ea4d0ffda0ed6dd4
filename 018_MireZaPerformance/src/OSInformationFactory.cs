namespace MireZa.Performance
{
	using System;
	using System.IO;

	/// <summary>
	/// Reads the operating systems (rm_osinformation.xml beside the program).
	/// </summary>
	public class OSInformationFactory
	{
		public const string FileName = "rm_osinformation.xml";

		public OSInformationManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(OSInformationManager), new Type[] { typeof(OSInformation) });
			return (OSInformationManager)file.Load();
		}
	}
}
