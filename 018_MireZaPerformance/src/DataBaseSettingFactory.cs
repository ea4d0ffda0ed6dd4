namespace MireZa.Performance
{
	using System;
	using System.IO;

	public class DataBaseSettingFactory
	{
		public const string FileName = "rm_database.xml";

		/// <summary>
		/// A null path means rm_database.xml in the program's folder. A missing or unreadable
		/// file throws, which the callers report or replace with a new setting.
		/// </summary>
		public DataBaseSetting Load(string path)
		{
			SettingFile loader = new SettingFile(GetPath(path), typeof(DataBaseSetting), null);
			return (DataBaseSetting)loader.Load();
		}

		public void Save(DataBaseSetting setting, string path)
		{
			SettingFile saver = new SettingFile(GetPath(path), typeof(DataBaseSetting), null);
			saver.Save(setting);
		}

		private static string GetPath(string path)
		{
			if (path == null)
			{
				path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
			}
			return path;
		}
	}
}
