namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A column of a list: its name, the .NET type name of its values, whether it is shown and
	/// searched by the filter, what it shows (DataID) and how. A column that uses the dynamic
	/// definition (IsUseDynDataDef) takes the rest from the indicators of ListDynamicData.
	/// </summary>
	[Serializable]
	public class ListColumn
	{
		public string Name;
		public string Type;
		public bool Visible;
		public DataID DataID;
		public string DisplayType;
		public bool IsFiltered;
		public string Format;
		public string BarDisplayStyle;
		public int ImageID;
		public bool IsUseDynDataDef;

		public ListColumn()
		{
		}

		public ListColumn(string name, string type)
		{
			Name = name;
			Type = type;
			IsUseDynDataDef = true;
		}

		public ListColumn(string name, string type, bool visible, DataID dataID, string displayType, bool isFiltered, string format, string barDisplayStyle, int imageID)
		{
			Set(name, type, visible, dataID, displayType, isFiltered, format, barDisplayStyle, imageID);
		}

		public void Set(string name, string type, bool visible, DataID dataID, string displayType, bool isFiltered, string format, string barDisplayStyle, int imageID)
		{
			Name = name;
			Type = type;
			Visible = visible;
			DataID = dataID;
			DisplayType = displayType;
			IsFiltered = isFiltered;
			Format = format;
			BarDisplayStyle = barDisplayStyle;
			ImageID = imageID;
		}
	}
}
