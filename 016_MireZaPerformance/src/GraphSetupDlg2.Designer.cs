namespace MireZa.Performance
{
    public partial class GraphSetupDlg2 : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MireZa.Performance.GraphSetupDlg2));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabObject = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioStatisMthd = new System.Windows.Forms.RadioButton();
            this.radioNode = new System.Windows.Forms.RadioButton();
            this.radioPfmInf = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkdListBox_calcMethod = new System.Windows.Forms.CheckedListBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkListBox_pfmInfo = new System.Windows.Forms.CheckedListBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.chkListBox_node = new System.Windows.Forms.CheckedListBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.tabHorizonAxis = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.chkDontUseStartTime = new System.Windows.Forms.CheckBox();
            this.panelDispTerm = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.dateTimePicker_startTerm = new System.Windows.Forms.DateTimePicker();
            this.nudTermDistVal = new System.Windows.Forms.NumericUpDown();
            this.coboxTermUnit = new System.Windows.Forms.ComboBox();
            this.label40 = new System.Windows.Forms.Label();
            this.panelUpdateTime = new System.Windows.Forms.Panel();
            this.cmbUpdateSpan = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panelPlotSet = new System.Windows.Forms.Panel();
            this.chkAutoPlotSpan = new System.Windows.Forms.CheckBox();
            this.panelPlotSpan = new System.Windows.Forms.Panel();
            this.coboxPlotDistVal = new System.Windows.Forms.ComboBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.chkAutoHSet = new System.Windows.Forms.CheckBox();
            this.panelHAuxil = new System.Windows.Forms.Panel();
            this.nudSubHDistVal = new System.Windows.Forms.NumericUpDown();
            this.nudMainHDistVal = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.coboxSubHDistUnit = new System.Windows.Forms.ComboBox();
            this.coboxMainHDistUnit = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.radioRealtime = new System.Windows.Forms.RadioButton();
            this.radioHistory = new System.Windows.Forms.RadioButton();
            this.tabVerticalAxis = new System.Windows.Forms.TabPage();
            this.panelScaleAll = new System.Windows.Forms.Panel();
            this.chkManualScale = new System.Windows.Forms.CheckBox();
            this.panelScale = new System.Windows.Forms.Panel();
            this.btApply = new System.Windows.Forms.Button();
            this.coboxManualScale = new System.Windows.Forms.ComboBox();
            this.label39 = new System.Windows.Forms.Label();
            this.chkAutoVSet = new System.Windows.Forms.CheckBox();
            this.panelVAuxil = new System.Windows.Forms.Panel();
            this.nudSubVDistVal = new System.Windows.Forms.NumericUpDown();
            this.nudMainVDistVal = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.listViewScale = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label38 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.nudDispMinVal = new System.Windows.Forms.NumericUpDown();
            this.nudDispMaxVal = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tabView = new System.Windows.Forms.TabPage();
            this.panelLineWidthOfGraphLine = new System.Windows.Forms.Panel();
            this.nudLineWidthOfLine = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.panelLineTypeOfGraphLine = new System.Windows.Forms.Panel();
            this.coboxLineTypeOfLine = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.listBoxGraph = new System.Windows.Forms.ListBox();
            this.panelGraph = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.panelGraphDetail = new System.Windows.Forms.Panel();
            this.coboxLineTypeOfGraph = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.nudLineWithOfGraph = new System.Windows.Forms.NumericUpDown();
            this.coboxBkground = new System.Windows.Forms.ComboBox();
            this.coboxChartLine = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label33 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.tabThreshold = new System.Windows.Forms.TabPage();
            this.panelThshold = new System.Windows.Forms.Panel();
            this.cbLowerError = new System.Windows.Forms.CheckBox();
            this.cbLowerWarning = new System.Windows.Forms.CheckBox();
            this.cbUpperWarning = new System.Windows.Forms.CheckBox();
            this.cbUpperError = new System.Windows.Forms.CheckBox();
            this.tbLowerWarning = new System.Windows.Forms.TextBox();
            this.tbLowerError = new System.Windows.Forms.TextBox();
            this.tbUpperError = new System.Windows.Forms.TextBox();
            this.tbUpperWarning = new System.Windows.Forms.TextBox();
            this.cbThshPfmInf = new System.Windows.Forms.ComboBox();
            this.label44 = new System.Windows.Forms.Label();
            this.btnBrwsThrshold = new System.Windows.Forms.Button();
            this.chkDispThshold = new System.Windows.Forms.CheckBox();
            this.label34 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.tbGraphTitle = new System.Windows.Forms.TextBox();
            this.checkAutoTitle = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabObject.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabHorizonAxis.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.panelDispTerm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTermDistVal)).BeginInit();
            this.panelUpdateTime.SuspendLayout();
            this.panelPlotSet.SuspendLayout();
            this.panelPlotSpan.SuspendLayout();
            this.panelHAuxil.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSubHDistVal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMainHDistVal)).BeginInit();
            this.groupBox8.SuspendLayout();
            this.tabVerticalAxis.SuspendLayout();
            this.panelScaleAll.SuspendLayout();
            this.panelScale.SuspendLayout();
            this.panelVAuxil.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSubVDistVal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMainVDistVal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDispMinVal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDispMaxVal)).BeginInit();
            this.tabView.SuspendLayout();
            this.panelLineWidthOfGraphLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidthOfLine)).BeginInit();
            this.panelLineTypeOfGraphLine.SuspendLayout();
            this.panelGraph.SuspendLayout();
            this.panelGraphDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWithOfGraph)).BeginInit();
            this.tabThreshold.SuspendLayout();
            this.panelThshold.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabObject);
            this.tabControl.Controls.Add(this.tabHorizonAxis);
            this.tabControl.Controls.Add(this.tabVerticalAxis);
            this.tabControl.Controls.Add(this.tabView);
            this.tabControl.Controls.Add(this.tabThreshold);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabObject
            // 
            resources.ApplyResources(this.tabObject, "tabObject");
            this.tabObject.Controls.Add(this.groupBox7);
            this.tabObject.Controls.Add(this.groupBox4);
            this.tabObject.Controls.Add(this.groupBox5);
            this.tabObject.Controls.Add(this.groupBox6);
            this.tabObject.Name = "tabObject";
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.radioStatisMthd);
            this.groupBox7.Controls.Add(this.radioNode);
            this.groupBox7.Controls.Add(this.radioPfmInf);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // radioStatisMthd
            // 
            resources.ApplyResources(this.radioStatisMthd, "radioStatisMthd");
            this.radioStatisMthd.Name = "radioStatisMthd";
            this.radioStatisMthd.CheckedChanged += new System.EventHandler(this.radioStatisMthd_CheckedChanged);
            // 
            // radioNode
            // 
            resources.ApplyResources(this.radioNode, "radioNode");
            this.radioNode.Name = "radioNode";
            this.radioNode.CheckedChanged += new System.EventHandler(this.radioNode_CheckedChanged);
            // 
            // radioPfmInf
            // 
            resources.ApplyResources(this.radioPfmInf, "radioPfmInf");
            this.radioPfmInf.Name = "radioPfmInf";
            this.radioPfmInf.CheckedChanged += new System.EventHandler(this.radioPfmInf_CheckedChanged);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.chkdListBox_calcMethod);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // chkdListBox_calcMethod
            // 
            this.chkdListBox_calcMethod.CheckOnClick = true;
            resources.ApplyResources(this.chkdListBox_calcMethod, "chkdListBox_calcMethod");
            this.chkdListBox_calcMethod.Items.AddRange(new object[] {
            resources.GetString("chkdListBox_calcMethod.Items"),
            resources.GetString("chkdListBox_calcMethod.Items1"),
            resources.GetString("chkdListBox_calcMethod.Items2"),
            resources.GetString("chkdListBox_calcMethod.Items3"),
            resources.GetString("chkdListBox_calcMethod.Items4"),
            resources.GetString("chkdListBox_calcMethod.Items5"),
            resources.GetString("chkdListBox_calcMethod.Items6")});
            this.chkdListBox_calcMethod.Name = "chkdListBox_calcMethod";
            this.chkdListBox_calcMethod.ThreeDCheckBoxes = true;
            this.chkdListBox_calcMethod.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkdListBox_calcMethod_ItemCheck);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.chkListBox_pfmInfo);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // chkListBox_pfmInfo
            // 
            this.chkListBox_pfmInfo.CheckOnClick = true;
            resources.ApplyResources(this.chkListBox_pfmInfo, "chkListBox_pfmInfo");
            this.chkListBox_pfmInfo.Name = "chkListBox_pfmInfo";
            this.chkListBox_pfmInfo.ThreeDCheckBoxes = true;
            this.chkListBox_pfmInfo.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListBox_pfmInfo_ItemCheck);
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.chkListBox_node);
            this.groupBox6.Controls.Add(this.btnRemove);
            this.groupBox6.Controls.Add(this.btnAdd);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // chkListBox_node
            // 
            this.chkListBox_node.CheckOnClick = true;
            resources.ApplyResources(this.chkListBox_node, "chkListBox_node");
            this.chkListBox_node.Name = "chkListBox_node";
            this.chkListBox_node.Sorted = true;
            this.chkListBox_node.ThreeDCheckBoxes = true;
            this.chkListBox_node.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListBox_node_ItemCheck);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tabHorizonAxis
            // 
            resources.ApplyResources(this.tabHorizonAxis, "tabHorizonAxis");
            this.tabHorizonAxis.Controls.Add(this.groupBox9);
            this.tabHorizonAxis.Controls.Add(this.panelUpdateTime);
            this.tabHorizonAxis.Controls.Add(this.panelPlotSet);
            this.tabHorizonAxis.Controls.Add(this.chkAutoHSet);
            this.tabHorizonAxis.Controls.Add(this.panelHAuxil);
            this.tabHorizonAxis.Controls.Add(this.label8);
            this.tabHorizonAxis.Controls.Add(this.label3);
            this.tabHorizonAxis.Controls.Add(this.groupBox8);
            this.tabHorizonAxis.Name = "tabHorizonAxis";
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.chkDontUseStartTime);
            this.groupBox9.Controls.Add(this.panelDispTerm);
            this.groupBox9.Controls.Add(this.nudTermDistVal);
            this.groupBox9.Controls.Add(this.coboxTermUnit);
            this.groupBox9.Controls.Add(this.label40);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // chkDontUseStartTime
            // 
            resources.ApplyResources(this.chkDontUseStartTime, "chkDontUseStartTime");
            this.chkDontUseStartTime.Name = "chkDontUseStartTime";
            this.chkDontUseStartTime.CheckedChanged += new System.EventHandler(this.chkDontUseStartTime_CheckedChanged);
            // 
            // panelDispTerm
            // 
            resources.ApplyResources(this.panelDispTerm, "panelDispTerm");
            this.panelDispTerm.Controls.Add(this.label6);
            this.panelDispTerm.Controls.Add(this.dateTimePicker_startTerm);
            this.panelDispTerm.Name = "panelDispTerm";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // dateTimePicker_startTerm
            // 
            resources.ApplyResources(this.dateTimePicker_startTerm, "dateTimePicker_startTerm");
            this.dateTimePicker_startTerm.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dateTimePicker_startTerm.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_startTerm.Name = "dateTimePicker_startTerm";
            // 
            // nudTermDistVal
            // 
            resources.ApplyResources(this.nudTermDistVal, "nudTermDistVal");
            this.nudTermDistVal.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTermDistVal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTermDistVal.Name = "nudTermDistVal";
            this.nudTermDistVal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTermDistVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudTermDistVal_KeyPress);
            this.nudTermDistVal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudTermDistVal_KeyUp);
            // 
            // coboxTermUnit
            // 
            resources.ApplyResources(this.coboxTermUnit, "coboxTermUnit");
            this.coboxTermUnit.Items.AddRange(new object[] {
            resources.GetString("coboxTermUnit.Items"),
            resources.GetString("coboxTermUnit.Items1"),
            resources.GetString("coboxTermUnit.Items2"),
            resources.GetString("coboxTermUnit.Items3"),
            resources.GetString("coboxTermUnit.Items4"),
            resources.GetString("coboxTermUnit.Items5")});
            this.coboxTermUnit.Name = "coboxTermUnit";
            this.coboxTermUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // panelUpdateTime
            // 
            resources.ApplyResources(this.panelUpdateTime, "panelUpdateTime");
            this.panelUpdateTime.Controls.Add(this.cmbUpdateSpan);
            this.panelUpdateTime.Controls.Add(this.label4);
            this.panelUpdateTime.Name = "panelUpdateTime";
            // 
            // cmbUpdateSpan
            // 
            resources.ApplyResources(this.cmbUpdateSpan, "cmbUpdateSpan");
            this.cmbUpdateSpan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUpdateSpan.Items.AddRange(new object[] {
            resources.GetString("cmbUpdateSpan.Items"),
            resources.GetString("cmbUpdateSpan.Items1"),
            resources.GetString("cmbUpdateSpan.Items2"),
            resources.GetString("cmbUpdateSpan.Items3"),
            resources.GetString("cmbUpdateSpan.Items4"),
            resources.GetString("cmbUpdateSpan.Items5"),
            resources.GetString("cmbUpdateSpan.Items6"),
            resources.GetString("cmbUpdateSpan.Items7"),
            resources.GetString("cmbUpdateSpan.Items8")});
            this.cmbUpdateSpan.Name = "cmbUpdateSpan";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panelPlotSet
            // 
            resources.ApplyResources(this.panelPlotSet, "panelPlotSet");
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
        }

        #endregion
    }
}
