namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// An indicator a list shows as a column (its title) and how the column shows it.
	/// </summary>
	[Serializable]
	public class ListPerformanceData
	{
		public string Title;
		public string Type = "System.Single";
		public bool Visible = true;
		public string DisplayType;
		public string Format;
		public string BarDisplayStyle;
	}
}
