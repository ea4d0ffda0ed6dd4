namespace MireZa.Performance
{
	using System.Diagnostics;

	/// <summary>
	/// The event log the service writes to, its source made when missing.
	/// </summary>
	public static class RmEventLogUtil
	{
		public const string SourceName = "SystemMonitorPerformanceService";

		public static EventLog GetEventLog(string logName)
		{
			if (!EventLog.SourceExists(SourceName))
				EventLog.CreateEventSource(SourceName, logName);
			return new EventLog(logName, ".", SourceName);
		}
	}
}
