namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Event IDs of database read failures (EventMessenger's catalogue).
	/// </summary>
	[Serializable]
	public enum TrapTraceCode
	{
		DataBaseAccessError = 15
	}
}
