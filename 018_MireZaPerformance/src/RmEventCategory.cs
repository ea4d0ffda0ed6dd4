namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The category of an event the service writes (event log and console).
	/// </summary>
	[Serializable]
	public enum RmEventCategory
	{
		System = 1,
		Security = 2,
		GatheringError = 3,
		UnexpectedError = 4,
		PVMLinkage = 5,
		Threshold = 6,
		NotExistPfm = 7,
		Configuration = 8,
		Setting = 9
	}
}
