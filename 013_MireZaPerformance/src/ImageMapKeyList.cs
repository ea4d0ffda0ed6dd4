namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The image keys of a list's icon column, handed from its definition (ListTable) to the list.
	/// </summary>
	[Serializable]
	public class ImageMapKeyList
	{
		public string[] Keys = new string[0];
	}
}
