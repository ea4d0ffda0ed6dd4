namespace MireZa.Performance
{
	/// <summary>
	/// The events of gathering through a data provider (ESX hosts and their guests).
	/// </summary>
	public static class AdafEvents
	{
		public const int EVENT_COLLECT_RESTORE = 69;
		public const int EVENT_COLLECT_AP_FAILED = 77;
		public const int EVENT_COLLECT_AP_FAILED_DETAIL = 90;
		public const int EVENT_COLLECT_AP_FAILED_DETAIL2 = 91;
		public const int EVENT_COLLECT_AP_DATA_MISS = 43;
	}
}
