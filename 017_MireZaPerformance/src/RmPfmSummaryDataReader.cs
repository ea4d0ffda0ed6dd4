/*
 * Reads summarized performance rows from the table named in a SummarySetting, using the same
 * pattern as the raw reader of opening, querying and closing in finally. Each row yields a
 * SummaryData with time, sample count, total, square total, maximum and minimum. The oldest and
 * latest methods shift the stored Datetime outward by half the summary interval.
 * GetLatestDataTime(end) then steps back one whole interval if the shifted time would pass end.
 * Database failures are logged, notified and rethrown, and severe SQL errors also start the
 * service abort.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;

namespace MireZa.Performance
{
	/// <summary>
    /// Summaryデータのリード処理クラス
	/// </summary>
    public class RmPfmSummaryDataReader : RmPerformanceDataReader
    {

		/// <summary>
		/// コンストラクタ（使用箇所・・・SummaryPollingProvider）
		/// </summary>
        /// <param name="conn">DB接続部品</param>
        /// <param name="set">サマリデータ件数設定値</param>
        public RmPfmSummaryDataReader(DataBaseConnection conn, SummarySetting set)
            : base(conn)
		{
            // Both the table and the interval come from the setting, so one class can read any
            // table the settings describe.
            TableName = set.TableName;
            Interval = set.SummaryInterval;
		}

        /// <summary>
        /// サマリ処理間隔
        /// </summary>
        public override TimeSpan? SummaryInterval
        {
            // Returns the configured interval. The time methods below read .Value from it, so they
            // expect it to be set.
            get { return Interval; }
        }

        #region IPerformanceDataReaderの実装

        /// <summary>
        /// 性能データを取得する
        /// </summary>
        /// <param name="startTime">取得開始時刻</param>
        /// <param name="endTime">取得終了時刻</param>
        /// <returns>性能データのコレクション</returns>
        public override IDictionary ReadByDictionary(DateTime startTime, DateTime endTime)
        {
            StringBuilder sb = new StringBuilder("select * from ");
            sb.Append(TableName);
            string whereString = GetWhereString(startTime, endTime);

            // An empty range clause means the whole table is read.
            if (whereString.Length != 0)
            {
                sb.Append(" where ").Append(whereString);
            }

            DBConnection.Open();
            SqlCommand cmd = new SqlCommand(sb.ToString(), DBConnection.Connection);
            cmd.CommandTimeout = 100;	// timeout 100sec
            SqlDataReader reader = null;
            IDictionary infs = new Hashtable();

            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // This builds the same key as the raw reader, from the same three ids through
                    // ConditionToStr, so results from both readers line up by key.
                    int group = reader.GetInt32(0);
                    int serverid = reader.GetInt32(1);
                    int counter = reader.GetInt32(2);
                    string key = PfmDataCondition.ConditionToStr(group, serverid, counter);

                    // Columns 3 to 8 are read by position: Datetime, then Num as a 64-bit count,
                    // Total and the two extremes as single floats, and SquareTotal as a double.
                    ServerData data = new ServerData(new SummaryData
                    {
                        Time = reader.GetDateTime(3),
                        Num = reader.GetInt64(4),
                        Total = reader.GetFloat(5),
                        SquareTotal = reader.GetDouble(6),
                        Maximum = reader.GetFloat(7),
                        Minimum = reader.GetFloat(8)
                    });

                    // The first row for a key creates its list, and later rows append in reader
                    // order. This query has no order by.
                    ArrayList list = null;
                    if (!infs.Contains(key))
                    {
                        list = new ArrayList();
                        infs.Add(key, list);
                    }
                    else
                    {
                        list = (ArrayList)infs[key];
                    }
                    list.Add(data);
                }
            }
            catch (SqlException sqlex)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmSummaryDataReader.ReadByDictionary",
                    sqlex.Message, sqlex.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    sqlex.Message + "\r\n" + RmServer.SeriousLevel + ":" + sqlex.Class.ToString() + "\r\n" + sqlex.StackTrace);

                // Only SQL errors at or above the configured severity start the abort. Lower ones
                // are logged, notified and rethrown.
                if (sqlex.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                {
                    // The abort runs asynchronously, so the rethrow and the finally cleanup still
                    // happen on this thread.
                    ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(sqlex, null, null);
                }

                throw;
            }
            catch (Exception e)
            {
                // Failures that are not SQL errors are logged and notified but never start the
                // abort.
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmSummaryDataReader.ReadByDictionary",
                    e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    e.Message + "\r\n" + e.StackTrace);
                throw;
            }
            finally
            {
                // Cancelling first lets Close skip reading any rows left unread.
                cmd.Cancel();
                cmd = null;

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                DBConnection.Close();
            }

            return infs;
        }

        /// <summary>
        /// 性能データを取得する
        /// </summary>
        /// <param name="startTime">取得開始時刻</param>
        /// <param name="endTime">取得終了時刻</param>
        /// <returns>性能データのコレクション</returns>
        public override IList ReadByList(DateTime startTime, DateTime endTime)
        {
            StringBuilder sb = new StringBuilder("select * from ");
            sb.Append(TableName);
            string whereString = GetWhereString(startTime, endTime);

            if (whereString.Length != 0)
            {
                sb.Append(" where ").Append(whereString);
            }
            // Unlike ReadByDictionary, this list comes back sorted by Datetime, oldest first.
            sb.Append(" order by Datetime asc");

            DBConnection.Open();
            SqlCommand cmd = new SqlCommand(sb.ToString(), DBConnection.Connection);
            cmd.CommandTimeout = 100;	// timeout 100sec
            SqlDataReader reader = null;
            IList infs = new ArrayList();

            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    ServerData data = new ServerData(new SummaryData
                    {
                        Time = reader.GetDateTime(3),
                        Num = reader.GetInt64(4),
                        Total = reader.GetFloat(5),
                        SquareTotal = reader.GetDouble(6),
                        Maximum = reader.GetFloat(7),
                        Minimum = reader.GetFloat(8)
                    });

                    // Only ServerID is copied onto the item; group and counter are not kept.
                    data.ServerID = reader.GetInt32(1);

                    infs.Add(data);
                }
            }
            catch (SqlException sqlex)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmSummaryDataReader.ReadByList",
                    sqlex.Message, sqlex.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    sqlex.Message + "\r\n" + RmServer.SeriousLevel + ":" + sqlex.Class.ToString() + "\r\n" + sqlex.StackTrace);

                if (sqlex.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                {
                    ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(sqlex, null, null);
                }

                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmSummaryDataReader.ReadByList",
                    e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    e.Message + "\r\n" + e.StackTrace);
                throw;
            }
            finally
            {
                cmd.Cancel();
                cmd = null;

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                DBConnection.Close();
            }

            return infs;
        }

        /// <summary>
        /// DBから一番古いデータの時刻を取得する
        /// </summary>
        /// <returns>時刻</returns>
        public override DateTime? GetOldestDataTime()
        {
            // The raw top-row time comes first. A null from an empty table passes through without
            // any shift.
            DateTime? time = GetExtremeDataTime(null, null, true);
            if (time.HasValue)
            {
                // Example: with a 10-minute interval and an oldest row at 12:05, half the interval
                // (5 minutes) is subtracted, giving 12:00.
                time = time.Value - new TimeSpan(SummaryInterval.Value.Ticks / 2);
            }

            return time;
        }

        /// <summary>
        /// DBから一番古いデータの時刻を取得する
        /// </summary>
        /// <param name="end">指定時刻</param>
        /// <returns>時刻</returns>
        public override DateTime? GetOldestDataTime(DateTime end)
        {
            DateTime? time = GetExtremeDataTime(null, end, true);
            if (time.HasValue)
            {
                // Applies the same half-interval shift to the oldest row within the end bound.
                time = time.Value - new TimeSpan(SummaryInterval.Value.Ticks / 2);
            }

            return time;
        }

        /// <summary>
        /// DBから一番新しいデータの時刻を取得する
        /// </summary>
        /// <returns>時刻</returns>
        public override DateTime? GetLatestDataTime()
        {
            DateTime? time = GetExtremeDataTime(null, null, false);
            if (time.HasValue)
            {
                // Adds half the interval, so a latest row at 12:05 with a 10-minute interval gives
                // 12:10.
                time = time.Value + new TimeSpan(SummaryInterval.Value.Ticks / 2);
            }

            return time;
        }

        /// <summary>
        /// DBから一番新しいデータの時刻を取得する
        /// </summary>
        /// <param name="end">指定時刻</param>
        /// <returns>時刻</returns>
        public override DateTime? GetLatestDataTime(DateTime end)
        {
            DateTime? time = GetExtremeDataTime(null, end, false);
            if (time.HasValue)
            {
                time = time.Value + new TimeSpan(SummaryInterval.Value.Ticks / 2);
            }

            // Example: end is 12:08, the latest row is 12:05 and the interval is 10 minutes. The
            // shift gives 12:10, which is past 12:08, so one full interval is taken off for 12:00.
            // A shifted time at or before end is returned as it is.
            if ((time.HasValue && time.Value > end))
            {
                time = (!time.HasValue || !SummaryInterval.HasValue) ? (DateTime?)null : (time.GetValueOrDefault() - SummaryInterval.GetValueOrDefault());
            }

            return time;
        }

        /// <summary>
        /// 極値の時刻を取得する
        /// </summary>
        /// <param name="start">開始時刻（指定なしはnull）</param>
        /// <param name="end">終了時刻</param>
        /// <param name="isOldest">古い方</param>
        /// <returns></returns>
        private DateTime? GetExtremeDataTime(DateTime? start, DateTime? end, bool isOldest)
        {
            // This is private, so unlike the raw reader's virtual version it cannot be overridden.
            // The query shape is the same.
            StringBuilder sb = new StringBuilder("select top 1 * from ");
            sb.Append(TableName);

            string whereString = GetWhereString(start, end);
            if (whereString.Length != 0)
            {
                sb.Append(" where ").Append(whereString);
            }

            sb.Append(" order by Datetime");
            if (isOldest)
            {
                sb.Append(" asc");
            }
            else
            {
                sb.Append(" desc");
            }

            DBConnection.Open();
            SqlCommand cmd = new SqlCommand(sb.ToString(), DBConnection.Connection);
            cmd.CommandTimeout = 100;	// timeout 100sec
            SqlDataReader reader = null;
            DateTime? time = null;

            try
            {
                reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    // Only Datetime is read from the top row. No row leaves time null, which the
                    // callers pass through without shifting.
                    time = reader.GetDateTime(3);
                }
            }
            catch (SqlException sqlex)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmSummaryDataReader.GetExtremeDataTime",
                    sqlex.Message, sqlex.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    sqlex.Message + "\r\n" + RmServer.SeriousLevel + ":" + sqlex.Class.ToString() + "\r\n" + sqlex.StackTrace);

                if (sqlex.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                {
                    ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(sqlex, null, null);
                }

                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmSummaryDataReader.GetExtremeDataTime",
                    e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    e.Message + "\r\n" + e.StackTrace);
                throw;
            }
            finally
            {
                // Cancelling before Close avoids reading through any remaining rows, and the
                // connection is closed on every path.
                cmd.Cancel();
                cmd = null;

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                DBConnection.Close();
            }

            return time;
        }

        #endregion
    }
}
