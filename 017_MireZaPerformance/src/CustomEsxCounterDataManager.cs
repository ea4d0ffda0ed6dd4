namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The custom ESX counters of rm_customesxcounter.xml; empty when the file can't be read.
	/// </summary>
	[Serializable]
	public class CustomEsxCounterDataManager
	{
		public CustomEsxCounter[] CustomEsxCounters = new CustomEsxCounter[0];
	}
}
