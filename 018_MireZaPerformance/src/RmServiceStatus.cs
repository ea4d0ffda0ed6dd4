namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The state of the resource monitor service as the console reads it (Status) and the service's
	/// jobs check before they run. Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum RmServiceStatus
	{
		Stop = 0,
		False = Stop,
		Started = 1,
		Run = Started,
		Running = Started,
		RUNNING = Started,
		ServiceStartNormal = Started,
		True = Started,
		StopPending = 2
	}
}
