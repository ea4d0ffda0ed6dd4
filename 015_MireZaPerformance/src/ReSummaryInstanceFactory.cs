/*
 * Builds a ReSummaryInstance for a summary setting. The constructor creates one
 * ReSummaryInfoFactory, which fixes every keep cutoff once against the given end time. Each
 * GetSummaryInstance call asks it for the ranges of one interval. It then takes that interval's
 * summary adapter as the write target and wraps it in a new RmSummaryDataWriter.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections;
    using System.Diagnostics;

    /// <summary>
    /// ReSummaryInstanceクラスのインスタンスを生成するクラス
    /// </summary>
    public class ReSummaryInstanceFactory 
    {
        private DataManageSetting _Settting;
        private ReSummaryInfoFactory _InfoFactory;
        private DateTime _End;
        private DataBaseTableAdapter _CollectAdapter;
        private IDictionary _SummaryAdapter;

        /// <summary>
        /// ReSummaryInstanceFactoryクラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="set">データ収集サブシステムの設定</param>
        /// <param name="end">再サマリ終了時間</param>
        /// <param name="collectAdapter">収集データ用データベースアダプタ</param>
        /// <param name="summaryAdapter">サマリデータ用データベースアダプタ</param>
        public ReSummaryInstanceFactory(DataManageSetting set, DateTime end, DataBaseTableAdapter collectAdapter, IDictionary summaryAdapter){
            _Settting = set;
            _End = end;
            _CollectAdapter = collectAdapter;
            _SummaryAdapter = summaryAdapter;
            // An exception from ReSummaryInfoFactory's constructor, such as one caused by a
            // repeated summary interval, propagates and fails this constructor.
            _InfoFactory = new ReSummaryInfoFactory(set, end, collectAdapter, summaryAdapter);
        }

        /// <summary>
        /// サマリ設定に対応したReSummaryInstanceクラスのインスタンスを返す
        /// </summary>
        /// <param name="set">サマリ設定</param>
        /// <returns>ReSummaryInstanceクラスのインスタンス</returns>
        public ReSummaryInstance GetSummaryInstance(SummarySetting set){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryInstanceFactory.GetSummaryInstance[SummaryInterval:{0}]", true, TraceLevel.Info, set.SummaryInterval);
                IList infoList = _InfoFactory.GetSummaryInfoList(set);
                // The write target is the table of the interval being re-summarised, even when its
                // ranges read a finer interval's table or collected data.
                DataBaseTableAdapter adapter = (DataBaseTableAdapter)_SummaryAdapter[set.SummaryInterval];
                RmSummaryDataWriter writer = new RmSummaryDataWriter(adapter);
                // The instance's constructor puts every adapter of these ranges, together with
                // this writer's adapter, into one transaction.
                ReSummaryInstance instance = new ReSummaryInstance(set, infoList, writer);
                return instance;
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryInstanceFactory.GetSummaryInstance", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryInstanceFactory.GetSummaryInstance", false, TraceLevel.Info);
            }
        }
    }
}
