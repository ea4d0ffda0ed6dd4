/*
 * Chooses which data reader a graph request or a summary run should read from, based on the
 * summary settings passed to the constructor. Each reader lookup scans that list and ignores
 * settings whose SavePeriod is zero. It returns a summary reader for the chosen setting, or falls
 * back to the collect-data reader when no setting fits. The last method only looks up a setting by
 * an exact interval.
 */
using System;
using System.Collections;


namespace MireZa.Performance
{

    /// <summary>
    /// DataReaderの使い分けを管理するクラス  
    /// 【概要】  
    /// getGraphDataReaderとgetSummaryDataReaderを持ち
    /// plotSpanやreadFromCollectDataによって適切なデータリーダを返す  
    /// </summary>
    public class DataReaderStrategy
    {

        /// <summary>
        /// Holds SummarySetting items. The reader lookups stop at the first entry that no longer
        /// fits, so which setting wins depends on the entries being in ascending SummaryInterval
        /// order.
        /// </summary>
        private IList _SummarySetList;

        public DataReaderStrategy(IList summarySetList)
        {
            _SummarySetList = summarySetList; ;
        }

        /// <summary>
        /// サマリをする際の取得時間間隔に応じて、取得対象とするデータのリーダを決定するメソッド   
        /// [readFromCollectDataがfalseの場合] ： サマリ間隔時間より取得時間が小さい場合はRawデータのリーダを返す。   
        /// [readFromCollectDataがtrueの場合] ： CollectDataデータリーダを必ず返す。
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="plotSpan">取得時間</param>
        /// <param name="readFromCollectData">CollectDataからの取得を行うか</param>
        /// <param name="isForceUseOneHourIntervalData">1日分のグラフ表示は必ず1時間間隔のサマリを使用して描画する/しない</param>
        /// <returns></returns>
        public IRMPfmDataReader GetGraphDataReader(DataBaseConnection conn, TimeSpan plotSpan, bool readFromCollectData, bool isForceUseOneHourIntervalData)
        {

            // 後退画面からのグラフ表示はCollectDataからしか表示しない。
            if (readFromCollectData)
            {
                return new RmPfmCollectDataReader(conn);
            }

            SummarySetting _gSetting = null;
            foreach (SummarySetting setting in _SummarySetList)
            {
                // A zero SavePeriod excludes a setting from every lookup in this class.
                if (!(setting.SavePeriod == TimeSpan.Zero))
                {

                    if (isForceUseOneHourIntervalData == true)
                    {
                        // 1日分のグラフ表示は必ず1時間間隔のサマリを使用して描画する
                        TimeSpan oneday = new TimeSpan(1, 0, 0, 0);
                        // Only an exact one-day span triggers the forced rule; any other span
                        // falls through to the normal largest-fitting-interval search.
                        if (plotSpan == oneday)
                        {
                            if (setting.SummaryInterval == new TimeSpan(1, 0, 0))
                            {
                                _gSetting = setting;
                                break;

                            }
                            else
                            {
                                // Under the forced rule every non-hourly setting is skipped, so
                                // the result is the one-hour setting or, if there is none, the
                                // collect-data reader.
                                continue;
                            }
                        }
                    }

                    // Picks the largest interval not exceeding plotSpan. Example with 5 min, 1 h
                    // and 1 day settings and a 6 h span: 5 min is taken, then 1 h replaces it, and
                    // 1 day breaks the loop, giving the 1 h summary reader.
                    if (plotSpan.TotalMinutes >= setting.SummaryInterval.TotalMinutes)
                    {
                        if (_gSetting == null || _gSetting.SummaryInterval < setting.SummaryInterval)
                        {
                            _gSetting = setting;

                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                 



            }

            // サマリデータリーダ返却
            if (_gSetting == null)
            {
                // Reached when no setting fits, for example when plotSpan is shorter than the
                // first interval in the list.
                return new RmPfmCollectDataReader(conn);
            }
            return new RmPfmSummaryDataReader(conn, _gSetting);

        }

        /// <summary>
        /// サマリデータの取得メソッド ： サマリを行う際の取得対象とするデータのリーダを返すメソッド  
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="plotSpan"></param>
        /// <returns></returns>
        public IRMPfmDataReader GetSummaryDataReader(DataBaseConnection conn, TimeSpan plotSpan)
        {

            SummarySetting _sSetting = null;
            foreach (SummarySetting setting in _SummarySetList)
            {

                if (!(setting.SavePeriod == TimeSpan.Zero))
                {
                    // Takes the largest interval that divides plotSpan evenly and is strictly
                    // smaller than it, so one interval's summary is built from the next finer one.
                    // With 5 min and 1 h settings, a 1 h plotSpan takes 5 min and then breaks on 1
                    // h. A 5 min plotSpan breaks on the first entry and gets the collect-data
                    // reader.
                    if (plotSpan.TotalMinutes % setting.SummaryInterval.TotalMinutes == 0 &&
                        plotSpan.TotalMinutes > setting.SummaryInterval.TotalMinutes)
                    {
                        if (_sSetting == null || _sSetting.SummaryInterval < setting.SummaryInterval)
                        {
                            _sSetting = setting;

                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                 
            }

            // サマリデータリーダ返却
            if (_sSetting == null)
            {
                return new RmPfmCollectDataReader(conn);
            }

            return new RmPfmSummaryDataReader(conn, _sSetting);
        }

        /// <summary>
        /// サマリ間隔が指定された値と同じであるSummarySettingを返す
        /// なければ、nullが返る
        /// </summary>
        /// <returns></returns>
        public SummarySetting GetSummarySettingOfSpecifyInterval(TimeSpan plotSpan)
        {
            SummarySetting _sSetting = null;
            foreach (SummarySetting setting in _SummarySetList)
            {

                if (!(setting.SavePeriod == TimeSpan.Zero))
                {
                    // Requires exact equality; the first match wins, and null is returned when
                    // nothing matches.
                    if (setting.SummaryInterval == plotSpan)
                    {
                        _sSetting = setting;
                        break;
                    }
                }
                 
            }
            return _sSetting;

        }


    }
}
