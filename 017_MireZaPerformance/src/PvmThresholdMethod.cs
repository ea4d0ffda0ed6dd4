namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A threshold method that PVM sets on a group (its monitoring profile), with the kind of
	/// node it applies to.
	/// </summary>
	[Serializable]
	public class PvmThresholdMethod : ThresholdMethod
	{
		public TargetNodeType NodeType;
	}
}
