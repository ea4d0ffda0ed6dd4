namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One builtin indicator as the service gathers it: its resource, its index and title, and
	/// how it is got on each kind of server.
	/// </summary>
	[Serializable]
	public class BuiltinPerformanceInformationData
	{
		public int ResourceID;
		public int PerformanceIndexID;
		public string Title = "";
		public bool SubResourcePoolUnsupport;
		public BuiltinPerformanceEntityData[] EntityDatas = new BuiltinPerformanceEntityData[0];

		[System.Xml.Serialization.XmlIgnore]
		public BuiltinResource Resource = new BuiltinResource();

		[System.Xml.Serialization.XmlIgnore]
		public BuiltinPerformanceIndex PerformanceIndex = new BuiltinPerformanceIndex();
	}
}
