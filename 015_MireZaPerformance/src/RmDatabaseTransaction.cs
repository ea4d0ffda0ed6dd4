/*
 * Groups several table adapters so that beginning, committing or rolling back a transaction
 * reaches each of them in one call. Each method walks the array in constructor order and skips
 * null entries, and a null array makes every method do nothing. RmSummaryDataWriter looks for an
 * existing transaction on its adapter's database and, when one is present, writes inside it.
 */
using System.Data.SqlClient;
using Caltetix.RemoteMonitor.CommDataBase;

namespace MireZa.Performance
{
    /// <summary>
    /// 本ソフトウェアで使用しているトランザクションを一元管理するクラス。<br/>
    /// プロセスが異なる性能収集処理、性能集計処理が一つのトランザクションで
    /// データベースを操作するために使用する。
    /// </summary>
    public class RmDatabaseTransaction
    {
        /// <summary>
        /// テーブルアダプタのアレイ
        /// </summary>
        private DataBaseTableAdapter[] _adapters;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="adapters">DB上のテーブルに対するアダプタ郡</param>
        public RmDatabaseTransaction(params DataBaseTableAdapter[] adapters)
        {
            // The params array reference is kept as given, so changes the caller later makes to an
            // explicitly passed array are seen here.
            _adapters = adapters;
        }

        /// <summary>
        /// トランザクションを開始する。
        /// </summary>
        public void BeginTransaction()
        {
            if (_adapters == null)
            {
                return;
            }

            // If one adapter throws, the loop stops and the adapters after it are not reached.
            foreach (DataBaseTableAdapter adapter in _adapters)
            {
                if (adapter != null)
                {
                    adapter.BeginTransaction();
                }
            }
        }

        /// <summary>
        /// トランザクションをコミットする。
        /// </summary>
        public void CommitTransaction()
        {
            if (_adapters == null)
            {
                return;
            }

            foreach (DataBaseTableAdapter adapter in _adapters)
            {
                if (adapter != null)
                {
                    adapter.CommitTransaction();
                }
            }
        }

        /// <summary>
        /// トランザクションをロールバックする。
        /// </summary>
        public void RollbackTransaction()
        {
            if (_adapters == null)
            {
                return;
            }

            // Rollback follows the same order. An adapter that throws leaves the ones after it
            // without a rollback call.
            foreach (DataBaseTableAdapter adapter in _adapters)
            {
                if (adapter != null)
                {
                    adapter.RollbackTransaction();
                }
            }
        }
    }
}
