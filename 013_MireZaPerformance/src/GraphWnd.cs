namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>
	/// A graph of the indicators of the chosen nodes: its settings (GraphSetting) are made in
	/// GraphSetupDlg2, its data come from the services through GraphManager (realtime, fetched
	/// again at the update interval, or a past period), and each target is drawn as a line of its
	/// values multiplied by its scale, between the value axis's minimum and maximum, with the
	/// auxiliary lines, the thresholds and a legend.
	/// </summary>
	public class GraphWnd : Form
	{
		private const int Left = 50;
		private const int Right = 16;
		private const int Top = 16;
		private const int LegendLine = 16;

		private GraphSetting _Setting;
		private GraphManager _GraphManager = new GraphManager();
		private string[] _NodePaths;
		private Timer updateTimer;
		private MainMenu mainMenu;

		public GraphWnd(params string[] nodePaths)
		{
			this._Setting = new GraphSetting();
			this._NodePaths = nodePaths;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.updateTimer = new Timer();
			this.updateTimer.Tick += new EventHandler(this.updateTimer_Tick);
			MenuItem graphMenu = new MenuItem(RmConsole.Graph.TrimEnd('.'));
			graphMenu.MenuItems.Add(RmConsole.GraphSettings, new EventHandler(this.menuSettings_Click));
			graphMenu.MenuItems.Add(RmConsole.Exit, new EventHandler(this.menuClose_Click));
			this.mainMenu = new MainMenu(new MenuItem[] { graphMenu });
			this.Menu = this.mainMenu;
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;
			this.ClientSize = new Size(720, 440);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = RmConsole.Graph.TrimEnd('.');
		}

		public GraphSetting Setting
		{
			get { return this._Setting; }
		}

		public GraphManager GraphManager
		{
			get { return this._GraphManager; }
		}

		/// <summary>
		/// Opens the settings dialog; its OK draws the graph of the new settings.
		/// </summary>
		public DialogResult ShowSettings()
		{
			using (GraphSetupDlg2 dlg = new GraphSetupDlg2(this._Setting, this._NodePaths))
			{
				DialogResult result = dlg.ShowDialog(this);
				if (result == DialogResult.OK)
					this.ApplySetting(dlg.GraphData);
				return result;
			}
		}

		/// <summary>
		/// Asks the services for the data of the setting's lines: from now back over the display
		/// period, again at each update, or over the past period once.
		/// </summary>
		public void ApplySetting(GraphSetting setting)
		{
			this._Setting = setting;
			this.updateTimer.Stop();
			this.Text = setting.AutoTitle ? setting.MakeTitle() : setting.Title;
			try
			{
				if (setting.GraphMode == GraphMode.REALTIME)
				{
					this._GraphManager.ChangeTarget(setting.GraphTargets, setting.PlotSpan, setting.DisplaySpan, setting.AutoPlotSpan);
					this._GraphManager.GetData();
					this.updateTimer.Interval = (int)setting.UpdateSpan.TotalMilliseconds;
					this.updateTimer.Start();
				}
				else
				{
					DateTime start = setting.UpToNow ? DateTime.UtcNow - setting.DisplaySpan : setting.StartTime.ToUniversalTime();
					this._GraphManager.ChangeTarget(setting.GraphTargets, start, setting.DisplaySpan, setting.PlotSpan, false);
					this._GraphManager.GetData();
				}
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
			this.Invalidate();
		}

		private void updateTimer_Tick(object sender, EventArgs e)
		{
			this._GraphManager.Update();
			this._GraphManager.GetData();
			this.Invalidate();
		}

		private void menuSettings_Click(object sender, EventArgs e)
		{
			this.ShowSettings();
		}

		private void menuClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			this.updateTimer.Stop();
			this._GraphManager.End();
			base.OnFormClosed(e);
		}

		/// <summary>
		/// The value of a line at a point of the graph area: its value times its scale, between
		/// the axis's minimum and maximum.
		/// </summary>
		public static float ToY(Rectangle area, float value, double scale, float min, float max)
		{
			double scaled = value * scale;
			return (float)(area.Bottom - (scaled - min) / (max - min) * area.Height);
		}

		public static float ToX(Rectangle area, DateTime time, DateTime start, DateTime end)
		{
			return (float)(area.Left + (time - start).TotalMilliseconds / (end - start).TotalMilliseconds * area.Width);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			GraphSetting s = this._Setting;
			Graphics g = e.Graphics;
			int legend = LegendLine * Math.Max(1, s.Lines.Count) + 24;
			Rectangle area = new Rectangle(Left, Top, Math.Max(10, this.ClientSize.Width - Left - Right), Math.Max(10, this.ClientSize.Height - Top - legend));
			using (Brush back = new SolidBrush(s.Background))
				g.FillRectangle(back, area);
			TimeAxis axis = this._GraphManager.TimeAxis;
			if (axis == null || axis.EndTime <= axis.StartTime)
				return;
			DateTime start = axis.StartTime;
			DateTime end = axis.EndTime;

			// Auxiliary lines: of the values, and of the time at whole steps of the period.
			float vMain = s.AutoVAuxiliary ? (s.DisplayMax - s.DisplayMin) / 5 : s.MainVDistance;
			TimeSpan hMain = s.AutoHAuxiliary ? TimeSpan.FromTicks(Math.Max(TimeSpan.TicksPerSecond, (end - start).Ticks / 6)) : s.MainHDistance;
			using (Pen aux = new Pen(s.AuxLineColor, s.AuxLineWidth))
			using (Brush text = new SolidBrush(this.ForeColor))
			{
				aux.DashStyle = s.AuxLineType;
				for (float v = s.DisplayMin; vMain > 0 && v <= s.DisplayMax; v += vMain)
				{
					float y = ToY(area, v, 1, s.DisplayMin, s.DisplayMax);
					g.DrawLine(aux, area.Left, y, area.Right, y);
					g.DrawString(v.ToString("0.##"), this.Font, text, 2, y - 7);
				}
				DateTime first = new DateTime((start.Ticks + hMain.Ticks - 1) / hMain.Ticks * hMain.Ticks, start.Kind);
				for (DateTime t = first; t <= end; t += hMain)
				{
					float x = ToX(area, t, start, end);
					g.DrawLine(aux, x, area.Top, x, area.Bottom);
					g.DrawString(t.ToLocalTime().ToString("HH:mm:ss"), this.Font, text, x - 24, area.Bottom + 2);
				}
			}
			using (Pen grid = new Pen(s.GridColor))
				g.DrawRectangle(grid, area);

			// The lines, clipped to the graph area.
			g.SetClip(area);
			for (int i = 0; i < s.Lines.Count && i < this._GraphManager.GraphDatas.Count; i++)
			{
				GraphLine line = s.Lines[i];
				ClientGraphData data = (ClientGraphData)this._GraphManager.GraphDatas[i];
				if (data.DataArray.Count == 0)
					continue;
				PointF[] points = new PointF[data.DataArray.Count];
				for (int j = 0; j < points.Length; j++)
				{
					Data d = (Data)data.DataArray[j];
					points[j] = new PointF(ToX(area, d.Time, start, end), ToY(area, d.Value, data.Scale, s.DisplayMin, s.DisplayMax));
				}
				using (Pen pen = new Pen(line.Color, line.Width))
				{
					pen.DashStyle = line.DashStyle;
					if (points.Length == 1)
						g.DrawEllipse(pen, points[0].X - 2, points[0].Y - 2, 4, 4);
					else
						g.DrawLines(pen, points);
				}
			}

			// The thresholds of the chosen indicator, on the scale of its first line.
			if (s.ShowThreshold)
			{
				double scale = this._GraphManager.GetScale(s.ThresholdIndicator);
				using (Pen pen = new Pen(s.ThresholdColor))
				{
					pen.DashStyle = DashStyle.Dash;
					for (int i = 0; i < s.ThresholdUse.Length; i++)
					{
						if (!s.ThresholdUse[i])
							continue;
						float y = ToY(area, s.ThresholdValues[i], scale, s.DisplayMin, s.DisplayMax);
						g.DrawLine(pen, area.Left, y, area.Right, y);
					}
				}
			}
			g.ResetClip();

			// The legend: each line with its scale and its latest value.
			int top = area.Bottom + 20;
			for (int i = 0; i < s.Lines.Count && i < this._GraphManager.GraphDatas.Count; i++)
			{
				GraphLine line = s.Lines[i];
				ClientGraphData data = (ClientGraphData)this._GraphManager.GraphDatas[i];
				using (Pen pen = new Pen(line.Color, line.Width))
					g.DrawLine(pen, Left, top + i * LegendLine + 7, Left + 24, top + i * LegendLine + 7);
				string value = data.DataArray.Count == 0 ? "" : ((Data)data.DataArray[data.DataArray.Count - 1]).Value.ToString("0.##");
				using (Brush text = new SolidBrush(this.ForeColor))
					g.DrawString(String.Format("{0}  x{1}  {2}", line.Name, data.Scale, value), this.Font, text, Left + 30, top + i * LegendLine);
			}
		}
	}
}
