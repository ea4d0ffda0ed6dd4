namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A value the service computes for a builtin resource (a builtin indicator's
	/// PerformanceIndexID), with the name the console lists it under.
	/// </summary>
	[Serializable]
	public class BuiltinPerformanceIndex
	{
		public int ID;
		public string Name = "";
	}
}
