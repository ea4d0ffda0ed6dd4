namespace MireZa.Performance
{
	using System;
	using System.IO;

	/// <summary>
	/// Reads and writes the service's start-up settings (rm_service_init.xml beside the service).
	/// A missing or empty file gives the defaults.
	/// </summary>
	public class InitializedDataFactory
	{
		public const string FileName = "rm_service_init.xml";

		private string FilePath;

		public InitializedDataFactory()
			: this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName))
		{
		}

		public InitializedDataFactory(string filePath)
		{
			this.FilePath = filePath;
		}

		public InitializedData Load()
		{
			FileInfo fi = new FileInfo(this.FilePath);
			if (!fi.Exists || fi.Length == 0)
			{
				return new InitializedData();
			}
			return (InitializedData)new SettingFile(this.FilePath, typeof(InitializedData), null).Load();
		}

		public void Save(InitializedData data)
		{
			new SettingFile(this.FilePath, typeof(InitializedData), null).Save(data);
		}
	}
}
