namespace MireZa.Performance
{
	/// <summary>
	/// The gathering intervals a collect target may take, in the order the collect dialog lists
	/// them (RmTimeManager gives their lengths).
	/// </summary>
	public enum SpanTimeEnum
	{
		Minute1 = 0,
		Minute3 = 1,
		Minute5 = 2,
		Minute10 = 3,
		Minute15 = 4,
		Minute30 = 5,
		Hour1 = 6,
		Day1 = 7
	}
}
