/*
 * Collects a performance value by running a configured script on a monitored server and turning
 * its text output into timestamped samples. GetDatas drives each cycle. ConvertCommand builds the
 * command line by substituting built-in and custom variables, and ExecuteCommand runs it through
 * the server's access provider. AnalyzeScriptOutput files the output lines by indicator ID, or
 * under key "0" for one unnamed line, and GetDataFromOutput turns this task's lines into
 * ExtendedRawData. When the provider reports that the script ran, OutputEventMsg judges the same
 * output for every waiting task on the same server with the same converted command and interval,
 * and emits one combined error or recovery event. The per-task IsPerformanceInformationError flag
 * and the server's access-error counters and times decide whether a failure is reported again or
 * stays silent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MireZa.Performance
{
    /// <summary>
    /// Task execution thread for script gathering
    /// </summary>
    public class RemoteScriptGatheringInstance : PerformanceDataGatheringInstance
    {
        /// <summary>
        /// Information of performance indicator
        /// </summary>
        protected CustomPerformanceInformation _Entity;
        /// <summary>
        /// Script execution result date
        /// </summary>
        protected ExecuteCommandInformantion _CommandData;
        /// <summary>
        /// Script command
        /// </summary>
        protected string _Command;
        /// <summary>
        /// Output upper limit
        /// </summary>
        protected int OutputUpperLimit;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupNode">Collection destination performance group</param>
        /// <param name="serverNode">Collection destination performance server</param>
        /// <param name="pfmInf">Performance indicator information</param>
        /// <param name="pfmInfEntity">Each collection instance information of collection performance indicator</param>
        /// <param name="gatheringSpan">Collection cycle</param>
        public RemoteScriptGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf,
                                             PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
            : base(groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan)
        {
            // The entity must be a CustomPerformanceInformation, or this cast throws
            // InvalidCastException. ScriptPath is the command used when no parameters are
            // configured. It is also the key that groups tasks in the parameter-error path of
            // GetDatas.
            _Entity = (CustomPerformanceInformation)pfmInfEntity;
            _Command = _Entity.ScriptPath;
            // Read once at construction. FormatOutputString cuts notification text to this many
            // characters.
            OutputUpperLimit = ServiceRegistry.DefaultData.ScriptOutputUpperLimit;
        }

        /// <summary>
        /// Convert parameter
        /// </summary>
        /// <param name="gatherInstance">remote script gather instance</param>
        /// <returns>Converted command string</returns>
        protected string ConvertCommand(RemoteScriptGatheringInstance gatherInstance)
        {
            // The result is ScriptFileName followed by each converted parameter, each trailed by
            // one space, with the final space trimmed. Example: file run.sh with parameters a and
            // "$:SYSMON_GROUP" gives run.sh a "<group path>". The instance is passed in rather
            // than taken from this, so isSameScriptTask can rebuild other tasks' commands with
            // their own entity, server and interval.
            StringBuilder command = new StringBuilder();
            // ScriptFileName and variable substitution are used only when there is at least one
            // parameter. Otherwise the stored ScriptPath is executed verbatim.
            if (gatherInstance._Entity != null && gatherInstance._Entity.ScriptParameters != null && gatherInstance._Entity.ScriptParameters.Count > 0)
            {
                string scriptPath = gatherInstance._Entity.ScriptFileName;
                command.Append(scriptPath);
                command.Append(" ");
                List<String> scriptParameters = gatherInstance._Entity.ScriptParameters;
                foreach (string tmpParameter in scriptParameters)
                {
                    string parameter = tmpParameter;

                    //When the parameter string starts and ends with a double quotation mark, 
                    //the enclosed value is converted and enclosed in double quotation marks again so it stays a single parameter.
                    bool EnclosingCharacter = tmpParameter.StartsWith("\"") && tmpParameter.EndsWith("\"");
                    // The outer quotes are stripped before the $ checks, so a quoted variable such
                    // as "$name" is still substituted. The quotes are then written back around the
                    // substituted value, which keeps a value containing spaces a single argument.
                    if (EnclosingCharacter)
                    {
                        parameter = tmpParameter.Substring(1, tmpParameter.Length - 2);
                        command.Append('"');
                    }

                    // The $: prefix is tested before the plain $ prefix because it also satisfies
                    // that test. In the other order, built-in names would reach the
                    // custom-variable lookup with a leading colon.
                    if (parameter.StartsWith("$:"))
                    {   //Acquire parameter information from a built-in variable 
                        // An unknown built-in name makes GetBuiltinValue throw
                        // ParameterConvertException, which leaves this method unhandled and
                        // reaches the caller.
                        command.Append(GetBuiltinValue(gatherInstance, parameter.Substring(2)));
                    }
                    else if (parameter.StartsWith("$"))
                    {   //Acquire parameter information from a custom variable 
                        // Custom values are looked up by the server's PvmHostIdentifier and the
                        // variable name without its $ prefix.
                        command.Append(ServiceRegistry.CustomVariable.GetCustomValue(gatherInstance.Server.PvmHostIdentifier, parameter.Substring(1)));
                    }
                    else
                    {   //Parameter is set as it is if not a variable
                        command.Append(parameter);
                    }
                    
                    if (EnclosingCharacter)
                    {
                        command.Append('"');
                    }
                    command.Append(" ");
                }
                // Trim removes the trailing separator, and also any leading whitespace of the file
                // name or trailing whitespace of the last value.
                return command.ToString().Trim();
            }
            return gatherInstance._Command;
        }

        /// <summary>
        /// Acquire the built-in variable value
        /// </summary>
        /// <param name="gatherInstance">Instance of executing script</param>
        /// <param name="parameter"> Parameters of scripted execution</param>
        /// <returns>Built-in variable value to be passed to the script parameters </returns>
        private string GetBuiltinValue(RemoteScriptGatheringInstance gatherInstance, string parameter)
        {
            // value starts empty, so an enum member that has no case in the switch yields an empty
            // argument rather than an error.
            BuiltinVariable variable;
            string value = String.Empty;
            try
            {
                // The parse ignores case, so sysmon_group and SYSMON_GROUP are equivalent.
                // Enum.Parse also accepts numeric strings; an undefined number reaches the default
                // branch and gives an empty value.
                variable = (BuiltinVariable)Enum.Parse(typeof(BuiltinVariable), parameter, true);
                switch (variable)
                {
                    case BuiltinVariable.SYSMON_COLLECTION_INTERVAL:
                        // Minutes as a double rendered in the current culture. Example: 5 minutes
                        // gives 5, and 90 seconds gives 1.5 using that culture's decimal
                        // separator.
                        value = gatherInstance.GatheringTimeSpan.TotalMinutes.ToString();
                        break;
                    case BuiltinVariable.SYSMON_PERFORMANCE_INDICATOR:
                        value = gatherInstance.PfmInf.Title;
                        break;
                    case BuiltinVariable.SYSMON_START_TIME:
                        // The corrected time comes from RmTime.CorrectedTime with
                        // DateTime.MinValue, the current local time and the gathering span. The
                        // default ToString makes its text depend on the current culture.
                        DateTime correctTime = RmTime.CorrectedTime(DateTime.MinValue, DateTime.Now, gatherInstance.GatheringTimeSpan);
                        value = correctTime.ToString();
                        break;
                    case BuiltinVariable.SYSMON_FIXED_START_TIME:
                        // The same corrected time as SYSMON_START_TIME. It is formatted with the
                        // configured ScriptInputDatetimeFormat, so the text does not depend on
                        // culture settings.
                        correctTime = RmTime.CorrectedTime(DateTime.MinValue, DateTime.Now, gatherInstance.GatheringTimeSpan);
                        value = correctTime.ToString(ServiceRegistry.DefaultData.ScriptInputDatetimeFormat);
                        break;
                    case BuiltinVariable.SYSMON_Target:
                        value = gatherInstance.Server.AccessName;
                        break;
                    case BuiltinVariable.SYSMON_USERNAME:
                        value = gatherInstance.Server.Account.UserName;
                        break;
                    case BuiltinVariable.SYSMON_GROUP:
                        value = gatherInstance.Group.Path;
                        break;
                    case BuiltinVariable.SYSMON_PVM_PATH:
                        value = gatherInstance.Group.SysPvGroupName;
                        break;
                    default:
                        break;
                }
            }
            catch
            {   //When it is accidentally similar to the variable, an error wants to distinguish it 
                // The bare catch handles any exception from the try, not only a failed parse. Each
                // one is traced and rethrown as ParameterConvertException carrying the parameter
                // name, and GetDatas relies on that type to take its parameter-error path.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The paramter {0} is not a valid builtin paramter.", parameter);
                throw new ParameterConvertException(String.Format(RmServer.ErrInvalidBuiltinVariable, parameter), ParameterConvertErrorType.None);
            }
            return value;
        }

        /// <summary>
        /// Scripted command execution and get data
        /// </summary>
        /// <returns>Collection data array</returns>
        public override ExtendedRawData[] GetDatas()
        {
            // One gathering cycle has three phases: convert the command, execute and analyze it,
            // then extract values and update error or recovery state. The conversion and execution
            // phases record state and then rethrow. The extraction phase swallows parse errors and
            // returns an empty array.
            string convertedCommand = null;
            try
            {
                convertedCommand = ConvertCommand(this);
            }
            catch (ParameterConvertException e)
            {
                // Linux and PvmVMWare servers use the WindowsSSH error time and checks, and all
                // other OS types use the generic AccessError ones; the same split recurs through
                // the class. While the server is already in access error, only the error time is
                // refreshed, so a failing server does not also raise parameter-error events.
                if ((Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux) && Server.isWindowsSSHAccessError())
                {
                    Server.WindowsSSHAccessErrorTime = DateTime.UtcNow;
                }
                else if (Server.OSType != OSType.PvmVMWare && Server.OSType != OSType.Linux && Server.isAccessError())
                {
                    Server.AccessErrorTime = DateTime.UtcNow;
                }
                else
                {
                    // Parameter error: stop gathering of the waiting tasks that execute the same script on the same server
                    List<RemoteScriptGatheringInstance> execSameScriptInstance = new List<RemoteScriptGatheringInstance>();
                    execSameScriptInstance.Add(this);
                    // Tasks are matched on the unconverted _Command and the server ID, because no
                    // converted command exists after the failure. A blank _Command matches
                    // nothing.
                    List<TIPerformanceInformation> gatheringTaskList = ServiceRegistry.TaskManager.GITaskChannel.RemoteScriptGatheringWaitingTasks;
                    foreach (TIPerformanceInformation taskItem in gatheringTaskList)
                    {
                        // Every waiting task's Executer must be a RemoteScriptGatheringInstance,
                        // or this cast throws InvalidCastException out of the handler.
                        RemoteScriptGatheringInstance rsgi = (RemoteScriptGatheringInstance)taskItem.Executer;
                        if (!String.IsNullOrWhiteSpace(this._Command) && this._Command == rsgi._Command && rsgi.Server.ID == Server.ID)
                        {
                            execSameScriptInstance.Add(rsgi);
                            // Flagged tasks are reported together with this one below rather than
                            // each raising its own parameter error.
                            taskItem.IsExecuted = true;
                        }
                    }
                    // Tasks already flagged in error are skipped inside, so a parameter error is
                    // announced only on the first failing cycle.
                    OutputParameterConvertException(e.Message, execSameScriptInstance);
                }

                // A bare throw keeps the original ParameterConvertException and its stack trace
                // for the caller.
                throw;
            }
            bool isGetDataByExecScript = false;
            {
                try
                {
                    // The provider sets isGetDataByExecScript through a ref parameter. Only when
                    // it is true is the output analyzed here and, further down, shared error or
                    // recovery events generated.
                    _CommandData = ExecuteCommand(convertedCommand, out isGetDataByExecScript);
                    if (isGetDataByExecScript)
                    {
                        AnalyzeScriptOutput(_CommandData);
                    }
                }
                catch (DataAnalyzerException e)
                {
                    // DataAnalyzerException is caught before the general handler. Analysis
                    // failures are therefore reported as performance errors carrying the exception
                    // message, and any other exception is treated as an access failure.
                    if ((Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux) && Server.isWindowsSSHAccessError())
                    {
                        Server.WindowsSSHAccessErrorTime = DateTime.UtcNow;
                    }
                    else if (Server.OSType != OSType.PvmVMWare && Server.OSType != OSType.Linux && Server.isAccessError())
                    {
                        Server.AccessErrorTime = DateTime.UtcNow;
                    }
                    else
                    {
                        NotifyPfmError(e, convertedCommand);
                    }
                    throw;
                }
                catch (Exception e)
                {
                    // The access error is not notified while the PVM is in a gathering stop status
                    // Access error check	
                    bool isStatus = true;
                    PvmResources resources = ServiceRegistry.Resources.PvmResource.GetPvmResources();
                    // Servers without PVMFlag keep isStatus true, so the silent stop-status branch
                    // below never applies to them.
                    if (Server.PVMFlag == true)
                    {
                        isStatus = !resources.isGatheringStopStatus(resources.GetPVMMachine(Server.Identifier));
                    }
                    // Both conditions are required. A stopped machine whose resources are
                    // disconnected falls through to the normal access-error handling below.
                    if (!isStatus && resources.IsConnected)
                    {
                        if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
                        {
                            Server.WindowsSSHAccessErrorTime = DateTime.UtcNow;
                        }
                        else
                        {
                            Server.AccessErrorTime = DateTime.UtcNow;
                        }


                        // Logging failures are swallowed so that the rethrow below still carries
                        // the original exception.
                        try{ 
                            OutputAccessErrorToDebugLog(e);
                        }
                        catch {}
                       
                        throw;
                    }

                    if ((Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux) && Server.isWindowsSSHAccessError())
                    {
                        Server.WindowsSSHAccessErrorTime = DateTime.UtcNow;
                    }
                    else if (Server.OSType != OSType.PvmVMWare && Server.OSType != OSType.Linux && Server.isAccessError())
                    {
                        Server.AccessErrorTime = DateTime.UtcNow;
                    }
                    else
                    {
                        // Reached only when the server is not yet in access error for its access
                        // type. NotifyAccessError counts the failure and may report it.
                        NotifyAccessError(e, convertedCommand);
                    }
                    throw;
                }
                {
                    // Events are generated from the raw output before value extraction. Other
                    // tasks sharing the script therefore get their error or recovery status from
                    // this run even if extraction for this task fails.
                    if (isGetDataByExecScript)
                    {
                        if (_CommandData != null && _CommandData.Output != null)
                        {
                            string serverName = GetServerName(this);
                            OutputEventMsg(convertedCommand, serverName);
                        }
                    }

                    List<ExtendedRawData> ret = new List<ExtendedRawData>();
                    try
                    {
                        // Missing output is turned into DataAnalyzerException so that it takes the
                        // same path as unparsable output in the catch below.
                        if (_CommandData == null || _CommandData.Output == null)
                        {
                            throw new DataAnalyzerException(DataAnalyzerErrorType.ParseDataError);
                        }
                        // Gathering succeeded, so the per-task error flag is cleared and the
                        // server's access errors are recovered.
                        ret = GetDataFromOutput();
                        if (IsPerformanceInformationError == true)
                        {
                            IsPerformanceInformationError = false;
                        }
                        // Access error recovery
                        {
                            // Recovery is signalled only when the server is currently in access
                            // error, but the counters below are reset after every successful
                            // extraction.
                            if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
                            {
                                if (Server.isWindowsSSHAccessError())
                                {
                                    ServiceRegistry.Resources.SvSetWindowsSSHAccessRecover(Server);
                                }
                            }
                            else
                            {
                                if (Server.isAccessError())
                                {
                                    ServiceRegistry.Resources.SvSetAccessRecover(Server);
                                }
                            }
                            // LocalAccessErrors is this task's own failure count used by
                            // NotifyAccessError. Resetting it to zero means the next failure is
                            // reported again.
                            LocalAccessErrors = 0;
                            if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
                            {
                                ServiceRegistry.Resources.SvInitWindowsSSHAccessErrors(Server);
                            }
                            else
                            {
                                ServiceRegistry.Resources.SvInitAccessErrors(Server);
                            }
                        }
                    }
                    catch (DataAnalyzerException)
                    {
                        // This handler does not rethrow. ret keeps the empty list it was created
                        // with, because the only throwing calls come before the assignment, so the
                        // cycle returns no samples.
                        if ((Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux) && Server.isWindowsSSHAccessError())
                        {
                            Server.WindowsSSHAccessErrorTime = DateTime.UtcNow;
                        }
                        else if (Server.OSType != OSType.PvmVMWare && Server.OSType != OSType.Linux && Server.isAccessError())
                        {
                            Server.AccessErrorTime = DateTime.UtcNow;
                        }
                        else
                        {
                            // Only the task's error flag is set here. Any error event for this
                            // cycle was already emitted by OutputEventMsg. The set flag makes
                            // SetErrorInfo skip this task on later failing cycles, so the error is
                            // not repeated.
                            NotifyPfmError(this);
                        }
                    }

                    for (int i = 0; i < ret.Count; i++)
                    {
                        // Verbose trace of each sample in the order time, value, counter ID, group
                        // ID and server ID.
                        ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "**\t{4},{0},{1},{2},{3}", ret[i].Data, ret[i].CounterID,
                            ret[i].GroupID, ret[i].ServerID, ret[i].Time);
                    }
                    return ret.ToArray();
                }
            }
        }
        
        /// <summary>
        /// Process notification and event log output of error of period error
        /// </summary>
        /// <param name="exceptionMsg">error message to parameter error of exception class</param>
        /// <param name="execSameScriptInstance">script execution task equal to current execution </param>
        private void OutputParameterConvertException(string exceptionMsg, List<RemoteScriptGatheringInstance> execSameScriptInstance)
        {
            // Only tasks not yet in error are named and then flagged, so a repeated parameter
            // error stays silent. If every task was already flagged, the list stays empty and
            // nothing is output.
            List<String> errorCounterName = new List<string>();
            foreach (RemoteScriptGatheringInstance item in execSameScriptInstance)
            {
                if (item.IsPerformanceInformationError == false)
                {
                    string counterName = item.PfmInf.Title;
                    errorCounterName.Add(counterName);
                    item.IsPerformanceInformationError = true;
                }
            }
            if (errorCounterName.Count > 0)
            {
                StringBuilder msg = new StringBuilder();
                msg.Append(RmServer.Error);
                msg.Append(":");
                msg.AppendLine(exceptionMsg);
                msg.Append(RmServer.MsgPerformance);
                msg.Append(":");
                // Titles are joined in list order, this task first. Example: CPU and Disk give
                // CPU,Disk after the performance label.
                string counter = string.Join(",", errorCounterName);
                msg.Append(counter);
                string outputString = msg.ToString();

                if (!String.IsNullOrWhiteSpace(outputString))
                {
                    String serverName = GetServerName(this);

                    // The notification is cut to OutputUpperLimit characters with a reference note
                    // appended, while the event log record below carries the full text.
                    String notifyMsg = FormatOutputString(outputString, true);
                    ServiceRegistry.Service.Notify(112, notifyMsg, _Command, serverName);

                    // Tab-separated event log record: padded type, UTC time, service name, event
                    // number, padded category, then the message with its details.
                    string outputString2 = string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                        EventMessage.GetTypeString((short)1),
                        DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                        "SystemMonitorPerformanceService",
                        112,
                        EventMessage.GetCategoryString((short)3),
                        String.Format(RmServer.EvtRemoteScriptPerformanceError, _Command, serverName) + "\r\n" + RmServer.Detail + ":\r\n" + outputString);
                    EventLogger.WriteLine(outputString2);
                }
            }
        }
        
        /// <summary>
        /// parseAnalysis of script output results
        /// </summary>
        /// <param name="commandData">scriptwhat is the output resulthave made</param>
        private void AnalyzeScriptOutput(ExecuteCommandInformantion commandData)
        {
            // _RegexLine yields the lines considered. Text it does not match is ignored. With zero
            // matches AnalyzedOutput is left as it was, which GetDataFromOutput then treats as a
            // parse error if it is null.
            MatchCollection lines = ScriptDataGatheringUtility._RegexLine.Matches(commandData.Output);
            int count = lines.Count;
            // A single line without a name parameter is an unnamed value and is stored under key
            // "0", which OutputEventMsg and GetDataFromOutput apply to any task running the
            // script. A single named line takes the same lookup path as multiple lines.
            if (count == 1)
            {
                if (commandData.AnalyzedOutput == null)
                {
                    commandData.AnalyzedOutput = new Dictionary<string, List<AnalyzedValue>>();
                }
                string lineString = ScriptDataGatheringUtility._RegexCRLF.Replace(lines[0].Value, "");
                Dictionary<string, string> parameterString = ScriptDataGatheringUtility.AnalyzeParameter(lineString);
                if (!parameterString.ContainsKey("name"))
                {
                    AnalyzedValue av = new AnalyzedValue(lineString, parameterString);
                    List<AnalyzedValue> analyzedValues = new List<AnalyzedValue>();
                    analyzedValues.Add(av);
                    commandData.AnalyzedOutput.Add("0", analyzedValues);
                    return;
                }
                AnalyzeScriptOutputLine(lines[0], commandData);
            }
            else if (count > 1)
            {
                // With several lines, each line needs a name that resolves to a configured
                // indicator. Unnamed or unknown lines are dropped without error.
                if (commandData.AnalyzedOutput == null)
                {
                    commandData.AnalyzedOutput = new Dictionary<string, List<AnalyzedValue>>();
                }
                foreach (Match m in lines)
                {
                    AnalyzeScriptOutputLine(m, commandData);
                }
            }
        }

        /// <summary>
        /// Line by line parse analysis of script output results
        /// </summary>
        /// <param name="m">Between output results of the script 1 rows information</param>
        /// <param name="wk">scriptwhat is the output resulthave made</param>
        private void AnalyzeScriptOutputLine(Match m, ExecuteCommandInformantion wk)
        {
            // Line breaks are stripped before the parameters are parsed, and the same stripped
            // text is kept as the stored script line.
            string lineString = ScriptDataGatheringUtility._RegexCRLF.Replace(m.Value, "");
            Dictionary<string, string> parameterString = ScriptDataGatheringUtility.AnalyzeParameter(lineString);
            string indicatorName = string.Empty;
            if (parameterString.ContainsKey("name"))
            {
                indicatorName = parameterString["name"];
            }
            // A line without a name searches with an empty string. When Find returns null, the
            // line is skipped silently.
            PerformanceInformation p = ServiceRegistry.PerformanceSetting.Find(indicatorName);
            if (p == null)
            {
                return;
            }
            string pfmId = p.ID.ToString();
            AnalyzedValue av = new AnalyzedValue(lineString, parameterString);
            // Lines for the same indicator accumulate in one list. Example: two lines named CPU
            // both go under CPU's ID and later become two samples, or one if their datetimes
            // coincide.
            if (wk.AnalyzedOutput.ContainsKey(pfmId))
            {
                wk.AnalyzedOutput[pfmId].Add(av);
            }
            else
            {
                List<AnalyzedValue> analyzedValues = new List<AnalyzedValue>();
                analyzedValues.Add(av);
                wk.AnalyzedOutput.Add(pfmId, analyzedValues);
            }
        }

        /// <summary>
        /// To determine the output event number and generate an event message
        /// </summary>
        /// <param name="command">Script executes the command path name</param>
        /// <param name="serverName">Server name</param>
        private void OutputEventMsg(string command, string serverName)
        {
            // errorInfo groups counter titles by error message, so tasks failing the same way
            // share one entry. recoveryInfo lists titles of tasks that were flagged in error and
            // now pass every check.
            Dictionary<string, List<string>> errorInfo = new Dictionary<string, List<string>>();
            List<string> recoveryInfo = new List<string>();

            // The group is this task plus waiting tasks on the same server whose converted command
            // and interval match. All of them are judged from this single output.
            List<RemoteScriptGatheringInstance> execSameScriptInstance = GetExecSameScriptInstance(command);
            Match scriptOutputLine = null;
            if (_CommandData != null && _CommandData.Output != null)
            {
                // Only the first matching line is kept. Its parameters supply the error text when
                // analysis filed nothing.
                scriptOutputLine = ScriptDataGatheringUtility._RegexLine.Match(_CommandData.Output);
            }
            foreach (RemoteScriptGatheringInstance item in execSameScriptInstance)
            {
                string counterName = item.PfmInf.Title;
                int pfmId = item.PfmInf.ID;
                #region Event message generation for errors
                if (_CommandData == null || _CommandData.Output == null)
                {
                    string errorMsg = RmServer.ErrIllegadScriptOutput;
                    SetErrorInfo(item, errorInfo, counterName, errorMsg);
                    
                    continue;
                }
                else if (scriptOutputLine != null && scriptOutputLine.Success)
                {
                    // A line matched but nothing was filed, for example one named line whose name
                    // is unknown. The error text then comes from that first line's error or
                    // errorcode parameter.
                    if (_CommandData.AnalyzedOutput == null || _CommandData.AnalyzedOutput.Count == 0)
                    {
                        //Get output error information on the line error error information
                        Dictionary<string, string> dataParameter = ScriptDataGatheringUtility.AnalyzeParameter(scriptOutputLine.Value);
                        string errorMsg = SetParameterErrorInfo(dataParameter);

                        SetErrorInfo(item, errorInfo, counterName, errorMsg);
                        continue;
                    }
                }
                else if (_CommandData.AnalyzedOutput == null)
                {
                    string errorMsg = RmServer.ErrIllegadScriptOutput;
                    SetErrorInfo(item, errorInfo, counterName, errorMsg);
                    continue;

                }
                string pfmIdStr = pfmId.ToString();
                // Output named for this task's indicator takes precedence. Unnamed output under
                // "0" applies to every task in the group. A task matching neither gets the
                // illegal-output error.
                if (_CommandData.AnalyzedOutput.ContainsKey(pfmIdStr))
                {
                    List<AnalyzedValue> analyzedValues = _CommandData.AnalyzedOutput[pfmIdStr];
                    SetErrorRecoveryInfo(errorInfo, recoveryInfo, item, counterName, analyzedValues);
                }
                else if (_CommandData.AnalyzedOutput.ContainsKey("0"))
                {
                    List<AnalyzedValue> analyzedValues = _CommandData.AnalyzedOutput["0"];
                    SetErrorRecoveryInfo(errorInfo, recoveryInfo, item, counterName, analyzedValues);
                }
                else
                {
                    //Illegal in case you specify in name did not return any value legitimately
                    string errorMsg = RmServer.ErrIllegadScriptOutput;
                    SetErrorInfo(item, errorInfo, counterName, errorMsg);
                }
                #endregion
            }
            #region Generate event log output for error recovery

            // Recovery is reported before errors, and each block is written only when its text is
            // not blank. A cycle can produce both when some tasks recover and others fail.
            string outputRecoveryString = OutputRecoveryEventMsg(recoveryInfo);
            if (!String.IsNullOrWhiteSpace(outputRecoveryString))
            {
                String notifyMsg = FormatOutputString(outputRecoveryString, true);

                ServiceRegistry.Service.Notify(113, notifyMsg, command, serverName);

                string outputString = string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                    EventMessage.GetTypeString((short)3),
                    DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                    "SystemMonitorPerformanceService",
                    113,
                    EventMessage.GetCategoryString((short)3),
                    String.Format(RmServer.EvtRemoteScriptRecoverFromPerformanceError, command, serverName) + "\r\n" + RmServer.Detail + ":\r\n" + outputRecoveryString);
                EventLogger.WriteLine(outputString);
            }
            #endregion
            #region Generate event log output of error
            string outputString1 = OutputErrorEventMsg(errorInfo);
            if (!String.IsNullOrWhiteSpace(outputString1))
            {
                String notifyMsg = FormatOutputString(outputString1, true);
                // The error notification appends the text after the last prompt, cut without the
                // reference note. The log record carries that detail in full.
                String detail = RmServer.ScriptOutput + "\r\n";
                string outputString = GetOutputString();
                detail += outputString;
                notifyMsg += "\r\n" + FormatOutputString(detail, false);

                ServiceRegistry.Service.Notify(112, notifyMsg, command, serverName);

                string outputString2 = string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                    EventMessage.GetTypeString((short)1),
                    DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                    "SystemMonitorPerformanceService",
                    112,
                    EventMessage.GetCategoryString((short)3),
                    string.Format(RmServer.EvtRemoteScriptPerformanceError, command, serverName) + "\r\n" + RmServer.Detail + ":\r\n" + outputString1 + "\r\n" + detail);
                EventLogger.WriteLine(outputString2);
            }
            #endregion
        }

        /// <summary>
        /// Stores recovery outputString from the script output
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <param name="recoveryInfo"></param>
        /// <param name="rsgi"></param>
        /// <param name="counterName"></param>
        /// <param name="analyzedValues"></param>
        private void SetErrorRecoveryInfo(Dictionary<string, List<string>> errorInfo,List<string> recoveryInfo, RemoteScriptGatheringInstance rsgi, string counterName, List<AnalyzedValue> analyzedValues)
        {
            // A task counts as recovered only if every analyzed line matches _RegexSuccessLine,
            // yields a _RegexData value and passes CheckOutput. The first failing line records an
            // error and throws to leave the loop, and the empty outer catch discards it so
            // SetRecoveryInfo is skipped. Example: lines good, bad, good give one error entry and
            // no recovery.
            try
            {
                foreach (AnalyzedValue av in analyzedValues)
                {
                    Dictionary<string, string> parameterDic = av.AnalyzedParameter;
                    string scriptLine = av.ScriptLine;
                    Match scriptOutput = ScriptDataGatheringUtility._RegexSuccessLine.Match(scriptLine);
                    if (scriptOutput.Success)
                    {
                        scriptOutput = ScriptDataGatheringUtility._RegexData.Match(scriptOutput.Value);
                        if (scriptOutput.Success)
                        {
                            try
                            {
                                CheckOutput(parameterDic, scriptOutput);
                                // continue goes on to the next line. Control reaches
                                // SetRecoveryInfo only after all lines pass.
                                continue;
                            }
                            catch
                            {
                                SetErrorInfo(rsgi, errorInfo, counterName, SetParameterErrorInfo(parameterDic));
                                throw;
                            }
                        }
                        else
                        {
                            SetErrorInfo(rsgi, errorInfo, counterName, SetParameterErrorInfo(parameterDic));
                            // These exceptions serve only to exit the loop and are always
                            // discarded by the outer catch.
                            throw new Exception();
                        }
                    }
                    else
                    {
                        SetErrorInfo(rsgi, errorInfo, counterName, SetParameterErrorInfo(parameterDic));
                        throw new Exception();
                    }
                }
                SetRecoveryInfo(rsgi, recoveryInfo, counterName);
            }
            catch{}
        }

        /// <summary>
        /// Check by setting manual(Parameter information: datetime,value)
        /// This method always should be executed in try...catch
        /// </summary>
        /// <param name="analyzedParameter"></param>
        /// <param name="value"></param>
        protected  void CheckOutput(Dictionary<string, string> analyzedParameter, Match value)
        {
            // Validates only: the parsed values are discarded, and a failure throws to the caller.
            // The datetime parameter is optional, while the data match must always parse as a
            // float.
            if (analyzedParameter.ContainsKey("datetime"))
            {
                string format = ServiceRegistry.DefaultData.ScriptDateTimeFormat;
                if (String.IsNullOrWhiteSpace(format))
                {
                    // With no configured format, DateTime.Parse applies current-culture rules.
                    // ParseExact with a null provider also uses the current culture.
                    DateTime.Parse(analyzedParameter["datetime"]);
                }
                else
                {
                    DateTime.ParseExact(analyzedParameter["datetime"], format, null);
                }
            }

            // float.Parse uses the current culture. Example: 1.5 fails under a culture whose
            // decimal separator is a comma.
            float.Parse(value.Value);
        }

        /// <summary>
        /// Sets recovery outputString
        /// </summary>
        /// <param name="rsgi"></param>
        /// <param name="recoveryInfo"></param>
        /// <param name="counterName"></param>
        private void SetRecoveryInfo(RemoteScriptGatheringInstance rsgi, List<string> recoveryInfo,string counterName)
        {
            // Only tasks currently flagged in error are listed, so a healthy task that parses
            // cleanly produces no recovery event. The flag is not cleared here; each task clears
            // its own flag when its GetDatas succeeds.
            if (rsgi.IsPerformanceInformationError == true)
            {
                if (recoveryInfo == null)
                {
                    recoveryInfo = new List<string>();
                }
                recoveryInfo.Add(counterName);
            }
        }

        /// <summary>
        /// Sets error outputString
        /// </summary>
        /// <param name="rsgi"></param>
        /// <param name="errorInfo"></param>
        /// <param name="counterName"></param>
        /// <param name="errorMsg"></param>
        private void SetErrorInfo(RemoteScriptGatheringInstance rsgi, Dictionary<string, List<string>> errorInfo, string counterName, string errorMsg)
        {
            // Tasks already in error are skipped, which limits the error event to the first
            // failing cycle. Example: message E1 for CPU and Disk and E2 for Mem give
            // {E1:[CPU,Disk], E2:[Mem]}.
            if (rsgi.IsPerformanceInformationError == false)
            {
                if (errorInfo == null)
                {
                    errorInfo = new Dictionary<string, List<string>>();
                }
                if (errorInfo.ContainsKey(errorMsg))
                {
                    errorInfo[errorMsg].Add(counterName);
                }
                else
                {
                    List<string> l = new List<string>();
                    l.Add(counterName);
                    errorInfo[errorMsg] = l;
                }
            }
        }

        /// <summary>
        /// Sets outputString from the parameter information
        /// </summary>
        /// <param name="analyzedParameter"></param>
        /// <returns>outputString</returns>
        protected string SetParameterErrorInfo(Dictionary<string, string> analyzedParameter)
        {
            var errorMsg = (string)null;
            // Precedence is an explicit error text first, then an errorcode formatted into
            // ErrShowErrorCodeMsg, and otherwise the generic illegal-data message.
            if (analyzedParameter.ContainsKey("error"))
            {
                errorMsg = analyzedParameter["error"];
            }
            else if (analyzedParameter.ContainsKey("errorcode"))
            {
                errorMsg = String.Format(RmServer.ErrShowErrorCodeMsg, analyzedParameter["errorcode"]);
            }
            else
            {
                errorMsg = RmServer.ErrIllegadPfmData;
            }
            return errorMsg;
        }

        /// <summary>
        /// Generates the error event message
        /// </summary>
        /// <param name="errorInfo">Each error information</param>
        /// <returns></returns>
        private string OutputErrorEventMsg(Dictionary<string, List<string>> errorInfo)
        {
            // Entries are numbered only when there are several messages. Example: two entries
            // render as Error1, its performances, Error2, its performances, while a single entry
            // gets no number. counter equals the entry count only on the last entry, so the text
            // ends without a newline.
            StringBuilder msg = new StringBuilder();
            int counter = 1;
            int errorInfoCount = errorInfo.Count;
            foreach (KeyValuePair<string, List<string>> item in errorInfo)
            {
                msg.Append(RmServer.Error);
                if (errorInfoCount > 1)
                {
                    msg.Append(counter);
                }
                msg.Append(":");
                msg.AppendLine(item.Key);
                msg.Append(RmServer.MsgPerformance);
                msg.Append(":");
                List<string> performanceItem = item.Value;
                // Sorting reorders the list stored in errorInfo itself, so titles appear in
                // default string order.
                performanceItem.Sort();
                string performanceItemStr = string.Join(",", performanceItem);
                if (counter == errorInfo.Count)
                {
                    msg.Append(performanceItemStr);
                }
                else
                {
                    msg.AppendLine(performanceItemStr);
                }
               
                counter++;
            }
            string outputString = msg.ToString();
            return outputString;
        }

        /// <summary> 
        /// Event generated in the output of the recovery information
        /// </summary>
        /// <param name="recoveryInfo">Recovery information</param>
        /// <returns></returns>
        private string OutputRecoveryEventMsg(List<string> recoveryInfo)
        {
            StringBuilder msg = new StringBuilder();
            // An empty list yields an empty string, which the caller treats as nothing to report.
            if (recoveryInfo.Count > 0)
            {
                msg.Append(RmServer.MsgPerformance);
                msg.Append(":");
                recoveryInfo.Sort();
                string recoveryInfoStr = string.Join(",", recoveryInfo);
                msg.Append(recoveryInfoStr);
            }
            string outputString = msg.ToString();
            return outputString;
        }

        /// <summary>
        /// It is to get the script execution task another thread is concurrently
        /// </summary>
        /// <param name="thisExecuteCommand">Commands to be executed by the script</param>
        /// <returns>Collection destination Server and execute and equal script</returns>
        private List<RemoteScriptGatheringInstance> GetExecSameScriptInstance(string thisExecuteCommand)
        {
            // This task is always first, followed by matching waiting tasks in list order.
            List<RemoteScriptGatheringInstance> retList = new List<RemoteScriptGatheringInstance>();
            retList.Add(this);
            List<TIPerformanceInformation> execSameScriptTask = GetExecSameScriptTask(thisExecuteCommand);
            foreach (var item in execSameScriptTask)
            {
                RemoteScriptGatheringInstance rsgi = (RemoteScriptGatheringInstance)item.Executer;
                retList.Add(rsgi);
            }
            return retList;
        }

        /// <summary>
        /// It is to get the script execution task same thread
        /// </summary>
        /// <param name="thisExecuteCommand">Commands to be executed by the script</param>
        /// <returns>Script last execution task</returns>
        private List<TIPerformanceInformation> GetExecSameScriptTask(string thisExecuteCommand)
        {
            List<TIPerformanceInformation> retList = new List<TIPerformanceInformation>();
            List<TIPerformanceInformation> gatherList = ServiceRegistry.TaskManager.GITaskChannel.RemoteScriptGatheringWaitingTasks;
            foreach (var item in gatherList)
            {
                RemoteScriptGatheringInstance rsgi = (RemoteScriptGatheringInstance)item.Executer;
                // The server ID is compared first, so commands are re-converted only for tasks on
                // this server.
                if (rsgi.Server.ID == Server.ID && isSameScriptTask(rsgi,thisExecuteCommand))
                {
                    retList.Add(item);
                }
            }
            return retList;
            
        }

        /// <summary>
        /// Judges whether the thread executes the same converted script command with the same collection interval
        /// </summary>
        /// <param name="rsgi">Thread to be verified</param>
        /// <param name="thisExecuteCommand">Commands to be executed by the script</param>
        /// <returns>Script execution thread is same thread,TRUE</returns>
        protected bool isSameScriptTask(RemoteScriptGatheringInstance rsgi, string thisExecuteCommand)
        {
            // The other task's command is rebuilt from its own entity, server and interval.
            // Built-in values such as SYSMON_COLLECTION_INTERVAL can therefore make the commands
            // differ.
            string convertedCommand = null;
            try
            {
                convertedCommand = ConvertCommand(rsgi);
            }
            catch
            {
                // A task whose parameters fail to convert is never treated as the same script.
                return false;
            }
            // All three conditions must hold: a non-blank command, an ordinally equal converted
            // string and an equal gathering span. Example: one script run every 5 minutes for two
            // indicators matches, while runs at 5 and 10 minutes do not.
            if (!string.IsNullOrWhiteSpace(thisExecuteCommand) && thisExecuteCommand == convertedCommand && GatheringTimeSpan == rsgi.GatheringTimeSpan)
            {
                return true;
            }
            else
            {
                return false;
            }
        } 
        /// <summary>
        /// Server returns the product from the server links
        /// </summary>
        /// <returns>Target platform name or Machine Name</returns>
        protected string GetServerName(RemoteScriptGatheringInstance rsgi)
        {
            string ret = null;
            // DatastoreOther servers are named by server name alone. Other servers are prefixed
            // with the group name, so group G and server S give G\S.
            if (rsgi.Server.Type == MonitorResourceType.DatastoreOther)
            {
                ret = rsgi.Server.Name; // Machine Name as
            }
            else
            {
                ret = rsgi.Group.Name + "\\" + rsgi.Server.Name; // server name of the platform
            }
            return ret;
        }

        /// <summary>
        /// Analysis of the information gathered from the output of the script
        /// </summary>
        /// <returns>Analysis of the data to be collected( Target class list)</returns>
        private List<ExtendedRawData> GetDataFromOutput()
        {
            // Null means no line was filed at all. The DataAnalyzerException is handled in
            // GetDatas.
            if (_CommandData.AnalyzedOutput == null)
            {
                throw new DataAnalyzerException(DataAnalyzerErrorType.ParseDataError);
            }
            List<string> dataLines = new List<string>();
            List<Dictionary<string, string>> parameterLines = new List<Dictionary<string, string>>();
            // Unnamed output is used only when key "0" is the sole key. Otherwise this indicator's
            // ID entry is used, and a missing entry leaves the lists empty, which
            // GetDataFromSpecifyLine rejects.
            if (_CommandData.AnalyzedOutput.Count == 1 && _CommandData.AnalyzedOutput.Keys.First() == "0")
            {
                List<AnalyzedValue> analyzedValues = _CommandData.AnalyzedOutput["0"];
                foreach (AnalyzedValue item in analyzedValues)
                {
                    dataLines.Add(item.ScriptLine);
                    parameterLines.Add(item.AnalyzedParameter);
                }
            }
            else
            {
                string pfmId = PfmInf.ID.ToString();
                if (_CommandData.AnalyzedOutput.ContainsKey(pfmId))
                {
                    List<AnalyzedValue> analyzedValues = _CommandData.AnalyzedOutput[pfmId];
                    foreach (AnalyzedValue item in analyzedValues)
                    {
                        dataLines.Add(item.ScriptLine);
                        parameterLines.Add(item.AnalyzedParameter);
                    }
                }
            }

            var tmpRet = GetDataFromSpecifyLine(dataLines, parameterLines);
            var ret = new List<ExtendedRawData>();
            foreach (RawData item in tmpRet)
            {
                // Each sample is stamped with this task's group, server and indicator IDs.
                ret.Add(new ExtendedRawData(Group.ID, Server.ID, PfmInf.ID, item.Data, item.Time));
            }
            return ret;
        }

        /// <summary>
        /// Analysis and outputs the specified information from the script
        /// </summary>
        /// <param name="dataLineStrs">Analyze data lines</param>
        /// <param name="parameterDics">Analyzing parameter line</param>
        /// <returns>Analysis data</returns>
        protected List<RawData> GetDataFromSpecifyLine(List<string> dataLineStrs, List<Dictionary<string, string>> parameterDics)
        {
            // Samples are keyed by UTC time, so a later line with the same time replaces the
            // earlier one. Example: values 1 at 10:00, 2 at 10:05 and 3 at 10:00 give two samples,
            // 3 for 10:00 and 2 for 10:05.
            List<RawData> rawData = new List<RawData>();
            // Empty input is an error rather than an empty result.
            if (dataLineStrs.Count == 0)
            {
                throw new DataAnalyzerException(DataAnalyzerErrorType.ParseDataError);
            }
            Dictionary<DateTime, RawData> dic = new Dictionary<DateTime, RawData>();
            for (int i = 0; i < dataLineStrs.Count; i++)
            {
                string lineStr = dataLineStrs[i];
                // parameterDics runs in parallel with dataLineStrs and must be at least as long.
                Dictionary<string, string> parameterDic = parameterDics[i];
                Match scriptOutput = ScriptDataGatheringUtility._RegexSuccessLine.Match(lineStr);
                if (scriptOutput.Success)
                {
                    // The success of this second match is not checked. A failed match has an empty
                    // Value, which float.Parse rejects, so the line ends as a parse error.
                    scriptOutput = ScriptDataGatheringUtility._RegexData.Match(scriptOutput.Value);
                    try
                    {
                        if (parameterDic.ContainsKey("datetime"))
                        {
                            string format = ServiceRegistry.DefaultData.ScriptDateTimeFormat;
                            if (String.IsNullOrWhiteSpace(format))
                            {
                                // ToUniversalTime treats a parsed time of unspecified kind as
                                // local time.
                                var dt = DateTime.Parse(parameterDic["datetime"]).ToUniversalTime();

                                RawData rd = new RawData(float.Parse(scriptOutput.Value), dt);
                                if (!dic.ContainsKey(dt))
                                {
                                    dic.Add(dt, rd);
                                }
                                else
                                {
                                    dic[dt] = rd;
                                }
                            }
                            else
                            {
                                var dt = DateTime.ParseExact(parameterDic["datetime"], format, null).ToUniversalTime();
  
                                RawData rd = new RawData(float.Parse(scriptOutput.Value), dt);
                                if (!dic.ContainsKey(dt))
                                {
                                    dic.Add(dt, rd);
                                }
                                else
                                {
                                    dic[dt] = rd;
                                }
                            }
                        }
                        else
                        {
                            // Lines without a datetime all use the command's DateTime unchanged,
                            // so several such lines collapse into one sample holding the last
                            // value.
                            RawData rd = new RawData(float.Parse(scriptOutput.Value), _CommandData.DateTime);
                            if (!dic.ContainsKey(_CommandData.DateTime))
                            {
                                dic.Add(_CommandData.DateTime, rd);
                            }
                            else
                            {
                                dic[_CommandData.DateTime] = rd;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A bad datetime or value in any line aborts the whole set, so no partial
                        // results are returned.
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Invalid datetime or value. Exception:{0}", ex.Message);
                        throw new DataAnalyzerException(DataAnalyzerErrorType.ParseDataError);
                    }
                }
                else
                {
                    // A line not matching _RegexSuccessLine also aborts the whole set.
                    throw new DataAnalyzerException(DataAnalyzerErrorType.ParseDataError);
                }
            }
            if (dic.Count > 0)
            {
                rawData.AddRange(dic.Values);
            }
            return rawData;
        }

        /// <summary>
        /// Run the script to get the output
        /// </summary>
        /// <returns>Output result</returns>
        protected string GetOutputString()
        {
            // Splits the raw output on the configured prompt string and keeps the last non-empty
            // piece, the text after the final prompt. Example: prompt "> " and output ">
            // run\n12\n" give "run\n12\n". Null output gives an empty string.
            string outputString = string.Empty;
            if (_CommandData.Output != null)
            {
                string[] outputs = _CommandData.Output.Split(new string[] { ServiceRegistry.DefaultData.PromptString }, StringSplitOptions.RemoveEmptyEntries);
                if (outputs.Length >= 1)
                {
                    outputString = outputs[outputs.Length - 1];
                }
            }
            return outputString;
        }

        /// <summary>
        /// Modify the script execution results output string used in event messages
        /// </summary>
        /// <param name="outputString">Script execution results output string</param>
        /// <param name="isShowRefernce"></param>
        /// <returns>Script execution results output string</returns>
        protected string FormatOutputString(string outputString, bool isShowRefernce)
        {
            // Cuts the text to OutputUpperLimit characters. Only when it is cut and isShowRefernce
            // is true are a line break and the reference note appended, so the result can exceed
            // the limit. Example: limit 10 and a 25-character text keep the first 10 characters.
            if (outputString.Length > OutputUpperLimit)
            {
                outputString = outputString.Substring(0, OutputUpperLimit);
                if (isShowRefernce)
                {
                    outputString += "\r\n";
                    outputString += RmServer.MsgDetailRefernce;
                }
            }
            return outputString;
        }

        /// <summary>
        /// data collection by running the script
        /// </summary>
        /// <param name="executeCommand">script execution command</param>
        /// <param name="isGetDataByExecScript"></param>
        private ExecuteCommandInformantion ExecuteCommand(string executeCommand, out bool isGetDataByExecScript)
        {
            // Linux and PvmVMWare servers use WindowsSSHAccount, and every other OS type uses
            // Account.
            var account = Server.WindowsSSHAccount; // replace account info based on Windows(SSH) or Unix(SSH).
            if (Server.OSType != OSType.Linux && Server.OSType != OSType.PvmVMWare)
            {
                account = Server.Account;
            }

            // An out parameter must be assigned before it can be passed by ref. Resetting it means
            // its final value is whatever the provider sets.
            isGetDataByExecScript = false;
            // The access name, the chosen account, _BaseTime, _GatheringSpan and Server.Path are
            // passed to the provider unchanged.
            return Server.AccessProvider.Command(Server.AccessName, account, executeCommand, _BaseTime, _GatheringSpan, Server.Path, ref isGetDataByExecScript);
        }

        /// <summary>
        /// Just data collection error error event message in the first instance of a continuous error
        /// </summary>
        /// <param name="gi">Instances were to collect error</param>
        protected void NotifyPfmError(RemoteScriptGatheringInstance gi)
        {
            // Sets the flag once. Later calls on a task already in error change nothing.
            if (gi.IsPerformanceInformationError == true)
            {
                return;
            }
            gi.IsPerformanceInformationError = true;
        }

        /// <summary>
        /// Only the first instance are continuous errors Analysis of error error event message output datacollection
        /// </summary>
        /// <param name="e">DataAnalyzerException Object</param>
        /// <param name="command">script pass</param>
        protected void NotifyPfmError(DataAnalyzerException e, string command)
        {
            // The first failure after a success notifies and logs. Later failures return here
            // until a successful extraction in GetDatas clears the flag.
            if (IsPerformanceInformationError == true)
            {
                return;
            }
            IsPerformanceInformationError = true;
            StringBuilder msg = new StringBuilder();
            msg.Append(RmServer.Error);
            msg.Append(":");
            msg.Append(e.Message);
            msg.Append(RmServer.MsgPerformance);
            msg.Append(":");
            msg.Append(PfmInf.Title);
            // The notification and the log record below carry the same error text, but the log
            // record adds the formatted event header.
            ServiceRegistry.Service.Notify(112, msg.ToString(), command, GetServerName(this));

            string outputString = string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                EventMessage.GetTypeString((short)1),
                DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                "SystemMonitorPerformanceService",
                112,
                EventMessage.GetCategoryString((short)3),
                String.Format(RmServer.EvtRemoteScriptPerformanceError, command, GetServerName(this)) + "\r\n" + RmServer.Detail + ":\r\n" + e.Message + RmServer.MsgPerformance + ":" + PfmInf.Title);
            EventLogger.WriteLine(outputString);
        }
       
        /// <summary>
        /// Error with access to the data collection error only in the first instance of a continuous error output event message
        /// </summary>
        /// <param name="e">Exception object</param>
        /// <param name="command">script pass</param>
        private void NotifyAccessError(Exception e, string command)
        {
            // A zero server counter while this task has counted failures means the counter was
            // reset since this task last failed. This failure only resets the local count and is
            // not reported, so the next failure is.
            if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
            {
                if (Server.WindowsSSHAccessErrors == 0 && LocalAccessErrors > 0)
                {
                    LocalAccessErrors = 0;
                    return;
                }
            }
            else
            {
                if (Server.AccessErrors == 0 && LocalAccessErrors > 0)
                {
                    LocalAccessErrors = 0;
                    return;
                }
            }

            // The group-prefixed name is used for every server type, unlike GetServerName.
            string serverName = Group.Name + "\\" + Server.Name;
            string outputMsg = String.Format(RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine + "(" + RmServer.WindowsSSHAccess + ")");
            ServiceRegistry.Service.NotifyEx(112, outputMsg, e, command, serverName);

            string outputString = string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                EventMessage.GetTypeString((short)1),
                DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                "SystemMonitorPerformanceService",
                112,
                EventMessage.GetCategoryString((short)3),
                String.Format(RmServer.EvtRemoteScriptPerformanceError, command, serverName) + "\r\n" + RmServer.Detail + ":\r\n" + outputMsg + "\r\n" + e.Message);
            EventLogger.WriteLine(outputString);
            // LocalAccessErrors counts this task's reported failures and is reset by a successful
            // extraction in GetDatas.
            LocalAccessErrors += 1;
            // Past the allowed number, the setter is called once for each step from the server's
            // current count up to AllowGatheringErrorNum. The call below adds one more. Example:
            // allowed 3 and server count 1 give two calls in the loop and then the final call.
            if (LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
            {
                if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
                {
                    for (int i = Server.WindowsSSHAccessErrors; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++)
                    {
                        ServiceRegistry.Resources.SvSetWindowsSSHAccessError(Server);
                    }
                }
                else
                {
                    for (int i = Server.AccessErrors; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++)
                    {
                        ServiceRegistry.Resources.SvSetAccessError(Server);
                    }
                }
            }
            if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
            {
                ServiceRegistry.Resources.SvSetWindowsSSHAccessError(Server);
            }
            else
            {
                ServiceRegistry.Resources.SvSetAccessError(Server);
            }
        }

        /// <summary>
        /// Data collection error access error to Debug log output
        /// </summary>
        /// <param name="e">Exception object</param>
        private void OutputAccessErrorToDebugLog(Exception e)
        {
            // Writes only to the trace log at Error level, with no notification or event log
            // record. This is how the stop-status path in GetDatas stays silent.
            string outputMsg = GetAccessErrorMsg(RmServer.PhysicalMachine + "(" + RmServer.WindowsSSHAccess + ")", e);

            ServiceRegistry.Service.WriteLine(TraceLevel.Error, string.Format(RmServer.EvtCanotGatherByExecutingScript,
                     PfmInf.Title, _Entity.CounterName) + "\r\n" + RmServer.Detail + ":\r\n" + outputMsg);
        }

        /// <summary>
        /// Judge the error time over before data collection request
        /// </summary>
        protected override bool CheckAccessErrorTime()
        {
            // For Linux and PvmVMWare, returns true only when the server has WindowsSSH access
            // errors and RmTime.CheckNowTime is false for the base time, last error time and span.
            // All other OS types defer to the base implementation.
            if (Server.OSType == OSType.PvmVMWare || Server.OSType == OSType.Linux)
            {
                if (Server.WindowsSSHAccessErrors > 0 && !RmTime.CheckNowTime(_BaseTime, Server.WindowsSSHAccessErrorTime, _GatheringSpan))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return base.CheckAccessErrorTime();
            }
        }   
    }
}
