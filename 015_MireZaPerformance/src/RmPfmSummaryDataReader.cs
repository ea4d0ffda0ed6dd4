/*
 * Reads aggregated performance rows from the summary table named by a SummarySetting, for a time
 * range, and reports the time span that table covers. Queries are built from TableName and the
 * base class's GetWhereString filter, ordered by Datetime ascending, and run on the shared
 * DBConnection, which is opened per query and closed in finally. Each row becomes a SummaryData
 * holding count, total, sum of squares, maximum and minimum. The rows are either grouped per
 * group, server and counter key or returned in one flat list. Oldest and latest times are widened
 * by half the summary interval, and every failure is logged and rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace MireZa.Performance
{
    /// <summary>
    /// 集計済み性能DBから、集計済み性能データを読み込むクラス
    /// </summary>
    public class RmPfmSummaryDataReader : RmPerformanceDataReader
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="conn">コネクション</param>
        /// <param name="set">集計設定情報</param>
        public RmPfmSummaryDataReader(DataBaseConnection conn, SummarySetting set)
            : base(conn)
        {
            // The table name and interval are read from the setting once. Both are copied values,
            // so later changes to the setting object are not seen.
            TableName = set.TableName;
            Interval = set.SummaryInterval;
        }

        /// <summary>
        /// 集計間隔
        /// </summary>
        public override TimeSpan? SummaryInterval
        {
            get
            {
                // Returns the interval stored at construction. GetOldestDataTime and
                // GetLatestDataTime call .Value on it, so they need it to have a value.
                return Interval;
            }
        }

        /// <summary>
        /// 集計済み性能データを読み込む。
        /// 戻り値はハシュテーブルで、
        /// キーはCounter項目ID、及び対象サーバIDに対応、
        /// 値は性能データの集合(ArrayList)として返す。
        /// </summary>
        /// <param name="startTime">読込開始時刻(含む)</param>
        /// <param name="endTime">読込終了時刻(含まない)</param>
        /// <returns>性能データ</returns>
        public override IDictionary ReadByDictionary(DateTime startTime, DateTime endTime)
        {
            //取得用のSQL文生成
            StringBuilder sql = new StringBuilder("select * from ");
            sql.Append(TableName);
            //Where句
            string whereString = GetWhereString(startTime, endTime);
            if (whereString.Length != 0)
            {
                sql.Append(" where ").Append(whereString);
            }
            // Ascending order makes each key's list chronological.
            sql.Append(" order by Datetime asc");
            
            DBConnection.Open();

            SqlCommand cmd = new SqlCommand(sql.ToString(), DBConnection.Connection);
            SqlDataReader rd = null;
            //ソート済みのパフォーマンスデータ格納用テーブル
            IDictionary ret = new Hashtable();

            try
            {
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    // SQLから取得した各データ
                    int groupID       = rd.GetInt32(0);
                    int serverID      = rd.GetInt32(1);
                    int counterID     = rd.GetInt32(2);
                    DateTime datetime = rd.GetDateTime(3);
                    // Ordinals 4 to 8 must be bigint, real, float, real and real in that order,
                    // matching the columns RmSummaryDataWriter creates. Each typed getter throws
                    // if the SQL type differs.
                    long   datanum    = rd.GetInt64(4);
                    float  datatotal  = rd.GetFloat(5);
                    double squareTotal = rd.GetDouble(6);
                    float  maximum    = rd.GetFloat(7);
                    float minimum     = rd.GetFloat(8);

                    //性能データを条件に対応したリストに格納する
                    string condition = PfmDataCondition.ConditionToStr(groupID, serverID, counterID);
                    ServerData rst = new ServerData(new SummaryData() { Time = datetime, Num = datanum, Total = datatotal, 
                        SquareTotal = squareTotal, Maximum = maximum, Minimum = minimum }, null);
                    ArrayList list = null;
                    // Rows sharing group, server and counter IDs go into one list under their
                    // condition string, created on first sight. Because of the order by, each list
                    // stays in time order.
                    if (!ret.Contains(condition))
                    {
                        list = new ArrayList();
                        ret.Add(condition, list);
                    }
                    else
                    {
                        list = (ArrayList)ret[condition];
                    }
                    list.Add(rst);
                }
            }
            catch (Exception e)
            {
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmPfmSummaryDataReader.Read", e.Message);
                throw;
            }
            finally
            {
                // Runs on success and on failure. Cancelling first means Close does not drain
                // unread rows, and the shared connection is closed every time.
                cmd.Cancel();
                cmd = null;
                if (rd != null)
                {
                    rd.Close();
                    rd = null;
                }
                DBConnection.Close();
            }

            return ret;
        }
        /// <summary>
        /// 集計済み性能データを読み込む。
        /// 戻り値はリストで、
        /// リストの要素は性能データの集合(ArrayList)として返す。
        /// </summary>
        /// <param name="startTime">読込開始時刻(含む)</param>
        /// <param name="endTime">読込終了時刻(含まない)</param>
        /// <returns>性能データ</returns>
        public override IList ReadByList(DateTime startTime, DateTime endTime)
        {
            //取得用のSQL文生成
            StringBuilder sql = new StringBuilder("select * from ");
            sql.Append(TableName);
            //Where句
            string whereString = GetWhereString(startTime, endTime);
            if (whereString.Length != 0)
            {
                sql.Append(" where ").Append(whereString);
            }
            //年月日時刻で昇順に並び替え
            sql.Append(" order by Datetime asc");

            DBConnection.Open();

            SqlCommand cmd = new SqlCommand(sql.ToString(), DBConnection.Connection);
            SqlDataReader rd = null;
            IList ret = new ArrayList();

            try
            {
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    //パフォーマンスデータを生成
                    ServerData rst = new ServerData(new SummaryData() { Time = rd.GetDateTime(3), Num = rd.GetInt64(4), Total = rd.GetFloat(5),
                        SquareTotal = rd.GetDouble(6), Maximum = rd.GetFloat(7), Minimum = rd.GetFloat(8) }, null);
                    //Server認識用IDも設定
                    rst.ServerID = rd.GetInt32(1);
                    //性能データを条件に対応したリストに格納する
                    ret.Add(rst);
                }
            }
            catch (Exception e)
            {
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmPfmSummaryDataReader.ReadByList", e.Message);
                throw;
            }
            finally
            {
                cmd.Cancel();
                cmd = null;
                if (rd != null)
                {
                    rd.Close();
                    rd = null;
                }
                DBConnection.Close();
            }

            return ret;
        }

        /// <summary>
        /// 保有している最も古いデータの日時を取得する。
        /// </summary>
        /// <returns>最も古いデータの日時</returns>
        public override DateTime? GetOldestDataTime()
        {
            DateTime? ret = GetExtremeDataTime(true);

            if (ret != null)
            {
                // RmSummaryDataWriter stores each aggregate's Central time in Datetime, and this
                // moves the oldest stamp back half an interval. With a 60-minute interval, a first
                // row at 10:30 is reported as 10:00. Ticks are halved by integer division.
                ret -= new TimeSpan(SummaryInterval.Value.Ticks / 2);
            }

            return ret;
        }
        /// <summary>
        /// 保有している最も新しいデータの日時を取得する。
        /// </summary>
        /// <returns>最も新しいデータの日時</returns>
        public override DateTime? GetLatestDataTime()
        {
            DateTime? ret = GetExtremeDataTime(false);

            if (ret != null)
            {
                // The latest stamp moves forward half an interval the same way, so a last row at
                // 15:30 with a 60-minute interval is reported as 16:00.
                ret += new TimeSpan(SummaryInterval.Value.Ticks / 2);
            }

            return ret;
        }

        /// <summary>
        /// 保有しているデータの最も古い時刻、又は最も新しい時刻を取得する
        /// </summary>
        /// <param name="isOldest">true:古い/false：新しい</param>
        /// <returns>最も古いデータの時刻、又は最も新しいデータの時刻</returns>
        protected virtual DateTime? GetExtremeDataTime(bool isOldest)
        {
            //取得用のSQL文生成
            StringBuilder sql = new StringBuilder("select top 1 * from ");
            sql.Append(TableName);
            //Where句
            string whereString = GetWhereString();
            if (whereString.Length != 0)
            {
                sql.Append(" where ").Append(whereString);
            }
            // The top row under ascending or descending Datetime order gives the earliest or
            // latest stamp, using the filter from GetWhereString without time arguments.
            sql.Append(" order by Datetime");
            if (isOldest)
            {
                sql.Append(" asc");
            }
            else
            {
                sql.Append(" desc");
            }

            DBConnection.Open();

            SqlCommand cmd = new SqlCommand(sql.ToString(), DBConnection.Connection);
            SqlDataReader rd = null;
            DateTime? ret = null;

            try
            {
                rd = cmd.ExecuteReader();
                if (rd.Read())
                {
                    ret = rd.GetDateTime(3);
                }
            }
            catch (Exception e)
            {
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmPfmSummaryDataReader.GetExtremeDataTime",
                    e.Message);
                // Unlike the raw reader, this one rethrows, so callers of GetOldestDataTime and
                // GetLatestDataTime see query failures rather than a null.
                throw;
            }
            finally
            {
                cmd.Cancel();
                cmd = null;
                if (rd != null)
                {
                    rd.Close();
                    rd = null;
                }
                DBConnection.Close();
            }

            return ret;
        }
    }
}
