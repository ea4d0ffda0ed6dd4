namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Which indicator is gathered on which node, and how often (RM_PerformanceCollectTarget).
	/// PvmFlag marks a target made from the management server's monitoring profile.
	/// </summary>
	[Serializable]
	public class PerformanceCollectTarget
	{
		public int ID;
		public int PerformanceInformationID;
		public int NodeID;
		public RmTargetNodeLevel NodeType;
		public TimeSpan GatheringTimeSpan = new TimeSpan(0, 1, 0);
		public bool PvmFlag;

		public PerformanceCollectTarget Copy()
		{
			return (PerformanceCollectTarget)this.MemberwiseClone();
		}

		public void Set(PerformanceCollectTarget target)
		{
			PerformanceInformationID = target.PerformanceInformationID;
			NodeID = target.NodeID;
			NodeType = target.NodeType;
			GatheringTimeSpan = target.GatheringTimeSpan;
			PvmFlag = target.PvmFlag;
		}

		/// <summary>
		/// True when the other target gathers the same indicator on the same node at the same span.
		/// </summary>
		public bool Check(PerformanceCollectTarget target)
		{
			return PerformanceInformationID == target.PerformanceInformationID && NodeID == target.NodeID
				&& NodeType == target.NodeType && GatheringTimeSpan == target.GatheringTimeSpan && PvmFlag == target.PvmFlag;
		}

		public string DebugString()
		{
			return string.Format("[PerformanceCollectTarget ID:{0}] [Counter:{1}] [Node:{2}] [NodeType:{3}] [Span:{4}] [PvmFlag:{5}]",
				ID, PerformanceInformationID, NodeID, NodeType, GatheringTimeSpan, PvmFlag);
		}
	}
}
