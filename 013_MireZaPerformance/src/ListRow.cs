namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A row filter of a list.
	/// </summary>
	[Serializable]
	public class ListRow
	{
		public int FilterID;
		public string FilterStr;
	}
}
