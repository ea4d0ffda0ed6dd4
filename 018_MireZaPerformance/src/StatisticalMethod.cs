namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How the values of an indicator are summarised for a graph, a threshold or the command
	/// line. Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum StatisticalMethod
	{
		Average = 0,
		AVERAGE = Average,
		Maximum = 1,
		MAXIMUM = Maximum,
		Max = Maximum,
		Minimum = 2,
		MINMUM = Minimum,
		Min = Minimum,
		Sum = 3,
		SUMMATION = Sum,
		Range = 4,
		UPPER_RANGE = Range,
		RowerRange = 5,
		LOWER_RANGE = RowerRange,
		WeightedAverage = 6,
		WEIGHT_AVERAGE = WeightedAverage,
		Latest = 7,
		Count = 8,
		Cumulative = 9,
		Anomaly = 10,
		Prediction = 11
	}
}
