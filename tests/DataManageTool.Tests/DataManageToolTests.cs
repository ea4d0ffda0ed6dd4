/*
 * Tests of the data management tool that run its windows, dialogs and re-summary against a real
 * database from the shared ToolDatabase fixture. Each test follows the same order: Reset empties
 * the data tables and sets the periods, Collect seeds raw rows, and tool.Init runs before
 * ToolResource.Setting is read or any form is built. The test then drives a form through the
 * reflection helpers in MessageBoxes, or runs a ReSummaryExecuter, and checks the stored rows.
 * ToolResource.Setting is static and shared, so Dispose calls tool.End after every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace DataManageTool.Tests
{
    /// <summary>
    /// Classes in the "tool" collection share one ToolDatabase, and xUnit never runs them in
    /// parallel, so only one test at a time touches the shared database and setting.
    /// </summary>
    [Collection("tool")]
    public class DataManageToolTests : IDisposable
    {
        private readonly ToolDatabase db;
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own
        /// ToolResource, which Dispose ends.
        /// </summary>
        private readonly ToolResource tool = new ToolResource();

        public DataManageToolTests(ToolDatabase db)
        {
            this.db = db;
        }

        public void Dispose()
        {
            tool.End();
        }

        /// <summary>
        /// The counter n lives in this closure, so each executer numbers its DescribeHandle events
        /// 1, 2, 3 and so on, and passes the count to onDescribe. The handler is attached before
        /// Init, so no event is missed.
        /// </summary>
        private static ReSummaryExecuter Executer(Action<int> onDescribe = null)
        {
            ReSummaryExecuter executer = new ReSummaryExecuter(new ReSummaryExecuterInfo(ToolResource.Setting, DateTime.UtcNow));
            int n = 0;
            executer.DescribeHandle += (s, e) => { if (onDescribe != null) onDescribe(++n); };
            executer.Init();
            return executer;
        }

        /// <summary>
        /// Cuts the time down to the start of the current hour, then goes back the given hours. For
        /// example, 14:37 and 3 give 11:00, so the seeded minutes 5 to 25 stay inside one hour and
        /// its 10-minute intervals.
        /// </summary>
        private static DateTime HourAgo(int hours)
        {
            DateTime now = DateTime.UtcNow;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0) - TimeSpan.FromHours(hours);
        }

        [Fact]
        public void MainWindowShowsTheStoredPeriods()
        {
            // The periods are in minutes. 4320 is 3 days of collected data (the 3 shown), 10080 is
            // 1 week, 43200 is 30 days (shown as 1 month) and 525600 is 365 days (shown as 1
            // year).
            db.Reset(4320, 10080, 43200, 525600);
            tool.Init();
            using (ToolMainWnd wnd = new ToolMainWnd(ToolResource.Setting))
            {
                ListView list = MessageBoxes.Field<ListView>(wnd, "SummarySettingList");
                Assert.Equal(new[] { "10 minute(s)|1 week(s)", "1 hour(s)|1 month(s)", "1 day(s)|1 year(s)" },
                    list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text));
                Assert.Equal(3m, MessageBoxes.Field<NumericUpDown>(wnd, "GatherDataSavePeriod").Value);
            }
        }

        [Fact]
        public void ReSummaryWritesCountTotalMinimumAndMaximumPerInterval()
        {
            db.Reset(4320, 1440, 2880, 4320);
            DateTime hour = HourAgo(3);
            db.Collect(1, hour.AddMinutes(5), 2);
            db.Collect(1, hour.AddMinutes(15), 4);
            db.Collect(1, hour.AddMinutes(25), 9);
            db.Collect(2, hour.AddMinutes(12), 7);
            tool.Init();

            Executer().Execute();

            List<object[]> rows = db.Rows("SELECT ServerID, Datetime, DataNum, DataTotal, SquareTotal, Maximum, Minimum FROM RM_Summary1Hour ORDER BY ServerID");
            Assert.Equal(2, rows.Count);
            // Server 1 has the values 2, 4 and 9. That gives count 3, total 15, squares 4 + 16 +
            // 81 = 101, maximum 9 and minimum 2. Server 2 has only 7, so its square total is 49.
            Assert.Equal(new object[] { 1, hour.AddMinutes(30), 3L, 15f, 101d, 9f, 2f }, rows[0]);
            Assert.Equal(new object[] { 2, hour.AddMinutes(30), 1L, 7f, 49d, 7f, 7f }, rows[1]);
            // Server 1's values fall in three 10-minute intervals, server 2's in one.
            Assert.Equal(4, db.Rows("SELECT DataNum FROM RM_Summary10Minutes").Count);
        }

        [Fact]
        public void ShortenedRetentionDeletesOlderCollectedDataAndIsSaved()
        {
            db.Reset(4320, 1440, 2880, 4320);
            db.Collect(1, DateTime.UtcNow.AddDays(-2), 1);
            db.Collect(1, DateTime.UtcNow.AddHours(-1), 2);
            tool.Init();
            // The collected-data period drops from 3 days to 1 day before the run. The 2-day-old
            // row goes and the 1-hour-old row stays, and 1440 minutes are written back to
            // RM_ServiceSetting.
            ToolResource.Setting.CollectDataSavePeriod = TimeSpan.FromDays(1);

            Executer().Execute();

            Assert.Equal(new[] { 2f }, db.Rows("SELECT Data FROM RM_PerformanceData").Select(r => (float)r[0]));
            Assert.Equal(1440, (int)db.Rows("SELECT DataSavePeriod FROM RM_ServiceSetting")[0][0]);
        }

        [Fact]
        public void PeriodSetInTheDialogIsSavedAndReadBack()
        {
            db.Reset(4320, 1440, 2880, 4320);
            tool.Init();
            // Index 2 is the third summary setting, which is the 1-day summary stored with
            // SummaryInterval 1440.
            using (SettingDefineDlg dlg = new SettingDefineDlg(ToolResource.Setting, 2))
            {
                MessageBoxes.Field<NumericUpDown>(dlg, "SavePeriodValue").Value = 2;
                MessageBoxes.Field<ComboBox>(dlg, "SavePeriodUnit").SelectedIndex = 1;
                // A value of 2 in unit 1 is read back as 14 days, which is 20160 minutes, so unit
                // index 1 is weeks.
                MessageBoxes.Invoke(dlg, "OK_Click", dlg, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            ToolResource.Setting.CollectDataSavePeriod = TimeSpan.FromDays(5);
            ToolResource.Setting.SaveSetting();
            // Ending and re-initialising the tool makes the asserts below read the periods back
            // from the database, not from the setting held in memory.
            tool.End();

            tool.Init();
            Assert.Equal(TimeSpan.FromDays(14), ((SummarySetting)ToolResource.Setting.SummarySettingList[2]).SavePeriod);
            Assert.Equal(TimeSpan.FromDays(5), ToolResource.Setting.CollectDataSavePeriod);
            Assert.Equal(20160, (int)db.Rows("SELECT SavePeriod FROM RM_SummarySetting WHERE SummaryInterval = 1440")[0][0]);
        }

        [Fact]
        public void DialogRefusesAPeriodShorterThanAShorterIntervalsPeriod()
        {
            db.Reset(4320, 1440, 2880, 4320);
            tool.Init();
            using (SettingDefineDlg dlg = new SettingDefineDlg(ToolResource.Setting, 2))
            {
                // The 1-hour summary keeps 2880 minutes (2 days), so this shorter period for the
                // 1-day summary is refused. The setting keeps its 3 days.
                MessageBoxes.Field<NumericUpDown>(dlg, "SavePeriodValue").Value = 1;
                MessageBoxes.Field<ComboBox>(dlg, "SavePeriodUnit").SelectedIndex = 0;
                List<string> boxes = MessageBoxes.Answer(() => MessageBoxes.Invoke(dlg, "OK_Click", dlg, EventArgs.Empty));

                Assert.Single(boxes);
                Assert.StartsWith("A retention period cannot be shorter", boxes[0]);
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(TimeSpan.FromDays(3), ((SummarySetting)ToolResource.Setting.SummarySettingList[2]).SavePeriod);
            }
        }

        [Fact]
        public void DialogCancelAnswersCancel()
        {
            db.Reset(4320, 1440, 2880, 4320);
            tool.Init();
            using (SettingDefineDlg dlg = new SettingDefineDlg(ToolResource.Setting, 0))
            {
                // The test's expectation is that button2_Click sets the dialog's result to Cancel.
                MessageBoxes.Invoke(dlg, "button2_Click", dlg, EventArgs.Empty);
                Assert.Equal(DialogResult.Cancel, dlg.DialogResult);
            }
        }

        [Fact]
        public void StopDuringTheRunCancelsItAndSavesNothing()
        {
            db.Reset(4320, 1440, 2880, 4320);
            db.Collect(1, HourAgo(3).AddMinutes(5), 2);
            tool.Init();
            ToolResource.Setting.CollectDataSavePeriod = TimeSpan.FromDays(2);
            ReSummaryExecuter executer = null;
            // The second description is the start of the re-summary itself.
            executer = Executer(n => { if (n == 2) executer.Stop(); });

            Assert.Throws<UserCanceledException>(() => executer.Execute());
            Assert.Empty(db.Rows("SELECT DataNum FROM RM_Summary10Minutes"));
            Assert.Equal(4320, (int)db.Rows("SELECT DataSavePeriod FROM RM_ServiceSetting")[0][0]);
        }

        [Fact]
        public void StatusDialogReportsThatTheServiceCannotBeControlled()
        {
            db.Reset(4320, 1440, 2880, 4320);
            tool.Init();
            // No such service can be controlled on the test host, so the dialog shows one failure
            // box, which Answer closes, and the dialog's result is No.
            using (ResummaryStatusDlg dlg = new ResummaryStatusDlg(ToolResource.Setting, new ServiceControl("SystemMonitor Performance Service")))
            {
                List<string> boxes = MessageBoxes.Answer(() => dlg.ShowDialog());

                Assert.Single(boxes);
                Assert.StartsWith("The re-summary failed.", boxes[0]);
                Assert.Equal(DialogResult.No, dlg.DialogResult);
            }
        }
    }
}
