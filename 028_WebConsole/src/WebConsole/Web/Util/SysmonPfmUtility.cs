using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.UI.DataVisualization.Charting;
using MireZa.Performance;
using Resources;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>How a graph setting shows its period: ending now and updated, or a past period.</summary>
    public enum E_GraphType
    {
        Realtime = 0,
        History = 1
    }

    /// <summary>
    /// The performance graphs' helpers: the query of the resource monitor (SystemMonitor) that a
    /// monitoring profile names (its manager in the profile's extended parameters, as the web
    /// connector writes them) through the management server, the node paths it knows machines,
    /// groups, disk volumes and resource pools by ("manager\category\group\host"), the period and
    /// plotting units, the charts' axes and legends and the export's text.
    /// Period units: 1 minute, 2 hour, 3 day, 4 week, 5 month; a plotting interval is in minutes.
    /// </summary>
    public static class SysmonPfmUtility
    {
        private const string SysmonPerfManagerNameKey = "SysmonPerfManagerName";
        /// <summary>The metric of the current power (W), which a sub resource pool does not have (rm_builtinperformance.xml).</summary>
        private const int CurrentPowerMetricId = 101;
        private const int PlotPoints = 40;
        private const string DecimalDigits = "###";

        // ---- periods, intervals and statistics ----

        public static TimeSpan GetPeriodTimeSpan(string period, string periodUnit)
        {
            int value = int.Parse(period, CultureInfo.InvariantCulture);
            switch (int.Parse(periodUnit, CultureInfo.InvariantCulture))
            {
                case 1: return TimeSpan.FromMinutes(value);
                case 2: return TimeSpan.FromHours(value);
                case 3: return TimeSpan.FromDays(value);
                case 4: return TimeSpan.FromDays(7 * value);
                case 5: return DateTime.UtcNow - DateTime.UtcNow.AddMonths(-value);
                default: throw new ArgumentOutOfRangeException("periodUnit", periodUnit, null);
            }
        }

        /// <summary>The period unit's text, as the export's description names it.</summary>
        public static string GetPeriodUnit(string periodUnit)
        {
            switch (periodUnit)
            {
                case "1": return Messages.Text_Minute;
                case "2": return Messages.Text_Hour;
                case "3": return Messages.Text_Day;
                case "4": return Messages.Text_Week;
                case "5": return Messages.Text_Month;
                default: return periodUnit;
            }
        }

        public static TimeSpan GetIntervalTimeSpan(string plotInterval)
        {
            return TimeSpan.FromMinutes(int.Parse(plotInterval, CultureInfo.InvariantCulture));
        }

        /// <summary>The automatic plotting interval: the period in 40 points, no shorter than the indicator's collection interval (seconds) in the profile.</summary>
        public static TimeSpan GetPlotSpan(QuerySpec querySpec, MonitoringProfile profile)
        {
            TimeSpan span = new TimeSpan(querySpec.Period.Ticks / PlotPoints);
            MonitoringSetting setting = profile == null || profile.MonitoringSettings == null ? null
                : profile.MonitoringSettings.FirstOrDefault(s => querySpec.Indicators != null && querySpec.Indicators.Contains(s.Name));
            if (setting != null && TimeSpan.FromSeconds(setting.Interval) > span)
            {
                span = TimeSpan.FromSeconds(setting.Interval);
            }
            return span > TimeSpan.Zero ? span : TimeSpan.FromMinutes(1);
        }

        /// <summary>History (graph mode 1) starts at the time given (JavaScript milliseconds); realtime ends now.</summary>
        public static void InitQueryStartTime(int graphMode, QuerySpec querySpec, string startDateTime)
        {
            querySpec.StartTime = graphMode == (int)E_GraphType.History
                ? SSCUtility.ConvertJSDateValueToUTCDateTime(startDateTime)
                : DateTime.UtcNow - querySpec.Period;
        }

        public static StatisticalMode GetStatistic(string statInfo)
        {
            return (StatisticalMode)int.Parse(statInfo, CultureInfo.InvariantCulture);
        }

        public static string ConvertStatisticToStr(StatisticalMode statistic)
        {
            switch (statistic)
            {
                case StatisticalMode.Average: return Messages.StatisticalMethod_Average;
                case StatisticalMode.Maximum: return Messages.StatisticalMethod_MaximumValue;
                case StatisticalMode.Minimum: return Messages.StatisticalMethod_MinimumValue;
                default: return Messages.StatisticalMethod_SummationValue;
            }
        }

        /// <summary>One indicator over several nodes ("node", "groupnode", "drilldown") is Performance; the indicators of one node are Node.</summary>
        public static MonitorType GetMonitorType(string monitorType)
        {
            return monitorType == "node" || monitorType == "groupnode" || monitorType == "drilldown" ? MonitorType.Performance : MonitorType.Node;
        }

        /// <summary>A graph setting of no one's: realtime, the last day, average, plotted automatically.</summary>
        public static GraphSetting CreateDummySetting()
        {
            Setting setting = new Setting();
            setting.GraphType = (int)E_GraphType.Realtime;
            setting.Statistic = (int)StatisticalMode.Average;
            setting.Period = 1;
            setting.PeriodUnit = 3;
            setting.UpdateInterval = 1;
            setting.AutoSetPlotInterval = true;
            GraphSetting graphSetting = new GraphSetting();
            graphSetting.Setting = setting;
            return graphSetting;
        }

        // ---- monitoring profiles and the resource monitor ----

        public static MonitoringProfile GetMonitoringProfile(Guid hostId)
        {
            return GroupManager.GetMonitoringProfile(ElementType.ServerDefinition, hostId);
        }

        public static MonitoringProfile GetMonitoringProfileByModel(Guid modelId)
        {
            return GroupManager.GetMonitoringProfile(ElementType.ServerGroup, modelId);
        }

        public static MonitoringProfile GetiStorageMonitoringProfile()
        {
            return ProfileManager.GetiStorageMonitoringProfile();
        }

        public static MonitoringProfile GetResourcePoolMonitoringProfile()
        {
            return ProfileManager.GetResourcePoolMonitoringProfile();
        }

        /// <summary>The resource pools' profile when none is set: no indicators, on the resource monitor of this machine.</summary>
        public static MonitoringProfile CreateDummyResourcePoolProfile()
        {
            MonitoringProfile profile = new MonitoringProfile();
            profile.Enabled = true;
            profile.MonitoringSettings = new MonitoringSetting[0];
            profile.ExtendedParameters = new Dictionary<string, string>();
            profile.ExtendedParameters[SysmonPerfManagerNameKey] = "127.0.0.1";
            return profile;
        }

        /// <summary>The indicators of the resource pools' profile (a sub pool's without the current power).</summary>
        public static List<string> GetPerfTitlesByResourcePoolId(Guid resourcePoolId, bool isSubPool)
        {
            MonitoringProfile profile = GetResourcePoolMonitoringProfile();
            List<string> titles = new List<string>();
            if (profile == null || profile.MonitoringSettings == null)
            {
                return titles;
            }
            foreach (MonitoringSetting setting in profile.MonitoringSettings)
            {
                if (setting.Enabled && !(isSubPool && setting.MetricId == CurrentPowerMetricId))
                {
                    titles.Add(setting.Name);
                }
            }
            return titles;
        }

        /// <summary>The performance manager, once the profile names the resource monitor it asks.</summary>
        public static ISysmonPfmManager ConnectSysmonPfm(MonitoringProfile profile)
        {
            if (string.IsNullOrEmpty(ManagerName(profile)))
            {
                throw new SSCWebException(Messages.Text_MonitoringProfileSpecifyNotFound);
            }
            return SSCUtility.GetManagerByType(typeof(ISysmonPfmManager).Name) as ISysmonPfmManager;
        }

        private static string ManagerName(MonitoringProfile profile)
        {
            string name = null;
            if (profile != null && profile.ExtendedParameters != null)
            {
                profile.ExtendedParameters.TryGetValue(SysmonPerfManagerNameKey, out name);
            }
            return name;
        }

        public static string GetMachinePath(Guid hostId, MonitoringProfile profile)
        {
            ServerDefinition host = GroupManager.QueryServerDefinitionById(hostId);
            return ManagerName(profile) + GroupFullPath(host.OwnerGroupId) + "\\" + host.HostName;
        }

        public static string GetGroupPath(ServerGroup group, MonitoringProfile profile)
        {
            return ManagerName(profile) + GroupFullPath(group.Identifier);
        }

        public static string GetDiskVolumePath(DiskVolumeDetail diskVolume, MonitoringProfile profile)
        {
            return ManagerName(profile) + "\\" + diskVolume.UniqueId;
        }

        public static string GetResourcePoolPath(string resourcePoolName, MonitoringProfile profile)
        {
            return ManagerName(profile) + "\\" + resourcePoolName;
        }

        /// <summary>"\category\group" of a group, from the root down.</summary>
        private static string GroupFullPath(Guid groupId)
        {
            string path = string.Empty;
            IGroupManager manager = GroupManager;
            for (ServerGroup group = manager.QueryGroupById(groupId); group != null; group = group.ParentGroupId == Guid.Empty ? null : manager.QueryGroupById(group.ParentGroupId))
            {
                path = "\\" + group.Name + path;
            }
            return path;
        }

        /// <summary>The disk volumes of the host's disk settings in its running group.</summary>
        public static List<DiskVolumeDetail> EnumerateDiskVolumeDetailByServerDefinitionId(Guid hostId)
        {
            ServerDefinition host = GroupManager.QueryServerDefinitionById(hostId);
            IStorageManager storage = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
            List<DiskVolumeDetail> volumes = new List<DiskVolumeDetail>();
            foreach (HostDiskInformation disk in GroupManager.EnumerateHostDiskSetting(hostId, host.RunningGroupId) ?? new HostDiskInformation[0])
            {
                if (disk.DiskVolume != null && !volumes.Any(v => v.Identifier == disk.DiskVolume.Identifier))
                {
                    volumes.Add(storage.GetDiskVolumeDetail(disk.DiskVolume.Identifier));
                }
            }
            return volumes;
        }

        public static bool isLunMonitoringPerformance(string indicator, MonitoringProfile lunMonitoringProfile)
        {
            return lunMonitoringProfile != null && lunMonitoringProfile.MonitoringSettings != null
                && lunMonitoringProfile.MonitoringSettings.Any(s => s.Name == indicator);
        }

        /// <summary>A group's default model (its container) goes last.</summary>
        public static void SortDefaultModelToTail(ServerGroupCollection groups)
        {
            List<ServerGroup> defaults = groups.Where(g => g.SubType == ServerGroupSubType.Container).ToList();
            groups.RemoveAll(g => g.SubType == ServerGroupSubType.Container);
            groups.AddRange(defaults);
        }

        private static IGroupManager GroupManager
        {
            get { return SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager; }
        }

        private static IProfileManager ProfileManager
        {
            get { return SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager; }
        }

        // ---- export ----

        /// <summary>Writes the items as one line, each quoted where it holds the separator or a quote.</summary>
        public static void WriteLine(StringBuilder builder, string separator, object[] items)
        {
            builder.Append(string.Join(separator, items.Select(i =>
            {
                string text = Convert.ToString(i, CultureInfo.CurrentCulture) ?? string.Empty;
                return text.Contains(separator) || text.Contains("\"") ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
            })));
            builder.Append("\r\n");
        }

        /// <summary>A line per time, in order, with its values (an empty column where a series has none).</summary>
        public static void CreatePerfData(StringBuilder builder, Hashtable dataTable, List<DateTime> times, string separator)
        {
            foreach (DateTime time in times)
            {
                string key = time.ToString("yyyy/MM/dd HH:mm:ss");
                List<object> items = new List<object> { key };
                items.AddRange((string[])dataTable[key]);
                WriteLine(builder, separator, items.ToArray());
            }
        }

        /// <summary>The file's name: the last indicator queried, its start and period.</summary>
        public static string GetFileName(List<QuerySpec> querySpecs, string period, string periodUnit)
        {
            string indicator = new string(querySpecs[0].Indicators[0].Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            return indicator + "_" + querySpecs[0].StartTime.ToLocalTime().ToString("yyyyMMddHHmmss") + "_" + period + GetPeriodUnit(periodUnit);
        }

        // ---- charts ----

        /// <summary>The decimals the axis' values keep (the pattern after "#,##0.").</summary>
        public static string GetDecimalFormat()
        {
            return DecimalDigits;
        }

        /// <summary>The axis labels' format: no decimals over a range of 10, one over 1, else those of GetDecimalFormat.</summary>
        public static string GetAxisYFormat(double maximum, double minimum)
        {
            double range = maximum - minimum;
            return range >= 10 ? "#,##0" : range >= 1 ? "#,##0.0" : "#,##0." + GetDecimalFormat();
        }

        public static string GetDataOutputString(double value, string format)
        {
            return value.ToString(string.IsNullOrEmpty(format) ? "#,##0." + GetDecimalFormat() : format, CultureInfo.CurrentCulture);
        }

        /// <summary>The one scale that brings every series' maximum within the axis.</summary>
        public static double GetSameScale(PerformanceDataSeries[] dataSeries)
        {
            double maximum = dataSeries.Where(s => s.DataList != null).SelectMany(s => s.DataList).Select(d => (double)d.Value).DefaultIfEmpty(0).Max();
            return LegendData.ScaleOf(maximum);
        }

        /// <summary>A time of the server (UTC) in the browser's zone, given its offset in minutes (JavaScript's getTimezoneOffset), else in this one.</summary>
        public static DateTime AjustTimeByTimezone(DateTime time, string timezoneOffset)
        {
            int offset;
            if (!int.TryParse(timezoneOffset, NumberStyles.Integer, CultureInfo.InvariantCulture, out offset))
            {
                return time.ToLocalTime();
            }
            return DateTime.SpecifyKind(time.ToUniversalTime().AddMinutes(-offset), DateTimeKind.Unspecified);
        }

        /// <summary>The series' points, scaled; where a value is missing for longer than the interval, the line breaks.</summary>
        public static void MakeSeperateData(PerformanceDataSeries dataSeries, Series series, double scale, string timezoneOffset)
        {
            DateTime previous = DateTime.MinValue;
            foreach (PerformanceData data in dataSeries.DataList.OrderBy(d => d.Time))
            {
                double x = AjustTimeByTimezone(data.Time, timezoneOffset).ToOADate();
                if (previous != DateTime.MinValue && dataSeries.Interval > TimeSpan.Zero && data.Time - previous > dataSeries.Interval + dataSeries.Interval)
                {
                    DataPoint gap = new DataPoint(x, 0);
                    gap.IsEmpty = true;
                    series.Points.Add(gap);
                }
                series.Points.Add(new DataPoint(x, data.Value * scale));
                previous = data.Time;
            }
            series.EmptyPointStyle.Color = Color.Transparent;
        }

        /// <summary>The horizontal axis shows the series' period in the browser's zone.</summary>
        public static void AdjustAxisX(PerformanceDataSeries dataSeries, Chart chart, string timezoneOffset)
        {
            chart.ChartAreas[0].AxisX.Minimum = AjustTimeByTimezone(dataSeries.StartTime, timezoneOffset).ToOADate();
            chart.ChartAreas[0].AxisX.Maximum = AjustTimeByTimezone(dataSeries.StartTime + dataSeries.Period, timezoneOffset).ToOADate();
        }

        /// <summary>Times on the horizontal axis, with the date over a period of more than a day.</summary>
        public static void SetHorizontalAxis(Chart chart, TimeSpan period)
        {
            Axis axis = chart.ChartAreas[0].AxisX;
            axis.LabelStyle.Format = period.TotalHours > 24 ? Performance.TimeLongFormat : Performance.TimeShortFormat;
            axis.LabelStyle.Font = new Font("Arial", 9f);
            axis.MajorGrid.LineColor = Color.FromArgb(192, 192, 192);
            axis.IntervalAutoMode = IntervalAutoMode.VariableCount;
        }

        /// <summary>The vertical axis from 0 (or the minimum below it) to the maximum rounded up, 100 at least for percentages.</summary>
        public static void SetVerticalAxis(Chart chart, PerformanceDataSeries dataSeries, LegendData legendData)
        {
            double maximum = legendData.Maximum <= 0 ? 1 : Math.Ceiling(legendData.Maximum / Step(legendData.Maximum)) * Step(legendData.Maximum);
            double minimum = legendData.Minimum >= 0 ? 0 : Math.Floor(legendData.Minimum / Step(-legendData.Minimum)) * Step(-legendData.Minimum);
            if (dataSeries.Indicator != null && dataSeries.Indicator.Contains("(%)"))
            {
                maximum = Math.Max(maximum, 100);
            }
            Axis axis = chart.ChartAreas[0].AxisY;
            axis.Maximum = maximum;
            axis.Minimum = minimum;
            axis.LabelStyle.Format = GetAxisYFormat(maximum, minimum);
            axis.LabelStyle.Font = new Font("Arial", 9f);
            axis.MajorGrid.LineColor = Color.FromArgb(192, 192, 192);
        }

        private static double Step(double value)
        {
            return Math.Pow(10, Math.Floor(Math.Log10(value)));
        }

        public static void SetLegendData(Series series, LegendData legendData, string format)
        {
            series.SetCustomProperty("Max", GetDataOutputString(legendData.Maximum, format));
            series.SetCustomProperty("Min", GetDataOutputString(legendData.Minimum, format));
            series.SetCustomProperty("Ave", GetDataOutputString(legendData.Average, format));
            series.SetCustomProperty("Last", GetDataOutputString(legendData.Latest, format));
        }

        /// <summary>A legend below the chart: the indicator, statistic, latest, maximum, average and minimum.</summary>
        public static void InitLegend(PerformanceDataSeries dataSeries, Chart chart)
        {
            chart.Legends.Clear();
            Legend legend = chart.Legends.Add("Default");
            legend.LegendStyle = LegendStyle.Table;
            legend.Docking = Docking.Bottom;
            legend.Alignment = StringAlignment.Center;
            legend.Font = new Font("Arial", 9f);
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.SeriesSymbol, Performance.Color, null));
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.Text, Performance.Text_PerformanceInfo, dataSeries.Indicator));
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.Text, Performance.Text_Statistics, ConvertStatisticToStr(dataSeries.Statistic)));
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.Text, Performance.LatestValue, "#CUSTOMPROPERTY(Last)"));
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.Text, Performance.MaxValue, "#CUSTOMPROPERTY(Max)"));
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.Text, Performance.AveValue, "#CUSTOMPROPERTY(Ave)"));
            legend.CellColumns.Add(LegendColumn(LegendCellColumnType.Text, Performance.MinValue, "#CUSTOMPROPERTY(Min)"));
        }

        private static LegendCellColumn LegendColumn(LegendCellColumnType type, string header, string text)
        {
            LegendCellColumn column = new LegendCellColumn();
            column.ColumnType = type;
            column.HeaderText = header;
            column.HeaderBackColor = Color.WhiteSmoke;
            if (text != null)
            {
                column.Text = column.ToolTip = text;
            }
            return column;
        }

        /// <summary>Before drawing: a series whose points all lie below 0 only marks the period of no data, so it is not drawn.</summary>
        public static void Chart_Customize(object sender, EventArgs e)
        {
            foreach (Series series in ((Chart)sender).Series)
            {
                if (series.Points.Count > 0 && series.Points.All(p => p.YValues[0] < 0))
                {
                    series.Color = Color.Transparent;
                    series.IsVisibleInLegend = false;
                }
            }
        }
    }
}
