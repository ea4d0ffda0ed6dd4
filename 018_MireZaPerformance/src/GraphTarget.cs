namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One line of a graph or of the command line's data: the node (path from the management
	/// server, "server\group\node"), the indicator's title and the statistic, how it is scaled and
	/// shown, and the data already fetched for it (SaveData), which past graphs replay.
	/// </summary>
	[Serializable]
	public class GraphTarget
	{
		public string NodePath;
		public string PfmTitle;
		public StatisticalMethod StatMethod;
		public bool AutoScale;
		public bool Visible;
		public double Scale;
		public SaveData SaveData;

		public GraphTarget(string nodePath, string pfmTitle, StatisticalMethod statMethod, bool autoScale, bool visible, double scale, SaveData saveData)
		{
			NodePath = nodePath;
			PfmTitle = pfmTitle;
			StatMethod = statMethod;
			AutoScale = autoScale;
			Visible = visible;
			Scale = scale;
			SaveData = saveData ?? new SaveData();
		}

		/// <summary>
		/// The management server (the first name of the path).
		/// </summary>
		public string HostName
		{
			get { return Node.GetNodeName(NodePath, RmTargetNodeLevel.ManagementServer); }
		}

		/// <summary>
		/// The level the path stands for (root, group or server).
		/// </summary>
		public RmTargetNodeLevel NodeLevel
		{
			get { return Node.GetLevel(NodePath); }
		}
	}
}
