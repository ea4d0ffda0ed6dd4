namespace MireZa.Performance
{
	/// <summary>
	/// Event IDs (EventMessenger's catalogue) that the ESX gathering instance reports.
	/// </summary>
	public static class ResourceMessageID
	{
		public const int ArgumentValueError = 11;
		public const int LxPfmCanotGatherData = 41;
		public const int GeneralPfmDataInvalidEvt = 43;
		public const int PfmInformationOKEvt = 69;
		public const int LinuxPfmArgumentValueError = 70;
	}
}
