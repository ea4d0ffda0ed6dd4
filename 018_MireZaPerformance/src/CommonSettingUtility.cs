namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Settings shared by the resource monitor's programs.
	/// </summary>
	public class CommonSettingUtility
	{
		/// <summary>
		/// The folder the programs write their logs to: the program's own folder, without a
		/// trailing separator (callers add the separator and the file name).
		/// </summary>
		public static string GetLogPath()
		{
			return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
		}
	}
}
