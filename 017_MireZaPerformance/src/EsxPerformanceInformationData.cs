namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One ESX counter the service gathers: which of its counters it is, the host counter it
	/// matches and the instance asked for ("" for the whole entity).
	/// </summary>
	[Serializable]
	public class EsxPerformanceInformationData
	{
		public PerfMetricCounter PerfMetricCounter;
		public EsxCounterKey CounterKey = new EsxCounterKey();
		public string PerfMetricInstance = "";
	}
}
