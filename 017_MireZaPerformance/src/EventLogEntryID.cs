namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Event IDs of the debug log and console notice failures (EventMessenger's catalogue).
	/// </summary>
	[Serializable]
	public enum EventLogEntryID
	{
		FailedStartLogViaErrorMessage = 20,
		FailedStopLogViaErrorMessage = 21,
		FailedRemoteConnect = 27,
		FailedWriteLogViaErrorMessage = 64,
		FailedWriteLog = FailedWriteLogViaErrorMessage
	}
}
