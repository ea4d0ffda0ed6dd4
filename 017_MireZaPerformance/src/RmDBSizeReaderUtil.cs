/*
 * Reports the size of a database in GB, rounded to one decimal. It runs sp_helpdb, adds up the
 * sizes of the "data only" files from the second result set and converts the KB total. Calls are
 * serialized by a lock on the type. The connection is opened and closed within each call.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;

namespace MireZa.Performance
{
    /// <summary>
    /// データベースのサイズを取得するユーティリティです。
    /// </summary>
    public class RmDBSizeReaderUtil
    {
        /// <summary>
        /// 指定したデータベースのサイズを単位＝GBで返却します。
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static float GetDBSize(DataBaseConnection conn, string dbName)
        {
            try
            {
                // Locking on the type makes every call to this method in the process wait for the
                // one in progress.
                lock (typeof(RmDBSizeReaderUtil))
                {
                    long dataTotal = 0;

                    // The database name goes in as a command parameter bound to sp_helpdb's
                    // @dbname argument, not as text inside the statement.
                    StringBuilder sql = new StringBuilder("sp_helpdb @dbname=@dbname");
                    ServiceRegistry.Service.WriteTrace("RmDBSizeReaderUtil.GetDBSize [sql:{0}]", true, System.Diagnostics.TraceLevel.Verbose, sql);

                    conn.Open();
                    SqlDataReader reader = null;
                    SqlCommand sqlComm = new SqlCommand(sql.ToString(), conn.Connection);
                    sqlComm.Parameters.AddWithValue("@dbname", dbName);
                    // The timeout is 100 seconds.
                    sqlComm.CommandTimeout = 100;

                    try
                    {
                        reader = sqlComm.ExecuteReader();

                        //２つ目のRecordSetが各ファイルのサイズ。
                        if (reader.NextResult())
                        {
                            while (reader.Read())
                            {
                                //DataOnlyのもののみを取得
                                if (reader.GetString(7).Equals("data only"))
                                {
                                    // For example, "2048 KB" becomes "2048 " after trimming the
                                    // trailing K and B characters. It then parses to 2048, since
                                    // Int64 parsing allows trailing white space.
                                    string fileSize = reader.GetString(4);

                                    dataTotal += Convert.ToInt64(fileSize.TrimEnd(new char[] { 'K', 'B' }));
                                }
                            }
                        }
                    }
                    catch (SqlException e)
                    {
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "RmDBSizeReaderUtil.GetDBSize", e.Message, e.StackTrace);
                        // The error is logged and a notification is sent. If the SQL severity
                        // reaches the configured level, an abort is started asynchronously, and
                        // the exception is rethrown in either case.
                        ServiceRegistry.Service.Notify(15, e.Message + "\r\n" + RmServer.SeriousLevel + ":" + e.Class.ToString() + "\r\n" + e.StackTrace);
                        // サーバを一旦停止するか判定(指定X以上のセリアスで停止)
                        if (e.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel)
                        {
                            ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(e, null, null);
                        }
                        throw;
                    }
                    catch (Exception e)
                    {
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "RmDBSizeReaderUtil.GetDBSize", e.Message, e.StackTrace);
                        ServiceRegistry.Service.Notify(15, e.Message + "\r\n" + e.StackTrace);
                        throw;
                    }
                    finally
                    {
                        // Cleanup runs whether or not the read succeeded. It cancels the command,
                        // closes the reader and closes the connection.
                        sqlComm.Cancel();
                        sqlComm = null;
                        if (reader != null)
                        {
                            reader.Close();
                            reader = null;
                        }
                        conn.Close();
                    }
                    // The total is in KB, so dividing by 1048576 gives GB; for example, 2097152 KB
                    // gives 2.0.
                    return (float)Math.Round((dataTotal / 1048576.0), 1);
                }
            }
            finally
            {
                // Writes the exit trace that matches the entry trace, even when an exception
                // escapes.
                ServiceRegistry.Service.WriteTrace("RmDBSizeReaderUtil.GetDBSize", false, System.Diagnostics.TraceLevel.Verbose);
            }
        }
    }
}
