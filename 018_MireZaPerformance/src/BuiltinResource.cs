namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A resource of the builtin indicators (such as processor, memory, disk, network, "Power
	/// Supply", "Resource Pool") and the values computed for it.
	/// </summary>
	[Serializable]
	public class BuiltinResource
	{
		public int ID;
		public string Name = "";
		public BuiltinPerformanceIndex[] PerformanceIndexs = new BuiltinPerformanceIndex[0];
	}
}
