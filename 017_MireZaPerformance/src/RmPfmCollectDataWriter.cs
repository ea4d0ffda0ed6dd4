/*
 * Buffers raw performance values in an in-memory DataTable and writes them out through the base
 * class. The constructor lays out five typed columns. SaveData appends one row per
 * ExtendedRawData, then calls SaveByOriginal or SaveByTrans depending on whether the adapter's
 * database has an open transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

namespace MireZa.Performance
{
    /// <summary>
    /// Collect(RAW)データ書き込みクラス
    /// </summary>
    public class RmPfmCollectDataWriter : RmPerformanceDataWriter
    {

        /// <summary>
        /// コンストラクタ（使用元・・・CollectDataProvider）
        /// </summary>
        /// <param name="adapter">CollectDataProvider</param>
        public RmPfmCollectDataWriter(DataBaseTableAdapter adapter)
            : base(adapter)
        {
            try
            {
                // The enter trace here and the exit trace in finally bracket the table setup, even
                // if adding a column throws.
                ServiceRegistry.Service.WriteTrace(
                    "RmPfmCollectDataWriter.RmPfmCollectDataWriter", true,
                    TraceLevel.Verbose);

                // データテーブルの生成
                _TargetTable = new DataTable(_TableName);
                _TargetTable.Columns.Add("GroupID", Type.GetType("System.Int32"));
                _TargetTable.Columns.Add("ServerID", Type.GetType("System.Int32"));
                _TargetTable.Columns.Add("CounterID", Type.GetType("System.Int32"));
                _TargetTable.Columns.Add("Datetime", Type.GetType("System.DateTime"));
                _TargetTable.Columns.Add("Data", Type.GetType("System.Single"));
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace(
                    "RmPfmCollectDataWriter.RmPfmCollectDataWriter", false,
                    TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// 保存を求められたデータ群を一時的に保持し、保存処理を行う
        /// </summary>
        /// <param name="datas">保存データ群</param>
        public void SaveData(ExtendedRawData[] datas)
        {
            // Locking on this keeps concurrent SaveData calls from adding rows while another save
            // of the same table is running.
            lock (this)
            {
                foreach (ExtendedRawData d in datas)
                {
                    // The array order must match the column order set in the constructor.
                    _TargetTable.Rows.Add(new object[] { d.GroupID, d.ServerID, d.CounterID, d.Time, d.Data });
                }

                // The adapter lock also serializes this save with any other code that locks the
                // same adapter.
                lock (_DBAdapter)
                {
                    if (_DBAdapter._DataBase.Transaction == null)
                    {
                        SaveByOriginal();
                    }
                    else
                    {
                        SaveByTrans();
                    }
                }
            }
        }
    }
}
