/*
 * Serves two kinds of request for performance graphs of a server group or a single host, chosen by
 * the action parameter. With action=show, Page_Load creates one Chart per requested indicator name
 * and loads the group or host context into fields; InitGraph then fetches data through
 * GetDataSeries and adds the filled charts to the page. Any other action reads its parameters from
 * the query string held in exportParameters, loads the same context, and ExportPerfData streams
 * one indicator as a downloadable text or CSV file. The fields model, host, diskVolumes and
 * lunMonitoringProfile must be set in Page_Load first, because GetDataSeries, GetLunPerfName and
 * the text builders read them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebConsole.Business;
using System.Collections;
using System.Collections.Generic;
using System.Web.SessionState;
using Resources;
using WebConsole.Web.Util;
using ZenvoNor.Common;
using ZenvoNor.ServiceFacade.SDK.DTO;
using ZenvoNor.Model;
using System.Collections.Specialized;
using System.Text;
using MireZa.Performance;
using System.Web.UI.DataVisualization.Charting;
using WebConsole.Serialize;



/// <summary>
///目標値系推移参照画面ページクラス
/// </summary>
public class Operating_GraphSummaryView : SSCPage, IRequiresSessionState
{
  /// <summary>
  /// Charts for the show path, keyed by the URL-decoded indicator name; InitGraph matches each key
  /// to a returned data series and adds that chart to the page.
  /// </summary>
  private readonly Dictionary<string, System.Web.UI.DataVisualization.Charting.Chart> chartDic = new Dictionary<string, System.Web.UI.DataVisualization.Charting.Chart>();

  private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Operating_GraphSummaryView).Name);

  /// <summary>
  /// Group loaded from modelid on perfsum requests; GetDataSeries reads its Identifier, and the
  /// description and tooltip text use its Name when it is set.
  /// </summary>
  private ZenvoNor.Model.ServerGroup model = null;

  /// <summary>
  /// Host loaded from hostid on hostSum requests; only its HostName is used, in the export
  /// description and the tooltips.
  /// </summary>
  private ServerDefinition host = null;

  private List<DiskVolumeDetail> diskVolumes = null;

  /// <summary>
  /// Stays null unless the host has at least one disk volume; while null, no LUN queries are built
  /// and isLunMonitoringPerformance receives null.
  /// </summary>
  private MonitoringProfile lunMonitoringProfile = null;

  protected void Page_Load(object sender, EventArgs e)
  {
    IGroupManager groupManager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
    if (Request["action"] == "show")
    {
      if (Request["monitorType"] == "perfsum")
      {
        if (!string.IsNullOrEmpty(Request["encodeperfnames"]))
        {
          if (!string.IsNullOrEmpty(Request["modelid"]))
          {
            // 组Id
            model = groupManager.QueryGroupById(SSCUtility.StringToGuid(Request["modelid"]));
          }
          // Splitting happens before decoding, so a comma that was encoded inside a name stays
          // part of that name; each piece is then decoded in place.
          string[] perfNames = Request["encodeperfnames"].Split(',');
          for (int index = 0; index < perfNames.Length; index++)
          {
            perfNames[index] = HttpUtility.UrlDecode(perfNames[index]);

            System.Web.UI.DataVisualization.Charting.Chart chart = new System.Web.UI.DataVisualization.Charting.Chart();
            chart.ID = "image_" + index; // 动态添加的chart控件会丢失ViewState，在PageLoad中创建的重新添加的chart控件按添加顺序有效，所以UniqueID按添加顺序获取
            chart.ChartAreas.Add(new System.Web.UI.DataVisualization.Charting.ChartArea("ChartArea"));
            chart.Customize += new EventHandler(SysmonPfmUtility.Chart_Customize);
            // A repeated name keeps its first chart; the chart built for the later duplicate is
            // not stored, so it never reaches the page.
            if (!chartDic.ContainsKey(perfNames[index]))
            {
              chartDic.Add(perfNames[index], chart);
            }
            // graphWidth may carry a fraction; it is parsed as a double and truncated, e.g.
            // "640.7" gives a width of 640.
            chart.Width = (int)(double.Parse(Request["graphWidth"]));
          }
        }
        else
        {
          throw new SSCWebException(Resources.Messages.Text_ErrorMessage_NoDisplayObject);
        }
      }
      else if (Request["monitorType"] == "hostSum")
      {
        if (!string.IsNullOrEmpty(Request["encodeperfnames"]))
        {
          // Host context is loaded only when hostid is present, and the LUN monitoring profile is
          // fetched only if the host has disk volumes.
          if (!string.IsNullOrEmpty(Request["hostid"]))
          {
            // 主机Id
            Guid hostId = SSCUtility.StringToGuid(Request["hostid"]);
            host = groupManager.QueryServerDefinitionById(hostId);
            // 主机DiskVolume信息一览
            diskVolumes = SysmonPfmUtility.EnumerateDiskVolumeDetailByServerDefinitionId(hostId);
            if (diskVolumes != null && diskVolumes.Count > 0)
            {
              // 获取iStorage监视设定
              lunMonitoringProfile = SysmonPfmUtility.GetiStorageMonitoringProfile();
            }
          }
          string[] perfNames = Request["encodeperfnames"].Split(',');
          for (int index = 0; index < perfNames.Length; index++)
          {
            perfNames[index] = HttpUtility.UrlDecode(perfNames[index]);

            System.Web.UI.DataVisualization.Charting.Chart chart = new System.Web.UI.DataVisualization.Charting.Chart();
            chart.ID = "image_" + index; // 动态添加的chart控件会丢失ViewState，在PageLoad中创建的重新添加的chart控件按添加顺序有效，所以UniqueID按添加顺序获取
            chart.ChartAreas.Add(new System.Web.UI.DataVisualization.Charting.ChartArea("ChartArea"));
            chart.Customize += new EventHandler(SysmonPfmUtility.Chart_Customize);
            if (!chartDic.ContainsKey(perfNames[index]))
            {
              chartDic.Add(perfNames[index], chart);
            }
            chart.Width = (int)(double.Parse(Request["graphWidth"]));
          }
        }
        else
        {
          throw new SSCWebException(Resources.Messages.Text_ErrorMessage_NoDisplayObject);
        }
      }
      // Runs after the charts and context fields are in place, since InitGraph reads chartDic and
      // the fields set above.
      InitGraph();
    }
    else
    {
      // Export requests carry all their parameters as one URL-encoded query string in
      // exportParameters; it is parsed into a collection that is passed down in place of Request.
      NameValueCollection queryStr = HttpUtility.ParseQueryString(Request["exportParameters"]);
      if (queryStr["monitorType"] == "perfsum")
      {
        if (!string.IsNullOrEmpty(queryStr["modelid"]))
        {
          // 组Id
          model = groupManager.QueryGroupById(SSCUtility.StringToGuid(queryStr["modelid"]));
        }
      }
      else if (queryStr["monitorType"] == "hostSum")
      {
        if (!string.IsNullOrEmpty(queryStr["hostid"]))
        {
          // 主机Id
          Guid hostId = SSCUtility.StringToGuid(queryStr["hostid"]);
          host = groupManager.QueryServerDefinitionById(hostId);
          // 主机DiskVolume信息一览
          diskVolumes = SysmonPfmUtility.EnumerateDiskVolumeDetailByServerDefinitionId(hostId);
          if (diskVolumes != null && diskVolumes.Count > 0)
          {
            // 获取iStorage监视设定
            lunMonitoringProfile = SysmonPfmUtility.GetiStorageMonitoringProfile();
          }
        }
      }
      // ExportPerfData ends the response, so nothing runs after it on this path.
      ExportPerfData(queryStr);
    }
  }

  /// <summary>
  /// 导出】功能
  /// </summary>
  /// <param name="request">请求对象</param>
  private void ExportPerfData(NameValueCollection request)
  {
    List<QuerySpec> querySpecs = null;
    TimeSpan periodSpan;
    PerformanceDataSeries[] dataSeries = null;
    GetDataSeries(request, out periodSpan, out querySpecs, out dataSeries);

    string separator = "\t";
    string appendStr = ".txt";
    // csv gives comma-separated output with a .csv name; any other filetype, including utf8txt,
    // gives tab-separated output named .txt.
    if (request["filetype"] == "csv")
    {
      separator = ",";
      appendStr = ".csv";
    }
    ExportData(request, querySpecs, dataSeries, separator, appendStr);
  }

  /// <summary>
  /// 输出数据
  /// </summary>
  /// <param name="request">请求对象</param>
  /// <param name="querySpecs">取得系统构成监视系统列表</param>
  /// <param name="dataSeries">数据系列</param>
  /// <param name="separator">分隔符</param>
  /// <param name="appendStr">附加字符串</param>
  private void ExportData(NameValueCollection request, List<QuerySpec> querySpecs, PerformanceDataSeries[] dataSeries, string separator, string appendStr)
  {
    // 获取指定性能名称数据集合
    Hashtable newResults = new Hashtable();
    // Each row has one value slot, because only the single indicator named by perfIndicator is
    // exported.
    int count = 1;
    List<DateTime> times = new List<DateTime>();

    string period = request["period"];
    string periodUnit = request["periodUnit"];

    foreach (PerformanceDataSeries series in dataSeries)
    {
      string indicator = series.Indicator;
      bool isDrive = SysmonPfmUtility.isLunMonitoringPerformance(series.Indicator, lunMonitoringProfile);
      if (isDrive)
      {
        indicator = GetLunPerfName(series);
      }
      // Only series whose name equals the decoded perfIndicator are written, with drive data
      // compared by its LUN display name; all other series are skipped.
      if (indicator == HttpUtility.UrlDecode(request["perfIndicator"]))
      {
        foreach (PerformanceData data in series.DataList)
        {
          // Rows are keyed by local time to the second; a later point with the same key overwrites
          // the value, and times gets one entry per distinct key.
          DateTime time = data.Time.ToLocalTime();
          string timeKey = time.ToString("yyyy/MM/dd HH:mm:ss");
          if (newResults.ContainsKey(timeKey))
          {
            string[] newValueList = (string[])newResults[timeKey];
            newValueList[0] = data.Value.ToString();
            newResults[timeKey] = newValueList;
          }
          else
          {
            string[] newValueList = new string[count];
            newValueList[0] = data.Value.ToString();
            newResults.Add(timeKey, newValueList);
            times.Add(data.Time.ToLocalTime());
          }
        }
      }
    }

    // Sorted ascending so rows come out in time order, because the Hashtable keeps no order.
    times.Sort();

    StringBuilder builder = new StringBuilder();
    //Line 1：OUTPUTした説明が输出
    CreateDescription(request, builder, querySpecs, separator);
    //Line 3: 列说明输出
    CreateTitle(request, builder, querySpecs, separator);
    //Line 4: 数据输出
    SysmonPfmUtility.CreatePerfData(builder, newResults, times, separator);

    string exportStr = builder.ToString();
    byte[] result = null;
    // utf8txt writes three prefix bytes before the UTF-8 body, so Content-Length is the body
    // length plus 3; other types use Encoding.Default with no prefix.
    if (request["filetype"] == "utf8txt")//是否用utf8编码输出文本文件
    {
      result = Encoding.UTF8.GetBytes(exportStr);
      this.Response.ContentEncoding = Encoding.UTF8;
      Response.BinaryWrite(new byte[] { 0xEF, 0xBB, 0xBF });
      Response.AppendHeader("Content-Length", (result.Length + 3).ToString());
    }
    else
    {
      result = Encoding.Default.GetBytes(exportStr);
      this.Response.ContentEncoding = Encoding.Default;
      Response.AppendHeader("Content-Length", result.Length.ToString());
    }
    Response.ContentType = "application/x-download";
    // The download name is built from the specs and the period settings, with .txt or .csv
    // appended.
    Response.AppendHeader("Content-Disposition", "attachment;filename=" + SysmonPfmUtility.GetFileName(querySpecs, period, periodUnit) + appendStr);
    Response.BinaryWrite(result);
    // Response.End stops the request by raising ThreadAbortException, which Page_Error ignores.
    Response.End();
  }

  /// <summary>
  /// 创建列名
  /// </summary>
  /// <param name="request">请求对象.</param>
  /// <param name="builder">输出字符串构造</param>
  /// <param name="querySpecs">取得系统构成监视系统列表</param>
  /// <param name="separator">分隔符</param>
  private void CreateTitle(NameValueCollection request, StringBuilder builder, List<QuerySpec> querySpecs, string separator)
  {
    // The header row has two columns, the time caption and the decoded indicator name, matching
    // the single value per row built in ExportData.
    ArrayList headers = new ArrayList();
    headers.Add(Resources.Performance.Text_TitleTime);
    headers.Add(HttpUtility.UrlDecode(request["perfIndicator"]));
    SysmonPfmUtility.WriteLine(builder, separator, headers.ToArray());
  }

  /// <summary>
  /// 创建说明
  /// </summary>
  /// <param name="request">请求对象</param>
  /// <param name="builder">输出字符串构造</param>
  /// <param name="querySpecs">查询监视系统列表</param>
  /// <param name="separator">分隔符</param>
  private void CreateDescription(NameValueCollection request, StringBuilder builder, List<QuerySpec> querySpecs, string separator)
  {
    // The range comes from the first query spec only, as its local start time and start plus
    // Period; a Period of 2 hours puts the end 2 hours after the start.
    string startTime = querySpecs[0].StartTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
    string endTime = (querySpecs[0].StartTime + querySpecs[0].Period).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
    string period = Resources.Performance.Text_Period + ":" + startTime + " - " + endTime + "  " + request["period"] +
      SysmonPfmUtility.GetPeriodUnit(request["periodUnit"]);

    string description = null;
    string[] xmlNodePathInfo = querySpecs[0].PVMNodePaths[0].Split('\\');
    // perfsum shows the group name and any other type shows the host name, either one empty when
    // the context was not loaded. The statistic shown is the first one of the first spec.
    if (request["monitorType"] == "perfsum")
    {
      string groupPath = string.Empty;
      if (model != null)
      {
        groupPath = model.Name;
      }
      description = period + "  " + Resources.Performance.Text_Model + groupPath + "  " + Resources.Performance.Text_Statistics
      + ":" + SysmonPfmUtility.ConvertStatisticToStr(querySpecs[0].Statistics[0]);
    }
    else
    {
      string serverPath = string.Empty;
      if (host != null)
      {
        serverPath = host.HostName;
      }
      description = period + "  " + Resources.Performance.Text_Host + serverPath + "  " + Resources.Performance.Text_Statistics
      + ":" + SysmonPfmUtility.ConvertStatisticToStr(querySpecs[0].Statistics[0]);
    }
    ArrayList descriptions = new ArrayList();
    descriptions.Add(description);
    // The description is one field, so the written line contains no separator.
    SysmonPfmUtility.WriteLine(builder, separator, descriptions.ToArray());
  }

  protected void Page_Error(object sender, EventArgs e)
  {
    // Show requests use the base error handling; export requests get the error back as JSON with
    // status 500 instead.
    if ("show".Equals(Request["action"]))
    {
      base.Page_Error(sender, e);
    }
    else
    {
      Exception ex = Server.GetLastError();
      if (ex == null)
      {
        return;
      }
      else if (ex is System.Threading.ThreadAbortException)
      {
        return;
      }

      // 处理Web异常
      SSCExceptionHandler.GetInstance().Push(SSCUtility.ConvertToClientException(ex));
      // Clearing the error stops ASP.NET from running its own error handling after this response.
      Server.ClearError();
      Hashtable sscMetaDatas = new Hashtable();

      SSCException[] arrayExceptions = SSCExceptionHandler.GetInstance().ToArray();
      SSCException[] sscExceptionObjects = new SSCException[2];

      // The JSON array holds the first recorded exception and, when that exception has an inner
      // one, a second entry carrying only the inner message.
      if (arrayExceptions[0].InnerException != null)
      {
        sscExceptionObjects = new SSCException[2];
        sscExceptionObjects[1] = new SSCException(arrayExceptions[0].InnerException.Message); //添加内部异常的描述
      }
      else
      {
        sscExceptionObjects = new SSCException[1];
      }
      sscExceptionObjects[0] = arrayExceptions[0];

      // The handler is emptied before serializing so these entries do not carry over to a later
      // error.
      SSCExceptionHandler.GetInstance().Clear();
      string json = JsonSerializer.GetInstance().ToJson(sscExceptionObjects);
      HttpContext.Current.Response.StatusCode = 500;
      HttpContext.Current.Response.ContentType = "text/html";
      HttpContext.Current.Response.ContentEncoding = Encoding.UTF8;
      HttpContext.Current.Response.Write(json);
      Response.End();
    }
  }

  /// <summary>
  /// 初始化曲线图
  /// </summary>
  protected void InitGraph()
  {
    List<QuerySpec> querySpecs = null;
    // Show parameters not read in Page_Load are taken from the posted form.
    NameValueCollection request = Request.Form;
    TimeSpan periodSpan;
    PerformanceDataSeries[] dataSeries = null;
    GetDataSeries(request, out periodSpan, out querySpecs, out dataSeries);
    foreach (string key in chartDic.Keys)
    {
      PerformanceDataSeries curDataseries = null;
      // There is no break, so if several series map to the same key the last one wins; LUN series
      // are compared by their display name, the same form the chart keys use.
      foreach (PerformanceDataSeries dataSerie in dataSeries)
      {
        bool isDrive = SysmonPfmUtility.isLunMonitoringPerformance(dataSerie.Indicator, lunMonitoringProfile);
        string perfName = dataSerie.Indicator;
        if (isDrive)
        {
          perfName = GetLunPerfName(dataSerie);
        }
        if (key == perfName)
        {
          curDataseries = dataSerie;
        }
      }
      // A key with no returned data gets an empty series so its chart still renders. It starts at
      // the first spec's start time and interval, or at the current UTC time with a one-day
      // interval when there are no specs.
      if (curDataseries == null)
      {
        curDataseries = new PerformanceDataSeries();
        if (querySpecs.Count > 0)
        {
          curDataseries.StartTime = querySpecs[0].StartTime;
          curDataseries.Interval = querySpecs[0].Interval;
        }
        else
        {
          curDataseries.StartTime = DateTime.UtcNow;
          curDataseries.Interval = new TimeSpan(1, 0, 0, 0);
        }
        curDataseries.DataList = new PerformanceData[0];
      }
      InitSeries(curDataseries, chartDic[key]);
      SysmonPfmUtility.SetHorizontalAxis(chartDic[key], periodSpan);
      SysmonPfmUtility.InitLegend(curDataseries, chartDic[key]);
      // Added last, after the series, axes and legend are set.
      this.Controls.Add(chartDic[key]);
    }
  }

  /// <summary>
  /// The last backslash segment of PVMNodePath is the volume unique id, and a volume with that id
  /// yields indicator\id(name): Indicator "Read", path "A\B\X1" and volume name "Vol1" give
  /// "Read\X1(Vol1)". Without a match the plain indicator is returned. GetDataSeries builds
  /// driveName in the same form, so chart keys and export filters line up.
  /// </summary>
  private string GetLunPerfName(PerformanceDataSeries perfSeries)
  {
    string perfName = perfSeries.Indicator;
    string[] lunUniqueIdPath = perfSeries.PVMNodePath.Split('\\');
    string uId = lunUniqueIdPath[lunUniqueIdPath.Length - 1];
    foreach (DiskVolumeDetail diskVolume in diskVolumes)
    {
      if (diskVolume.UniqueId == uId)
      {
        perfName = perfSeries.Indicator + "\\" + uId + "(" + diskVolume.Name + ")";
        break;
      }
    }
    return perfName;
  }

  /// <summary>
  /// 获取性能数据
  /// </summary>
  /// <param name="request">请求对象</param>
  /// <param name="periodSpan">表示实际获取性能数据的时间长度</param>
  /// <param name="querySpecs">取得系统构成监视系统列表</param>
  /// <param name="dataSeries">数据系列</param>
  private void GetDataSeries(NameValueCollection request, out TimeSpan periodSpan, out List<QuerySpec> querySpecs, out PerformanceDataSeries[] dataSeries)
  {
    // 选择内插方式
    int graphMode = int.Parse(request["graphMode"]);
    // autoPlotInterval true:自动, false:手动
    string autoPlotInterval = request["autoPlotInterval"];
    // 入力的时间间隔
    string strPlotInterval = request["plotInterval"];
    // 每个指标的时间间隔
    TimeSpan plotSpan = TimeSpan.MinValue;
    // Unless autoPlotInterval is exactly "true", plotInterval is parsed; otherwise plotSpan stays
    // TimeSpan.MinValue and GetQuerySpec computes the interval itself.
    if (autoPlotInterval != "true")
    {
      plotSpan = SysmonPfmUtility.GetIntervalTimeSpan(strPlotInterval);
    }

    // With an explicit end time, start and end are in milliseconds, and multiplying by 10000 turns
    // them into ticks, so start 0 and end 3600000 give one hour; otherwise the span comes from
    // period and periodUnit.
    if (int.Parse(request["isSpecifiedEndTime"]) == 1)
    {
      periodSpan = new TimeSpan(long.Parse(request["endDateTime"]) * 10000) - new TimeSpan(long.Parse(request["startDateTime"]) * 10000);
    }
    else
    {
      string period = request["period"];
      string periodUnit = request["periodUnit"];
      // 事前保管した考察期限とその单位
      periodSpan = SysmonPfmUtility.GetPeriodTimeSpan(period, periodUnit);
    }

    querySpecs = new List<QuerySpec>();
    string selectStatInfoIndex = request["statInfo"];
    ISysmonPfmManager sysmonPfmManager = null;
    MonitoringProfile monitoringProfile = null;
    // Each requested name is looked up among the group profile's monitoring settings by exact
    // name, and the first matching setting yields at most one spec for that name.
    if (request["monitorType"] == "perfsum")
    {
      // 获取监视设定
      monitoringProfile = SysmonPfmUtility.GetMonitoringProfileByModel(model.Identifier);

      //连接Repository
      sysmonPfmManager = SysmonPfmUtility.ConnectSysmonPfm(monitoringProfile);

      // 组Node路径
      string xmlNodePath = "Group:" + SysmonPfmUtility.GetGroupPath(model, monitoringProfile);
      string[] encodeNames = SSCUtility.StringSplit(request["encodeperfnames"]);
      for (int j = 0; j < encodeNames.Length; j++)
      {
        for (int i = 0; i < monitoringProfile.MonitoringSettings.Length; i++)
        {
          if (monitoringProfile.MonitoringSettings[i].Name.Equals(HttpUtility.UrlDecode(encodeNames[j])))
          {
            // When perfIndicator is set, a matched name that differs from it is skipped, so only
            // that one indicator is queried, as the export path needs.
            if (!string.IsNullOrWhiteSpace(request["perfIndicator"]))//gets data for specified indicator.
            {
              string requestpartIndicator = HttpUtility.UrlDecode(request["perfIndicator"]);
              if (requestpartIndicator != monitoringProfile.MonitoringSettings[i].Name)
              {
                break;
              }
              QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, monitoringProfile, xmlNodePath, requestpartIndicator);
              querySpecs.Add(querySpec);
            }
            else
            {
              QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, monitoringProfile, xmlNodePath, monitoringProfile.MonitoringSettings[i].Name);
              querySpecs.Add(querySpec);
            }
            break;
          }
        }
      }
    }
    else
    {
      Guid hostId = SSCUtility.StringToGuid(request["hostid"]);
      // 获取主机监视设定
      if (!string.IsNullOrEmpty(request["hostid"]))
      {
        monitoringProfile = SysmonPfmUtility.GetMonitoringProfile(hostId);

        //连接Repository
        sysmonPfmManager = SysmonPfmUtility.ConnectSysmonPfm(monitoringProfile);

        // 主机Node路径
        string xmlNodePath = "Server:" + SysmonPfmUtility.GetMachinePath(hostId, monitoringProfile);
        // isQueryLun becomes true once the requested perfIndicator is found among the host
        // settings, which skips the LUN search below.
        bool isQueryLun = false;
        string[] encodeNames = SSCUtility.StringSplit(request["encodeperfnames"]);
        for (int j = 0; j < encodeNames.Length; j++)
        {
          for (int i = 0; i < monitoringProfile.MonitoringSettings.Length; i++)
          {
            if (monitoringProfile.MonitoringSettings[i].Name.Equals(HttpUtility.UrlDecode(encodeNames[j])))
            {

              if (!string.IsNullOrWhiteSpace(request["perfIndicator"]))//gets data for specified indicator
              {
                string requestpartIndicator = HttpUtility.UrlDecode(request["perfIndicator"]);
                if (requestpartIndicator != monitoringProfile.MonitoringSettings[i].Name)
                {
                  break;
                }
                QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, monitoringProfile, xmlNodePath, requestpartIndicator);
                querySpecs.Add(querySpec);
                isQueryLun = true;
              }
              else
              {
                QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, monitoringProfile, xmlNodePath, monitoringProfile.MonitoringSettings[i].Name);
                querySpecs.Add(querySpec);
              }
              break;
            }
          }
        }
        // LUN data is searched only when a LUN profile exists and perfIndicator was not already
        // matched. The manager is reconnected with the LUN profile, so the final query goes
        // through that connection.
        if (!isQueryLun && lunMonitoringProfile != null)
        {
          //连接Repository
          sysmonPfmManager = SysmonPfmUtility.ConnectSysmonPfm(lunMonitoringProfile);

          foreach (DiskVolumeDetail diskVolume in diskVolumes)
          {
            string diskvolumeXmlNodePath = "DiskVolume:" + SysmonPfmUtility.GetDiskVolumePath(diskVolume, lunMonitoringProfile);
            foreach (MonitoringSetting lunSetting in lunMonitoringProfile.MonitoringSettings)
            {
              // This display name matches what GetLunPerfName produces, while the spec itself uses
              // the plain setting name and the volume's node path.
              string driveName = lunSetting.Name + "\\" + diskVolume.UniqueId + "(" + diskVolume.Name + ")";
              for (int j = 0; j < encodeNames.Length; j++)
              {
                if (driveName.Equals(HttpUtility.UrlDecode(encodeNames[j])))
                {
                  if (!string.IsNullOrWhiteSpace(request["perfIndicator"]))//gets data for specified indicator
                  {
                    string requestpartIndicator = HttpUtility.UrlDecode(request["perfIndicator"]);
                    // A mismatch leaves the names loop for this setting, and the next LUN setting
                    // is tried.
                    if (requestpartIndicator != driveName)
                    {
                      break;
                    }
                    QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, lunMonitoringProfile, diskvolumeXmlNodePath, lunSetting.Name);
                    querySpecs.Add(querySpec);
                    isQueryLun = true;
                  }
                  else
                  {
                    QuerySpec querySpec = GetQuerySpec(request, periodSpan, graphMode, autoPlotInterval, plotSpan, selectStatInfoIndex, lunMonitoringProfile, diskvolumeXmlNodePath, lunSetting.Name);
                    querySpecs.Add(querySpec);
                  }
                  break;
                }
              }
            }
            // After a perfIndicator match, no further volumes are searched.
            if (isQueryLun)
            {
              break;
            }
          }
        }
      }
    }

    // An empty list means no requested name matched any setting, and this is reported as an error
    // instead of running an empty query.
    if (querySpecs.Count == 0)
    {
      throw new SSCWebException(Resources.Messages.Text_TreeNode_Not_Find);
    }
    // All specs go to the connected manager in a single request.
    dataSeries = sysmonPfmManager.GetDataFromSysmonPfm(querySpecs.ToArray());

  }

  /// <summary>
  /// 获取性能信息
  /// </summary>
  /// <param name="request">请求对象</param>
  /// <param name="periodSpan">表示实际获取性能数据的时间长度</param>
  /// <param name="graphMode">表示要显示的图形的类型，包含2种类型，自动内插和平均化截断</param>
  /// <param name="autoPlotInterval">表示是否自动设置抽样时间间隔，true表示是自动设置，false表示手动设置</param>
  /// <param name="plotSpan">抽样时间的间隔</param>
  /// <param name="selectStatInfoIndex">选定的统计信息</param>
  /// <param name="monitoringProfile">获取监视设定</param>
  /// <param name="nodePath">节点路径</param>
  /// <param name="perfIndicator">性能指标</param>
  /// <returns>查询条件</returns>
  private QuerySpec GetQuerySpec(NameValueCollection request, TimeSpan periodSpan, int graphMode, string autoPlotInterval, TimeSpan plotSpan, string selectStatInfoIndex
    , MonitoringProfile monitoringProfile, string nodePath, string perfIndicator)
  {
    // 存储需要报送的有关数据的信息：要报送的数据的类型，数据类型特有的一些参数，这些参数将在构造函数中被初始化。
    QuerySpec querySpec = new QuerySpec();

    querySpec.Period = periodSpan;
    querySpec.Type = SysmonPfmUtility.GetMonitorType(request["monitorType"]);
    querySpec.PVMNodePaths = new string[] { nodePath };
    querySpec.Indicators = new string[] { perfIndicator };
    // Period, Type, node path and indicator are set before this line because GetPlotSpan receives
    // the partly filled spec when the interval is automatic.
    querySpec.Interval = (autoPlotInterval != "true") ? plotSpan : SysmonPfmUtility.GetPlotSpan(querySpec, monitoringProfile);// 规划时间间隔
    querySpec.Statistics = new StatisticalMode[] { SysmonPfmUtility.GetStatistic(selectStatInfoIndex) };
    // The start time is set last, from graphMode and startDateTime.
    SysmonPfmUtility.InitQueryStartTime(graphMode, querySpec, request["startDateTime"]);
    return querySpec;
  }

  /// <summary>
  /// 初始化曲线坐标
  /// </summary>
  /// <param name="dataSeries">依存关系信息数据系列</param>
  /// <param name="chart">依存关系信息图像</param>
  private void InitSeries(PerformanceDataSeries dataSeries, System.Web.UI.DataVisualization.Charting.Chart chart)
  {
    if (dataSeries == null)
    {
      logger.Debug(" dataSeries is null or empty");
    }

    // Appending the current series count keeps series names distinct within a chart.
    Series series = new Series(dataSeries.PVMNodePath + chart.Series.Count);
    chart.Series.Add(series);

    // With no data, two points with a Y of -1 are placed at the start and end times, shifted by
    // timezoneOffset, under a fixed 0 to 100 axis. The chart then shows the time range with no
    // visible line.
    if (dataSeries.DataList.Length <= 0)
    {
      if (chart.Series.Count > 0)
      {
        DateTime currentTime = dataSeries.StartTime;
        DateTime endTime = dataSeries.StartTime + dataSeries.Period;
        DateTime startTime = SysmonPfmUtility.AjustTimeByTimezone(currentTime, Request["timezoneOffset"]);
        chart.Series[0].Points.Add(new DataPoint(startTime.ToOADate(), -1));
        DateTime overTime = SysmonPfmUtility.AjustTimeByTimezone(endTime, Request["timezoneOffset"]);
        chart.Series[0].Points.Add(new DataPoint(overTime.ToOADate(), -1));
        chart.ChartAreas[0].AxisY.Maximum = 100;
        chart.ChartAreas[0].AxisY.Minimum = 0;
      }
      return;
    }
    // The order matters: SetVerticalAxis sets the label format later used by the legend and
    // tooltips, and SetSeriesProperty needs the points added by MakeSeperateData.
    LegendData legendData = new LegendData();
    legendData.Calculate(dataSeries.DataList);

    SysmonPfmUtility.SetVerticalAxis(chart, dataSeries, legendData);
    SysmonPfmUtility.SetLegendData(series, legendData, chart.ChartAreas[0].AxisY.LabelStyle.Format);
    SysmonPfmUtility.MakeSeperateData(dataSeries, series, 1, Request["timezoneOffset"]);
    SetSeriesProperty(dataSeries, series, legendData.Scale, chart.ChartAreas[0].AxisY.LabelStyle.Format);
    SysmonPfmUtility.AdjustAxisX(dataSeries, chart, Request["timezoneOffset"]);
  }

  /// <summary>
  /// 设置依存关系信息系列的属性
  /// </summary>
  /// <param name="perfSeries">依存关系信息数据</param>
  /// <param name="series">依存关系信息数据系列</param>
  /// <param name="scale">截断值</param>
  /// <param name="format">数值格式</param>
  private void SetSeriesProperty(PerformanceDataSeries perfSeries, Series series, double scale, string format)
  {
    series.ChartType = System.Web.UI.DataVisualization.Charting.SeriesChartType.Line;
    series.XValueType = System.Web.UI.DataVisualization.Charting.ChartValueType.Time;
    series.BorderWidth = 2;
    string dateFormate = Resources.Performance.TimeShortFormat;
    // Periods over 24 hours, e.g. 48, use the long time format in tooltips; 24 hours or less keep
    // the short one.
    if (perfSeries.Period.TotalHours > 24)
    {
      dateFormate = Resources.Performance.TimeLongFormat;
    }

    string tipContent = string.Empty;
    if (Request["monitorType"] == "perfsum")
    {
      string groupPath = string.Empty;
      if (model != null)
      {
        groupPath = model.Name;
      }
      // #VALX{...} is a chart keyword that the control replaces with each point's X value in the
      // given format.
      tipContent = Resources.Performance.Text_Model + groupPath + " " + Resources.Performance.Text_Perf + perfSeries.Indicator + " " + Resources.Performance.Text_Time + "#VALX{" + dateFormate + "}  " + Resources.Performance.Text_Value;
    }
    else
    {
      string serverPath = string.Empty;
      if (host != null)
      {
        serverPath = host.HostName;
      }
      string perfName = perfSeries.Indicator;
      bool isDrive = SysmonPfmUtility.isLunMonitoringPerformance(perfName, lunMonitoringProfile);
      if (isDrive)
      {
        perfName = GetLunPerfName(perfSeries);
      }
      tipContent = Resources.Performance.Text_Host + serverPath + " " + Resources.Performance.Text_Perf + perfName
        + " " + Resources.Performance.Text_Time + "#VALX{" + dateFormate + "}  " + Resources.Performance.Text_Value;
    }

    // Each point's tooltip ends with its Y value, formatted with the axis label format.
    for (int loop = 0; loop < series.Points.Count; loop++)
    {
      series.Points[loop].ToolTip = tipContent + SysmonPfmUtility.GetDataOutputString(series.Points[loop].YValues[0], format);
    }

    series.MarkerSize = 3;
    series.MarkerStyle = MarkerStyle.Circle;
    // #SERIESNAME is a chart keyword, so clicking a point posts back the series name.
    series.PostBackValue = "#SERIESNAME";
  }

  /// <summary>
  /// Typed view of Context.Profile; the cast throws if the profile is not a DefaultProfile.
  /// </summary>
  protected System.Web.Profile.DefaultProfile Profile
  {
    get
    {
      return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
    }
  }

  /// <summary>
  /// Typed view of the running application object, cast to the generated global_asax type.
  /// </summary>
  protected ASP.global_asax ApplicationInstance
  {
    get
    {
      return ((ASP.global_asax)(this.Context.ApplicationInstance));
    }
  }
}
