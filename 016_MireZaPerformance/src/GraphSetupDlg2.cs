using System.ComponentModel;
using System.Windows.Forms;

namespace MireZa.Performance
{
    public partial class GraphSetupDlg2 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Public field, not a property, so code outside the form can read or replace the graph
        /// settings directly with no change notification. It starts as null until something assigns
        /// it.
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
        /// <summary>
        /// Container that the Windows Forms designer pattern uses to dispose of non-control
        /// components owned by the form.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// A single colour picker shared by the dialog rather than one per colour setting.
        /// </summary>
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
        private System.Windows.Forms.Panel panel2;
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
        /// <summary>
        /// The same parent-container rule applies to the statistic, node and performance-info radio
        /// buttons.
        /// </summary>
        private RadioButton radioStatisMthd;
        private RadioButton radioNode;
        private RadioButton radioPfmInf;
        private Button btnRemove;
        private Button btnAdd;
        /// <summary>
        /// Realtime and history radio buttons are only mutually exclusive if they share a parent
        /// container. Keep that in mind when moving them between panels or group boxes.
        /// </summary>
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
        /// Both flags start false. Setting them explicitly gives the same value the field would get
        /// by default, so removing the initialiser changes nothing.
        /// </summary>
        private bool LoadFlg = false;
        private bool IsNew = false;

    }
}
