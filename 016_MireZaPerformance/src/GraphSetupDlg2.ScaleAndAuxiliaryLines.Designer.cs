namespace MireZa.Performance {
    using System;
    
    
    public partial class GraphSetupDlg2 : System.Windows.Forms.Form {
        private void InitializeComponentPart2() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphSetupDlg2));
            this.panelPlotSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPlotSet.BackgroundImage")));
            this.panelPlotSet.Controls.Add(this.chkAutoPlotSpan);
            this.panelPlotSet.Controls.Add(this.panelPlotSpan);
            this.panelPlotSet.Controls.Add(this.label7);
            this.panelPlotSet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPlotSet.Dock")));
            this.panelPlotSet.Enabled = ((bool)(resources.GetObject("panelPlotSet.Enabled")));
            this.panelPlotSet.Font = ((System.Drawing.Font)(resources.GetObject("panelPlotSet.Font")));
            this.panelPlotSet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPlotSet.ImeMode")));
            this.panelPlotSet.Location = ((System.Drawing.Point)(resources.GetObject("panelPlotSet.Location")));
            this.panelPlotSet.Name = "panelPlotSet";
            this.panelPlotSet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPlotSet.RightToLeft")));
            this.panelPlotSet.Size = ((System.Drawing.Size)(resources.GetObject("panelPlotSet.Size")));
            this.panelPlotSet.TabIndex = ((int)(resources.GetObject("panelPlotSet.TabIndex")));
            this.panelPlotSet.Text = resources.GetString("panelPlotSet.Text");
            this.panelPlotSet.Visible = ((bool)(resources.GetObject("panelPlotSet.Visible")));
            //
            // chkAutoPlotSpan
            //
            this.chkAutoPlotSpan.AccessibleDescription = resources.GetString("chkAutoPlotSpan.AccessibleDescription");
            this.chkAutoPlotSpan.AccessibleName = resources.GetString("chkAutoPlotSpan.AccessibleName");
            this.chkAutoPlotSpan.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkAutoPlotSpan.Anchor")));
            this.chkAutoPlotSpan.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkAutoPlotSpan.Appearance")));
            this.chkAutoPlotSpan.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAutoPlotSpan.BackgroundImage")));
            this.chkAutoPlotSpan.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoPlotSpan.CheckAlign")));
            this.chkAutoPlotSpan.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkAutoPlotSpan.Dock")));
            this.chkAutoPlotSpan.Enabled = ((bool)(resources.GetObject("chkAutoPlotSpan.Enabled")));
            this.chkAutoPlotSpan.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkAutoPlotSpan.FlatStyle")));
            this.chkAutoPlotSpan.Font = ((System.Drawing.Font)(resources.GetObject("chkAutoPlotSpan.Font")));
            this.chkAutoPlotSpan.Image = ((System.Drawing.Image)(resources.GetObject("chkAutoPlotSpan.Image")));
            this.chkAutoPlotSpan.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoPlotSpan.ImageAlign")));
            this.chkAutoPlotSpan.ImageIndex = ((int)(resources.GetObject("chkAutoPlotSpan.ImageIndex")));
            this.chkAutoPlotSpan.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkAutoPlotSpan.ImeMode")));
            this.chkAutoPlotSpan.Location = ((System.Drawing.Point)(resources.GetObject("chkAutoPlotSpan.Location")));
            this.chkAutoPlotSpan.Name = "chkAutoPlotSpan";
            this.chkAutoPlotSpan.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkAutoPlotSpan.RightToLeft")));
            this.chkAutoPlotSpan.Size = ((System.Drawing.Size)(resources.GetObject("chkAutoPlotSpan.Size")));
            this.chkAutoPlotSpan.TabIndex = ((int)(resources.GetObject("chkAutoPlotSpan.TabIndex")));
            this.chkAutoPlotSpan.Text = resources.GetString("chkAutoPlotSpan.Text");
            this.chkAutoPlotSpan.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoPlotSpan.TextAlign")));
            this.chkAutoPlotSpan.Visible = ((bool)(resources.GetObject("chkAutoPlotSpan.Visible")));
            this.chkAutoPlotSpan.CheckedChanged += new System.EventHandler(this.chkAutoPlotSpan_CheckedChanged);
            //
            // panelPlotSpan
            //
            this.panelPlotSpan.AccessibleDescription = resources.GetString("panelPlotSpan.AccessibleDescription");
            this.panelPlotSpan.AccessibleName = resources.GetString("panelPlotSpan.AccessibleName");
            this.panelPlotSpan.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPlotSpan.Anchor")));
            this.panelPlotSpan.AutoScroll = ((bool)(resources.GetObject("panelPlotSpan.AutoScroll")));
            this.panelPlotSpan.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPlotSpan.AutoScrollMargin")));
            this.panelPlotSpan.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPlotSpan.AutoScrollMinSize")));
            this.panelPlotSpan.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPlotSpan.BackgroundImage")));
            this.panelPlotSpan.Controls.Add(this.coboxPlotDistVal);
            this.panelPlotSpan.Controls.Add(this.label42);
            this.panelPlotSpan.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPlotSpan.Dock")));
            this.panelPlotSpan.Enabled = ((bool)(resources.GetObject("panelPlotSpan.Enabled")));
            this.panelPlotSpan.Font = ((System.Drawing.Font)(resources.GetObject("panelPlotSpan.Font")));
            this.panelPlotSpan.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPlotSpan.ImeMode")));
            this.panelPlotSpan.Location = ((System.Drawing.Point)(resources.GetObject("panelPlotSpan.Location")));
            this.panelPlotSpan.Name = "panelPlotSpan";
            this.panelPlotSpan.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPlotSpan.RightToLeft")));
            this.panelPlotSpan.Size = ((System.Drawing.Size)(resources.GetObject("panelPlotSpan.Size")));
            this.panelPlotSpan.TabIndex = ((int)(resources.GetObject("panelPlotSpan.TabIndex")));
            this.panelPlotSpan.Text = resources.GetString("panelPlotSpan.Text");
            this.panelPlotSpan.Visible = ((bool)(resources.GetObject("panelPlotSpan.Visible")));
            //
            // coboxPlotDistVal
            //
            this.coboxPlotDistVal.AccessibleDescription = resources.GetString("coboxPlotDistVal.AccessibleDescription");
            this.coboxPlotDistVal.AccessibleName = resources.GetString("coboxPlotDistVal.AccessibleName");
            this.coboxPlotDistVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxPlotDistVal.Anchor")));
            this.coboxPlotDistVal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxPlotDistVal.BackgroundImage")));
            this.coboxPlotDistVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxPlotDistVal.Dock")));
            this.coboxPlotDistVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxPlotDistVal.Enabled = ((bool)(resources.GetObject("coboxPlotDistVal.Enabled")));
            this.coboxPlotDistVal.Font = ((System.Drawing.Font)(resources.GetObject("coboxPlotDistVal.Font")));
            this.coboxPlotDistVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxPlotDistVal.ImeMode")));
            this.coboxPlotDistVal.IntegralHeight = ((bool)(resources.GetObject("coboxPlotDistVal.IntegralHeight")));
            this.coboxPlotDistVal.ItemHeight = ((int)(resources.GetObject("coboxPlotDistVal.ItemHeight")));
            this.coboxPlotDistVal.Items.AddRange(new object[] {
            resources.GetString("coboxPlotDistVal.Items"),
            resources.GetString("coboxPlotDistVal.Items1"),
            resources.GetString("coboxPlotDistVal.Items2"),
            resources.GetString("coboxPlotDistVal.Items3"),
            resources.GetString("coboxPlotDistVal.Items4"),
            resources.GetString("coboxPlotDistVal.Items5"),
            resources.GetString("coboxPlotDistVal.Items6"),
            resources.GetString("coboxPlotDistVal.Items7")});
            this.coboxPlotDistVal.Location = ((System.Drawing.Point)(resources.GetObject("coboxPlotDistVal.Location")));
            this.coboxPlotDistVal.MaxDropDownItems = ((int)(resources.GetObject("coboxPlotDistVal.MaxDropDownItems")));
            this.coboxPlotDistVal.MaxLength = ((int)(resources.GetObject("coboxPlotDistVal.MaxLength")));
            this.coboxPlotDistVal.Name = "coboxPlotDistVal";
            this.coboxPlotDistVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxPlotDistVal.RightToLeft")));
            this.coboxPlotDistVal.Size = ((System.Drawing.Size)(resources.GetObject("coboxPlotDistVal.Size")));
            this.coboxPlotDistVal.TabIndex = ((int)(resources.GetObject("coboxPlotDistVal.TabIndex")));
            this.coboxPlotDistVal.Text = resources.GetString("coboxPlotDistVal.Text");
            this.coboxPlotDistVal.Visible = ((bool)(resources.GetObject("coboxPlotDistVal.Visible")));
            //
            // label42
            //
            this.label42.AccessibleDescription = resources.GetString("label42.AccessibleDescription");
            this.label42.AccessibleName = resources.GetString("label42.AccessibleName");
            this.label42.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label42.Anchor")));
            this.label42.AutoSize = ((bool)(resources.GetObject("label42.AutoSize")));
            this.label42.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label42.Dock")));
            this.label42.Enabled = ((bool)(resources.GetObject("label42.Enabled")));
            this.label42.Font = ((System.Drawing.Font)(resources.GetObject("label42.Font")));
            this.label42.Image = ((System.Drawing.Image)(resources.GetObject("label42.Image")));
            this.label42.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label42.ImageAlign")));
            this.label42.ImageIndex = ((int)(resources.GetObject("label42.ImageIndex")));
            this.label42.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label42.ImeMode")));
            this.label42.Location = ((System.Drawing.Point)(resources.GetObject("label42.Location")));
            this.label42.Name = "label42";
            this.label42.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label42.RightToLeft")));
            this.label42.Size = ((System.Drawing.Size)(resources.GetObject("label42.Size")));
            this.label42.TabIndex = ((int)(resources.GetObject("label42.TabIndex")));
            this.label42.Text = resources.GetString("label42.Text");
            this.label42.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label42.TextAlign")));
            this.label42.Visible = ((bool)(resources.GetObject("label42.Visible")));
            //
            // label7
            //
            this.label7.AccessibleDescription = resources.GetString("label7.AccessibleDescription");
            this.label7.AccessibleName = resources.GetString("label7.AccessibleName");
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label7.Anchor")));
            this.label7.AutoSize = ((bool)(resources.GetObject("label7.AutoSize")));
            this.label7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label7.Dock")));
            this.label7.Enabled = ((bool)(resources.GetObject("label7.Enabled")));
            this.label7.Font = ((System.Drawing.Font)(resources.GetObject("label7.Font")));
            this.label7.Image = ((System.Drawing.Image)(resources.GetObject("label7.Image")));
            this.label7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label7.ImageAlign")));
            this.label7.ImageIndex = ((int)(resources.GetObject("label7.ImageIndex")));
            this.label7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label7.ImeMode")));
            this.label7.Location = ((System.Drawing.Point)(resources.GetObject("label7.Location")));
            this.label7.Name = "label7";
            this.label7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label7.RightToLeft")));
            this.label7.Size = ((System.Drawing.Size)(resources.GetObject("label7.Size")));
            this.label7.TabIndex = ((int)(resources.GetObject("label7.TabIndex")));
            this.label7.Text = resources.GetString("label7.Text");
            this.label7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label7.TextAlign")));
            this.label7.Visible = ((bool)(resources.GetObject("label7.Visible")));
            //
            // chkAutoHSet
            //
            this.chkAutoHSet.AccessibleDescription = resources.GetString("chkAutoHSet.AccessibleDescription");
            this.chkAutoHSet.AccessibleName = resources.GetString("chkAutoHSet.AccessibleName");
            this.chkAutoHSet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkAutoHSet.Anchor")));
            this.chkAutoHSet.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkAutoHSet.Appearance")));
            this.chkAutoHSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAutoHSet.BackgroundImage")));
            this.chkAutoHSet.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoHSet.CheckAlign")));
            this.chkAutoHSet.Checked = true;
            this.chkAutoHSet.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoHSet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkAutoHSet.Dock")));
            this.chkAutoHSet.Enabled = ((bool)(resources.GetObject("chkAutoHSet.Enabled")));
            this.chkAutoHSet.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkAutoHSet.FlatStyle")));
            this.chkAutoHSet.Font = ((System.Drawing.Font)(resources.GetObject("chkAutoHSet.Font")));
            this.chkAutoHSet.Image = ((System.Drawing.Image)(resources.GetObject("chkAutoHSet.Image")));
            this.chkAutoHSet.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoHSet.ImageAlign")));
            this.chkAutoHSet.ImageIndex = ((int)(resources.GetObject("chkAutoHSet.ImageIndex")));
            this.chkAutoHSet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkAutoHSet.ImeMode")));
            this.chkAutoHSet.Location = ((System.Drawing.Point)(resources.GetObject("chkAutoHSet.Location")));
            this.chkAutoHSet.Name = "chkAutoHSet";
            this.chkAutoHSet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkAutoHSet.RightToLeft")));
            this.chkAutoHSet.Size = ((System.Drawing.Size)(resources.GetObject("chkAutoHSet.Size")));
            this.chkAutoHSet.TabIndex = ((int)(resources.GetObject("chkAutoHSet.TabIndex")));
            this.chkAutoHSet.Text = resources.GetString("chkAutoHSet.Text");
            this.chkAutoHSet.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoHSet.TextAlign")));
            this.chkAutoHSet.Visible = ((bool)(resources.GetObject("chkAutoHSet.Visible")));
            this.chkAutoHSet.CheckedChanged += new System.EventHandler(this.chkAutoHSet_CheckedChanged);
            //
            // panelHAuxil
            //
            this.panelHAuxil.AccessibleDescription = resources.GetString("panelHAuxil.AccessibleDescription");
            this.panelHAuxil.AccessibleName = resources.GetString("panelHAuxil.AccessibleName");
            this.panelHAuxil.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelHAuxil.Anchor")));
            this.panelHAuxil.AutoScroll = ((bool)(resources.GetObject("panelHAuxil.AutoScroll")));
            this.panelHAuxil.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelHAuxil.AutoScrollMargin")));
            this.panelHAuxil.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelHAuxil.AutoScrollMinSize")));
            this.panelHAuxil.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelHAuxil.BackgroundImage")));
            this.panelHAuxil.Controls.Add(this.nudSubHDistVal);
            this.panelHAuxil.Controls.Add(this.nudMainHDistVal);
            this.panelHAuxil.Controls.Add(this.label10);
            this.panelHAuxil.Controls.Add(this.label9);
            this.panelHAuxil.Controls.Add(this.coboxSubHDistUnit);
            this.panelHAuxil.Controls.Add(this.coboxMainHDistUnit);
            this.panelHAuxil.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelHAuxil.Dock")));
            this.panelHAuxil.Enabled = ((bool)(resources.GetObject("panelHAuxil.Enabled")));
            this.panelHAuxil.Font = ((System.Drawing.Font)(resources.GetObject("panelHAuxil.Font")));
            this.panelHAuxil.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelHAuxil.ImeMode")));
            this.panelHAuxil.Location = ((System.Drawing.Point)(resources.GetObject("panelHAuxil.Location")));
            this.panelHAuxil.Name = "panelHAuxil";
            this.panelHAuxil.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelHAuxil.RightToLeft")));
            this.panelHAuxil.Size = ((System.Drawing.Size)(resources.GetObject("panelHAuxil.Size")));
            this.panelHAuxil.TabIndex = ((int)(resources.GetObject("panelHAuxil.TabIndex")));
            this.panelHAuxil.Text = resources.GetString("panelHAuxil.Text");
            this.panelHAuxil.Visible = ((bool)(resources.GetObject("panelHAuxil.Visible")));
            //
            // nudSubHDistVal
            //
            this.nudSubHDistVal.AccessibleDescription = resources.GetString("nudSubHDistVal.AccessibleDescription");
            this.nudSubHDistVal.AccessibleName = resources.GetString("nudSubHDistVal.AccessibleName");
            this.nudSubHDistVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudSubHDistVal.Anchor")));
            this.nudSubHDistVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudSubHDistVal.Dock")));
            this.nudSubHDistVal.Enabled = ((bool)(resources.GetObject("nudSubHDistVal.Enabled")));
            this.nudSubHDistVal.Font = ((System.Drawing.Font)(resources.GetObject("nudSubHDistVal.Font")));
            this.nudSubHDistVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudSubHDistVal.ImeMode")));
            this.nudSubHDistVal.Location = ((System.Drawing.Point)(resources.GetObject("nudSubHDistVal.Location")));
            this.nudSubHDistVal.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudSubHDistVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSubHDistVal.Name = "nudSubHDistVal";
            this.nudSubHDistVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudSubHDistVal.RightToLeft")));
            this.nudSubHDistVal.Size = ((System.Drawing.Size)(resources.GetObject("nudSubHDistVal.Size")));
            this.nudSubHDistVal.TabIndex = ((int)(resources.GetObject("nudSubHDistVal.TabIndex")));
            this.nudSubHDistVal.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudSubHDistVal.TextAlign")));
            this.nudSubHDistVal.ThousandsSeparator = ((bool)(resources.GetObject("nudSubHDistVal.ThousandsSeparator")));
            this.nudSubHDistVal.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudSubHDistVal.UpDownAlign")));
            this.nudSubHDistVal.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudSubHDistVal.Visible = ((bool)(resources.GetObject("nudSubHDistVal.Visible")));
            this.nudSubHDistVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudSubHDistVal_KeyPress);
            this.nudSubHDistVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudSubHDistVal_KeyUp);
            //
            // nudMainHDistVal
            //
            this.nudMainHDistVal.AccessibleDescription = resources.GetString("nudMainHDistVal.AccessibleDescription");
            this.nudMainHDistVal.AccessibleName = resources.GetString("nudMainHDistVal.AccessibleName");
            this.nudMainHDistVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudMainHDistVal.Anchor")));
            this.nudMainHDistVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudMainHDistVal.Dock")));
            this.nudMainHDistVal.Enabled = ((bool)(resources.GetObject("nudMainHDistVal.Enabled")));
            this.nudMainHDistVal.Font = ((System.Drawing.Font)(resources.GetObject("nudMainHDistVal.Font")));
            this.nudMainHDistVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudMainHDistVal.ImeMode")));
            this.nudMainHDistVal.Location = ((System.Drawing.Point)(resources.GetObject("nudMainHDistVal.Location")));
            this.nudMainHDistVal.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMainHDistVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMainHDistVal.Name = "nudMainHDistVal";
            this.nudMainHDistVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudMainHDistVal.RightToLeft")));
            this.nudMainHDistVal.Size = ((System.Drawing.Size)(resources.GetObject("nudMainHDistVal.Size")));
            this.nudMainHDistVal.TabIndex = ((int)(resources.GetObject("nudMainHDistVal.TabIndex")));
            this.nudMainHDistVal.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudMainHDistVal.TextAlign")));
            this.nudMainHDistVal.ThousandsSeparator = ((bool)(resources.GetObject("nudMainHDistVal.ThousandsSeparator")));
            this.nudMainHDistVal.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudMainHDistVal.UpDownAlign")));
            this.nudMainHDistVal.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudMainHDistVal.Visible = ((bool)(resources.GetObject("nudMainHDistVal.Visible")));
            this.nudMainHDistVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudMainHDistVal_KeyPress);
            this.nudMainHDistVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudMainHDistVal_KeyUp);
            //
            // label10
            //
            this.label10.AccessibleDescription = resources.GetString("label10.AccessibleDescription");
            this.label10.AccessibleName = resources.GetString("label10.AccessibleName");
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label10.Anchor")));
            this.label10.AutoSize = ((bool)(resources.GetObject("label10.AutoSize")));
            this.label10.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label10.Dock")));
            this.label10.Enabled = ((bool)(resources.GetObject("label10.Enabled")));
            this.label10.Font = ((System.Drawing.Font)(resources.GetObject("label10.Font")));
            this.label10.Image = ((System.Drawing.Image)(resources.GetObject("label10.Image")));
            this.label10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.ImageAlign")));
            this.label10.ImageIndex = ((int)(resources.GetObject("label10.ImageIndex")));
            this.label10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label10.ImeMode")));
            this.label10.Location = ((System.Drawing.Point)(resources.GetObject("label10.Location")));
            this.label10.Name = "label10";
            this.label10.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label10.RightToLeft")));
            this.label10.Size = ((System.Drawing.Size)(resources.GetObject("label10.Size")));
            this.label10.TabIndex = ((int)(resources.GetObject("label10.TabIndex")));
            this.label10.Text = resources.GetString("label10.Text");
            this.label10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.TextAlign")));
            this.label10.Visible = ((bool)(resources.GetObject("label10.Visible")));
            //
            // label9
            //
            this.label9.AccessibleDescription = resources.GetString("label9.AccessibleDescription");
            this.label9.AccessibleName = resources.GetString("label9.AccessibleName");
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label9.Anchor")));
            this.label9.AutoSize = ((bool)(resources.GetObject("label9.AutoSize")));
            this.label9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label9.Dock")));
            this.label9.Enabled = ((bool)(resources.GetObject("label9.Enabled")));
            this.label9.Font = ((System.Drawing.Font)(resources.GetObject("label9.Font")));
            this.label9.Image = ((System.Drawing.Image)(resources.GetObject("label9.Image")));
            this.label9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label9.ImageAlign")));
            this.label9.ImageIndex = ((int)(resources.GetObject("label9.ImageIndex")));
            this.label9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label9.ImeMode")));
            this.label9.Location = ((System.Drawing.Point)(resources.GetObject("label9.Location")));
            this.label9.Name = "label9";
            this.label9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label9.RightToLeft")));
            this.label9.Size = ((System.Drawing.Size)(resources.GetObject("label9.Size")));
            this.label9.TabIndex = ((int)(resources.GetObject("label9.TabIndex")));
            this.label9.Text = resources.GetString("label9.Text");
            this.label9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label9.TextAlign")));
            this.label9.Visible = ((bool)(resources.GetObject("label9.Visible")));
            //
            // coboxSubHDistUnit
            //
            this.coboxSubHDistUnit.AccessibleDescription = resources.GetString("coboxSubHDistUnit.AccessibleDescription");
            this.coboxSubHDistUnit.AccessibleName = resources.GetString("coboxSubHDistUnit.AccessibleName");
            this.coboxSubHDistUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxSubHDistUnit.Anchor")));
            this.coboxSubHDistUnit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxSubHDistUnit.BackgroundImage")));
            this.coboxSubHDistUnit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxSubHDistUnit.Dock")));
            this.coboxSubHDistUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxSubHDistUnit.Enabled = ((bool)(resources.GetObject("coboxSubHDistUnit.Enabled")));
            this.coboxSubHDistUnit.Font = ((System.Drawing.Font)(resources.GetObject("coboxSubHDistUnit.Font")));
            this.coboxSubHDistUnit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxSubHDistUnit.ImeMode")));
            this.coboxSubHDistUnit.IntegralHeight = ((bool)(resources.GetObject("coboxSubHDistUnit.IntegralHeight")));
            this.coboxSubHDistUnit.ItemHeight = ((int)(resources.GetObject("coboxSubHDistUnit.ItemHeight")));
            this.coboxSubHDistUnit.Items.AddRange(new object[] {
            resources.GetString("coboxSubHDistUnit.Items"),
            resources.GetString("coboxSubHDistUnit.Items1"),
            resources.GetString("coboxSubHDistUnit.Items2"),
            resources.GetString("coboxSubHDistUnit.Items3"),
            resources.GetString("coboxSubHDistUnit.Items4"),
            resources.GetString("coboxSubHDistUnit.Items5")});
            this.coboxSubHDistUnit.Location = ((System.Drawing.Point)(resources.GetObject("coboxSubHDistUnit.Location")));
            this.coboxSubHDistUnit.MaxDropDownItems = ((int)(resources.GetObject("coboxSubHDistUnit.MaxDropDownItems")));
            this.coboxSubHDistUnit.MaxLength = ((int)(resources.GetObject("coboxSubHDistUnit.MaxLength")));
            this.coboxSubHDistUnit.Name = "coboxSubHDistUnit";
            this.coboxSubHDistUnit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxSubHDistUnit.RightToLeft")));
            this.coboxSubHDistUnit.Size = ((System.Drawing.Size)(resources.GetObject("coboxSubHDistUnit.Size")));
            this.coboxSubHDistUnit.TabIndex = ((int)(resources.GetObject("coboxSubHDistUnit.TabIndex")));
            this.coboxSubHDistUnit.Text = resources.GetString("coboxSubHDistUnit.Text");
            this.coboxSubHDistUnit.Visible = ((bool)(resources.GetObject("coboxSubHDistUnit.Visible")));
            //
            // coboxMainHDistUnit
            //
            this.coboxMainHDistUnit.AccessibleDescription = resources.GetString("coboxMainHDistUnit.AccessibleDescription");
            this.coboxMainHDistUnit.AccessibleName = resources.GetString("coboxMainHDistUnit.AccessibleName");
            this.coboxMainHDistUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxMainHDistUnit.Anchor")));
            this.coboxMainHDistUnit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxMainHDistUnit.BackgroundImage")));
            this.coboxMainHDistUnit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxMainHDistUnit.Dock")));
            this.coboxMainHDistUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxMainHDistUnit.Enabled = ((bool)(resources.GetObject("coboxMainHDistUnit.Enabled")));
            this.coboxMainHDistUnit.Font = ((System.Drawing.Font)(resources.GetObject("coboxMainHDistUnit.Font")));
            this.coboxMainHDistUnit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxMainHDistUnit.ImeMode")));
            this.coboxMainHDistUnit.IntegralHeight = ((bool)(resources.GetObject("coboxMainHDistUnit.IntegralHeight")));
            this.coboxMainHDistUnit.ItemHeight = ((int)(resources.GetObject("coboxMainHDistUnit.ItemHeight")));
            this.coboxMainHDistUnit.Items.AddRange(new object[] {
            resources.GetString("coboxMainHDistUnit.Items"),
            resources.GetString("coboxMainHDistUnit.Items1"),
            resources.GetString("coboxMainHDistUnit.Items2"),
            resources.GetString("coboxMainHDistUnit.Items3"),
            resources.GetString("coboxMainHDistUnit.Items4"),
            resources.GetString("coboxMainHDistUnit.Items5")});
            this.coboxMainHDistUnit.Location = ((System.Drawing.Point)(resources.GetObject("coboxMainHDistUnit.Location")));
            this.coboxMainHDistUnit.MaxDropDownItems = ((int)(resources.GetObject("coboxMainHDistUnit.MaxDropDownItems")));
            this.coboxMainHDistUnit.MaxLength = ((int)(resources.GetObject("coboxMainHDistUnit.MaxLength")));
            this.coboxMainHDistUnit.Name = "coboxMainHDistUnit";
            this.coboxMainHDistUnit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxMainHDistUnit.RightToLeft")));
            this.coboxMainHDistUnit.Size = ((System.Drawing.Size)(resources.GetObject("coboxMainHDistUnit.Size")));
            this.coboxMainHDistUnit.TabIndex = ((int)(resources.GetObject("coboxMainHDistUnit.TabIndex")));
            this.coboxMainHDistUnit.Text = resources.GetString("coboxMainHDistUnit.Text");
            this.coboxMainHDistUnit.Visible = ((bool)(resources.GetObject("coboxMainHDistUnit.Visible")));
            //
            // label8
            //
            this.label8.AccessibleDescription = resources.GetString("label8.AccessibleDescription");
            this.label8.AccessibleName = resources.GetString("label8.AccessibleName");
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label8.Anchor")));
            this.label8.AutoSize = ((bool)(resources.GetObject("label8.AutoSize")));
            this.label8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label8.Dock")));
            this.label8.Enabled = ((bool)(resources.GetObject("label8.Enabled")));
            this.label8.Font = ((System.Drawing.Font)(resources.GetObject("label8.Font")));
            this.label8.Image = ((System.Drawing.Image)(resources.GetObject("label8.Image")));
            this.label8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label8.ImageAlign")));
            this.label8.ImageIndex = ((int)(resources.GetObject("label8.ImageIndex")));
            this.label8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label8.ImeMode")));
            this.label8.Location = ((System.Drawing.Point)(resources.GetObject("label8.Location")));
            this.label8.Name = "label8";
            this.label8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label8.RightToLeft")));
            this.label8.Size = ((System.Drawing.Size)(resources.GetObject("label8.Size")));
            this.label8.TabIndex = ((int)(resources.GetObject("label8.TabIndex")));
            this.label8.Text = resources.GetString("label8.Text");
            this.label8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label8.TextAlign")));
            this.label8.Visible = ((bool)(resources.GetObject("label8.Visible")));
            //
            // label3
            //
            this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
            this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
            this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
            this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
            this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
            this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
            this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
            this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
            this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
            this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
            this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
            this.label3.Name = "label3";
            this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
            this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
            this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
            this.label3.Text = resources.GetString("label3.Text");
            this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
            this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
            //
            // groupBox8
            //
            this.groupBox8.AccessibleDescription = resources.GetString("groupBox8.AccessibleDescription");
            this.groupBox8.AccessibleName = resources.GetString("groupBox8.AccessibleName");
            this.groupBox8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox8.Anchor")));
            this.groupBox8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox8.BackgroundImage")));
            this.groupBox8.Controls.Add(this.radioRealtime);
            this.groupBox8.Controls.Add(this.radioHistory);
            this.groupBox8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox8.Dock")));
            this.groupBox8.Enabled = ((bool)(resources.GetObject("groupBox8.Enabled")));
            this.groupBox8.Font = ((System.Drawing.Font)(resources.GetObject("groupBox8.Font")));
            this.groupBox8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox8.ImeMode")));
            this.groupBox8.Location = ((System.Drawing.Point)(resources.GetObject("groupBox8.Location")));
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox8.RightToLeft")));
            this.groupBox8.Size = ((System.Drawing.Size)(resources.GetObject("groupBox8.Size")));
            this.groupBox8.TabIndex = ((int)(resources.GetObject("groupBox8.TabIndex")));
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = resources.GetString("groupBox8.Text");
            this.groupBox8.Visible = ((bool)(resources.GetObject("groupBox8.Visible")));
            //
            // radioRealtime
            //
            this.radioRealtime.AccessibleDescription = resources.GetString("radioRealtime.AccessibleDescription");
            this.radioRealtime.AccessibleName = resources.GetString("radioRealtime.AccessibleName");
            this.radioRealtime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioRealtime.Anchor")));
            this.radioRealtime.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioRealtime.Appearance")));
            this.radioRealtime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioRealtime.BackgroundImage")));
            this.radioRealtime.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioRealtime.CheckAlign")));
            this.radioRealtime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioRealtime.Dock")));
            this.radioRealtime.Enabled = ((bool)(resources.GetObject("radioRealtime.Enabled")));
            this.radioRealtime.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioRealtime.FlatStyle")));
            this.radioRealtime.Font = ((System.Drawing.Font)(resources.GetObject("radioRealtime.Font")));
            this.radioRealtime.Image = ((System.Drawing.Image)(resources.GetObject("radioRealtime.Image")));
            this.radioRealtime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioRealtime.ImageAlign")));
            this.radioRealtime.ImageIndex = ((int)(resources.GetObject("radioRealtime.ImageIndex")));
            this.radioRealtime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioRealtime.ImeMode")));
            this.radioRealtime.Location = ((System.Drawing.Point)(resources.GetObject("radioRealtime.Location")));
            this.radioRealtime.Name = "radioRealtime";
            this.radioRealtime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioRealtime.RightToLeft")));
            this.radioRealtime.Size = ((System.Drawing.Size)(resources.GetObject("radioRealtime.Size")));
            this.radioRealtime.TabIndex = ((int)(resources.GetObject("radioRealtime.TabIndex")));
            this.radioRealtime.Text = resources.GetString("radioRealtime.Text");
            this.radioRealtime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioRealtime.TextAlign")));
            this.radioRealtime.Visible = ((bool)(resources.GetObject("radioRealtime.Visible")));
            this.radioRealtime.CheckedChanged += new System.EventHandler(this.radioRealtime_CheckedChanged);
            //
            // radioHistory
            //
            this.radioHistory.AccessibleDescription = resources.GetString("radioHistory.AccessibleDescription");
            this.radioHistory.AccessibleName = resources.GetString("radioHistory.AccessibleName");
            this.radioHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioHistory.Anchor")));
            this.radioHistory.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioHistory.Appearance")));
            this.radioHistory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioHistory.BackgroundImage")));
            this.radioHistory.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioHistory.CheckAlign")));
            this.radioHistory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioHistory.Dock")));
            this.radioHistory.Enabled = ((bool)(resources.GetObject("radioHistory.Enabled")));
            this.radioHistory.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioHistory.FlatStyle")));
            this.radioHistory.Font = ((System.Drawing.Font)(resources.GetObject("radioHistory.Font")));
            this.radioHistory.Image = ((System.Drawing.Image)(resources.GetObject("radioHistory.Image")));
            this.radioHistory.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioHistory.ImageAlign")));
            this.radioHistory.ImageIndex = ((int)(resources.GetObject("radioHistory.ImageIndex")));
            this.radioHistory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioHistory.ImeMode")));
            this.radioHistory.Location = ((System.Drawing.Point)(resources.GetObject("radioHistory.Location")));
            this.radioHistory.Name = "radioHistory";
            this.radioHistory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioHistory.RightToLeft")));
            this.radioHistory.Size = ((System.Drawing.Size)(resources.GetObject("radioHistory.Size")));
            this.radioHistory.TabIndex = ((int)(resources.GetObject("radioHistory.TabIndex")));
            this.radioHistory.Text = resources.GetString("radioHistory.Text");
            this.radioHistory.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioHistory.TextAlign")));
            this.radioHistory.Visible = ((bool)(resources.GetObject("radioHistory.Visible")));
            this.radioHistory.CheckedChanged += new System.EventHandler(this.radioHistory_CheckedChanged);
            //
            // tabVerticalAxis
            //
            this.tabVerticalAxis.AccessibleDescription = resources.GetString("tabVerticalAxis.AccessibleDescription");
            this.tabVerticalAxis.AccessibleName = resources.GetString("tabVerticalAxis.AccessibleName");
            this.tabVerticalAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabVerticalAxis.Anchor")));
            this.tabVerticalAxis.AutoScroll = ((bool)(resources.GetObject("tabVerticalAxis.AutoScroll")));
            this.tabVerticalAxis.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabVerticalAxis.AutoScrollMargin")));
            this.tabVerticalAxis.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabVerticalAxis.AutoScrollMinSize")));
            this.tabVerticalAxis.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabVerticalAxis.BackgroundImage")));
            this.tabVerticalAxis.Controls.Add(this.panelScaleAll);
            this.tabVerticalAxis.Controls.Add(this.chkAutoVSet);
            this.tabVerticalAxis.Controls.Add(this.panelVAuxil);
            this.tabVerticalAxis.Controls.Add(this.listViewScale);
            this.tabVerticalAxis.Controls.Add(this.label38);
            this.tabVerticalAxis.Controls.Add(this.label15);
            this.tabVerticalAxis.Controls.Add(this.nudDispMinVal);
            this.tabVerticalAxis.Controls.Add(this.nudDispMaxVal);
            this.tabVerticalAxis.Controls.Add(this.label14);
            this.tabVerticalAxis.Controls.Add(this.label13);
            this.tabVerticalAxis.Controls.Add(this.label12);
            this.tabVerticalAxis.Controls.Add(this.label11);
            this.tabVerticalAxis.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabVerticalAxis.Dock")));
            this.tabVerticalAxis.Enabled = ((bool)(resources.GetObject("tabVerticalAxis.Enabled")));
            this.tabVerticalAxis.Font = ((System.Drawing.Font)(resources.GetObject("tabVerticalAxis.Font")));
            this.tabVerticalAxis.ImageIndex = ((int)(resources.GetObject("tabVerticalAxis.ImageIndex")));
            this.tabVerticalAxis.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabVerticalAxis.ImeMode")));
            this.tabVerticalAxis.Location = ((System.Drawing.Point)(resources.GetObject("tabVerticalAxis.Location")));
            this.tabVerticalAxis.Name = "tabVerticalAxis";
            this.tabVerticalAxis.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabVerticalAxis.RightToLeft")));
            this.tabVerticalAxis.Size = ((System.Drawing.Size)(resources.GetObject("tabVerticalAxis.Size")));
            this.tabVerticalAxis.TabIndex = ((int)(resources.GetObject("tabVerticalAxis.TabIndex")));
            this.tabVerticalAxis.Text = resources.GetString("tabVerticalAxis.Text");
            this.tabVerticalAxis.ToolTipText = resources.GetString("tabVerticalAxis.ToolTipText");
            this.tabVerticalAxis.Visible = ((bool)(resources.GetObject("tabVerticalAxis.Visible")));
            //
            // panelScaleAll
            //
            this.panelScaleAll.AccessibleDescription = resources.GetString("panelScaleAll.AccessibleDescription");
            this.panelScaleAll.AccessibleName = resources.GetString("panelScaleAll.AccessibleName");
            this.panelScaleAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelScaleAll.Anchor")));
            this.panelScaleAll.AutoScroll = ((bool)(resources.GetObject("panelScaleAll.AutoScroll")));
            this.panelScaleAll.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelScaleAll.AutoScrollMargin")));
            this.panelScaleAll.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelScaleAll.AutoScrollMinSize")));
            this.panelScaleAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelScaleAll.BackgroundImage")));
            this.panelScaleAll.Controls.Add(this.chkManualScale);
            this.panelScaleAll.Controls.Add(this.panelScale);
            this.panelScaleAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelScaleAll.Dock")));
            this.panelScaleAll.Enabled = ((bool)(resources.GetObject("panelScaleAll.Enabled")));
            this.panelScaleAll.Font = ((System.Drawing.Font)(resources.GetObject("panelScaleAll.Font")));
            this.panelScaleAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelScaleAll.ImeMode")));
            this.panelScaleAll.Location = ((System.Drawing.Point)(resources.GetObject("panelScaleAll.Location")));
            this.panelScaleAll.Name = "panelScaleAll";
            this.panelScaleAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelScaleAll.RightToLeft")));
            this.panelScaleAll.Size = ((System.Drawing.Size)(resources.GetObject("panelScaleAll.Size")));
            this.panelScaleAll.TabIndex = ((int)(resources.GetObject("panelScaleAll.TabIndex")));
            this.panelScaleAll.Text = resources.GetString("panelScaleAll.Text");
            this.panelScaleAll.Visible = ((bool)(resources.GetObject("panelScaleAll.Visible")));
            //
            // chkManualScale
            //
            this.chkManualScale.AccessibleDescription = resources.GetString("chkManualScale.AccessibleDescription");
            this.chkManualScale.AccessibleName = resources.GetString("chkManualScale.AccessibleName");
            this.chkManualScale.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkManualScale.Anchor")));
            this.chkManualScale.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkManualScale.Appearance")));
            this.chkManualScale.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkManualScale.BackgroundImage")));
            this.chkManualScale.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkManualScale.CheckAlign")));
            this.chkManualScale.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkManualScale.Dock")));
            this.chkManualScale.Enabled = ((bool)(resources.GetObject("chkManualScale.Enabled")));
            this.chkManualScale.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkManualScale.FlatStyle")));
            this.chkManualScale.Font = ((System.Drawing.Font)(resources.GetObject("chkManualScale.Font")));
            this.chkManualScale.Image = ((System.Drawing.Image)(resources.GetObject("chkManualScale.Image")));
            this.chkManualScale.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkManualScale.ImageAlign")));
            this.chkManualScale.ImageIndex = ((int)(resources.GetObject("chkManualScale.ImageIndex")));
            this.chkManualScale.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkManualScale.ImeMode")));
            this.chkManualScale.Location = ((System.Drawing.Point)(resources.GetObject("chkManualScale.Location")));
            this.chkManualScale.Name = "chkManualScale";
            this.chkManualScale.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkManualScale.RightToLeft")));
            this.chkManualScale.Size = ((System.Drawing.Size)(resources.GetObject("chkManualScale.Size")));
            this.chkManualScale.TabIndex = ((int)(resources.GetObject("chkManualScale.TabIndex")));
            this.chkManualScale.Text = resources.GetString("chkManualScale.Text");
            this.chkManualScale.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkManualScale.TextAlign")));
            this.chkManualScale.Visible = ((bool)(resources.GetObject("chkManualScale.Visible")));
            this.chkManualScale.CheckedChanged += new System.EventHandler(this.chkManualScale_CheckedChanged);
            //
            // panelScale
            //
            this.panelScale.AccessibleDescription = resources.GetString("panelScale.AccessibleDescription");
            this.panelScale.AccessibleName = resources.GetString("panelScale.AccessibleName");
            this.panelScale.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelScale.Anchor")));
            this.panelScale.AutoScroll = ((bool)(resources.GetObject("panelScale.AutoScroll")));
            this.panelScale.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelScale.AutoScrollMargin")));
            this.panelScale.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelScale.AutoScrollMinSize")));
            this.panelScale.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelScale.BackgroundImage")));
            this.panelScale.Controls.Add(this.btApply);
            this.panelScale.Controls.Add(this.coboxManualScale);
            this.panelScale.Controls.Add(this.label39);
            this.panelScale.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelScale.Dock")));
            this.panelScale.Enabled = ((bool)(resources.GetObject("panelScale.Enabled")));
            this.panelScale.Font = ((System.Drawing.Font)(resources.GetObject("panelScale.Font")));
            this.panelScale.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelScale.ImeMode")));
            this.panelScale.Location = ((System.Drawing.Point)(resources.GetObject("panelScale.Location")));
            this.panelScale.Name = "panelScale";
            this.panelScale.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelScale.RightToLeft")));
            this.panelScale.Size = ((System.Drawing.Size)(resources.GetObject("panelScale.Size")));
            this.panelScale.TabIndex = ((int)(resources.GetObject("panelScale.TabIndex")));
            this.panelScale.Text = resources.GetString("panelScale.Text");
            this.panelScale.Visible = ((bool)(resources.GetObject("panelScale.Visible")));
            //
            // btApply
            //
            this.btApply.AccessibleDescription = resources.GetString("btApply.AccessibleDescription");
            this.btApply.AccessibleName = resources.GetString("btApply.AccessibleName");
            this.btApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btApply.Anchor")));
            this.btApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btApply.BackgroundImage")));
            this.btApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btApply.Dock")));
            this.btApply.Enabled = ((bool)(resources.GetObject("btApply.Enabled")));
            this.btApply.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btApply.FlatStyle")));
            this.btApply.Font = ((System.Drawing.Font)(resources.GetObject("btApply.Font")));
            this.btApply.Image = ((System.Drawing.Image)(resources.GetObject("btApply.Image")));
            this.btApply.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btApply.ImageAlign")));
            this.btApply.ImageIndex = ((int)(resources.GetObject("btApply.ImageIndex")));
            this.btApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btApply.ImeMode")));
            this.btApply.Location = ((System.Drawing.Point)(resources.GetObject("btApply.Location")));
            this.btApply.Name = "btApply";
            this.btApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btApply.RightToLeft")));
            this.btApply.Size = ((System.Drawing.Size)(resources.GetObject("btApply.Size")));
            this.btApply.TabIndex = ((int)(resources.GetObject("btApply.TabIndex")));
            this.btApply.Text = resources.GetString("btApply.Text");
            this.btApply.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btApply.TextAlign")));
            this.btApply.Visible = ((bool)(resources.GetObject("btApply.Visible")));
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            //
            // coboxManualScale
            //
            this.coboxManualScale.AccessibleDescription = resources.GetString("coboxManualScale.AccessibleDescription");
            this.coboxManualScale.AccessibleName = resources.GetString("coboxManualScale.AccessibleName");
            this.coboxManualScale.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxManualScale.Anchor")));
            this.coboxManualScale.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxManualScale.BackgroundImage")));
            this.coboxManualScale.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxManualScale.Dock")));
            this.coboxManualScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxManualScale.Enabled = ((bool)(resources.GetObject("coboxManualScale.Enabled")));
            this.coboxManualScale.Font = ((System.Drawing.Font)(resources.GetObject("coboxManualScale.Font")));
            this.coboxManualScale.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxManualScale.ImeMode")));
            this.coboxManualScale.IntegralHeight = ((bool)(resources.GetObject("coboxManualScale.IntegralHeight")));
            this.coboxManualScale.ItemHeight = ((int)(resources.GetObject("coboxManualScale.ItemHeight")));
            this.coboxManualScale.Location = ((System.Drawing.Point)(resources.GetObject("coboxManualScale.Location")));
            this.coboxManualScale.MaxDropDownItems = ((int)(resources.GetObject("coboxManualScale.MaxDropDownItems")));
            this.coboxManualScale.MaxLength = ((int)(resources.GetObject("coboxManualScale.MaxLength")));
            this.coboxManualScale.Name = "coboxManualScale";
            this.coboxManualScale.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxManualScale.RightToLeft")));
            this.coboxManualScale.Size = ((System.Drawing.Size)(resources.GetObject("coboxManualScale.Size")));
            this.coboxManualScale.TabIndex = ((int)(resources.GetObject("coboxManualScale.TabIndex")));
            this.coboxManualScale.Text = resources.GetString("coboxManualScale.Text");
            this.coboxManualScale.Visible = ((bool)(resources.GetObject("coboxManualScale.Visible")));
            this.coboxManualScale.SelectedIndexChanged += new System.EventHandler(this.coboxManualScale_SelectedIndexChanged);
            //
            // label39
            //
            this.label39.AccessibleDescription = resources.GetString("label39.AccessibleDescription");
            this.label39.AccessibleName = resources.GetString("label39.AccessibleName");
            this.label39.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label39.Anchor")));
            this.label39.AutoSize = ((bool)(resources.GetObject("label39.AutoSize")));
            this.label39.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label39.Dock")));
            this.label39.Enabled = ((bool)(resources.GetObject("label39.Enabled")));
            this.label39.Font = ((System.Drawing.Font)(resources.GetObject("label39.Font")));
            this.label39.Image = ((System.Drawing.Image)(resources.GetObject("label39.Image")));
            this.label39.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label39.ImageAlign")));
            this.label39.ImageIndex = ((int)(resources.GetObject("label39.ImageIndex")));
            this.label39.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label39.ImeMode")));
            this.label39.Location = ((System.Drawing.Point)(resources.GetObject("label39.Location")));
            this.label39.Name = "label39";
            this.label39.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label39.RightToLeft")));
            this.label39.Size = ((System.Drawing.Size)(resources.GetObject("label39.Size")));
            this.label39.TabIndex = ((int)(resources.GetObject("label39.TabIndex")));
            this.label39.Text = resources.GetString("label39.Text");
            this.label39.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label39.TextAlign")));
            this.label39.Visible = ((bool)(resources.GetObject("label39.Visible")));
            //
            // chkAutoVSet
            //
            this.chkAutoVSet.AccessibleDescription = resources.GetString("chkAutoVSet.AccessibleDescription");
            this.chkAutoVSet.AccessibleName = resources.GetString("chkAutoVSet.AccessibleName");
            this.chkAutoVSet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkAutoVSet.Anchor")));
            this.chkAutoVSet.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkAutoVSet.Appearance")));
            this.chkAutoVSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAutoVSet.BackgroundImage")));
            this.chkAutoVSet.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoVSet.CheckAlign")));
            this.chkAutoVSet.Checked = true;
            this.chkAutoVSet.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoVSet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkAutoVSet.Dock")));
            this.chkAutoVSet.Enabled = ((bool)(resources.GetObject("chkAutoVSet.Enabled")));
            this.chkAutoVSet.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkAutoVSet.FlatStyle")));
            this.chkAutoVSet.Font = ((System.Drawing.Font)(resources.GetObject("chkAutoVSet.Font")));
            this.chkAutoVSet.Image = ((System.Drawing.Image)(resources.GetObject("chkAutoVSet.Image")));
            this.chkAutoVSet.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoVSet.ImageAlign")));
            this.chkAutoVSet.ImageIndex = ((int)(resources.GetObject("chkAutoVSet.ImageIndex")));
            this.chkAutoVSet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkAutoVSet.ImeMode")));
            this.chkAutoVSet.Location = ((System.Drawing.Point)(resources.GetObject("chkAutoVSet.Location")));
            this.chkAutoVSet.Name = "chkAutoVSet";
            this.chkAutoVSet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkAutoVSet.RightToLeft")));
            this.chkAutoVSet.Size = ((System.Drawing.Size)(resources.GetObject("chkAutoVSet.Size")));
            this.chkAutoVSet.TabIndex = ((int)(resources.GetObject("chkAutoVSet.TabIndex")));
            this.chkAutoVSet.Text = resources.GetString("chkAutoVSet.Text");
            this.chkAutoVSet.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkAutoVSet.TextAlign")));
            this.chkAutoVSet.Visible = ((bool)(resources.GetObject("chkAutoVSet.Visible")));
            this.chkAutoVSet.CheckedChanged += new System.EventHandler(this.chkAutoVSet_CheckedChanged);
            //
            // panelVAuxil
            //
            this.panelVAuxil.AccessibleDescription = resources.GetString("panelVAuxil.AccessibleDescription");
            this.panelVAuxil.AccessibleName = resources.GetString("panelVAuxil.AccessibleName");
            this.panelVAuxil.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelVAuxil.Anchor")));
            this.panelVAuxil.AutoScroll = ((bool)(resources.GetObject("panelVAuxil.AutoScroll")));
            this.panelVAuxil.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelVAuxil.AutoScrollMargin")));
            this.panelVAuxil.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelVAuxil.AutoScrollMinSize")));
            this.panelVAuxil.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelVAuxil.BackgroundImage")));
            this.panelVAuxil.Controls.Add(this.nudSubVDistVal);
            this.panelVAuxil.Controls.Add(this.nudMainVDistVal);
            this.panelVAuxil.Controls.Add(this.label16);
            this.panelVAuxil.Controls.Add(this.label17);
            this.panelVAuxil.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelVAuxil.Dock")));
            this.panelVAuxil.Enabled = ((bool)(resources.GetObject("panelVAuxil.Enabled")));
            this.panelVAuxil.Font = ((System.Drawing.Font)(resources.GetObject("panelVAuxil.Font")));
            this.panelVAuxil.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelVAuxil.ImeMode")));
            this.panelVAuxil.Location = ((System.Drawing.Point)(resources.GetObject("panelVAuxil.Location")));
            this.panelVAuxil.Name = "panelVAuxil";
            this.panelVAuxil.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelVAuxil.RightToLeft")));
            this.panelVAuxil.Size = ((System.Drawing.Size)(resources.GetObject("panelVAuxil.Size")));
            this.panelVAuxil.TabIndex = ((int)(resources.GetObject("panelVAuxil.TabIndex")));
            this.panelVAuxil.Text = resources.GetString("panelVAuxil.Text");
            this.panelVAuxil.Visible = ((bool)(resources.GetObject("panelVAuxil.Visible")));
            //
            // nudSubVDistVal
            //
            this.nudSubVDistVal.AccessibleDescription = resources.GetString("nudSubVDistVal.AccessibleDescription");
            this.nudSubVDistVal.AccessibleName = resources.GetString("nudSubVDistVal.AccessibleName");
            this.nudSubVDistVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudSubVDistVal.Anchor")));
            this.nudSubVDistVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudSubVDistVal.Dock")));
            this.nudSubVDistVal.Enabled = ((bool)(resources.GetObject("nudSubVDistVal.Enabled")));
            this.nudSubVDistVal.Font = ((System.Drawing.Font)(resources.GetObject("nudSubVDistVal.Font")));
            this.nudSubVDistVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudSubVDistVal.ImeMode")));
            this.nudSubVDistVal.Location = ((System.Drawing.Point)(resources.GetObject("nudSubVDistVal.Location")));
            this.nudSubVDistVal.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudSubVDistVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSubVDistVal.Name = "nudSubVDistVal";
            this.nudSubVDistVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudSubVDistVal.RightToLeft")));
            this.nudSubVDistVal.Size = ((System.Drawing.Size)(resources.GetObject("nudSubVDistVal.Size")));
            this.nudSubVDistVal.TabIndex = ((int)(resources.GetObject("nudSubVDistVal.TabIndex")));
            this.nudSubVDistVal.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudSubVDistVal.TextAlign")));
            this.nudSubVDistVal.ThousandsSeparator = ((bool)(resources.GetObject("nudSubVDistVal.ThousandsSeparator")));
            this.nudSubVDistVal.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudSubVDistVal.UpDownAlign")));
            this.nudSubVDistVal.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudSubVDistVal.Visible = ((bool)(resources.GetObject("nudSubVDistVal.Visible")));
            this.nudSubVDistVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudSubVDistVal_KeyPress);
            this.nudSubVDistVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudSubVDistVal_KeyUp);
            //
            // nudMainVDistVal
            //
            this.nudMainVDistVal.AccessibleDescription = resources.GetString("nudMainVDistVal.AccessibleDescription");
            this.nudMainVDistVal.AccessibleName = resources.GetString("nudMainVDistVal.AccessibleName");
            this.nudMainVDistVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudMainVDistVal.Anchor")));
            this.nudMainVDistVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudMainVDistVal.Dock")));
            this.nudMainVDistVal.Enabled = ((bool)(resources.GetObject("nudMainVDistVal.Enabled")));
            this.nudMainVDistVal.Font = ((System.Drawing.Font)(resources.GetObject("nudMainVDistVal.Font")));
            this.nudMainVDistVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudMainVDistVal.ImeMode")));
            this.nudMainVDistVal.Location = ((System.Drawing.Point)(resources.GetObject("nudMainVDistVal.Location")));
            this.nudMainVDistVal.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMainVDistVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMainVDistVal.Name = "nudMainVDistVal";
            this.nudMainVDistVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudMainVDistVal.RightToLeft")));
            this.nudMainVDistVal.Size = ((System.Drawing.Size)(resources.GetObject("nudMainVDistVal.Size")));
            this.nudMainVDistVal.TabIndex = ((int)(resources.GetObject("nudMainVDistVal.TabIndex")));
            this.nudMainVDistVal.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudMainVDistVal.TextAlign")));
            this.nudMainVDistVal.ThousandsSeparator = ((bool)(resources.GetObject("nudMainVDistVal.ThousandsSeparator")));
            this.nudMainVDistVal.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudMainVDistVal.UpDownAlign")));
            this.nudMainVDistVal.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudMainVDistVal.Visible = ((bool)(resources.GetObject("nudMainVDistVal.Visible")));
            this.nudMainVDistVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudMainVDistVal_KeyPress);
            this.nudMainVDistVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudMainVDistVal_KeyUp);
            //
            // label16
            //
            this.label16.AccessibleDescription = resources.GetString("label16.AccessibleDescription");
            this.label16.AccessibleName = resources.GetString("label16.AccessibleName");
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label16.Anchor")));
            this.label16.AutoSize = ((bool)(resources.GetObject("label16.AutoSize")));
            this.label16.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label16.Dock")));
            this.label16.Enabled = ((bool)(resources.GetObject("label16.Enabled")));
            this.label16.Font = ((System.Drawing.Font)(resources.GetObject("label16.Font")));
            this.label16.Image = ((System.Drawing.Image)(resources.GetObject("label16.Image")));
            this.label16.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label16.ImageAlign")));
            this.label16.ImageIndex = ((int)(resources.GetObject("label16.ImageIndex")));
            this.label16.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label16.ImeMode")));
            this.label16.Location = ((System.Drawing.Point)(resources.GetObject("label16.Location")));
            this.label16.Name = "label16";
            this.label16.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label16.RightToLeft")));
            this.label16.Size = ((System.Drawing.Size)(resources.GetObject("label16.Size")));
            this.label16.TabIndex = ((int)(resources.GetObject("label16.TabIndex")));
            this.label16.Text = resources.GetString("label16.Text");
            this.label16.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label16.TextAlign")));
            this.label16.Visible = ((bool)(resources.GetObject("label16.Visible")));
            //
            // label17
            //
            this.label17.AccessibleDescription = resources.GetString("label17.AccessibleDescription");
            this.label17.AccessibleName = resources.GetString("label17.AccessibleName");
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label17.Anchor")));
            this.label17.AutoSize = ((bool)(resources.GetObject("label17.AutoSize")));
            this.label17.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label17.Dock")));
            this.label17.Enabled = ((bool)(resources.GetObject("label17.Enabled")));
            this.label17.Font = ((System.Drawing.Font)(resources.GetObject("label17.Font")));
            this.label17.Image = ((System.Drawing.Image)(resources.GetObject("label17.Image")));
            this.label17.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label17.ImageAlign")));
            this.label17.ImageIndex = ((int)(resources.GetObject("label17.ImageIndex")));
            this.label17.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label17.ImeMode")));
            this.label17.Location = ((System.Drawing.Point)(resources.GetObject("label17.Location")));
            this.label17.Name = "label17";
            this.label17.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label17.RightToLeft")));
            this.label17.Size = ((System.Drawing.Size)(resources.GetObject("label17.Size")));
            this.label17.TabIndex = ((int)(resources.GetObject("label17.TabIndex")));
            this.label17.Text = resources.GetString("label17.Text");
        }
    }
}
