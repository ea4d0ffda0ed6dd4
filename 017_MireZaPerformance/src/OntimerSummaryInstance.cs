/*
 * Runs the scheduled summary for one summary setting, reading source data through a reader chosen
 * by DataReaderStrategy and writing results through the writer it is given. The constructor opens
 * a connection, picks the source reader and loads the time of the newest existing row of this
 * setting into _LatestTime. Each Execute call first has AdjustTime derive interval-aligned start
 * and end times from _LatestTime or from the oldest source data. It then summarises windows
 * backwards from the end through Read, Calculate and Save, updating _LatestTime. Which of two
 * loops runs depends on SummaryManager.ReadjustSummaryDataScope.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

namespace MireZa.Performance
{
    public class OntimerSummaryInstance
    {
        private SummarySetting _Set;
        private IRMPfmDataReader _Reader;
        private RmSummaryDataWriter _Writer;
        /// <summary>
        /// Boundary up to which this setting counts as summarised. It is null when construction
        /// found no row and no run has set it yet.
        /// </summary>
        private DateTime? _LatestTime;

        public OntimerSummaryInstance(SummarySetting set, RmSummaryDataWriter writer , DataBaseSetting dbSetting)
        {
            _Set = set;
            _Writer = writer;
            try
            {
                DataBaseConnection conn = null;
                try
                {
                    conn = new DataBaseConnection(dbSetting);
                }
                catch (Exception ex)
                {
                    // A connection failure is logged, reported through Notify with the database
                    // details, and rethrown, so no instance is created.
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "DataBaseConnection.DataBaseConnection", ex.Message, ex.StackTrace);
                    ServiceRegistry.Service.Notify(12,
                        ex.Message + "\r\n" + ex.StackTrace,
                        dbSetting.ServerName, dbSetting.InstanceName, dbSetting.DataBaseName);
                    throw;
                }
                // Source reader: the next finer summary or raw collect data for this interval.
                _Reader = ServiceRegistry.DataReaderStrategy.GetSummaryDataReader(conn, set.SummaryInterval);

                //最終サマリ時刻の取得（初回起動以降）
                IRMPfmDataReader reader = new RmPfmSummaryDataReader(conn, set);
                // The newest time is read from this setting's own summary data, not from the
                // source reader.
                _LatestTime = reader.GetLatestDataTime(DateTime.UtcNow);
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "OntimerSummaryInstance.OntimerSummaryInstance", e.Message);
                throw;
            }
        }

        public SummarySetting Setting
        {
            get
            {
                return _Set;
            }
        }

        public bool Execute(DateTime endTime)
        {
            DateTime startTime = DateTime.MinValue;

            DateTime summaryEnd = endTime;

            bool executed = true;

            ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "SummaryInterval:{0}", _Set.SummaryInterval);

            // A false result from AdjustTime means there is nothing to summarise, and Execute
            // returns false without reading or writing.
            if (!AdjustTime(ref startTime, ref summaryEnd))
            {
                return false;
            }

            //5.3.1079以降
            if (ServiceRegistry.SummaryManager.ReadjustSummaryDataScope)
            {
                if (startTime < summaryEnd)
                {
                    // サマリ再計算時刻算出＆既存データDelete
                    TimeSpan readjustTS = new TimeSpan(0, ServiceRegistry.SummaryManager.ReadjustTime, 0);
                    // Rounds the readjust span up to whole intervals. Example: a ReadjustTime of
                    // 20 min with a 15 min interval gives ceil(1.33) = 2, so the start moves back
                    // 30 min. Milliseconds times 10000 gives TimeSpan ticks.
                    double numDuration = Math.Ceiling(readjustTS.TotalMilliseconds / _Set.SummaryInterval.TotalMilliseconds);

                    startTime -= new TimeSpan((long)(numDuration * _Set.SummaryInterval.TotalMilliseconds * 10000));

                    DateTime summaryEnd2 = summaryEnd - _Set.SummaryInterval;
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "Delete SummaryStart:{0};summaryEnd:{1};", startTime, summaryEnd2);
                    // Deletes rows in [start, summaryEnd minus one interval). The newest window
                    // lies outside this range, but the loop below still writes it.
                    _Writer.Delete("Datetime >= '" + startTime.ToString("s") + "' and Datetime < '" + summaryEnd2.ToString("s") + "'");

                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "summaryStart:{0};summaryEnd:{1};", startTime, summaryEnd);

                    // 最終サマリデータ取得日時がnullまたは現在時刻より過去だったら、summaryEndで上書き
                    DateTime latestTime = summaryEnd;
                    // _LatestTime only moves forward: it is replaced when unset or earlier than
                    // summaryEnd.
                    if (!_LatestTime.HasValue ||
                      (_LatestTime.HasValue && !(_LatestTime >= latestTime)))
                    {
                        _LatestTime = latestTime;
                    }

                    // 故障停止前から集計していたデータを追加
                    while (startTime < summaryEnd)
                    {
                        DateTime tempSummaryEnd = summaryEnd;
                        DateTime tempSummaryStart = tempSummaryEnd - _Set.SummaryInterval;

                        IDictionary calculatedInfo = null;
                        try
                        {
                            IDictionary dataDictionary = Read(tempSummaryStart, tempSummaryEnd);

                            ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "tempSummaryStart:{0};tempSummaryEnd:{1};CounterNumber:{2}", tempSummaryStart, tempSummaryEnd, dataDictionary.Count);

                            if (dataDictionary.Count == 0)
                            {
                                summaryEnd = tempSummaryStart;
                                continue;
                            }
                            calculatedInfo = Calculate(dataDictionary, tempSummaryStart, tempSummaryEnd);
                            Save(calculatedInfo);
                        }
                        finally
                        {
                            if (calculatedInfo != null)
                            {
                                calculatedInfo.Clear();
                                calculatedInfo = null;
                            }
                        }

                        summaryEnd = tempSummaryStart;
                    }
                }
                else
                {
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "summaryStart:{0};summaryEnd:{1};", startTime, summaryEnd);
                }
            }
            //5.3.1079未満
            else
            {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "summaryStart:{0};summaryEnd:{1};", startTime, summaryEnd);

                // Marks the newest window, so the loop can tell its first iteration from later
                // ones.
                DateTime latestTime = summaryEnd;
                while (startTime < summaryEnd)
                {
                    DateTime tempSummaryEnd = summaryEnd;
                    DateTime tempSummaryStart = tempSummaryEnd - _Set.SummaryInterval;

                    IDictionary calculatedInfo = null;
                    try
                    {
                        IDictionary dataDictionary = Read(tempSummaryStart, tempSummaryEnd);

                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "tempSummaryStart:{0};tempSummaryEnd:{1};CounterNumber:{2}", tempSummaryStart, tempSummaryEnd, dataDictionary.Count);

                        if (dataDictionary.Count == 0)
                        {
                            // If the newest window has no data yet, nothing is written and Execute
                            // returns false.
                            if (summaryEnd.Equals(latestTime))
                            {
                                executed = false;
                                break;
                            }
                            summaryEnd = tempSummaryStart;
                            continue;
                        }
                        calculatedInfo = Calculate(dataDictionary, tempSummaryStart, tempSummaryEnd);
                        Save(calculatedInfo);

                        // Once an older window has been saved the loop stops, so one call writes
                        // the newest window and at most one older non-empty window. Example with
                        // 15 min windows ending at 10:00 and data everywhere: 9:45–10:00 is
                        // written, then 9:30–9:45, then the loop stops.
                        if (summaryEnd < latestTime)
                        {
                            executed = true;
                            break;
                        }
                    }
                    finally
                    {
                        if (calculatedInfo != null)
                        {
                            calculatedInfo.Clear();
                            calculatedInfo = null;
                        }
                    }

                    // サマリ対象日時が、サマリ済みの日時より新しい場合
                    // サマリ対象日時を、新たな最新日時とみなし、_LatestTimeを更新する
                    if (!_LatestTime.HasValue ||
                    (_LatestTime.HasValue && !(_LatestTime >= latestTime)))
                    {
                        // Reached only after the newest window is saved, because every later
                        // iteration either breaks or continues before this point. It moves
                        // _LatestTime forward to the initial end.
                        _LatestTime = latestTime;
                    }

                    summaryEnd = tempSummaryStart;
                }
            }
            return executed;
        }


        /// <summary>
        /// 引数で与えられたstartTime、endTimeを開始終了時刻としてデータを読込  
        /// 【概要】  
        /// 引数は "開始終了時刻は切り捨て済み" かつ "サマリ間隔単位の時間[時:分]" になっている  
        /// ※（20:15〜20:30といった時刻は与えられない）  
        /// </summary>
        private IDictionary Read(DateTime start, DateTime end)
        {
            return _Reader.ReadByDictionary(start, end);
        }


        /// <summary>
        /// サマリを集計する  
        /// 【概要】  
        /// 引数dataDictionaryはAverageOfCounterが、引数startTimeは"開始時刻 サマリ間隔単位の時間[]"が、引数endTimeは"終了時刻 サマリ間隔単位の時間[]"が入っている  
        /// ※（20:15〜20:30といった時刻は与えられない）  
        /// データが空の場合は集計をしない
        /// </summary>
        private IDictionary Calculate(IDictionary dataDictionary, DateTime calStartTime, DateTime calEndTime)
        {
            // Builds one CalcStatisticalData per key stamped with the window and skips empty
            // lists. It clears the input lists and dictionary, leaving the caller's dictionary
            // empty.
            System.Collections.IDictionary calculatedInfo = new Hashtable();

            ICollection keys = dataDictionary.Keys;
            foreach (string key in keys)
            {
                ArrayList dataList = (ArrayList)dataDictionary[key];
                if (dataList.Count == 0) continue;

                CalcStatisticalData stat = null;
                if (calculatedInfo.Contains(key))
                {
                    stat = (CalcStatisticalData)calculatedInfo[key];
                }
                else
                {
                    stat = new CalcStatisticalData();
                    calculatedInfo.Add(key, stat);
                }

                foreach (ServerData data in dataList)
                {
                    stat.Add(data);
                }
                dataList.Clear();

                stat.Start = calStartTime;
                stat.End = calEndTime;

                stat.Calculation();
            }

            //calculatedInfo:サマリデータが入ったオブジェクト
            //dataDictionary:サマリ対象データが格納されたオブジェクト
            dataDictionary.Clear();
            return calculatedInfo;
        }

        /// <summary>
        /// 集計した結果を保存 （サマリ実行者からのみ実行される）
        /// </summary>
        private void Save(IDictionary data)
        {
            _Writer.SaveData(data);
        }


        #region "時刻調整部分"  
        /// <summary>
        /// 【概要】  
        /// startTime endTime を調整する。
        /// </summary>
        private bool AdjustTime(ref DateTime startTime, ref DateTime endTime)
        {

            //増減差分を加味した時刻計算  
            if (!_LatestTime.HasValue)
            {

                //データ取得の時刻から最新の時刻を調べる  
                DateTime? dataBaseLatestTime = _Reader.GetOldestDataTime(endTime);

                //集計対象のデータがない場合の処理  
                if (dataBaseLatestTime.HasValue)
                {
                    // Without _LatestTime, the start comes from
                    // _Reader.GetOldestDataTime(endTime); a null result means there is no data to
                    // summarise.
                    startTime = dataBaseLatestTime.Value;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                startTime = _LatestTime.Value;
                // A recorded time later than the requested end resets _LatestTime to that end and
                // skips this run.
                if (startTime > endTime)
                {
                    _LatestTime = endTime;
                    return false;
                }
            }

            //取得された時刻をサマリ周期で切り捨て  
            endTime = RmTime.CorrectedTime(DateTime.MinValue, endTime, _Set.SummaryInterval);
            // Both bounds are truncated to the interval, so windows line up with interval
            // boundaries. A start of 9:20 with a 15 min interval becomes 9:15, and that window is
            // summarised again.
            startTime = RmTime.CorrectedTime(DateTime.MinValue, startTime, _Set.SummaryInterval);

            return true;

        }
        #endregion


        //toStringを上書き
        public override string ToString()
        {
            System.Text.StringBuilder strb = new System.Text.StringBuilder();
            strb.AppendLine("SummaryInstance:" + Setting);
            // Shows this setting next to the interval reported by the source reader, which can
            // differ from the setting's own interval.
            strb.AppendLine("  From Reader:" + _Reader.SummaryInterval);
            return strb.ToString();
        }

    }
}
