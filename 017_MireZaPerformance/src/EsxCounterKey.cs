namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The keys a host's PerfCounterInfo must carry to be taken for one ESX indicator
	/// (PerfCounterInfoDataManager.Init).
	/// </summary>
	[Serializable]
	public class EsxCounterKey
	{
		public string GroupInfo = "";
		public string NameInfo = "";
		public string UnitInfo = "";
		public string RollupType = "";
		public string StatsType = "";
	}
}
