namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The console's settings (rm_console.xml beside the program): the resource monitor service
	/// it connects to (host, port, user), the host and port on which it takes the service's
	/// notices, whether the service's debug log is copied to the console's standard output
	/// (UseRemoteConsole), and the export settings.
	/// </summary>
	[Serializable]
	public class RmGuiData
	{
		public const string FileName = "rm_console.xml";

		public string ServerName = "127.0.0.1";
		public int ServerPort = 26200;
		public string UserName = "";
		public string GuiServerName = "127.0.0.1";
		public int GuiPort = 26201;
		public string UseIpAddress = "true";
		public bool UseRemoteConsole = false;
		public OutputSetting OutputSetting = new OutputSetting();

		/// <summary>
		/// The settings in the file; the defaults when there is none.
		/// </summary>
		public static RmGuiData Load(string path)
		{
			if (!System.IO.File.Exists(path))
				return new RmGuiData();
			return (RmGuiData)new SettingFile(path, typeof(RmGuiData), new Type[] { typeof(OutputSetting) }).Load();
		}

		public void Save(string path)
		{
			new SettingFile(path, typeof(RmGuiData), new Type[] { typeof(OutputSetting) }).Save(this);
		}
	}
}
