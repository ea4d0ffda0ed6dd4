namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A time range (HorizontalAxis: the range read and the range one plot is calculated over).
	/// </summary>
	[Serializable]
	public struct Period
	{
		public DateTime Start;
		public DateTime End;
	}
}
