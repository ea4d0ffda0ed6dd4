namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Where a threshold method is applied (RM_ThresholdTarget): the node (group or server) by its
	/// ID, level and name, and whether a group is checked as a whole or server by server.
	/// </summary>
	[Serializable]
	public class ThresholdTarget
	{
		public int ID;
		public ThresholdMethod Method;
		public string NodeName = "";
		public RmTargetNodeLevel NodeLevel;
		public TargetNodeType NodeType;
		public int NodeID;

		public ThresholdTarget()
		{
		}

		public ThresholdTarget(ThresholdMethod method, string nodeName, RmTargetNodeLevel nodeLevel, TargetNodeType nodeType, int nodeID)
		{
			Method = method;
			NodeName = nodeName;
			NodeLevel = nodeLevel;
			NodeType = nodeType;
			NodeID = nodeID;
		}

		public ThresholdTarget Copy()
		{
			ThresholdTarget ret = (ThresholdTarget)this.MemberwiseClone();
			ret.Method = this.Method == null ? null : this.Method.Copy();
			return ret;
		}

		public void Set(ThresholdTarget target)
		{
			Method = target.Method;
			NodeName = target.NodeName;
			NodeLevel = target.NodeLevel;
			NodeType = target.NodeType;
			NodeID = target.NodeID;
		}

		/// <summary>
		/// True when the other target applies the same method to the same node the same way.
		/// </summary>
		public bool Check(ThresholdTarget target)
		{
			int m1 = Method == null ? -1 : Method.ID;
			int m2 = target.Method == null ? -1 : target.Method.ID;
			return m1 == m2 && NodeLevel == target.NodeLevel && NodeType == target.NodeType && NodeID == target.NodeID;
		}

		/// <summary>
		/// Throws ArgumentException when the target names no method.
		/// </summary>
		public void ErrorCheck()
		{
			if (Method == null)
				throw new ArgumentException(string.Format("Method [Node:{0}]", NodeName));
		}

		public string DebugString()
		{
			return string.Format("[ThresholdTarget ID:{0}] [Method:{1}] [Node:{2}] [NodeLevel:{3}] [NodeType:{4}] [NodeID:{5}]",
				ID, Method == null ? "" : Method.MethodName, NodeName, NodeLevel, NodeType, NodeID);
		}
	}
}
