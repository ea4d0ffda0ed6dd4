/*
 * Writes performance data in batches. Rows are collected in an in-memory DataTable, and
 * SqlBulkCopy copies them into the adapter's table. A save joins the database's current
 * transaction if there is one, or otherwise opens the connection and uses a bulk-copy internal
 * transaction. After each attempt, successful or not, the collected rows are cleared.
 * RmSummaryDataWriter defines the columns and turns a dictionary of statistics, keyed by condition
 * strings, into rows.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

namespace MireZa.Performance
{
    /// <summary>
    /// 性能データをデータベースに格納するクラス
    /// </summary>
    public class RmPerformanceDataWriter
    {
        /// <summary>
        /// テーブルアダプタ
        /// </summary>
        protected DataBaseTableAdapter _DBAdapter;
        /// <summary>
        /// 保存を行うWriter
        /// </summary>
        protected SqlBulkCopy _Writer;
        /// <summary>
        /// 保存対象のDataTable
        /// </summary>
        protected DataTable _TargetTable;
        /// <summary>
        /// テーブル名
        /// </summary>
        protected string _TableName;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="adapter"></param>
        public RmPerformanceDataWriter(DataBaseTableAdapter adapter)
        {
            // The adapter's table name is used both for the in-memory table and as the bulk-copy
            // destination.
            _DBAdapter = adapter;
            _TableName = adapter.TableName;
        }

        /// <summary>
        /// データをDBに保存する(Transactionがあった時用)
        /// </summary>
        protected void SaveByTrans()
        {
            // This path does not open the connection. It relies on the connection that the current
            // transaction already uses.
            SqlTransaction trans = _DBAdapter._DataBase.Transaction;
            _Writer = new SqlBulkCopy(_DBAdapter._DataBase.Connection, SqlBulkCopyOptions.Default, trans);
            _Writer.DestinationTableName = _TableName;
            // A timeout of 0 lets the bulk copy run without a time limit.
            _Writer.BulkCopyTimeout = 0;

            try
            {
                _Writer.WriteToServer(_TargetTable);
            }
            catch (SqlException e)
            {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, this.GetType().ToString() + ".SaveByTrans", e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify(13, e.Message + "\r\n" + RmServer.SeriousLevel + ":" + e.Class.ToString() + "\r\n" + e.StackTrace);
                // サーバを一旦停止するか判定(指定X以上のセリアスで停止)
                if (e.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                {
                    ServiceRegistry.Service.AbortEndDelegate.BeginInvoke (e, null, null);
                }
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, this.GetType().ToString() + ".SaveByTrans", e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify(13, e.Message + "\r\n" + e.StackTrace);
                throw;
            }
            finally
            {
                // Close clears the collected rows even after a failure, so a failed batch is not
                // retried on the next save.
                Close();
            }
        }

        /// <summary>
        /// データをDBに保存する(Transactionがなかった時用)
        /// </summary>
        protected void SaveByOriginal()
        {
            _DBAdapter._DataBase.Open();
            // UseInternalTransaction runs the copy in a transaction owned by the bulk copy. The
            // connection opened above is left open afterwards.
            _Writer = new SqlBulkCopy(_DBAdapter._DataBase.Connection, SqlBulkCopyOptions.UseInternalTransaction, null);
            _Writer.DestinationTableName = _TableName;
            _Writer.BulkCopyTimeout = 0;
            try
            {
                _Writer.WriteToServer(_TargetTable);
            }
            catch (SqlException e)
            {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, this.GetType().ToString() + ".SaveByOriginal", e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify(13, e.Message + "\r\n" + RmServer.SeriousLevel + ":" + e.Class.ToString() + "\r\n" + e.StackTrace);
                // サーバを一旦停止するか判定(指定X以上のセリアスで停止)
                if (e.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                {
                    ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(e, null, null);
                }
                throw;
            }
            catch (Exception e)
            {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, this.GetType().ToString() + ".SaveByOriginal", e.Message, e.StackTrace);
                ServiceRegistry.Service.Notify(13, e.Message + "\r\n" + e.StackTrace);
                throw;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Writerを閉じる
        /// </summary>
        protected void Close()
        {
            // _TargetTable is expected to be created by the subclass before any save.
            this._TargetTable.Rows.Clear();

            if (_Writer != null)
            {
                _Writer.Close();
            }
        }

        /// <summary>
        /// 保存対象のDataTableを破棄する
        /// </summary>
        public void End()
        {
            // After End the writer no longer has a usable target table.
            _TargetTable.Dispose();
        }

    }

    /// <summary>
    /// サマリ本体を保存するクラス
    /// </summary>
    public class RmSummaryDataWriter: RmPerformanceDataWriter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="adapter"></param>
        public RmSummaryDataWriter(DataBaseTableAdapter adapter)
            : base(adapter)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("RmSummaryDataWriter.RmSummaryDataWriter",
                    true,
                    System.Diagnostics.TraceLevel.Verbose);


                // The column order must match the object array built in SaveData, because without
                // column mappings SqlBulkCopy maps columns by position.
                _TargetTable = new DataTable(_TableName);
                _TargetTable.Columns.Add("GroupID", Type.GetType("System.Int32"));
                _TargetTable.Columns.Add("ServerID", Type.GetType("System.Int32"));
                _TargetTable.Columns.Add("CounterID", Type.GetType("System.Int32"));
                _TargetTable.Columns.Add("Datetime", Type.GetType("System.DateTime"));
                _TargetTable.Columns.Add("DataNum", Type.GetType("System.Int64"));
                _TargetTable.Columns.Add("DataTotal", Type.GetType("System.Single"));
                _TargetTable.Columns.Add("SquareTotal", Type.GetType("System.Double"));
                _TargetTable.Columns.Add("Maximum", Type.GetType("System.Single"));
                _TargetTable.Columns.Add("Minimum", Type.GetType("System.Single"));
            }
            finally
            {
                ServiceRegistry.Service.WriteTrace("RmSummaryDataWriter.RmSummaryDataWriter",
                    false,
                    System.Diagnostics.TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// データをDBに保存する
        /// </summary>
        /// <param name="table"></param>
        public void SaveData(IDictionary table)
        {
            try
            {
                ServiceRegistry.Service.WriteTrace("RmSummaryDataWriter.SaveData",
                    true,
                    System.Diagnostics.TraceLevel.Verbose);

                // lock(this) keeps two saves on the same writer from mixing rows in the shared
                // _TargetTable.
                lock (this)
                {
                    ICollection keys = table.Keys;
                    foreach (string key in keys)
                    {
                        // Each key must be a "GroupID.ServerID.CounterID" string, otherwise
                        // StrToCondition throws. After parsing, all three IDs have values.
                        PfmDataCondition cond = PfmDataCondition.StrToCondition(key);
                        int groupID = cond.GroupID.Value;
                        int serverID = cond.ServerID.Value;
                        int counterID = cond.CounterID.Value;
                        // Each value must be a CalcStatisticalData. Its Central field is the value
                        // placed in the Datetime column.
                        CalcStatisticalData data = (CalcStatisticalData)table[key];

                        _TargetTable.Rows.Add(
                            new object[] {
                                groupID,
                                serverID,
                                counterID,
                                data.Central,
                                data.Num,
                                data.Total,
                                data.SquareTotal,
                                data.Maximum,
                                data.Minimum
                            });
                    }
                    // Locking the adapter serializes this write with any other code that locks the
                    // same adapter.
                    lock (_DBAdapter)
                    {
                        // The existing transaction is used when there is one, so the bulk copy
                        // commits or rolls back with it.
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
            finally
            {
                ServiceRegistry.Service.WriteTrace("RmSummaryDataWriter.SaveData",
                    false,
                    System.Diagnostics.TraceLevel.Verbose);
            }
        }

        /// <summary>
        /// 指定したWhere文でロウを削除するメソッド
        /// </summary>
        /// <param name="where_str">Where文に該当する文字列</param>
        public void Delete(string where_str)
        {
            // The condition text goes to the adapter as it stands.
            _DBAdapter.Delete(where_str);
        }
        
    }
}
