/*
 * Edits a copy of the manager's threshold setting: methods are built from the edit fields and
 * added to or removed from the copy, and the node is made a target of a method or dropped from
 * one. After every change both lists are rebuilt from the copy, with each row's Tag holding the
 * method or target object that the remove and watch buttons act on. Nothing reaches the service
 * until OK passes the whole copy to SetSetting.
 */
namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// The threshold settings of one node. The dialog edits a copy of the management server's
	/// threshold setting: a method names an indicator, the statistic checked, how many of the
	/// last checked values must be over a threshold, its upper and lower error and warning
	/// thresholds and whether their events are shown on the consoles; the node is watched by the methods it is a target of. OK sends the copy to the
	/// service (ClientThresholdSetting.SetSetting), which checks the node and raises the events.
	/// </summary>
	public class ThresholdSetDlg : Form
	{
		/// <summary>
		/// Statistics and StatisticNames are parallel, as are the threshold checkboxes with
		/// Directions and Levels: checkbox i builds a threshold with Directions[i] and Levels[i],
		/// so index 2 gives a lower error threshold.
		/// </summary>
		private static readonly StatisticalMethod[] Statistics = { StatisticalMethod.Average, StatisticalMethod.Maximum, StatisticalMethod.Minimum, StatisticalMethod.Sum, StatisticalMethod.WeightedAverage };
		private static readonly string[] StatisticNames = { "Average", "Max", "Min", "Sum", "Weighted average" };
		private static readonly CheckDirection[] Directions = { CheckDirection.Upper, CheckDirection.Upper, CheckDirection.Lower, CheckDirection.Lower };
		private static readonly ErrorLevel[] Levels = { ErrorLevel.Error, ErrorLevel.Warning, ErrorLevel.Error, ErrorLevel.Warning };

		private ManagementServerManager _Manager;
		private Node _Node;
		private ClientThresholdSetting _Setting;
		private ListView lvMethods;
		private ListView lvTargets;
		private TextBox tbMethodName;
		private ComboBox cbIndicator;
		private ComboBox cbStatistic;
		private NumericUpDown nudCheckCount;
		private NumericUpDown nudOverCount;
		private CheckBox[] chkThresholds;
		private TextBox[] tbThresholds;
		private CheckBox chkMessageShow;
		private Button btnAddMethod;
		private Button btnRemoveMethod;
		private Button btnWatch;
		private Button btnStopWatching;
		private Button btnOK;
		private Button btnCancel;

		public ThresholdSetDlg(ManagementServerManager manager, Node node)
		{
			InitializeComponent();
			this._Manager = manager;
			this._Node = node;
			this._Setting = manager.ThresholdSetting.Copy();
			this.Text = String.Format(RmConsole.ThresholdSetDlgTitle, node.Name);
			// Indicators are listed by title, and a new method later finds its indicator by that
			// title through PerformanceSetting.Find.
			foreach (PerformanceInformation info in manager.PerformanceSetting.PerformanceInformations)
				this.cbIndicator.Items.Add(info.Title);
			// With no indicators the box stays empty and adding a method is refused with an input
			// error.
			if (this.cbIndicator.Items.Count > 0)
				this.cbIndicator.SelectedIndex = 0;
			this.SetListViews();
		}

		private void InitializeComponent()
		{
			this.lvMethods = new ListView();
			this.lvTargets = new ListView();
			this.tbMethodName = new TextBox();
			this.cbIndicator = new ComboBox();
			this.cbStatistic = new ComboBox();
			this.nudCheckCount = new NumericUpDown();
			this.nudOverCount = new NumericUpDown();
			this.btnAddMethod = new Button();
			this.btnRemoveMethod = new Button();
			this.btnWatch = new Button();
			this.btnStopWatching = new Button();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			Label lblMethods = MakeLabel(RmConsole.ThresholdMethods, 12, 8, 400);
			this.lvMethods.Location = new Point(12, 28);
			this.lvMethods.Size = new Size(560, 130);
			this.lvMethods.View = View.Details;
			this.lvMethods.FullRowSelect = true;
			this.lvMethods.MultiSelect = false;
			this.lvMethods.HideSelection = false;
			this.lvMethods.Columns.Add(RmConsole.MethodName, 140);
			this.lvMethods.Columns.Add(RmConsole.ColumnTitle, 200);
			this.lvMethods.Columns.Add(RmConsole.Statistic, 90);
			this.lvMethods.Columns.Add(RmConsole.CheckCount, 120);
			this.btnRemoveMethod.Location = new Point(12, 164);
			this.btnRemoveMethod.Size = new Size(110, 23);
			this.btnRemoveMethod.Text = RmConsole.RemoveNode;
			this.btnRemoveMethod.Click += new EventHandler(this.btnRemoveMethod_Click);
			this.btnWatch.Location = new Point(128, 164);
			this.btnWatch.Size = new Size(130, 23);
			this.btnWatch.Text = RmConsole.Watch;
			this.btnWatch.Click += new EventHandler(this.btnWatch_Click);

			Control[] editLabels = {
				MakeLabel(RmConsole.MethodName, 12, 200, 150), MakeLabel(RmConsole.ColumnTitle, 12, 226, 150),
				MakeLabel(RmConsole.Statistic, 12, 252, 150), MakeLabel(RmConsole.CheckCount, 12, 278, 150),
				MakeLabel(RmConsole.OverCount, 12, 304, 150) };
			this.tbMethodName.Location = new Point(170, 197);
			this.tbMethodName.Size = new Size(200, 20);
			this.tbMethodName.MaxLength = 256;
			this.cbIndicator.Location = new Point(170, 223);
			this.cbIndicator.Size = new Size(200, 21);
			this.cbIndicator.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStatistic.Location = new Point(170, 249);
			this.cbStatistic.Size = new Size(200, 21);
			this.cbStatistic.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStatistic.Items.AddRange(StatisticNames);
			this.cbStatistic.SelectedIndex = 0;
			this.nudCheckCount.Location = new Point(170, 275);
			this.nudCheckCount.Size = new Size(60, 20);
			this.nudCheckCount.Minimum = 1;
			this.nudCheckCount.Maximum = 100;
			this.nudOverCount.Location = new Point(170, 301);
			this.nudOverCount.Size = new Size(60, 20);
			this.nudOverCount.Minimum = 1;
			this.nudOverCount.Maximum = 100;
			string[] names = { RmConsole.UpperError, RmConsole.UpperWarning, RmConsole.LowerError, RmConsole.LowerWarning };
			this.chkThresholds = new CheckBox[names.Length];
			this.tbThresholds = new TextBox[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				this.chkThresholds[i] = new CheckBox();
				this.chkThresholds[i].Location = new Point(390, 197 + i * 26);
				this.chkThresholds[i].Size = new Size(110, 20);
				this.chkThresholds[i].Text = names[i];
				this.tbThresholds[i] = new TextBox();
				this.tbThresholds[i].Location = new Point(502, 197 + i * 26);
				this.tbThresholds[i].Size = new Size(70, 20);
			}
			this.chkMessageShow = new CheckBox();
			this.chkMessageShow.Location = new Point(240, 301);
			this.chkMessageShow.Size = new Size(216, 20);
			this.chkMessageShow.Text = RmConsole.MessageShowFlag;
			this.chkMessageShow.Checked = true;
			this.btnAddMethod.Location = new Point(462, 301);
			this.btnAddMethod.Size = new Size(110, 23);
			this.btnAddMethod.Text = RmConsole.AddMethod;
			this.btnAddMethod.Click += new EventHandler(this.btnAddMethod_Click);

			Label lblTargets = MakeLabel(RmConsole.WatchedBy, 12, 336, 400);
			this.lvTargets.Location = new Point(12, 356);
			this.lvTargets.Size = new Size(560, 90);
			this.lvTargets.View = View.Details;
			this.lvTargets.FullRowSelect = true;
			this.lvTargets.MultiSelect = false;
			this.lvTargets.HideSelection = false;
			this.lvTargets.Columns.Add(RmConsole.MethodName, 200);
			this.lvTargets.Columns.Add(RmConsole.ColumnTitle, 340);
			this.btnStopWatching.Location = new Point(12, 452);
			this.btnStopWatching.Size = new Size(130, 23);
			this.btnStopWatching.Text = RmConsole.StopWatching;
			this.btnStopWatching.Click += new EventHandler(this.btnStopWatching_Click);
			this.btnOK.Location = new Point(416, 490);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = RmConsole.OK;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(497, 490);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = RmConsole.Cancel;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(584, 525);
			this.Controls.AddRange(new Control[] { lblMethods, this.lvMethods, this.btnRemoveMethod, this.btnWatch });
			this.Controls.AddRange(editLabels);
			this.Controls.AddRange(new Control[] { this.tbMethodName, this.cbIndicator, this.cbStatistic, this.nudCheckCount, this.nudOverCount, this.chkMessageShow, this.btnAddMethod });
			this.Controls.AddRange(this.chkThresholds);
			this.Controls.AddRange(this.tbThresholds);
			this.Controls.AddRange(new Control[] { lblTargets, this.lvTargets, this.btnStopWatching, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private static Label MakeLabel(string text, int x, int y, int width)
		{
			Label label = new Label();
			label.Location = new Point(x, y + 3);
			label.Size = new Size(width, 16);
			label.Text = text;
			return label;
		}

		/// <summary>
		/// Lists the edited setting's methods, and those of its targets that are on this node.
		/// </summary>
		private void SetListViews()
		{
			this.lvMethods.Items.Clear();
			foreach (ThresholdMethod method in this._Setting.ClientThresholdMethods)
			{
				// A statistic not in Statistics gives IndexOf -1, which Math.Max turns into 0, so
				// it is shown as Average; the count column reads over count then check count, such
				// as 3 / 5.
				ListViewItem item = new ListViewItem(new string[] { method.MethodName,
					method.PerformanceInformation == null ? "" : method.PerformanceInformation.Title,
					StatisticNames[Math.Max(0, Array.IndexOf(Statistics, method.StatMethod))], method.OverCount + " / " + method.CheckCount });
				item.Tag = method;
				this.lvMethods.Items.Add(item);
			}
			this.lvTargets.Items.Clear();
			foreach (ThresholdTarget target in this._Setting.ClientThresholdTargets)
			{
				// A target is listed only when both its node ID and its level, taken from the
				// node's path, match this node.
				if (target.NodeID != this._Node.ID || target.NodeLevel != Node.GetLevel(this._Node.Path))
					continue;
				ListViewItem item = new ListViewItem(new string[] { target.Method.MethodName,
					target.Method.PerformanceInformation == null ? "" : target.Method.PerformanceInformation.Title });
				item.Tag = target;
				this.lvTargets.Items.Add(item);
			}
		}

		/// <summary>
		/// Makes a method of the edited fields: its name, indicator, statistic, counts and the
		/// thresholds checked.
		/// </summary>
		private void btnAddMethod_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.tbMethodName.Text.Trim().Length == 0)
					throw new UserInputException(RmConsole.MsgNullMethodName, this.tbMethodName);
				if (this.cbIndicator.SelectedItem == null)
					throw new UserInputException(RmConsole.MsgNoSelectPerformanceInformation, this.cbIndicator);
				ThresholdMethod method = new ThresholdMethod();
				method.MethodName = this.tbMethodName.Text.Trim();
				method.PerformanceInformation = this._Manager.PerformanceSetting.Find((string)this.cbIndicator.SelectedItem);
				method.StatMethod = Statistics[this.cbStatistic.SelectedIndex];
				method.CheckCount = (int)this.nudCheckCount.Value;
				method.OverCount = (int)this.nudOverCount.Value;
				for (int i = 0; i < this.chkThresholds.Length; i++)
				{
					if (!this.chkThresholds[i].Checked)
						continue;
					float value;
					// Only checked thresholds are parsed; an unchecked box's text is ignored even
					// if it is not a number.
					if (!float.TryParse(this.tbThresholds[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
						throw new UserInputException(String.Format(RmConsole.MsgIllegalNumber, this.chkThresholds[i].Text), this.tbThresholds[i]);
					Threshold threshold = new Threshold();
					threshold.CheckDir = Directions[i];
					threshold.ErrorLevel = Levels[i];
					threshold.Value = value;
					// Every threshold of the method takes the same show-message flag.
					threshold.MessageShowFlag = this.chkMessageShow.Checked;
					method.Thresholds.Add(threshold);
				}
				// A method with no checked threshold is refused, and the error points at the first
				// threshold checkbox.
				if (method.Thresholds.Count == 0)
					throw new UserInputException(RmConsole.MsgNoThreshold, this.chkThresholds[0]);
				this._Setting.AddMethod(method);
			}
			catch (Exception ex)
			{
				UserInputException ue = ex as UserInputException;
				RmGuiMsg.Show(ex.Message, ue == null ? MsgLevel.Error : ue.Level);
				// Returning skips the refresh, and the edit fields keep their values for
				// correction.
				return;
			}
			this.SetListViews();
		}

		private void btnRemoveMethod_Click(object sender, EventArgs e)
		{
			if (this.lvMethods.SelectedItems.Count == 0)
				return;
			this._Setting.RemoveMethod((ThresholdMethod)this.lvMethods.SelectedItems[0].Tag);
			this.SetListViews();
		}

		/// <summary>
		/// Makes the node a target of the selected method: a group is watched server by server.
		/// </summary>
		private void btnWatch_Click(object sender, EventArgs e)
		{
			if (this.lvMethods.SelectedItems.Count == 0)
				return;
			ThresholdMethod method = (ThresholdMethod)this.lvMethods.SelectedItems[0].Tag;
			// A group node is targeted as a group, any other node as a server.
			TargetNodeType type = this._Node is ServerGroupNode ? TargetNodeType.Group : TargetNodeType.Server;
			try
			{
				// Errors from AddTarget are shown and the lists are left as they were.
				this._Setting.AddTarget(new ThresholdTarget(method, this._Node.Name, Node.GetLevel(this._Node.Path), type, this._Node.ID));
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
				return;
			}
			this.SetListViews();
		}

		private void btnStopWatching_Click(object sender, EventArgs e)
		{
			if (this.lvTargets.SelectedItems.Count == 0)
				return;
			this._Setting.RemoveTarget((ThresholdTarget)this.lvTargets.SelectedItems[0].Tag);
			this.SetListViews();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// If SetSetting fails the dialog stays open with the edited copy, so OK can be
				// tried again.
				this._Manager.ThresholdSetting.SetSetting(this._Setting);
			}
			catch (Exception ex)
			{
				this.DialogResult = DialogResult.None;
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}
	}
}
