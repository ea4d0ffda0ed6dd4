namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Which side of a threshold value is exceeded: above (high load) or below (low load).
	/// </summary>
	[Serializable]
	public enum CheckDirection
	{
		Upper = 0,
		Up = Upper,
		Lower = 1
	}
}
