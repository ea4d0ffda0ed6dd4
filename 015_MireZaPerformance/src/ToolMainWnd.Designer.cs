namespace MireZa.Performance
{
    partial class ToolMainWnd
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolMainWnd));
            this.modify = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.GatherDataSavePeriod = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.run = new System.Windows.Forms.Button();
            this.close = new System.Windows.Forms.Button();
            this.SummarySettingList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GatherDataSavePeriod)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // modify
            // 
            resources.ApplyResources(this.modify, "modify");
            this.modify.Name = "modify";
            this.modify.UseVisualStyleBackColor = true;
            this.modify.Click += new System.EventHandler(this.modify_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.GatherDataSavePeriod);
            this.groupBox2.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // GatherDataSavePeriod
            // 
            resources.ApplyResources(this.GatherDataSavePeriod, "GatherDataSavePeriod");
            this.GatherDataSavePeriod.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.GatherDataSavePeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.GatherDataSavePeriod.Name = "GatherDataSavePeriod";
            this.GatherDataSavePeriod.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.GatherDataSavePeriod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GatherDataSavePeriod_KeyPress);
            this.GatherDataSavePeriod.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GatherDataSavePeriod_KeyUp);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // run
            // 
            resources.ApplyResources(this.run, "run");
            this.run.Name = "run";
            this.run.UseVisualStyleBackColor = true;
            this.run.Click += new System.EventHandler(this.OK_Click);
            // 
            // close
            // 
            this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.close, "close");
            this.close.Name = "close";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new System.EventHandler(this.Close_Click);
            // 
            // SummarySettingList
            // 
            this.SummarySettingList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.SummarySettingList.FullRowSelect = true;
            this.SummarySettingList.GridLines = true;
            this.SummarySettingList.HideSelection = false;
            resources.ApplyResources(this.SummarySettingList, "SummarySettingList");
            this.SummarySettingList.Name = "SummarySettingList";
            this.SummarySettingList.TileSize = new System.Drawing.Size(150, 20);
            this.SummarySettingList.UseCompatibleStateImageBehavior = false;
            this.SummarySettingList.View = System.Windows.Forms.View.Details;
            this.SummarySettingList.SelectedIndexChanged += new System.EventHandler(this.SummarySettingList_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SummarySettingList);
            this.groupBox1.Controls.Add(this.modify);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ToolMainWnd
            // 
            this.AcceptButton = this.run;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.close;
            this.Controls.Add(this.close);
            this.Controls.Add(this.run);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.Name = "ToolMainWnd";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GatherDataSavePeriod)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button modify;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown GatherDataSavePeriod;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button run;
        private System.Windows.Forms.Button close;
        private System.Windows.Forms.ListView SummarySettingList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
