/*
 * Serves resource pool performance data in one of two modes, chosen by the action parameter. With
 * action=show, MakeCharts builds one Chart per URL-decoded indicator name into chartDic, and
 * InitGraph then fetches the data through GetDataSeries, fills each chart and adds it to the page.
 * Any other action parses exportParameters as a query string, and ExportPerfData writes the values
 * of the single selected indicator as a tab- or comma-separated download. GetDataSeries builds one
 * QuerySpec for each requested name that matches a monitoring setting. In export mode, errors come
 * back as JSON with status 500 instead of an error page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using WebConsole.Business;
using MireZa.Performance;
using ZenvoNor.Model;
using log4net;
using System.Text;
using System.Web;
using System.Threading;
using WebConsole.Web.Util;
using WebConsole.Serialize;

public partial class Operating_ResourcePerfmanceGraph_ResourcePoolSummaryView : SSCPage
{
    /// <summary>
    /// Used only to log a debug line when a data series is null.
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Operating_ResourcePerfmanceGraph_ResourcePoolSummaryView).Name);

    /// <summary>
    /// Maps each decoded indicator name to its chart. MakeCharts fills it and InitGraph reads it,
    /// so MakeCharts must run first.
    /// </summary>
    private Dictionary<string, Chart> chartDic = new Dictionary<string, Chart>();

    protected void Page_Load(object sender, EventArgs e)
    {
        IGroupManager groupMgr = (IGroupManager)SSCUtility.GetManagerByType(typeof(IGroupManager).Name);

        // Show mode needs encodeperfnames. Every other action value, missing included, is treated
        // as an export request.
        if ("show" == Request["action"])
        {
            if ( !String.IsNullOrEmpty(Request["encodeperfnames"]))
            {
                MakeCharts(Request["encodeperfnames"]);
            }
            else
            {
                // Page_Error sees action=show, so this error goes through the base class error
                // handling.
                throw new SSCWebException(Resources.Messages.Text_ErrorMessage_NoDisplayObject);
            }

            // InitGraph reads its query parameters from Request.Form, while export mode reads them
            // from the exportParameters string.
            InitGraph();
        }
        else
        {
            System.Collections.Specialized.NameValueCollection nv = System.Web.HttpUtility.ParseQueryString(Request["exportParameters"]);

            // 导出性能
            this.ExportPerfData(nv);
        }
    }

    /// <summary>
    /// VNODE图表生成
    /// </summary>
    /// <param name="encodeperfnames"></param>
    private void MakeCharts(string encodeperfnames)
    {
        // 获取检测指标
        string[] encodeperfnameList = encodeperfnames.Split(new char[] { ',' });

        // 生成图表对象
        for (int nodeIndex = 0; nodeIndex < encodeperfnameList.Length; nodeIndex++)
        {
            //图表逐一编号
            encodeperfnameList[nodeIndex] = HttpUtility.UrlDecode(encodeperfnameList[nodeIndex]);

            // The list is split on raw commas before each part is decoded, so an encoded %2C stays
            // inside one name. For example, "CPU,Disk%20IO" yields charts image_0 for "CPU" and
            // image_1 for "Disk IO".
            Chart imageChart = new Chart();
            // 设定ID
            imageChart.ID = "image_" + nodeIndex;
            // 增加区域
            imageChart.ChartAreas.Add(new ChartArea("ChartArea"));
            // Hooks the shared customize handler into each chart before rendering.
            imageChart.Customize += new EventHandler(SysmonPfmUtility.Chart_Customize);

            // If a name is repeated, the first chart is kept and the later one is dropped, though
            // its index is still used up in the IDs.
            if (!chartDic.ContainsKey(encodeperfnameList[nodeIndex]))
            {
                chartDic.Add(encodeperfnameList[nodeIndex], imageChart);
            }
            // graphWidth is parsed as a double and truncated, so "640.7" gives 640. It is parsed
            // once per chart, so a missing or malformed value throws on the first one.
            imageChart.Width = (int)double.Parse(Request["graphWidth"]);
        }

    }

    /// <summary>
    /// Fetches the series for the parsed export parameters, picks a separator and extension from
    /// filetype, then writes the response.
    /// </summary>
    private void ExportPerfData(System.Collections.Specialized.NameValueCollection request)
    {
        // 取得性能数据
        List<QuerySpec> querySpecs = null;
        TimeSpan periodSpan;
        PerformanceDataSeries[] dataSeries;
        GetDataSeries(request, out periodSpan, out querySpecs, out dataSeries);

        // 导出性能数据    
        string separator = "\t";
        // Tab and ".txt" are the defaults, and "utf8txt" and any unknown filetype keep them. Only
        // "csv" switches to a comma and ".csv".
        string appendStr = ".txt";
        if ("csv" == request["filetype"])
        {
            separator = ",";
            appendStr = ".csv";
        }

        this.ExportData(request, querySpecs, dataSeries, separator, appendStr);
    }

    private void ExportData(System.Collections.Specialized.NameValueCollection request,
        List<QuerySpec> querySpecs, PerformanceDataSeries[] dataSeries, string separator, string appendStr)
    {
        // Keys are local capture times formatted to the second. Each value is a one-element array
        // holding the indicator's value at that time.
        Hashtable hashTimeValue = new Hashtable();
        int capacity = 1;
        List<DateTime> timelist = new List<DateTime>();

        string period = request["period"];
        string periodUnit = request["periodUnit"];

        foreach (PerformanceDataSeries data in dataSeries)
        {
            string indicatorName = data.Indicator;
            // Only series whose Indicator equals the decoded perfIndicator are exported; all
            // others are skipped.
            string selectedIndicatorName = HttpUtility.UrlDecode(request["perfIndicator"]);
            if (indicatorName != selectedIndicatorName)
            {
                continue;
            }
            foreach (PerformanceData item in data.DataList)
            {
                // 采集时间
                string capTime = item.Time.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");

                // Two points that format to the same second share one row, and the later value
                // overwrites the earlier one.
                if (hashTimeValue.ContainsKey(capTime))
                {
                    // 如果时刻数据已经存在,就更新该时刻的数据
                    string[] existValues = (string[])hashTimeValue[capTime];
                    existValues[0] = item.Value.ToString();
                    hashTimeValue[capTime] = existValues;
                }
                else
                {
                    // 初始化该时刻内对应资源池的数组变量,并保存到用户采集日期及数组的变量中
                    string[] values = new string[capacity];
                    values[0] = item.Value.ToString();
                    hashTimeValue.Add(capTime, values);
                    // The time is added to the list only when its key first appears, so the list
                    // has no duplicate seconds. It holds DateTime values, so the sort below is
                    // chronological rather than textual.
                    timelist.Add(item.Time.ToLocalTime());
                }
            }
        }
        // 按时间升序将日期进行排序
        timelist.Sort();

        // 创建数据
        StringBuilder builder = new StringBuilder();

        // The output order is fixed: first the description line, then the column title row, then
        // the data rows.
        this.CreateDescription(request, builder, querySpecs, separator);
        this.CreateTitle(request, builder, querySpecs, separator);

        SysmonPfmUtility.CreatePerfData(builder, hashTimeValue, timelist, separator);

        string data_perf = builder.ToString();

        // 页面输出
        byte[] contentBytes = null;
        // For utf8txt a UTF-8 byte order mark is written first, and Content-Length counts those 3
        // bytes. A 100-byte body is sent as 103.
        if ("utf8txt" == request["filetype"])
        {
            contentBytes = System.Text.Encoding.UTF8.GetBytes(data_perf);
            //utf8+BOM
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(new byte[] { 0xEF, 0xBB, 0xBF });
            Response.AppendHeader("Content-Length", (contentBytes.Length + 3).ToString());
        }
        else
        {
            // All other file types are encoded with Encoding.Default, the system's default code
            // page.
            contentBytes = System.Text.Encoding.Default.GetBytes(data_perf);
            Response.ContentEncoding = System.Text.Encoding.Default;
            Response.AppendHeader("Content-Length", contentBytes.Length.ToString());
        }
        Response.ContentType = "application/x-download";
        // The download name comes from GetFileName plus the extension chosen in ExportPerfData.
        Response.AppendHeader("Content-Disposition", "attachment;filename=" + SysmonPfmUtility.GetFileName(querySpecs, period, periodUnit) + appendStr);
        Response.BinaryWrite(contentBytes);
        // Response.End ends the request by raising ThreadAbortException, which Page_Error
        // deliberately ignores.
        Response.End();
    }

    /// <summary>
    /// Writes a two-column header, the time label and the decoded indicator name, matching the
    /// single value column in each data row.
    /// </summary>
    private void CreateTitle(System.Collections.Specialized.NameValueCollection request, StringBuilder builder, List<QuerySpec> querySpecs, string separator)
    {
        ArrayList line = new ArrayList();
        line.Add(Resources.Performance.Text_TitleTime);
        line.Add(HttpUtility.UrlDecode(request["perfIndicator"]));

        SysmonPfmUtility.WriteLine(builder, separator, line.ToArray());
    }

    private void CreateDescription(System.Collections.Specialized.NameValueCollection request, StringBuilder builder, List<QuerySpec> querySpecs, string separator)
    {
        // Only the first QuerySpec is read here; GetDataSeries throws before this point if the
        // list would be empty.
        string startTime = querySpecs[0].StartTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
        // The end time is the start plus the query period. For example, a start of 10:00:00 with a
        // 30-minute period shows 10:30:00.
        string endTime = (querySpecs[0].StartTime + querySpecs[0].Period).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");

        string time = string.Format("{0}:{1} - {2}  {3}{4}",
                Resources.Performance.Text_Period, startTime, endTime,
                request["period"], SysmonPfmUtility.GetPeriodUnit(request["periodUnit"]));

        string description = null;
        string[] special = querySpecs[0].PVMNodePaths[0].Split(new char[] { '\\' });

        string resourcepoolName = string.Empty;
        // A missing resourcepoolName prints as an empty name instead of failing.
        if (request["resourcepoolName"] != null)
        {
            resourcepoolName = request["resourcepoolName"];
        }
        // Period, pool name and statistic are joined into one string and written as a single cell
        // on the first line.
        description = string.Format("{0}  {1}{2}  {3}:{4}",
            time, // Period: xxxx/xx:xx(:39) - xxxx/xx:xx(:39)  30 minutes
            Resources.Performance.Text_ResourcePool, resourcepoolName,  // Resource Pool: ResourcePoolName
            Resources.Performance.Text_Statistics, SysmonPfmUtility.ConvertStatisticToStr(querySpecs[0].Statistics[0]));

        ArrayList line = new ArrayList();
        line.Add(description);
        SysmonPfmUtility.WriteLine(builder, separator, line.ToArray());
    }

    /// <summary>
    /// Show requests keep the normal error page. Export requests, which come from an Ajax download,
    /// get a JSON error body instead.
    /// </summary>
    protected override void Page_Error(object sender, EventArgs e)
    {
        // 如果是性能趋势图显示,则按原有方式进行错误信息设定
        if ("show".Equals(Request["action"]))
        {
            base.Page_Error(sender, e);
            return;
        }

        // 如果是性能数据导出,则不显示错误画面

        Exception ex = Server.GetLastError();
        if (ex == null)
        {
            return;
        }

        // Raised by Response.End after a successful export, so it is not an error.
        if (ex is ThreadAbortException)
        {
            return;
        }

        // The exception is queued and cleared from the server, so ASP.NET does not render its
        // default error page.
        SSCExceptionHandler.GetInstance().Push(WebConsole.Web.Util.SSCUtility.ConvertToClientException(ex));
        Server.ClearError();

        Hashtable innerExceptions = new Hashtable();

        // 把异常放在exceptions里传回给Ajax请求页面
        SSCException[] exceptions = SSCExceptionHandler.GetInstance().ToArray();
        // The reply holds the first queued exception at index 0, plus a second entry at index 1
        // carrying the inner exception's message when there is one.
        SSCException[] data = new SSCException[2];
        if (exceptions[0].InnerException != null)
        {
            data = new SSCException[2];
            data[1] = new SSCException(exceptions[0].InnerException.Message);
        }
        else
        {
            data = new SSCException[1];
        }
        data[0] = exceptions[0];

        // The handler is cleared after reading, so these exceptions are not reported again.
        SSCExceptionHandler.GetInstance().Clear();

        string json = WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(data);

        // Status 500 with a UTF-8 JSON body lets the calling page tell a failure apart from a file
        // download.
        System.Web.HttpContext.Current.Response.StatusCode = 500;
        System.Web.HttpContext.Current.Response.ContentType = "text/html";
        System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.UTF8;
        System.Web.HttpContext.Current.Response.Write(json);
        Response.End();
    }

    /// <summary>
    /// 初始化画面
    /// 根据获取到的性能数据生成图形
    /// </summary>
    protected void InitGraph()
    {
        List<QuerySpec> querySpecs = null;
        // All query parameters for show mode are taken from the posted form only.
        NameValueCollection request = Request.Form;

        // 获取性能数据
        TimeSpan periodSpan;
        PerformanceDataSeries[] dataSeries;
        this.GetDataSeries(request, out periodSpan, out querySpecs, out dataSeries);

        // Each chart is given the series whose Indicator equals its key; if several match, the
        // last one wins.
        foreach (String encodeperfname in chartDic.Keys)
        {
            PerformanceDataSeries selectedDataSeries = null;
            foreach (PerformanceDataSeries series in dataSeries)
            {
                string indicator = series.Indicator;
                if (encodeperfname == indicator)
                {
                    selectedDataSeries = series;
                }
            }

            // An indicator with no returned data gets an empty placeholder series. Its start and
            // interval come from the first query, or from now and one day.
            if (selectedDataSeries == null)
            {
                selectedDataSeries = new PerformanceDataSeries();
                if (querySpecs.Count > 0)
                {
                    selectedDataSeries.StartTime = querySpecs[0].StartTime;
                    selectedDataSeries.Interval = querySpecs[0].Interval;
                }
                else
                {
                    selectedDataSeries.StartTime = DateTime.UtcNow;
                    selectedDataSeries.Interval = new TimeSpan(1, 0, 0, 0);
                }

                selectedDataSeries.DataList = new PerformanceData[0];
            }

            // 显示图形
            this.InitSeries(selectedDataSeries, chartDic[encodeperfname]);

            // 根据查询条件调整横轴显示时间
            SysmonPfmUtility.SetHorizontalAxis(chartDic[encodeperfname], periodSpan);

            if (selectedDataSeries == null)
            {
                logger.Debug(" dataSeries is null or empty");
                return;
            }
            SysmonPfmUtility.InitLegend(selectedDataSeries, chartDic[encodeperfname]);

            // Charts are added to the page in the order they are enumerated from the dictionary.
            this.Controls.Add(chartDic[encodeperfname]);
        }
    }

    /// <summary>
    /// Builds the queries from the request, and returns the time span, the queries and the data
    /// fetched for them in one call.
    /// </summary>
    private void GetDataSeries(NameValueCollection request, out TimeSpan periodSpan, out List<QuerySpec> querySpecs, out PerformanceDataSeries[] dataSeries)
    {
        // 参数设定
        int graphMode = int.Parse(request["graphMode"]);
        string autoPlotInterval = request["autoPlotInterval"];
        string plotInterval = request["plotInterval"];
        // MinValue marks "no fixed interval" when autoPlotInterval is "true"; GetQuerySpec then
        // computes the interval instead.
        TimeSpan plotSpan = TimeSpan.MinValue;
        if (autoPlotInterval != "true")
        {
            plotSpan = SysmonPfmUtility.GetIntervalTimeSpan(plotInterval);
        }

        if (int.Parse(request["isSpecifiedEndTime"]) == 1)
        {//指定开始时间和结束时间
            // Start and end are given in milliseconds and multiplied by 10000 to get ticks. For
            // example, start 0 and end 1800000 give a 30-minute span.
            periodSpan = new TimeSpan(long.Parse(request["endDateTime"]) * 10000) - new TimeSpan(long.Parse(request["startDateTime"]) * 10000);
        }
        else
        {
            // 获取时间跨度
            string period = request["period"];
            string periodUnit = request["periodUnit"];
            periodSpan = SysmonPfmUtility.GetPeriodTimeSpan(period, periodUnit);
        }

        // 设定查询实体
        querySpecs = new List<QuerySpec>();

        // 统计类型
        string selectStatInfoIndex = request["statInfo"];
        ISysmonPfmManager sysmonPfmManager = null;

        MonitoringProfile monitoringProfile = null;
        // 资源池性能
        monitoringProfile = SysmonPfmUtility.GetResourcePoolMonitoringProfile();

        // Without a usable resource pool profile, a dummy profile is used so that connecting and
        // path lookup still have input.
        if (monitoringProfile == null || monitoringProfile.MonitoringSettings == null)
        {
            monitoringProfile = SysmonPfmUtility.CreateDummyResourcePoolProfile();
        }
        sysmonPfmManager = SysmonPfmUtility.ConnectSysmonPfm(monitoringProfile);

        // 资源池路径
        string nodePath = "ResourcePool:" + SysmonPfmUtility.GetResourcePoolPath(request["resourcepoolName"], monitoringProfile);

        string[] perfnames = SSCUtility.StringSplit(request["encodeperfnames"]);
        // For each requested name, the loop finds the first monitoring setting with the same
        // decoded name and stops at it.
        for (int nodeIndex = 0; nodeIndex < perfnames.Length; nodeIndex++)
        {
            for (int perfIndex = 0; perfIndex < monitoringProfile.MonitoringSettings.Length; perfIndex++)
            {
                if (monitoringProfile.MonitoringSettings[perfIndex].Name.Equals(HttpUtility.UrlDecode(perfnames[nodeIndex])))
                {
                     // When perfIndicator is set, only that indicator is queried. For example,
                     // encodeperfnames "CPU,Mem" with perfIndicator "Mem" yields one query for
                     // Mem.
                     if (!String.IsNullOrWhiteSpace(request["perfIndicator"]))
                    {
                        string perfIndicator = HttpUtility.UrlDecode(request["perfIndicator"]);
                        if (perfIndicator != monitoringProfile.MonitoringSettings[perfIndex].Name)
                        {
                            break;
                        }
                        QuerySpec querySpec = GetQuerySpec(request, periodSpan,
                            graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, monitoringProfile, nodePath, perfIndicator);
                        querySpecs.Add(querySpec);
                        break;                       
                    }
                     else
                     {
                         QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, monitoringProfile, nodePath, monitoringProfile.MonitoringSettings[perfIndex].Name);
                         querySpecs.Add(querySpec);
                         break;
                     }
                  }
            }
        }

        // No requested name matched a monitoring setting, so there is nothing to query.
        if (querySpecs.Count == 0)
        { 
            throw new SSCWebException(Resources.Messages.Text_TreeNode_Not_Find);
        }
       
        // All queries are sent together, and the returned series are matched back to charts by
        // Indicator name.
        dataSeries = sysmonPfmManager.GetDataFromSysmonPfm(querySpecs.ToArray());
    }

    /// <summary>
    /// Each query covers one node path, one indicator and one statistic over the given period.
    /// </summary>
    private QuerySpec GetQuerySpec(System.Collections.Specialized.NameValueCollection request, TimeSpan periodSpan, int graphMode, string autoPlotInterval, TimeSpan plotSpan, string selectStatInfoIndex, MonitoringProfile monitoringProfile,string nodePath, string perfIndicator)
    {
        QuerySpec querySpec = new QuerySpec();
        querySpec.Period = periodSpan;
        querySpec.Type = MonitorType.Node;
        // 指定资源池
        querySpec.PVMNodePaths = new string[] { nodePath };
        querySpec.Indicators = new string[] { perfIndicator };
        // A fixed plot interval is used unless autoPlotInterval is "true". In that case the
        // interval is derived from the query and the profile.
        querySpec.Interval = (autoPlotInterval != "true") ? plotSpan : SysmonPfmUtility.GetPlotSpan(querySpec, monitoringProfile);
        querySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(selectStatInfoIndex) };

        // 根据模式设定开始时间
        SysmonPfmUtility.InitQueryStartTime(graphMode, querySpec, request["startDateTime"]);
        
        return querySpec;
    }

    private void InitSeries(PerformanceDataSeries dataSeries, Chart chart)
    {
        if (dataSeries == null)
        {
            logger.Debug(" dataSeries is null or empty");
        }

        // 设置数据
        Series series = new Series(dataSeries.PVMNodePath + (chart.Series.Count));
        chart.Series.Add(series);
        // With no data, two points at -1 are placed at the start and the end of the period. The Y
        // axis is fixed to 0–100, so the axis spans the time range while showing no line.
        if (dataSeries.DataList.Length <= 0 && chart.Series.Count > 0)
        {// 没有数据
            DateTime start = dataSeries.StartTime;
            DateTime end = start + dataSeries.Period;
            chart.Series[0].Points.Add(new DataPoint(SysmonPfmUtility.AjustTimeByTimezone(start, Request["timezoneOffset"]).ToOADate(), -1));
            chart.Series[0].Points.Add(new DataPoint(SysmonPfmUtility.AjustTimeByTimezone(end, Request["timezoneOffset"]).ToOADate(), -1));

            chart.ChartAreas[0].AxisY.Maximum = 100;
            chart.ChartAreas[0].AxisY.Minimum = 0;
            return;
        }

        //--------------设定Y轴---------------------

        // 获取数据范围
        LegendData legendData = new LegendData();
        // Computes the data range and scale that the Y axis and legend settings below depend on.
        legendData.Calculate(dataSeries.DataList);

        // 设定Y轴及缩放率
        SysmonPfmUtility.SetVerticalAxis(chart, dataSeries, legendData);

        // 把legend信息更新到Series中
        SysmonPfmUtility.SetLegendData(series, legendData, chart.ChartAreas[0].AxisY.LabelStyle.Format);

        //--------------设定Y轴 END---------------------

        // 设定数据点
        SysmonPfmUtility.MakeSeperateData(dataSeries, series, 1, Request["timezoneOffset"]);

        // 设定样式
        SetSeriesProperty(dataSeries, series, legendData.Scale, chart.ChartAreas[0].AxisY.LabelStyle.Format);

        // 设定X坐标轴范围
        SysmonPfmUtility.AdjustAxisX(dataSeries, chart, Request["timezoneOffset"]);
    }

    private void SetSeriesProperty(PerformanceDataSeries perfSeries, Series series, double scale, string format)
    {
        series.ChartType = SeriesChartType.Line;
        series.XValueType = ChartValueType.Time;
        series.BorderWidth = 2;

        string timeFormat = Resources.Performance.TimeShortFormat;
        // Periods longer than 24 hours use the long time format in tooltips; shorter ones use the
        // short format.
        if (perfSeries.Period.TotalHours > 24)
        {
            timeFormat = Resources.Performance.TimeLongFormat;
        }

        // 可参照http://msdn.microsoft.com/en-us/library/dd4x90yc.aspx
        string description = string.Empty;
        string resourcepoolName = string.Empty;
        if (Request["resourcepoolName"] != null)
        {
            resourcepoolName = Request["resourcepoolName"];
        }
        // #VALX{format} is a Chart keyword that is replaced with the point's X value at render
        // time. The Y value is added per point below.
        description = Resources.Performance.Text_ResourcePool + resourcepoolName + " " + Resources.Performance.Text_Perf + perfSeries.Indicator + " " +
            Resources.Performance.Text_Time + "#VALX{" + timeFormat + "}  " + Resources.Performance.Text_Value;
        for (int i = 0; i < series.Points.Count; i++)
        {
            series.Points[i].ToolTip = description + SysmonPfmUtility.GetDataOutputString(series.Points[i].YValues[0], format);
        }
        series.MarkerSize = 3;
        series.MarkerStyle = MarkerStyle.Circle;
        // #SERIESNAME is a Chart keyword, so a click posts back the name of the series.
        series.PostBackValue = "#SERIESNAME";
    }
}
