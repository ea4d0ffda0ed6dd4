namespace MireZa.Performance
{
	/// <summary>
	/// Names the service gives itself in the events it sends to PVM.
	/// </summary>
	public static class Constant
	{
		public static readonly EventSource SYSTEM_MONITOR_PERF = new EventSource("SystemMonitorPerformance", ZenvoNor.ManagerType.Unknown);
	}
}
