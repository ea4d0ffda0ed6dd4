/*
 * Runs a resummary job over a settings-defined time range. The constructor stores the
 * ReSummaryExecuterInfo. Init fills it, then builds one ReSummaryInstance per summary interval
 * through ReSummaryInstanceFactory. Execute runs four phases in order: delete unused rows,
 * resummarise chunk by chunk, delete expired rows, save settings. Each phase reports progress
 * through DescribeHandle. Stop can be called from another thread to cancel between chunks and
 * inside instances. Every method logs its entry and exit and logs then rethrows any error, so one
 * failure reaches the caller of Execute and is logged once by each level it passes.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.ServiceProcess;
    using System.Diagnostics;
    using System.Resources;
    
    /// <summary>
    /// サマリ実行クラス
    /// </summary>
    public class ReSummaryExecuter
    {
        /// <summary>
        /// Settings and time range for the run; Init must be called before Execute so that the
        /// instance list is filled.
        /// </summary>
        private ReSummaryExecuterInfo _Info;
        /// <summary>
        /// Built in Init from the info's settings and end time and the shared database handles;
        /// only Init uses it.
        /// </summary>
        private ReSummaryInstanceFactory _InstanceFactory;
        /// <summary>
        /// One ReSummaryInstance per summary interval whose SavePeriod is non-zero, built in Init
        /// and read by DoResummary, Stop and ToString.
        /// </summary>
        private IList _SummaryInstanceList;
        /// <summary>
        /// Set by Stop from another thread and checked between instances in DoResummary; it is
        /// never reset, so a stopped executer stays stopped.
        /// </summary>
        private bool _Canceled;
        /// <summary>
        /// Raised before each phase with a progress message. It is invoked without a null check, so
        /// a handler must be attached before Execute runs.
        /// </summary>
        public event DescrebeHandle DescribeHandle;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="info">再サマリ処理の情報データクラス。</param>
        public ReSummaryExecuter(ReSummaryExecuterInfo info){
            _Info = info;
            _Canceled = false;
            // Created empty here, so Stop and ToString simply loop over nothing when Init has not
            // run yet.
            _SummaryInstanceList = new ArrayList();
        }

        /// <summary>
        /// 処理の初期化を行う
        /// </summary>
        public void Init(){
            try
            {
                // The true/false WriteTrace pair marks entry and exit; the exit call sits in
                // finally so it is logged even when an exception leaves the method.
                ToolResource.Log.WriteTrace("ReSummaryExecuter.Init", true);
                // The info is initialised before the factory reads DataSetting and ReSummaryEnd
                // from it.
                _Info.Init();
                // The factory receives the raw data adapter and the per-interval summary adapters
                // that DeleteOutofUseData and DeleteOutofDateData also use.
                _InstanceFactory = new ReSummaryInstanceFactory(
                    _Info.DataSetting,
                    _Info.ReSummaryEnd,
                    ToolResource.DataBase.PfmData,
                    ToolResource.DataBase.ConnectionForSummaryDataDic);

                // Cleared so that calling Init again does not keep instances built from earlier
                // settings.
                _SummaryInstanceList.Clear();
                ReSummaryInstance instance;
                foreach (SummarySetting setting in _Info.DataSetting.SummarySettingList)
                {
                    // A zero SavePeriod means the interval keeps no data, so no instance is
                    // created and no resummary is done for it.
                    if (setting.SavePeriod != TimeSpan.Zero)
                    {
                        instance = _InstanceFactory.GetSummaryInstance(setting);
                        _SummaryInstanceList.Add(instance);
                    }
                }
                // Records the info values and every instance built, as composed by ToString.
                ToolResource.Log.WriteLine(this.ToString());
            }
            catch (Exception ex)
            {
                // Logs the method name, message and stack trace. The bare throw then rethrows the
                // same exception with its stack trace unchanged.
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.Init", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.Init", false);
            }
        }

        /// <summary>
        /// 再サマリ実行クラスのメインメソッド
        /// </summary>
        public void Execute(){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.Execute", true);
                // The order matters. Unused rows are deleted first so the resummary reads less.
                // Then the resummary runs. Only after that are rows past the new period removed,
                // because the resummary may still read them. The settings are saved last, so a
                // failed or cancelled run leaves the old periods on disk.
                this.DeleteOutofUseData();
                // A UserCanceledException or DBSizeOutOfWarningException from DoResummary skips
                // DeleteOutofDateData and SaveSetting, but rows already removed by
                // DeleteOutofUseData stay removed.
                this.DoResummary();
                this.DeleteOutofDateData();
                this.SaveSetting();
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.Execute", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.Execute", false);
            }
        }

        /// <summary>
        /// 再サマリ処理を中断する。
        /// </summary>
        public void Stop(){
            // Sets the flag here and in every instance, so cancellation takes effect both between
            // instances and between intervals inside a running instance.
            _Canceled = true;
            foreach (ReSummaryInstance instance in _SummaryInstanceList)
	        {
                // When Init has not run, the list is empty and only the flag is set.
                instance.Stop();
	        }
        }

        /// <summary>
        /// 使用しないデータテーブルのデータを削除する。
        /// </summary>
        private void DeleteOutofUseData(){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.DeleteOutofUseData", true);
                this.DescribeHandle(this, new DescribeEventArgs(RmtoolStr.DescribeDeleteData));
                // Raw collected rows older than CollectDataDeleteTime are removed. The "s" format
                // gives a sortable yyyy-MM-ddTHH:mm:ss string for the filter.
                ToolResource.DataBase.PfmData.Delete("Datetime < '" + _Info.CollectDataDeleteTime.ToString("s") + "'");
                DataBaseTableAdapter adpter;
                DateTime deleteTime;
                // The loop covers every interval listed in the info, including those with zero
                // SavePeriod that have no ReSummaryInstance, so their old summary rows are still
                // deleted.
                foreach (TimeSpan key in _Info.SummaryDataDeleteTime.Keys)
                {
                    // The Hashtable indexer returns null for a missing key, which the check below
                    // relies on.
                    adpter = (DataBaseTableAdapter)ToolResource.DataBase.ConnectionForSummaryDataDic[key];
                    deleteTime = (DateTime)_Info.SummaryDataDeleteTime[key];
                    // An interval with no adapter in the dictionary is skipped and its data is not
                    // deleted.
                    if (adpter != null)
                    {
                        // The cutoff is the one GetReSummaryDeleteTime returned for this interval
                        // in ReSummaryExecuterInfo.Init.
                        adpter.Delete("Datetime < '" + deleteTime.ToString("s") + "'");
                    }
                }
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.DeleteOutofUseData", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.DeleteOutofUseData", false);
            }
        }

        /// <summary>
        /// 保存期間を過ぎたデータを削除する。
        /// </summary>
        private void DeleteOutofDateData(){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.DeleteOutofDateData", true);
                this.DescribeHandle(this, new DescribeEventArgs(RmtoolStr.DescribeDeleteData));
                DateTime deleteTime;
                // Collected data is deleted only when its period was shortened. A longer or
                // unchanged period keeps all existing rows.
                if (_Info.DataSetting.CollectDataSavePeriod < _Info.DataSetting.OldCollectDataSavePeriod) {
                    // For example, an end of 10:00 on day 30 with a 7-day period deletes rows
                    // before 10:00 on day 23.
                    deleteTime = this._Info.ReSummaryEnd - this._Info.DataSetting.CollectDataSavePeriod;
                    ToolResource.DataBase.PfmData.Delete("Datetime < '" + deleteTime.ToString("s") + "'");
                }

                DataBaseTableAdapter adpter;
                // A setting whose SavePeriod dropped to zero from a positive OldSavePeriod gets a
                // cutoff equal to ReSummaryEnd, so all its rows before the end are deleted.
                foreach (SummarySetting setting in _Info.DataSetting.SummarySettingList)
                {

                    // Same rule per summary interval: only a shortened SavePeriod deletes rows,
                    // measured back from ReSummaryEnd.
                    if (setting.SavePeriod < setting.OldSavePeriod) {
                        adpter = (DataBaseTableAdapter)ToolResource.DataBase.ConnectionForSummaryDataDic[setting.SummaryInterval];
                        if (adpter != null)
                        {
                            deleteTime = this._Info.ReSummaryEnd - setting.SavePeriod;
                            adpter.Delete("Datetime < '" + deleteTime.ToString("s") + "'");
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.DeleteOutofDateData", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.DeleteOutofDateData", false);
            }
        }

        /// <summary>
        /// 再サマリを行う
        /// </summary>
        private void DoResummary(){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.DoResummary", true);
                this.DescribeHandle(this, new DescribeEventArgs(RmtoolStr.DescribeDoResummary));
                // For example, with a start of 00:00, an end of 10:00 and a 4-hour interval, the
                // chunks are 00:00–04:00, 04:00–08:00 and 08:00–12:00.
                DateTime executeStart = _Info.ResummaryStart;
                // The range is processed in chunks of ReSummaryInterval, so cancellation and the
                // database size check happen between chunks. The last chunk may run past
                // ReSummaryEnd.
                while (executeStart < _Info.ReSummaryEnd)
                {
                    // executeStart advances by ReSummaryInterval on each pass, so the loop depends
                    // on a positive interval to reach ReSummaryEnd.
                    DateTime executeEnd = executeStart + _Info.ReSummaryInterval;
                    // Each chunk passes through every instance before the next chunk starts, so
                    // all intervals move forward in time together.
                    foreach (ReSummaryInstance instance in _SummaryInstanceList)
                    {
                        // The flag is checked before each instance, so an instance already running
                        // is interrupted only through its own Stop.
                        if (_Canceled)
                        {
                            throw new UserCanceledException("User canceled Resummary");
                        }
                        // Earliest time this instance still keeps; chunks that end before it are
                        // skipped.
                        DateTime instanceStart = _Info.ReSummaryEnd - instance.Setting.SavePeriod;
                        if (executeEnd < instanceStart)
                        {
                            continue;
                        }
                        // A chunk that straddles the keep start is clipped so nothing older than
                        // the keep period is resummarised. For example, a chunk 00:00–06:00 with a
                        // keep start of 02:00 runs 02:00–06:00.
                        if (executeStart < instanceStart && instanceStart < executeEnd)
                        {
                            instance.Execute(instanceStart, executeEnd);
                        }
                        else
                        {
                            // A chunk that ends exactly at instanceStart is neither skipped nor
                            // clipped, so it runs here in full.
                            instance.Execute(executeStart, executeEnd);
                        }
                    }
                    executeStart = executeEnd;
                    // Checked after every chunk; the exception aborts the remaining chunks, and
                    // chunks already committed stay in the database.
                    this.CheckDBSize();
                }
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.DoResummary", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.DoResummary", false);
            }
        }

        /// <summary>
        /// 設定ファイルを保存する
        /// </summary>
        private void SaveSetting(){
            try
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.SaveSetting", true);
                this.DescribeHandle(this, new DescribeEventArgs(RmtoolStr.DescribeSaveSetting));
                ToolResource.Setting.SaveSetting();
            }
            catch (Exception ex)
            {
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.SaveSetting", ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                ToolResource.Log.WriteTrace("ReSummaryExecuter.SaveSetting", false);
            }
        }

        /// <summary>
        /// データベースのサイズをチェックする。
        /// 警戒サイズを超えた場合、 DBSizeOutOfWarningExceptionを発生させる。
        /// </summary>
        private void CheckDBSize()
        {
            try
            {

                // Size is compared against DBWarningSize in the same unit that GetDBSize returns.
                float dbSize = RmDBSizeReaderUtil.GetDBSize(ToolResource.DataBase.DataBaseConnectionDBSize, ToolResource.DbSetting.DataBaseName);
                // The comparison is >=, so a size exactly equal to the warning value already stops
                // the run.
                if (dbSize >= this._Info.DBWarningSize)
                {
                    throw new DBSizeOutOfWarningException(RmtoolStr.ErrorDBSizeOutOfWarning);
                }
            }

            catch (Exception ex)
            {
                // The exception thrown just above is caught here too, so it is logged here and
                // again by DoResummary and Execute.
                ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString, "ReSummaryExecuter.CheckDBSize", ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// デバッグログ用の文字列を返す
        /// </summary>
        /// <returns>デバッグログ用の文字列</returns>
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("ReSummaryExcecutor:");
            // The info text comes first, followed by each instance in the order Init added them.
            builder.AppendLine(_Info.ToString());
            foreach (ReSummaryInstance instance in _SummaryInstanceList) {
                builder.AppendLine(instance.ToString());
            }
            return builder.ToString();
        }
    }
}
