/*
 * Gathers performance values by running a local script for one server and counter. It also lets
 * one script run serve other waiting tasks that share the same script. GetDatas converts the
 * command, runs it through the local script data provider and stores the result in _CommandData.
 * It then parses values for this instance and for each matching waiting task, marking those tasks
 * executed. Each instance's IsPerformanceInformationError flag makes an error event fire once, and
 * a recovery event fire when a flagged instance later succeeds. Messages group counters that fail
 * on the same set of servers and go to Service.Notify (110 error, 111 recovery) and, mostly,
 * EventLogger.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections.Generic;

    using Renci.SshNet;
    using System.Text.RegularExpressions;
    using MireZa.Common;
    using System.Diagnostics;
    using System.Net.Sockets;
    using System.Text;
    using System.Management;

    /// <summary>This class it gathering the local script type performance information.</summary>
    public class LocalScriptGatheringInstance : RemoteScriptGatheringInstance
    {

        /// <summary>
        /// Initialize a new GatheringInstance.
        /// </summary>
        /// <param name="groupNode">Group the monitored server belongs to.</param>
        /// <param name="serverNode">Monitored server.</param>
        /// <param name="pfmInf">Element of performance monitor that the instance is responsible for.</param>
        /// <param name="pfmInfEntity">Entity of the performance information.</param>
        /// <param name="gatheringSpan">Interval time(seconds) of performance information gathering.</param>
        public LocalScriptGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
            : base(groupNode, serverNode, pfmInf, pfmInfEntity,gatheringSpan)
        {
        }

        /// <summary>
        /// Get performance data.
        /// </summary>
        /// <returns>The gathered data.</returns>
        public override ExtendedRawData[] GetDatas()
        {
            // Collects values for this instance and for every waiting task served by the same
            // script run; logged and returned as one array at the end.
            List<ExtendedRawData> datas = new List<ExtendedRawData>();

            // Stays null if conversion throws, but that path always rethrows, so the execution
            // below never sees null from here.
            string executeCommand = null;
            try
            {
                // Convert the type of performance data gathering.
                executeCommand = ConvertCommand(this);
            }
            catch (ParameterConvertException ex)
            {
                // Starts with this instance, then adds waiting tasks that share the failure, so
                // one event covers all of them.
                List<LocalScriptGatheringInstance> execSameScriptInstance = new List<LocalScriptGatheringInstance>();
                execSameScriptInstance.Add(this);

                // Waiting local-script tasks held by the task channel; each Executer is cast to
                // this type, so every entry must be a LocalScriptGatheringInstance.
                List<TIPerformanceInformation> waitingTasks = ServiceRegistry.TaskManager.GITaskChannel.LocalScriptGatheringWaitingTasks;
                // A system parameter failure depends only on the script command, so matching is by
                // command alone; other failures (file open, temporary exe creation) also require
                // the same server ID.
                if (ex.Type == ParameterConvertErrorType.SystemParameterConvertError)
                {
                    foreach (TIPerformanceInformation task in waitingTasks)
                    {
                        LocalScriptGatheringInstance lsgi = (LocalScriptGatheringInstance)task.Executer;
                        // An empty or whitespace _Command matches nothing, so only this instance
                        // is reported.
                        if (!String.IsNullOrWhiteSpace(this._Command) && this._Command == lsgi._Command)
                        {
                            execSameScriptInstance.Add(lsgi);
                            // Marked executed because this failure is reported on their behalf as
                            // well.
                            task.IsExecuted = true;
                        }
                    }
                }
                else // Open file error , Create temporary exe file error
                {
                    foreach (TIPerformanceInformation task in waitingTasks)
                    {
                        LocalScriptGatheringInstance lsgi = (LocalScriptGatheringInstance)task.Executer;
                        // Same command and same server: e.g. command "a.ps1" on server 3 matches
                        // another "a.ps1" task on server 3 but not one on server 5.
                        if (!String.IsNullOrWhiteSpace(this._Command) &&
                            this._Command == lsgi._Command &&
                            this.Server.ID == lsgi.Server.ID)
                        {
                            execSameScriptInstance.Add(lsgi);
                            task.IsExecuted = true;
                        }
                    }
                }

                // Must run before the rethrow so the grouped error event and the error flags are
                // set on all affected instances.
                this.OutputParameterConvertException(ex.Message, execSameScriptInstance);
                // Rethrows the original ParameterConvertException with its stack intact; no data
                // is returned on this path.
                throw;
            }

            // Set by the provider during execution; only when it comes back true are error and
            // recovery events evaluated below.
            bool isGetDataByExecScript = false;
            try
            {
                this._CommandData = this.ExecuteCommand(executeCommand, ref isGetDataByExecScript);
            }
            catch (DataAnalyzerException ex)
            {
                // Reports once per error state for this instance, then rethrows so the caller sees
                // the failure and nothing is gathered.
                this.NotifyPfmError(ex, this, executeCommand);
                throw;
            }

            // Found after execution so the same list drives both event output and data sharing
            // below.
            List<TIPerformanceInformation> execSameScriptTask = this.GetExecSameScriptTask(executeCommand);
            // Events are evaluated only when the script really ran and produced output; otherwise
            // data is still read but no error or recovery event is raised here.
            if (isGetDataByExecScript && this._CommandData != null && this._CommandData.Output != null)
            {
                this.OutputEventMsg(executeCommand, execSameScriptTask);
            }

            // A parse failure for this instance is reported but not rethrown, so waiting tasks
            // sharing the run still get their data.
            try
            {
                this.GetDatas(datas, this);
            }
            catch (DataAnalyzerException)
            {
                // Calls the base overload, not this class's three-argument NotifyPfmError.
                base.NotifyPfmError(this);
            }

            // Without output there is nothing to share, so waiting tasks are left unmarked and run
            // on their own.
            if (this._CommandData != null && this._CommandData.Output != null)
            {
                // Any exception ends the loop quietly; tasks after the failing one keep their
                // IsExecuted value, and data already collected is still returned.
                try
                {
                    foreach (TIPerformanceInformation task in execSameScriptTask)
                    {
                        LocalScriptGatheringInstance lsgi = (LocalScriptGatheringInstance)task.Executer;

                        try
                        {
                            // Parses the other task's values out of this instance's _CommandData;
                            // no second script run happens.
                            this.GetDatas(datas, lsgi);
                        }
                        catch (DataAnalyzerException)
                        {
                            base.NotifyPfmError(lsgi);
                        }
                        // Set even when parsing failed, since the failure was already reported for
                        // that task.
                        task.IsExecuted = true;
                    }
                }
                catch
                {
                }
            }

            // Verbose trace per value; the format puts Time first, e.g.
            // "**\t<time>,<value>,<counter>,<group>,<server>".
            foreach (ExtendedRawData data in datas)
            {
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "**\t{4},{0},{1},{2},{3}",
                    data.Data, data.CounterID, data.GroupID, data.ServerID, data.Time);
            }

            return datas.ToArray();
        }

        /// <summary>
        /// Builds and sends one error event for a parameter conversion failure, covering only
        /// instances not already in error state.
        /// </summary>
        private void OutputParameterConvertException(string exceptionMsg, List<LocalScriptGatheringInstance> execSameScriptInstance)
        {
            Dictionary<string, List<string>> errorStrPerfNodeDic = new Dictionary<string, List<string>>();

            foreach (LocalScriptGatheringInstance lsgif in execSameScriptInstance)
            {
                // Instances already flagged were reported earlier; skipping them keeps the event
                // from repeating every cycle.
                if (lsgif.IsPerformanceInformationError)
                {
                    continue;
                }

                // Groups by counter title: e.g. two instances titled "CPU" on servers A and B give
                // {"CPU": [A, B]}.
                string counterName = lsgif.PfmInf.Title;
                string serverName = this.GetServerName(lsgif);
 
                if (errorStrPerfNodeDic.ContainsKey(counterName))
                {
                    errorStrPerfNodeDic[counterName].Add(serverName);
                }
                else
                {
                    List<string> serverNameList = new List<string>();
                    serverNameList.Add(serverName);
                    errorStrPerfNodeDic[counterName] = serverNameList;
                }

                // Flagging here means later calls skip this instance until a successful gather
                // clears the flag in GetDatas(datas, lsgi).
                lsgif.IsPerformanceInformationError = true;
            }

            // All instances were already in error, so no event is sent.
            if (errorStrPerfNodeDic.Count == 0)
            {
                return;
            }
            // Layout is "<Error>:<message>" on one line, then "<Node>/<Performance>:" followed by
            // the grouped pairs.
            StringBuilder eventMsg = new StringBuilder();
            eventMsg.Append(RmServer.Error);
            eventMsg.Append(":");
            eventMsg.AppendLine(exceptionMsg);
            eventMsg.Append(RmServer.MsgNode);
            eventMsg.Append("/");
            eventMsg.Append(RmServer.MsgPerformance);
            eventMsg.Append(":");

            // Sorts the server lists inside the dictionary in place as a side effect.
            string formatEventMsg = this.FormatNodePerfInfo(errorStrPerfNodeDic);

            eventMsg.Append(formatEventMsg);

            string strMsg = eventMsg.ToString();
            if (!String.IsNullOrWhiteSpace(strMsg))
            {
                string strMsgBuff = this.FormatOutputString(strMsg, true);
                ServiceRegistry.Service.Notify(110, strMsgBuff, this._Command);
                // EventLogger line with tab-separated fields, the level column padded to 14 and
                // the category column to 30; it carries the unformatted message after the detail
                // header.
                EventLogger.WriteLine(string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                                                    EventMessage.GetTypeString(1),
                                                    DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                                                    "SystemMonitorPerformanceService",
                                                    110,
                                                    EventMessage.GetCategoryString(3),
                                                    string.Format(RmServer.EvtLocalScriptPerformanceError, this._Command) +
                                                    "\r\n" + RmServer.Detail + ":\r\n" + strMsg));
            }
        }

        /// <summary>
        /// Checks the shared script output against every instance in the given tasks plus this one,
        /// and emits at most one recovery event and one error event.
        /// </summary>
        private void OutputEventMsg(string command, List<TIPerformanceInformation> waitingTasks)
        {
            // ** Record error/recovery
            Dictionary<string, Dictionary<string, List<string>>> errorInfo = new Dictionary<string, Dictionary<string, List<string>>>();
            // Recovery is keyed counter → servers; errorInfo adds an outer key for the error text,
            // so different error kinds are listed separately.
            Dictionary<string, List<string>> recoveryInfo = new Dictionary<string, List<string>>();
            // Adds this instance and every task in the list without further filtering; the caller
            // passes tasks already matched to this script.
            List<LocalScriptGatheringInstance> execSameScriptInstance = this.GetExecSameScriptInstance(waitingTasks);
            // Stays null when there is no output; then the parameter-analysis branch below is
            // skipped.
            Match matchLine = null;
            if (this._CommandData != null && this._CommandData.Output != null)
            {
                // _RegexLine is multiline and case-insensitive, so this finds the first line in
                // the whole output that starts (after whitespace) with @metric.
                matchLine = ScriptDataGatheringUtility._RegexLine.Match(this._CommandData.Output);
            }

            foreach (LocalScriptGatheringInstance lsgi in execSameScriptInstance)
            {
                string counterName = lsgi.PfmInf.Title;
                int targetPfmId = lsgi.PfmInf.ID;
                string serverName = this.GetServerName(lsgi);
                int serverId = lsgi.Server.ID;

            
                // A script is an error output.
                if (this._CommandData == null || this._CommandData.Output == null)
                {
                    // No output at all: every instance gets the same irregular-output error and is
                    // not checked further.
                    this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, RmServer.ErrIllegadScriptOutput);
                    continue;
                }

                // Cannot analyze the parameter
                if (matchLine != null && matchLine.Success && (this._CommandData.AnalyzedOutput == null || this._CommandData.AnalyzedOutput.Count == 0))
                {
                    // An @metric line exists but nothing was analyzed, so the parameters of that
                    // first line become the error text through SetParameterErrorInfo.
                    Dictionary<string, string> analyzedParameter = ScriptDataGatheringUtility.AnalyzeParameter(matchLine.Value);
                    this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, SetParameterErrorInfo(analyzedParameter));
                    continue;
                }

                // Line that identify performance information was not found
                if (this._CommandData.AnalyzedOutput == null)
                {
                    // Reached when there is no @metric line and no analysis result.
                    this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, RmServer.ErrIllegadScriptOutput);
                    continue;
                }

                // Line that identify performance information was not found
                string key = targetPfmId.ToString() + "_" + serverId;
                // Key is "<counter ID>_<server ID>", e.g. counter 12 on server 3 gives "12_3"; a
                // missing key means the script printed no line for this instance.
                if (!this._CommandData.AnalyzedOutput.ContainsKey(key))
                {
                    this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, RmServer.ErrIllegadScriptOutput);
                    continue;
                }

                // Get line that high priority
                // for output error information. (Parameter missing error, Parameter invalid format error)
                List<AnalyzedValue> analyzedValues = this._CommandData.AnalyzedOutput[key];

                // Validates each line for this instance and records either an error or, for
                // flagged instances, a recovery.
                this.SetErrorRecoveryInfo(errorInfo, recoveryInfo, lsgi, counterName, serverName, analyzedValues);
            }

            // Recovery is sent before errors, so one run can report some instances recovered and
            // others failed.
            string recoveryEventMsg = this.OutputRecoveryEventMsg(recoveryInfo);
            if (!String.IsNullOrWhiteSpace(recoveryEventMsg))
            {
                string strMsgBuff = this.FormatOutputString(recoveryEventMsg, true);
                // Code 111 marks recovery, as against 110 for errors.
                ServiceRegistry.Service.Notify(111, strMsgBuff, command);
                EventLogger.WriteLine(string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                                                    EventMessage.GetTypeString(3),
                                                    DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                                                    "SystemMonitorPerformanceService",
                                                    111,
                                                    EventMessage.GetCategoryString(3),
                                                    string.Format(RmServer.EvtLocalScriptRecoverFromPerformanceError, command) +
                                                    "\r\n" + RmServer.Detail + ":\r\n" + recoveryEventMsg));
            }


            // ** Execute script error
            string errorEventMsg = this.OutputErrorEventMsg(errorInfo);
            if (!String.IsNullOrWhiteSpace(errorEventMsg))
            {
                string strMsgBuff = this.FormatOutputString(errorEventMsg, true);
                // Error events also carry the raw script output under the ScriptOutput header; the
                // second FormatOutputString call passes false.
                string outPutString = RmServer.ScriptOutput + "\r\n" + this.GetOutputString();
                strMsgBuff = strMsgBuff + "\r\n" + this.FormatOutputString(outPutString, false);
                ServiceRegistry.Service.Notify(110, strMsgBuff, command);
                EventLogger.WriteLine(string.Format("{0,-14}\t{1}\t{2}\t{3}\t{4,-30}\t{5}",
                                                    EventMessage.GetTypeString(1),
                                                    DateTime.UtcNow.ToString(RmServer.LoggingTimeFormatString),
                                                    "SystemMonitorPerformanceService",
                                                    110,
                                                    EventMessage.GetCategoryString(3),
                                                    string.Format(RmServer.EvtLocalScriptPerformanceError, command) +
                                                    "\r\n" + RmServer.Detail + ":\r\n" + errorEventMsg + "\r\n" + outPutString));
            }
        }

        // ** Set error information
        private void SetErrorRecoveryInfo(Dictionary<string, Dictionary<string, List<string>>> errorInfo, Dictionary<string, List<string>> recoveryInfo,
                    LocalScriptGatheringInstance lsgi, string counterName, string serverName, List<AnalyzedValue> analyzedValues)
        {
            // The catch swallows the exceptions thrown below; they only stop processing this
            // instance once its error is recorded, skipping recovery.
            try
            {
                // Every analyzed line must pass; the first bad line records one error and stops.
                // An empty list passes straight to recovery.
                foreach (AnalyzedValue analyzedValue in analyzedValues)
                {
                    Dictionary<string, string> analyzedParameter = analyzedValue.AnalyzedParameter;
                    string scriptLine = analyzedValue.ScriptLine;
                    // Success means the line starts with @metric followed by a number such as
                    // "@metric 42" or "@metric 1.5e+03".
                    Match isSuccessMatche = ScriptDataGatheringUtility._RegexSuccessLine.Match(scriptLine);
                    if (isSuccessMatche.Success)
                    {
                        // Matched against the success text, so the first number after @metric is
                        // taken.
                        Match dataMatch = ScriptDataGatheringUtility._RegexData.Match(isSuccessMatche.Value);
                        if (dataMatch.Success)
                        {
                            try
                            {
                                // Base-class check of the value against the line's parameters; any
                                // exception from it is treated as a parameter error.
                                this.CheckOutput(analyzedParameter, dataMatch);
                            }
                            catch
                            {
                                this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, SetParameterErrorInfo(analyzedParameter));
                                throw;
                            }
                        }
                        else
                        {
                            this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, SetParameterErrorInfo(analyzedParameter));
                            throw new Exception();
                        }
                    }
                    else
                    {
                        // A line without a leading numeric @metric value counts as a parameter
                        // error.
                        this.SetErrorInfo(lsgi, errorInfo, counterName, serverName, SetParameterErrorInfo(analyzedParameter));
                        throw new Exception();
                    }
                }

                // Reached only when no line failed.
                this.SetRecoveryInfo(lsgi, recoveryInfo, counterName, serverName);
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Adds serverName under errorMsg → counterName, creating inner levels as needed;
        /// duplicates are kept.
        /// </summary>
        private void SetErrorInfo(LocalScriptGatheringInstance lsgi, Dictionary<string, Dictionary<string, List<string>>> errorInfo,
                    string counterName, string serverName, string errorMsg)
        {
            // Already-flagged instances are not reported again. This method does not change the
            // flag itself.
            if (lsgi.IsPerformanceInformationError)
            {
                return;
            }

            if (errorInfo == null)
            {
                errorInfo = new Dictionary<string, Dictionary<string, List<string>>>();
            }

            // E.g. adding (msgA, CPU, srv1) then (msgA, CPU, srv2) gives {msgA: {CPU: [srv1,
            // srv2]}}.
            if (errorInfo.ContainsKey(errorMsg))
            {
                if (errorInfo[errorMsg].ContainsKey(counterName))
                {
                    errorInfo[errorMsg][counterName].Add(serverName);
                }
                else
                {
                    List<string> nodeList = new List<string>();
                    nodeList.Add(serverName);
                    errorInfo[errorMsg][counterName] = nodeList;
                }
            }
            else
            {
                List<string> nodeList = new List<string>();
                nodeList.Add(serverName);
                Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
                dic[counterName] = nodeList;
                errorInfo[errorMsg] = dic;
            }
        }

        /// <summary>
        /// Records a recovery only for instances currently flagged as in error; healthy instances
        /// produce nothing.
        /// </summary>
        private void SetRecoveryInfo(LocalScriptGatheringInstance lsgi, Dictionary<string, List<string>> recoveryInfo, string counterName, string serverName)
        {
            if (!lsgi.IsPerformanceInformationError)
            {
                return;
            }

            if (recoveryInfo == null)
            {
                recoveryInfo = new Dictionary<string, List<string>>();
            }

            // Counter → server list, e.g. {"CPU": [srv1]}; the same server can appear twice if
            // added twice.
            if (recoveryInfo.ContainsKey(counterName))
            {
                recoveryInfo[counterName].Add(serverName);
            }
            else
            {
                List<string> nodeList = new List<string>();
                nodeList.Add(serverName);
                recoveryInfo[counterName] = nodeList;
            }
        }

        /// <summary>
        /// Returns an empty string when nothing recovered, which the caller treats as "send no
        /// event".
        /// </summary>
        private string OutputRecoveryEventMsg(Dictionary<string, List<string>> recoveryInfo)
        {
            // ** Record error/recovery
            StringBuilder eventMsg = new StringBuilder();

            if (recoveryInfo.Count > 0)
            {
                eventMsg.Append(RmServer.MsgNode);
                eventMsg.Append("/");
                eventMsg.Append(RmServer.MsgPerformance);
                eventMsg.Append(":");
                string formatEventMsg = this.FormatNodePerfInfo(recoveryInfo);
                eventMsg.Append(formatEventMsg);
            }
            return eventMsg.ToString();
        }

        /// <summary>
        /// Writes one block per distinct error text; an empty dictionary returns an empty string.
        /// </summary>
        private string OutputErrorEventMsg(Dictionary<string, Dictionary<string, List<string>>> errorInfo)
        {
            // ** Record error/recovery
            StringBuilder eventMsg = new StringBuilder();

            // With two errors the headers read "<Error>1:" and "<Error>2:"; with one error no
            // number is added.
            int i = 1;
            int count = errorInfo.Count;
            foreach (KeyValuePair<string, Dictionary<string, List<string>>> kvp in errorInfo)
            {
                eventMsg.Append(RmServer.Error);
                if (count > 1)
                {
                    eventMsg.Append(i);
                }
                eventMsg.Append(":");
                eventMsg.AppendLine(kvp.Key);
                eventMsg.Append(RmServer.MsgNode);
                eventMsg.Append("/");
                eventMsg.Append(RmServer.MsgPerformance);
                eventMsg.Append(":");
                string formatEventMsg = this.FormatNodePerfInfo(kvp.Value);
                // The last block gets no trailing line break, so the caller can append script
                // output after its own "\r\n".
                if (i == errorInfo.Count)
                {
                    eventMsg.Append(formatEventMsg);
                }
                else
                {
                    eventMsg.AppendLine(formatEventMsg);
                }
                i++;
            }

            return eventMsg.ToString();
        }

        /// <summary>
        /// Turns counter → servers into "(servers)/(counters)" groups, merging counters that fail
        /// on exactly the same server set.
        /// </summary>
        private string FormatNodePerfInfo(Dictionary<string, List<string>> errorStrPerfNodeDic)
        {
            // Inverted map: joined server list → counter titles.
            Dictionary<string, List<string>> errorPerfNodeStrDic = new Dictionary<string, List<string>>();

            foreach (KeyValuePair<string, List<string>> kvp1 in errorStrPerfNodeDic)
            {
                List<string> names = kvp1.Value;
                // Sorting first makes [B, A] and [A, B] join to the same key "A,B". This mutates
                // the caller's lists.
                names.Sort();
                string nodeName = String.Join(",", names);
                // E.g. {CPU: [B, A], Mem: [A, B], Disk: [C]} becomes {"A,B": [CPU, Mem], "C":
                // [Disk]}.
                if (errorPerfNodeStrDic.ContainsKey(nodeName))
                {
                    errorPerfNodeStrDic[nodeName].Add(kvp1.Key);
                }
                else
                {
                    List<string> pfmNameList = new List<string>();
                    pfmNameList.Add(kvp1.Key);
                    errorPerfNodeStrDic[nodeName] = pfmNameList;
                }
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (KeyValuePair<string, List<string>> kvp2 in errorPerfNodeStrDic)
            {
                List<string> names = kvp2.Value;
                // Counter titles are also sorted, so the output does not depend on insertion order
                // within a group.
                names.Sort();
                string nodeName = String.Join(",", names);
                dic[kvp2.Key] = nodeName;
            }

            List<string> formatList = new List<string>();

            foreach (KeyValuePair<string, string> kvp3 in dic)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("(");
                sb.Append(kvp3.Key);
                sb.Append(")/(");
                sb.Append(kvp3.Value);
                sb.Append(")");
                formatList.Add(sb.ToString());
            }

            // For the example above this yields "(A,B)/(CPU,Mem),(C)/(Disk)", with groups in
            // dictionary enumeration order.
            return String.Join(",", formatList);
        }

        /// <summary>
        /// Returns this instance first, then the executor of each given task, in list order.
        /// </summary>
        private List<LocalScriptGatheringInstance> GetExecSameScriptInstance(List<TIPerformanceInformation> waitingTasks)
        {
            List<LocalScriptGatheringInstance> execSameScriptInstance = new List<LocalScriptGatheringInstance>();
            execSameScriptInstance.Add(this);

            foreach (TIPerformanceInformation task in waitingTasks)
            {
                LocalScriptGatheringInstance lsgi = (LocalScriptGatheringInstance)task.Executer;
                execSameScriptInstance.Add(lsgi);
            }

            return execSameScriptInstance;
        }


        /// <summary>
        /// Selects waiting tasks whose instance shares this executed command, using the base
        /// isSameScriptTask check.
        /// </summary>
        private List<TIPerformanceInformation> GetExecSameScriptTask(string thisExecuteCommand)
        {
            List<TIPerformanceInformation> ret = new List<TIPerformanceInformation>();

            List<TIPerformanceInformation> waitingTasks = ServiceRegistry.TaskManager.GITaskChannel.LocalScriptGatheringWaitingTasks;
            foreach (TIPerformanceInformation task in waitingTasks)
            {
                LocalScriptGatheringInstance lsgi = (LocalScriptGatheringInstance)task.Executer;
                bool isSameScriptTask = this.isSameScriptTask(lsgi, thisExecuteCommand);
                if (isSameScriptTask)
                {
                    ret.Add(task);
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds the values for lsgi from this instance's shared output; throws a
        /// DataAnalyzerException when there is no output or analysis.
        /// </summary>
        private void GetDatas(List<ExtendedRawData> datas, LocalScriptGatheringInstance lsgi)
        {
            if (this._CommandData == null || this._CommandData.Output == null)
            {
                throw new DataAnalyzerException(DataAnalyzerErrorType.ScriptOutputIrregular);
            }

            if (this._CommandData.AnalyzedOutput == null)
            {
                throw new DataAnalyzerException(DataAnalyzerErrorType.ScriptOutputIrregular);
            }

            // Parsing goes through the single-argument overload; values that are NaN, infinite or
            // negative are already dropped there.
            datas.AddRange(this.GetDatas(lsgi));

            // A successful parse clears the error state, even if no values were added, so the next
            // failure is reported again.
            if (lsgi.IsPerformanceInformationError)
            {
                lsgi.IsPerformanceInformationError = false;
            }
        }

        /// <summary>
        /// Sends a single-instance error event with code 110; only Notify is used, not EventLogger.
        /// </summary>
        private void NotifyPfmError(DataAnalyzerException e, LocalScriptGatheringInstance lsgi, string command)
        {
            // Reports once per error state; the flag is cleared only by a successful
            // GetDatas(datas, lsgi).
            if (lsgi.IsPerformanceInformationError)
            {
                return;
            }

            // Set before notifying, so a repeat call during the same error state returns early.
            lsgi.IsPerformanceInformationError = true;

            StringBuilder eventMsg = new StringBuilder();
            eventMsg.Append(RmServer.Error);
            eventMsg.Append(":");
            eventMsg.AppendLine(e.Message);
            eventMsg.Append(RmServer.MsgNode);
            eventMsg.Append("/");
            eventMsg.Append(RmServer.MsgPerformance);
            eventMsg.Append(":(");
            eventMsg.Append(this.GetServerName(lsgi));
            eventMsg.Append(")/(");
            eventMsg.Append(lsgi.PfmInf.Title);
            eventMsg.Append(")");
            ServiceRegistry.Service.Notify(110, eventMsg.ToString(), command);
        }

        /// <summary>
        /// Converts the analyzed lines stored for lsgi into ExtendedRawData tagged with its group,
        /// server and counter IDs.
        /// </summary>
        private List<ExtendedRawData> GetDatas(LocalScriptGatheringInstance lsgi)
        {
            List<ExtendedRawData> group = new List<ExtendedRawData>();
            List<string> target = new List<string>();
            List<Dictionary<string, string>> param = new List<Dictionary<string, string>>();
            int groupId = lsgi.Group.ID;
            int serverId = lsgi.Server.ID;
            int targetPfmId = lsgi.PfmInf.ID;

            // Same key form as in OutputEventMsg, e.g. "12_3"; if it is absent, empty lists are
            // passed on.
            string key = targetPfmId.ToString() + "_" + serverId;
            if (this._CommandData.AnalyzedOutput.ContainsKey(key))
            {
                List<AnalyzedValue> analyzedValues = this._CommandData.AnalyzedOutput[key];
                foreach (AnalyzedValue analyzedValue in analyzedValues)
                {
                    target.Add(analyzedValue.ScriptLine);
                    param.Add(analyzedValue.AnalyzedParameter);
                }
            }

            // The lines and their parameter maps are kept in parallel lists, so index i of each
            // belongs to the same line.
            List<RawData> data = GetDataFromSpecifyLine(target, param);
            foreach (RawData d in data)
            {
                // Keeps only finite, non-negative values: e.g. 5.2 is kept, while -1, NaN and
                // infinity are dropped.
                if (!float.IsNaN(d.Data) && !float.IsInfinity(d.Data) && !(d.Data < 0))
                {
                    group.Add(new ExtendedRawData(groupId, serverId, targetPfmId, d.Data, d.Time));
                }
            }

            return group;
        }

        private ExecuteCommandInformantion ExecuteCommand(string executeCommand, ref bool isGetDataByExecScript)
        {
            // The provider runs the command for this server with the base time and gathering span,
            // and sets isGetDataByExecScript.
            ExecuteCommandInformantion ret = ServiceRegistry.LocalScriptDataProvider.Command(this.Server, executeCommand, this._BaseTime,
                                                                                     this._GatheringSpan, ref isGetDataByExecScript);

            return ret;
        }

        /// <summary>
        /// Returns false unconditionally for local scripts.
        /// </summary>
        protected override bool CheckAccessErrorTime()
        {
            return false;
        }
    }
}
