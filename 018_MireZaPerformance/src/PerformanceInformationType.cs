namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Who provides a builtin indicator's data: the monitored machine, the management server
	/// (PVM) or a group-level provider.
	/// </summary>
	[Serializable]
	public enum PerformanceInformationType
	{
		Machine = 0,
		PVM = 1,
		GroupProvider = 2
	}
}
