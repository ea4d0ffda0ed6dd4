namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The mark a threshold state keeps for each checked sample; a state counts the marks' values.
	/// </summary>
	[Serializable]
	public enum CountCheck
	{
		NORMAL = 0,
		OVERFLOW = 1
	}
}
