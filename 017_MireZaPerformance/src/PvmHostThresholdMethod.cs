namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A threshold method that PVM sets on one host (its own monitoring profile).
	/// </summary>
	[Serializable]
	public class PvmHostThresholdMethod : PvmThresholdMethod
	{
	}
}
