/*
 * Re-summarises one interval over a time span, one interval-sized window at a time. The
 * ReSummaryInfo list says which sources to read and which stored ranges to delete. The adapters of
 * all ranges, together with the writer's target adapter, join one RmDatabaseTransaction built in
 * the constructor. For each window that has data, Execute reads and merges the sources and
 * computes statistics per key. Then, in a transaction, it deletes flagged source rows, replaces
 * the window's target rows and commits, rolling back on failure. Stop sets a flag that Execute
 * checks before each window.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections;
    using System.Text;
    using System.ServiceProcess;
    using System.Diagnostics;

    /// <summary>
    /// 再サマリインスタンスクラス
    /// </summary>
    public class ReSummaryInstance
    {
        private SummarySetting _Set;
        private IList _SummaryInfoList;
        private RmSummaryDataWriter _Writer;
        /// <summary>
        /// Set by Stop and read at the top of each window in Execute, so a stop takes effect only
        /// between windows.
        /// </summary>
        private bool _StopFlag;
        private RmDatabaseTransaction _Transction;

        /// <summary>
        /// ReSummaryInstanceクラスのインスタンスを初期化する
        /// </summary>
        /// <param name="set">サマリの設定</param>
        /// <param name="infoList">ReSummaryInfoクラスのリスト</param>
        /// <param name="writer">RMPfmSummaryDataWriterデータ書き出しオブジェクト</param>
        public ReSummaryInstance(SummarySetting set, IList infoList, RmSummaryDataWriter writer)
        {
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryInstance.ReSummaryInstance[SummaryInterval:{0}]", true, TraceLevel.Info, set.SummaryInterval);
                _Set = set;
                _SummaryInfoList = infoList;
                _Writer = writer;
                this.InitTransction();
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryInstance.ReSummaryInstance", false, TraceLevel.Info);
            }
        }

        /// <summary>
        /// 再サマリのサマリ設定
        /// </summary>
        public SummarySetting Setting
        {
            get { return _Set; }
        }

        /// <summary>
        /// 再サマリを中断する。
        /// </summary>
        public void Stop()
        {
            _StopFlag = true;
        }

        /// <summary>
        /// トランザクションクラスの初期化をする。
        /// </summary>
        private void InitTransction()
        {
            // Collects distinct adapters from every range, plus the writer's adapter;
            // ArrayList.Contains compares with Equals. This way each table is handed to the
            // transaction once.
            ArrayList adpterList = new ArrayList();
            foreach (ReSummaryInfo info in _SummaryInfoList)
            {
                if (!adpterList.Contains(info.Adatper))
                {
                    adpterList.Add(info.Adatper);
                }
            }
            if (!adpterList.Contains(_Writer.DBAdapter))
            {
                adpterList.Add(_Writer.DBAdapter);
            }
            DataBaseTableAdapter[] adapters = (DataBaseTableAdapter[])adpterList.ToArray(typeof(DataBaseTableAdapter));
            _Transction = new RmDatabaseTransaction(adapters);
        }
        
        /// <summary>
        /// 再サマリを実行する
        /// </summary>
        /// <param name="startTime">開始時間</param>
        /// <param name="endTime">終了時間</param>
        /// <returns>成功:true、失敗:false</returns>
        public bool Execute(DateTime startTime, DateTime endTime)
        {
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryInstance.Execute[SummaryInterval:{0}, startTime:{1}, endTime:{2}]", true, TraceLevel.Verbose, _Set.SummaryInterval, startTime, endTime);
                DateTime alltStart = startTime;
                DateTime alltEnd = endTime;
                // Both ends are aligned to the summary interval before windows are cut.
                this.AdjustTime(ref alltStart, ref alltEnd);
                // Each pass covers one SummaryInterval; e.g. a 1-hour interval from 00:00 to 03:00
                // gives 00–01, 01–02 and 02–03. If the aligned end is not after the aligned start,
                // no window runs and true is returned.
                while (alltStart < alltEnd)
                {
                    DateTime calStartTime = alltStart;
                    DateTime calEndTime = alltStart + _Set.SummaryInterval;
                    IDictionary readData = null;
                    IDictionary summaryData = null;
                    // The cancel check sits outside the inner try, so UserCanceledException skips
                    // the rollback. The outer catch logs it and rethrows, and windows already
                    // committed stay committed.
                    if (this._StopFlag)
                    {
                        throw new UserCanceledException("User Stop Resummary");
                    }
                    try
                    {
                        readData = this.Read(calStartTime, calEndTime);
                        ToolResource.Log.WriteLine(TraceLevel.Verbose, "ResummaryStart:{0}, ResummaryEnd:{1}, Count:{2}", calStartTime, calEndTime, readData.Count);
                        // A window with no source rows is skipped before any transaction starts.
                        // Its existing target rows and flagged source rows are left as they are.
                        if (readData.Count == 0)
                        {
                            alltStart = calEndTime;
                            continue;
                        }
                        summaryData = this.Calculate(readData, calStartTime, calEndTime);
                        // Delete and Save share one transaction per window, so old rows are
                        // removed only if the new summary rows are written in the same commit.
                        this.BeginTransction();
                        this.Delete(calStartTime, calEndTime);
                        this.Save(summaryData, calStartTime, calEndTime);
                        this.CommitTransction();
                    }
                    catch
                    {
                        // Runs on any failure in the window, including one in Read or Calculate
                        // that happens before BeginTransction is called.
                        this.RollbackTransaction();
                        throw;
                    }
                    finally
                    {
                        if (summaryData != null)
                        {
                            summaryData.Clear();
                            summaryData = null;
                        }
                    }
                    alltStart = calEndTime;
                }
                // Every failure is rethrown, so the method either returns true or throws.
                return true;
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInstance.Execute", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryInstance.Execute", false, TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// 指定した時間の再サマリ対象データを読み込む
        /// </summary>
        /// <param name="start">再サマリ対象の開始時間</param>
        /// <param name="end">再サマリ対象の終了時間</param>
        /// <returns>再サマリ対象のデータを格納したディクショナリ</returns>
        private IDictionary Read(DateTime start, DateTime end)
        {
            // Ranges are visited in list order, and readerStart only moves forward. It is raised
            // to each overlapping range's start, then set to that range's clipped end. E.g. window
            // 05:00–06:00 with ranges 00:00–05:30 and 05:30–12:00 reads 05:00–05:30 from the first
            // and 05:30–06:00 from the second.
            try
            {
                //ディクショナリの初期化
                IDictionary dictionary = new Hashtable();
                //ReStartとReEndはDBReader内で加工したくないのでなくそのため定義（テンポラリ）
                DateTime readerStart = start;
                DateTime readerEnd = end;
                //全てのReSummaryデータを順に読み込む
                foreach (ReSummaryInfo info in _SummaryInfoList)
                {
                    // readerEnd goes back to the window end for each range, while readerStart
                    // carries over. The overlap test below is inclusive, so a range ending exactly
                    // at the window start is still read, over an empty span. Ranges flagged for
                    // deletion are read like any other range.
                    readerEnd = end;
                    //サマリ対象範囲開始と読み込み対象範囲終了を、サマリ対象範囲終了と読み込み対象範囲開始を比較。
                    //読み込み対象範囲に開始時刻が範囲終了時刻を過ぎている場合と、読み込み対象範囲終了時刻が範囲終了時刻を過ぎている場合は読み込まない
                    if (readerEnd < info.StartTime || info.EndTime < readerStart)
                    {
                        //次のReSummaryInfoを読み込みに行く
                        continue;
                    }
                    //要求された開始時刻が読み込み開始時刻を超えていたら
                    if (readerStart < info.StartTime)
                    {
                        //要求された開始時刻を読み込み開始時刻で書き換える
                        readerStart = info.StartTime;
                    }
                    //読み込み終了時刻が範囲終了時刻に入っていない場合
                    if (info.EndTime < readerEnd)
                    {
                        //読み込み終了時刻を範囲終了時刻に書き換える
                        readerEnd = info.EndTime;
                    }
                    //readerStartからreaderEndのデータを読み込む
                    IDictionary data = info.Reader.ReadByDictionary(readerStart, readerEnd);
                    // Rows from every source are merged into one list per string key. Empty lists
                    // are skipped and add no key.
                    ICollection keys = data.Keys;
                    foreach (string key in keys)
                    {
                        ArrayList serverDataList = (ArrayList)data[key];
                        if (serverDataList.Count == 0)
                        {
                            continue;
                        }
                        ArrayList newDataList = null;
                        if (dictionary.Contains(key))
                        {
                            newDataList = (ArrayList)dictionary[key];
                        }
                        else
                        {
                            newDataList = new ArrayList();
                            dictionary.Add(key, newDataList);
                        }
                        // AddRange copies the row references before the source list is cleared, so
                        // the merged list keeps them. The reader's returned lists and dictionary
                        // end up empty.
                        newDataList.AddRange(serverDataList);
                        serverDataList.Clear();
                    }
                    data.Clear();
                    //次回の開始時間に終了時間を入れる
                    readerStart = readerEnd;
                }
                return dictionary;
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInstance.Read", ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// 受け取った情報を元に、再サマリ計算を行う
        /// </summary>
        /// <param name="dataDictionary">再サマリ対象の情報</param>
        /// <param name="calStartTime">再サマリ対象の記録時間</param>
        /// <returns>再サマリ結果</returns>
        private IDictionary Calculate(IDictionary dataDictionary, DateTime calStartTime, DateTime calEndTime)
        {
            // Each key gets one CalcStatisticalData. It is fed every row of that key, stamped with
            // the window's start and end, and then calculated. Keys whose lists are empty get no
            // entry. The input lists and dictionary are emptied as a side effect.
            IDictionary calclateData = new Hashtable();
            ICollection keys = dataDictionary.Keys;
            foreach (string key in keys)
            {
                ArrayList serverDataList = (ArrayList)dataDictionary[key];
                if (serverDataList.Count == 0)
                {
                    continue;
                }
                CalcStatisticalData calcData = null;
                if (calclateData.Contains(key))
                {
                    calcData = (CalcStatisticalData)calclateData[key];
                }
                else
                {
                    calcData = new CalcStatisticalData();
                    calclateData.Add(key, calcData);
                }
                foreach (ServerData data in serverDataList)
                {
                    calcData.Add(data);
                }
                serverDataList.Clear();
                calcData.Start = calStartTime;
                calcData.End = calEndTime;
                calcData.Calculation();
            }
            dataDictionary.Clear();
            return calclateData;
        }

        /// <summary>
        /// 指定した開始時間から、終了時間までのサマリデータを削除する
        /// </summary>
        /// <param name="start">削除開始時間</param>
        /// <param name="end">削除終了時間</param>
        private void Delete(DateTime start, DateTime end)
        {
            try
            {
                DateTime deleteEnd;
                DateTime deleteStart;
                // Only ranges flagged for deletion that do not end before the window are
                // considered. Rows in the overlap of window and range are deleted from that
                // range's own adapter; e.g. window 01:00–02:00 and range 00:30–01:30 delete
                // 01:00–01:30.
                foreach (ReSummaryInfo info in _SummaryInfoList)
                {
                    if (info.Delete && !(info.EndTime < start))
                    {
                        if (end < info.EndTime)
                        {
                            deleteEnd = end;
                        }
                        else
                        {
                            deleteEnd = info.EndTime;
                        }
                        if (info.StartTime < start)
                        {
                            deleteStart = start;
                        }
                        else
                        {
                            deleteStart = info.StartTime;
                        }
                        // The filter includes the start and excludes the end. Times use the
                        // sortable "s" format, which has whole seconds only.
                        info.Adatper.Delete("Datetime >= '" + deleteStart.ToString("s") + "' and Datetime < '" + deleteEnd.ToString("s") + "'");
                    }
                }
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInstance.Delete", ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// 指定した開始時間から、終了時間までのサマリデータをディクショナリのデータからインサートする
        /// </summary>
        /// <param name="data">インサートするデータ</param>
        /// <param name="start">削除開始時間</param>
        /// <param name="end">削除終了時間</param>
        private void Save(IDictionary data, DateTime start, DateTime end)
        {
            try
            {
                // The target table's rows in the window are removed first, with the same half-open
                // filter. The newly calculated rows then take the place of any earlier summary for
                // that window.
                _Writer.DBAdapter.Delete("Datetime >= '" + start.ToString("s") + "' and Datetime < '" + end.ToString("s") + "'");
                _Writer.SaveData(data);
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInstance.Save", ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// 時間を調整する
        /// </summary>
        /// <param name="startTime">調整対象の開始時間</param>
        /// <param name="endTime">調整対象の終了時間</param>
        private void AdjustTime(ref DateTime startTime, ref DateTime endTime)
        {
            // Both values go through RmTime.CorrectedTime with DateTime.MinValue as base and the
            // summary interval; Execute cuts its windows from the results.
            endTime = RmTime.CorrectedTime(DateTime.MinValue, endTime, _Set.SummaryInterval);
            startTime = RmTime.CorrectedTime(DateTime.MinValue, startTime, _Set.SummaryInterval);
        }

        /// <summary>
        /// デバッグログ用の文字列を返す
        /// </summary>
        /// <returns>デバッグログ用の文字列</returns>
        public override string ToString(){
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("SummaryInstance:" + this.Setting);
            foreach (ReSummaryInfo info in _SummaryInfoList){
                builder.AppendLine("  " + info.ToString());
            }
            return builder.ToString();
        }

        /// <summary>
        /// トランザクションを開始する準備をする
        /// </summary>
        private void BeginTransction(){
            // Execute calls this only after Read and Calculate have succeeded for the window.
            _Transction.BeginTransaction();
        }

        /// <summary>
        /// トランザクションを終了する
        /// </summary>
        private void CommitTransction() {
            _Transction.CommitTransaction();
        }

        /// <summary>
        /// トランザクションキャンセルする(Global Transactionではこのメソッドは用いない)
        /// </summary>
        private void RollbackTransaction() {
            _Transction.RollbackTransaction();
        }
    }
}
