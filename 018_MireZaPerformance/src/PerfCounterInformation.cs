namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A counter category of a monitored server, as the console's indicator dialog browses it
	/// (GetPerformanceCounter): the category's name and, when one category was asked for, its
	/// counters.
	/// </summary>
	[Serializable]
	public class PerfCounterInformation
	{
		public string Resource = "";
		public List<CounterInformation> CounterInfos = new List<CounterInformation>();
	}

	/// <summary>
	/// One counter of a category and the instances it has.
	/// </summary>
	[Serializable]
	public class CounterInformation
	{
		public CounterDefinition Counter = new CounterDefinition();
		public List<string> Instances = new List<string>();
	}

	/// <summary>
	/// A counter's name and help text.
	/// </summary>
	[Serializable]
	public class CounterDefinition
	{
		public string Name = "";
		public string Description = "";
	}
}
