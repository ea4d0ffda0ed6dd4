namespace MireZa.Performance
{
	/// <summary>
	/// The kinds of file the console exports to: comma separated (CSV) or tab separated text, in
	/// the system's code page or in UTF-8.
	/// </summary>
	public enum FileType
	{
		CSV = 0,
		TXT = 1,
		UTF8_TXT = 2
	}
}
