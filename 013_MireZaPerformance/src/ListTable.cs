namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The stored definition of a list, from which ListDataMaker.Make builds its table.
	/// </summary>
	[Serializable]
	public class ListTable
	{
		public string Name;
		public string Title;
		public ListType Type;
		public ListColumn[] Columns = new ListColumn[0];
		public ListRow[] Rows;
		public string ClipSeparators;
		public ImageMapKeyList[] ImageMapKeyLists;
	}
}
