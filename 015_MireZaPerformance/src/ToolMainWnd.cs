/*
 * Edits data-retention settings held in a shared DataManageSetting: a list shows each summary
 * setting's interval and save period, and a numeric field holds how many days collected data is
 * kept. The constructor fills the list and clamps the stored day count into the field's range
 * before any handler runs. Run writes the day count back, warns if the named service is running,
 * and shows ResummaryStatusDlg. This form returns OK only when that dialog does, and Close also
 * returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MireZa.Performance
{
    public partial class ToolMainWnd : Form
    {
        /// <summary>
        /// The same instance is passed to SettingDefineDlg and ResummaryStatusDlg, and the list is
        /// rebuilt from it after a modify dialog returns OK.
        /// </summary>
        DataManageSetting setting;

        public ToolMainWnd( DataManageSetting set )
        {
            InitializeComponent();
            this.Icon = Properties.Resources.AppIcon;

            this.setting = set;

            InitSummarySettingView();
            InitGatherDataSavePeriod();

            SummarySettingList.Focus();
            // Sets the modify button's state after filling the list; with nothing selected yet, it
            // starts disabled.
            ListViewChanged();
        }

        private void InitSummarySettingView()
        {
            try
            {
                ToolResource.Log.WriteTrace("ToolMainWnd.InitSummarySettingView", true);

                // チェック用の Listview Item コレクションを作成する.
                System.Collections.ArrayList list = this.setting.SummarySettingList;
                if (list == null || list.Count == 0)
                {
                    this.SummarySettingList.Items.Clear();
                    return;
                }

                int len = 0;
                // The array is sized to list.Count and len counts the filled slots, so every entry
                // becomes one row.
                ListViewItem[] items = new ListViewItem[list.Count];
                foreach (SummarySetting item in list)
                {
                    items[len] = new ListViewItem(GetTimeSpanString(item.SummaryInterval));
                    items[len].SubItems.Add(GetTimePeriodString(item.SavePeriod));
                    len++;
                }

                // Redraw is suspended while the rows are replaced; the empty-list path above
                // clears without it.
                this.SummarySettingList.BeginUpdate();
                this.SummarySettingList.Items.Clear();
                this.SummarySettingList.Items.AddRange(items);
                this.SummarySettingList.EndUpdate();
            }
            finally
            {
                ToolResource.Log.WriteTrace("ToolMainWnd.InitSummarySettingView", false);
            }
        }

        private void InitGatherDataSavePeriod()
        {
            // The int cast drops partial days, so 36 hours (1.5 days) gives 1. The clamp keeps the
            // value inside the control's 1–30000 range, since NumericUpDown rejects a Value
            // outside Minimum and Maximum.
            int n = (int)this.setting.CollectDataSavePeriod.TotalDays;
            if (n < 1) { n = 1; }
            else if (30000 < n) { n = 30000; }

            GatherDataSavePeriod.Value = n;
        }

        private string GetTimeSpanString( TimeSpan span )
        {
            long num = 0L;

            // Uses the largest whole unit, checking day, then hour, then minute. Two days gives
            // "2" plus SpanDay, and 90 minutes gives "90" plus SpanMinute. A zero, negative or
            // sub-minute span falls through to "0".
            if ((span.Ticks / TimeSpan.TicksPerDay > 0) && (0 == span.Ticks % TimeSpan.TicksPerDay))
            {
                // 「〜日」
                num = span.Ticks / TimeSpan.TicksPerDay;
                return num.ToString() + RmtoolStr.SpanDay;
            }
            else if ((span.Ticks / TimeSpan.TicksPerHour > 0) && (0 == span.Ticks % TimeSpan.TicksPerHour))
            {
                // 「〜時間」
                num = span.Ticks / TimeSpan.TicksPerHour;
                return num.ToString() + RmtoolStr.SpanHour;
            }
            else if ((span.Ticks / TimeSpan.TicksPerMinute > 0) && (0 == span.Ticks % TimeSpan.TicksPerMinute))
            {
                // 「〜分」
                num = span.Ticks / TimeSpan.TicksPerMinute;
                return num.ToString() + RmtoolStr.SpanMinute;
            }

            return "0";
        }

        private string GetTimePeriodString( TimeSpan span )
        {
            if ((span.Ticks / TimeSpan.TicksPerDay > 0) && (0 == span.Ticks % TimeSpan.TicksPerDay))
            {
                long day = span.Ticks / TimeSpan.TicksPerDay;
                // Checks 365, then 30, then 7. 730 days gives 2 years, 60 gives 2 months, 14 gives
                // 2 weeks and 10 gives 10 days. 210 days shows as 7 months because months are
                // checked before weeks.
                if (0L < day / 365 && 0 == day % 365) { return (day / 365).ToString() + RmtoolStr.PeriodYear; }
                else if (0L < day / 30 && 0 == day % 30) { return (day / 30).ToString() + RmtoolStr.PeriodMonth; }
                else if (0L < day / 7 && 0 == day % 7) { return (day / 7).ToString() + RmtoolStr.PeriodWeek; }
                else { return day.ToString() + RmtoolStr.PeriodDay; }
            }

            return "0";
        }

        #region Command button click handler

        private void modify_Click(object sender, EventArgs e)
        {
            // ListViewChanged enables this button only with exactly one row selected, so index 0
            // exists.
            int n = this.SummarySettingList.SelectedIndices[0];

            // 設定値修正ダイアログを表示する	
            SettingDefineDlg dlg = new SettingDefineDlg(this.setting, n);
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                // Rebuilding the rows clears the selection, so ListViewChanged disables the button
                // again.
                this.InitSummarySettingView();
                this.ListViewChanged();
            }
            dlg.Dispose();
        }

        #endregion

        private void SummarySettingList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListViewChanged();
        }

        private void ListViewChanged()
        {
            if (this.SummarySettingList.SelectedItems.Count == 1)
            {
                modify.Enabled = true;
            }
            else
            {
                modify.Enabled = false;
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // 収集データ保存期間設定
            int d = Convert.ToInt32(this.GatherDataSavePeriod.Value);
            // The value is stored before the service check, so it stays in setting even if the
            // user answers No.
            this.setting.CollectDataSavePeriod = new TimeSpan(d, 0, 0, 0, 0);

            // パフォーマンスサービスの状態をチェックして、動作中ならば警告を出す。
            ServiceControl sv = new ServiceControl("SystemMonitor Performance Service");
            if (sv.IsServiceStart())
            {
                if (DialogResult.No == MessageBox.Show(RmtoolStr.WarningService, RmtoolStr.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                {
                    // Answering No leaves this form open so the user can try again.
                    return;
                }
            }

            ResummaryStatusDlg dlg = new ResummaryStatusDlg(this.setting, sv);
            dlg.ShowDialog(this);
            DialogResult r = dlg.DialogResult;
            dlg.Dispose();
            if (DialogResult.OK == r)
            {
                // Closes this form with OK only when the resummary dialog reported OK; otherwise
                // this form stays open.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void Close_Click(object sender, EventArgs e)
        {
            // The caller gets OK from this button as well as from a completed run.
            this.DialogResult = DialogResult.OK;
        }

        private void GatherDataSavePeriod_KeyPress(object sender, KeyPressEventArgs e)
        {
            // マイナス記号，ピリオドは入力無効にする
            if (e.KeyChar == '-' || e.KeyChar == '.' )
            {
                // Suppresses typed minus signs and periods so only whole, non-negative day counts
                // can be entered.
                e.Handled = true;
            }
        }

        private void GatherDataSavePeriod_KeyUp(object sender, KeyEventArgs e)
        {
            // Caps the field at 30000 after each key release, the same bound as the Maximum and
            // InitGatherDataSavePeriod.
            if (this.GatherDataSavePeriod.Value > 30000)
            {
                this.GatherDataSavePeriod.Value = 30000;
            }
        }
    }
}
