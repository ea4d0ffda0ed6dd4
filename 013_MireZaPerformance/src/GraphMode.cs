namespace MireZa.Performance
{
	/// <summary>
	/// A graph follows the present (REALTIME, also named Real) or shows a past period
	/// (PAST_DATA, also named History).
	/// </summary>
	public enum GraphMode
	{
		REALTIME = 0,
		Real = REALTIME,
		PAST_DATA = 1,
		History = PAST_DATA
	}
}
