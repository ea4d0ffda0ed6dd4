/*
 * Rebuilds summary rows on demand for one group, server and counter when the scheduled summary has
 * not yet covered the requested start time. The public Summary loads the summary settings and a
 * database connection once into static fields. For each setting it then works out the latest
 * period boundary that may be summarised and calls the private Summary. That method deletes the
 * existing rows in the range and rebuilds them window by window through Calculate and an
 * RmSummaryDataWriter.
 */
using System;
using System.Collections;
using MireZa.Data.Client;
using MireZa.Data;
using System.Collections.Generic;


namespace MireZa.Performance
{
    /// <summary>
    /// 性能画面からのデータ取得において、オンタイマでサマリされていない場合に、
    /// 個別にサマリをするためのクラス
    /// </summary>
    public class IndividualSummary
    {
        /// <summary>
        /// Static and loaded by Init on the first call; every later call shares the same list and
        /// connection.
        /// </summary>
        static private IList summarySettingList;
        static private DataBaseConnection conn;

        private static void Init()
        {
            //サマリ情報の取得
            summarySettingList = RmDBSummarySettingUtil.GetSummarySettingFromDB(
                ServiceRegistry.DataBase.ConnectionForSummarySetting);
            conn = new DataBaseConnection(ServiceRegistry.DBSetting);
        }

        /// <summary>
        /// 一時サマリを行うメソッド
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="serverID"></param>
        /// <param name="counterID"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public static void Summary(int groupID, int serverID, int counterID, DateTime startTime, DateTime endTime)
        {
            try
            {
                // A null list is what triggers loading.
                if (summarySettingList == null)
                {
                    Init();
                }
                foreach (SummarySetting setting in summarySettingList)
                {
                    TimeSpan summaryInterval = setting.SummaryInterval;
                    //オンタイマーで取得したエンド時刻をサマリ周期で切り捨て
                    DateTime offTimerEndTime = RmTime.CorrectedTime(DateTime.MinValue, DateTime.UtcNow, summaryInterval);
                    //切り捨てた時刻から一定時間内はオンタイマでのサマリ実行中であると判断する
                    DateTime summaryMaybeStart = offTimerEndTime.AddSeconds(400);

                    // Within 400 seconds after a boundary, the scheduled summary is treated as
                    // still running for the period that just ended, so only up to the boundary
                    // before it is rebuilt. Example for a 1 h interval: at 10:03 the boundary is
                    // 10:00 and the cutoff 10:06:40, so a start of 7:20 is truncated to 7:00 and
                    // 7:00–9:00 is rebuilt. At 10:10 the range is 7:00–10:00.
                    if (DateTime.UtcNow < summaryMaybeStart)
                    {
                        //startTimeがオンタイマでサマリ中の周期より過去であったら、
                        //その直前の周期までサマリを実施する
                        DateTime summaryStartTime = offTimerEndTime - summaryInterval;
                        if (startTime < summaryStartTime)
                        {
                            //指定（startTime）をサマリ周期で切り捨て
                            DateTime correctedStartTime = RmTime.CorrectedTime(DateTime.MinValue, startTime, summaryInterval);
                            Summary(groupID, serverID, counterID, correctedStartTime, summaryStartTime, summaryInterval, conn);
                        }
                    }
                    else
                    {
                        //startTimeが切り捨てた時刻より過去であったら、
                        //サマリを実施する
                        if (startTime < offTimerEndTime)
                        {
                            //指定（startTime）をサマリ周期で切り捨て
                            DateTime correctedStartTime = RmTime.CorrectedTime(DateTime.MinValue, startTime, summaryInterval);
                            Summary(groupID, serverID, counterID, correctedStartTime, offTimerEndTime, summaryInterval, conn);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown. Because the catch surrounds the whole loop,
                // a failure for one setting also skips the settings after it.
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString,
                    "IndividualSummary.Summary", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// 一時サマリを行うメソッド
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="serverID"></param>
        /// <param name="counterID"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="summaryInterval"></param>
        /// <param name="conn"></param>
        private static void Summary(int groupID, int serverID, int counterID, DateTime startTime, DateTime endTime, TimeSpan summaryInterval, DataBaseConnection conn)
        {

            IRMPfmDataReader reader = null;
            RmSummaryDataWriter _Writer = null;



            try
            {
                // Reads the source for this interval's summary: the next finer summary or raw
                // collect data, as chosen by GetSummaryDataReader.
                reader = ServiceRegistry.DataReaderStrategy.GetSummaryDataReader(conn, summaryInterval);


                // The target table is looked up by the same interval, so the dictionary needs an
                // entry for each configured SummaryInterval.
                DataBaseTableAdapter table = (DataBaseTableAdapter)ServiceRegistry.DataBase.
                        ConnectionForSummaryDataDic[summaryInterval];
                _Writer = new RmSummaryDataWriter(table);

                // Deletes existing rows for this counter in [startTime, endTime) first, so the
                // windows written below replace them rather than add to them.
                _Writer.Delete(
                    "GroupID = " + groupID +
                    " and ServerID = " + serverID +
                    " and CounterID = " + counterID +
                    " and Datetime >= '" + startTime.ToString("s") +
                    "' and Datetime < '" + endTime.ToString("s") + "'"
                );

                // Walks backwards from endTime one interval at a time. Example for 1 h from 7:00
                // to 9:00: first 8:00–9:00, then 7:00–8:00.
                while (startTime < endTime)
                {
                    DateTime tempSummaryEnd = endTime;
                    DateTime tempSummaryStart = tempSummaryEnd - summaryInterval;

                    IDictionary calculatedInfo = null;
                    try
                    {
                        PfmDataCondition pfmCondition = new PfmDataCondition();
                        pfmCondition.GroupID = groupID;
                        pfmCondition.ServerID = serverID;
                        pfmCondition.CounterID = counterID;
                        reader.InitCondition(pfmCondition);
                        IDictionary dataDictionary = reader.ReadByDictionary(tempSummaryStart, tempSummaryEnd);

                        // A window with no source data writes nothing, and the walk moves on to
                        // the next older window.
                        if (dataDictionary.Count == 0)
                        {
                            endTime = tempSummaryStart;
                            continue;
                        }

                        calculatedInfo = Calculate(dataDictionary, tempSummaryStart, tempSummaryEnd);
                        _Writer.SaveData(calculatedInfo);
                    }
                    finally
                    {
                        if (calculatedInfo != null)
                        {
                            calculatedInfo.Clear();
                            calculatedInfo = null;
                        }
                    }

                    endTime = tempSummaryStart;
                }


            }
            finally
            {
                // Reader and writer are released here whether the rebuild finishes or throws.
                if (reader != null)
                {
                    reader.Close();
                }
                if (_Writer != null)
                {
                    _Writer.End();
                }
            }
        }


        /// <summary>
        /// サマリを集計する  
        /// 【概要】  
        /// 引数dataDictionaryはAverageOfCounterが、引数startTimeは"開始時刻。引数は "開始終了時刻は切り捨て済み" 
        /// かつ "サマリ間隔単位の時間[時:分]" になっている」が、引数endTimeは"終了時刻 ※（20:15〜20:30といった時刻は与えられない）   
        /// </summary>
        private static IDictionary Calculate(IDictionary dataDictionary, DateTime calStartTime, DateTime calEndTime)
        {
            // Groups each key's ServerData into one CalcStatisticalData stamped with the window
            // bounds, then computes it. Empty lists are skipped. The input lists and the
            // dictionary itself are cleared, so the caller's dictionary is empty afterwards.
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
    }
}
