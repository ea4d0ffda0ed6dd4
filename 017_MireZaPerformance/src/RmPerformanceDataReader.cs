/*
 * Serves as the base for readers that take performance data from the database. It holds the
 * connection, target table, summary interval and an optional group/server/counter filter.
 * Subclasses supply the actual reads and the oldest/latest time lookups. They can call
 * GetWhereString to turn the filter and a time range into a WHERE clause. InitCondition should be
 * called before reading to narrow the results; with no condition, no ID filter is applied.
 */
using System;
using System.Collections;
using System.Text;

namespace MireZa.Performance
{
    /// <summary>
    /// 性能データをデータベースから取り出すクラス
    /// のスーパークラス
    /// 
    /// このクラスを継承して、サマリ値を取得するクラスや
    /// サーバから生データを取得するのにしようするクラス等、
    /// 性能データを取得するためのクラスがそれぞれ存在する。
    /// 予め、取得対象(グループ、サーバ、カウンタ)を指定できる。
    /// </summary>
    public abstract class RmPerformanceDataReader:IRMPfmDataReader
    {
        /// <summary>
        /// DB接続
        /// </summary>
        protected DataBaseConnection DBConnection;
        /// <summary>
        /// サマリタイムインターバル
        /// </summary>
        protected TimeSpan? Interval = null;
        /// <summary>
        /// 読み出し対象のテーブル名
        /// </summary>
        protected string TableName;
        /// <summary>
        /// 読み出し時の条件（GroupID、ServerID、CounterIDが同時に条件を満たし（AND条件。GroupID、ServerID、CounterIDは省略可）、日時範囲はその後）
        /// </summary>
        protected PfmDataCondition Condition;
        
        /// <summary>
        /// サマリタイムインターバル
        /// </summary>
        public abstract Nullable<TimeSpan> SummaryInterval
        {
            get;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="conn">Connection</param>
        public RmPerformanceDataReader(DataBaseConnection conn)
        {
            // The connection is only stored here; opening it is left to the code that reads.
            DBConnection = conn;            
        }

        /// <summary>
        /// DB接続を設定する
        /// </summary>
        public DataBaseConnection Connection
        {
            // A write-only setter, so the connection can be replaced after construction.
            set
            {
                DBConnection = value;
            }
        }

        /// <summary>
        /// 読み出し条件を設定する
        /// </summary>
        /// <param name="con"></param>
        public void InitCondition(PfmDataCondition con)
        {
            // Passing null removes the ID filter.
            Condition = con;
        }

        /// <summary>
        /// DB接続を閉じる
        /// </summary>
        public void Close()
        {
            DBConnection.Close();
        }
        /// <summary>
        /// 純粋な性能データを取得するメソッドが継承クラスで実装される
        /// </summary>
        /// <param name="start">取得開始日時</param>
        /// <param name="end">取得終了日時</param>
        /// <returns></returns>
        public abstract IDictionary ReadByDictionary(DateTime start, DateTime end);
        public abstract IList ReadByList(DateTime start, DateTime end);
        /// <summary>
        /// 最もデータが古い日時を返却
        /// </summary>
        /// <returns></returns>
        public abstract Nullable<DateTime> GetOldestDataTime();
        /// <summary>
        /// 最もデータが古い日時を返却
        /// </summary>
        /// <returns></returns>
        /// <param name="end">範囲取得</param>
        public abstract Nullable<DateTime> GetOldestDataTime(DateTime end);

        /// <summary>
        /// 最新のデータ日時を返却
        /// </summary>
        /// <returns></returns>
        public abstract Nullable<DateTime> GetLatestDataTime();
        /// <summary>
        /// 最新のデータ日時を返却
        /// </summary>
        /// <returns></returns>
        public abstract Nullable<DateTime> GetLatestDataTime(DateTime time);

        /// <summary>
        /// 読み出し条件と日時範囲(開始日時以上、終了日時未満)からWhere文を作成する。
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        protected virtual string GetWhereString(Nullable<DateTime> startTime, Nullable<DateTime> endTime)
        {
            // The result is the clause text without the WHERE keyword. Example: Condition (1,
            // null, 5) with no times gives "GroupID=1 and CounterID=5". With no condition and no
            // times it gives an empty string.
            StringBuilder whereStr = new StringBuilder();
            // Records that a clause has already been written, so the next one is joined with " and
            // ".
            bool comma = false;

            if (Condition != null && Condition.GroupID.HasValue)
            {
                whereStr.Append("GroupID=").Append(Condition.GroupID);
                comma = true;
            }

            if (Condition != null && Condition.ServerID.HasValue)
            {
                if (comma)
                {
                    whereStr.Append(" and ");
                }
                whereStr.Append("ServerID=").Append(Condition.ServerID);
                comma = true;
            }

            if (Condition != null && Condition.CounterID.HasValue)
            {
                if (comma)
                {
                    whereStr.Append(" and ");
                }
                whereStr.Append("CounterID=").Append(Condition.CounterID);
                comma = true;
            }

            if (startTime.HasValue)
            {
                if (comma)
                {
                    whereStr.Append(" and ");
                }
                // The "s" format writes a sortable date-time without fractional seconds, so the
                // start bound is inclusive to the whole second.
                whereStr.Append("Datetime >= '").Append(startTime.Value.ToString("s")).Append("'");
                comma = true;
            } 
            
            if (endTime.HasValue)
            {
                if (comma)
                {
                    whereStr.Append(" and ");
                }
                // Strict less-than makes the range half-open. Back-to-back ranges then never read
                // the same row twice.
                whereStr.Append("DateTime < '").Append(endTime.Value.ToString("s")).Append("'");
            }

            return whereStr.ToString();
        }
    }
}
