namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Whether and how data is being gathered from a node (its GatheringStatus or GatheringFlag).
	/// </summary>
	[Serializable]
	public enum RmGathering
	{
		None = 0,
		ON = 1,
		OFF = 2,
		OFF_WR_NODELETE = 3,
		Wait = 4,
		Releasing = 5,
		AlarmOnly = 6,
		UNDETERMINED = 7,
		STOP = 8,
		PARTIAL = 9,
		Suspend = 10,
		SuspendError = 11
	}
}
