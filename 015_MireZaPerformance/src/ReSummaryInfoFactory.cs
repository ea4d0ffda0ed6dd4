/*
 * Works out, for one summary interval, which stored data a re-summary reads and which stored rows
 * lie past their keep time and are to be deleted. The constructor fixes every cutoff against one
 * end time and caches, in a table keyed by interval, each interval's keep start floored to that
 * interval. GetSummaryInfoList reads that table and asks the reader strategy which source feeds
 * the interval, either collected data or a finer summary. It then builds time ranges over that
 * source and over collected data. Each range is split at its source's cutoff and the list is
 * returned sorted for ReSummaryInstance.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Resources;

    /// <summary>
    /// ReSummaryInfoクラスを生成するFactoryクラス。
    /// 最古の取得可能な収集/サマリデータを計算、取得して
    /// ReSummaryInfoに設定する
    /// </summary>
    public class ReSummaryInfoFactory
    {

        private DataManageSetting _Settting;
        private IDataReaderStrategy _ReaderStrategy;
        private DateTime _End;
        private DataBaseTableAdapter _CollectAdapter;
        /// <summary>
        /// Summary adapters keyed by summary interval; entries are cast to DataBaseTableAdapter
        /// where they are used.
        /// </summary>
        private IDictionary _SummaryAdapter;

        /// <summary>
        /// Maps each SummaryInterval to its keep start floored to that interval; filled once in the
        /// constructor and read as the read start in GetSummaryInfoList.
        /// </summary>
        private IDictionary _OldestTimeDictionary;
        private DateTime _CollectDataOldestGetTime;
        /// <summary>
        /// Cutoff applied in the filtering step to ranges whose reader is the collected-data
        /// reader.
        /// </summary>
        private DateTime _CollectDataOldestSaveTime;

        /// <summary>
        /// ReSummaryInfoクラスを生成するFactoryクラスのインスタンスを初期化する
        /// </summary>
        /// <param name="set">データ収集サブシステム設定値</param>
        /// <param name="end">再サマリ終了時間</param>
        /// <param name="collectAdapter">収集データデータベースアダプタ</param>
        /// <param name="summaryAdapter">サマリデータデータベースアダプタ。IDictionaryインターフェースのインスタンスである必要がある</param>
        public ReSummaryInfoFactory(DataManageSetting set, DateTime end, DataBaseTableAdapter collectAdapter, IDictionary summaryAdapter){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryInfoFactory.ReSummaryInfoFactory", true, TraceLevel.Verbose);
                _Settting = set;
                _ReaderStrategy = new SummaryDataReaderStrategy(set.SummarySettingList);
                _End = end;
                _CollectAdapter = collectAdapter;
                _SummaryAdapter = summaryAdapter;

                _OldestTimeDictionary = new Hashtable();

                // The Init calls need _End and _Settting assigned above. A SummaryInterval that
                // appears twice in the list makes Hashtable.Add throw, so the constructor logs the
                // error and rethrows.
                this.InitCollectDataOldestGetTime();
                this.InitCollectDataOldestSaveTime();
                this.InitSumamryDataOldestSaveTime();
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInfoFactory.ReSummaryInfoFactory", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryInfoFactory.ReSummaryInfoFactory", false, TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// 収集データの最古の取得可能時間の初期化
        /// </summary>
        private void InitCollectDataOldestGetTime() {
            // _End minus the largest save period reported by the settings.
            TimeSpan maxSaveTimeSpan = _Settting.GetMaxSavePeriod();
            _CollectDataOldestGetTime = _End - maxSaveTimeSpan;
        }

        /// <summary>
        /// 収集データの最古の保存可能時間の初期化
        /// </summary>
        private void InitCollectDataOldestSaveTime() {
            _CollectDataOldestSaveTime = _End - _Settting.CollectDataSavePeriod;
        }

        /// <summary>
        /// サマリデータの最古の取得可能時間の初期化
        /// </summary>
        private void InitSumamryDataOldestSaveTime() {
            DateTime sumamryDataOldestSaveTime;
            foreach (SummarySetting setting in _Settting.SummarySettingList) {
                // A zero SavePeriod is stored as DateTime.MaxValue instead of _End. Flooring keeps
                // it in range, because the floor is never larger than its input.
                if (setting.SavePeriod == TimeSpan.Zero) {
                    sumamryDataOldestSaveTime = DateTime.MaxValue;
                }
                else{
                    sumamryDataOldestSaveTime = _End - setting.SavePeriod;
                }

                this.AdjustTime(ref sumamryDataOldestSaveTime, setting.SummaryInterval);
                _OldestTimeDictionary.Add(setting.SummaryInterval, sumamryDataOldestSaveTime);
            }
        }

        /// <summary>
        /// 時刻を調整する
        /// </summary>
        /// <param name="time">調整を行う時刻</param>
        /// <param name="span">時刻の調整を行う間隔</param>
        private void AdjustTime(ref DateTime time, TimeSpan span)
        {
            // Floors to a whole multiple of span, counted in ticks from DateTime.MinValue; e.g.
            // 10:37 with a 15-minute span becomes 10:30. The result has DateTimeKind.Unspecified,
            // and a zero span throws DivideByZeroException.
            time = new DateTime(time.Ticks / span.Ticks * span.Ticks);
        }

        /// <summary>
        /// サマリ設定に対応したReSummaryInfoクラスのリストを返す
        /// </summary>
        /// <param name="set">サマリ設定</param>
        /// <returns>ReSummaryInfoクラスのIListインターフェースを実装したインスタンス</returns>
        public IList GetSummaryInfoList(SummarySetting set){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryInfoFactory.GetSummaryInfoList[SummaryInterval:{0}]", true, TraceLevel.Info, set.SummaryInterval);
                // Unboxing a missing entry throws NullReferenceException, so the interval has to
                // be in the settings list the constructor walked.
                DateTime readStart = (DateTime)_OldestTimeDictionary[set.SummaryInterval];
                DateTime readEnd = _End;

                this.AdjustTime(ref readStart, set.SummaryInterval);
                this.AdjustTime(ref readEnd, set.SummaryInterval);

                DataBaseConnection connection = new DataBaseConnection(ToolResource.DbSetting);

                RmPfmCollectDataReader collectDataReader = new RmPfmCollectDataReader(connection);
                // _End minus the older collected-data save period; it bounds every collected-data
                // range built below.
                DateTime oldSaveTime = _End - _Settting.OldCollectDataSavePeriod;

                ReSummaryInfo newInfo = null;
                IList infoList = new ArrayList();
                IRMPfmDataReader reader = _ReaderStrategy.GetDataReader(connection, set.SummaryInterval);

                // When the interval is built directly from collected data, one range is created:
                // from the later of the interval's own keep start and oldSaveTime, up to the
                // floored end.
                if (reader is RmPfmCollectDataReader)
                {
                    DateTime instanceStart = _End - set.SavePeriod;
                    DateTime actStart = instanceStart > oldSaveTime ? instanceStart : oldSaveTime;
                    newInfo = new ReSummaryInfo(actStart, readEnd, reader, _CollectAdapter, false);
                    infoList.Add(newInfo);
                }
                else
                {
                    // Otherwise the reader serves a finer summary. Its own setting gives
                    // saveStartTime from SavePeriod and saveEndTime from OldSavePeriod, and its
                    // table comes from the summary adapters.
                    SummarySetting collectSet = _Settting.GetSummarySetting((TimeSpan)reader.SummaryInterval);
                    DateTime saveStartTime = _End - collectSet.SavePeriod;
                    DateTime saveEndTime = _End - collectSet.OldSavePeriod;
                    DataBaseTableAdapter adapter = (DataBaseTableAdapter)_SummaryAdapter[reader.SummaryInterval];
                    // The cases are tested in order: saveStartTime no later than saveEndTime;
                    // oldSaveTime before saveEndTime; oldSaveTime after saveStartTime; otherwise
                    // saveEndTime ≤ oldSaveTime ≤ saveStartTime. E.g. End 12:00, SavePeriod 2h,
                    // OldSavePeriod 6h and an old collected period of 4h give 10:00, 06:00 and
                    // 08:00, which reaches the last case.
                    if (saveStartTime <= saveEndTime)
                    {
                        newInfo = new ReSummaryInfo(saveStartTime, readEnd, reader, adapter, false);
                        infoList.Add(newInfo);

                        // Collected data is added for oldSaveTime up to saveStartTime only when
                        // that span is not empty and the floored read start lies before
                        // saveStartTime.
                        if (readStart < saveStartTime && oldSaveTime < saveStartTime)
                        {
                            newInfo = new ReSummaryInfo(oldSaveTime, saveStartTime, collectDataReader, _CollectAdapter, false);
                            infoList.Add(newInfo);
                        }
                    }
                    else if (oldSaveTime < saveEndTime)
                    {
                        newInfo = new ReSummaryInfo(saveStartTime, readEnd, reader, adapter, false);
                        infoList.Add(newInfo);

                        newInfo = new ReSummaryInfo(oldSaveTime, saveStartTime, collectDataReader, _CollectAdapter, false);
                        infoList.Add(newInfo);
                    }
                    else if (oldSaveTime > saveStartTime)
                    {
                        newInfo = new ReSummaryInfo(saveStartTime, readEnd, reader, adapter, false);
                        infoList.Add(newInfo);
                    }
                    else
                    {
                        // With the numbers above this gives 06:00–08:00 from the source, flagged
                        // for deletion, 08:00–10:00 from collected data and 10:00–12:00 from the
                        // source.
                        newInfo = new ReSummaryInfo(saveEndTime, oldSaveTime, reader, adapter, true);
                        infoList.Add(newInfo);

                        newInfo = new ReSummaryInfo(oldSaveTime, saveStartTime, collectDataReader, _CollectAdapter, false);
                        infoList.Add(newInfo);

                        newInfo = new ReSummaryInfo(saveStartTime, readEnd, reader, adapter, false);
                        infoList.Add(newInfo);
                    }
                }

                ArrayList filterList = new ArrayList();
                
                int count = infoList.Count;
                for (int i = 0; i < count; i++){

                    //判定毎に読み込みの開始時間と終了時間を設定する
                    ReSummaryInfo info = (ReSummaryInfo)infoList[i];
                    DateTime savePeriod;
                    // The cutoff depends on the source. Collected data uses
                    // _CollectDataOldestSaveTime, and a summary source uses _End minus the
                    // SavePeriod of the reader's interval.
                    if (info.Reader is RmPfmCollectDataReader)
                    {
                        savePeriod = this._CollectDataOldestSaveTime;
                    }
                    else
                    {
                        SummarySetting tempSetting = this._Settting.GetSummarySetting(info.Reader.SummaryInterval.Value);
                        savePeriod = this._End - tempSetting.SavePeriod;
                    }

                    // A range wholly before the cutoff has its flag set on the same object and is
                    // kept. A range wholly after the cutoff is kept as it is. A range that
                    // straddles the cutoff is split there; e.g. 06:00–10:00 with cutoff 08:00
                    // gives a deleting 06:00–08:00 and a normal 08:00–10:00.
                    if (info.EndTime <= savePeriod) {
                        info.Delete = true;
                        filterList.Add(info);
                    }
                    else if (info.StartTime >= savePeriod) {
                        filterList.Add(info);
                    }
                    else {
                        ReSummaryInfo deleteInfo = new ReSummaryInfo(info.StartTime, savePeriod, info.Reader, info.Adatper, true);
                        ReSummaryInfo editInfo = new ReSummaryInfo(savePeriod, info.EndTime, info.Reader, info.Adatper, false);
                        filterList.Add(deleteInfo);
                        filterList.Add(editInfo);
                    }
                }
                infoList.Clear();
                // Sorting uses ReSummaryInfo's own comparison. ReSummaryInstance.Read walks the
                // list in this order and moves its read start forward after each range.
                filterList.Sort();
                return filterList;
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInfoFactory.GetSummaryInfoList", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryInfoFactory.GetSummaryInfoList", false, TraceLevel.Info);
            }
        }
    }
}
