namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// From which debug level the console shows an event.
	/// </summary>
	[Serializable]
	public enum RmEventDisplayLevel
	{
		Level1 = 1,
		Level2 = 2,
		Level3 = 3
	}
}
