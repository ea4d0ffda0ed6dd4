/*
 * Reads raw performance samples from the RM_PerformanceData table for a time range, or finds the
 * table's earliest and latest sample times. Each read builds a select from TableName plus the base
 * class's GetWhereString filter, opens the shared DBConnection, and reads columns by position. It
 * closes the command, reader and connection in finally. ReadByDictionary groups samples into per
 * group, server and counter lists keyed by PfmDataCondition strings, while ReadByList returns one
 * flat list tagged only with the server ID. Read failures are logged and rethrown, but the
 * extreme-time lookup logs and returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace MireZa.Performance
{
    /// <summary>
    /// 性能収集DBから、性能データを読み込むクラス
    /// </summary>
    public class RmPfmCollectDataReader : RmPerformanceDataReader
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="conn">コネクション</param>
        public RmPfmCollectDataReader(DataBaseConnection conn)
            : base(conn)
        {
            // The table name is fixed here, and every query in this class selects from it.
            TableName = "RM_PerformanceData";
        }

        /// <summary>
        /// 集計間隔
        /// </summary>
        public override TimeSpan? SummaryInterval
        {
            get
            {
                // This reader returns a null interval, so its oldest and latest times are the
                // stored times without the half-interval shift that RmPfmSummaryDataReader
                // applies.
                return null;
            }
        }

        /// <summary>
        /// 性能データを読み込む。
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
            // An empty filter leaves a select over the whole table. No order by is added, so row
            // order within each list follows whatever order the server returns.
            if (whereString.Length != 0)
            {
                sql.Append(" where ").Append(whereString);
            }

            DBConnection.Open();

            SqlCommand cmd = new SqlCommand(sql.ToString(), DBConnection.Connection);
            SqlDataReader rd = null;
            //ソート済みのパフォーマンスデータ格納用テーブル
            IDictionary ret = new Hashtable();

            try
            {
                rd = cmd.ExecuteReader();
                // Columns are read by ordinal, so GroupID, ServerID, CounterID, Datetime and the
                // value must stay in positions 0 to 4. GetFloat expects a real column and throws
                // on any other SQL type.
                while (rd.Read())
                {
                    // SQLから取得した各データ
                    int groupID       = rd.GetInt32(0);
                    int serverID      = rd.GetInt32(1);
                    int counterID     = rd.GetInt32(2);
                    DateTime datetime = rd.GetDateTime(3);
                    float value       = rd.GetFloat(4);

                    //性能データを条件に対応したリストに格納する
                    string condition = PfmDataCondition.ConditionToStr(groupID, serverID, counterID);
                    ServerData rst = new ServerData(new Data() { Time = datetime, Value = value }, null);
                    ArrayList list = null;
                    // The first row for a key creates its list, and later rows for the same group,
                    // server and counter are appended. For example, three rows for key A and two
                    // for key B give two entries holding three and two ServerData items.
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
                    RmtoolStr.LoggingWarningMessageFormatString, "RmPfmOriginalDataReader.Read", e.Message);
                throw;
            }
            finally
            {
                // Runs on success and on failure. Cancelling first means the reader's Close does
                // not drain unread rows, and the shared connection is always closed before
                // returning.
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
        /// 性能データを読み込む。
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

            DBConnection.Open();

            SqlCommand cmd = new SqlCommand(sql.ToString(), DBConnection.Connection);
            SqlDataReader rd = null;
            //ソート済みのパフォーマンスデータ格納用テーブル
            IList ret = new ArrayList();

            try
            {
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    //パフォーマンスデータを生成
                    ServerData rst = new ServerData(new Data() { Time = rd.GetDateTime(3), Value = rd.GetFloat(4) }, null);
                    //Server認識用IDも設定
                    rst.ServerID = rd.GetInt32(1);
                    //性能データを条件に対応したリストに格納する
                    ret.Add(rst);
                }
            }
            catch (Exception e)
            {
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmPfmOriginalDataReader.Read", e.Message);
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
            return GetExtremeDataTime(true);
        }
        /// <summary>
        /// 保有している最も新しいデータの日時を取得する。
        /// </summary>
        /// <returns>最も新しいデータの日時</returns>
        public override DateTime? GetLatestDataTime()
        {
            return GetExtremeDataTime(false);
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
            // Ordering by Datetime and taking the top row gives the earliest row with asc and the
            // latest with desc. The filter comes from GetWhereString called without time
            // arguments.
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
                // The error is logged but not rethrown, so a query failure and an empty table both
                // return null.
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmPfmOriginalDataReader.GetExtremeDataTime",
                    e.Message);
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
