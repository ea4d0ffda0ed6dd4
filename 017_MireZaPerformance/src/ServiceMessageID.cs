namespace MireZa.Performance
{
	/// <summary>
	/// Event IDs (EventMessenger's catalogue) that the Xen gathering instance reports.
	/// </summary>
	public static class ServiceMessageID
	{
		public const int XenPfmError = 11;
		public const int XenSpecialError = 26;
		public const int XenGatheringRecoveryInfo = 76;
		public const int XenGatheringError = 77;
	}
}
