/*
 * A modal settings form for one graph that edits a copy of the GraphSetting it is given. Load
 * fills its tabs from that copy, and the copy's lines are rebuilt whenever the checked nodes,
 * indicators or statistical methods change; only an OK that passes every check points GraphData at
 * the copy. LoadFlg is the shared guard: code that fills controls sets it so that the handlers
 * which write into the copy or rebuild lines stay quiet. Line colours, widths, dash styles,
 * scales, background, grid colour and auxiliary line style go into the copy as soon as they are
 * edited, while the remaining values are read from the controls in btOK_Click. The four threshold
 * check boxes and text boxes are always handled as parallel arrays in the order upper error, upper
 * warning, lower warning, lower error, matching the indices of ThresholdUse and ThresholdValues.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace MireZa.Performance
{
    public partial class GraphSetupDlg2 : System.Windows.Forms.Form
    {

        /// <summary>
        /// A successful OK replaces this reference with the edited copy, so callers read the result
        /// from here after the dialog closes.
        /// </summary>
        public GraphSetting GraphData;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabObject;
        private System.Windows.Forms.TabPage tabVerticalAxis;
        private System.Windows.Forms.TabPage tabView;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label33;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Its BackColor shows the colour of the line selected in listBoxGraph.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColorDialog colorDialog;

        private System.Windows.Forms.NumericUpDown nudSubVDistVal;
        private System.Windows.Forms.NumericUpDown nudMainVDistVal;
        private System.Windows.Forms.CheckBox chkAutoVSet;
        private System.Windows.Forms.NumericUpDown nudDispMinVal;
        private System.Windows.Forms.NumericUpDown nudDispMaxVal;
        private System.Windows.Forms.NumericUpDown nudLineWidthOfLine;
        private System.Windows.Forms.NumericUpDown nudLineWithOfGraph;
        private System.Windows.Forms.ComboBox coboxLineTypeOfLine;
        private System.Windows.Forms.ComboBox coboxLineTypeOfGraph;

        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        /// <summary>
        /// Its BackColor is where the threshold colour is held until OK copies it into the setting.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Its BackColor is where the auxiliary line colour is held until OK copies it into the
        /// setting.
        /// </summary>
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox tbGraphTitle;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.ListView listViewScale;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox coboxManualScale;
        private System.Windows.Forms.CheckBox chkManualScale;
        private System.Windows.Forms.Button btApply;
        private TabPage tabHorizonAxis;
        private Panel panelVAuxil;
        private Panel panelScale;
        private NumericUpDown nudTermDistVal;
        private ComboBox coboxTermUnit;
        private Panel panelHAuxil;
        private NumericUpDown nudSubHDistVal;
        private NumericUpDown nudMainHDistVal;
        private Label label10;
        private Label label9;
        private ComboBox coboxSubHDistUnit;
        private ComboBox coboxMainHDistUnit;
        private Label label42;
        private Label label8;
        private ComboBox coboxPlotDistVal;
        private Label label7;
        private Label label6;
        private Label label3;
        private CheckBox chkAutoHSet;
        private DateTimePicker dateTimePicker_startTerm;
        private CheckBox chkAutoPlotSpan;
        private Panel panelPlotSpan;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label18;
        private Label label19;
        private GroupBox groupBox3;
        private Label label20;
        private Label label27;
        private ListBox listBoxGraph;
        private Label label30;
        private ComboBox coboxBkground;
        private Panel panelScaleAll;
        private Panel panelGraphDetail;
        private Panel panelGraph;
        private Panel panelDispTerm;
        private Panel panelLineTypeOfGraphLine;
        private Panel panelLineWidthOfGraphLine;
        private Panel panelPlotSet;
        private ComboBox coboxChartLine;
        private GroupBox groupBox4;
        private CheckedListBox chkdListBox_calcMethod;
        private GroupBox groupBox5;
        private CheckedListBox chkListBox_pfmInfo;
        private GroupBox groupBox6;
        private GroupBox groupBox7;
        private TabPage tabThreshold;
        private TextBox tbUpperError;
        private Label label34;
        private Label label44;
        private GroupBox groupBox8;
        private Label label4;
        private CheckedListBox chkListBox_node;
        private RadioButton radioStatisMthd;
        private RadioButton radioNode;
        private RadioButton radioPfmInf;
        private Button btnRemove;
        private Button btnAdd;
        private RadioButton radioRealtime;
        private RadioButton radioHistory;
        private TextBox tbUpperWarning;
        private TextBox tbLowerWarning;
        private TextBox tbLowerError;
        private Button btnBrwsThrshold;
        private Panel panelUpdateTime;
        private CheckBox checkAutoTitle;
        private CheckBox chkDispThshold;
        private Panel panelThshold;
        private ComboBox cmbUpdateSpan;
        private CheckBox cbLowerError;
        private CheckBox cbLowerWarning;
        private CheckBox cbUpperWarning;
        private CheckBox cbUpperError;
        private GroupBox groupBox9;
        private Label label40;
        private CheckBox chkDontUseStartTime;
        private ComboBox cbThshPfmInf;
        /// <summary>
        /// True while code is filling controls. SetSeveral, ItemCheck and the style, colour and
        /// scale handlers return early while it is set, so programmatic changes neither write back
        /// into _Setting nor queue another RefreshLines.
        /// </summary>
        private bool LoadFlg = false;
        /// <summary>
        /// Set when the setting has no lines yet; only then are the node paths given to the
        /// constructor also checked.
        /// </summary>
        private bool IsNew = false;

        /// <summary>
        /// Ascending units for span entries. A unit combo's SelectedIndex indexes this array in
        /// SetTerm and GetTerm, so the combo items must list the same units in the same order.
        /// </summary>
        private static readonly TimeSpan[] TermUnits = { TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(1), TimeSpan.FromHours(1), TimeSpan.FromDays(1), TimeSpan.FromDays(7), TimeSpan.FromDays(30) };
        /// <summary>
        /// Choices of cmbUpdateSpan by index. They are kept ascending because Nearest relies on
        /// that order to pick the largest entry not above a stored span.
        /// </summary>
        private static readonly TimeSpan[] UpdateSpans = { TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(30), TimeSpan.FromHours(1), TimeSpan.FromDays(1) };
        /// <summary>
        /// Choices of coboxPlotDistVal by index, ascending for the same reason as UpdateSpans.
        /// </summary>
        private static readonly TimeSpan[] PlotSpans = { TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(5),
            TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(30), TimeSpan.FromHours(1), TimeSpan.FromDays(1) };
        /// <summary>
        /// Choices of coboxBkground by index; a stored colour not in this list is shown as index 0.
        /// </summary>
        private static readonly Color[] Backgrounds = { Color.White, Color.Black, Color.Gray, Color.LightYellow, Color.LightBlue, Color.LightGreen };
        /// <summary>
        /// Choices of coboxChartLine by index; a stored colour not in this list is shown as index
        /// 0.
        /// </summary>
        private static readonly Color[] GridColors = { Color.Gray, Color.Silver, Color.Black, Color.White, Color.Blue };
        /// <summary>
        /// The constructor adds these to coboxManualScale in this order, so the combo's index maps
        /// straight back to a value in btApply_Click.
        /// </summary>
        private static readonly double[] Scales = { 0.0001, 0.001, 0.01, 0.1, 1, 10, 100, 1000, 10000 };

        /// <summary>
        /// The edited copy: OK writes it into GraphData.
        /// </summary>
        private GraphSetting _Setting;

        /// <summary>
        /// Edits the graph's settings; the nodes named are listed (and checked) for a new graph.
        /// </summary>
        public GraphSetupDlg2(GraphSetting setting, params string[] nodePaths)
        {
            // Must come first: the lines below fill coboxManualScale, which it creates.
            InitializeComponent();
            this.GraphData = setting;
            // Decided from the original, before copying, so a setting with no lines counts as a
            // new graph.
            this.IsNew = setting.Lines.Count == 0;
            this._Setting = setting.Copy();
            // Each path is added once even if repeated; on an existing graph the added paths stay
            // unchecked.
            foreach (string path in nodePaths)
            {
                if (!this._Setting.Nodes.Contains(path))
                    this._Setting.Nodes.Add(path);
                if (this.IsNew && !this._Setting.CheckedNodes.Contains(path))
                    this._Setting.CheckedNodes.Add(path);
            }
            // Formatted in the current culture, the same culture ScaleText uses for the list view.
            foreach (double scale in Scales)
                this.coboxManualScale.Items.Add(scale.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// The titles of the indicators of every connected service.
        /// </summary>
        private static List<string> IndicatorTitles()
        {
            List<string> titles = new List<string>();
            // With no client the list is empty, and Load then offers only the indicators already
            // saved in the setting.
            if (RmGlobal.Client == null)
                return titles;
            // Disconnected services are skipped.
            foreach (ManagementServerManager manager in RmGlobal.Client.ManagementServerManagers)
            {
                if (manager.ConnectionStatus != RmConnectionStatus.Connected)
                    continue;
                foreach (PerformanceInformation info in manager.PerformanceSetting.PerformanceInformations)
                {
                    // Keeps the first occurrence only, so a title shared by several services is
                    // listed once.
                    if (!titles.Contains(info.Title))
                        titles.Add(info.Title);
                }
            }
            return titles;
        }

        private void GraphSetupDlg2_Load(object sender, EventArgs e)
        {
            GraphSetting s = this._Setting;
            // The try/finally clears the guard even if filling throws; otherwise every later
            // handler would stay silent.
            this.LoadFlg = true;
            try
            {
                this.tbGraphTitle.Text = s.Title;
                this.checkAutoTitle.Checked = s.AutoTitle;
                this.tbGraphTitle.Enabled = !s.AutoTitle;
                this.radioStatisMthd.Checked = s.Several == GraphSetting.SeveralItems.Statistic;
                this.radioNode.Checked = s.Several == GraphSetting.SeveralItems.Node;
                this.radioPfmInf.Checked = s.Several == GraphSetting.SeveralItems.Indicator;
                foreach (string node in s.Nodes)
                    this.chkListBox_node.Items.Add(node, s.CheckedNodes.Contains(node));
                // Saved indicators that no connected service offers are appended, so they stay
                // listed and checked instead of disappearing.
                List<string> titles = IndicatorTitles();
                foreach (string title in s.Indicators)
                {
                    if (!titles.Contains(title))
                        titles.Add(title);
                }
                foreach (string title in titles)
                {
                    this.chkListBox_pfmInfo.Items.Add(title, s.Indicators.Contains(title));
                    // The threshold indicator combo offers the same titles as the indicator list.
                    this.cbThshPfmInf.Items.Add(title);
                }
                // Assumes the designer has already filled the method list with at least
                // CalcMethods.Length items in the same order, since item i is checked for
                // CalcMethods[i].
                for (int i = 0; i < GraphSetting.CalcMethods.Length; i++)
                    this.chkdListBox_calcMethod.SetItemChecked(i, s.Statistics.Contains(GraphSetting.CalcMethods[i]));

                this.radioRealtime.Checked = s.GraphMode == GraphMode.REALTIME;
                this.radioHistory.Checked = s.GraphMode == GraphMode.PAST_DATA;
                this.dateTimePicker_startTerm.Value = s.StartTime;
                this.chkDontUseStartTime.Checked = s.UpToNow;
                SetTerm(s.DisplaySpan, this.nudTermDistVal, this.coboxTermUnit);
                // Nearest rounds down to a listed span; for example, a stored 2 minutes shows as 1
                // minute.
                this.cmbUpdateSpan.SelectedIndex = Nearest(UpdateSpans, s.UpdateSpan);
                this.chkAutoPlotSpan.Checked = s.AutoPlotSpan;
                this.coboxPlotDistVal.SelectedIndex = Nearest(PlotSpans, s.PlotSpan);
                this.chkAutoHSet.Checked = s.AutoHAuxiliary;
                SetTerm(s.MainHDistance, this.nudMainHDistVal, this.coboxMainHDistUnit);
                SetTerm(s.SubHDistance, this.nudSubHDistVal, this.coboxSubHDistUnit);

                this.nudDispMaxVal.Value = (decimal)s.DisplayMax;
                this.nudDispMinVal.Value = (decimal)s.DisplayMin;
                this.chkAutoVSet.Checked = s.AutoVAuxiliary;
                this.nudMainVDistVal.Value = (decimal)s.MainVDistance;
                this.nudSubVDistVal.Value = (decimal)s.SubVDistance;

                // IndexOf gives -1 for a colour not in the list, which Math.Max turns into the
                // first entry.
                this.coboxBkground.SelectedIndex = Math.Max(0, Array.IndexOf(Backgrounds, s.Background));
                this.coboxChartLine.SelectedIndex = Math.Max(0, Array.IndexOf(GridColors, s.GridColor));
                this.nudLineWidthOfLine.Value = s.AuxLineWidth;
                // The combo's item order has to follow the DashStyle values, because the enum
                // value is used directly as the index.
                this.coboxLineTypeOfLine.SelectedIndex = (int)s.AuxLineType;
                this.panel3.BackColor = s.AuxLineColor;
                this.panel2.BackColor = s.ThresholdColor;

                this.chkDispThshold.Checked = s.ShowThreshold;
                this.cbThshPfmInf.SelectedItem = s.ThresholdIndicator;
                CheckBox[] uses = ThresholdChecks;
                TextBox[] values = ThresholdTexts;
                // An unused threshold shows an empty, disabled text box; its stored value is not
                // displayed.
                for (int i = 0; i < uses.Length; i++)
                {
                    uses[i].Checked = s.ThresholdUse[i];
                    values[i].Text = s.ThresholdUse[i] ? s.ThresholdValues[i].ToString(CultureInfo.CurrentCulture) : "";
                    values[i].Enabled = s.ThresholdUse[i];
                }
            }
            finally
            {
                this.LoadFlg = false;
            }
            // Runs after the guard is cleared. RefreshLines reads the checks just loaded back into
            // the copy and lists the resulting lines.
            this.SetEnabled();
            this.RefreshLines();
        }

        /// <summary>
        /// A new array on each call, in the fixed order shared with ThresholdTexts, ThresholdUse
        /// and ThresholdValues.
        /// </summary>
        private CheckBox[] ThresholdChecks
        {
            get { return new CheckBox[] { this.cbUpperError, this.cbUpperWarning, this.cbLowerWarning, this.cbLowerError }; }
        }

        private TextBox[] ThresholdTexts
        {
            get { return new TextBox[] { this.tbUpperError, this.tbUpperWarning, this.tbLowerWarning, this.tbLowerError }; }
        }

        /// <summary>
        /// Returns the index of the last entry not longer than span, which is the largest such
        /// entry because the arrays are ascending; if every entry is longer, it returns 0. For
        /// example, 2 minutes in UpdateSpans matches 5s, 10s, 30s and 1m but not 5m, giving index
        /// 3.
        /// </summary>
        private static int Nearest(TimeSpan[] spans, TimeSpan span)
        {
            int index = 0;
            for (int i = 0; i < spans.Length; i++)
            {
                if (spans[i] <= span)
                    index = i;
            }
            return index;
        }

        /// <summary>
        /// Shows a span as a number of the largest unit that divides it.
        /// </summary>
        private static void SetTerm(TimeSpan span, NumericUpDown value, ComboBox unit)
        {
            // The loop keeps the last unit that divides the span evenly. For example, 14 days is
            // divisible by the 7-day unit but not the 30-day one, giving index 4 and the value 2;
            // 90 minutes gives minutes and 90. A zero span divides by every unit, so it shows as 0
            // of the last unit.
            int index = 0;
            for (int i = 0; i < TermUnits.Length; i++)
            {
                if (span.Ticks % TermUnits[i].Ticks == 0)
                    index = i;
            }
            unit.SelectedIndex = index;
            // The quotient is kept to the box's Minimum and Maximum before being assigned.
            value.Value = InputGurad.InputGuardMaxMinNumber(span.Ticks / TermUnits[index].Ticks, value.Minimum, value.Maximum);
        }

        private static TimeSpan GetTerm(NumericUpDown value, ComboBox unit)
        {
            // With no unit selected (-1) seconds are used. For example, 3 with the hour unit gives
            // 3 hours.
            return TimeSpan.FromTicks((long)value.Value * TermUnits[Math.Max(0, unit.SelectedIndex)].Ticks);
        }

        /// <summary>
        /// Enables what the chosen mode and the automatic settings leave to the user.
        /// </summary>
        private void SetEnabled()
        {
            bool realtime = this.radioRealtime.Checked;
            this.panelUpdateTime.Enabled = realtime;
            this.chkAutoPlotSpan.Enabled = realtime;
            // The plot span is locked only in realtime mode with automatic plot span; in history
            // mode it is always editable.
            this.panelPlotSpan.Enabled = !(realtime && this.chkAutoPlotSpan.Checked);
            this.chkDontUseStartTime.Enabled = !realtime;
            // The display term is editable only in history mode and when the start-time box is
            // unchecked.
            this.panelDispTerm.Enabled = !realtime && !this.chkDontUseStartTime.Checked;
            this.panelHAuxil.Enabled = !this.chkAutoHSet.Checked;
            this.panelVAuxil.Enabled = !this.chkAutoVSet.Checked;
            this.panelThshold.Enabled = this.chkDispThshold.Checked;
            this.panelScale.Enabled = this.chkManualScale.Checked;
            this.tbGraphTitle.Enabled = !this.checkAutoTitle.Checked;
        }

        /// <summary>
        /// Makes the lines of the checked items again and lists them with their scales.
        /// </summary>
        private void RefreshLines()
        {
            GraphSetting s = this._Setting;
            // The three lists are rebuilt from the boxes' checked state in item order, so the copy
            // always matches what is on screen.
            s.CheckedNodes = new List<string>();
            foreach (object item in this.chkListBox_node.CheckedItems)
                s.CheckedNodes.Add((string)item);
            s.Indicators = new List<string>();
            foreach (object item in this.chkListBox_pfmInfo.CheckedItems)
                s.Indicators.Add((string)item);
            s.Statistics = new List<StatisticalMethod>();
            // CheckedIndices map to CalcMethods by position, the same mapping Load uses.
            foreach (int index in this.chkdListBox_calcMethod.CheckedIndices)
                s.Statistics.Add(GraphSetting.CalcMethods[index]);
            // Regenerates s.Lines from the three lists just rebuilt.
            s.MakeLines();
            this.listBoxGraph.Items.Clear();
            this.listViewScale.Items.Clear();
            foreach (GraphLine line in s.Lines)
            {
                // The position in listBoxGraph equals the index in s.Lines, which SelectedLine
                // relies on.
                this.listBoxGraph.Items.Add(line.Name);
                ListViewItem item = new ListViewItem(new string[] { line.Target.PfmTitle, line.Target.NodePath, ScaleText(line.Target) });
                // The Tag lets the scale handlers reach the line's target directly.
                item.Tag = line;
                this.listViewScale.Items.Add(item);
            }
            if (this.checkAutoTitle.Checked)
                this.tbGraphTitle.Text = s.MakeTitle();
            // Clearing the list removed any selection, so the per-line panel stays off until a
            // line is picked again.
            this.panelGraph.Enabled = false;
        }

        private static string ScaleText(GraphTarget target)
        {
            // Returns "Auto" for an automatically scaled target, otherwise the scale in the
            // current culture.
            return target.AutoScale ? "Auto" : target.Scale.ToString(CultureInfo.CurrentCulture);
        }

        #region targets
        private void radioStatisMthd_CheckedChanged(object sender, EventArgs e)
        {
            this.SetSeveral(this.radioStatisMthd, GraphSetting.SeveralItems.Statistic);
        }

        private void radioNode_CheckedChanged(object sender, EventArgs e)
        {
            this.SetSeveral(this.radioNode, GraphSetting.SeveralItems.Node);
        }

        private void radioPfmInf_CheckedChanged(object sender, EventArgs e)
        {
            this.SetSeveral(this.radioPfmInf, GraphSetting.SeveralItems.Indicator);
        }

        /// <summary>
        /// The chosen list may keep several checked items; the others keep only their first.
        /// </summary>
        private void SetSeveral(RadioButton radio, GraphSetting.SeveralItems several)
        {
            // CheckedChanged also fires on the radio losing its check; only the one gaining it
            // acts, and nothing happens during Load.
            if (this.LoadFlg || !radio.Checked)
                return;
            this._Setting.Several = several;
            // Guarded so that each SetItemChecked inside KeepFirstChecked does not go through
            // ItemCheck and queue its own rebuild.
            this.LoadFlg = true;
            try
            {
                if (several != GraphSetting.SeveralItems.Statistic)
                    KeepFirstChecked(this.chkdListBox_calcMethod);
                if (several != GraphSetting.SeveralItems.Node)
                    KeepFirstChecked(this.chkListBox_node);
                if (several != GraphSetting.SeveralItems.Indicator)
                    KeepFirstChecked(this.chkListBox_pfmInfo);
            }
            finally
            {
                this.LoadFlg = false;
            }
            // One rebuild after all three lists are trimmed.
            this.RefreshLines();
        }

        private static void KeepFirstChecked(CheckedListBox list)
        {
            // Unchecks every checked item after the first. For example, with items 1, 3 and 4
            // checked, only item 1 stays checked. An empty list or one with nothing checked is
            // left unchanged.
            bool first = true;
            for (int i = 0; i < list.Items.Count; i++)
            {
                if (list.GetItemChecked(i))
                {
                    if (!first)
                        list.SetItemChecked(i, false);
                    first = false;
                }
            }
        }

        /// <summary>
        /// Checking an item of a list that holds one item unchecks the other.
        /// </summary>
        private void ItemCheck(CheckedListBox list, GraphSetting.SeveralItems several, ItemCheckEventArgs e)
        {
            // Returns while filling or trimming, which also stops the SetItemChecked calls below
            // from re-entering this method.
            if (this.LoadFlg)
                return;
            this.LoadFlg = true;
            try
            {
                // Only checking is restricted, and only in lists other than the chosen several
                // list. Unchecking is always allowed, even down to none, which OK then rejects.
                if (e.NewValue == CheckState.Checked && this._Setting.Several != several)
                {
                    // e.Index is skipped because its own change is applied after this event.
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        if (i != e.Index && list.GetItemChecked(i))
                            list.SetItemChecked(i, false);
                    }
                }
            }
            finally
            {
                this.LoadFlg = false;
            }
            // The box's own check changes after this event: the lines are made once it has.
            this.BeginInvoke(new MethodInvoker(this.RefreshLines));
        }

        private void chkdListBox_calcMethod_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            this.ItemCheck(this.chkdListBox_calcMethod, GraphSetting.SeveralItems.Statistic, e);
        }

        private void chkListBox_node_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            this.ItemCheck(this.chkListBox_node, GraphSetting.SeveralItems.Node, e);
        }

        private void chkListBox_pfmInfo_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            this.ItemCheck(this.chkListBox_pfmInfo, GraphSetting.SeveralItems.Indicator, e);
        }

        /// <summary>
        /// Adds a node of a connected service, chosen by its path.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Paths are collected from connected services only: each top-level node, taken as a
            // GroupNode, and the nodes directly under it.
            List<string> paths = new List<string>();
            if (RmGlobal.Client != null)
            {
                foreach (ManagementServerManager manager in RmGlobal.Client.ManagementServerManagers)
                {
                    if (manager.ConnectionStatus != RmConnectionStatus.Connected)
                        continue;
                    foreach (Node group in manager.Resources.Root.Nodes)
                    {
                        paths.Add(manager.Resources.GetPath(group));
                        foreach (Node server in ((GroupNode)group).Nodes)
                            paths.Add(manager.Resources.GetPath(server));
                    }
                }
            }
            // The chooser is built in code and disposed by the using block; its button and caption
            // reuse the texts of btOK and groupBox6.
            using (Form chooser = new Form())
            {
                ComboBox cbPath = new ComboBox();
                cbPath.DropDownStyle = ComboBoxStyle.DropDownList;
                cbPath.Location = new Point(12, 12);
                cbPath.Size = new Size(360, 21);
                cbPath.Items.AddRange(paths.ToArray());
                Button ok = new Button();
                ok.Text = this.btOK.Text;
                ok.DialogResult = DialogResult.OK;
                ok.Location = new Point(297, 44);
                chooser.Controls.AddRange(new Control[] { cbPath, ok });
                chooser.AcceptButton = ok;
                chooser.ClientSize = new Size(384, 79);
                chooser.FormBorderStyle = FormBorderStyle.FixedDialog;
                chooser.StartPosition = FormStartPosition.CenterParent;
                chooser.Text = this.groupBox6.Text;
                // Closing the chooser or choosing nothing adds nothing.
                if (chooser.ShowDialog(this) != DialogResult.OK || cbPath.SelectedItem == null)
                    return;
                string path = (string)cbPath.SelectedItem;
                // A new path is added unchecked and only once; an unchecked node makes no lines,
                // so no rebuild is needed.
                if (!this.chkListBox_node.Items.Contains(path))
                    this.chkListBox_node.Items.Add(path);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (this.chkListBox_node.SelectedIndex < 0)
                return;
            this.chkListBox_node.Items.RemoveAt(this.chkListBox_node.SelectedIndex);
            // The removed node may have been checked, so the lines are rebuilt.
            this.RefreshLines();
        }
        #endregion

        #region time axis
        private void radioRealtime_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        private void radioHistory_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        private void chkDontUseStartTime_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        private void chkAutoPlotSpan_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        private void chkAutoHSet_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        private void chkAutoVSet_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        /// <summary>
        /// A numeric box takes digits only.
        /// </summary>
        private static void NumberKeyPress(KeyPressEventArgs e)
        {
            // Setting Handled swallows the key. Backspace always gets through; any other key is
            // swallowed when InputGurad.InputNumberCheck returns true for it.
            e.Handled = e.KeyChar != '\b' && InputGurad.InputNumberCheck(e.KeyChar);
        }

        /// <summary>
        /// A number typed into a numeric box is taken at once, within the box's range.
        /// </summary>
        private static void NumberKeyUp(NumericUpDown box)
        {
            decimal value;
            // Text is parsed in the current culture; text that does not parse, such as an empty
            // box, leaves the value unchanged.
            if (decimal.TryParse(box.Text, out value))
                box.Value = InputGurad.InputGuardMaxMinNumber(value, box.Minimum, box.Maximum);
        }

        private void nudTermDistVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudTermDistVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudTermDistVal); }
        private void nudMainHDistVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudMainHDistVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudMainHDistVal); }
        private void nudSubHDistVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudSubHDistVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudSubHDistVal); }
        private void nudDispMaxVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudDispMaxVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudDispMaxVal); }
        private void nudDispMinVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudDispMinVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudDispMinVal); }
        private void nudMainVDistVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudMainVDistVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudMainVDistVal); }
        private void nudSubVDistVal_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudSubVDistVal_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudSubVDistVal); }
        private void nudLineWidthOfLine_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudLineWidthOfLine_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudLineWidthOfLine); }
        private void nudLineWithOfGraph_KeyPress(object sender, KeyPressEventArgs e) { NumberKeyPress(e); }
        private void nudLineWithOfGraph_KeyUp(object sender, KeyEventArgs e) { NumberKeyUp(this.nudLineWithOfGraph); }
        #endregion

        #region value axis and scales
        /// <summary>
        /// Shows the scale of the first selected line.
        /// </summary>
        private void listViewScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With several items selected, only the first one's scale is shown.
            if (this.listViewScale.SelectedItems.Count == 0)
                return;
            GraphTarget target = ((GraphLine)this.listViewScale.SelectedItems[0].Tag).Target;
            // Guarded so that setting chkManualScale here does not reset the selected lines to
            // automatic scale.
            this.LoadFlg = true;
            try
            {
                this.chkManualScale.Checked = !target.AutoScale;
                // A scale not found in Scales shows as the first entry.
                this.coboxManualScale.SelectedIndex = Math.Max(0, Array.IndexOf(Scales, target.Scale));
            }
            finally
            {
                this.LoadFlg = false;
            }
            this.panelScale.Enabled = this.chkManualScale.Checked;
        }

        /// <summary>
        /// Unchecked, the selected lines are scaled automatically again.
        /// </summary>
        private void chkManualScale_CheckedChanged(object sender, EventArgs e)
        {
            // The panel follows the box even while loading; only the write-back below is skipped.
            this.panelScale.Enabled = this.chkManualScale.Checked;
            // Checking the box changes no target until Apply is pressed; only a user's uncheck
            // acts.
            if (this.LoadFlg || this.chkManualScale.Checked)
                return;
            foreach (ListViewItem item in this.listViewScale.SelectedItems)
            {
                GraphTarget target = ((GraphLine)item.Tag).Target;
                target.AutoScale = true;
                // Going back to automatic also resets the scale to 1, and the list view's third
                // column is updated to match.
                target.Scale = 1;
                item.SubItems[2].Text = ScaleText(target);
            }
        }

        private void coboxManualScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Apply stays disabled until a scale is picked.
            this.btApply.Enabled = this.coboxManualScale.SelectedIndex >= 0;
        }

        /// <summary>
        /// Gives the selected lines the chosen scale.
        /// </summary>
        private void btApply_Click(object sender, EventArgs e)
        {
            if (this.coboxManualScale.SelectedIndex < 0)
                return;
            foreach (ListViewItem item in this.listViewScale.SelectedItems)
            {
                GraphTarget target = ((GraphLine)item.Tag).Target;
                target.AutoScale = false;
                // The combo's index maps to Scales because the constructor filled the combo from
                // that array in order.
                target.Scale = Scales[this.coboxManualScale.SelectedIndex];
                item.SubItems[2].Text = ScaleText(target);
            }
        }
        #endregion

        #region lines and colours
        private GraphLine SelectedLine
        {
            get
            {
                int index = this.listBoxGraph.SelectedIndex;
                // Returns null with no selection, or when the list holds more entries than
                // s.Lines.
                return index < 0 || index >= this._Setting.Lines.Count ? null : this._Setting.Lines[index];
            }
        }

        private void listBoxGraph_SelectedIndexChanged(object sender, EventArgs e)
        {
            GraphLine line = this.SelectedLine;
            this.panelGraph.Enabled = line != null;
            if (line == null)
                return;
            // Guarded so that the width and dash handlers do not write these values back into the
            // line while it is being shown.
            this.LoadFlg = true;
            try
            {
                this.panel1.BackColor = line.Color;
                this.nudLineWithOfGraph.Value = InputGurad.InputGuardMaxMinNumber(line.Width, this.nudLineWithOfGraph.Minimum, this.nudLineWithOfGraph.Maximum);
                this.coboxLineTypeOfGraph.SelectedIndex = (int)line.DashStyle;
            }
            finally
            {
                this.LoadFlg = false;
            }
        }

        private Color ChooseColor(Color color)
        {
            this.colorDialog.Color = color;
            // Cancelling the dialog returns the colour passed in, so callers can assign the result
            // either way.
            return this.colorDialog.ShowDialog(this) == DialogResult.OK ? this.colorDialog.Color : color;
        }

        /// <summary>
        /// The selected line's colour.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            GraphLine line = this.SelectedLine;
            if (line == null)
                return;
            // Written into the line at once; there is nothing left to read back at OK.
            line.Color = this.ChooseColor(line.Color);
            this.panel1.BackColor = line.Color;
        }

        /// <summary>
        /// The threshold lines' colour.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // Stored only in the panel until OK.
            this.panel2.BackColor = this.ChooseColor(this.panel2.BackColor);
        }

        /// <summary>
        /// The auxiliary lines' colour.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // Stored only in the panel until OK.
            this.panel3.BackColor = this.ChooseColor(this.panel3.BackColor);
        }

        private void nudLineWithOfGraph_ValueChanged(object sender, EventArgs e)
        {
            GraphLine line = this.SelectedLine;
            // Each line keeps its own width, written as soon as the value changes.
            if (!this.LoadFlg && line != null)
                line.Width = (int)this.nudLineWithOfGraph.Value;
        }

        private void coboxLineTypeOfGraph_SelectedIndexChanged(object sender, EventArgs e)
        {
            GraphLine line = this.SelectedLine;
            // -1 (no selection) is ignored; otherwise the index is used directly as the DashStyle
            // value.
            if (!this.LoadFlg && line != null && this.coboxLineTypeOfGraph.SelectedIndex >= 0)
                line.DashStyle = (DashStyle)this.coboxLineTypeOfGraph.SelectedIndex;
        }

        private void nudLineWidthOfLine_ValueChanged(object sender, EventArgs e)
        {
            // Written into the copy at once; btOK_Click does not read this box again.
            if (!this.LoadFlg)
                this._Setting.AuxLineWidth = (int)this.nudLineWidthOfLine.Value;
        }

        private void coboxLineTypeOfLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.LoadFlg && this.coboxLineTypeOfLine.SelectedIndex >= 0)
                this._Setting.AuxLineType = (DashStyle)this.coboxLineTypeOfLine.SelectedIndex;
        }

        private void coboxBkground_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written into the copy at once; btOK_Click does not read this combo again.
            if (!this.LoadFlg && this.coboxBkground.SelectedIndex >= 0)
                this._Setting.Background = Backgrounds[this.coboxBkground.SelectedIndex];
        }

        private void coboxChartLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.LoadFlg && this.coboxChartLine.SelectedIndex >= 0)
                this._Setting.GridColor = GridColors[this.coboxChartLine.SelectedIndex];
        }
        #endregion

        #region thresholds
        private void chkDispThshold_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
        }

        /// <summary>
        /// Each threshold's value is entered only when it is drawn.
        /// </summary>
        private void cbThresh_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox[] uses = ThresholdChecks;
            TextBox[] values = ThresholdTexts;
            // All four boxes are re-synced, whichever check box raised the event.
            for (int i = 0; i < uses.Length; i++)
                values[i].Enabled = uses[i].Checked;
        }

        private static void ThresholdKeyPress(KeyPressEventArgs e)
        {
            // Works like NumberKeyPress, but uses InputGurad.ScienceInputNumberCheck to decide
            // which keys to swallow.
            e.Handled = e.KeyChar != '\b' && InputGurad.ScienceInputNumberCheck(e.KeyChar);
        }

        private void tbUpperError_KeyPress(object sender, KeyPressEventArgs e) { ThresholdKeyPress(e); }
        private void tbUpperWarning_KeyPress(object sender, KeyPressEventArgs e) { ThresholdKeyPress(e); }
        private void tbLowerWarning_KeyPress(object sender, KeyPressEventArgs e) { ThresholdKeyPress(e); }
        private void tbLowerError_KeyPress(object sender, KeyPressEventArgs e) { ThresholdKeyPress(e); }

        private void cbThshPfmInf_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw; only the background and focus are drawn
            // then.
            if (e.Index >= 0)
            {
                using (Brush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString((string)this.cbThshPfmInf.Items[e.Index], e.Font, brush, e.Bounds);
            }
            e.DrawFocusRectangle();
        }

        private void cbThshPfmInf_DropDownClosed(object sender, EventArgs e)
        {
            // Stored at once; btOK_Click also reads the selection again.
            if (this.cbThshPfmInf.SelectedItem != null)
                this._Setting.ThresholdIndicator = (string)this.cbThshPfmInf.SelectedItem;
        }

        /// <summary>
        /// Takes the thresholds of the chosen indicator from the threshold methods of the services.
        /// </summary>
        private void btnBrwsThrshold_Click(object sender, EventArgs e)
        {
            string title = this.cbThshPfmInf.SelectedItem as string;
            // Nothing happens without a chosen indicator or a client.
            if (title == null || RmGlobal.Client == null)
                return;
            // The first connected service holding a method for this indicator wins; the return
            // below skips the rest.
            foreach (ManagementServerManager manager in RmGlobal.Client.ManagementServerManagers)
            {
                if (manager.ConnectionStatus != RmConnectionStatus.Connected)
                    continue;
                foreach (ThresholdMethod method in manager.ThresholdSetting.ClientThresholdMethods)
                {
                    if (method.PerformanceInformation == null || method.PerformanceInformation.Title != title)
                        continue;
                    CheckBox[] uses = ThresholdChecks;
                    TextBox[] values = ThresholdTexts;
                    for (int i = 0; i < uses.Length; i++)
                    {
                        // All four are cleared first, so thresholds the method does not define end
                        // up unchecked and empty.
                        uses[i].Checked = false;
                        values[i].Text = "";
                    }
                    foreach (Threshold threshold in method.Thresholds)
                    {
                        // Upper error maps to 0, any other upper level to 1, lower error to 3, and
                        // any other lower level to 2. If two thresholds fall into one slot, the
                        // later one wins.
                        int i = threshold.CheckDir == CheckDirection.Upper
                            ? (threshold.ErrorLevel == ErrorLevel.Error ? 0 : 1)
                            : (threshold.ErrorLevel == ErrorLevel.Error ? 3 : 2);
                        uses[i].Checked = true;
                        values[i].Text = threshold.Value.ToString(CultureInfo.CurrentCulture);
                    }
                    return;
                }
            }
        }
        #endregion

        private void checkAutoTitle_CheckedChanged(object sender, EventArgs e)
        {
            this.SetEnabled();
            // The title is made from the copy's lists as last rebuilt by RefreshLines.
            if (this.checkAutoTitle.Checked)
                this.tbGraphTitle.Text = this._Setting.MakeTitle();
        }

        /// <summary>
        /// Checks the settings and writes them into GraphData; a wrong one keeps the dialog open.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            GraphSetting s = this._Setting;
            try
            {
                // Brings the three lists up to date with the checks before they are validated.
                this.RefreshLines();
                if (s.CheckedNodes.Count == 0)
                    throw new UserInputException(RmConsole.MsgNoSelectNode, this.chkListBox_node);
                if (s.Indicators.Count == 0 || s.Statistics.Count == 0)
                    throw new UserInputException(RmConsole.MsgNoSelectPerformanceInformation, this.chkListBox_pfmInfo);
                // The minimum must be strictly below the maximum; equal values are rejected.
                if (this.nudDispMinVal.Value >= this.nudDispMaxVal.Value)
                    throw new UserInputException(String.Format(RmConsole.MsgIllegalNumber, this.label13.Text), this.nudDispMinVal);
                // From here on, values are written into the copy before every check has passed. If
                // a later check fails, they stay in the copy, but GraphData is left unchanged.
                s.AutoTitle = this.checkAutoTitle.Checked;
                s.Title = this.tbGraphTitle.Text;
                s.GraphMode = this.radioRealtime.Checked ? GraphMode.REALTIME : GraphMode.PAST_DATA;
                s.StartTime = this.dateTimePicker_startTerm.Value;
                s.UpToNow = this.chkDontUseStartTime.Checked;
                s.DisplaySpan = GetTerm(this.nudTermDistVal, this.coboxTermUnit);
                s.UpdateSpan = UpdateSpans[Math.Max(0, this.cmbUpdateSpan.SelectedIndex)];
                s.AutoPlotSpan = this.chkAutoPlotSpan.Checked;
                s.PlotSpan = PlotSpans[Math.Max(0, this.coboxPlotDistVal.SelectedIndex)];
                // Checked in both modes. For example, a 10-minute plot span against a 5-minute
                // display span is rejected.
                if (s.PlotSpan > s.DisplaySpan)
                    throw new UserInputException(RmClient.ErrWrongPlotSpan, this.coboxPlotDistVal);
                s.AutoHAuxiliary = this.chkAutoHSet.Checked;
                s.MainHDistance = GetTerm(this.nudMainHDistVal, this.coboxMainHDistUnit);
                s.SubHDistance = GetTerm(this.nudSubHDistVal, this.coboxSubHDistUnit);
                s.DisplayMax = (float)this.nudDispMaxVal.Value;
                s.DisplayMin = (float)this.nudDispMinVal.Value;
                s.AutoVAuxiliary = this.chkAutoVSet.Checked;
                s.MainVDistance = (float)this.nudMainVDistVal.Value;
                s.SubVDistance = (float)this.nudSubVDistVal.Value;
                s.AuxLineColor = this.panel3.BackColor;
                s.ThresholdColor = this.panel2.BackColor;
                s.ShowThreshold = this.chkDispThshold.Checked;
                s.ThresholdIndicator = this.cbThshPfmInf.SelectedItem as string ?? "";
                CheckBox[] uses = ThresholdChecks;
                TextBox[] values = ThresholdTexts;
                for (int i = 0; i < uses.Length; i++)
                {
                    s.ThresholdUse[i] = uses[i].Checked;
                    // Parsed straight into ThresholdValues[i]; an unchecked threshold keeps its
                    // previous value.
                    if (uses[i].Checked && !float.TryParse(values[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out s.ThresholdValues[i]))
                        throw new UserInputException(String.Format(RmConsole.MsgIllegalNumber, uses[i].Text), values[i]);
                }
                // An indicator is required only when thresholds are shown.
                if (s.ShowThreshold && s.ThresholdIndicator.Length == 0)
                    throw new UserInputException(RmConsole.MsgNoSelectPerformanceInformation, this.cbThshPfmInf);
            }
            catch (UserInputException ex)
            {
                // Setting None cancels any closing the button's result would cause, so the dialog
                // stays open with the message shown.
                this.DialogResult = DialogResult.None;
                RmGuiMsg.Show(ex.Message, ex.Level);
                return;
            }
            // Every listed node is saved, checked or not, so it is offered again the next time the
            // dialog opens.
            s.Nodes = new List<string>();
            foreach (object item in this.chkListBox_node.Items)
                s.Nodes.Add((string)item);
            this.GraphData = s;
        }
    }
}
