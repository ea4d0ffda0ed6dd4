/*
 * Loads and saves ToolsInitializedData through SettingFile. Load returns a new object with default
 * values when the file is missing, empty or unreadable, so it does not fail for those cases. When
 * no path is given, Load defaults to the application's startup folder.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	public class ToolsInitializedDataFactory
	{
		private Type[] ExtraType;
		private Type Type;

		public ToolsInitializedDataFactory() 
		{
			this.Type = typeof(ToolsInitializedData);
			this.ExtraType = null;
		}

		public void Save(ToolsInitializedData data)
		{
			// Save uses the fixed name rm_tool.xml as given, not the startup folder path that Load
			// builds.
			SettingFile caseLoader = new SettingFile("rm_tool.xml", this.Type, this.ExtraType);

			caseLoader.Save(data);
		}

		public ToolsInitializedData Load(string path, string fileName)
		{
			if (path == null)
			{
				path = Application.StartupPath;
			}
			// Load(null, "rm_tool.xml") reads StartupPath + "\rm_tool.xml".
			path += "\\" + fileName;

			return this.Load(path);
		}

		public ToolsInitializedData Load(string path)
		{
			if (path == null)
			{
				// With no path at all, a different default file, rm_service_init.xml, is read.
				path = Application.StartupPath + "\\rm_service_init.xml";
			}

			FileInfo FI = new FileInfo(path);
			if ( (FI.Exists == false) || (FI.Length == 0) )
			{
				return new ToolsInitializedData();
			}

			SettingFile caseLoader = new SettingFile(path, this.Type, this.ExtraType);

			ToolsInitializedData data = null;
			try
			{
				data = (ToolsInitializedData)caseLoader.Load();
			}
			catch
			{ }

			if (data == null)
			{
				return new ToolsInitializedData();
			}

			return data;
		}
	}
}
