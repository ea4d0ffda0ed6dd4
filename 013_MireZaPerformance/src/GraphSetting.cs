namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// What a graph window shows and how, as its settings dialog (GraphSetupDlg2) edits it: the
	/// nodes, indicators and statistics whose every combination is a line (only one of the three
	/// may hold several), realtime or a past period, the time and value axes with their
	/// auxiliary lines, each line's scale, colour, width and type, and the thresholds drawn.
	/// </summary>
	[Serializable]
	public class GraphSetting
	{
		/// <summary>
		/// Which of the three lists may hold several items.
		/// </summary>
		public enum SeveralItems
		{
			Statistic,
			Node,
			Indicator
		}

		public string Title = "";
		public bool AutoTitle = true;
		public SeveralItems Several = SeveralItems.Indicator;
		public List<string> Nodes = new List<string>();
		public List<string> CheckedNodes = new List<string>();
		public List<string> Indicators = new List<string>();
		public List<StatisticalMethod> Statistics = new List<StatisticalMethod> { StatisticalMethod.Average };
		public List<GraphLine> Lines = new List<GraphLine>();

		public GraphMode GraphMode = GraphMode.REALTIME;
		public DateTime StartTime = DateTime.Now.AddHours(-1);
		public bool UpToNow;
		public TimeSpan DisplaySpan = TimeSpan.FromHours(1);
		public TimeSpan UpdateSpan = TimeSpan.FromMinutes(1);
		public bool AutoPlotSpan;
		public TimeSpan PlotSpan = TimeSpan.FromMinutes(1);
		public bool AutoHAuxiliary = true;
		public TimeSpan MainHDistance = TimeSpan.FromMinutes(20);
		public TimeSpan SubHDistance = TimeSpan.FromMinutes(10);

		public float DisplayMax = 100;
		public float DisplayMin = 0;
		public bool AutoVAuxiliary = true;
		public float MainVDistance = 20;
		public float SubVDistance = 10;

		public Color Background = Color.White;
		public Color GridColor = Color.Gray;
		public int AuxLineWidth = 1;
		public DashStyle AuxLineType = DashStyle.Dot;
		public Color AuxLineColor = Color.Silver;
		public Color ThresholdColor = Color.Black;

		public bool ShowThreshold;
		public string ThresholdIndicator = "";
		/// <summary>
		/// Upper error, upper warning, lower warning, lower error: whether each is drawn and its value.
		/// </summary>
		public bool[] ThresholdUse = new bool[4];
		public float[] ThresholdValues = new float[4];

		/// <summary>
		/// The statistics a graph draws, in the order of the settings dialog's list, and their names.
		/// </summary>
		public static readonly StatisticalMethod[] CalcMethods = { StatisticalMethod.Average, StatisticalMethod.Maximum, StatisticalMethod.Minimum,
			StatisticalMethod.Sum, StatisticalMethod.WeightedAverage, StatisticalMethod.Range, StatisticalMethod.RowerRange };
		public static readonly string[] CalcMethodNames = { "Average", "Max", "Min", "Sum", "Weighted average", "Average + deviation", "Average - deviation" };

		private static readonly Color[] LineColors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal, Color.Magenta };

		/// <summary>
		/// The lines of the checked nodes, indicators and statistics, each combination once; a
		/// line kept from before keeps its scale and style.
		/// </summary>
		public void MakeLines()
		{
			List<GraphLine> lines = new List<GraphLine>();
			foreach (string node in CheckedNodes)
			{
				foreach (string indicator in Indicators)
				{
					foreach (StatisticalMethod method in Statistics)
					{
						GraphLine line = Lines.Find(l => l.Target.NodePath == node && l.Target.PfmTitle == indicator && l.Target.StatMethod == method);
						if (line == null)
						{
							line = new GraphLine(new GraphTarget(node, indicator, method, true, true, 1, null));
							line.Color = LineColors[lines.Count % LineColors.Length];
						}
						lines.Add(line);
					}
				}
			}
			Lines = lines;
		}

		/// <summary>
		/// The graph's targets, in the order of its lines.
		/// </summary>
		public System.Collections.ArrayList GraphTargets
		{
			get
			{
				System.Collections.ArrayList targets = new System.Collections.ArrayList();
				foreach (GraphLine line in Lines)
					targets.Add(line.Target);
				return targets;
			}
		}

		/// <summary>
		/// A title made of the indicators and the nodes.
		/// </summary>
		public string MakeTitle()
		{
			return String.Join(", ", Indicators.ToArray()) + " - " + String.Join(", ", CheckedNodes.ToArray());
		}

		public GraphSetting Copy()
		{
			GraphSetting ret = (GraphSetting)this.MemberwiseClone();
			ret.Nodes = new List<string>(Nodes);
			ret.CheckedNodes = new List<string>(CheckedNodes);
			ret.Indicators = new List<string>(Indicators);
			ret.Statistics = new List<StatisticalMethod>(Statistics);
			ret.Lines = Lines.ConvertAll(l => l.Copy());
			ret.ThresholdUse = (bool[])ThresholdUse.Clone();
			ret.ThresholdValues = (float[])ThresholdValues.Clone();
			return ret;
		}
	}

	/// <summary>
	/// One line of a graph: its target (node, indicator, statistic, scale) and how it is drawn.
	/// </summary>
	[Serializable]
	public class GraphLine
	{
		public GraphTarget Target;
		public Color Color = Color.Blue;
		public int Width = 2;
		public DashStyle DashStyle = DashStyle.Solid;

		public GraphLine(GraphTarget target)
		{
			Target = target;
		}

		public string Name
		{
			get { return Target.PfmTitle + " (" + GraphSetting.CalcMethodNames[Math.Max(0, Array.IndexOf(GraphSetting.CalcMethods, Target.StatMethod))] + ") " + Target.NodePath; }
		}

		public GraphLine Copy()
		{
			GraphLine ret = (GraphLine)this.MemberwiseClone();
			ret.Target = new GraphTarget(Target.NodePath, Target.PfmTitle, Target.StatMethod, Target.AutoScale, Target.Visible, Target.Scale, null);
			return ret;
		}
	}
}
