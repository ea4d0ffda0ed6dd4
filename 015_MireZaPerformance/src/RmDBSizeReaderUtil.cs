/*
 * Returns the size of one SQL Server database's data files in gigabytes by running sp_helpdb for
 * it and summing the sizes of the data-only file rows. A lock on the type lets only one call run
 * at a time in the process. The passed connection is opened at the start and closed in finally
 * whether or not reading succeeds, and failures are logged and rethrown.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace MireZa.Performance
{
    /// <summary>
    /// 指定データベースの使用容量を取得する機能を提供する。
    /// </summary>
    public class RmDBSizeReaderUtil
    {
        /// <summary>
        /// 引数で渡されたデータベースに対して使用容量を取得する
        /// </summary>
        /// <param name="conn">コネクション</param>
        /// <param name="dbName">データベース名</param>
        /// <returns>対象DBの使用量[GB]</returns>
        public static float GetDBSize(DataBaseConnection conn, string dbName)
        {
            lock (typeof(RmDBSizeReaderUtil))
            {
                long ret = 0;
                StringBuilder sql = new StringBuilder("sp_helpdb @dbname=@dbname");

                conn.Open();

                SqlDataReader rd = null;
                SqlCommand cmd = new SqlCommand(sql.ToString(), conn.Connection);
                cmd.Parameters.AddWithValue("@dbname", dbName ?? string.Empty);

                try
                {
                    rd = cmd.ExecuteReader();
                    // With a database name, sp_helpdb returns the database summary first and the
                    // file list second. NextResult skips to the file list, where column 7 holds
                    // the usage and column 4 the size.
                    if (rd.NextResult())
                    {
                        while (rd.Read())
                        {
                            if (rd.GetString(7).Equals("data only"))
                            {   //データのみ対象
                                string text = rd.GetString(4);
                                // Sizes arrive as text like "524288 KB". Trimming K and B leaves a
                                // trailing space, which Convert.ToInt64 accepts. The KB total is
                                // later divided by 1048576 and rounded to one decimal, so 524288
                                // KB gives 0.5.
                                ret += Convert.ToInt64(text.TrimEnd('K', 'B'));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ToolResource.Log.WriteLine(System.Diagnostics.TraceLevel.Error,
                        RmtoolStr.LoggingWarningMessageFormatString, "RmDBSizeReaderUtil.GetDBSize", e.Message);
                    throw;
                }
                finally
                {
                    // Cancelling before closing the reader means Close does not read through any
                    // remaining results.
                    cmd.Cancel();
                    cmd = null;
                    if (rd != null)
                    {
                        rd.Close();
                        rd = null;
                    }
                    conn.Close();
                }

                //戻り値[GB]
                return (float)Math.Round((ret / 1048576.0), 1);
            }
        }
    }
}
