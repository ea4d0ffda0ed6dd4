namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A monitored server in the resource tree; its Weight counts in the weighted averages that
	/// CalcStatisticalData computes over a group's servers.
	/// </summary>
	[Serializable]
	public class ServerNode
	{
		public float Weight;
	}
}
