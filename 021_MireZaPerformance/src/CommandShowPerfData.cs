using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using MireZa.Utilities;
using MireZa.Common;
using Caltetix.Framework.CLI;
using MireZa.Performance;

namespace MireZa.Performance
{
    public class CommandShowPerfData : CommonCommand
    {
        /// <summary>
        /// Holds one value of performance data
        /// </summary>
        public class RealData
        {
            private float data;

            public RealData()
            {
                this.data = 0f;
            }

            public float Data
            {
                get { return this.data; }
                set { this.data = value; }
            }
        } // End of RealData

        private class ParameterShowPerfData
        {
            // parameter
            public List<string> Path;                   // -p[ath]
            public Dictionary<string, string> PvmToPfmPathMapping;          // Path => Node mapping
            public List<string> Node;                   // -n[ode]
            public List<string> PerfInfoTitle;          // -i[ndicator]
            public List<StatisticalMethod> StatisticalMethod;    // -s[statistic]
            public DateTime StartTime;                  // -st[art]
            public DateTime EndTime;                    // -end
            public TimeSpan Period;                     // -pe[riod]
            public TimeSpan Interval;                    // -int[erval]

            // used to makelogonservicegateway
            public string Server;       // -se[rver]
            public int Port;            // -po[rt]
            public string UserName;     // -us[er]
            public string PassWord;     // -pass[word]

            public ParameterShowPerfData()
            {
                this.Node = null;
                this.Path = null;
                this.PvmToPfmPathMapping = null;
                this.PerfInfoTitle = null;
                this.StatisticalMethod = null;
                this.StartTime = DateTime.MinValue;
                this.EndTime = DateTime.MinValue;
                this.Period = TimeSpan.MinValue;
                this.Interval = TimeSpan.MinValue;
                this.Server = string.Empty;
                this.Port = 0;
                this.UserName = string.Empty;
                this.PassWord = string.Empty;
            }
        } // End of ParameterShowPerfData

        private enum ArgumentName
        {
            node,
            path,
            indicator,
            statistic,
            start,
            end,
            period,
            interval,
            server,
            port,
            user,
            password,
            tab,
            t,
            column,
            noblank
        }  // End of enum ArgumentName

        private List<string> optionKeys = null;             // List of valid Parameter

        // Records the number of values used for command parameters
        // -1 means the command parameter cannot be specified as a value
        //  0 is used when a list of values can be assigned for the command parameter
        //  1 When you must fix the value to 1 to the command
        //  2 means assign one or more values
        private Dictionary<string, int> canFollowValueCounts = null;

        // Record required entries for command options
        // true is specified at the entry required option 
        private Dictionary<string, bool> mustBeEntried = null;

        private ParameterShowPerfData querySpec = null;
        private string delimeter = null;

        public bool? isShowIndicatorColumn;
        private bool isNoBlank = false;



        /// <summary>
        /// It is an instance construction.
        /// </summary>
        /// <param name="p">Parameter setting</param>
        public CommandShowPerfData(Parameters p)
            : base(p)
        {
            this.optionKeys = new List<string>();
            this.canFollowValueCounts = new Dictionary<string, int>();
            this.mustBeEntried = new Dictionary<string, bool>();

            // Get the option names for Show Perf Data command
            // Generated from the ArgumentName enumeration.
            string[] names = Enum.GetNames(typeof(ArgumentName));
            foreach (string name in names)
            {
                // Regist keys
                optionKeys.Add(name);

                // Register the expected number of values that can be specified for parameter 
                // -1  => Cannot assign to parameter as a value 
                // 0   => It is the case that the choice of the list of values for the parameter 
                // 1   => If you want to fix the value 1 in parameter 
                // 2   => If you want to assign more than one value in parameter 
                if (string.Compare(name, ArgumentName.t.ToString(), true) == 0 ||
                    string.Compare(name, ArgumentName.tab.ToString(), true) == 0 ||
                    string.Compare(name, ArgumentName.noblank.ToString(), true) == 0)
                {
                    /* t, tab, noblank */
                    this.canFollowValueCounts.Add(name, -1);
                }
                else if (
                         string.Compare(name, ArgumentName.node.ToString(), true) == 0 ||
                         string.Compare(name, ArgumentName.path.ToString(), true) == 0 ||
                         string.Compare(name, ArgumentName.indicator.ToString(), true) == 0 ||
                         string.Compare(name, ArgumentName.statistic.ToString(), true) == 0)
                {
                    /* node, path, indicator, statistic */
                    this.canFollowValueCounts.Add(name, 2);
                }
                else if (string.Compare(name, ArgumentName.column.ToString(), true) == 0)
                {
                    /* column */
                    this.canFollowValueCounts.Add(name, 0);
                }
                else
                {
                    this.canFollowValueCounts.Add(name, 1);
                }

                // Register the required entries.
                // true  => It is required to input the value in the parameters
                // false => Items that can be omitted are entered in the parameter
                if (
                    string.Compare(name, ArgumentName.node.ToString(), true) == 0 ||
                    string.Compare(name, ArgumentName.path.ToString(), true) == 0 ||
                    string.Compare(name, ArgumentName.indicator.ToString(), true) == 0 ||
                    string.Compare(name, ArgumentName.statistic.ToString(), true) == 0)
                {
                    /* -node or -path, -indicator, -statistic */
                    this.mustBeEntried.Add(name, true);
                }
                else
                {
                    this.mustBeEntried.Add(name, false);
                }
            }
        } // End of CommandShowPerfData(Parameters p)



        /// <summary>
        /// Executes the command
        /// </summary>
        public override void Do()
        {

            Logger.TraceWriteLine(true, "Show PerformanceData", null);

            try
            {
                // Check parameter
                this.CheckParameter();

                // Analyze parameters
                this.GetParameterValue();

                // Get log-on information
                this.Logon();

                // Get Performance data
                List<string> sysmonNodeList = new List<string>();
                List<string> pvmNodeList = new List<string>();
                // Changes from -path to -node specification
                this.GetTargetNode(ref pvmNodeList, ref sysmonNodeList);
                if (sysmonNodeList.Count == 0)
                    return;

                // Too many parameter specification errors
                // Only three combinations are allowed.
                // statistic is multiple when path or indicator is multiple
                if (this.querySpec.Node == null &&
                    (
                     sysmonNodeList.Count > 1 ||
                     this.querySpec.PerfInfoTitle.Count > 1)
                     &&
                     this.querySpec.StatisticalMethod.Count > 1)
                {
                    Logger.TraceWriteLine(null, null,
                            "statistic is assigned as multiple when path or indicator is assigned as multiple also.");
                    throw new ParameterException(CommandStr.ErrArgumentWhenPathSpecified);
                }

                // Several nodes and several indicators together need either a split into one table
                // per node (-column indicator), one table per indicator (-column node), or one
                // wide table when -column is absent or unrecognised.
                if (sysmonNodeList.Count > 1
                    && this.querySpec.PerfInfoTitle.Count > 1)
                {
                    // Output count to inspection item by specifying the switch = 1 Target acquisition, graph display, etc.
                    // Case of multiple counted columns multiple column display
                    if (isShowIndicatorColumn == true)
                    {
                        foreach (string pvmNode in pvmNodeList)
                        {
                            List<string> tmpNodeList = new List<string>();
                            tmpNodeList.Add(pvmNode);

                            List<string> tmppfmNodeList = new List<string>();
                            // The mapping is only filled on the -path route; with -node it is null
                            // and this lookup throws.
                            tmppfmNodeList.Add(this.querySpec.PvmToPfmPathMapping[pvmNode]);

                            ArrayList datas = this.GetPerformanceData(tmppfmNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                            // Column headers show the names the user gave: path names with -path,
                            // node names with -node.
                            if (this.querySpec.Node == null)
                            {
                                DisplayPerformanceData(datas, tmpNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                            }
                            else
                            {
                                DisplayPerformanceData(datas, tmppfmNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                            }
                        }
                    }
                    // Display the count result count on the inspection item column basis. 
                    // Therefore, it must be one performance information.
                    // Get the target, revise the graph display
                    // If the count result count is multiple, node row display
                    else if (isShowIndicatorColumn == false)
                    {
                        foreach (string indicator in this.querySpec.PerfInfoTitle)
                        {
                            List<string> tmpIndicatorList = new List<string>();
                            tmpIndicatorList.Add(indicator);
                            ArrayList datas = GetPerformanceData(sysmonNodeList, tmpIndicatorList, this.querySpec.StatisticalMethod);

                            if (this.querySpec.Node == null)
                            {
                                DisplayPerformanceData(datas, pvmNodeList, tmpIndicatorList, this.querySpec.StatisticalMethod);
                            }
                            else
                            {
                                DisplayPerformanceData(datas, sysmonNodeList, tmpIndicatorList, this.querySpec.StatisticalMethod);
                            }
                        }
                    }
                    else
                    {
                        ArrayList datas = GetPerformanceData(sysmonNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                        if (this.querySpec.Node == null)
                        {
                            DisplayPerformanceData(datas, pvmNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                        }
                        else
                        {
                            DisplayPerformanceData(datas, sysmonNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                        }
                    }
                }
                else
                {
                    // Get the target, revise the graph display
                    ArrayList datas = GetPerformanceData(sysmonNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);

                    // Display results
                    if (this.querySpec.Node == null)
                    {
                        DisplayPerformanceData(datas, pvmNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                    }
                    else
                    {
                        DisplayPerformanceData(datas, sysmonNodeList, this.querySpec.PerfInfoTitle, this.querySpec.StatisticalMethod);
                    }
                }
            }
            catch (ConnectionException ex)
            {
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                // Fail to connect with ServiceGateway
                showMessage.Show(ex.Message);
            }
            catch (SocketException ex)
            {
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                // The connection ends with service gateway during communications
                showMessage.Show(CommandStr.ErrShowPerfDataDisconnectService);
            }
            catch (ParameterException ex)
            {
                // Parameter error
                showMessage.Show(ex.Message);
            }
            finally
            {
                // Log off from serivce gateway
                Logout();
                Logger.TraceWriteLine(false, "Show PerformanceData", null);
            }
        }   // End of Do()


        /// <summary>
        /// Get node name list
        /// </summary>
        private void GetTargetNode(ref List<string> pvmNodeList, ref List<string> sysmonNodeList)
        {
            if (this.querySpec.Node != null)
            {
                // Use exist node name if -node option given
                sysmonNodeList = this.querySpec.Node;
            }
            else
            {
                this.SetPvmToPfmPathMapping();
                if (this.querySpec.PvmToPfmPathMapping.Count == 0)
                    return;

                foreach (KeyValuePair<string, string> kvp in this.querySpec.PvmToPfmPathMapping)
                    pvmNodeList.Add(kvp.Key);

                // Sorting the path names fixes the column order, and sysmonNodeList is filled in
                // the same order so both lists stay index-aligned.
                pvmNodeList.Sort();

                foreach (string pvmNode in pvmNodeList)
                    sysmonNodeList.Add(this.querySpec.PvmToPfmPathMapping[pvmNode]);
            }  // End if(this.querySpec.Node != null)
        } // End of GetTargetNode(ref List<string> pvmNodeList, ref List<string> sysmonNodeList)



        //
        // Methods to divide them by internal processing from here
        //

        /// <summary>
        /// Check parameter
        /// </summary>
        private void CheckParameter()
        {
            try
            {
                // debug
                Logger.TraceWriteLine(true, "CheckParameter", null);

                // While Parameters class constructor processing
                // When processing the command line, there is a contingency that the analysis processing of the command line argument (args) to the Parameter class should also be OK.
                // However, there is a possibility that the parameter are added or changed.
                if (this.parameter == null || this.parameter.ArgTable.Count == 0)
                {
                    Logger.TraceWriteLine(null, null, "Show help.");
                    throw new ParameterException(CommandStr.ShowPerfDataHelp);
                }

                // Confirm legitimacy of the entered parameter 
                foreach (string optionKey in this.parameter.ArgTable.Keys)
                {
                    // It checks whether there is any extra option
                    if (this.optionKeys.Contains(optionKey) == false)
                    {
                        Logger.TraceWriteLine(null, null, "Unknown parameter is occured.");
                        string msg = string.Format(CommandStr.ErrHaveNotThisOptionKey, optionKey);
                        throw new ParameterException(msg);
                    }
                }

                foreach (string optionKey in this.optionKeys)
                {
                    if (this.parameter.ArgTable.ContainsKey(optionKey) == false)
                    {
                        // When the option does not exist in the command line and is the required option, an error is thrown 
                        if (this.mustBeEntried[optionKey] == true)
                        {
                            // Node and path are each required only when the other is absent;
                            // giving both is rejected below.
                            if (string.Compare(optionKey, ArgumentName.node.ToString(), true) == 0 &&
                                this.parameter.ArgTable.ContainsKey(ArgumentName.path.ToString()) == true)
                            {
                                // Node or path either one of these two is appropriate
                                continue;
                            }
                            if (string.Compare(optionKey, ArgumentName.path.ToString(), true) == 0 &&
                                this.parameter.ArgTable.ContainsKey(ArgumentName.node.ToString()) == true)
                            {
                                // Node or path either one of these two is appropriate
                                continue;
                            }

                            Logger.TraceWriteLine(null, null, "Must be entried option is not inputed.");
                            string msg = string.Format(CommandStr.ShowPerfDataMustEntryOption, optionKey);
                            throw new ParameterException(msg);
                        }
                    }
                    else
                    {
                        // When specifying an item that can not be specified, an error is thrown 
                        if (this.canFollowValueCounts[optionKey] == 2)
                        {
                            // Options of count 2 need at least one value; count 0 (column) is not
                            // checked here, so an empty -column leaves isShowIndicatorColumn null
                            // through the catch in GetShowColumn.
                            if (this.parameter.ArgTable[optionKey].Count == 0)
                            {
                                Logger.TraceWriteLine(null, null, "Parameter -{0} has no option value.", optionKey);
                                string msg = string.Format(CommandStr.ErrNoArgumentValue, optionKey);
                                throw new ParameterException(msg);
                            }
                        }
                        else if (this.canFollowValueCounts[optionKey] == -1)
                        {
                            if (this.parameter.ArgTable[optionKey].Count != 0)
                            {
                                Logger.TraceWriteLine(null, null, "The parameter -{0} can not assign argument value.", optionKey);
                                string msg = string.Format(CommandStr.ErrCannotAssignArgumentValue, optionKey);
                                throw new ParameterException(msg);
                            }
                        }
                        else if (this.canFollowValueCounts[optionKey] == 1)
                        {
                            if (this.parameter.ArgTable[optionKey].Count != 1)
                            {
                                Logger.TraceWriteLine(null, null, "The parameter -{0} assigned values is not match to expected.", optionKey);
                                string msg = string.Format(CommandStr.ErrArgumentValueMismatch, optionKey);
                                throw new ParameterException(msg);
                            }
                        }

                        // Format check and conversion check 
                        if (string.Compare(optionKey, ArgumentName.statistic.ToString(), true) == 0)
                        {
                            // For -statistic
                            string statisticName = string.Empty;
                            try
                            {
                                foreach (string statistic in this.parameter.ArgTable[optionKey])
                                {
                                    statisticName = statistic;
                                    Utility.ConvertStatisticalMethod(statistic);
                                }
                            }
                            catch
                            {
                                Logger.TraceWriteLine(null, null, "StatisticalMethod's format is not correct.");
                                string msg = string.Format(CommandStr.ErrShowPerfDataStatistic, optionKey, statisticName);
                                throw new ParameterException(msg);
                            }
                        }
                        else if (string.Compare(optionKey, ArgumentName.period.ToString(), true) == 0 ||
                                 string.Compare(optionKey, ArgumentName.interval.ToString(), true) == 0)
                        {
                            // For - period and -interval
                            try
                            {
                                // The format checks only validate; the values are converted again
                                // in GetParameterValue.
                                Utility.ConvertTimeSpan(this.parameter.ArgTable[optionKey][0]);
                            }
                            catch
                            {
                                Logger.TraceWriteLine(null, null, "TimeSpan's format is not correct.");
                                string msg = string.Format(CommandStr.ErrShowPerfDataTimeSpanFormat, optionKey);
                                throw new ParameterException(msg);
                            }
                        }
                        else if (string.Compare(optionKey, ArgumentName.start.ToString(), true) == 0 ||
                                 string.Compare(optionKey, ArgumentName.end.ToString(), true) == 0)
                        {
                            // For - start and -end
                            try
                            {
                                Utility.ConvertDateTime(this.parameter.ArgTable[optionKey][0]);
                            }
                            catch
                            {
                                Logger.TraceWriteLine(null, null, "DateTime's format is not correct.");
                                string msg = string.Format(CommandStr.ErrShowPerfDataDateTimeFormat, optionKey);
                                throw new ParameterException(msg);
                            }
                        }
                    }
                }

                // When -path or -node is both assigned
                if (this.parameter.ArgTable.ContainsKey(ArgumentName.node.ToString()) &&
                    this.parameter.ArgTable.ContainsKey(ArgumentName.path.ToString()))
                {

                    Logger.TraceWriteLine(null, null, "node and path both are entered.");
                    throw new ParameterException(CommandStr.ErrNodeAndPathEntered);

                }

                // Cross checking between parameters

                // Check whether multiple of -node, -path, -indicator, -statistic exist
                int multiCount = 0;

                // Option of -indicator
                if (this.parameter.ArgTable[ArgumentName.indicator.ToString()].Count > 1)
                {
                    multiCount++;
                }
                // Option of -statistic
                if (this.parameter.ArgTable[ArgumentName.statistic.ToString()].Count > 1)
                {
                    multiCount++;
                }
                // Option of -node
                if (this.parameter.ArgTable.ContainsKey(ArgumentName.node.ToString()))
                {
                    if (this.parameter.ArgTable[ArgumentName.node.ToString()].Count > 1)
                    {
                        multiCount++;
                    }
                }
                // Option of -path
                if (this.parameter.ArgTable.ContainsKey(ArgumentName.path.ToString()))
                {
                    if (this.parameter.ArgTable[ArgumentName.path.ToString()].Count > 1)
                    {
                        multiCount++;
                    }
                }

                // With -node at most one of node, indicator and statistic may have several values;
                // with -path two may, because path and indicator together give one table per node
                // or per indicator.
                if (this.parameter.ArgTable.ContainsKey(ArgumentName.node.ToString()))
                {
                    // When using -node
                    if (multiCount > 1)
                    {
                        Logger.TraceWriteLine(null, null, "More than two is assigned as multiple.");
                        throw new ParameterException(CommandStr.ErrShowPerfDataMultiArgument);
                    }
                }
                else
                {
                    // When using -path
                    if (multiCount > 2)
                    {
                        Logger.TraceWriteLine(null, null,
                                "statistic is assigned as multiple when path or indicator is assigned as multiple also.");
                        throw new ParameterException(CommandStr.ErrArgumentWhenPathSpecified);
                    }
                }

            }
            finally
            {
                // Debug cord
                Logger.TraceWriteLine(false, "CheckParameter", null);
            }
        }   // End of private void CheckParameter()



        /// <summary>
        /// Analyzes the parameter
        /// </summary>
        private void GetParameterValue()
        {

            // Create a parameter of command
            this.querySpec = new ParameterShowPerfData();

            try
            {

                // for debugging
                Logger.TraceWriteLine(true, "GetParameterValue", null);

                // Get the Performance data acquisition parameter information
                this.GetInterval();
                this.GetStartTimeAndEndTime();
                // Start and end are both set only when both options were given; GetPeriod tells
                // that case apart by checking that neither still holds DateTime.MinValue.
                this.GetMustEntryOption();

                // Get log-on information
                this.GetLogonInformation();
                this.GetServerPort();

                // Get delimiter 
                this.GetDelimeter();
                // Get column position switch
                this.GetShowColumn();
                // Get no blank option
                this.GetNoBlank();
            }
            finally
            {
                // for debugging
                Logger.TraceWriteLine(false, "GetParameterValue", null);
            }
        }   // End of private void GetParameterValue()


        /// <summary>
        /// Gets the parameter input value of the mandatory option.
        /// </summary>
        private void GetMustEntryOption()
        {
            Logger.TraceWriteLine(true, "GetMustEntryOption", null);

            if (this.parameter.ArgTable.ContainsKey(ArgumentName.node.ToString()))
            {
                this.querySpec.Node = GetOptionValue(ArgumentName.node.ToString());
            }
            if (this.parameter.ArgTable.ContainsKey(ArgumentName.path.ToString()))
            {
                this.querySpec.Path = GetOptionValue(ArgumentName.path.ToString());
            }
            this.querySpec.PerfInfoTitle = GetOptionValue(ArgumentName.indicator.ToString());

            List<string> statList = GetOptionValue(ArgumentName.statistic.ToString());
            this.querySpec.StatisticalMethod = new List<StatisticalMethod>();
            foreach (string stat in statList)
            {
                this.querySpec.StatisticalMethod.Add(Utility.ConvertStatisticalMethod(stat));
            }

            Logger.TraceWriteLine(false, "GetMustEntryOption", null);
        }   // End of private void GetMustEntryOption()


        /// <summary>
        ///  Gets the input parameters for focus interval period inquiry. 
        /// </summary>
        private void GetInterval()
        {
            try
            {
                Logger.TraceWriteLine(true, "GetInterval", null);

                List<string> intervalPara = GetOptionValue(ArgumentName.interval.ToString());
                if (intervalPara == null)
                {
                    // default value is one minute
                    this.querySpec.Interval = new TimeSpan(0, 1, 0);
                }
                else
                {
                    // one data per interval specified time
                    this.querySpec.Interval = Utility.ConvertTimeSpan(intervalPara[0]);
                }
            }
            finally
            {
                Logger.TraceWriteLine(false, "GetInterval", null);
            }
        }   // End of private void GetInterval()


        /// <summary>
        /// Acquisition parameters start time, end time period inquiry 
        /// </summary>
        private void GetStartTimeAndEndTime()
        {
            try
            {
                Logger.TraceWriteLine(true, "GetStartTimeAndEndTime", null);

                List<string> startTimePara = GetOptionValue(ArgumentName.start.ToString());
                List<string> endTimePara = GetOptionValue(ArgumentName.end.ToString());
                if (startTimePara != null && endTimePara != null)
                {
                    this.querySpec.StartTime = Utility.ConvertDateTime(startTimePara[0]);
                    this.querySpec.EndTime = Utility.ConvertDateTime(endTimePara[0]);

                    // Start time is not greater than the end time
                    if (this.querySpec.EndTime <= this.querySpec.StartTime)
                    {
                        Logger.TraceWriteLine(null, null, "Endtime is earlier than starttime.");
                        throw new ParameterException(CommandStr.ErrShowPerfDataTimeCompare);
                    }

                }

                // Get and verify period
                this.GetPeriod();
                this.CheckPeriodAndInterval();

                if (startTimePara == null && endTimePara == null)
                {
                    // With no times given the window ends about now and has the given period
                    // (default one hour); the start is rounded by RmTime.CorrectedTime using the
                    // interval.
                    this.querySpec.StartTime = RmTime.CorrectedTime(default(DateTime), DateTime.Now - this.querySpec.Period, this.querySpec.Interval);
                    this.querySpec.EndTime = this.querySpec.StartTime + this.querySpec.Period;
                }
                else if (startTimePara != null && endTimePara == null)
                {
                    this.querySpec.StartTime = Utility.ConvertDateTime(startTimePara[0]);
                    this.querySpec.EndTime = this.querySpec.StartTime + this.querySpec.Period;
                }
                else if (startTimePara == null && endTimePara != null)
                {
                    this.querySpec.EndTime = Utility.ConvertDateTime(endTimePara[0]);
                    // With only -end, the start is the end minus the period, for example end 12:00
                    // with the one-hour default gives 11:00.
                    this.querySpec.StartTime = this.querySpec.EndTime - this.querySpec.Period;
                }
            }
            finally
            {
                Logger.TraceWriteLine(false, "GetStartTimeAndEndTime", null);
            }
        }   // End of private void GetStartTimeAndEndTime()



        /// <summary>
        /// Fetching period 
        /// </summary>
        private void GetPeriod()
        {
            Logger.TraceWriteLine(true, "GetPeriod", null);

            // When the start time and end time is specified
            if (this.querySpec.StartTime != DateTime.MinValue &&
                this.querySpec.EndTime != DateTime.MinValue)
            {
                this.querySpec.Period = this.querySpec.EndTime - this.querySpec.StartTime;
            }
            else
            {

                List<string> period = GetOptionValue(ArgumentName.period.ToString());
                if (period == null)
                {
                    // default value is 1 hour
                    this.querySpec.Period = new TimeSpan(1, 0, 0);
                }
                else
                {
                    this.querySpec.Period = Utility.ConvertTimeSpan(period[0]);
                }
            }

            Logger.TraceWriteLine(false, "GetPeriod", null);
        }  // End of GetPeriod()


        /// <summary>
        /// Check comparison of period and interval
        /// </summary>
        private void CheckPeriodAndInterval()
        {
            Logger.TraceWriteLine(true, "CheckPeriodAndInterval", null);

            // A period shorter than the interval is rejected; for example -period of 30 seconds
            // with the one-minute default interval fails.
            if (this.querySpec.Period < this.querySpec.Interval)
            {
                Logger.TraceWriteLine(null, null, "Period is shorter than interval.");
                throw new ParameterException(CommandStr.ErrShowPerfDataInterval);
            }

            Logger.TraceWriteLine(false, "CheckPeriodAndInterval", null);
        }  // End of CheckPeriodAndInterval()


        /// <summary>
        ///  Gets count column switch
        /// </summary>
        private void GetShowColumn()
        {
            Logger.TraceWriteLine(true, "GetShowColumn", null);

            List<string> value = GetOptionValue(ArgumentName.column.ToString());
            if (value == null)
            {
                // Not specified
                isShowIndicatorColumn = null;
            }
            else
            {
                try
                {
                    // Values other than "indicator" or "node" leave the switch null, which gives
                    // the single wide table.
                    string column = value[0].ToLower();
                    if (column == "indicator")
                    {
                        // Performance information
                        isShowIndicatorColumn = true;
                    }
                    else if (column == "node")
                    {
                        // target
                        isShowIndicatorColumn = false;
                    }
                }
                catch
                {
                    // No action if it can not convert string
                }
            }

            Logger.TraceWriteLine(false, "GetShowColumn", null);
        }   // End of GetShowColumn()


        /// <summary>
        /// Acquire delimiter by char
        /// </summary>
        private void GetDelimeter()
        {
            Logger.TraceWriteLine(true, "GetDelimeter", null);

            // Fetching option
            List<string> value = GetOptionValue(ArgumentName.t.ToString());
            // -t and -tab are the same switch: either one makes the delimiter a tab, otherwise a
            // comma is used.
            if (value == null)
            {
                // If not specified, try tab
                value = GetOptionValue(ArgumentName.tab.ToString());
            }

            // Defalt value is ","
            if (value == null)
            {
                this.delimeter = ",";
            }
            else
            {
                this.delimeter = "\t";
            }

            Logger.TraceWriteLine(false, "GetDelimeter", null);
        }   // End of GetDelimeter()


        /// <summary>
        /// Get no blank option
        /// </summary>
        private void GetNoBlank()
        {
            Logger.TraceWriteLine(true, "GetNoBlank", null);

            List<string> value = GetOptionValue(ArgumentName.noblank.ToString());
            if (value != null)
            {
                this.isNoBlank = true;
            }

            Logger.TraceWriteLine(false, "GetNoBlank", null);
        }   // End of GetNoBlank()



        /// <summary>
        /// Obtain performance data 
        /// </summary>
        private ArrayList GetPerformanceData(List<string> nodeList, List<string> indicatorList, List<StatisticalMethod> statList)
        {
            ArrayList targets = new ArrayList();
            try
            {
                Logger.TraceWriteLine(true, "GetPerformanceData", null);
                // When there are no targets, then go back
                if (nodeList.Count == 0 || indicatorList.Count == 0 || statList.Count == 0)
                    return targets;

                // Targets are ordered indicator, then node, then statistic; the column order in
                // DisplayPerformanceData and the header in ShowPerfDataTitle rely on the result
                // arriving in this same order.
                foreach (string indicator in indicatorList)
                {
                    foreach (string node in nodeList)
                    {
                        // Form the character string (maximum node count * number of counters)
                        string filepath = node.TrimStart('/').Trim('\\');
                        int slash1 = filepath.IndexOf('\\');
                        if (slash1 < 0)
                        {
                            int slash2 = filepath.IndexOf('/');
                            // A slash at position 0 is not replaced; TrimStart has already removed
                            // leading slashes, so this only skips names left starting with a slash
                            // after backslash trimming.
                            if (slash2 > 0)
                            {
                                filepath = filepath.Substring(0, slash2) + '\\' + filepath.Substring(slash2 + 1);
                            }
                        }

                        foreach (StatisticalMethod method in statList)
                        {
                            GraphTarget target = new GraphTarget(@"LoCaLhOsT\" + filepath, indicator, method, true, false, 1, new SaveData());
                            targets.Add(target);
                        }
                    }
                }


                PerformanceStateManagerInterface remote = remoteService.GetPerformanceStateManager(querySpec.Server);
                // The start time is sent as UTC while the rows are shown in local time after
                // conversion in DisplayPerformanceData.
                remote.ChangeSetting(targets, querySpec.StartTime.ToUniversalTime(), querySpec.Period, querySpec.Interval, false);
                return remote.GetData();
            }
            finally
            {
                Logger.TraceWriteLine(false, "GetPerformanceData", null);
            }
        }   // End of private ArrayList GetPerformanceData(List<string> nodeList, List<string> indicatorList, List<StatisticalMethod> statList)



        /// <summary>
        /// Displays performance data
        /// </summary>
        /// <param name="datas">Performance data</param>
        /// <param name="nodeList">Node list</param>
        /// <param name="indicatorList">Performance information list</param>
        /// <param name="statList">Statistics method list</param>
        private void DisplayPerformanceData(ArrayList datas, List<string> nodeList, List<string> indicatorList, List<StatisticalMethod> statList)
        {
            Logger.TraceWriteLine(true, "DisplayPerformanceData", null);

            // Counter, using the array is the exact same index treat the data count columns
            // Depending on the index of individually, to facilitate the sorting and prevent collisions data.
            int index = 0;

            // List that contains a list of data time
            ArrayList datetimes = new ArrayList();

            // Column array, data columns, to align the count result count
            // Use DateTime as a key, and use array of real data on the value column, added to the real data the type will be part of the hash table match again
            Hashtable algorithmCols = new Hashtable();

            // Use the array to store flags that did not get data
            bool[] isGetData = new bool[datas.Count];

            // Title Display
            ShowPerfDataTitle(nodeList, indicatorList, statList);

            DateTime keyDatetime = DateTime.MinValue;

            // Each time value gets one row array sized to the number of series; a series missing a
            // time leaves a null cell that is printed blank.
            foreach (Data[] data in datas)
            {
                // No data is also display. It is mainly with indicators that do not exist.
                if (data != null && data.Length != 0)
                {
                    isGetData[index] = true; // Acquisition flag
                    foreach (Data d in data)
                    {
                        // Since the time to use to get the UTC, to make logic to convert to local time
                        DateTime time = d.Time;
                        // Different series can share a row only when their local times are exactly
                        // equal.
                        keyDatetime = time.ToLocalTime();

                        float value = d.Value;

                        // Set up the array of real data
                        if (algorithmCols.ContainsKey(keyDatetime))
                        {
                            RealData[] tmpData = (RealData[])algorithmCols[keyDatetime];
                            RealData realdata = new RealData();
                            realdata.Data = value;
                            tmpData[index] = realdata;
                        }
                        else
                        {
                            RealData[] tmpData = new RealData[datas.Count];
                            RealData realdata = new RealData();
                            realdata.Data = value;
                            tmpData[index] = realdata;

                            algorithmCols.Add(keyDatetime, tmpData);
                            // In order to arrange the array of date and time, stores the date and time to ArrayList
                            datetimes.Add(keyDatetime);
                        }

                    } // End of foreach ( Data d in data )
                }

                index++;
            } // End of foreach ( Data[] data in datas )

            // In order to arrange in ascending order of date and time DateTime array
            datetimes.Sort();

            // Brank & tab trim character at the time of writing the output to the console
            string msg = "";
            char[] trimChar = { ' ', '\t', ',' };
            for (int i = 0; i < datetimes.Count; i++)
            {
                keyDatetime = (DateTime)datetimes[i];
                RealData[] tmpDatas = (RealData[])algorithmCols[keyDatetime];

                // For a period header
                // Date and time of the key is displayed as is, because it was the header with a DateTime type
                if (isNoBlank)
                    msg = keyDatetime.ToString() + this.delimeter;
                else
                    msg = keyDatetime.ToString().PadRight(17) + this.delimeter.PadRight(2);

                // Display the real data
                for (int j = 0; j < tmpDatas.Length; j++)
                {
                    if (tmpDatas[j] != null)
                    {
                        if (isNoBlank)
                            msg += tmpDatas[j].Data.ToString() + this.delimeter;
                        else
                            msg += tmpDatas[j].Data.ToString().PadRight(17) + this.delimeter.PadRight(2);
                    }
                    else
                    {
                        if (isNoBlank)
                            msg += string.Empty + this.delimeter;
                        else
                            msg += string.Empty.PadRight(17) + this.delimeter.PadRight(2);
                    }
                } // End of foreach ( RealData tmpData in tmpDatas )
                // Trailing spaces, tabs and commas are cut, so a row whose last cells are empty
                // ends early instead of with empty fields.
                showMessage.Show(msg.TrimEnd(trimChar));
            }
            Logger.TraceWriteLine(false, "DisplayPerformanceData", null);

        }  // End of DisplayPerformanceData(ArrayList datas, List<string> nodeList, List<string> indicatorList, List<StatisticalMethod> statList)



        /// <summary>
        /// Create a performance data header
        /// </summary>
        /// <param name="nodeList">Node list</param>
        /// <param name="indicatorList">Performance information list</param>
        /// <param name="statList">Statistics method list</param>
        private void ShowPerfDataTitle(List<string> nodeList, List<string> indicatorList, List<StatisticalMethod> statList)
        {
            string title = null;
            char[] trimChar = { ' ', '\t', ',' };


            // The four header layouts follow the same order of checks as the column order of the
            // data: several nodes and indicators first, then several nodes, then several
            // statistics, then several indicators or single values.
            if (nodeList.Count > 1 && indicatorList.Count > 1)
            {
                // In the case of multiple target(node/path) + Multiple performance information (indicator)
                title = string.Format(
                    CommandStr.ShowPerfDataTitle,
                    this.querySpec.StartTime.ToString(),
                    this.querySpec.EndTime.ToString(),
                    this.querySpec.Period.ToString(),
                    this.querySpec.StatisticalMethod[0].ToString());

                showMessage.Show(title);

                if (this.isNoBlank)
                    title = CommandStr.ShowPerfDataTitleDateTime + this.delimeter;
                else
                    title = CommandStr.ShowPerfDataTitleDateTime.PadRight(17) + this.delimeter.PadRight(2);
                foreach (string indicator in indicatorList)
                {
                    foreach (string node in nodeList)
                    {
                        string rewriteNode = node;
                        string tmpNode = rewriteNode;

                        // When there is device name, please delete it
                        if (rewriteNode.StartsWith("Server:") || rewriteNode.StartsWith("DiskVolume:"))
                        {
                            string deviceName = rewriteNode.Split(':')[0];
                            tmpNode = rewriteNode.Substring(deviceName.Length + 1);
                        }

                        string title2 = tmpNode + '\\' + indicator;
                        if (this.isNoBlank)
                            title += title2 + this.delimeter;
                        else
                            title += title2.PadRight(17) + this.delimeter.PadRight(2);
                    }
                }
            }
            else if (nodeList.Count > 1)
            {
                // Someone get information about a number of target.
                title = string.Format(
                    CommandStr.ShowPerfDataTitleNode,
                    this.querySpec.StartTime.ToString(),
                    this.querySpec.EndTime.ToString(),
                    this.querySpec.Period.ToString(),
                    indicatorList[0],
                    this.querySpec.StatisticalMethod[0].ToString());

                showMessage.Show(title);

                if (this.isNoBlank)
                    title = CommandStr.ShowPerfDataTitleDateTime + this.delimeter;
                else
                    title = CommandStr.ShowPerfDataTitleDateTime.PadRight(17) + this.delimeter.PadRight(2);
                foreach (string node in nodeList)
                {
                    string rewriteNode = node;
                    string tmpNode = rewriteNode;

                    // When there is device name, please delete it
                    if (rewriteNode.StartsWith("Server:") || rewriteNode.StartsWith("DiskVolume:"))
                    {
                        string deviceName = rewriteNode.Split(':')[0];
                        tmpNode = rewriteNode.Substring(deviceName.Length + 1);
                    }

                    if (this.isNoBlank)
                        title += tmpNode + this.delimeter;
                    else
                        title += tmpNode.PadRight(17) + this.delimeter.PadRight(2);
                }
            }
            else if (statList.Count > 1)
            {
                // Someone get information about a number of statistics way.
                string tmpNode = nodeList[0];
                if (nodeList[0].StartsWith("Server:") || nodeList[0].StartsWith("DiskVolume:"))
                {
                    string deviceName = nodeList[0].Split(':')[0];
                    tmpNode = nodeList[0].Substring(deviceName.Length + 1);
                }

                title = string.Format(
                    CommandStr.ShowPerfDataTitleStatisticalWay,
                    this.querySpec.StartTime.ToString(),
                    this.querySpec.EndTime.ToString(),
                    this.querySpec.Period.ToString(),
                    tmpNode,
                    indicatorList[0]);

                showMessage.Show(title);

                if (this.isNoBlank)
                    title = CommandStr.ShowPerfDataTitleDateTime + this.delimeter;
                else
                    title = CommandStr.ShowPerfDataTitleDateTime.PadRight(17) + this.delimeter.PadRight(2);
                foreach (StatisticalMethod statMethod in this.querySpec.StatisticalMethod)
                {
                    if (this.isNoBlank)
                        title += statMethod.ToString() + this.delimeter;
                    else
                        title += statMethod.ToString().PadRight(17) + this.delimeter.PadRight(2);
                }
            }
            else
            {
                // Someone get information about a number of performance information.
                string tmpNode = nodeList[0];

                // When there is device name, please delete it
                if (nodeList[0].StartsWith("Server:") || nodeList[0].StartsWith("DiskVolume:"))
                {
                    string deviceName = nodeList[0].Split(':')[0];
                    tmpNode = nodeList[0].Substring(deviceName.Length + 1);
                }

                title = string.Format(
                    CommandStr.ShowPerfDataTitlePerfInfor,
                    this.querySpec.StartTime.ToString(),
                    this.querySpec.EndTime.ToString(),
                    this.querySpec.Period.ToString(),
                    tmpNode,
                    this.querySpec.StatisticalMethod[0].ToString());

                showMessage.Show(title);

                if (this.isNoBlank)
                    title = CommandStr.ShowPerfDataTitleDateTime + this.delimeter;
                else
                    title = CommandStr.ShowPerfDataTitleDateTime.PadRight(17) + this.delimeter.PadRight(2);
                foreach (string indicator in this.querySpec.PerfInfoTitle)
                {
                    if (this.isNoBlank)
                        title += indicator + this.delimeter;
                    else
                        title += indicator.PadRight(17) + this.delimeter.PadRight(2);
                }
            } // End of if (nodeList.Count > 1 && indicatorList.Count > 1)

            // The header is trimmed like the data rows so both lines end the same way.
            showMessage.Show(title.TrimEnd(trimChar));
        }   // End of private void ShowPerfDataTitle( List<string> nodeList, List<string> indicatorList, List<StatisticalMethod> statList )



        /// <summary>
        /// Creates the mapping of paths of the specified node name group & path (PVM)<=>Node name (Sysmon)
        /// </summary>
        private void SetPvmToPfmPathMapping()
        {
            try
            {
                IDictionary filter = remoteService.GetResources().GetPvmToPfmPathMapping(false);
                this.querySpec.PvmToPfmPathMapping = new Dictionary<string, string>();

                foreach (string path in this.querySpec.Path)
                {
                    // The trimmed path keeps its original slashes and becomes the fallback key and
                    // value when nothing in the resource mapping matches, so an unknown path is
                    // still queried as typed.
                    string trimedPath = path.Trim('\\').TrimStart('/');
                    // Node names are compared with backslashes only, so "a/b" and "a\b" select the
                    // same node.
                    string replacedPath = trimedPath.Replace('/', '\\');
                    bool isNodeNameMatch = false;

                    foreach (string node in filter.Keys)
                    {
                        if (node.StartsWith("Server:") || node.StartsWith("DiskVolume:"))
                        {
                            // Replace slashes with \
                            string deviceName = node.Split(':')[0];
                            string pathFromNode = node.Substring(deviceName.Length + 1);
                            pathFromNode = pathFromNode.Replace('/', '\\');

                            // Matching with specifled path and pvm node name(If Server,DiskVolume type).
                            if (replacedPath == string.Empty)
                            {
                                // If path is "", all pvm node name(If Server,DiskVolume type) get at pvm to sm node name mapping
                                if (!this.querySpec.PvmToPfmPathMapping.ContainsKey(node))
                                {
                                    // Node Name(PVM) => Node Name(SysMon)
                                    this.querySpec.PvmToPfmPathMapping.Add(node, (filter[node] as string).Replace("Root\\", ""));
                                }
                                isNodeNameMatch = true;
                            }
                            else
                            {
                                // Matching with specifled path and pvm node name(Server,DiskVolume type).
                                if (string.Compare(pathFromNode, replacedPath, true) == 0
                                    || (pathFromNode.StartsWith(replacedPath, true, global::System.Globalization.CultureInfo.CurrentCulture)
                                        && (pathFromNode.Substring(replacedPath.Length, 1)) == "\\"))
                                {
                                    // Only mapped names with more than two backslash-separated
                                    // parts are taken on a prefix or exact match; for "Root\a\b"
                                    // the split gives three parts and passes.
                                    if ((filter[node] as string).Split('\\').Length > 2)
                                    {
                                        // Node Name(PVM) => Node Name(SysMon)
                                        if (!this.querySpec.PvmToPfmPathMapping.ContainsKey(node))
                                        {
                                            this.querySpec.PvmToPfmPathMapping.Add(node, (filter[node] as string).Replace("Root\\", ""));
                                        }
                                        isNodeNameMatch = true;
                                    }
                                }
                            }
                        }
                        else if (!node.StartsWith("ServerGroup:") && !node.StartsWith("DiskArray:"))
                        {
                            // Replace slashes with \
                            string deviceName = node.Split(':')[0];
                            string pathFromNode = node.Substring(deviceName.Length + 1);
                            pathFromNode = pathFromNode.Replace('/', '\\');

                            // Matching with specifled path and pvm node name.
                            if (replacedPath == string.Empty)
                            {
                                // If path is "", all pvm node name get at pvm to sm node name mapping
                                if (!this.querySpec.PvmToPfmPathMapping.ContainsKey(node))
                                {
                                    // Node Name(PVM) => Node Name(SysMon)
                                    this.querySpec.PvmToPfmPathMapping.Add(node, (filter[node] as string).Replace("Root\\", ""));
                                }
                                isNodeNameMatch = true;
                            }
                            else
                            {
                                // Matching with specifled path and pvm node name.
                                if (string.Compare(pathFromNode, replacedPath, true) == 0)
                                {
                                    if (!this.querySpec.PvmToPfmPathMapping.ContainsKey(node))
                                    {
                                        // Node Name(PVM) => Node Name(SysMon)
                                        this.querySpec.PvmToPfmPathMapping.Add(node, (filter[node] as string).Replace("Root\\", ""));
                                    }
                                    isNodeNameMatch = true;
                                }
                            }
                        }
                    } // End of foreach(string node in filter.Keys)

                    // Unmatched paths map to themselves so they still produce a column;
                    // ContainsKey guards against duplicate paths throwing on Add.
                    if (isNodeNameMatch == false)
                    {
                        if (!this.querySpec.PvmToPfmPathMapping.ContainsKey(trimedPath))
                            this.querySpec.PvmToPfmPathMapping.Add(trimedPath, trimedPath);
                    }
                } // End of foreach(string path in this.querySpec.Path)
            }
            catch (Exception ex)
            {
                Logger.TraceWriteLine(null, null, ex.Message);
                showMessage.Show(ex.Message);
                // Any failure while building the mapping leaves it empty, and GetTargetNode then
                // returns with both node lists empty.
                this.querySpec.PvmToPfmPathMapping = new Dictionary<string, string>();
            }
        }   // End of SetPvmToPfmPathMapping()
    } // End of CommandShowPerfData
} // End of namespace MireZa.Performance
