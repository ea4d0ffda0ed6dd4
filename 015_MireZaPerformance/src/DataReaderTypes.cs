using System;
using System.Collections;
namespace MireZa.Performance {


    /**
     * OLTP用のリードデータかOLAP用のリードデータかを選択するストラテジです<br>
     * @see DatabaseConnectionStrategy
     */
    public interface IDataReaderStrategy {


        /**
         * リードデータのファクトリメソッドです<br>
         * クリエーションメソッドです
         * @param conn コネクション
         * @param plotSpan プロットスパン
         * @return リードデータ
         */
        IRMPfmDataReader GetDataReader(DataBaseConnection conn, TimeSpan plotSpan);
    }


    /**<FONT color="#CC33FF"><B>リードデータです</B></FONT><br>
     * @attention 行ったん問い合わせセットとしてではなく、配列リストに入れてリターンすることにしました
     */
    public interface IRMPfmDataReader {


        /**
         * リードデータの初期化処理を実行します
         * @conn
         */
        void InitCondition(PfmDataCondition con);


        /**
         * リードデータの集計間隔です
         * @return 集計間隔。Summaryが複数なし得る場合は0を戻す。
         */
        Nullable<TimeSpan> SummaryInterval { get; }


        /**
         * 保存データの一番古い時間を返します
         * @return 数値。nullならありえない
         */
        Nullable<DateTime> GetOldestDataTime();


        /**
                * 保存したデータの一番新しい時刻を返します
                * @return 数値。nullならありえない
                */
        Nullable<DateTime> GetLatestDataTime();


        /**
         * リードデータを時刻をキーとしてIList形式で返します
         * @param start 開始時刻
         * @param end 終了時刻
         * @return リードデータ
         */
        IList ReadByList(DateTime start, DateTime end);


        /**
         * リードデータを時刻をキーとしてIDictionary形式で返します
         * @param start 開始時刻
         * @param end 終了時刻
         * @return リードデータ
         */
        IDictionary ReadByDictionary(DateTime start, DateTime end);


        /**
         * リードデータの全サイクルの終了をイベントドリブン型で処理する場合はその後始末をします
         */
        void Close();
    }


    /**<FONT color="#CC33FF"><B>保存期間の単位を表す列挙型です</B></FONT><br>
     * @attention 性能監視DB導入に伴いデータベースアクセスに変更
     * @attention DBのWAL容量節約のため周期保存の場合は1か月を上限とする
     */
    public enum SavePeriodUnitEnum {
        /// <summary>
        /// Day, Week and Month map to DaysOfWeek and DaysOfMonth.
        /// </summary>
        Day,
        Week,
        Month,
        Year
    }


    /**<FONT color="#CC33FF"><B>データを構造体に納めます</B></FONT><br>
     * <p>
     * システム情報取得データから[最小値]、[最大値]、[合計値]、[個数]、[二乗和]を
     * 取り出して、[集計データ]構造体に納められます
     * @param [集計データ] 構造体に納める集計データ
     */
    [Serializable]
    public struct SummaryData {
        /// <summary>
        /// Time is the key the read methods order and look up records by.
        /// </summary>
        public DateTime Time;

        /// <summary>
        /// Mean is Total / Num and variance is SquareTotal / Num minus the mean squared; Num of
        /// zero leaves both undefined.
        /// </summary>
        public Single Total;

        /// <summary>
        /// Kept as Double so that the sum of squares keeps its precision over many samples, while
        /// the other totals stay Single.
        /// </summary>
        public Double SquareTotal;

        public Int64 Num;

        public Single Minimum;

        public Single Maximum;
    }


    /**<FONT color="#CC33FF"><B>集計間隔の単位を表す列挙型です</B></FONT><br>
     */
    public enum SummaryIntervalUnittEnum {
        Minute,
        Hour,
        Day
    }
}
