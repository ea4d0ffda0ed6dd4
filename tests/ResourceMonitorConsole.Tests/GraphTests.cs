/*
 * Exercises the console's graph path: GraphManager sends its targets to the service's fake state
 * manager, shifts times between the service's clock and the console's by the manager's TimeGap,
 * and derives statistics from the returned values. A past period's data are saved on the target
 * and replayed without a new fetch. ClientGraphData's trimming and scaling are checked on their
 * own, and a GraphWnd is set up through GraphSetupDlg2 driven by FormDriver until its line shows
 * on screen. Dispose resets TimeGap because the Manager is shared by the whole collection.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// Graphs: the targets go to the service's state manager, its data come back on the
    /// console's clock and make the statistics; a past period's data are kept and replayed.
    /// </summary>
    [Collection("console")]
    public class GraphTests : IDisposable
    {
        private readonly ConsoleHost _Host;

        public GraphTests(ConsoleHost host)
        {
            _Host = host;
            host.Restore();
        }

        private static ArrayList Targets()
        {
            return new ArrayList { new GraphTarget(@"127.0.0.1\web\web01", "Physical Memory Space Ratio (%)", StatisticalMethod.Average, true, true, 1, null) };
        }

        [Fact]
        public void RealtimeGraphTakesTheServiceData()
        {
            // The fake state manager answers every fetch with these values.
            _Host.Service.StateManager.Values = new float[] { 10, 40, 25 };
            // With a two-minute gap the service is asked from the axis start minus two minutes,
            // and its first point comes back one second after the axis start.
            _Host.Manager.TimeGap = TimeSpan.FromMinutes(2);
            GraphManager graph = new GraphManager();
            graph.ChangeTarget(Targets(), TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(10), false);
            graph.GetData();

            TestStateManager state = _Host.Service.StateManager;
            Assert.Equal(@"127.0.0.1\web\web01", ((GraphTarget)state.Targets[0]).NodePath);
            ClientGraphData data = (ClientGraphData)graph.GraphDatas[0];
            // From 10, 40 and 25: maximum 40, minimum 10 and average (10 + 40 + 25) / 3 = 25.
            Assert.Equal(40, data.Maximum);
            Assert.Equal(10, data.Minimum);
            Assert.Equal(25, data.Average);
            // The service was asked on its own clock and its times come back on the console's.
            TimeAxis axis = ((ClientPerformanceStateManager)graph.ClientPerformanceStateManagers[0]).TimeAxis;
            Assert.Equal(axis.StartTime - TimeSpan.FromMinutes(2), state.Start);
            Assert.Equal(axis.StartTime.AddSeconds(1), ((Data)data.DataArray[0]).Time);
            graph.End();
        }

        [Fact]
        public void PastGraphReplaysItsSavedData()
        {
            _Host.Service.StateManager.Values = new float[] { 5, 7 };
            ArrayList targets = Targets();
            GraphManager graph = new GraphManager();
            DateTime start = DateTime.UtcNow.AddHours(-1);
            graph.ChangeTarget(targets, start, TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(1), false);
            graph.GetData();
            // Fetching a past period leaves its data saved on the target.
            Assert.True(((GraphTarget)targets[0]).SaveData.Use);

            // The fetch count stays the same, so the replay used the saved data; its maximum 7 is
            // the larger of 5 and 7.
            int fetches = _Host.Service.StateManager.Fetches;
            GraphManager replay = new GraphManager();
            replay.ChangeTarget(targets, start, TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(1), true);
            replay.GetData();
            Assert.Equal(fetches, _Host.Service.StateManager.Fetches);
            Assert.Equal(7, ((ClientGraphData)replay.GraphDatas[0]).Maximum);
        }

        [Fact]
        public void BadPeriodsLeaveTheGraph()
        {
            GraphManager graph = new GraphManager();
            // A zero display span and a DateTime.MinValue start both throw ArgumentException with
            // their messages; TimeAxis stays null, so neither failed call set an axis.
            Assert.Equal(RmClient.ErrWrongDisplaySpan, Assert.Throws<ArgumentException>(() => graph.ChangeTarget(Targets(), TimeSpan.FromSeconds(10), TimeSpan.Zero, false)).Message);
            Assert.Equal(RmClient.ErrWrongDisplayStartTime, Assert.Throws<ArgumentException>(() => graph.ChangeTarget(Targets(), DateTime.MinValue, TimeSpan.FromMinutes(1), TimeSpan.FromSeconds(10), false)).Message);
            Assert.Null(graph.TimeAxis);
        }

        [Fact]
        public void OldDataLeaveButTheLastPointBeforeTheWindow()
        {
            ClientGraphData data = new ClientGraphData((GraphTarget)Targets()[0]);
            DateTime t = new DateTime(2026, 1, 1, 0, 0, 0);
            // Three points one minute apart with values 900, 2 and 4.
            data.AddData(new[] { new Data { Time = t, Value = 900 }, new Data { Time = t.AddMinutes(1), Value = 2 }, new Data { Time = t.AddMinutes(2), Value = 4 } });
            // Data not newer than the last one held are not added again.
            data.AddData(new[] { new Data { Time = t.AddMinutes(1), Value = 50 } });
            Assert.Equal(3, data.DataArray.Count);
            // The scale brings the maximum to three digits.
            Assert.Equal(0.1, data.Scale, 6);

            // Cutting at one and a half minutes drops the 900 point and keeps 2 and 4, so the
            // average is (2 + 4) / 2 = 3; cutting at three minutes then empties the array and
            // Maximum returns to 0.
            data.RemoveData(t.AddMinutes(1.5));
            Assert.Equal(new float[] { 2, 4 }, data.DataArray.Cast<Data>().Select(d => d.Value));
            Assert.Equal(3, data.Average);
            Assert.Equal(10, data.Scale, 6);
            data.RemoveData(t.AddMinutes(3));
            Assert.Empty(data.DataArray);
            Assert.Equal(0, data.Maximum);
        }

        [Fact]
        public void GraphWindowDrawsTheLinesItsSettingsDialogChooses()
        {
            _Host.Service.StateManager.Values = new float[] { 10, 40, 25 };
            using (GraphWnd wnd = new GraphWnd(@"127.0.0.1\web\web01"))
            {
                wnd.Show();
                using (GraphSetupDlg2 dlg = new GraphSetupDlg2(wnd.Setting, @"127.0.0.1\web\web01"))
                {
                    dlg.Show();
                    // OK with no indicator checked shows exactly one message box, with that text.
                    Assert.Equal(new[] { RmConsole.MsgNoSelectPerformanceInformation }, FormDriver.Click(dlg, "btOK_Click"));
                    CheckedListBox indicators = FormDriver.Get<CheckedListBox>(dlg, "chkListBox_pfmInfo");
                    indicators.SetItemChecked(indicators.Items.IndexOf("Physical Memory Space Ratio (%)"), true);
                    // Only the list chosen to hold several lines keeps more than one item checked.
                    CheckedListBox statistics = FormDriver.Get<CheckedListBox>(dlg, "chkdListBox_calcMethod");
                    statistics.SetItemChecked(1, true);
                    Assert.Equal(new[] { 1 }, statistics.CheckedIndices.Cast<int>());
                    // In single-line mode checking item 0 leaves only it checked, so item 1 is
                    // checked again after radioStatisMthd allows several lines, ending with both
                    // items checked.
                    statistics.SetItemChecked(0, true);
                    FormDriver.Get<RadioButton>(dlg, "radioStatisMthd").Checked = true;
                    statistics.SetItemChecked(1, true);
                    // The last ten seconds, so the service's three values spread over the graph.
                    FormDriver.Get<RadioButton>(dlg, "radioHistory").Checked = true;
                    FormDriver.Get<CheckBox>(dlg, "chkDontUseStartTime").Checked = true;
                    FormDriver.Get<NumericUpDown>(dlg, "nudTermDistVal").Value = 10;
                    FormDriver.Get<ComboBox>(dlg, "coboxTermUnit").SelectedIndex = 0;
                    FormDriver.Get<ComboBox>(dlg, "coboxPlotDistVal").SelectedIndex = 0;
                    // With an indicator and a period chosen, OK shows no message box.
                    Assert.Empty(FormDriver.Click(dlg, "btOK_Click"));
                    wnd.ApplySetting(dlg.GraphData);
                }
                // Average and Max of the indicator on the node, each a line of the service's data.
                Assert.Equal(new[] { StatisticalMethod.Average, StatisticalMethod.Maximum }, wnd.Setting.Lines.Select(l => l.Target.StatMethod).ToArray());
                Assert.Equal(@"127.0.0.1\web\web01", ((GraphTarget)_Host.Service.StateManager.Targets[1]).NodePath);
                ClientGraphData data = (ClientGraphData)wnd.GraphManager.GraphDatas[0];
                // The service's three values give three points.
                Assert.Equal(3, data.DataArray.Count);
                // The colour of the last line, looked for pixel by pixel in the screenshots below.
                System.Drawing.Color first = wnd.Setting.Lines.Last().Color;
                bool drawn = false;
                // The window draws its lines as it is painted: it is looked at again for a few seconds until they show.
                for (int attempt = 0; attempt < 20 && !drawn; attempt++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(wnd.Width, wnd.Height))
                    {
                        // Up to 20 attempts 250 ms apart, about 5 s in all, before the line is
                        // taken as not drawn.
                        wnd.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, wnd.Width, wnd.Height));
                        // Within the graph area, above the legend.
                        for (int x = 60; x < shot.Width - 20 && !drawn; x++)
                            for (int y = 20; y < wnd.ClientSize.Height - 80 && !drawn; y++)
                                drawn = shot.GetPixel(x, y).ToArgb() == first.ToArgb();
                    }
                    if (!drawn)
                    {
                        System.Threading.Thread.Sleep(250);
                    }
                }
                Assert.True(drawn);
            }
        }

        public void Dispose()
        {
            // Resets the shared Manager's gap so later tests see the service on the console's own
            // clock.
            _Host.Manager.TimeGap = TimeSpan.Zero;
        }
    }
}
