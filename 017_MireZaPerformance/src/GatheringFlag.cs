namespace MireZa.Performance
{
	/// <summary>
	/// Whether a node gathers, as RmGathering reads it.
	/// </summary>
	public enum GatheringFlag
	{
		Yes = RmGathering.ON,
		No = RmGathering.OFF
	}
}
