namespace MireZa.Performance
{
	/// <summary>
	/// Event IDs (EventMessenger's catalogue) of the task queue's failures.
	/// </summary>
	public static class RmEventLogID
	{
		public const int TaskAddError = 26;
	}
}
