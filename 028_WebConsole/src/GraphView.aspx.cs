/*
 * Draws a performance graph or exports the same data as a file, depending on the request's action
 * value. With "show", the posted form feeds GetDataSeries, which builds one query spec per plotted
 * line and fetches every data series in one call. The page then sizes the chart, adds scaled line
 * series, a table legend and threshold bands. Any other action parses the exportParameters query
 * string through the same GetDataSeries path and streams the values as a tab- or comma-separated
 * download. GetDataSeries also fills monitorType, hostName, diskVolumes and lunMonitoringProfile,
 * which later title, legend, series and threshold steps read, so it must run first on every
 * request. In export mode, errors become a JSON body with status 500.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.DataVisualization.Charting;
using System.Xml.Linq;
using System.Text;
using System.Drawing;

using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.ServiceProxy;
using WebConsole.ApplicationService;

using System.Threading;
using ZenvoNor.Model;
using MireZa.Performance;
using MireZa.ServiceProxy.Process;
using ZenvoNor;
using ZenvoNor.ApplicationService;
using WebConsole.Serialize;
using log4net;
using TargetNodeType = ZenvoNor.TargetNodeType;

/// @addtogroup OperatingScreenGroup
/// @{

/// @addtogroup GraphViewScreenGroup
/// @{

/// @file
/// @brief Plotting display ChartForm class, codebehind
public partial class Operating_GraphView : SSCPage
{
	/// <summary>
	/// Keyed by the class name; in this class it is used only to note an empty data series array in
	/// InitSeries and InitLegend.
	/// </summary>
	private static ILog logger = LogManager.GetLogger(typeof(Operating_GraphView).Name);
	#region Page Private member Variable

	/// <summary>
	/// Set by GetDataSeries from the monitorType request value. Performance means one indicator
	/// across many nodes, each line or column being a node; any other value means one host with
	/// many indicators, each line or column being an indicator.
	/// </summary>
	private MonitorType monitorType;
	/// <summary>
	/// Filled only when GetDataSeries reaches the LUN branch; CreateTitle and GetLunPerfName search
	/// it by unique id to append the volume name to an indicator.
	/// </summary>
	private List<DiskVolumeDetail> diskVolumes;
	/// <summary>
	/// Stays null unless LUN lists are requested and disk volumes exist; isLunMonitoringPerformance
	/// receives it, and GetThreshold reads its LUN thresholds only when it is non-null.
	/// </summary>
	private MonitoringProfile lunMonitoringProfile;

	/// <summary>
	/// Carries threshold bounds from GetThreshold to SetThreshold. Visible switches the whole
	/// feature, and each bound has its own flag so that only configured bands are drawn. Values are
	/// in unscaled data units; SetThreshold multiplies them by the series scale.
	/// </summary>
	private class ThresholdDatas
	{
		public bool Visible;
		public bool UpperErrorVisible;
		public bool UpperWarningVisible;
		public bool LowerWarningVisible;
		public bool LowerErrorVisible;
		public float UpperError;
		public float UpperWarning;
		public float LowerWarning;
		public float LowerError;
		/// <summary>
		/// Starts with every flag off and every bound at zero, so a failed or skipped lookup draws
		/// no bands.
		/// </summary>
		public ThresholdDatas()
		{
			UpperError = 0;
			UpperWarning = 0;
			LowerWarning = 0;
			LowerError = 0;
			Visible = false;
			UpperErrorVisible = false;
			UpperWarningVisible = false;
			LowerErrorVisible = false;
			LowerWarningVisible = false;
		}
	}

	/// <summary>
	/// Host name of the display object
	/// </summary>
	private string hostName;

	#endregion

	#region Page Event Handler

	/// <summary>
	/// LOADED event processing
	/// </summary>
	/// <param name="sender">Here there is no event parameter</param>
	/// <param name="e">Here there is no event parameter</param>
	protected void Page_Load(object sender, System.EventArgs e)
	{
		// Request["action"] searches query string, form, cookies and server variables; only the
		// exact value "show" draws, while anything else, including a missing value, takes the
		// export path.
		if ("show" == Request["action"])
		{
			InitGraph();
		}
		else
		{
			// Export mode writes the file straight to the response and ends it, so nothing of the
			// page markup is rendered.
			ExportPerfData();
		}
	}
	/// <summary>
	/// The export parameters arrive as one URL-encoded query string inside the exportParameters
	/// value; parsing it into a collection lets GetDataSeries read the same keys it reads from the
	/// form in draw mode.
	/// </summary>
	private void ExportPerfData()
    {
        List<QuerySpec> querySpecs = null;
        NameValueCollection request = HttpUtility.ParseQueryString(Request["exportParameters"]);
        TimeSpan periodSpan;
        PerformanceDataSeries[] dataSeries;
        GetDataSeries(request, out periodSpan, out querySpecs, out dataSeries);
        // Tab-separated .txt is the default; only filetype "csv" switches to commas and .csv,
        // while "utf8txt" keeps tabs and .txt and only changes the encoding chosen in ExportData.
        string separator = "\t";
        string appendStr = ".txt";
        if ("csv" == request["filetype"])
        {
            separator = ",";
            appendStr = ".csv";
        }
        ExportData(request, querySpecs, dataSeries, separator, appendStr);
    }

    /// <summary>
    /// Pivots the fetched series into a table with one row per local timestamp and one column per
    /// query spec. Each series is matched back to the spec that produced it to find its column.
    /// Values are stored as strings in an array of querySpecs.Count slots, keyed by the formatted
    /// time. For example, with two specs, a point at 10:00:00 from the second spec's series yields
    /// the row [null, "5"] until the first series fills slot 0. The rows are then written under a
    /// description line and a title line.
    /// </summary>
    private void ExportData(NameValueCollection request, List<QuerySpec> querySpecs, PerformanceDataSeries[] dataSeries, string separator, string appendStr)
    {
        //Define hashtable veariable for file content
        Hashtable dataTable = new Hashtable();

        //Colculate the sum of queryspecs
        int queryspecsSum = querySpecs.Count;

        //Define the array for x axis
        List<DateTime> dateTimeArray = new List<DateTime>();

        //compose the perf date of node and perfInfo
        if (monitorType == MonitorType.Performance)
        {
            //traverse the dataseries array of node
            foreach (PerformanceDataSeries ds in dataSeries)
            {
                //Fix the index of the dataList for perftimeseries
                int index = 0;
                // In Performance mode every spec carries the same indicator, so the node path
                // alone identifies the column.
                for (; index < querySpecs.Count; index++)
                {
                    // Each spec is built with exactly one node path, so its first entry is the one
                    // to compare.
                    if (ds.PVMNodePath == querySpecs[index].PVMNodePaths[0])
                    {
                        break;
                    }
                }
                //treverse the DataList of perftimeseries
                foreach (PerformanceData pd in ds.DataList)
                {
                    //make the default timezone time as key in the hashtable
                    string key = pd.Time.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");

                    //hashtable have the key
                    if (dataTable.ContainsKey(key))
                    {
                        // Keys have one-second resolution, so points of different series with the
                        // same second share a row; a second point of the same series within that
                        // second overwrites the earlier value.
                        string[] tableValue = (string[])dataTable[key];

                        //this hashtable have the value of this perfdata
                        tableValue[index] = pd.Value.ToString();
                        dataTable[key] = tableValue;
                    }
                    //hashtable havenot the key
                    else
                    {
                        // Slots of series without a point at this time remain null. The time goes
                        // into dateTimeArray only here, on first sight of the key, so the sorted
                        // list holds each row time once.
                        string[] tableValue = new string[queryspecsSum];
                        //make the value of this perf data as value of key
                        tableValue[index] = pd.Value.ToString();
                        //add the key and value for hashtable
                        dataTable.Add(key, tableValue);

                        //add time to the dateTimeArray for x axis sort
                        dateTimeArray.Add(pd.Time.ToLocalTime());
                    }
                }
            }
        }
        else//compose the perf date of the perftimeserise array
        {
            //treverse the perftimeserise array
            foreach (PerformanceDataSeries ds in dataSeries)
            {
                //Fix the index of the dataList for perftimeseries
                int index = 0;
                // Outside Performance mode one node path can carry several indicators, so both the
                // indicator and the path must match to pick the column.
                for (; index < querySpecs.Count; index++)
                {
                    //find the perftimeserise in the querySpec
                    if (ds.Indicator == querySpecs[index].Indicators[0] && ds.PVMNodePath == querySpecs[index].PVMNodePaths[0])
                    {
                        break;
                    }
                }
                //treverse the DataList of perftimeseries
                foreach (PerformanceData pd in ds.DataList)
                {
                    //make the default timezone time as key in the hashtable
                    string key = pd.Time.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");

                    //hashtable have the key
                    if (dataTable.ContainsKey(key))
                    {
                        string[] tableValue = (string[])dataTable[key];

                        //this hashtable have the value of this perfdata
                        tableValue[index] = pd.Value.ToString();
                        dataTable[key] = tableValue;
                    }
                    //hashtable havenot the key
                    else
                    {
                        // Same new-row handling as the Performance branch: one array slot per
                        // spec, and the time is recorded once for sorting.
                        string[] tableValue = new string[queryspecsSum];
                        //make the value of this perf data as value of key
                        tableValue[index] = pd.Value.ToString();
                        //add the key and value for hashtable
                        dataTable.Add(key, tableValue);

                        //add time to the dateTimeArray for x axis sort
                        dateTimeArray.Add(pd.Time.ToLocalTime());
                    }
                }
            }
        }
        
        //sort the datetime array about x axis
        dateTimeArray.Sort();
        
        //compose the resault
        StringBuilder builder = new StringBuilder();
        // The call order fixes the file layout: the description line first, then the column
        // titles, then the data rows in ascending time order.
        CreateDescription(request, builder, querySpecs, separator);
        CreateTitle(request, builder, querySpecs, separator);
        SysmonPfmUtility.CreatePerfData(builder, dataTable, dateTimeArray, separator);
        string resault = builder.ToString();

        // b holds the encoded body; the chosen encoding also sets the response's ContentEncoding
        // so headers and bytes agree.
        byte[] b = null;
        //file type is utf-8 output as utf-8
        if ("utf8txt" == request["filetype"])
        {
            // For "utf8txt" the body is UTF-8 preceded by the three-byte UTF-8 byte order mark,
            // which is why Content-Length adds 3 to the body length.
            b = System.Text.Encoding.UTF8.GetBytes(resault);
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(new byte[] { 0xEF, 0xBB, 0xBF });
            Response.AppendHeader("Content-Length", (b.Length + 3).ToString());
        }
        // else output in the system default encoding
        else
        {
            // Every other filetype is encoded with the server's default encoding and sent without
            // a byte order mark.
            b = System.Text.Encoding.Default.GetBytes(resault);
            Response.ContentEncoding = System.Text.Encoding.Default;
            Response.AppendHeader("Content-Length", b.Length.ToString());
        }
        Response.ContentType = "application/x-download";
        // The file name is built from the specs and the raw period values, then given the .txt or
        // .csv extension chosen in ExportPerfData.
        Response.AppendHeader("Content-Disposition", "attachment;filename=" + SysmonPfmUtility.GetFileName(querySpecs, request["period"], request["periodUnit"]) + appendStr);

        Response.BinaryWrite(b);
        // Response.End ends the request by raising ThreadAbortException; Page_Error returns early
        // on that exception so a finished download is not reported as an error.
        Response.End();
    }

    /// <summary>
    /// Builds the header row: a time label, then one cell per spec in the same order as the data
    /// columns written by ExportData.
    /// </summary>
    private void CreateTitle(NameValueCollection request, StringBuilder builder, List<QuerySpec> querySpecs, string separator)
    {
        ArrayList rows = new ArrayList();
        rows.Add(Resources.Performance.Text_TitleTime);
        foreach (QuerySpec spec in querySpecs)
        {
            // Performance graph
            if (MonitorType.Performance == monitorType)
            {
                // Group paths are trimmed of outer backslashes and cut after the first inner one
                // before lookup; for "\A\B\C\" the lookup path is "B\C". If no category or model
                // matches, the title cell stays empty.
                string pvmNodePath = string.Empty;
                if (request["monitorType"] == "groupnode")
                {
                    string tempPath = spec.PVMNodePaths[0].Trim(new char[] { '\\' });
                    string path = tempPath.Substring(tempPath.IndexOf('\\') + 1);
                    IGroupManager mgr = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                    ServerGroup parent = mgr.GetCategoryOrModelByPath(path);
                    if (parent != null)
                    {
                        pvmNodePath = parent.Name;
                    }
                }
                else
                {
                    // For server paths the title is the last backslash segment; "Server:\x\host1"
                    // gives "host1".
                    string[] hostNames = spec.PVMNodePaths[0].Split('\\');
                    pvmNodePath = hostNames[hostNames.Length - 1];
                }
                rows.Add(pvmNodePath);
            }
            // Perftimeseries graph
            else
            {
                string indicator = spec.Indicators[0];
                bool isLunPerformance = SysmonPfmUtility.isLunMonitoringPerformance(indicator, lunMonitoringProfile);
                if (isLunPerformance)
                {
                        string[] paths = spec.PVMNodePaths[0].Split('\\');
                        string uniqueId = paths[paths.Length - 1];
                        foreach (DiskVolumeDetail diskVolume in diskVolumes)
                        {
                            if (diskVolume.UniqueId == uniqueId)
                            {
                                indicator = indicator + "\\" + uniqueId + "(" + diskVolume.Name + ")";
                                break;
                            }
                        }
                }
                rows.Add(indicator);
            }
        }
        // All cells go out as a single line joined by the separator chosen in ExportPerfData.
        SysmonPfmUtility.WriteLine(builder, separator, rows.ToArray());
    }

    /// <summary>
    /// Writes one single-cell line describing the export. Its time range and statistic are taken
    /// from the first spec, which stands for all, because every spec is built from the same period,
    /// start and statInfo inputs.
    /// </summary>
    private void CreateDescription(NameValueCollection request, StringBuilder builder, List<QuerySpec> querySpecs, string separator)
    {
        string periodStart = querySpecs[0].StartTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
        // The end is the start plus the spec's period, converted to local time; a 09:00 start with
        // a one-hour period prints 10:00:00.
        string periodEnd = (querySpecs[0].StartTime + querySpecs[0].Period).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
        // The raw period number from the request is followed by its unit text, as in "24" plus the
        // converted hour label.
        string period = Resources.Performance.Text_Period + ":" + periodStart + " - " + periodEnd + "  " + request["period"] + SysmonPfmUtility.GetPeriodUnit(request["periodUnit"]);

        String row = null;
        if (monitorType == MonitorType.Performance)
        {
            // Performance exports share one indicator, so it goes into the description; one-host
            // exports name the host instead, and their indicators go in the title row.
            string perfInfo = querySpecs[0].Indicators[0];
            row = period + "  " + Resources.Performance.Text_PerformanceInfo + ":" + perfInfo + "  " + Resources.Performance.Text_Statistics + ":" + SysmonPfmUtility.ConvertStatisticToStr(querySpecs[0].Statistics[0]);
        }
        else
        {
            row = period + "  " + Resources.Performance.Text_Node + hostName + "  " + Resources.Performance.Text_Statistics + ":" + SysmonPfmUtility.ConvertStatisticToStr(querySpecs[0].Statistics[0]);
        }
        ArrayList rows = new ArrayList();
        rows.Add(row);
        SysmonPfmUtility.WriteLine(builder, separator, rows.ToArray());
    }

	/// <summary>
	/// Draw requests use the base page's error handling; export requests are answered with a JSON
	/// array of client exceptions so the caller can read the error instead of a file.
	/// </summary>
	protected void Page_Error(object sender, EventArgs e)
	{
		if ("show".Equals(Request["action"]))
		{
			base.Page_Error(sender, e);
		}
		else
		{
			Exception ex = Server.GetLastError();
			// With no recorded error there is nothing to report.
			if (ex == null)
			{
				return;
			}
			else if (ex is ThreadAbortException)
			{
				return;
			}
			// The error is converted and pushed to the shared handler, and the server error is
			// cleared so the default error page does not replace this reply.
			SSCException ex1 = SSCUtility.ConvertToClientException(ex);
			SSCExceptionHandler.GetInstance().Push(ex1);
			Server.ClearError();

			SSCException[] ex2 = SSCExceptionHandler.GetInstance().ToArray();
			SSCException[] exArray = new SSCException[2];
			// The reply holds the handler's first entry, plus a second entry carrying the inner
			// exception's message when there is one.
			if (ex2[0].InnerException != null)
			{
				exArray = new SSCException[2];
				exArray[1] = new SSCException(ex2[0].InnerException.Message);
			}
			else
			{
				exArray = new SSCException[1];
			}
			exArray[0] = ex2[0];

			// Clearing the shared handler stops these entries from showing up in a later error
			// reply.
			SSCExceptionHandler.GetInstance().Clear();

			// The JSON body goes out with status 500 and UTF-8 encoding, and the response is ended
			// so no page markup follows.
			string backValue = JsonSerializer.GetInstance().ToJson(exArray);
			HttpContext.Current.Response.StatusCode = 500;
			HttpContext.Current.Response.ContentType = "text/html";
			HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.UTF8;
			HttpContext.Current.Response.Write(backValue);
			HttpContext.Current.Response.End();
		}
	}

	#endregion

	#region Private Method

	/// <summary>
	/// Graph draw
	/// </summary>
	protected void InitGraph()
	{
		// Draw mode takes its query parameters from the posted form; the later helpers read
		// Request directly, and that lookup also covers the form.
		List<QuerySpec> querySpecs = null;
		NameValueCollection request = Request.Form;
		TimeSpan periodSpan;
		PerformanceDataSeries[] dataSeries;
		GetDataSeries(request, out periodSpan, out querySpecs, out dataSeries);
		// Adjusting the horizontal axis
		SysmonPfmUtility.SetHorizontalAxis(chart, periodSpan);
		// Adjusting the vertical axis
		SetVerticalAxis();

		#region Setting the size of the graph control

		// The plot itself is kept at 450 pixels, and each series adds a legend row. A row is 16
		// pixels, or 15 pixels per line when the indicator has 27 or more characters; the line
		// count is the length divided by 27, plus one. A 60-character indicator adds 15 × 3 = 45,
		// and a 10-character one adds 16.
		int height = 450;
		// Based on the number of charts to be drawn, the height of the graph is determined
		foreach (PerformanceDataSeries ds in dataSeries)
		{
				int fontSize = 16;
				int lenindex = 0;
				if ((lenindex = ds.Indicator.Length / 27) > 0)
				{
					fontSize = 15;
				}

				height += fontSize * (lenindex + 1);
		}

		// A fixed 30 pixels of margin is added; with the two series above the total is 450 + 45 +
		// 16 + 30 = 541.
		height += 20;
		height+= 10;

		// graphWidth is parsed as a double and truncated, so "812.6" gives 812; a missing or
		// unparsable value keeps 700, and anything narrower is raised to 700.
		int width = 700;
		try
		{
			width = (int)double.Parse(Request["graphWidth"]);
		}
		catch{}
		if (width < 700)
		{
			width = 700;
		}
		chart.Width = width;
		chart.Height = height;
		#endregion

		#region Setting the display contents of the chart

		// The customize handler is attached before the chart renders so it can adjust the chart at
		// render time.
		chart.Customize += new EventHandler(SysmonPfmUtility.Chart_Customize);

		// Chart Series display
		double thresholdScale = InitSeries(request, dataSeries);

		// Legend display
		InitLegend(dataSeries);

		//threshold
		SetThreshold(GetThreshold(), thresholdScale);

		// Calculate the ratio to be occupied by the chart according to the height of the control
		float chartAreaRatio = 450.0f / height * 100;

		// Position of the chart area
		chart.ChartAreas["ChartArea"].Position.Y = 0;
		// The chart area takes the share of the control height that keeps the plot at 450 pixels;
		// with a height of 541 that is 450 / 541 × 100 ≈ 83.2 percent, and the legend gets the
		// rest.
		chart.ChartAreas["ChartArea"].Position.Height = chartAreaRatio;
		chart.ChartAreas["ChartArea"].Position.Width = 100;
		chart.ChartAreas["ChartArea"].Position.X = 0;

		// Position of the chart itself frame
		chart.ChartAreas["ChartArea"].InnerPlotPosition.X = 7;
		// Inner plot positions are percentages of the chart area, leaving 7 percent at the left
		// for axis labels.
		chart.ChartAreas["ChartArea"].InnerPlotPosition.Width = 90;
		chart.ChartAreas["ChartArea"].InnerPlotPosition.Y = 2;
		chart.ChartAreas["ChartArea"].InnerPlotPosition.Height = 80;

		// Position of the legend
		chart.Legends[0].Position.Y = chartAreaRatio;
		// The legend fills the space under the chart area.
		chart.Legends[0].Position.Height = 100 - chartAreaRatio;
		// The legend is kept 650 pixels wide and centred, both expressed as percentages of the
		// control width; at 1000 pixels that is a 65 percent width starting at 17.5 percent.
		chart.Legends[0].Position.Width = 650f / width * 100;
		chart.Legends[0].Position.X = (width - 650f) / 2f / width * 100;

		#endregion
	}

	/// <summary>
	/// Builds one QuerySpec per line to plot according to the display mode, then fetches every
	/// series in one call. It also sets monitorType, hostName, diskVolumes and lunMonitoringProfile
	/// for the later steps, and returns the period span that sizes the horizontal axis.
	/// </summary>
	private void GetDataSeries(NameValueCollection request, out TimeSpan periodSpan, out List<QuerySpec> querySpecs, out PerformanceDataSeries[] dataSeries)
	{
		// The perfInfo indicator is used only in Performance mode, where every node is queried for
		// this single indicator.
		string indicator = request["perfInfo"];
		// Range of time to display on the graph is set as a fixed period or specify the start and end times
		int graphMode = int.Parse(request["graphMode"]);

		// Whether to automatically adjust the plotting interval
		string isAutoPlotInterval = request["autoPlotInterval"];
		// plotSpan stays MinValue when plotting is automatic; every spec then takes GetPlotSpan
		// instead, so MinValue never reaches a spec.
		string plotInterval = request["plotInterval"];
		TimeSpan plotSpan = TimeSpan.MinValue;
		// When the plotting interval is specified
		if ("true" != isAutoPlotInterval)
		{
			plotSpan = SysmonPfmUtility.GetIntervalTimeSpan(plotInterval);
		}

		// With an explicit end time, start and end arrive as millisecond counts and are converted
		// to ticks; a start of 0 and an end of 3,600,000 give a one-hour span.
		if (1 == int.Parse(request["isSpecifiedEndTime"]))
		{
			periodSpan = new TimeSpan(long.Parse(request["endDateTime"]) * TimeSpan.TicksPerMillisecond) - new TimeSpan(long.Parse(request["startDateTime"]) * TimeSpan.TicksPerMillisecond);
		}
		else
		{
			// From the input period to calculate the TimeSpan
			string period = request["period"];
			// Without an end time the span comes from the period value and its unit.
			string periodUnit = request["periodUnit"];
			periodSpan = SysmonPfmUtility.GetPeriodTimeSpan(period, periodUnit);
		}

		// Display mode
		monitorType = SysmonPfmUtility.GetMonitorType(request["monitorType"]);

		// Each spec is filled in the same order as the lines on the graph and the columns of an
		// export.
		querySpecs = new List<QuerySpec>();
		// IDs of the target hosts
		Guid[] hostIds = SSCUtility.StringToGuidArray(request["hostid"]);

		// statistic
		string statInfo = request["statInfo"];

		// Each connection replaces the previous one, so the final fetch goes through whichever
		// connection was made last.
		ISysmonPfmManager mgr = null;
		dataSeries = null;
		// For one host to cope with the time-series performance
		if (MonitorType.Performance == monitorType)
		{
			// Failures for single hosts or groups are counted and skipped; only when every attempt
			// fails is the last exception rethrown. With three hosts and one failure, two specs
			// are queried.
			int errorCount = 0;
			Exception ex = null;
			// "node" mode makes one spec per host id, each with a "Server:" machine path and that
			// host's own profile.
			if(request["monitorType"] == "node")
			{
				for (int i = 0; i < hostIds.Length; i++)
				{
					QuerySpec querySpec = new QuerySpec();
					querySpec.Period = periodSpan;
					querySpec.Type = monitorType;
					try
					{
						MonitoringProfile MonitorProfile = SysmonPfmUtility.GetMonitoringProfile(hostIds[i]);
						mgr = SysmonPfmUtility.ConnectSysmonPfm(MonitorProfile);
						querySpec.Indicators = new string[] { indicator };
						querySpec.Interval = "true" == isAutoPlotInterval ? SysmonPfmUtility.GetPlotSpan(querySpec, MonitorProfile) : plotSpan;
						querySpec.PVMNodePaths = new string[] { "Server:" + SysmonPfmUtility.GetMachinePath(hostIds[i], MonitorProfile) };
						querySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(statInfo) };

						SysmonPfmUtility.InitQueryStartTime(graphMode, querySpec, request["startDateTime"]);
						querySpecs.Add(querySpec);
					}
					catch (Exception exn)
					{
						errorCount++;
						ex = exn;
					}
				}
				// Every host failed, so there is nothing to plot.
				if (errorCount == hostIds.Length)
				{
					throw ex;
				}
			}
			else if(request["monitorType"] == "groupnode")
			{
				// "groupnode" mode makes one spec per subgroup of the given group, each with a
				// "Group:" path and the profile of that model.
				IGroupManager groupMgr = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
				// Obtain the sub groups of the specified group
				ServerGroupCollection groups = groupMgr.EnumerateSubGroup(SSCUtility.StringToGuid(request["groupid"]));
				//Default model displays at the last
				SysmonPfmUtility.SortDefaultModelToTail(groups);
				// Sorting first puts the default model last, both as a line and as an export
				// column.
				for (int i = 0; i < groups.Count; i++)
				{
					QuerySpec querySpec = new QuerySpec();
					querySpec.Period = periodSpan;
					querySpec.Type = monitorType;
					try
					{
						MonitoringProfile MonitorProfile = SysmonPfmUtility.GetMonitoringProfileByModel(groups[i].Identifier);
						mgr = SysmonPfmUtility.ConnectSysmonPfm(MonitorProfile);
						querySpec.Indicators = new string[] { indicator };
						querySpec.Interval = "true" == isAutoPlotInterval ? SysmonPfmUtility.GetPlotSpan(querySpec, MonitorProfile) : plotSpan;
						querySpec.PVMNodePaths = new string[] { "Group:" + SysmonPfmUtility.GetGroupPath(groups[i], MonitorProfile) };
						querySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(statInfo) };

						SysmonPfmUtility.InitQueryStartTime(graphMode, querySpec, request["startDateTime"]);
						querySpecs.Add(querySpec);
					}
					catch (Exception exn)
					{
						errorCount++;
						ex = exn;
					}
				}
				if (errorCount == groups.Count)
				{
					throw ex;
				}
			}
			else if(request["monitorType"] == "drilldown")
			{
				// "drilldown" mode needs an explicit list of host ids to show, and an empty list
				// is reported to the user.
				string[] hostList = SSCUtility.StringSplit(request["hostList"]);
				if (hostList == null || hostList.Length == 0)
				{
					throw new SSCWebException(Resources.Messages.Text_ErrorMessage_NoDisplayObject);
				}
				//Obtain the information of all servers
				IGroupManager groupMgr = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
				// Only hosts of groupid whose detail names the modelid group and whose id string
				// appears in hostList are drilled into.
				Dictionary<ServerDefinition, MachineDetail> hostDetails = groupMgr.EnumerateHostDetailByGroupId(SSCUtility.StringToGuid(request["groupid"]));
				ServerGroup model = groupMgr.QueryGroupById(SSCUtility.StringToGuid(request["modelid"]));
				List<Guid> drillDownList = new List<Guid>();
				//Object specification of the drill-down
				List<string> displayHosts = new List<string>(hostList);
				//Select the server to be drill-down
				foreach (ServerDefinition host in hostDetails.Keys)
				{
					MachineDetail detail = hostDetails[host];
					// Hosts without detail cannot be matched to the model and are skipped.
					if (detail == null)
					{
						continue;
					}
					if (detail.ServerGroupId == model.Identifier 
						&& displayHosts.Contains(SSCUtility.GuidToString(host.Identifier)))
					{
						drillDownList.Add(host.Identifier);
					}
				}
				foreach (Guid hostId in drillDownList)
				{
					QuerySpec querySpec = new QuerySpec();
					querySpec.Period = periodSpan;
					querySpec.Type = monitorType;
					try
					{
						// Every drill-down spec uses the profile of the selected model, and only
						// in this branch is the indicator URL-decoded.
						MonitoringProfile MonitorProfile = SysmonPfmUtility.GetMonitoringProfileByModel(SSCUtility.StringToGuid(request["modelid"]));
						mgr = SysmonPfmUtility.ConnectSysmonPfm(MonitorProfile);
						querySpec.Indicators = new string[] { System.Web.HttpUtility.UrlDecode(indicator) };
						querySpec.Interval = "true" == isAutoPlotInterval ? SysmonPfmUtility.GetPlotSpan(querySpec, MonitorProfile) : plotSpan;
						querySpec.PVMNodePaths = new string[] { "Server:" + SysmonPfmUtility.GetMachinePath(hostId, MonitorProfile) };
						querySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(statInfo) };

						SysmonPfmUtility.InitQueryStartTime(graphMode, querySpec, request["startDateTime"]);
						querySpecs.Add(querySpec);
					}
					catch (Exception exn)
					{
						errorCount++;
						ex = exn;
					}
				}
				if (errorCount == drillDownList.Count)
				{
					throw ex;
				}
			}
			// One request returns the data series for all specs built above.
			dataSeries = mgr.GetDataFromSysmonPfm(querySpecs.ToArray());
		}
		// Time-series performance such as a file system
		else
		{
			// One-host mode always uses the first host id; its name is kept for the legend,
			// tooltips and export description.
			IGroupManager groupMgr = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
			hostName = groupMgr.QueryServerDefinitionById(hostIds[0]).HostName;
			string[] machinePerfIndicatorArray = SSCUtility.StringSplit(request["machinePerfIndicatorList"]);
			string[] hostList = SSCUtility.StringSplit(request["hostList"]);
			bool isParam = false;
			// Machine indicators follow the profile's settings order, not the request order, and
			// requested names missing from the profile are ignored.
			if (hostList != null && hostList.Length > 0 && machinePerfIndicatorArray != null && machinePerfIndicatorArray.Length > 0)
			{
				List<string> machinePerfIndicatorList = new List<string>(machinePerfIndicatorArray);
				MonitoringProfile MonitorProfile = SysmonPfmUtility.GetMonitoringProfile(hostIds[0]);
				mgr = SysmonPfmUtility.ConnectSysmonPfm(MonitorProfile);
				string pvmPath = "Server:" + SysmonPfmUtility.GetMachinePath(hostIds[0], MonitorProfile);
				
				for (int i = 0; i < MonitorProfile.MonitoringSettings.Length; i++)
				{
					if (machinePerfIndicatorList.Contains(MonitorProfile.MonitoringSettings[i].Name))
					{
						QuerySpec querySpec = new QuerySpec();
						querySpec.Period = periodSpan;
						querySpec.Type = monitorType;
						querySpec.PVMNodePaths = new string[] { pvmPath };
						querySpec.Indicators = new string[] { MonitorProfile.MonitoringSettings[i].Name };
						querySpec.Interval = "true" == isAutoPlotInterval ? SysmonPfmUtility.GetPlotSpan(querySpec, MonitorProfile) : plotSpan;
						querySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(statInfo) };

						SysmonPfmUtility.InitQueryStartTime(graphMode, querySpec, request["startDateTime"]);
						querySpecs.Add(querySpec);
					}
				}
			}
			else
			{
				// Marks that no machine indicators were requested, so the error below can tell an
				// empty request from one that matched nothing.
				isParam = true;
			}
			
			// LUN specs are made for each disk volume whose "uniqueId(name)" text is in lunList,
			// crossed with each LUN profile setting named in lunPerfIndicatorList, in volume order
			// then setting order.
			string[] lunPerfIndicatorArray = SSCUtility.StringSplit(request["lunPerfIndicatorList"]);
			string[] lunList = SSCUtility.StringSplit(request["lunList"]);
			bool isLunPramError = false;
			if (lunList != null && lunList.Length > 0 && lunPerfIndicatorArray != null && lunPerfIndicatorArray.Length > 0)
			{
				List<string> lunNamelist = new List<string>(lunList);
				List<string> lunPerfIndicatorList = new List<string>(lunPerfIndicatorArray);
				diskVolumes = SysmonPfmUtility.EnumerateDiskVolumeDetailByServerDefinitionId(hostIds[0]);
				if (diskVolumes != null && diskVolumes.Count > 0)
				{
					lunMonitoringProfile = SysmonPfmUtility.GetiStorageMonitoringProfile();
					if (lunMonitoringProfile != null && lunMonitoringProfile.MonitoringSettings != null && lunMonitoringProfile.MonitoringSettings.Length > 0)
					{
						foreach (DiskVolumeDetail diskVolume in diskVolumes)
						{
							if (lunNamelist.Contains(diskVolume.UniqueId + "(" + diskVolume.Name + ")"))
							{
								foreach (MonitoringSetting setting in lunMonitoringProfile.MonitoringSettings)
								{
									if (lunPerfIndicatorList.Contains(setting.Name))
									{
										QuerySpec lunquerySpec = new QuerySpec();
										lunquerySpec.Period = periodSpan;
										lunquerySpec.Type = monitorType;
										// The connection is remade for every LUN spec, so when any
										// LUN spec exists the final fetch goes through the LUN
										// profile's connection.
										mgr = SysmonPfmUtility.ConnectSysmonPfm(lunMonitoringProfile);
										lunquerySpec.Indicators = new string[] { setting.Name };
										lunquerySpec.Interval = "true" == isAutoPlotInterval ? SysmonPfmUtility.GetPlotSpan(lunquerySpec, lunMonitoringProfile) : plotSpan;
										lunquerySpec.PVMNodePaths = new string[] { "DiskVolume:" + SysmonPfmUtility.GetDiskVolumePath(diskVolume, lunMonitoringProfile) };
										lunquerySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(statInfo) };

										SysmonPfmUtility.InitQueryStartTime(graphMode, lunquerySpec, request["startDateTime"]);
										querySpecs.Add(lunquerySpec);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				isLunPramError = true;
			}
			// Both lists missing gives the no-display-object message; lists given but nothing
			// matched gives the not-found message.
			if (isParam && isLunPramError)
			{
                throw new SSCWebException(Resources.Messages.Text_ErrorMessage_NoDisplayObject);
			}
			if (querySpecs.Count == 0)
			{
				throw new SSCWebException(Resources.Messages.Text_TreeNode_Not_Find);
			}
			dataSeries = mgr.GetDataFromSysmonPfm(querySpecs.ToArray());
		}

	}

	/// <summary>
	/// According to the data to be plotted, it sets the display range of the vertical axis of the chart
	/// </summary>
	private void SetVerticalAxis()
	{
		// The axis runs from 0 to 100 unless manual limits are posted.
		double axisYMaximum = 100;
		double axisYMinimum = 0;

		//when set manual upper limit and lower limit
		string manpraram1 = Request["manualUpperLimit"];
		string manpraram2 = Request["manualLowerLimit"];
		string dec = SysmonPfmUtility.GetDecimalFormat();
		string patternwiouth = "#,##0." + dec;
		if (manpraram1 != null)
		{
			// Manual limits are rounded by formatting with "#,##0." plus the configured decimals
			// and parsing back under the same culture; with two decimals 12.345 becomes 12.35.
			axisYMaximum = double.Parse(string.Format("{0:" + patternwiouth + "}", double.Parse(manpraram1)));
		}
		if (manpraram2 != null)
		{
			axisYMinimum = double.Parse(string.Format("{0:" + patternwiouth + "}", double.Parse(manpraram2)));
		}
		// The limits and label format are set before InitSeries and SetThreshold, which read the
		// label format for legend values and tooltips and the limits for band positions.
		chart.ChartAreas["ChartArea"].AxisY.Maximum = axisYMaximum;
		chart.ChartAreas["ChartArea"].AxisY.Minimum = axisYMinimum;
		//LabelStyle Format
		chart.ChartAreas[0].AxisY.LabelStyle.Format = SysmonPfmUtility.GetAxisYFormat(axisYMaximum, axisYMinimum);

		// GridDisplaying custom attributes
		chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.FromArgb(192, 192, 192);
		chart.ChartAreas[0].AxisY.LabelStyle.Font = new Font("Arial", 9f);
	}

	/// <summary>
	/// Displaying the data series in the chart
	/// </summary>
	/// <param name="request">HttpRequest resource</param>
	/// <param name="dataSeries">Historical Performance Data series</param>
	private double InitSeries(NameValueCollection request, PerformanceDataSeries[] dataSeries)
	{
		// The returned scale is what threshold bands are multiplied by; 0 means no series had
		// data, and SetThreshold then draws nothing.
		double threshodScale = 0;
		if (dataSeries == null || dataSeries.Length < 1)
		{
			logger.Debug(" dataSeries is null or empty");
			return threshodScale;
		}
		
		// Clears the chart all the charts to show
		chart.Series.Clear();
		
		// Scale Same
		double scale = 1;

		List<ScaleSettingData> scaleSettingDatas = new List<ScaleSettingData>();
		scaleSettingDatas = GetScaleSettingData();
		// In Performance mode every line shares one scale, so values stay comparable; a manual
		// entry whose title equals perfInfo with AutoScale off replaces it, and the last such
		// entry wins.
		if (monitorType == MonitorType.Performance)
		{
			// Calculate the same scale for performance information
			scale = SysmonPfmUtility.GetSameScale(dataSeries);
			foreach (ScaleSettingData data in scaleSettingDatas)
			{
				string name = request["perfInfo"];
				if (name == data.PerTitle && !data.AutoScale)
				{
					scale = data.ScaleValue;
				}
			}
		}

		// Stays true only when every series has an empty data list.
		bool isNodata = true;
		foreach (PerformanceDataSeries perfSeries in dataSeries)
		{
			// Fix Value
			Series series = new Series(perfSeries.PVMNodePath + chart.Series.Count);
			
			// Composition Legendary
			string modelName= string.Empty;
            // The series name is its node path plus the current series count, so repeated paths
            // still get distinct names; in groupnode mode the legend shows the model found by the
            // same path cutting as CreateTitle.
            if (Request["monitorType"] == "groupnode")
            {
                string tempPath = perfSeries.PVMNodePath.Trim(new char[] { '\\' });
                string path = tempPath.Substring(tempPath.IndexOf('\\') + 1);
                IGroupManager mgr = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                ServerGroup group = mgr.GetCategoryOrModelByPath(path);
                if (group != null)
                {
                    modelName = group.Name;
                }
            }
			// One-host lines are labelled by indicator, with LUN indicators extended by their
			// volume; node lines are labelled by group name or by the last path segment.
			if (monitorType != MonitorType.Performance)
			{
				string performanceName = perfSeries.Indicator;
				bool isLunPerformance = SysmonPfmUtility.isLunMonitoringPerformance(performanceName, lunMonitoringProfile);
				if (isLunPerformance)
				{
					performanceName = GetLunPerfName(perfSeries);
				}
				series.LegendText = performanceName;
			}
			else
			{	if (Request["monitorType"] == "groupnode")
				{
					series.LegendText = modelName;
				}
                else
                {
				    // With no backslash LastIndexOf gives -1 and the whole path is used.
				    string ip=perfSeries.PVMNodePath.Substring(perfSeries.PVMNodePath.LastIndexOf('\\')+1);
				    series.LegendText = ip;
                }
			}

			// Series without data are still added so they keep a legend row.
			chart.Series.Add(series);
			
			// If there is data only
			if (perfSeries.DataList.Length > 0)
			{
				// Legend statistics are set before the points are built, and series properties are
				// set after, because the tooltip loop in SetSeriesProperty walks the points that
				// MakeSeperateData adds.
				isNodata = false;
				LegendData legendData = new LegendData();
				// Legendary calculated
				legendData.Calculate(perfSeries.DataList);

				// One-host lines keep the scale found by LegendData unless a manual entry for
				// their own indicator overrides it; the last matching entry wins.
				if (monitorType == MonitorType.Performance)
				{
					legendData.Scale = scale;
				}
				else
				{
					foreach (ScaleSettingData data in scaleSettingDatas)
					{
						if (perfSeries.Indicator == data.PerTitle && !data.AutoScale)
						{
							legendData.Scale = data.ScaleValue;
						}
					}
				}
				// In node and groupnode modes the threshold scale is that of the last series with
				// data; in perfInfo mode only the series whose indicator equals thresholdValue
				// sets it.
				if (Request["monitorType"] == "node" || Request["monitorType"] == "groupnode")
				{
					threshodScale = legendData.Scale;
				}
				else if (Request["monitorType"] == "perfInfo" && perfSeries.Indicator == Request["thresholdValue"])
				{
					threshodScale = legendData.Scale; 
				}

				// Set up legendary
				SetLegendData(series, legendData);
				// Graph display data set
				SysmonPfmUtility.MakeSeperateData(perfSeries, series, legendData.Scale, Request["timezoneOffset"]);
				// Change the performance settings
				SetSeriesProperty(perfSeries, series, legendData.Scale, modelName);
			}
		}

		// The horizontal axis is adjusted from the first series, as every spec shares the same
		// period.
		SysmonPfmUtility.AdjustAxisX(dataSeries[0], chart, Request["timezoneOffset"]);
		
		// When no series has data, two points at y = -1, at the period's start and end, keep the
		// time axis spanning the requested period; with the default 0 minimum they fall below the
		// plot.
		if (isNodata && chart.Series.Count > 0)
		{
			DateTime start = dataSeries[0].StartTime;
			DateTime end = start + dataSeries[0].Period;

			chart.Series[0].Points.Add(new DataPoint(SysmonPfmUtility.AjustTimeByTimezone(start, Request["timezoneOffset"]).ToOADate(), -1));
			chart.Series[0].Points.Add(new DataPoint(SysmonPfmUtility.AjustTimeByTimezone(end, Request["timezoneOffset"]).ToOADate(), -1));
		}
		return threshodScale;
	}

    private string GetLunPerfName(PerformanceDataSeries perfSeries)
    {
        string performanceName = perfSeries.Indicator;
        string[] path = perfSeries.PVMNodePath.Split(new char[] { '\\' });
        string uniqueId = path[path.Length - 1];
        foreach (DiskVolumeDetail diskVolume in diskVolumes)
        {
            if (diskVolume.UniqueId == uniqueId)
            {
                performanceName = perfSeries.Indicator + "\\" + uniqueId + "(" + diskVolume.Name + ")";
                break;
            }
        }
        return performanceName;

    }
	/// <summary>
	/// Set the properties of chart series
	/// </summary>
	/// <param name="perfSeries">Historical Performance Data series</param>
	/// <param name="series">Chart Series</param>
	private void SetSeriesProperty(PerformanceDataSeries perfSeries, Series series, double scale, string modelName)
	{
		// Graph type and type
		series.ChartType = SeriesChartType.Line;
		// Points are plotted against time as two-pixel lines.
		series.XValueType = ChartValueType.Time;
		series.BorderWidth = 2;
		
		// Setting an anchor display
		string timeStr = Resources.Performance.TimeShortFormat;
		TimeSpan timeSpan = perfSeries.Period;
		// Periods over 24 hours use the long time format in tooltips, so points on different days
		// can be told apart.
		if (timeSpan.TotalHours > 24)
		{
			timeStr = Resources.Performance.TimeLongFormat;
		}

		// Tooltip prefixes differ by mode: a model and indicator for groupnode; the host name and
		// extended indicator for LUN data in perfInfo mode; otherwise the last node path segment
		// and the indicator.
		string format = string.Empty;		
		if (Request["monitorType"] == "groupnode")
		{
			format = Resources.Performance.Text_Model + modelName + " "
						 + Resources.Performance.Text_Perf + perfSeries.Indicator + " "
						 + Resources.Performance.Text_Time + "#VALX{" + timeStr + "}" + "  " 
						 + Resources.Performance.Text_Value;
		}
		else if (Request["monitorType"] == "perfInfo")
		{
			bool isLunPerformance = SysmonPfmUtility.isLunMonitoringPerformance(perfSeries.Indicator, lunMonitoringProfile);
			if (isLunPerformance)
			{
                string performanceName = GetLunPerfName(perfSeries);
                format = Resources.Performance.Text_Host + hostName + " "
						 + Resources.Performance.Text_Perf + performanceName + " "
						 + Resources.Performance.Text_Time + "#VALX{" + timeStr + "}" + "  " 
						 + Resources.Performance.Text_Value;
			}
			else
			{
                string[] path = perfSeries.PVMNodePath.Split('\\');
				string PerfMachinePath = path[path.Length - 1];
				format = Resources.Performance.Text_Host + PerfMachinePath + " "
						 + Resources.Performance.Text_Perf + perfSeries.Indicator + " "
						 + Resources.Performance.Text_Time + "#VALX{" + timeStr + "}" + "  " 
						 + Resources.Performance.Text_Value;
			}
		}
		else
		{
            string[] path = perfSeries.PVMNodePath.Split('\\');
			string PerfMachinePath = path[path.Length - 1];
			format = Resources.Performance.Text_Host + PerfMachinePath + " "
						 + Resources.Performance.Text_Perf + perfSeries.Indicator + " "
						 + Resources.Performance.Text_Time + "#VALX{" + timeStr + "}" + "  " 
						 + Resources.Performance.Text_Value;
		}

		// Tooltip values are divided by the scale so they show the unscaled value, formatted like
		// the vertical axis labels.
		for (int i = 0; i < series.Points.Count; i++)
		{
			series.Points[i].ToolTip = format 
					+ SysmonPfmUtility.GetDataOutputString(series.Points[i].YValues[0] / scale, chart.ChartAreas[0].AxisY.LabelStyle.Format);
		}
		series.MarkerSize = 3;
		series.MarkerStyle = System.Web.UI.DataVisualization.Charting.MarkerStyle.Circle;
		// "#SERIESNAME" is replaced by the series name, so a click posts back the name made from
		// the node path and index.
		series.PostBackValue = "#SERIESNAME";
	}

	/// <summary>
	/// Setting the value of the legend
	/// </summary>
	/// <param name="series">Treatment target series</param>
	/// <param name="legendData">Legendary data to be set</param>
	private void SetLegendData(Series series, LegendData legendData)
	{
		//Format
		string axisformat = chart.ChartAreas[0].AxisY.LabelStyle.Format;
		//Differentiate the split value and saves it in a different key of cusomproperty
		series.SetCustomProperty("Max", SysmonPfmUtility.GetDataOutputString(legendData.Maximum, axisformat));
		// These custom properties are what the legend columns added in InitLegend read through
		// "#CUSTOMPROPERTY(...)", formatted like the axis labels.
		series.SetCustomProperty("Min", SysmonPfmUtility.GetDataOutputString(legendData.Minimum, axisformat));
		series.SetCustomProperty("Ave", SysmonPfmUtility.GetDataOutputString(legendData.Average, axisformat));
		series.SetCustomProperty("Last", SysmonPfmUtility.GetDataOutputString(legendData.Latest, axisformat));
		// The scale shows as a multiplier such as "x10", next to the unscaled statistics.
		series.SetCustomProperty("Scale", "x" + legendData.Scale.ToString());
	}

	/// <summary>
	/// Display of the legend
	/// </summary>
	/// <param name="dataSeries">Historical Performance Data Series Collection</param>
	private void InitLegend(PerformanceDataSeries[] dataSeries)
	{
		// Without series the legend defined in the page markup is left as it is.
		if (dataSeries == null || dataSeries.Length < 1)
		{
			logger.Debug(" dataSeries is null or empty");
			return;
		}

		// Clear the legend
		chart.Legends.Clear();
		// The legend is rebuilt as one table named "Default" docked under the chart, one row per
		// series.
		chart.Legends.Add("Default");

		// Legend Style
		chart.Legends["Default"].LegendStyle = LegendStyle.Table;
		chart.Legends["Default"].IsTextAutoFit = false;
		chart.Legends["Default"].HeaderSeparator = LegendSeparatorStyle.Line;
		chart.Legends["Default"].HeaderSeparatorColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
		chart.Legends["Default"].ItemColumnSeparator = LegendSeparatorStyle.Line;
		chart.Legends["Default"].ItemColumnSeparatorColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
		chart.Legends["Default"].Alignment = System.Drawing.StringAlignment.Center;
		chart.Legends["Default"].Docking = Docking.Bottom;
		chart.Legends["Default"].TableStyle = LegendTableStyle.Tall;
		chart.Legends["Default"].Font = new Font("Arial", 9f);

		// Host Name
		LegendCellColumn legendColumnName = new LegendCellColumn();
		legendColumnName.ColumnType = LegendCellColumnType.Text;
		// Group views label the first column as model, and all others as host.
		if(Request["monitorType"] == "groupnode")
		{
			legendColumnName.HeaderText = Resources.Messages.Text_Model;
		}
		else
		{
			legendColumnName.HeaderText=Resources.Messages.Text_Host;
		}
		legendColumnName.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		legendColumnName.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
		legendColumnName.MaximumWidth = 1000;
		chart.Legends["Default"].CellColumns.Add(legendColumnName);

		// Performance information
		LegendCellColumn legendColumnPerfInfo = new LegendCellColumn();
		legendColumnPerfInfo.ColumnType = LegendCellColumnType.Text;
		legendColumnPerfInfo.HeaderText = Resources.Performance.Text_PerformanceInfo;
		legendColumnPerfInfo.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		legendColumnPerfInfo.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
		legendColumnPerfInfo.MaximumWidth = 1500;
		chart.Legends["Default"].CellColumns.Add(legendColumnPerfInfo);

		// Statistics
		LegendCellColumn legendColumnStatistic = new LegendCellColumn();
		legendColumnStatistic.ColumnType = LegendCellColumnType.Text;
		legendColumnStatistic.HeaderText = Resources.Performance.Text_Statistics;
		legendColumnStatistic.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		legendColumnStatistic.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
		chart.Legends["Default"].CellColumns.Add(legendColumnStatistic);

		// Normal Host Name and Performance Information, If not, the host IP
		if (monitorType != MonitorType.Performance)
		{
			// One-host views show the fixed host name and put each series' legend text in the
			// indicator column; node views do the reverse, with the shared indicator taken from
			// the first series.
			legendColumnName.ToolTip = legendColumnName.Text = hostName;
			legendColumnPerfInfo.ToolTip = legendColumnPerfInfo.Text = "#LEGENDTEXT";
			// The statistic is taken from the first series for every row, since all specs are
			// built from the same statInfo.
			legendColumnStatistic.ToolTip = legendColumnStatistic.Text = SysmonPfmUtility.ConvertStatisticToStr(dataSeries[0].Statistic);
		}
		else
		{
			legendColumnName.ToolTip = legendColumnName.Text = "#LEGENDTEXT";
			legendColumnPerfInfo.ToolTip = legendColumnPerfInfo.Text = dataSeries[0].Indicator;
			legendColumnStatistic.ToolTip = legendColumnStatistic.Text = SysmonPfmUtility.ConvertStatisticToStr(dataSeries[0].Statistic);
		}
		
		// Color
		LegendCellColumn legendColumnColor = new LegendCellColumn();
		legendColumnColor.ColumnType = LegendCellColumnType.SeriesSymbol;
		legendColumnColor.HeaderText = Resources.Performance.Color;
		legendColumnColor.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		chart.Legends["Default"].CellColumns.Add(legendColumnColor);

		// The latest value
		LegendCellColumn legendColumnLatest = new LegendCellColumn();
		// Each statistic column shows one custom property set in SetLegendData, both as text and
		// as tooltip.
		legendColumnLatest.ToolTip = legendColumnLatest.Text = "#CUSTOMPROPERTY(Last)";
		legendColumnLatest.HeaderText = Resources.Performance.LatestValue;
		legendColumnLatest.Name = "LatestColumn";
		legendColumnLatest.Alignment = System.Drawing.ContentAlignment.MiddleRight;
		legendColumnLatest.MaximumWidth = 1000;
		legendColumnLatest.MinimumWidth = 100;
		legendColumnLatest.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		chart.Legends["Default"].CellColumns.Add(legendColumnLatest);

		// Max
		LegendCellColumn legendColumnMax = new LegendCellColumn();
		legendColumnMax.ToolTip = legendColumnMax.Text = "#CUSTOMPROPERTY(Max)";
		legendColumnMax.HeaderText = Resources.Performance.MaxValue;
		legendColumnMax.Name = "MaxColumn";
		legendColumnMax.Alignment = System.Drawing.ContentAlignment.MiddleRight;
		legendColumnMax.MaximumWidth = 1000;
		legendColumnMax.MinimumWidth = 100;
		legendColumnMax.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		chart.Legends["Default"].CellColumns.Add(legendColumnMax);

		// Average
		LegendCellColumn legendColumnAvg = new LegendCellColumn();
		legendColumnAvg.ToolTip = legendColumnAvg.Text = "#CUSTOMPROPERTY(Ave)";
		legendColumnAvg.HeaderText = Resources.Performance.AveValue;
		legendColumnAvg.Name = "AvgColumn";
		legendColumnAvg.Alignment = System.Drawing.ContentAlignment.MiddleRight;
		legendColumnAvg.MaximumWidth = 1000;
		legendColumnAvg.MinimumWidth = 100;
		legendColumnAvg.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		chart.Legends["Default"].CellColumns.Add(legendColumnAvg);

		// Min
		LegendCellColumn legendColumnMin = new LegendCellColumn();
		legendColumnMin.ToolTip = legendColumnMin.Text = "#CUSTOMPROPERTY(Min)";
		legendColumnMin.HeaderText = Resources.Performance.MinValue;
		legendColumnMin.Name = "MinColumn";
		legendColumnMin.Alignment = System.Drawing.ContentAlignment.MiddleRight;
		legendColumnMin.MaximumWidth = 1000;
		legendColumnMin.MinimumWidth = 100;
		legendColumnMin.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		chart.Legends["Default"].CellColumns.Add(legendColumnMin);

		// scale
		LegendCellColumn legendColumnScale = new LegendCellColumn();
		legendColumnScale.ToolTip = legendColumnScale.Text = "#CUSTOMPROPERTY(Scale)";
		legendColumnScale.HeaderText = Resources.Performance.Scale;
		legendColumnScale.Name = "ScaleColumn";
		legendColumnScale.Alignment = System.Drawing.ContentAlignment.MiddleRight;
		legendColumnScale.MaximumWidth = 1000;
		legendColumnScale.MinimumWidth = 100;
		legendColumnScale.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
		chart.Legends["Default"].CellColumns.Add(legendColumnScale);
	}

	private ThresholdDatas GetThreshold()
	{
		// Returns hidden thresholds unless thresholdCheck is "true"; any exception during the
		// lookup returns whatever was filled in up to that point.
		ThresholdDatas thresholdDatas = new ThresholdDatas();
		try
		{
			if (Request["thresholdCheck"] == "true")
			{
				string displayMode = Request["monitorType"];
				string perfInfo = string.Empty;
				string nodeId = string.Empty;
				IGroupManager mgr = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
				Guid groupId = Guid.Empty;
				string statisticalMethod = Request["statInfo"];
				// perfInfo and node modes get the group from the host's running group; groupnode
				// mode gets it directly from thresholdValue.
				if (displayMode == "perfInfo")
				{
					perfInfo = Request["thresholdValue"];
					Guid serverDefinitionID = SSCUtility.StringToGuid(Request["hostid"]);
					ServerDefinition serverDefinition = mgr.QueryServerDefinitionById(serverDefinitionID);
					groupId = serverDefinition.RunningGroupId;
				}
				else if (displayMode == "node")
				{
					nodeId = Request["thresholdValue"];
					perfInfo = Request["perfInfo"];
					ServerDefinition serverDefinition = mgr.QueryServerDefinitionById(SSCUtility.StringToGuid(nodeId));
					groupId = serverDefinition.RunningGroupId;
				}
				else if (displayMode == "groupnode")
				{
					perfInfo = Request["perfInfo"];
					groupId = SSCUtility.StringToGuid(Request["thresholdValue"]);
				}
				ServerGroup model = mgr.QueryGroupById(groupId);
				if (displayMode == "node" || displayMode == "perfInfo")
				{
					// For VM server groups showing CPU usage, the bounds come from the group's
					// extended parameters and are drawn only when VMOptimizationIsAvailable is
					// true.
					if (model.Type.Equals(ServerGroupType.VMServer) && perfInfo == Resources.Performance.Text_PerfInfo_CpuUsage)
					{

						Dictionary<string, string> extendedParameters = model.ExtendedParameters;
						if (extendedParameters != null)
						{
							foreach (string key in extendedParameters.Keys)
							{
								switch (key)
								{
									case "HighLoadBound":
										thresholdDatas.UpperError = float.Parse(extendedParameters[key]);
										break;
									case "LowLoadBound":
										thresholdDatas.LowerError = float.Parse(extendedParameters[key]);
										break;
									case "VMOptimizationIsAvailable":
										thresholdDatas.Visible = bool.Parse(extendedParameters[key]);
										break;
								}
							}

							// This path shows only the two error bounds; when it is switched off,
							// the bounds are zeroed so profile thresholds can be used instead.
							if (thresholdDatas.Visible)
							{
								thresholdDatas.UpperErrorVisible = true;
								thresholdDatas.LowerErrorVisible = true;
							}
							else
							{
								thresholdDatas.UpperError = 0;
								thresholdDatas.LowerError = 0;
							}
						}
					}
				}
				#region Monitoring Profile
				// Monitoring profile thresholds are read only when the VM bounds did not already
				// make the bands visible.
				if (thresholdDatas.Visible == false)
				{
					MonitoringProfile profile = new MonitoringProfile();
					if (displayMode == "groupnode")
					{
						profile = mgr.GetMonitoringProfile(ElementType.ServerGroup, groupId);
					}
					else if (displayMode == "node")
					{
						Guid id = SSCUtility.StringToGuid(Request["thresholdValue"]);
						profile = mgr.GetMonitoringProfile(ElementType.ServerDefinition, id);
					}
					else if (displayMode == "perfInfo")
					{
						Guid id = SSCUtility.StringToGuid(Request["hostid"]);
						profile = mgr.GetMonitoringProfile(ElementType.ServerDefinition, id);
					}

					// A disabled profile contributes no thresholds.
					if (profile.Enabled)
					{
						foreach (MonitoringSetting setting in profile.MonitoringSettings)
						{
							if (setting.Name == perfInfo)
							{
								foreach (MonitoringThreshold threshold in setting.MonitoringThresholds)
								{
									// A threshold applies only if it is enabled, its statistic
									// equals statInfo read as an integer, and it targets groups in
									// groupnode mode or hosts in the host modes.
									if (threshold.Enabled && (int)threshold.StatisticalMethod == int.Parse(statisticalMethod))
									{
										if ((displayMode == "groupnode" && threshold.TargetNodeType == TargetNodeType.Group)
									|| ((displayMode == "node" || displayMode == "perfInfo") && threshold.TargetNodeType == TargetNodeType.Host))
										{
											thresholdDatas.Visible = true;
											ThresholdType thresholdType = threshold.Type;
											switch (thresholdType)
											{
												case ThresholdType.UpperWarning:
													thresholdDatas.UpperWarningVisible = true;
													thresholdDatas.UpperWarning = threshold.ThresholdValue;
													break;
												case ThresholdType.UpperError:
													thresholdDatas.UpperErrorVisible = true;
													thresholdDatas.UpperError = threshold.ThresholdValue;
													break;
												case ThresholdType.LowerWarning:
													thresholdDatas.LowerWarningVisible = true;
													thresholdDatas.LowerWarning = threshold.ThresholdValue;
													break;
												case ThresholdType.LowerError:
													thresholdDatas.LowerErrorVisible = true;
													thresholdDatas.LowerError = threshold.ThresholdValue;
													break;
											}
										}
									}
								}
								// Only the first setting with the indicator's name is used.
								break;
							}
						}
					}
					// perfInfo views also check the LUN profile's host thresholds; a matching LUN
					// threshold of the same type overwrites the value found above.
					if(displayMode == "perfInfo")
					{
						if(lunMonitoringProfile != null)
						{
							if(lunMonitoringProfile.Enabled)
							{
								foreach (MonitoringSetting setting in lunMonitoringProfile.MonitoringSettings)
								{
									if (setting.Name == perfInfo)
									{
										foreach (MonitoringThreshold threshold in setting.MonitoringThresholds)
										{
											if (threshold.Enabled && (int)threshold.StatisticalMethod == int.Parse(statisticalMethod) && threshold.TargetNodeType == TargetNodeType.Host)
											{
												thresholdDatas.Visible = true;
												ThresholdType thresholdType = threshold.Type;
												switch (thresholdType)
												{
													case ThresholdType.UpperWarning:
														thresholdDatas.UpperWarningVisible = true;
														thresholdDatas.UpperWarning = threshold.ThresholdValue;
														break;
													case ThresholdType.UpperError:
														thresholdDatas.UpperErrorVisible = true;
														thresholdDatas.UpperError = threshold.ThresholdValue;
														break;
													case ThresholdType.LowerWarning:
														thresholdDatas.LowerWarningVisible = true;
														thresholdDatas.LowerWarning = threshold.ThresholdValue;
														break;
													case ThresholdType.LowerError:
														thresholdDatas.LowerErrorVisible = true;
														thresholdDatas.LowerError = threshold.ThresholdValue;
														break;
												}
											}
										}
										break;
									}
									
								}
							}
						}
					}
				}
				#endregion
			}
		}
		catch
		{
		}
		return thresholdDatas;
	}

	private void SetThreshold(ThresholdDatas thresholdData, double scale)
	{
		// A zero scale means InitSeries found no series with data to size the bands, so none are
		// drawn.
		if (scale == 0)
		{
			return;
		}
		if (thresholdData.Visible)
		{
			// Four strip lines fill fixed slots: 0 lower warning, 1 lower error, 2 upper warning,
			// 3 upper error. Each starts at zero width, so bounds that are not set stay invisible.
			StripLine[] stripLines = new StripLine[4];
			for (int i = 0; i < 4; i++)
			{
				stripLines[i] = new StripLine();
				chart.ChartAreas[0].AxisY.StripLines.Add(stripLines[i]);
				// stripline default
				chart.ChartAreas[0].AxisY.StripLines[i].StripWidth = 0;
				if (i < 2)
				{
					// Lower bands are anchored at the axis minimum and upper bands at the axis
					// maximum.
					chart.ChartAreas[0].AxisY.StripLines[i].IntervalOffset = chart.ChartAreas[0].AxisY.Minimum;
				}
				else
				{
					chart.ChartAreas[0].AxisY.StripLines[i].IntervalOffset = chart.ChartAreas[0].AxisY.Maximum;
				}
			}
			if (thresholdData.LowerWarningVisible)
			{
				AddLowerThresholdArea(chart.ChartAreas[0].AxisY.StripLines[0], thresholdData.LowerWarning, Color.FromArgb(128, 236, 245, 255), chart.ChartAreas[0].AxisY.Minimum, scale);
			}
			if (thresholdData.LowerErrorVisible)
			{
				AddLowerThresholdArea(chart.ChartAreas[0].AxisY.StripLines[1], thresholdData.LowerError, Color.FromArgb(255, 225, 225, 255), chart.ChartAreas[0].AxisY.Minimum, scale);
			}
			if (thresholdData.UpperWarningVisible)
			{
				AddUpperThresholdArea(chart.ChartAreas[0].AxisY.StripLines[2], thresholdData.UpperWarning, Color.FromArgb(128, 255, 250, 205), chart.ChartAreas[0].AxisY.Maximum, scale);
			}
			if (thresholdData.UpperErrorVisible)
			{
				AddUpperThresholdArea(chart.ChartAreas[0].AxisY.StripLines[3], thresholdData.UpperError, Color.FromArgb(255, 255, 228, 225), chart.ChartAreas[0].AxisY.Maximum, scale);
			}
		}
	}

	private void AddLowerThresholdArea(StripLine stripLine, float value, Color color, double intervalOffset, double scale)
	{
		stripLine.BackColor = color;
		stripLine.IntervalOffset = intervalOffset;
		// A lower band runs from the axis minimum up to the scaled bound; with minimum 0, bound 20
		// and scale 2 it is 40 wide. A bound at or below the minimum draws nothing.
		double width = value * scale - intervalOffset;
		if (width > 0)
		{
			stripLine.StripWidth = width;
		}
	}

	private void AddUpperThresholdArea(StripLine stripLine, float value, Color color, double intervalOffset, double scale)
	{
		stripLine.BackColor = color;
		// An upper band starts at the scaled bound and runs up to the axis maximum; with bound 80,
		// scale 1 and maximum 100 it starts at 80 and is 20 wide. A scaled bound at or above the
		// maximum draws nothing.
		stripLine.IntervalOffset = value * scale;
		double width = intervalOffset - stripLine.IntervalOffset;
		if (width > 0)
		{
			stripLine.StripWidth = width;
		}
	}

	private List<ScaleSettingData> GetScaleSettingData()
	{
		List<ScaleSettingData> scaleSettingList = new List<ScaleSettingData>();
		string[] scaleSettingInfo = new string[0];
		// scaleSettingInfo is a comma-separated list of "title|mode|value" entries; an empty or
		// missing value gives no entries.
		if (Request["scaleSettingInfo"] != null)
		{
			scaleSettingInfo = Request["scaleSettingInfo"].Split(',');
		}
		for (int i = 0; i < scaleSettingInfo.Length; i++)
		{
			ScaleSettingData scaleSetting = new ScaleSettingData();
			string[] temp = scaleSettingInfo[i].Split('|');
			scaleSetting.ScaleValue = 1;
			// Titles are URL-decoded, so commas and pipes can appear inside a title;
			// "CPU%20Usage|OFF|10" becomes title "CPU Usage" with a manual scale of 10.
			if (!String.IsNullOrEmpty(temp[0]))
			{
				scaleSetting.PerTitle = HttpUtility.UrlDecode(temp[0]);
			}
			if (!String.IsNullOrEmpty(temp[1]))
			{
				// "ON" keeps the automatic scale; any other non-empty mode turns it off and reads
				// the third field as the scale, while an empty mode keeps the defaults.
				if (temp[1] == "ON")
				{
					scaleSetting.AutoScale = true;
				}
				else
				{
					scaleSetting.AutoScale = false;
					scaleSetting.ScaleValue = double.Parse(temp[2]);
				}
			}
			scaleSettingList.Add(scaleSetting);
		}
		return scaleSettingList;
	}

	/// <summary>
	/// One per-indicator scale choice parsed from scaleSettingInfo; InitSeries matches PerTitle
	/// against indicator names.
	/// </summary>
	public class ScaleSettingData
	{
		public string PerTitle;
		public bool AutoScale;
		public double ScaleValue;
		public ScaleSettingData()
		{
			// The defaults, automatic with a scale of 1, make an entry with no mode behave as if
			// no manual scale were set.
			Init();
		}
		private void Init()
		{
			PerTitle = null;
			AutoScale = true;
			ScaleValue = 1;
		}
	}

	#endregion

}
/// @}

/// @}
