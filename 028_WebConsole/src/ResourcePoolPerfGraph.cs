/*
 * Serves JSON for a resource-pool performance graph. Page_Load branches on the action request
 * parameter: it saves or resets the user's graph setting, loads the setting for display, or checks
 * a requested time range and builds the performance-title table. Settings are read and written
 * through ISysmonPfmManager using a pair of conditions, one tied to the user and pool and one
 * common condition that carries only the graph ID. InitGraphSetting and InitFilterSetting flatten
 * a loaded setting into a Hashtable, which is serialized to the response at the end. Indicator
 * names are stored and compared URL-encoded, so the save path and the selection check agree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using log4net;
using ZenvoNor.Model;
using ZenvoNor.Model.Annotation;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Web.Lib;
using WebConsole.Business;
using WebConsole.Business.Conditions;
using WebConsole.Plugins;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;

public partial class Operating_Action_ResourcePerfmanceGraphAction_ResourcePoolPerfGraphAction : SSCPage
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Shared logger that records date-parsing failures in the check branch.
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_ResourcePerfmanceGraphAction_ResourcePoolPerfGraphAction).Name);

    /// <summary>
    /// saveGraphSetting and resetGraphSetting act on stored settings. Any other action except
    /// check, including a missing one, is the initial load, and check validates a time range. Every
    /// branch fills serializerData, which is written once at the end unless a date fails to parse.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        List<string> perfTitleList = new List<string>();

        if (Request["action"] == "saveGraphSetting")
        {
            List<GraphSetting> settingList = new List<GraphSetting>();
            GraphSetting individualSetting = new GraphSetting();
            // With an empty default, a request without resourcepoolId gives an individual
            // condition whose GUID and ResourcePoolId are empty strings.
            individualSetting.SettingCondition = this.CreateIndividualSettingCondition(string.Empty);
            individualSetting.Setting = this.SetGraphSetting();
            settingList.Add(individualSetting);

            string isCommonSetting = Request["commonSetting"];
            // Only the exact string true also stores the same Setting object under the common
            // condition, so both saved entries carry identical values.
            if (isCommonSetting == "true")
            {
                GraphSetting commonSetting = new GraphSetting();
                commonSetting.SettingCondition = this.CreateCommonSettingCondition();
                commonSetting.Setting = individualSetting.Setting;
                settingList.Add(commonSetting);
            }

            ISysmonPfmManager sysmonPfmManager = SSCUtility.GetManagerByType(typeof(ISysmonPfmManager).Name) as ISysmonPfmManager;
            // This branch adds nothing to serializerData, so the response is the serialized empty
            // Hashtable.
            sysmonPfmManager.SaveGraphSetting(settingList.ToArray());
        }
        else if (Request["action"] == "resetGraphSetting")
        {
            ISysmonPfmManager sysmonPfmManager = SSCUtility.GetManagerByType(typeof(ISysmonPfmManager).Name) as ISysmonPfmManager;
            // Deletes only the current user's setting for this pool. The reload below uses
            // commonOnly, so the response reflects the common setting or, if there is none, the
            // dummy fallback.
            SettingCondition deleteSettingCondition = CreateIndividualSettingCondition(string.Empty);
            sysmonPfmManager.DeleteGraphSetting(new SettingCondition[] { deleteSettingCondition });

            GraphSetting graphSettingCurrent = this.GetGraphSetting(true, string.Empty);
            this.InitGraphSetting(serializerData, graphSettingCurrent, perfTitleList);
        }
        else if (Request["action"] != "check")
        {
            string defaultSelectedTarget = Resources.Performance.Text_ResourecPoolSummary;
            serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["groupid"], defaultSelectedTarget));

            string selectedTarget = Request["resourcepoolId"];
            serializerData.Add("resourcepoolId", selectedTarget);
            serializerData.Add("resourcepoolName", Request["resourcepoolName"]);
            // Queries both the user's own setting for this pool and the common one;
            // GetGraphSetting falls back to a dummy when neither yields a result.
            GraphSetting graphSettingCurrent = this.GetGraphSetting(false, selectedTarget);
            this.InitGraphSetting(serializerData, graphSettingCurrent, perfTitleList);
        }
        else
        {
            // If the start date fails to parse, only the startdateerror key is sent, with the
            // value Format or Argument, and the range checks are skipped.
            DateTime startDateTime = DateTime.MinValue;
            try
            {
                startDateTime =	WebConsole.Web.Util.SSCUtility.ConvertJSDateValueToUTCDateTime(Request["startDateTime"]);
            }
            catch (System.FormatException ex)
            {
                logger.Error("The format of start date is incorrect", ex);
                serializerData.Add("startdateerror", "Format");
                this.Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            }
            catch (System.ArgumentException ex)
            {
                logger.Error("The start date is incorrect", ex);
                serializerData.Add("startdateerror", "Argument");
                this.Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            }

            TimeSpan period = TimeSpan.MinValue;
            // isSpecifiedEndTime must be an integer string. A value of 1 means an explicit end
            // date; any other value means a period length and unit.
            if (int.Parse(Request["isSpecifiedEndTime"]) == 1)
            {
                DateTime endDateTime = DateTime.MinValue;
                try
                {
                    endDateTime = WebConsole.Web.Util.SSCUtility.ConvertJSDateValueToUTCDateTime(Request["endDateTime"]);
                }
                catch (System.FormatException ex)
                {
                    logger.Error("The format of end date is incorrect", ex);
                    serializerData.Add("enddateerror", "Format");
                    this.Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                    return;
                }
                catch (System.ArgumentException ex)
                {
                    logger.Error("The end date is incorrect", ex);
                    serializerData.Add("enddateerror", "Argument");
                    this.Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                    return;
                }
                // The period comes from the raw millisecond values, each multiplied by 10,000
                // ticks per millisecond. For example, start 1000 and end 3601000 differ by
                // 3,600,000 ms, which is a one-hour TimeSpan.
                period = (new TimeSpan(long.Parse(Request["endDateTime"]) * 10000)) - (new TimeSpan(long.Parse(Request["startDateTime"]) * 10000));
            }
            else
            {
                string periodValue = Request["period"];
                string periodUnit = Request["periodUnit"];
                // Without an end date, the period is built from the period value and unit by
                // SysmonPfmUtility.
                period = SysmonPfmUtility.GetPeriodTimeSpan(periodValue, periodUnit);
            }

            TimeSpan interval = TimeSpan.MinValue;
            string autoPlotInterval = Request["autoPlotInterval"];
            // Any value other than the exact string true uses the explicit plotInterval.
            if (autoPlotInterval != "true")
            {
                interval = SysmonPfmUtility.GetIntervalTimeSpan(Request["plotInterval"]);
            }
            else
            {
                // The automatic interval is one fortieth of the period. A one-hour period of
                // 36,000,000,000 ticks gives 900,000,000 ticks, which is 90 seconds.
                interval = new TimeSpan(period.Ticks / 40);
            }

            int graphMode = int.Parse(Request["graphMode"]);
            
            if (graphMode == 1)
            {
                // With no end date the range ends at start plus period. isErrorPeriod is flagged
                // when start is at or past DateTime.MaxValue minus the period minus one interval,
                // which keeps start + period + interval below the largest DateTime.
                if (int.Parse(Request["isSpecifiedEndTime"]) != 1)
                {
                    if (startDateTime >= (DateTime.MaxValue.Subtract(period) - interval))
                    {
                        serializerData.Add("isErrorPeriod", true);
                    }
                }
                // isErrorStartTime is flagged when one interval before the start falls earlier
                // than 1 January 1753.
                if (startDateTime.Subtract(interval) < (new DateTime(1753, 1, 1)))
                {
                    serializerData.Add("isErrorStartTime", true);
                }
            }
            else
            {
                // In other modes the range ends now, so isErrorPeriod is flagged when now minus
                // the period falls before 1 January 1753.
                if (DateTime.UtcNow.Subtract(period) < (new DateTime(1753, 1, 1)))
                {
                    serializerData.Add("isErrorPeriod", true);
                }
            }

            // The title table is built only when a pool id is given. The error flags added above
            // do not stop this step.
            if (!string.IsNullOrEmpty(Request["resourcePoolid"]))
            {
                List<string> euiList = new List<string>();
                List<string> perfTitles = this.GetPerfTitlesFromFilterSetting(ref euiList);
                
                // The page size comes from graphpagesize if present, otherwise from configuration,
                // which falls back to 20.
                string graphPageSize = string.IsNullOrEmpty(Request["graphpagesize"]) ?
                    CustomConfigManager.Instance.GetStringValue("Operting", "PerformanceGraph.MachineSummary.DefaultPageSize", "20") : Request["graphpagesize"];
                serializerData.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox
                    ("pagesizescombobox", graphPageSize, "Operting", "PerformanceGraph.MachineSummary.PageSizes"));
                // InitPerfTitleTable rewrites perfTitles to the row ids of the table it returns,
                // so it must run before perfTitles is encoded and stored below.
                serializerData.Add("perfTitleListTable", InitPerfTitleTable(SSCUtility.ParseStringToInt(graphPageSize), perfTitles));
                List<string> encodePerfTitles = this.getEncodePerfTitleList(perfTitles);
                serializerData.Add("perfTitleList", perfTitles);
                serializerData.Add("encodePerfTitleList", encodePerfTitles);
            }
        }
        // This is the single response for every path except the early returns on date errors.
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }


    /// <summary>
    /// Builds the condition for the logged-in user's own resourcePoolSum setting. A request pool id
    /// goes through StringToGuid and the N format, which gives 32 hex digits without hyphens, and
    /// is stored as both GUID and ResourcePoolId. Without a request pool id, the given default is
    /// used. Host, performance info and model are set to null.
    /// </summary>
    private SettingCondition CreateIndividualSettingCondition(string defaultSelectedTarget)
    {
        SettingCondition settingCondition = new SettingCondition();
        settingCondition.UserID = this.GetCurrentUserId();
        settingCondition.GraphID = "resourcePoolSum";
        if (string.IsNullOrEmpty(Request["resourcepoolId"]))
        {
            settingCondition.GUID = settingCondition.ResourcePoolId = defaultSelectedTarget;
        }
        else
        {
            settingCondition.GUID = settingCondition.ResourcePoolId = SSCUtility.StringToGuid(Request["resourcepoolId"]).ToString("N");
        }
        settingCondition.HostID = null;
        settingCondition.PerfInfo = null;
        settingCondition.ModelID = null;
        return settingCondition;
    }

    /// <summary>
    /// The common condition sets only the graph ID. User ID is left unset and GUID is null, so it
    /// names no user or pool.
    /// </summary>
    private SettingCondition CreateCommonSettingCondition()
    {
        SettingCondition commonSetting = new SettingCondition();
        commonSetting.GraphID = "resourcePoolSum";
        commonSetting.GUID = null;
        return commonSetting;
    }

    /// <summary>
    /// Always returns two entries. Index 0 is the individual condition, or null when commonOnly is
    /// true, and index 1 is the common condition, so the common condition keeps the same position
    /// in both cases.
    /// </summary>
    private SettingCondition[] GetSettingCondition(bool commonOnly, string selectedTarget)
    {
        List<SettingCondition> settingConditions = new List<SettingCondition>();
        if (!commonOnly)
        {
            SettingCondition individual = CreateIndividualSettingCondition(selectedTarget);
            settingConditions.Add(individual);
        }
        else
        {
            settingConditions.Add(null);
        }
        SettingCondition common = CreateCommonSettingCondition();
        settingConditions.Add(common);
        return settingConditions.ToArray();
    }

    /// <summary>
    /// Any exception from the manager lookup or query is swallowed. A failure or a null result
    /// falls back to SysmonPfmUtility's dummy setting, with UpdateInterval set to 2 and PeriodUnit
    /// set to 3.
    /// </summary>
    private GraphSetting GetGraphSetting(bool commonOnly, string selectedTarget)
    {
        SettingCondition[] setConditions = GetSettingCondition(commonOnly, selectedTarget);
        GraphSetting graphSettingCurrent = null;
        try
        {
            ISysmonPfmManager manager = SSCUtility.GetManagerByType(typeof(ISysmonPfmManager).Name) as ISysmonPfmManager;
            graphSettingCurrent = manager.GetGraphSetting(setConditions);
        }
        catch
        {
        }

        if (graphSettingCurrent == null)
        {
            graphSettingCurrent = SysmonPfmUtility.CreateDummySetting();
            graphSettingCurrent.Setting.UpdateInterval = 2;
            graphSettingCurrent.Setting.PeriodUnit = 3;
        }

        return graphSettingCurrent;
    }

    /// <summary>
    /// Copies a setting into serializerData. Graph type 0 gets a window that ends now and starts
    /// one period earlier. Other types read StartTime as a JavaScript millisecond string and, when
    /// EndTime is blank, derive the end from start plus period.
    /// </summary>
    private void InitGraphSetting(Hashtable serializerData, GraphSetting setting, List<string> perfTitleList)
    {
        serializerData.Add("statInfo", setting.Setting.Statistic);
        serializerData.Add("type", setting.Setting.GraphType);
        if (setting.Setting.GraphType == 0)
        {
            serializerData.Add("updateInterval", setting.Setting.UpdateInterval);
            serializerData.Add("initSearchStartDateTime", (DateTime.UtcNow - SysmonPfmUtility.GetPeriodTimeSpan(setting.Setting.Period.ToString(), setting.Setting.PeriodUnit.ToString())));
            serializerData.Add("initSearchEndDateTime", (DateTime.UtcNow));
        }
        else
        {
            serializerData.Add("initSearchStartDateTime", WebConsole.Web.Util.SSCUtility.ConvertJSDateValueToUTCDateTime(setting.Setting.StartTime));
            if (string.IsNullOrWhiteSpace(setting.Setting.EndTime))
            {
                // A blank EndTime is how SetGraphSetting records a range given by period rather
                // than by end date.
                serializerData.Add("isSpecifiedEndTime", 0);
                // Adds the period in milliseconds to the stored start. Start 1000 with a one-hour
                // period gives 1000 + 36,000,000,000 / 10,000 = 3,601,000, which is converted back
                // to a DateTime. StartTime must parse as a long.
                serializerData.Add("initSearchEndDateTime", WebConsole.Web.Util.SSCUtility.ConvertJSDateValueToUTCDateTime((long.Parse(setting.Setting.StartTime) + SysmonPfmUtility.GetPeriodTimeSpan(setting.Setting.Period.ToString(), setting.Setting.PeriodUnit.ToString()).Ticks / TimeSpan.TicksPerMillisecond).ToString()));
            }
            else
            {
                serializerData.Add("isSpecifiedEndTime", 1);
                serializerData.Add("initSearchEndDateTime", WebConsole.Web.Util.SSCUtility.ConvertJSDateValueToUTCDateTime(setting.Setting.EndTime));
            }
        }
        serializerData.Add("period", setting.Setting.Period);
        serializerData.Add("periodUnit", setting.Setting.PeriodUnit);
        serializerData.Add("autoPlotInterval", setting.Setting.AutoSetPlotInterval);
        if (!setting.Setting.AutoSetPlotInterval)
        {
            // This mirrors SetGraphSetting, which reads PlotInterval only when the interval is not
            // automatic.
            serializerData.Add("plotInterval", setting.Setting.PlotInterval);
        }

        this.InitFilterSetting(serializerData, setting.Setting.FilterSetting);

        int defaultPageSize = CustomConfigManager.Instance.GetIntValue("Operting", "PerformanceGraph.MachineSummary.DefaultPageSize", 20);
        // A stored page size of 0 is replaced by the configured default, which is 20 if unset.
        serializerData.Add("pagesize", setting.Setting.PageSize == 0 ? defaultPageSize : setting.Setting.PageSize);
    }



    /// <summary>
    /// Builds the one-column indicator table from the filter objects, their URL-encoded names as
    /// row ids and one selection flag per row. The filter, id and flag inputs must be parallel and
    /// equal in length.
    /// </summary>
    private SSCTableView InitFilterSettingTable(List<PerformanceFilter> performanceFilter, List<string> encodeFilterInfoList, bool[] isSelectedArray)
    {
        GraphFilterTableModel tableModel = new GraphFilterTableModel(this, 1);
        tableModel.SetObjects(performanceFilter.ToArray(), encodeFilterInfoList.ToArray(), null, isSelectedArray);
        SSCTableView view = WebConsole.Web.Util.SSCUtility.CreateSSCTableView(tableModel);
        return view;
    }



    /// <summary>
    /// Splits the request's machinePerfIndicatorList into titles. A null or empty split result
    /// gives an empty list.
    /// </summary>
    private List<string> GetPerfTitlesFromFilterSetting(ref List<string> euiList)
    {
        List<string> perfTitles = new List<string>();

        string[] perfTitleArray = WebConsole.Web.Util.SSCUtility.StringSplit(Request["machinePerfIndicatorList"]);
        if (perfTitleArray != null && perfTitleArray.Length > 0)
        {
            perfTitles.AddRange(perfTitleArray);
        }

        return perfTitles;
    }

    /// <summary>
    /// Lists the indicators available for the requested pool; isSubPool must be present, because
    /// Equals is called on it. If saved indicators exist, a title is selected when its encoded form
    /// is among them. A saved filter without indicators selects none, and no saved filter selects
    /// all. The three lists grow together, one entry per title, in SysmonPfmUtility's order.
    /// </summary>
    private void InitFilterSetting(Hashtable serializerData, FilterSetting filterSetting)
    {
        List<string> perfTitles = SysmonPfmUtility.GetPerfTitlesByResourcePoolId(SSCUtility.StringToGuid(Request["resourcepoolId"]), Request["isSubPool"].Equals("true"));
        List<bool> isSelectedPerfTitleList = new List<bool>();
        List<PerformanceFilter> perfFilterList = new List<PerformanceFilter>();
        List<string> encodePerfTitleList = new List<string>();

        if (filterSetting != null)
        {
            if (filterSetting.MachinePerfIndicators != null
                && filterSetting.MachinePerfIndicators.Length > 0)
            {
                List<string> isSelectedPerfTitleStringList = new List<string>();
                foreach (string perf in filterSetting.MachinePerfIndicators)
                {
                    isSelectedPerfTitleStringList.Add(perf);
                }
                
                foreach (string perf in perfTitles)
                {
                    // The comparison uses the encoded form because SetFilterSettings stores
                    // indicators URL-encoded.
                    string encodePerfTitle = HttpUtility.UrlEncode(perf);
                    encodePerfTitleList.Add(encodePerfTitle);
                    PerformanceFilter perffilter = new PerformanceFilter(perf, "MachinePerfIndicator");
                    perfFilterList.Add(perffilter);
                    this.SetSelectedStatus(isSelectedPerfTitleList, isSelectedPerfTitleStringList, encodePerfTitle);
                }
            }
            else
            {
                foreach (string perf in perfTitles)
                {
                    encodePerfTitleList.Add(HttpUtility.UrlEncode(perf));
                    PerformanceFilter perffilter = new PerformanceFilter(perf, "MachinePerfIndicator");
                    perfFilterList.Add(perffilter);
                    isSelectedPerfTitleList.Add(false);
                }
            }
        } 
        else
        {
            foreach (string perf in perfTitles)
            {
                encodePerfTitleList.Add(HttpUtility.UrlEncode(perf));
                PerformanceFilter perffilter = new PerformanceFilter(perf, "MachinePerfIndicator");
                perfFilterList.Add(perffilter);
                isSelectedPerfTitleList.Add(true);
            }
        }

        serializerData.Add("perfindicatortable", this.InitFilterSettingTable(perfFilterList, encodePerfTitleList, isSelectedPerfTitleList.ToArray()));
    }

    /// <summary>
    /// Appends exactly one flag per call, which keeps the flag list aligned with the filter list.
    /// Contains is an exact, case-sensitive match.
    /// </summary>
    private void SetSelectedStatus(List<bool> selectedStatus, List<string> existStringList, string targetString)
    {
        if (existStringList.Contains(targetString))
        {
            selectedStatus.Add(true);
        }
        else
        {
            selectedStatus.Add(false);
        }
    }

    /// <summary>
    /// URL-encodes each title and keeps the order and count.
    /// </summary>
    private List<string> getEncodePerfTitleList(List<string>perfTitleList)
    {
        List<string> encodePerfTitleList = new List<string>();
        foreach (string perfTitle in perfTitleList)
        {
            encodePerfTitleList.Add(HttpUtility.UrlEncode(perfTitle));
        }
        return encodePerfTitleList;
    }

    /// <summary>
    /// Reads the graph setting from the request. statInfo and graphMode, and period and periodUnit
    /// where read, must be integer strings. For the realtime type, UpdateInterval defaults to 1
    /// when updateInterval is empty.
    /// </summary>
    private Setting SetGraphSetting()
    {
        Setting setting = new Setting();

        setting.Statistic = int.Parse(Request["statInfo"]);
        setting.GraphType = int.Parse(Request["graphMode"]);
        if (setting.GraphType == (int)E_GraphType.Realtime)
        {
            setting.UpdateInterval = 1;
            if (!string.IsNullOrEmpty(Request["updateInterval"]))
            {
                setting.UpdateInterval = int.Parse(Request["updateInterval"]);
            }
            setting.Period = int.Parse(Request["period"]);
            setting.PeriodUnit = int.Parse(Request["periodUnit"]);
        }
        else if (setting.GraphType == (int)E_GraphType.History)
        {
            setting.StartTime = Request["startDateTime"];
            if (int.Parse(Request["isSpecifiedEndTime"]) == 1)
            {
                setting.EndTime = Request["endDateTime"];
                // With an explicit end date, Period and PeriodUnit get the fixed values 1 and 2
                // instead of request values.
                setting.Period = 1;
                setting.PeriodUnit = 2;
            }
            else
            {
                // An empty EndTime marks a period-based range for InitGraphSetting.
                setting.EndTime = string.Empty;
                setting.Period = int.Parse(Request["period"]);
                setting.PeriodUnit = int.Parse(Request["periodUnit"]);
            }
        }

        string autoPlotInterval = Request["autoPlotInterval"];
        if (autoPlotInterval == "true")
        {
            setting.AutoSetPlotInterval = true;
        }
        else
        {
            setting.AutoSetPlotInterval = false;
            // plotInterval is read, and must parse, only when autoPlotInterval is not true.
            setting.PlotInterval = int.Parse(Request["plotInterval"]);
        }

        this.SetFilterSettings(setting);
        // A page size of 0 is later replaced by the configured default in InitGraphSetting.
        setting.PageSize = WebConsole.Web.Util.SSCUtility.ParseStringToInt(Request["pageSize"]);

        return setting;
    }

    /// <summary>
    /// Stores the chosen indicators URL-encoded, which is the form InitFilterSetting compares
    /// against. When machinePerfIndicatorList is absent, MachinePerfIndicators is not assigned.
    /// </summary>
    private void SetFilterSettings(Setting graphSetting)
    {
        FilterSetting filterSetting = new FilterSetting();

        if (Request["machinePerfIndicatorList"] != null)
        {
            string[] machinePerfIndicatorArray = WebConsole.Web.Util.SSCUtility.StringSplit(Request["machinePerfIndicatorList"]);
            List<string> MachinePerfIndicatorEncodeList = new List<string>();
            for (int i = 0; i < machinePerfIndicatorArray.Length; i++)
            {
                MachinePerfIndicatorEncodeList.Add(HttpUtility.UrlEncode(machinePerfIndicatorArray[i]));
            }
            filterSetting.MachinePerfIndicators = MachinePerfIndicatorEncodeList.ToArray();
        }

        graphSetting.FilterSetting = filterSetting;
    }

    /// <summary>
    /// Get current user Id
    /// </summary>
    private String GetCurrentUserId()
    {
        // Looks up the account by login name. A non-empty identifier is returned through
        // GuidToString, and an empty GUID gives an empty string.
        IUserManager userManager = 
            SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        UserAccount currentUser = userManager.QueryUserAccountByName(LoginManager.UserName);
        if (currentUser.Identifier != Guid.Empty)
        {
            return SSCUtility.GuidToString(currentUser.Identifier);
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the perf-title table stored in the default detail view, rebuilding and saving it
    /// when the check below fails. It also rewrites perfTitleList to the table's row ids. maxRow is
    /// used only when a new table is built.
    /// </summary>
    private SSCTableView InitPerfTitleTable(int maxRow, List<string> perfTitleList)
    {
        DefaultView view = WebConsole.Web.Util.SSCUtility.GetDefaultDetailView();
        SSCTableView tableview = (SSCTableView)view["perftitlelisttable"];

        // The table cached in the detail view is reused unless its row count differs from the
        // requested titles. The count and the set of titles are both compared.
        if (tableview == null || tableview != null && (tableview.tableModel.GetObjects().Length != perfTitleList.Count
            || !new HashSet<object>(tableview.tableModel.GetObjects().Cast<object>()).SetEquals(perfTitleList)))
        {
            // Titles serve as both row objects and row ids, so the ids read back below are the
            // titles themselves.
            GraphTableModel tableModel = new GraphTableModel(this, 1);
            tableModel.SetObjects(perfTitleList.ToArray(), perfTitleList.ToArray());
            tableview = WebConsole.Web.Util.SSCUtility.CreateSSCTableView(tableModel, maxRow);
            // Saving under perftitlelisttable lets a later request reuse this table.
            WebConsole.Web.Util.SSCUtility.SaveDetailTableView(tableview, "perftitlelisttable");
        }
        // Reuse is decided by set equality, so a reused table keeps its own row order, and after
        // this refill the caller's list follows that order.
        perfTitleList.Clear();
        for (int i = 0; i < tableview.tableModel.rows.Length; i++)
        {
            perfTitleList.Add(tableview.tableModel.rows[i].rowId);
        }

        return tableview;
    }
}

/// <summary>
/// Pairs an indicator name with a type. In this file every instance is created with type
/// MachinePerfIndicator.
/// </summary>
class PerformanceFilter
{
    private string name;
    private string type;

    public PerformanceFilter(string name, string type)
    {
        Name = name;
        Type = type;
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public string Type
    {
        get { return type; }
        set { type = value; }
    }
}

/// <summary>
/// One-column table model whose rows are PerformanceFilter objects.
/// </summary>
class GraphFilterTableModel : WebConsole.Serialize.SSCTableModel
{
    private SSCPage page;

    public GraphFilterTableModel(SSCPage page, int columnCount)
        : base(columnCount)
    {
        this.page = page;
    }

    /// <summary>
    /// 将对象obj转化为指定的单元格
    /// </summary>
    /// <param name="obj">传入的数据</param>
    /// <param name="column">要创建的单元格的列位置</param>
    /// <returns>SSCTableCell: 创建好的Table单元格 </returns>
    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell cell = new SSCTableCell();
        PerformanceFilter filter = obj as PerformanceFilter;
        // Column 0 shows the filter name as text and title and puts its type in displayValue; the
        // types Lun and LunPerfIndicator add the blue css class. Any other column returns an empty
        // cell.
        switch (column)
        {
            case 0:
                cell = SSCTableCell.CreateTextCell(filter.Name);
                cell.title = filter.Name;
                cell.displayValue = filter.Type;
                if (filter.Type == "LunPerfIndicator" || filter.Type == "Lun")
                {
                    cell.css = "blue";
                }
                break;
            default:
                break;
        }

        return cell;
    }
}

/// <summary>
/// Table model for the perf-title list, with one title string per row.
/// </summary>
class GraphTableModel : WebConsole.Serialize.SSCTableModel
{
    private SSCPage page;

    public GraphTableModel(SSCPage page, int columnCount)
        : base(columnCount)
    {
        this.page = page;
    }
    /// <summary>
    /// 将对象obj转化为指定的单元格
    /// </summary>
    /// <param name="obj">传入的数据</param>
    /// <param name="column">要创建的单元格的列位置</param>
    /// <returns>SSCTableCell: 创建好的Table单元格 </returns>
    public override SSCTableCell ConvertToCell(object obj, int column)
    {
        SSCTableCell cell = new SSCTableCell();
        string perfTitle = obj as string;
        // Column 0 shows the URL-encoded title, and any other column returns an empty cell.
        switch (column)
        {
            case 0:
                cell = SSCTableCell.CreateTextCell(HttpUtility.UrlEncode(perfTitle));
                break;
            default:
                break;
        }
        
        return cell; 
    }
}
