/*
 * Reads rm_sshencode.xml from the application's base directory through SettingFile and casts the
 * loaded object to SshEncodeDataManager.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;

	public class SshEncodeManagerFactory
	{
		public const string FileName = "rm_sshencode.xml";

		public SshEncodeDataManager Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), typeof(SshEncodeDataManager), null);
			return (SshEncodeDataManager)file.Load();
		}
	}
}
