namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The gathering state of a server as the console shows it in its icons.
	/// </summary>
	[Serializable]
	public enum RmServerStatus
	{
		Gathering = 0,
		UnGathering = 1,
		SuspendGathering = 2
	}
}
