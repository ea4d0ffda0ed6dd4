namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The ESX counters of rm_esxperformance.xml.
	/// </summary>
	[Serializable]
	public class EsxPerformanceIndicatorDataManager
	{
		public EsxPerformanceInformationData[] EsxPerformanceInformationDatas = new EsxPerformanceInformationData[0];
	}
}
