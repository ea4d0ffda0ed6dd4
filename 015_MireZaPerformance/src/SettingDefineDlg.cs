/*
 * A dialog for editing one entry of a settings list: a summary interval and a history save period.
 * The constructor fills the unit combo boxes, then splits each stored TimeSpan into a count and
 * the largest unit that divides it exactly. OK turns the save period back into days and writes it
 * into the shared list entry in place. It then checks the ordering rule across the whole list and
 * puts back a clone if that check fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MireZa.Performance.Properties;

namespace MireZa.Performance {
	/// <summary>
	/// Summary description for SettingDefineDlg.
	/// </summary>
	public class SettingDefineDlg : Form {
		/// <summary>
		/// Shared settings object; the entry at Index is read and changed directly, so edits reach
		/// the caller without a copy.
		/// </summary>
		private DataManageSetting Setting;
		private int Index;

		/// <summary>
		/// InitUnit must run before InitValue, because setting SelectedIndex needs the combo items
		/// to exist already.
		/// </summary>
		public SettingDefineDlg(DataManageSetting setting, int index) {
			InitializeComponent();
			this.Icon = Resources.AppIcon;
			this.Setting = setting;
			this.Index = index;
			this.InitUnit();
			this.InitValue();
		}
		#region 初期化
		private void InitUnit() {
			this.IntervalUnit.Items.AddRange(this.GetIntervalUnits());
			this.SavePeriodUnit.Items.AddRange(this.GetSavePeriodUnits());
		}
		/// <summary>
		/// Units are tried from largest to smallest. For example, 90 minutes is not a whole number
		/// of hours, so it shows as 90 with the minute unit (index 0). An interval that is not a
		/// whole number of minutes leaves both controls unchanged.
		/// </summary>
		public void InitValue() {
			SummarySetting summary = (SummarySetting)Setting.SummarySettingList[Index];
			// サマリ間隔の初期化
			if ((summary.SummaryInterval.Ticks / TimeSpan.TicksPerDay > 0) &&
				(summary.SummaryInterval.Ticks % TimeSpan.TicksPerDay == 0)) {
				IntelvalValue.Value = (decimal)summary.SummaryInterval.Ticks / TimeSpan.TicksPerDay;
				IntervalUnit.SelectedIndex = 2;
			} else if ((summary.SummaryInterval.Ticks / TimeSpan.TicksPerHour > 0) &&
					(summary.SummaryInterval.Ticks % TimeSpan.TicksPerHour == 0)) {
				IntelvalValue.Value = (decimal)summary.SummaryInterval.Ticks / TimeSpan.TicksPerHour;
				IntervalUnit.SelectedIndex = 1;
			} else if ((summary.SummaryInterval.Ticks / TimeSpan.TicksPerMinute > 0) &&
					(summary.SummaryInterval.Ticks % TimeSpan.TicksPerMinute == 0)) {
				IntelvalValue.Value = (decimal)summary.SummaryInterval.Ticks / TimeSpan.TicksPerMinute;
				IntervalUnit.SelectedIndex = 0;
			}
			// 履歴保存期間の初期化
			long savePeriod = 0;
			// A zero save period, or one that is not whole days, is shown as 0 days.
			if ((summary.SavePeriod.Ticks / TimeSpan.TicksPerDay > 0) &&
				(summary.SavePeriod.Ticks % TimeSpan.TicksPerDay == 0)) {
				savePeriod = (long)summary.SavePeriod.Ticks / TimeSpan.TicksPerDay;
				// Years are tested before months and months before weeks. For example, 210 days is
				// 7 months rather than 30 weeks, and 14 days is 2 weeks.
				if ((savePeriod / 365 > 0) && (savePeriod % 365 == 0)) {
					SavePeriodValue.Value = savePeriod / 365;
					SavePeriodUnit.SelectedIndex = 3;
				} else if ((savePeriod / 30 > 0) && (savePeriod % 30 == 0)) {
					SavePeriodValue.Value = savePeriod/30;
					SavePeriodUnit.SelectedIndex = 2;
				} else if ((savePeriod / 7 > 0) && (savePeriod % 7 == 0)) {
					SavePeriodValue.Value = savePeriod/7;
					SavePeriodUnit.SelectedIndex = 1;
				} else {
					SavePeriodValue.Value = savePeriod;
					SavePeriodUnit.SelectedIndex = 0;
				}
			}else {
				SavePeriodValue.Value = 0;
				SavePeriodUnit.SelectedIndex = 0;
			}
		}
		/// <summary>
		/// The array order sets the SelectedIndex codes used in InitValue.
		/// </summary>
		private String[] GetIntervalUnits() {
			String[] IntervalUnits = new String[3];
			IntervalUnits[0] = RmtoolStr.SpanMinute;
			IntervalUnits[1] = RmtoolStr.SpanHour;
			IntervalUnits[2] = RmtoolStr.SpanDay;
			return IntervalUnits;
		}
		/// <summary>
		/// The index order 0 to 3 (day, week, month, year) must match the switch in OK_Click and
		/// the branches in InitValue.
		/// </summary>
		private String[] GetSavePeriodUnits() {
			String[] SavePeriodUnits = new String[4];
			SavePeriodUnits[0] = RmtoolStr.PeriodDay;
			SavePeriodUnits[1] = RmtoolStr.PeriodWeek;
			SavePeriodUnits[2] = RmtoolStr.PeriodMonth;
			SavePeriodUnits[3] = RmtoolStr.PeriodYear;
			return SavePeriodUnits;
		}

		#endregion
		#region イベントハンドラ

		private void button2_Click(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The entry is changed in place, so it is cloned first to allow a rollback.
		/// </summary>
		private void OK_Click(object sender, System.EventArgs e) {
			int savePeriodUnit = this.SavePeriodUnit.SelectedIndex;
			SummarySetting current = (SummarySetting)Setting.SummarySettingList[Index];
			SummarySetting backup = (SummarySetting)current.Clone();
			int savePeriod = Convert.ToInt32(this.SavePeriodValue.Value);
			try {
				// If no unit is selected (index -1), no case matches and SavePeriod stays as it
				// was.
				switch (savePeriodUnit) {
					case 0:
						current.SavePeriod = new TimeSpan(savePeriod, 0, 0, 0);
						break;
					case 1:
						// The multipliers 7, 30 and 365 match the divisors in InitValue, so
						// reopening the dialog shows the same value. For example, 3 weeks becomes
						// 21 days.
						current.SavePeriod = new TimeSpan(savePeriod * 7, 0, 0, 0);
						break;
					case 2:
						current.SavePeriod = new TimeSpan(savePeriod * 30, 0, 0, 0);
						break;
					case 3:
						current.SavePeriod = new TimeSpan(savePeriod * 365, 0, 0, 0);
						break;
				}
			}catch(Exception ex){
				// The backup goes back into the list slot, replacing the partly edited object.
				Setting.SummarySettingList[Index] = backup;
				if (MessageBox.Show(ex.Message, RmtoolStr.Title, MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK) {
					return;
				}
			}
			// Validation runs after the change, because CheckSetting reads the live list.
			if (this.CheckSetting() == false) {
				Setting.SummarySettingList[Index] = backup;
				if (MessageBox.Show(RmtoolStr.ErrorSummarySetting, RmtoolStr.Title, MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK) {
					return;
				}
			}
			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// 入力された設定が全体の制約もとで矛盾していないかを確認する
		/// </summary>
		private bool CheckSetting() {
			// Non-zero save periods must not decrease in list order, and zero entries are skipped.
			// For example, [7d, 0, 3d] fails because 3d is compared with 7d; equal values pass.
			SummarySetting before = null;
			SummarySetting current;
			for (int index = 0; index < Setting.SummarySettingList.Count; index++) {
				current = (SummarySetting)Setting.SummarySettingList[index];
				if (current.SavePeriod != TimeSpan.Zero) {
					if ((before != null) && (before.SavePeriod > current.SavePeriod)) {
						return false;
					}
					before = current;
				}
			}
			return true;
		}

		private void SavePeriodValue_KeyPress(object sender, KeyPressEventArgs e) {
			// Blocks the minus and decimal-point keys, so only non-negative whole numbers can be
			// typed.
			if ((e.KeyChar == '-') || (e.KeyChar == '.')) {
				e.Handled = true;
			}
		}

		private void SavePeriodValue_KeyUp(object sender, KeyEventArgs e) {
			// Caps a typed save period at 100 after each key release.
			if (SavePeriodValue.Value > 100) {
				SavePeriodValue.Value = 100;
			}
		}
		#endregion
		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox IntervalUnit;
		private System.Windows.Forms.Label IntervalTitle;
		private System.Windows.Forms.ComboBox SavePeriodUnit;
		private System.Windows.Forms.Label SavePeriodTitle;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.NumericUpDown IntelvalValue;
	    private System.Windows.Forms.NumericUpDown SavePeriodValue;
	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingDefineDlg));
	        this.groupBox1 = new System.Windows.Forms.GroupBox();
	        this.IntelvalValue = new System.Windows.Forms.NumericUpDown();
	        this.SavePeriodValue = new System.Windows.Forms.NumericUpDown();
	        this.SavePeriodUnit = new System.Windows.Forms.ComboBox();
	        this.SavePeriodTitle = new System.Windows.Forms.Label();
	        this.IntervalUnit = new System.Windows.Forms.ComboBox();
	        this.IntervalTitle = new System.Windows.Forms.Label();
	        this.OK = new System.Windows.Forms.Button();
	        this.cancel = new System.Windows.Forms.Button();
	        this.groupBox1.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.IntelvalValue)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this.SavePeriodValue)).BeginInit();
	        this.SuspendLayout();
	        // 
	        // groupBox1
	        // 
	        resources.ApplyResources(this.groupBox1, "groupBox1");
	        this.groupBox1.Controls.Add(this.IntelvalValue);
	        this.groupBox1.Controls.Add(this.SavePeriodValue);
	        this.groupBox1.Controls.Add(this.SavePeriodUnit);
	        this.groupBox1.Controls.Add(this.SavePeriodTitle);
	        this.groupBox1.Controls.Add(this.IntervalUnit);
	        this.groupBox1.Controls.Add(this.IntervalTitle);
	        this.groupBox1.Name = "groupBox1";
	        this.groupBox1.TabStop = false;
	        // 
	        // IntelvalValue
	        // 
	        resources.ApplyResources(this.IntelvalValue, "IntelvalValue");
	        this.IntelvalValue.Maximum = new decimal(new int[] {
	                1000,
	                0,
	                0,
	                0});
	        this.IntelvalValue.Name = "IntelvalValue";
	        // 
	        // SavePeriodValue
	        // 
	        resources.ApplyResources(this.SavePeriodValue, "SavePeriodValue");
	        this.SavePeriodValue.Name = "SavePeriodValue";
	        this.SavePeriodValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SavePeriodValue_KeyPress);
	        this.SavePeriodValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SavePeriodValue_KeyUp);
	        // 
	        // SavePeriodUnit
	        // 
	        resources.ApplyResources(this.SavePeriodUnit, "SavePeriodUnit");
	        this.SavePeriodUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.SavePeriodUnit.Name = "SavePeriodUnit";
	        // 
	        // SavePeriodTitle
	        // 
	        resources.ApplyResources(this.SavePeriodTitle, "SavePeriodTitle");
	        this.SavePeriodTitle.Name = "SavePeriodTitle";
	        // 
	        // IntervalUnit
	        // 
	        resources.ApplyResources(this.IntervalUnit, "IntervalUnit");
	        this.IntervalUnit.FormattingEnabled = true;
	        this.IntervalUnit.Name = "IntervalUnit";
	        // 
	        // IntervalTitle
	        // 
	        resources.ApplyResources(this.IntervalTitle, "IntervalTitle");
	        this.IntervalTitle.Name = "IntervalTitle";
	        // 
	        // OK
	        // 
	        resources.ApplyResources(this.OK, "OK");
	        this.OK.Name = "OK";
	        this.OK.UseVisualStyleBackColor = true;
	        this.OK.Click += new System.EventHandler(this.OK_Click);
	        // 
	        // cancel
	        // 
	        resources.ApplyResources(this.cancel, "cancel");
	        this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	        this.cancel.Name = "cancel";
	        this.cancel.UseVisualStyleBackColor = true;
	        this.cancel.Click += new System.EventHandler(this.button2_Click);
	        // 
	        // SettingDefineDlg
	        // 
	        resources.ApplyResources(this, "$this");
	        this.AcceptButton = this.OK;
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.CancelButton = this.cancel;
	        this.Controls.Add(this.cancel);
	        this.Controls.Add(this.OK);
	        this.Controls.Add(this.groupBox1);
	        this.MaximizeBox = false;
	        this.Name = "SettingDefineDlg";
	        this.ShowInTaskbar = false;
	        this.groupBox1.ResumeLayout(false);
	        this.groupBox1.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.IntelvalValue)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this.SavePeriodValue)).EndInit();
	        this.ResumeLayout(false);

		}
	    #endregion
	}
}
