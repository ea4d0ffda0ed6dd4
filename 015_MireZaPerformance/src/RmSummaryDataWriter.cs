/*
 * Writes a batch of aggregated statistics into one summary table with SqlBulkCopy. The constructor
 * builds an in-memory DataTable whose nine columns mirror the summary table. SaveData fills it
 * from a dictionary keyed by PfmDataCondition strings, then bulk-copies it either inside the
 * transaction already open on the adapter's database or in an internal transaction of its own.
 * Close runs after every copy and empties the table, so the next SaveData sends only its own rows.
 * End disposes the table and comes after the last save.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Collections;

namespace MireZa.Performance
{
	/// <summary>
	/// 集計済み性能DBの性能データ登録用クラス。
    /// 集計済み性能収集後、データを集計済み性能DBに登録する際に使用する。 
	/// </summary>
    public class RmSummaryDataWriter
    {
        /// <summary>
        /// DB書込みに使用するアダプタ
        /// </summary>
        public DataBaseTableAdapter DBAdapter;
        /// <summary>
        /// SqlBulkCopyへのデータ書込みに使用するライタ
        /// </summary>
        private SqlBulkCopy _Writer;
        /// <summary>
        /// SqlBulkCopyへのデータ書込み時に使用するデータセット
        /// </summary>
        private DataTable _TargetTable;
        /// <summary>
        /// DB上の書込みテーブル名
        /// </summary>
        private string _TableName;
        /// <summary>
        /// コンストラクタ
        /// 内部のSqlAdapterは本コンストラクタで、プロパティは
        /// 下記のSaveData実行時に毎回設定する
        /// </summary>
        /// <param name="adapter">DB書込みに使用するアダプタ</param>
        public RmSummaryDataWriter(DataBaseTableAdapter adapter)
        {
            try
            {
                // The enter and exit traces sit in try/finally, so the exit trace is still written
                // when building the table throws.
                ToolResource.Log.WriteTrace("RmSummaryDataWriter.RmSummaryDataWriter[Table:{0}]", true, 
                    System.Diagnostics.TraceLevel.Info, adapter.TableName);
                //Adapter情報を登録
                DBAdapter = adapter;
                _TableName = adapter.TableName;

                //インスタンス時点で、利用するデータセットを作成しておく
                _TargetTable = new DataTable(_TableName);

                //Table情報を追加する。
                _TargetTable.Columns.Add("GroupID", Type.GetType("System.Int32"));
                // No column mappings are set on the bulk copy, so these columns map to the
                // destination by position. They must stay in the destination table's order and
                // types, which RmPfmSummaryDataReader also reads by ordinal.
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
                ToolResource.Log.WriteTrace("RmSummaryDataWriter.RmSummaryDataWriter", false,
                    System.Diagnostics.TraceLevel.Info);
            }
        }

        /// <summary>
        /// 集計データをDTHに変換して、DBに書き込む
        /// </summary>
        /// <param name="table">書込み対象集計データ</param>
        public void SaveData(IDictionary table)
        {
            // Locking the instance keeps concurrent SaveData calls from mixing rows in the shared
            // _TargetTable before one of them copies and clears it.
            lock (this)
            {
                int groupID = 0, serverID = 0, counterID = 0;

                ICollection keys = table.Keys;
                // Each key is parsed back into group, server and counter IDs, and each value must
                // be a CalcStatisticalData. The aggregate's Central value is what lands in the
                // Datetime column. An empty dictionary still runs a bulk copy with no rows.
                foreach (string key in keys)
                {
                    PfmDataCondition tmpcond = PfmDataCondition.StrToCondition(key);
                    groupID = (int)tmpcond.GroupID;
                    serverID = (int)tmpcond.ServerID;
                    counterID = (int)tmpcond.CounterID;
                    CalcStatisticalData data = (CalcStatisticalData)table[key];

                    //登録データをデータセットに追加
                    _TargetTable.Rows.Add(new object[] { groupID, serverID, counterID, data.Central,
                            data.Num, data.Total ,data.SquareTotal ,data.Maximum, data.Minimum});
                }

                // Locking the adapter serialises use of its connection with any other code that
                // locks the same adapter object.
                lock (DBAdapter)
                {
                    #region ステートメント生成、DBへの登録
                    // When the adapter's database already holds a transaction, the copied rows
                    // commit or roll back with it. Otherwise the copy commits on its own.
                    if (DBAdapter._DataBase.Transaction == null)
                    {
                        //クラス外で実施されているトランザクションが存在しない場合は
                        //集計済み性能DBにのみトランザクションを開始し、登録作業を行う
                        SaveByOriginal();
                    }
                    else
                    {
                        //クラス外で実施されているトランザクションが存在する場合は
                        //既存のトランザクションを使用し、登録作業を行う
                        SaveByTrans();
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// DBに書き込む　橋渡しEX
        /// Transactionあり
        /// </summary>
        private void SaveByTrans()
        {
            SqlTransaction trans = DBAdapter._DataBase.Transaction;

            // The connection is used as it stands, without Open. SqlBulkCopy requires the
            // transaction passed to it to belong to this same connection.
            _Writer = new SqlBulkCopy(DBAdapter._DataBase.Connection,
                                      SqlBulkCopyOptions.Default,
                                      trans);

            _Writer.DestinationTableName = _TableName;
            _Writer.BulkCopyTimeout = 0; // タイムアウト時間の無制限設定
            try
            {
                _Writer.WriteToServer(_TargetTable);
            }
            catch (Exception e)
            {
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmSummaryDataWriter.SaveByTrans", e.Message);
                throw;
            }
            finally
            {
                // Close runs whether or not the copy succeeds, so rows from a failed copy are
                // cleared too and are not resent by the next SaveData.
                Close();
            }
        }
        /// <summary>
        /// DBに書き込む　橋渡し
        /// DB上のトランザクション未使用
        /// </summary>
        private void SaveByOriginal()
        {
            // The connection is opened before the copy. UseInternalTransaction commits each batch
            // separately, and with the default batch size the whole table goes as one batch.
            DBAdapter._DataBase.Open();
            
            _Writer = new SqlBulkCopy(DBAdapter._DataBase.Connection, 
                                      SqlBulkCopyOptions.UseInternalTransaction,
                                      null);
            _Writer.DestinationTableName = _TableName;
            _Writer.BulkCopyTimeout = 0; // タイムアウト時間の無制限設定

            try
            {
                // TargetTableからDBへデータ書込み
                _Writer.WriteToServer(_TargetTable);
            }
            catch (Exception e)
            {
                ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                    RmtoolStr.LoggingWarningMessageFormatString, "RmSummaryDataWriter.SaveByOriginal", e.Message);
                throw;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// リソースの開放を行う。
        /// </summary>
        public void Close()
        {
            // 先にTagetTableを一新しておく
            // TargetTable自体はCloseでは必ずしも正しく終了しないので、ここで空にしておく
            _TargetTable.Rows.Clear();
            // _Writer is null only until the first save. Closing it releases that bulk copy, and
            // the next save creates a new one.
            if (_Writer != null)
            {
                _Writer.Close();
            }
        }

        /// <summary>
        /// RmSummaryDataWriterを完全終了する
        /// </summary>
        public void End()
        {
            // リソースの解放
            _TargetTable.Dispose();
        }
    }
}
