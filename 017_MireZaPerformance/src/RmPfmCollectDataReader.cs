/*
 * Reads raw performance rows from the RM_PerformanceData table, opening and closing DBConnection
 * within each call. Each query method builds a select from TableName plus the range clause that
 * the base GetWhereString returns, and runs it with a 100-second timeout. In a finally block it
 * cancels the command, closes the reader and closes the connection. ReadByDictionary groups rows
 * into lists keyed by group, server and counter, ReadByList returns them flat, and the
 * oldest/latest methods read only the top row sorted by Datetime. Failures are logged, sent
 * through Notify and rethrown, while GetLastPerfDateTime instead reports any failure as
 * DateTime.MaxValue.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;

namespace MireZa.Performance
{
	/// <summary>
    /// Collect(Raw)データの読み込みクラス
	/// </summary>
    public class RmPfmCollectDataReader : RmPerformanceDataReader
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="conn">DB接続部品</param>
        public RmPfmCollectDataReader(DataBaseConnection conn)
            : base(conn)
		{
            // Raw rows live in a fixed table, unlike the summary reader, whose table comes from a
            // setting.
            TableName = "RM_PerformanceData";
		}

        /// <summary>
        /// サマリ間隔
        /// </summary>
        public override TimeSpan? SummaryInterval
        {
            // Raw data has no summary interval, so null is returned. The oldest/latest methods
            // here therefore return stored timestamps without any shift.
            get { return null; }
        }

        #region IPerformanceDataReaderの実装

        /// <summary>
        /// DBから性能データを取得する
        /// </summary>
        /// <param name="startTime">取得開始時刻</param>
        /// <param name="endTime">取得終了時刻</param>
        /// <returns>性能データのコレクション</returns>
        public override IDictionary ReadByDictionary(DateTime startTime, DateTime endTime)
        {
            StringBuilder sb = new StringBuilder("select * from ");
            sb.Append(TableName);
            string whereString = GetWhereString(startTime, endTime);

            // An empty clause from GetWhereString means no where is appended and the whole table
            // is read.
            if (whereString.Length != 0)
            {
                sb.Append(" where ").Append(whereString);
            }

            // This Open is paired with the Close in the finally block, so the connection is held
            // for this one query only.
            DBConnection.Open();
            SqlCommand cmd = new SqlCommand(sb.ToString(), DBConnection.Connection);
            cmd.CommandTimeout = 100;	// timeout 100sec
            SqlDataReader reader = null;
            IDictionary infs = new Hashtable();

            try
            {
                // Only failures from here on reach the catches below. A failure in Open or in
                // building the command above propagates without this logging.
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Columns are read by ordinal because the query uses select *. This matches
                    // the GroupID, ServerID, CounterID, Datetime, Data order that the collect
                    // writer lays out in positions 0 to 4.
                    int group    = reader.GetInt32(0);
                    int serverid = reader.GetInt32(1);
                    int counter  = reader.GetInt32(2);
                    // Rows that share the same group, server and counter map to one key string,
                    // and so to one list.
                    string key   = PfmDataCondition.ConditionToStr(group, serverid, counter);

                    ServerData data = new ServerData(new Data
                    {
                        Time = reader.GetDateTime(3),
                        Value = reader.GetFloat(4)
                    });

                    // The first row for a key creates and registers its list, and later rows
                    // append to it. The query has no order by, so the order within a list is
                    // whatever order the database returns.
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
                    "RmPfmCollectDataReader.ReadByDictionary",
                    sqlex.Message, sqlex.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    sqlex.Message + "\r\n" + RmServer.SeriousLevel + ":" + sqlex.Class.ToString() + "\r\n" + sqlex.StackTrace);

                // Only SQL errors at or above the configured severity start the abort delegate.
                // Lower ones are just logged, notified and rethrown.
                if (sqlex.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                {
                    // BeginInvoke runs the abort asynchronously, so this thread still reaches the
                    // rethrow and the finally cleanup.
                    ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(sqlex, null, null);
                }

                throw;
			}
            catch (Exception e)
			{
                // Failures that are not SQL errors, such as a column of an unexpected type, are
                // logged and notified but never start the abort.
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmCollectDataReader.ReadByDictionary",
                    e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify((int)TrapTraceCode.DataBaseAccessError,
                    e.Message + "\r\n" + e.StackTrace);
                throw;
			}
            finally
            {
                // Cancelling before closing lets Close return without reading through the rest of
                // a result set when the loop stopped early.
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
        /// DBから性能データを取得する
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

            DBConnection.Open();
            SqlCommand cmd = new SqlCommand(sb.ToString(), DBConnection.Connection);
            cmd.CommandTimeout = 100;	// timeout 100sec
            SqlDataReader reader = null;
            // Rows are kept flat and in reader order. Only ServerID is copied onto each item;
            // group and counter are not kept.
            IList infs = new ArrayList();

            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {

                    ServerData data = new ServerData(new Data
                    {
                        Time = reader.GetDateTime(3),
                        Value = reader.GetFloat(4)
                    });

                    data.ServerID = reader.GetInt32(1);

                    infs.Add(data);
                }
            }
            catch (SqlException sqlex)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmCollectDataReader.ReadByList",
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
                    "RmPfmCollectDataReader.ReadByList",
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
            // No bounds are passed, so the range is whatever GetWhereString yields for two null
            // limits.
            return GetExtremeDataTime(null, null, true);
        }

        /// <summary>
        /// DBから一番古いデータの時刻を取得する
        /// </summary>
        /// <param name="end">指定時刻</param>
        /// <returns>時刻</returns>
        public override DateTime? GetOldestDataTime(DateTime end)
        {
            // The given time is passed only as the end bound, with no start.
            return GetExtremeDataTime(null, end, true);
        }

        /// <summary>
        /// DBから一番新しいデータの時刻を取得する
        /// </summary>
        /// <returns>時刻</returns>
        public override DateTime? GetLatestDataTime()
        {
            return GetExtremeDataTime(null, null, false);

        }

        /// <summary>
        /// DBから一番新しいデータの時刻を取得する
        /// </summary>
        /// <param name="time">指定時刻</param>
        /// <returns>時刻</returns>
        public override DateTime? GetLatestDataTime(DateTime time)
        {
            return GetExtremeDataTime(null, time, false);
        }

        /// <summary>
        /// 極値の時刻を取得する
        /// </summary>
        /// <param name="start">開始時刻（指定なしはnull）</param>
        /// <param name="end">終了時刻</param>
        /// <param name="isOldest">古い方</param>
        /// <returns></returns>
        protected virtual DateTime? GetExtremeDataTime(DateTime? start, DateTime? end, bool isOldest)
        {
            // Builds a select top 1 within the given bounds. Sorting by Datetime ascending picks
            // the oldest row, and descending picks the latest.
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
                    // Only column 3, Datetime, is used. An empty result leaves time null, and that
                    // null is returned to the caller.
                    time = reader.GetDateTime(3);
                }
            }
            catch (SqlException sqlex)
            {
                ServiceRegistry.Service.WriteLine(
                    TraceLevel.Error,
                    RmServer.LoggingErrorMessageTraceFormatString,
                    "RmPfmCollectDataReader.GetExtremeDataTime",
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
                    "RmPfmCollectDataReader.GetExtremeDataTime",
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

            return time;
        }

        /// <summary>
        /// 指定グループの最終データ取得日時を取得
        /// </summary>
        /// <param name="groupId">GroupID</param>
        /// <param name="serverId">ServerID</param>
        /// <param name="perfId">CounterID</param>
        /// <returns>最終データ取得日時</returns>
        public DateTime GetLastPerfDateTime(int groupId, int serverId, int perfId)
        {
            // クエリ
            string query = string.Format(
                "SELECT max(Datetime) FROM RM_PerformanceData where GroupID={0} and ServerID={1} and CounterID={2}",
                groupId, serverId, perfId);

            // DateTime.MinValue stays the result only when Read yields no row. It is replaced once
            // a non-null time has been read.
            DateTime dt = DateTime.MinValue;
            try
            {
                DBConnection.Open();
                SqlCommand cmd = new SqlCommand(query.ToString(), DBConnection.Connection);
                cmd.CommandTimeout = 100;	// timeout 100sec
                SqlDataReader reader = null;
                DateTime? time = null;
                try
                {
                    reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        time = reader.GetDateTime(0);
                    }
                    if (time != null)
                    {
                        dt = (DateTime)time;
                    }

                }
                finally
                {
                    // The inner finally closes the reader and the connection even when the read
                    // throws. The exception then reaches the outer catch.
                    cmd.Cancel();
                    cmd = null;
                    if (reader != null)
                    {
                        reader.Close();
                        reader = null;
                    }
                    DBConnection.Close();
                }
            }
            catch
            {
                // Any failure, including in Open, becomes DateTime.MaxValue with no logging and no
                // rethrow, so callers must test for that value.
                dt = DateTime.MaxValue;
            }

            return dt;
        }

        #endregion

    }
}
