namespace MireZa.Performance {
    
    
    /// <summary>
    /// GraphSetupDlg2 クラス。
    /// </summary>
    public partial class GraphSetupDlg2 : System.Windows.Forms.Form {
        
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容
        /// をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponentPart3() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GraphSetupDlg2));
            this.label17.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label17.TextAlign")));
            this.label17.Visible = ((bool)(resources.GetObject("label17.Visible")));
            this.listViewScale.AccessibleDescription = resources.GetString("listViewScale.AccessibleDescription");
            this.listViewScale.AccessibleName = resources.GetString("listViewScale.AccessibleName");
            this.listViewScale.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewScale.Alignment")));
            this.listViewScale.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewScale.Anchor")));
            this.listViewScale.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewScale.BackgroundImage")));
            this.listViewScale.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeader1,
                        this.columnHeader3,
                        this.columnHeader2});
            this.listViewScale.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewScale.Dock")));
            this.listViewScale.Enabled = ((bool)(resources.GetObject("listViewScale.Enabled")));
            this.listViewScale.Font = ((System.Drawing.Font)(resources.GetObject("listViewScale.Font")));
            this.listViewScale.FullRowSelect = true;
            this.listViewScale.HideSelection = false;
            this.listViewScale.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewScale.ImeMode")));
            this.listViewScale.LabelWrap = ((bool)(resources.GetObject("listViewScale.LabelWrap")));
            this.listViewScale.Location = ((System.Drawing.Point)(resources.GetObject("listViewScale.Location")));
            this.listViewScale.Name = "listViewScale";
            this.listViewScale.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewScale.RightToLeft")));
            this.listViewScale.Size = ((System.Drawing.Size)(resources.GetObject("listViewScale.Size")));
            this.listViewScale.TabIndex = ((int)(resources.GetObject("listViewScale.TabIndex")));
            this.listViewScale.Text = resources.GetString("listViewScale.Text");
            this.listViewScale.View = System.Windows.Forms.View.Details;
            this.listViewScale.Visible = ((bool)(resources.GetObject("listViewScale.Visible")));
            this.listViewScale.SelectedIndexChanged += new System.EventHandler(this.listViewScale_SelectedIndexChanged);
            this.columnHeader1.Text = resources.GetString("columnHeader1.Text");
            this.columnHeader1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader1.TextAlign")));
            this.columnHeader1.Width = ((int)(resources.GetObject("columnHeader1.Width")));
            this.columnHeader3.Text = resources.GetString("columnHeader3.Text");
            this.columnHeader3.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader3.TextAlign")));
            this.columnHeader3.Width = ((int)(resources.GetObject("columnHeader3.Width")));
            this.columnHeader2.Text = resources.GetString("columnHeader2.Text");
            this.columnHeader2.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader2.TextAlign")));
            this.columnHeader2.Width = ((int)(resources.GetObject("columnHeader2.Width")));
            this.label38.AccessibleDescription = resources.GetString("label38.AccessibleDescription");
            this.label38.AccessibleName = resources.GetString("label38.AccessibleName");
            this.label38.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label38.Anchor")));
            this.label38.AutoSize = ((bool)(resources.GetObject("label38.AutoSize")));
            this.label38.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label38.Dock")));
            this.label38.Enabled = ((bool)(resources.GetObject("label38.Enabled")));
            this.label38.Font = ((System.Drawing.Font)(resources.GetObject("label38.Font")));
            this.label38.Image = ((System.Drawing.Image)(resources.GetObject("label38.Image")));
            this.label38.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label38.ImageAlign")));
            this.label38.ImageIndex = ((int)(resources.GetObject("label38.ImageIndex")));
            this.label38.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label38.ImeMode")));
            this.label38.Location = ((System.Drawing.Point)(resources.GetObject("label38.Location")));
            this.label38.Name = "label38";
            this.label38.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label38.RightToLeft")));
            this.label38.Size = ((System.Drawing.Size)(resources.GetObject("label38.Size")));
            this.label38.TabIndex = ((int)(resources.GetObject("label38.TabIndex")));
            this.label38.Text = resources.GetString("label38.Text");
            this.label38.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label38.TextAlign")));
            this.label38.Visible = ((bool)(resources.GetObject("label38.Visible")));
            this.label15.AccessibleDescription = resources.GetString("label15.AccessibleDescription");
            this.label15.AccessibleName = resources.GetString("label15.AccessibleName");
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label15.Anchor")));
            this.label15.AutoSize = ((bool)(resources.GetObject("label15.AutoSize")));
            this.label15.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label15.Dock")));
            this.label15.Enabled = ((bool)(resources.GetObject("label15.Enabled")));
            this.label15.Font = ((System.Drawing.Font)(resources.GetObject("label15.Font")));
            this.label15.Image = ((System.Drawing.Image)(resources.GetObject("label15.Image")));
            this.label15.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label15.ImageAlign")));
            this.label15.ImageIndex = ((int)(resources.GetObject("label15.ImageIndex")));
            this.label15.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label15.ImeMode")));
            this.label15.Location = ((System.Drawing.Point)(resources.GetObject("label15.Location")));
            this.label15.Name = "label15";
            this.label15.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label15.RightToLeft")));
            this.label15.Size = ((System.Drawing.Size)(resources.GetObject("label15.Size")));
            this.label15.TabIndex = ((int)(resources.GetObject("label15.TabIndex")));
            this.label15.Text = resources.GetString("label15.Text");
            this.label15.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label15.TextAlign")));
            this.label15.Visible = ((bool)(resources.GetObject("label15.Visible")));
            this.nudDispMinVal.AccessibleDescription = resources.GetString("nudDispMinVal.AccessibleDescription");
            this.nudDispMinVal.AccessibleName = resources.GetString("nudDispMinVal.AccessibleName");
            this.nudDispMinVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudDispMinVal.Anchor")));
            this.nudDispMinVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudDispMinVal.Dock")));
            this.nudDispMinVal.Enabled = ((bool)(resources.GetObject("nudDispMinVal.Enabled")));
            this.nudDispMinVal.Font = ((System.Drawing.Font)(resources.GetObject("nudDispMinVal.Font")));
            this.nudDispMinVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudDispMinVal.ImeMode")));
            this.nudDispMinVal.Location = ((System.Drawing.Point)(resources.GetObject("nudDispMinVal.Location")));
            this.nudDispMinVal.Maximum = new decimal(new int[] {
                        1000,
                        0,
                        0,
                        0});
            this.nudDispMinVal.Minimum = new decimal(new int[] {
                        0,
                        0,
                        0,
                        0});
            this.nudDispMinVal.Name = "nudDispMinVal";
            this.nudDispMinVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudDispMinVal.RightToLeft")));
            this.nudDispMinVal.Size = ((System.Drawing.Size)(resources.GetObject("nudDispMinVal.Size")));
            this.nudDispMinVal.TabIndex = ((int)(resources.GetObject("nudDispMinVal.TabIndex")));
            this.nudDispMinVal.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudDispMinVal.TextAlign")));
            this.nudDispMinVal.ThousandsSeparator = ((bool)(resources.GetObject("nudDispMinVal.ThousandsSeparator")));
            this.nudDispMinVal.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudDispMinVal.UpDownAlign")));
            this.nudDispMinVal.Visible = ((bool)(resources.GetObject("nudDispMinVal.Visible")));
            this.nudDispMinVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudDispMinVal_KeyPress);
            this.nudDispMinVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudDispMinVal_KeyUp);
            this.nudDispMaxVal.AccessibleDescription = resources.GetString("nudDispMaxVal.AccessibleDescription");
            this.nudDispMaxVal.AccessibleName = resources.GetString("nudDispMaxVal.AccessibleName");
            this.nudDispMaxVal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudDispMaxVal.Anchor")));
            this.nudDispMaxVal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudDispMaxVal.Dock")));
            this.nudDispMaxVal.Enabled = ((bool)(resources.GetObject("nudDispMaxVal.Enabled")));
            this.nudDispMaxVal.Font = ((System.Drawing.Font)(resources.GetObject("nudDispMaxVal.Font")));
            this.nudDispMaxVal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudDispMaxVal.ImeMode")));
            this.nudDispMaxVal.Location = ((System.Drawing.Point)(resources.GetObject("nudDispMaxVal.Location")));
            this.nudDispMaxVal.Maximum = new decimal(new int[] {
                        1000,
                        0,
                        0,
                        0});
            this.nudDispMaxVal.Minimum = new decimal(new int[] {
                        1,
                        0,
                        0,
                        0});
            this.nudDispMaxVal.Name = "nudDispMaxVal";
            this.nudDispMaxVal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudDispMaxVal.RightToLeft")));
            this.nudDispMaxVal.Size = ((System.Drawing.Size)(resources.GetObject("nudDispMaxVal.Size")));
            this.nudDispMaxVal.TabIndex = ((int)(resources.GetObject("nudDispMaxVal.TabIndex")));
            this.nudDispMaxVal.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudDispMaxVal.TextAlign")));
            this.nudDispMaxVal.ThousandsSeparator = ((bool)(resources.GetObject("nudDispMaxVal.ThousandsSeparator")));
            this.nudDispMaxVal.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudDispMaxVal.UpDownAlign")));
            this.nudDispMaxVal.Value = new decimal(new int[] {
                        100,
                        0,
                        0,
                        0});
            this.nudDispMaxVal.Visible = ((bool)(resources.GetObject("nudDispMaxVal.Visible")));
            this.nudDispMaxVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudDispMaxVal_KeyPress);
            this.nudDispMaxVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudDispMaxVal_KeyUp);
            this.label14.AccessibleDescription = resources.GetString("label14.AccessibleDescription");
            this.label14.AccessibleName = resources.GetString("label14.AccessibleName");
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label14.Anchor")));
            this.label14.AutoSize = ((bool)(resources.GetObject("label14.AutoSize")));
            this.label14.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label14.Dock")));
            this.label14.Enabled = ((bool)(resources.GetObject("label14.Enabled")));
            this.label14.Font = ((System.Drawing.Font)(resources.GetObject("label14.Font")));
            this.label14.Image = ((System.Drawing.Image)(resources.GetObject("label14.Image")));
            this.label14.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label14.ImageAlign")));
            this.label14.ImageIndex = ((int)(resources.GetObject("label14.ImageIndex")));
            this.label14.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label14.ImeMode")));
            this.label14.Location = ((System.Drawing.Point)(resources.GetObject("label14.Location")));
            this.label14.Name = "label14";
            this.label14.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label14.RightToLeft")));
            this.label14.Size = ((System.Drawing.Size)(resources.GetObject("label14.Size")));
            this.label14.TabIndex = ((int)(resources.GetObject("label14.TabIndex")));
            this.label14.Text = resources.GetString("label14.Text");
            this.label14.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label14.TextAlign")));
            this.label14.Visible = ((bool)(resources.GetObject("label14.Visible")));
            this.label13.AccessibleDescription = resources.GetString("label13.AccessibleDescription");
            this.label13.AccessibleName = resources.GetString("label13.AccessibleName");
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label13.Anchor")));
            this.label13.AutoSize = ((bool)(resources.GetObject("label13.AutoSize")));
            this.label13.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label13.Dock")));
            this.label13.Enabled = ((bool)(resources.GetObject("label13.Enabled")));
            this.label13.Font = ((System.Drawing.Font)(resources.GetObject("label13.Font")));
            this.label13.Image = ((System.Drawing.Image)(resources.GetObject("label13.Image")));
            this.label13.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label13.ImageAlign")));
            this.label13.ImageIndex = ((int)(resources.GetObject("label13.ImageIndex")));
            this.label13.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label13.ImeMode")));
            this.label13.Location = ((System.Drawing.Point)(resources.GetObject("label13.Location")));
            this.label13.Name = "label13";
            this.label13.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label13.RightToLeft")));
            this.label13.Size = ((System.Drawing.Size)(resources.GetObject("label13.Size")));
            this.label13.TabIndex = ((int)(resources.GetObject("label13.TabIndex")));
            this.label13.Text = resources.GetString("label13.Text");
            this.label13.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label13.TextAlign")));
            this.label13.Visible = ((bool)(resources.GetObject("label13.Visible")));
            this.label12.AccessibleDescription = resources.GetString("label12.AccessibleDescription");
            this.label12.AccessibleName = resources.GetString("label12.AccessibleName");
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label12.Anchor")));
            this.label12.AutoSize = ((bool)(resources.GetObject("label12.AutoSize")));
            this.label12.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label12.Dock")));
            this.label12.Enabled = ((bool)(resources.GetObject("label12.Enabled")));
            this.label12.Font = ((System.Drawing.Font)(resources.GetObject("label12.Font")));
            this.label12.Image = ((System.Drawing.Image)(resources.GetObject("label12.Image")));
            this.label12.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label12.ImageAlign")));
            this.label12.ImageIndex = ((int)(resources.GetObject("label12.ImageIndex")));
            this.label12.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label12.ImeMode")));
            this.label12.Location = ((System.Drawing.Point)(resources.GetObject("label12.Location")));
            this.label12.Name = "label12";
            this.label12.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label12.RightToLeft")));
            this.label12.Size = ((System.Drawing.Size)(resources.GetObject("label12.Size")));
            this.label12.TabIndex = ((int)(resources.GetObject("label12.TabIndex")));
            this.label12.Text = resources.GetString("label12.Text");
            this.label12.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label12.TextAlign")));
            this.label12.Visible = ((bool)(resources.GetObject("label12.Visible")));
            this.label11.AccessibleDescription = resources.GetString("label11.AccessibleDescription");
            this.label11.AccessibleName = resources.GetString("label11.AccessibleName");
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label11.Anchor")));
            this.label11.AutoSize = ((bool)(resources.GetObject("label11.AutoSize")));
            this.label11.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label11.Dock")));
            this.label11.Enabled = ((bool)(resources.GetObject("label11.Enabled")));
            this.label11.Font = ((System.Drawing.Font)(resources.GetObject("label11.Font")));
            this.label11.Image = ((System.Drawing.Image)(resources.GetObject("label11.Image")));
            this.label11.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label11.ImageAlign")));
            this.label11.ImageIndex = ((int)(resources.GetObject("label11.ImageIndex")));
            this.label11.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label11.ImeMode")));
            this.label11.Location = ((System.Drawing.Point)(resources.GetObject("label11.Location")));
            this.label11.Name = "label11";
            this.label11.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label11.RightToLeft")));
            this.label11.Size = ((System.Drawing.Size)(resources.GetObject("label11.Size")));
            this.label11.TabIndex = ((int)(resources.GetObject("label11.TabIndex")));
            this.label11.Text = resources.GetString("label11.Text");
            this.label11.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label11.TextAlign")));
            this.label11.Visible = ((bool)(resources.GetObject("label11.Visible")));
            this.tabView.AccessibleDescription = resources.GetString("tabView.AccessibleDescription");
            this.tabView.AccessibleName = resources.GetString("tabView.AccessibleName");
            this.tabView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabView.Anchor")));
            this.tabView.AutoScroll = ((bool)(resources.GetObject("tabView.AutoScroll")));
            this.tabView.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabView.AutoScrollMargin")));
            this.tabView.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabView.AutoScrollMinSize")));
            this.tabView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabView.BackgroundImage")));
            this.tabView.Controls.Add(this.panelLineWidthOfGraphLine);
            this.tabView.Controls.Add(this.panelLineTypeOfGraphLine);
            this.tabView.Controls.Add(this.listBoxGraph);
            this.tabView.Controls.Add(this.panelGraph);
            this.tabView.Controls.Add(this.coboxBkground);
            this.tabView.Controls.Add(this.coboxChartLine);
            this.tabView.Controls.Add(this.label30);
            this.tabView.Controls.Add(this.label27);
            this.tabView.Controls.Add(this.label20);
            this.tabView.Controls.Add(this.label19);
            this.tabView.Controls.Add(this.label28);
            this.tabView.Controls.Add(this.label18);
            this.tabView.Controls.Add(this.panel3);
            this.tabView.Controls.Add(this.label33);
            this.tabView.Controls.Add(this.button3);
            this.tabView.Controls.Add(this.label29);
            this.tabView.Controls.Add(this.groupBox3);
            this.tabView.Controls.Add(this.groupBox2);
            this.tabView.Controls.Add(this.groupBox1);
            this.tabView.Controls.Add(this.button2);
            this.tabView.Controls.Add(this.panel2);
            this.tabView.Controls.Add(this.label26);
            this.tabView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabView.Dock")));
            this.tabView.Enabled = ((bool)(resources.GetObject("tabView.Enabled")));
            this.tabView.Font = ((System.Drawing.Font)(resources.GetObject("tabView.Font")));
            this.tabView.ImageIndex = ((int)(resources.GetObject("tabView.ImageIndex")));
            this.tabView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabView.ImeMode")));
            this.tabView.Location = ((System.Drawing.Point)(resources.GetObject("tabView.Location")));
            this.tabView.Name = "tabView";
            this.tabView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabView.RightToLeft")));
            this.tabView.Size = ((System.Drawing.Size)(resources.GetObject("tabView.Size")));
            this.tabView.TabIndex = ((int)(resources.GetObject("tabView.TabIndex")));
            this.tabView.Text = resources.GetString("tabView.Text");
            this.tabView.ToolTipText = resources.GetString("tabView.ToolTipText");
            this.tabView.Visible = ((bool)(resources.GetObject("tabView.Visible")));
            this.panelLineWidthOfGraphLine.AccessibleDescription = resources.GetString("panelLineWidthOfGraphLine.AccessibleDescription");
            this.panelLineWidthOfGraphLine.AccessibleName = resources.GetString("panelLineWidthOfGraphLine.AccessibleName");
            this.panelLineWidthOfGraphLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelLineWidthOfGraphLine.Anchor")));
            this.panelLineWidthOfGraphLine.AutoScroll = ((bool)(resources.GetObject("panelLineWidthOfGraphLine.AutoScroll")));
            this.panelLineWidthOfGraphLine.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelLineWidthOfGraphLine.AutoScrollMargin")));
            this.panelLineWidthOfGraphLine.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelLineWidthOfGraphLine.AutoScrollMinSize")));
            this.panelLineWidthOfGraphLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLineWidthOfGraphLine.BackgroundImage")));
            this.panelLineWidthOfGraphLine.Controls.Add(this.nudLineWidthOfLine);
            this.panelLineWidthOfGraphLine.Controls.Add(this.label24);
            this.panelLineWidthOfGraphLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelLineWidthOfGraphLine.Dock")));
            this.panelLineWidthOfGraphLine.Enabled = ((bool)(resources.GetObject("panelLineWidthOfGraphLine.Enabled")));
            this.panelLineWidthOfGraphLine.Font = ((System.Drawing.Font)(resources.GetObject("panelLineWidthOfGraphLine.Font")));
            this.panelLineWidthOfGraphLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelLineWidthOfGraphLine.ImeMode")));
            this.panelLineWidthOfGraphLine.Location = ((System.Drawing.Point)(resources.GetObject("panelLineWidthOfGraphLine.Location")));
            this.panelLineWidthOfGraphLine.Name = "panelLineWidthOfGraphLine";
            this.panelLineWidthOfGraphLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelLineWidthOfGraphLine.RightToLeft")));
            this.panelLineWidthOfGraphLine.Size = ((System.Drawing.Size)(resources.GetObject("panelLineWidthOfGraphLine.Size")));
            this.panelLineWidthOfGraphLine.TabIndex = ((int)(resources.GetObject("panelLineWidthOfGraphLine.TabIndex")));
            this.panelLineWidthOfGraphLine.Text = resources.GetString("panelLineWidthOfGraphLine.Text");
            this.panelLineWidthOfGraphLine.Visible = ((bool)(resources.GetObject("panelLineWidthOfGraphLine.Visible")));
            this.nudLineWidthOfLine.AccessibleDescription = resources.GetString("nudLineWidthOfLine.AccessibleDescription");
            this.nudLineWidthOfLine.AccessibleName = resources.GetString("nudLineWidthOfLine.AccessibleName");
            this.nudLineWidthOfLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudLineWidthOfLine.Anchor")));
            this.nudLineWidthOfLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudLineWidthOfLine.Dock")));
            this.nudLineWidthOfLine.Enabled = ((bool)(resources.GetObject("nudLineWidthOfLine.Enabled")));
            this.nudLineWidthOfLine.Font = ((System.Drawing.Font)(resources.GetObject("nudLineWidthOfLine.Font")));
            this.nudLineWidthOfLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudLineWidthOfLine.ImeMode")));
            this.nudLineWidthOfLine.Location = ((System.Drawing.Point)(resources.GetObject("nudLineWidthOfLine.Location")));
            this.nudLineWidthOfLine.Maximum = new decimal(new int[] {
                        10,
                        0,
                        0,
                        0});
            this.nudLineWidthOfLine.Minimum = new decimal(new int[] {
                        1,
                        0,
                        0,
                        0});
            this.nudLineWidthOfLine.Name = "nudLineWidthOfLine";
            this.nudLineWidthOfLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudLineWidthOfLine.RightToLeft")));
            this.nudLineWidthOfLine.Size = ((System.Drawing.Size)(resources.GetObject("nudLineWidthOfLine.Size")));
            this.nudLineWidthOfLine.TabIndex = ((int)(resources.GetObject("nudLineWidthOfLine.TabIndex")));
            this.nudLineWidthOfLine.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudLineWidthOfLine.TextAlign")));
            this.nudLineWidthOfLine.ThousandsSeparator = ((bool)(resources.GetObject("nudLineWidthOfLine.ThousandsSeparator")));
            this.nudLineWidthOfLine.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudLineWidthOfLine.UpDownAlign")));
            this.nudLineWidthOfLine.Value = new decimal(new int[] {
                        1,
                        0,
                        0,
                        0});
            this.nudLineWidthOfLine.Visible = ((bool)(resources.GetObject("nudLineWidthOfLine.Visible")));
            this.nudLineWidthOfLine.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudLineWidthOfLine_KeyPress);
            this.nudLineWidthOfLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudLineWidthOfLine_KeyUp);
            this.nudLineWidthOfLine.ValueChanged += new System.EventHandler(this.nudLineWidthOfLine_ValueChanged);
            this.label24.AccessibleDescription = resources.GetString("label24.AccessibleDescription");
            this.label24.AccessibleName = resources.GetString("label24.AccessibleName");
            this.label24.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label24.Anchor")));
            this.label24.AutoSize = ((bool)(resources.GetObject("label24.AutoSize")));
            this.label24.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label24.Dock")));
            this.label24.Enabled = ((bool)(resources.GetObject("label24.Enabled")));
            this.label24.Font = ((System.Drawing.Font)(resources.GetObject("label24.Font")));
            this.label24.Image = ((System.Drawing.Image)(resources.GetObject("label24.Image")));
            this.label24.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label24.ImageAlign")));
            this.label24.ImageIndex = ((int)(resources.GetObject("label24.ImageIndex")));
            this.label24.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label24.ImeMode")));
            this.label24.Location = ((System.Drawing.Point)(resources.GetObject("label24.Location")));
            this.label24.Name = "label24";
            this.label24.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label24.RightToLeft")));
            this.label24.Size = ((System.Drawing.Size)(resources.GetObject("label24.Size")));
            this.label24.TabIndex = ((int)(resources.GetObject("label24.TabIndex")));
            this.label24.Text = resources.GetString("label24.Text");
            this.label24.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label24.TextAlign")));
            this.label24.Visible = ((bool)(resources.GetObject("label24.Visible")));
            this.panelLineTypeOfGraphLine.AccessibleDescription = resources.GetString("panelLineTypeOfGraphLine.AccessibleDescription");
            this.panelLineTypeOfGraphLine.AccessibleName = resources.GetString("panelLineTypeOfGraphLine.AccessibleName");
            this.panelLineTypeOfGraphLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelLineTypeOfGraphLine.Anchor")));
            this.panelLineTypeOfGraphLine.AutoScroll = ((bool)(resources.GetObject("panelLineTypeOfGraphLine.AutoScroll")));
            this.panelLineTypeOfGraphLine.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelLineTypeOfGraphLine.AutoScrollMargin")));
            this.panelLineTypeOfGraphLine.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelLineTypeOfGraphLine.AutoScrollMinSize")));
            this.panelLineTypeOfGraphLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLineTypeOfGraphLine.BackgroundImage")));
            this.panelLineTypeOfGraphLine.Controls.Add(this.coboxLineTypeOfLine);
            this.panelLineTypeOfGraphLine.Controls.Add(this.label25);
            this.panelLineTypeOfGraphLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelLineTypeOfGraphLine.Dock")));
            this.panelLineTypeOfGraphLine.Enabled = ((bool)(resources.GetObject("panelLineTypeOfGraphLine.Enabled")));
            this.panelLineTypeOfGraphLine.Font = ((System.Drawing.Font)(resources.GetObject("panelLineTypeOfGraphLine.Font")));
            this.panelLineTypeOfGraphLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelLineTypeOfGraphLine.ImeMode")));
            this.panelLineTypeOfGraphLine.Location = ((System.Drawing.Point)(resources.GetObject("panelLineTypeOfGraphLine.Location")));
            this.panelLineTypeOfGraphLine.Name = "panelLineTypeOfGraphLine";
            this.panelLineTypeOfGraphLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelLineTypeOfGraphLine.RightToLeft")));
            this.panelLineTypeOfGraphLine.Size = ((System.Drawing.Size)(resources.GetObject("panelLineTypeOfGraphLine.Size")));
            this.panelLineTypeOfGraphLine.TabIndex = ((int)(resources.GetObject("panelLineTypeOfGraphLine.TabIndex")));
            this.panelLineTypeOfGraphLine.Text = resources.GetString("panelLineTypeOfGraphLine.Text");
            this.panelLineTypeOfGraphLine.Visible = ((bool)(resources.GetObject("panelLineTypeOfGraphLine.Visible")));
            this.coboxLineTypeOfLine.AccessibleDescription = resources.GetString("coboxLineTypeOfLine.AccessibleDescription");
            this.coboxLineTypeOfLine.AccessibleName = resources.GetString("coboxLineTypeOfLine.AccessibleName");
            this.coboxLineTypeOfLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxLineTypeOfLine.Anchor")));
            this.coboxLineTypeOfLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxLineTypeOfLine.BackgroundImage")));
            this.coboxLineTypeOfLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxLineTypeOfLine.Dock")));
            this.coboxLineTypeOfLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxLineTypeOfLine.Enabled = ((bool)(resources.GetObject("coboxLineTypeOfLine.Enabled")));
            this.coboxLineTypeOfLine.Font = ((System.Drawing.Font)(resources.GetObject("coboxLineTypeOfLine.Font")));
            this.coboxLineTypeOfLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxLineTypeOfLine.ImeMode")));
            this.coboxLineTypeOfLine.IntegralHeight = ((bool)(resources.GetObject("coboxLineTypeOfLine.IntegralHeight")));
            this.coboxLineTypeOfLine.ItemHeight = ((int)(resources.GetObject("coboxLineTypeOfLine.ItemHeight")));
            this.coboxLineTypeOfLine.Items.AddRange(new object[] {
                        resources.GetString("coboxLineTypeOfLine.Items"),
                        resources.GetString("coboxLineTypeOfLine.Items1"),
                        resources.GetString("coboxLineTypeOfLine.Items2"),
                        resources.GetString("coboxLineTypeOfLine.Items3"),
                        resources.GetString("coboxLineTypeOfLine.Items4"),
                        resources.GetString("coboxLineTypeOfLine.Items5")});
            this.coboxLineTypeOfLine.Location = ((System.Drawing.Point)(resources.GetObject("coboxLineTypeOfLine.Location")));
            this.coboxLineTypeOfLine.MaxDropDownItems = ((int)(resources.GetObject("coboxLineTypeOfLine.MaxDropDownItems")));
            this.coboxLineTypeOfLine.MaxLength = ((int)(resources.GetObject("coboxLineTypeOfLine.MaxLength")));
            this.coboxLineTypeOfLine.Name = "coboxLineTypeOfLine";
            this.coboxLineTypeOfLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxLineTypeOfLine.RightToLeft")));
            this.coboxLineTypeOfLine.Size = ((System.Drawing.Size)(resources.GetObject("coboxLineTypeOfLine.Size")));
            this.coboxLineTypeOfLine.TabIndex = ((int)(resources.GetObject("coboxLineTypeOfLine.TabIndex")));
            this.coboxLineTypeOfLine.Text = resources.GetString("coboxLineTypeOfLine.Text");
            this.coboxLineTypeOfLine.Visible = ((bool)(resources.GetObject("coboxLineTypeOfLine.Visible")));
            this.coboxLineTypeOfLine.SelectedIndexChanged += new System.EventHandler(this.coboxLineTypeOfLine_SelectedIndexChanged);
            this.label25.AccessibleDescription = resources.GetString("label25.AccessibleDescription");
            this.label25.AccessibleName = resources.GetString("label25.AccessibleName");
            this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label25.Anchor")));
            this.label25.AutoSize = ((bool)(resources.GetObject("label25.AutoSize")));
            this.label25.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label25.Dock")));
            this.label25.Enabled = ((bool)(resources.GetObject("label25.Enabled")));
            this.label25.Font = ((System.Drawing.Font)(resources.GetObject("label25.Font")));
            this.label25.Image = ((System.Drawing.Image)(resources.GetObject("label25.Image")));
            this.label25.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label25.ImageAlign")));
            this.label25.ImageIndex = ((int)(resources.GetObject("label25.ImageIndex")));
            this.label25.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label25.ImeMode")));
            this.label25.Location = ((System.Drawing.Point)(resources.GetObject("label25.Location")));
            this.label25.Name = "label25";
            this.label25.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label25.RightToLeft")));
            this.label25.Size = ((System.Drawing.Size)(resources.GetObject("label25.Size")));
            this.label25.TabIndex = ((int)(resources.GetObject("label25.TabIndex")));
            this.label25.Text = resources.GetString("label25.Text");
            this.label25.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label25.TextAlign")));
            this.label25.Visible = ((bool)(resources.GetObject("label25.Visible")));
            this.listBoxGraph.AccessibleDescription = resources.GetString("listBoxGraph.AccessibleDescription");
            this.listBoxGraph.AccessibleName = resources.GetString("listBoxGraph.AccessibleName");
            this.listBoxGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxGraph.Anchor")));
            this.listBoxGraph.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxGraph.BackgroundImage")));
            this.listBoxGraph.ColumnWidth = ((int)(resources.GetObject("listBoxGraph.ColumnWidth")));
            this.listBoxGraph.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxGraph.Dock")));
            this.listBoxGraph.Enabled = ((bool)(resources.GetObject("listBoxGraph.Enabled")));
            this.listBoxGraph.Font = ((System.Drawing.Font)(resources.GetObject("listBoxGraph.Font")));
            this.listBoxGraph.HorizontalExtent = ((int)(resources.GetObject("listBoxGraph.HorizontalExtent")));
            this.listBoxGraph.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxGraph.HorizontalScrollbar")));
            this.listBoxGraph.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxGraph.ImeMode")));
            this.listBoxGraph.IntegralHeight = ((bool)(resources.GetObject("listBoxGraph.IntegralHeight")));
            this.listBoxGraph.ItemHeight = ((int)(resources.GetObject("listBoxGraph.ItemHeight")));
            this.listBoxGraph.Location = ((System.Drawing.Point)(resources.GetObject("listBoxGraph.Location")));
            this.listBoxGraph.Name = "listBoxGraph";
            this.listBoxGraph.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxGraph.RightToLeft")));
            this.listBoxGraph.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxGraph.ScrollAlwaysVisible")));
            this.listBoxGraph.Size = ((System.Drawing.Size)(resources.GetObject("listBoxGraph.Size")));
            this.listBoxGraph.TabIndex = ((int)(resources.GetObject("listBoxGraph.TabIndex")));
            this.listBoxGraph.Visible = ((bool)(resources.GetObject("listBoxGraph.Visible")));
            this.listBoxGraph.SelectedIndexChanged += new System.EventHandler(this.listBoxGraph_SelectedIndexChanged);
            this.panelGraph.AccessibleDescription = resources.GetString("panelGraph.AccessibleDescription");
            this.panelGraph.AccessibleName = resources.GetString("panelGraph.AccessibleName");
            this.panelGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelGraph.Anchor")));
            this.panelGraph.AutoScroll = ((bool)(resources.GetObject("panelGraph.AutoScroll")));
            this.panelGraph.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelGraph.AutoScrollMargin")));
            this.panelGraph.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelGraph.AutoScrollMinSize")));
            this.panelGraph.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGraph.BackgroundImage")));
            this.panelGraph.Controls.Add(this.panel1);
            this.panelGraph.Controls.Add(this.button1);
            this.panelGraph.Controls.Add(this.label21);
            this.panelGraph.Controls.Add(this.panelGraphDetail);
            this.panelGraph.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelGraph.Dock")));
            this.panelGraph.Enabled = ((bool)(resources.GetObject("panelGraph.Enabled")));
            this.panelGraph.Font = ((System.Drawing.Font)(resources.GetObject("panelGraph.Font")));
            this.panelGraph.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelGraph.ImeMode")));
            this.panelGraph.Location = ((System.Drawing.Point)(resources.GetObject("panelGraph.Location")));
            this.panelGraph.Name = "panelGraph";
            this.panelGraph.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelGraph.RightToLeft")));
            this.panelGraph.Size = ((System.Drawing.Size)(resources.GetObject("panelGraph.Size")));
            this.panelGraph.TabIndex = ((int)(resources.GetObject("panelGraph.TabIndex")));
            this.panelGraph.Text = resources.GetString("panelGraph.Text");
            this.panelGraph.Visible = ((bool)(resources.GetObject("panelGraph.Visible")));
            this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
            this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
            this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
            this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
            this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
            this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
            this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
            this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
            this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
            this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
            this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
            this.panel1.Text = resources.GetString("panel1.Text");
            this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
            this.button1.AccessibleDescription = resources.GetString("button1.AccessibleDescription");
            this.button1.AccessibleName = resources.GetString("button1.AccessibleName");
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("button1.Anchor")));
            this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
            this.button1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("button1.Dock")));
            this.button1.Enabled = ((bool)(resources.GetObject("button1.Enabled")));
            this.button1.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("button1.FlatStyle")));
            this.button1.Font = ((System.Drawing.Font)(resources.GetObject("button1.Font")));
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button1.ImageAlign")));
            this.button1.ImageIndex = ((int)(resources.GetObject("button1.ImageIndex")));
            this.button1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("button1.ImeMode")));
            this.button1.Location = ((System.Drawing.Point)(resources.GetObject("button1.Location")));
            this.button1.Name = "button1";
            this.button1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("button1.RightToLeft")));
            this.button1.Size = ((System.Drawing.Size)(resources.GetObject("button1.Size")));
            this.button1.TabIndex = ((int)(resources.GetObject("button1.TabIndex")));
            this.button1.Text = resources.GetString("button1.Text");
            this.button1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button1.TextAlign")));
            this.button1.Visible = ((bool)(resources.GetObject("button1.Visible")));
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.label21.AccessibleDescription = resources.GetString("label21.AccessibleDescription");
            this.label21.AccessibleName = resources.GetString("label21.AccessibleName");
            this.label21.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label21.Anchor")));
            this.label21.AutoSize = ((bool)(resources.GetObject("label21.AutoSize")));
            this.label21.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label21.Dock")));
            this.label21.Enabled = ((bool)(resources.GetObject("label21.Enabled")));
            this.label21.Font = ((System.Drawing.Font)(resources.GetObject("label21.Font")));
            this.label21.Image = ((System.Drawing.Image)(resources.GetObject("label21.Image")));
            this.label21.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label21.ImageAlign")));
            this.label21.ImageIndex = ((int)(resources.GetObject("label21.ImageIndex")));
            this.label21.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label21.ImeMode")));
            this.label21.Location = ((System.Drawing.Point)(resources.GetObject("label21.Location")));
            this.label21.Name = "label21";
            this.label21.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label21.RightToLeft")));
            this.label21.Size = ((System.Drawing.Size)(resources.GetObject("label21.Size")));
            this.label21.TabIndex = ((int)(resources.GetObject("label21.TabIndex")));
            this.label21.Text = resources.GetString("label21.Text");
            this.label21.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label21.TextAlign")));
            this.label21.Visible = ((bool)(resources.GetObject("label21.Visible")));
            this.panelGraphDetail.AccessibleDescription = resources.GetString("panelGraphDetail.AccessibleDescription");
            this.panelGraphDetail.AccessibleName = resources.GetString("panelGraphDetail.AccessibleName");
            this.panelGraphDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelGraphDetail.Anchor")));
            this.panelGraphDetail.AutoScroll = ((bool)(resources.GetObject("panelGraphDetail.AutoScroll")));
            this.panelGraphDetail.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelGraphDetail.AutoScrollMargin")));
            this.panelGraphDetail.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelGraphDetail.AutoScrollMinSize")));
            this.panelGraphDetail.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGraphDetail.BackgroundImage")));
            this.panelGraphDetail.Controls.Add(this.coboxLineTypeOfGraph);
            this.panelGraphDetail.Controls.Add(this.label23);
            this.panelGraphDetail.Controls.Add(this.label22);
            this.panelGraphDetail.Controls.Add(this.nudLineWithOfGraph);
            this.panelGraphDetail.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelGraphDetail.Dock")));
            this.panelGraphDetail.Enabled = ((bool)(resources.GetObject("panelGraphDetail.Enabled")));
            this.panelGraphDetail.Font = ((System.Drawing.Font)(resources.GetObject("panelGraphDetail.Font")));
            this.panelGraphDetail.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelGraphDetail.ImeMode")));
            this.panelGraphDetail.Location = ((System.Drawing.Point)(resources.GetObject("panelGraphDetail.Location")));
            this.panelGraphDetail.Name = "panelGraphDetail";
            this.panelGraphDetail.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelGraphDetail.RightToLeft")));
            this.panelGraphDetail.Size = ((System.Drawing.Size)(resources.GetObject("panelGraphDetail.Size")));
            this.panelGraphDetail.TabIndex = ((int)(resources.GetObject("panelGraphDetail.TabIndex")));
            this.panelGraphDetail.Text = resources.GetString("panelGraphDetail.Text");
            this.panelGraphDetail.Visible = ((bool)(resources.GetObject("panelGraphDetail.Visible")));
            this.coboxLineTypeOfGraph.AccessibleDescription = resources.GetString("coboxLineTypeOfGraph.AccessibleDescription");
            this.coboxLineTypeOfGraph.AccessibleName = resources.GetString("coboxLineTypeOfGraph.AccessibleName");
            this.coboxLineTypeOfGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxLineTypeOfGraph.Anchor")));
            this.coboxLineTypeOfGraph.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxLineTypeOfGraph.BackgroundImage")));
            this.coboxLineTypeOfGraph.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxLineTypeOfGraph.Dock")));
            this.coboxLineTypeOfGraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxLineTypeOfGraph.Enabled = ((bool)(resources.GetObject("coboxLineTypeOfGraph.Enabled")));
            this.coboxLineTypeOfGraph.Font = ((System.Drawing.Font)(resources.GetObject("coboxLineTypeOfGraph.Font")));
            this.coboxLineTypeOfGraph.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxLineTypeOfGraph.ImeMode")));
            this.coboxLineTypeOfGraph.IntegralHeight = ((bool)(resources.GetObject("coboxLineTypeOfGraph.IntegralHeight")));
            this.coboxLineTypeOfGraph.ItemHeight = ((int)(resources.GetObject("coboxLineTypeOfGraph.ItemHeight")));
            this.coboxLineTypeOfGraph.Items.AddRange(new object[] {
                        resources.GetString("coboxLineTypeOfGraph.Items"),
                        resources.GetString("coboxLineTypeOfGraph.Items1"),
                        resources.GetString("coboxLineTypeOfGraph.Items2"),
                        resources.GetString("coboxLineTypeOfGraph.Items3"),
                        resources.GetString("coboxLineTypeOfGraph.Items4"),
                        resources.GetString("coboxLineTypeOfGraph.Items5")});
            this.coboxLineTypeOfGraph.Location = ((System.Drawing.Point)(resources.GetObject("coboxLineTypeOfGraph.Location")));
            this.coboxLineTypeOfGraph.MaxDropDownItems = ((int)(resources.GetObject("coboxLineTypeOfGraph.MaxDropDownItems")));
            this.coboxLineTypeOfGraph.MaxLength = ((int)(resources.GetObject("coboxLineTypeOfGraph.MaxLength")));
            this.coboxLineTypeOfGraph.Name = "coboxLineTypeOfGraph";
            this.coboxLineTypeOfGraph.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxLineTypeOfGraph.RightToLeft")));
            this.coboxLineTypeOfGraph.Size = ((System.Drawing.Size)(resources.GetObject("coboxLineTypeOfGraph.Size")));
            this.coboxLineTypeOfGraph.TabIndex = ((int)(resources.GetObject("coboxLineTypeOfGraph.TabIndex")));
            this.coboxLineTypeOfGraph.Text = resources.GetString("coboxLineTypeOfGraph.Text");
            this.coboxLineTypeOfGraph.Visible = ((bool)(resources.GetObject("coboxLineTypeOfGraph.Visible")));
            this.coboxLineTypeOfGraph.SelectedIndexChanged += new System.EventHandler(this.coboxLineTypeOfGraph_SelectedIndexChanged);
            this.label23.AccessibleDescription = resources.GetString("label23.AccessibleDescription");
            this.label23.AccessibleName = resources.GetString("label23.AccessibleName");
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label23.Anchor")));
            this.label23.AutoSize = ((bool)(resources.GetObject("label23.AutoSize")));
            this.label23.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label23.Dock")));
            this.label23.Enabled = ((bool)(resources.GetObject("label23.Enabled")));
            this.label23.Font = ((System.Drawing.Font)(resources.GetObject("label23.Font")));
            this.label23.Image = ((System.Drawing.Image)(resources.GetObject("label23.Image")));
            this.label23.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label23.ImageAlign")));
            this.label23.ImageIndex = ((int)(resources.GetObject("label23.ImageIndex")));
            this.label23.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label23.ImeMode")));
            this.label23.Location = ((System.Drawing.Point)(resources.GetObject("label23.Location")));
            this.label23.Name = "label23";
            this.label23.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label23.RightToLeft")));
            this.label23.Size = ((System.Drawing.Size)(resources.GetObject("label23.Size")));
            this.label23.TabIndex = ((int)(resources.GetObject("label23.TabIndex")));
            this.label23.Text = resources.GetString("label23.Text");
            this.label23.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label23.TextAlign")));
            this.label23.Visible = ((bool)(resources.GetObject("label23.Visible")));
            this.label22.AccessibleDescription = resources.GetString("label22.AccessibleDescription");
            this.label22.AccessibleName = resources.GetString("label22.AccessibleName");
            this.label22.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label22.Anchor")));
            this.label22.AutoSize = ((bool)(resources.GetObject("label22.AutoSize")));
            this.label22.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label22.Dock")));
            this.label22.Enabled = ((bool)(resources.GetObject("label22.Enabled")));
            this.label22.Font = ((System.Drawing.Font)(resources.GetObject("label22.Font")));
            this.label22.Image = ((System.Drawing.Image)(resources.GetObject("label22.Image")));
            this.label22.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label22.ImageAlign")));
            this.label22.ImageIndex = ((int)(resources.GetObject("label22.ImageIndex")));
            this.label22.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label22.ImeMode")));
            this.label22.Location = ((System.Drawing.Point)(resources.GetObject("label22.Location")));
            this.label22.Name = "label22";
            this.label22.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label22.RightToLeft")));
            this.label22.Size = ((System.Drawing.Size)(resources.GetObject("label22.Size")));
            this.label22.TabIndex = ((int)(resources.GetObject("label22.TabIndex")));
            this.label22.Text = resources.GetString("label22.Text");
            this.label22.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label22.TextAlign")));
            this.label22.Visible = ((bool)(resources.GetObject("label22.Visible")));
            this.nudLineWithOfGraph.AccessibleDescription = resources.GetString("nudLineWithOfGraph.AccessibleDescription");
            this.nudLineWithOfGraph.AccessibleName = resources.GetString("nudLineWithOfGraph.AccessibleName");
            this.nudLineWithOfGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudLineWithOfGraph.Anchor")));
            this.nudLineWithOfGraph.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudLineWithOfGraph.Dock")));
            this.nudLineWithOfGraph.Enabled = ((bool)(resources.GetObject("nudLineWithOfGraph.Enabled")));
            this.nudLineWithOfGraph.Font = ((System.Drawing.Font)(resources.GetObject("nudLineWithOfGraph.Font")));
            this.nudLineWithOfGraph.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudLineWithOfGraph.ImeMode")));
            this.nudLineWithOfGraph.Location = ((System.Drawing.Point)(resources.GetObject("nudLineWithOfGraph.Location")));
            this.nudLineWithOfGraph.Maximum = new decimal(new int[] {
                        10,
                        0,
                        0,
                        0});
            this.nudLineWithOfGraph.Minimum = new decimal(new int[] {
                        1,
                        0,
                        0,
                        0});
            this.nudLineWithOfGraph.Name = "nudLineWithOfGraph";
            this.nudLineWithOfGraph.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudLineWithOfGraph.RightToLeft")));
            this.nudLineWithOfGraph.Size = ((System.Drawing.Size)(resources.GetObject("nudLineWithOfGraph.Size")));
            this.nudLineWithOfGraph.TabIndex = ((int)(resources.GetObject("nudLineWithOfGraph.TabIndex")));
            this.nudLineWithOfGraph.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudLineWithOfGraph.TextAlign")));
            this.nudLineWithOfGraph.ThousandsSeparator = ((bool)(resources.GetObject("nudLineWithOfGraph.ThousandsSeparator")));
            this.nudLineWithOfGraph.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudLineWithOfGraph.UpDownAlign")));
            this.nudLineWithOfGraph.Value = new decimal(new int[] {
                        2,
                        0,
                        0,
                        0});
            this.nudLineWithOfGraph.Visible = ((bool)(resources.GetObject("nudLineWithOfGraph.Visible")));
            this.nudLineWithOfGraph.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudLineWithOfGraph_KeyPress);
            this.nudLineWithOfGraph.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudLineWithOfGraph_KeyUp);
            this.nudLineWithOfGraph.ValueChanged += new System.EventHandler(this.nudLineWithOfGraph_ValueChanged);
            this.coboxBkground.AccessibleDescription = resources.GetString("coboxBkground.AccessibleDescription");
            this.coboxBkground.AccessibleName = resources.GetString("coboxBkground.AccessibleName");
            this.coboxBkground.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxBkground.Anchor")));
            this.coboxBkground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxBkground.BackgroundImage")));
            this.coboxBkground.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxBkground.Dock")));
            this.coboxBkground.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxBkground.Enabled = ((bool)(resources.GetObject("coboxBkground.Enabled")));
            this.coboxBkground.Font = ((System.Drawing.Font)(resources.GetObject("coboxBkground.Font")));
            this.coboxBkground.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxBkground.ImeMode")));
            this.coboxBkground.IntegralHeight = ((bool)(resources.GetObject("coboxBkground.IntegralHeight")));
            this.coboxBkground.ItemHeight = ((int)(resources.GetObject("coboxBkground.ItemHeight")));
            this.coboxBkground.Items.AddRange(new object[] {
                        resources.GetString("coboxBkground.Items"),
                        resources.GetString("coboxBkground.Items1"),
                        resources.GetString("coboxBkground.Items2"),
                        resources.GetString("coboxBkground.Items3"),
                        resources.GetString("coboxBkground.Items4"),
                        resources.GetString("coboxBkground.Items5")});
            this.coboxBkground.Location = ((System.Drawing.Point)(resources.GetObject("coboxBkground.Location")));
            this.coboxBkground.MaxDropDownItems = ((int)(resources.GetObject("coboxBkground.MaxDropDownItems")));
            this.coboxBkground.MaxLength = ((int)(resources.GetObject("coboxBkground.MaxLength")));
            this.coboxBkground.Name = "coboxBkground";
            this.coboxBkground.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxBkground.RightToLeft")));
            this.coboxBkground.Size = ((System.Drawing.Size)(resources.GetObject("coboxBkground.Size")));
            this.coboxBkground.TabIndex = ((int)(resources.GetObject("coboxBkground.TabIndex")));
            this.coboxBkground.Text = resources.GetString("coboxBkground.Text");
            this.coboxBkground.Visible = ((bool)(resources.GetObject("coboxBkground.Visible")));
            this.coboxBkground.SelectedIndexChanged += new System.EventHandler(this.coboxBkground_SelectedIndexChanged);
            this.coboxChartLine.AccessibleDescription = resources.GetString("coboxChartLine.AccessibleDescription");
            this.coboxChartLine.AccessibleName = resources.GetString("coboxChartLine.AccessibleName");
            this.coboxChartLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coboxChartLine.Anchor")));
            this.coboxChartLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coboxChartLine.BackgroundImage")));
            this.coboxChartLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coboxChartLine.Dock")));
            this.coboxChartLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxChartLine.Enabled = ((bool)(resources.GetObject("coboxChartLine.Enabled")));
            this.coboxChartLine.Font = ((System.Drawing.Font)(resources.GetObject("coboxChartLine.Font")));
            this.coboxChartLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coboxChartLine.ImeMode")));
            this.coboxChartLine.IntegralHeight = ((bool)(resources.GetObject("coboxChartLine.IntegralHeight")));
            this.coboxChartLine.ItemHeight = ((int)(resources.GetObject("coboxChartLine.ItemHeight")));
            this.coboxChartLine.Items.AddRange(new object[] {
                        resources.GetString("coboxChartLine.Items"),
                        resources.GetString("coboxChartLine.Items1"),
                        resources.GetString("coboxChartLine.Items2"),
                        resources.GetString("coboxChartLine.Items3"),
                        resources.GetString("coboxChartLine.Items4")});
            this.coboxChartLine.Location = ((System.Drawing.Point)(resources.GetObject("coboxChartLine.Location")));
            this.coboxChartLine.MaxDropDownItems = ((int)(resources.GetObject("coboxChartLine.MaxDropDownItems")));
            this.coboxChartLine.MaxLength = ((int)(resources.GetObject("coboxChartLine.MaxLength")));
            this.coboxChartLine.Name = "coboxChartLine";
            this.coboxChartLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coboxChartLine.RightToLeft")));
            this.coboxChartLine.Size = ((System.Drawing.Size)(resources.GetObject("coboxChartLine.Size")));
            this.coboxChartLine.TabIndex = ((int)(resources.GetObject("coboxChartLine.TabIndex")));
            this.coboxChartLine.Text = resources.GetString("coboxChartLine.Text");
            this.coboxChartLine.Visible = ((bool)(resources.GetObject("coboxChartLine.Visible")));
            this.coboxChartLine.SelectedIndexChanged += new System.EventHandler(this.coboxChartLine_SelectedIndexChanged);
            this.label30.AccessibleDescription = resources.GetString("label30.AccessibleDescription");
            this.label30.AccessibleName = resources.GetString("label30.AccessibleName");
            this.label30.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label30.Anchor")));
            this.label30.AutoSize = ((bool)(resources.GetObject("label30.AutoSize")));
            this.label30.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label30.Dock")));
            this.label30.Enabled = ((bool)(resources.GetObject("label30.Enabled")));
            this.label30.Font = ((System.Drawing.Font)(resources.GetObject("label30.Font")));
            this.label30.Image = ((System.Drawing.Image)(resources.GetObject("label30.Image")));
            this.label30.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label30.ImageAlign")));
            this.label30.ImageIndex = ((int)(resources.GetObject("label30.ImageIndex")));
            this.label30.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label30.ImeMode")));
            this.label30.Location = ((System.Drawing.Point)(resources.GetObject("label30.Location")));
            this.label30.Name = "label30";
            this.label30.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label30.RightToLeft")));
            this.label30.Size = ((System.Drawing.Size)(resources.GetObject("label30.Size")));
            this.label30.TabIndex = ((int)(resources.GetObject("label30.TabIndex")));
            this.label30.Text = resources.GetString("label30.Text");
            this.label30.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label30.TextAlign")));
            this.label30.Visible = ((bool)(resources.GetObject("label30.Visible")));
            this.label27.AccessibleDescription = resources.GetString("label27.AccessibleDescription");
            this.label27.AccessibleName = resources.GetString("label27.AccessibleName");
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label27.Anchor")));
            this.label27.AutoSize = ((bool)(resources.GetObject("label27.AutoSize")));
            this.label27.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label27.Dock")));
            this.label27.Enabled = ((bool)(resources.GetObject("label27.Enabled")));
            this.label27.Font = ((System.Drawing.Font)(resources.GetObject("label27.Font")));
            this.label27.Image = ((System.Drawing.Image)(resources.GetObject("label27.Image")));
            this.label27.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label27.ImageAlign")));
            this.label27.ImageIndex = ((int)(resources.GetObject("label27.ImageIndex")));
            this.label27.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label27.ImeMode")));
            this.label27.Location = ((System.Drawing.Point)(resources.GetObject("label27.Location")));
            this.label27.Name = "label27";
            this.label27.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label27.RightToLeft")));
            this.label27.Size = ((System.Drawing.Size)(resources.GetObject("label27.Size")));
            this.label27.TabIndex = ((int)(resources.GetObject("label27.TabIndex")));
            this.label27.Text = resources.GetString("label27.Text");
            this.label27.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label27.TextAlign")));
            this.label27.Visible = ((bool)(resources.GetObject("label27.Visible")));
            this.label20.AccessibleDescription = resources.GetString("label20.AccessibleDescription");
            this.label20.AccessibleName = resources.GetString("label20.AccessibleName");
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label20.Anchor")));
            this.label20.AutoSize = ((bool)(resources.GetObject("label20.AutoSize")));
            this.label20.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label20.Dock")));
            this.label20.Enabled = ((bool)(resources.GetObject("label20.Enabled")));
            this.label20.Font = ((System.Drawing.Font)(resources.GetObject("label20.Font")));
            this.label20.Image = ((System.Drawing.Image)(resources.GetObject("label20.Image")));
            this.label20.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label20.ImageAlign")));
            this.label20.ImageIndex = ((int)(resources.GetObject("label20.ImageIndex")));
            this.label20.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label20.ImeMode")));
            this.label20.Location = ((System.Drawing.Point)(resources.GetObject("label20.Location")));
            this.label20.Name = "label20";
            this.label20.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label20.RightToLeft")));
            this.label20.Size = ((System.Drawing.Size)(resources.GetObject("label20.Size")));
            this.label20.TabIndex = ((int)(resources.GetObject("label20.TabIndex")));
            this.label20.Text = resources.GetString("label20.Text");
            this.label20.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label20.TextAlign")));
            this.label20.Visible = ((bool)(resources.GetObject("label20.Visible")));
            this.label19.AccessibleDescription = resources.GetString("label19.AccessibleDescription");
            this.label19.AccessibleName = resources.GetString("label19.AccessibleName");
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label19.Anchor")));
            this.label19.AutoSize = ((bool)(resources.GetObject("label19.AutoSize")));
            this.label19.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label19.Dock")));
            this.label19.Enabled = ((bool)(resources.GetObject("label19.Enabled")));
            this.label19.Font = ((System.Drawing.Font)(resources.GetObject("label19.Font")));
            this.label19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label19.Image = ((System.Drawing.Image)(resources.GetObject("label19.Image")));
            this.label19.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label19.ImageAlign")));
            this.label19.ImageIndex = ((int)(resources.GetObject("label19.ImageIndex")));
            this.label19.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label19.ImeMode")));
            this.label19.Location = ((System.Drawing.Point)(resources.GetObject("label19.Location")));
            this.label19.Name = "label19";
            this.label19.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label19.RightToLeft")));
        }
    }
}
