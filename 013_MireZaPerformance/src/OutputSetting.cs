namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How the console last exported a file: the folder, the kind (FileType's index) and whether
	/// the lists were merged into one file.
	/// </summary>
	[Serializable]
	public class OutputSetting
	{
		public string FilePath = "";
		public int FileType = 0;
		public bool IsMerge = false;
	}
}
