/*
 * Sets up the service's SQL Server access at start-up and tears it down at shutdown. When the
 * configured server is this machine, the DataBaseForService constructor first tries to get the SQL
 * Server instance's Windows service running. It then creates a set of DataBaseConnection objects,
 * retrying with growing waits until all of them open or a configured time budget runs out. Next it
 * binds DataBaseTableAdapter objects for the RM_ tables onto those connections, several adapters
 * to one connection, plus one connection and adapter per summary table listed in
 * RM_SummarySetting. DataBaseConnection wraps a SqlConnection that stays closed between uses and
 * holds at most one transaction, which any number of SqlDataAdapters can join. End closes the
 * adapters before the connections.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;
using System.Net;

namespace MireZa.Performance {
    public class DataBaseForService {
        //-----------------------------
        // メンバ変数
        //-----------------------------
        public readonly DataBaseConnection DataBaseConnectionServerGroup;
        public readonly DataBaseConnection DataBaseConnectionServer;
        public readonly DataBaseConnection DataBaseConnectionPfmInf;
        public readonly DataBaseConnection DataBaseConnectionPfmCollectTarget;
        public readonly DataBaseConnection DataBaseConnectionPfmData;
        public readonly DataBaseConnection DataBaseConnectionThreshold;
        public readonly DataBaseConnection DataBaseConnectionServiceSetting;
        public readonly DataBaseConnection DataBaseConnectionSummarySetting;
        public readonly DataBaseConnection DataBaseConnectionDBSize;
        /// <summary>
        /// Adapters built on the same DataBaseConnection share that object's single Transaction, so
        /// work enlisted through BeginTransaction on one of them is committed or rolled back
        /// together with the others.
        /// </summary>
        public readonly DataBaseTableAdapter ServerGroup;
        public readonly DataBaseTableAdapter Server;
        public readonly DataBaseTableAdapter PfmInf;
        public readonly DataBaseTableAdapter BuiltinPfmInf;
        public readonly DataBaseTableAdapter LinuxPfmInf;
        public readonly DataBaseTableAdapter CustomPfmInf;
        public readonly DataBaseTableAdapter PfmCollectTarget;
        public readonly DataBaseTableAdapter PfmData;
        public readonly DataBaseTableAdapter ThreTarget;
        public readonly DataBaseTableAdapter ThreMethod;
        public readonly DataBaseTableAdapter Thre;
        public readonly DataBaseTableAdapter ServiceSetting;
        public readonly DataBaseTableAdapter ConnectionSettingForServiceSetting;
        public readonly DataBaseTableAdapter ConnectionSettingForServerGroup;
        public readonly DataBaseTableAdapter ConnectionSettingForServer;

        public readonly DataBaseTableAdapter ConnectionForSummarySetting;
        /// <summary>
        /// Each value is a DataBaseTableAdapter with a connection of its own; Hashtable.Add throws
        /// on a repeated key, so two summary settings with the same interval make the constructor
        /// fail.
        /// </summary>
        public readonly IDictionary ConnectionForSummaryDataDic;//Keyは、要約テーブルの収集間隔

        public DataBaseForService() {
            try {
                ServiceRegistry.Service.WriteTrace("DataBaseForService.DataBaseForService", true);

                if (IsLocalDatabase(ServiceRegistry.DBSetting.ServerName)) {
                  // The status cannot be read where the instance is no service of this machine
                  // (Mono has no service manager); the connection attempts below report any error.
                  try {
                    // Makes at most five passes: it stops as soon as the service reports Running,
                    // starts it if Stopped, and waits up to 30 seconds for Running; start and wait
                    // failures are ignored, and the next pass reads the status again.
                    for (int i = 0; i < 5; i++) {
                        System.ServiceProcess.ServiceController sc =
                            new System.ServiceProcess.ServiceController("MSSQL$" + ServiceRegistry.DBSetting.InstanceName);

                        if (sc.Status == System.ServiceProcess.ServiceControllerStatus.Running) {
                            break;
                        }

                        if (sc.Status == System.ServiceProcess.ServiceControllerStatus.Stopped) {
                            try {
                                sc.Start();
                            } catch {
                            }
                        }
                        sc.Dispose();

                        try {
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                        } catch {
                        }
                    }
                  } catch {
                  }
                }

                // Retry state: iTimeWait is the next sleep in ms, iTimeSpan the remaining budget
                // in ms, iSleepTime stays 0 until after the first failure, and lastStartTime
                // throttles error reports to one per three minutes.
                int iTimeWait = 30 * 1000;
                int iTimeSpan = ServiceRegistry.DefaultData.DBServiceWaitTime;
                int iSleepTime = 0;
                DateTime lastStartTime = DateTime.Now;
                TimeSpan maxInterval = new TimeSpan(0, 3, 0);

                while (true) {
                    try {
                        // Each constructor opens and closes its connection, so any unreachable
                        // database throws here, and the whole set is created again on the next
                        // pass.
                        DataBaseConnectionServerGroup = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionServer = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionPfmInf = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionPfmCollectTarget = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionPfmData = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionThreshold = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionServiceSetting = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionSummarySetting = new DataBaseConnection(ServiceRegistry.DBSetting);
                        DataBaseConnectionDBSize = new DataBaseConnection(ServiceRegistry.DBSetting);
                        break;
                    }catch (Exception ex){
                        // Reports on the first failure, when more than three minutes have passed
                        // since the last report, and on the final failure. Failures in between are
                        // only retried.
                        if (iSleepTime == 0 || DateTime.Now - lastStartTime > maxInterval || iTimeSpan <= 0) {
                            ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "DataBaseConnection.DataBaseConnection", ex.Message, ex.StackTrace);
                            ServiceRegistry.Service.Notify(12, ex.Message + "\r\n" + ex.StackTrace, ServiceRegistry.DBSetting.ServerName, ServiceRegistry.DBSetting.InstanceName, ServiceRegistry.DBSetting.DataBaseName);


                            if (iSleepTime != 0) {
                                lastStartTime = DateTime.Now;
                            }
                            // Once the budget is used up the last connection error is rethrown,
                            // and construction fails.
                            if (iTimeSpan <= 0) {
                                throw;
                            }
                        }
                    }

                    // The sleep doubles each time and is capped by the remaining budget. Example
                    // with DBServiceWaitTime 300000: sleeps of 30s, 60s, 120s and 90s leave a
                    // budget of 0, then the wait is 0, and the next failure rethrows.
                    Thread.Sleep(iTimeWait);
                    iTimeSpan -= iTimeWait;
                    iSleepTime = iTimeWait * 2;
                    if (iTimeSpan <= iSleepTime) {
                        iTimeWait = iTimeSpan;
                    } else {
                        iTimeWait = iSleepTime;
                    }
                }

                //-----------------------------
                // 要約データテーブル制御情報初期化
                ConnectionForSummaryDataDic = new Hashtable();


                //-----------------------------
                // データベース接続設定初期化
                ServerGroup = new DataBaseTableAdapter(DataBaseConnectionServerGroup, "RM_ServerGroup");
                // Server and ServerGroup each share their connection with the matching
                // RM_ConnectionSetting adapter, declared below.
                Server = new DataBaseTableAdapter(DataBaseConnectionServer, "RM_Server");
                // The four performance-information tables share DataBaseConnectionPfmInf, and the
                // three threshold tables share DataBaseConnectionThreshold.
                PfmInf = new DataBaseTableAdapter(DataBaseConnectionPfmInf, "RM_PerformanceInformation");
                BuiltinPfmInf = new DataBaseTableAdapter(DataBaseConnectionPfmInf, "RM_BuiltinPerformanceInformation");
                LinuxPfmInf = new DataBaseTableAdapter(DataBaseConnectionPfmInf, "RM_LinuxPerformanceInformation");
                CustomPfmInf = new DataBaseTableAdapter(DataBaseConnectionPfmInf, "RM_CustomPerformanceInformation");
                PfmCollectTarget = new DataBaseTableAdapter(DataBaseConnectionPfmCollectTarget, "RM_PerformanceCollectTarget");
                PfmData = new DataBaseTableAdapter(DataBaseConnectionPfmData, "RM_PerformanceData");
                ThreTarget = new DataBaseTableAdapter(DataBaseConnectionThreshold, "RM_ThresholdTarget");
                ThreMethod = new DataBaseTableAdapter(DataBaseConnectionThreshold, "RM_ThresholdMethod");
                Thre = new DataBaseTableAdapter(DataBaseConnectionThreshold, "RM_Threshold");
                ServiceSetting = new DataBaseTableAdapter(DataBaseConnectionServiceSetting, "RM_ServiceSetting");
                ConnectionSettingForServiceSetting = new DataBaseTableAdapter(DataBaseConnectionServiceSetting, "RM_ConnectionSetting");
                ConnectionSettingForServerGroup = new DataBaseTableAdapter(DataBaseConnectionServerGroup, "RM_ConnectionSetting");
                ConnectionSettingForServer = new DataBaseTableAdapter(DataBaseConnectionServer, "RM_ConnectionSetting");
                


                ConnectionForSummarySetting = new DataBaseTableAdapter(DataBaseConnectionSummarySetting, "RM_SummarySetting");


                // The summary tables to open are only known at run time, from the
                // RM_SummarySetting rows.
                ArrayList summarySettingList = RmDBSummarySettingUtil.GetSummarySettingFromDB(ConnectionForSummarySetting);


                foreach (SummarySetting summarySetting in summarySettingList) {
                    DataBaseConnection summaryDataBaseConnection = null;
                    try {
                        // Unlike the main connections, a summary connection has no retry: one
                        // failure is reported and aborts the constructor.
                        summaryDataBaseConnection = new DataBaseConnection(ServiceRegistry.DBSetting);
                    } catch (Exception ex) {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "DataBaseConnection.DataBaseConnection", ex.Message, ex.StackTrace);
                        ServiceRegistry.Service.Notify(12, ex.Message + "\r\n" + ex.StackTrace, ServiceRegistry.DBSetting.ServerName, ServiceRegistry.DBSetting.InstanceName, ServiceRegistry.DBSetting.DataBaseName);


                        throw;
                    }

                    DataBaseTableAdapter summaryDataTableAdapter = new DataBaseTableAdapter(summaryDataBaseConnection, summarySetting.TableName);

                    ConnectionForSummaryDataDic.Add(summarySetting.SummaryInterval, summaryDataTableAdapter);
                }
            } finally {
                ServiceRegistry.Service.WriteTrace("DataBaseForService.DataBaseForService", false);
            }
        }
        /// <summary>
        /// DB接続プロパティの設定をチェックし、ローカルのDB機へ接続を行うかどうか判断する
        /// </summary>
        /// <param name="serverName">Server設定</param>
        /// <returns>ローカルのDBサーバリソースへ接続する場合は、trueを返す.それ以外はfalseを返す</returns>
        private bool IsLocalDatabase(string serverName) {

            //=======================================
            //１、接続先が問答無用で自機の場合にはローカルと判定する。
            //=======================================
            switch (serverName) {
                // Names that always mean this machine, so no address lookup is needed.
                case "localhost":
                case ".":
                case "(local)":
                    //ローカル機への接続
                    return true;
            }


            //=======================================
            //２、IPアドレスやコンピュータ名等による比較の結果
            //=======================================
            string LocalIPv4Address = System.Environment.MachineName;

            // IPAddress.Parse throws for anything that is not an address literal (a host name, or
            // null), which sends control to the catch below for a name comparison.
            try {

                //-----------------------------
                //１、IPアドレスをすべて列挙する
                //-----------------------------

                //接続先のサーバ名がIPアドレスの形式とし、パースを試みる
                IPAddress serverIP = IPAddress.Parse(serverName);


                if (IPAddress.IsLoopback(serverIP)) {
                    //ループバックアドレスならOK
                    return true;
                }


                //HostEntryの取得
                IPAddress[] myipaddrs = null;

                try {
                    // Despite its name, LocalIPv4Address holds the machine name; the lookup
                    // returns every address registered for that name.
                    myipaddrs = Dns.GetHostEntry(LocalIPv4Address).AddressList;
                } catch (Exception exHostEntry) {
                    // A lookup failure is only logged; the method then returns false for an
                    // address that is not loopback.
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Get ip address failure by host name. Detail : {0}", exHostEntry.Message);
                }

                if (myipaddrs != null) {
                    foreach (IPAddress ip in myipaddrs) {
                        //接続先サーバと一致ならローカル
                        if (ip.ToString().Equals(serverName)) {
                            return true;
                        }
                    }
                }
            } catch {
                // The server name is compared with the machine name ignoring case; a null
                // serverName never matches and gives false.
                if (string.Equals(LocalIPv4Address, serverName, StringComparison.CurrentCultureIgnoreCase)) {
                    //使用DBコンピュータ名と自機のホスト名との比較
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ends every adapter before any connection. Each summary adapter is closed before the
        /// connection it exposes as _DataBase.
        /// </summary>
        public void End() {
            try {
                ServiceRegistry.Service.WriteTrace("DataBaseForService.End", true);

                ServiceSetting.End();
                Thre.End();
                ThreMethod.End();
                ThreTarget.End();
                PfmData.End();
                PfmCollectTarget.End();
                CustomPfmInf.End();
                LinuxPfmInf.End();
                BuiltinPfmInf.End();
                PfmInf.End();
                Server.End();
                ServerGroup.End();
                ConnectionSettingForServer.End();
                ConnectionSettingForServerGroup.End();
                ConnectionSettingForServiceSetting.End();
                ConnectionForSummarySetting.End();

                DataBaseConnectionServerGroup.End();
                DataBaseConnectionServer.End();
                DataBaseConnectionPfmInf.End();
                DataBaseConnectionPfmCollectTarget.End();
                DataBaseConnectionPfmData.End();
                DataBaseConnectionThreshold.End();
                DataBaseConnectionServiceSetting.End();
                DataBaseConnectionSummarySetting.End();
                DataBaseConnectionDBSize.End();


                foreach (DataBaseTableAdapter summaryDataDataBaseTableAdapter in ConnectionForSummaryDataDic.Values) {
                    summaryDataDataBaseTableAdapter.End();
                    summaryDataDataBaseTableAdapter._DataBase.End();
                }

            } finally {
                ServiceRegistry.Service.WriteTrace("DataBaseForService.End", false);
            }
        }
    }

    /// <summary>
    /// Wraps one SqlConnection to the configured database. The connection is opened only for the
    /// duration of a use or a transaction, and the object holds at most one transaction at a time.
    /// </summary>
    public class DataBaseConnection {
        public SqlConnection Connection;
        public readonly String ServerName;
        public readonly String InstanceName;
        public readonly String DataBaseName;

        /// <summary>
        /// Null when no transaction is active; TranDataAdaptList is set and cleared together with
        /// it.
        /// </summary>
        public SqlTransaction Transaction;
        public ArrayList TranDataAdaptList;

        private DataBaseConnection() {
        }
        public DataBaseConnection(DataBaseSetting dbSetting) {
            try {
                ServerName = dbSetting.ServerName;
                InstanceName = dbSetting.InstanceName;
                DataBaseName = dbSetting.DataBaseName;

                // Example: server ".", instance "SQLEXPRESS" and database "RM" give
                // "server=.\SQLEXPRESS;database=RM;" followed by the option string.
                Connection = new SqlConnection(String.Format("server={0}\\{1};database={2};{3}",
                    ServerName, InstanceName, DataBaseName, dbSetting.ConnectOptionString));

                // The open-then-close test makes the constructor throw for an unreachable
                // database, which is what the caller's retry loop depends on. The connection is
                // left closed.
                Connection.Open();
                Connection.Close();
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Runs only if End did not already null out Connection; a disposal error is logged, not
        /// thrown.
        /// </summary>
        ~DataBaseConnection() {
            if (Connection != null) {
                try {
                    try {
                        Connection.Dispose();
                    } catch (Exception ex) {
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "DataBaseConnection.~DataBaseConnection", ex.Message, ex.StackTrace);
                    }
                } finally {
                    Connection = null;
                }
            }
        }

        public void Open() {
            try {
                // Opens only from Closed; in any other state the call leaves the connection as it
                // is.
                if (Connection.State == System.Data.ConnectionState.Closed) {
                    Connection.Open();
                }
            } catch (SqlException sqlEx) {
                // CheckSqlException always ends by throwing, so the SqlException reaches the
                // caller after the notification.
                CheckSqlException(12, sqlEx, null, ServerName, InstanceName, DataBaseName);
                throw;
            } catch (Exception ex) {
                ServiceRegistry.Service.Notify(12, ex.Message + "\r\n" + ex.StackTrace, ServerName, InstanceName, DataBaseName);
                throw;
            }
        }

        public void Close() {
            try {
                // Closes only from Open, so calling it on a closed connection is harmless.
                if (Connection.State == System.Data.ConnectionState.Open) {
                    Connection.Close();
                }
            } catch (SqlException sqlEx) {
                CheckSqlException(12, sqlEx, null, ServerName, InstanceName, DataBaseName);
                throw;
            } catch (Exception ex) {
                ServiceRegistry.Service.Notify(12, ex.Message + "\r\n" + ex.StackTrace, ServerName, InstanceName, DataBaseName);
                throw;
            }
        }

        public void End() {
            try {
                ServiceRegistry.Service.WriteTrace("DataBaseConnection.End", true);

                if (Connection != null) {
                    Connection.Dispose();
                }
                Connection = null;
            } catch (Exception ex) {
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "DataBaseConnection.End", ex.Message, ex.StackTrace);
                // Reports error 24 and rethrows, so the caller's End stops at the first connection
                // that fails to dispose.
                ServiceRegistry.Service.Notify(24, ex.Message + "\r\n" + ex.StackTrace);
                throw;
            } finally {
                ServiceRegistry.Service.WriteTrace("DataBaseConnection.End", false);
            }
        }

        /// <summary>
        /// The first call opens the connection and starts the transaction; later calls before a
        /// commit or rollback reuse it. Each call records the adapter and points all of its
        /// non-null commands at the shared transaction.
        /// </summary>
        public void BeginTransaction(SqlDataAdapter dataAdapter) {
            lock (this) {
                if (Transaction == null) {
                    TranDataAdaptList = new ArrayList();

                    Open();
                    Transaction = Connection.BeginTransaction();
                }

                TranDataAdaptList.Add(dataAdapter);

                if (dataAdapter.SelectCommand != null) {
                    dataAdapter.SelectCommand.Transaction = Transaction;
                }
                if (dataAdapter.DeleteCommand != null) {
                    dataAdapter.DeleteCommand.Transaction = Transaction;
                }
                if (dataAdapter.UpdateCommand != null) {
                    dataAdapter.UpdateCommand.Transaction = Transaction;
                }
                if (dataAdapter.InsertCommand != null) {
                    dataAdapter.InsertCommand.Transaction = Transaction;
                }
            }
        }

        /// <summary>
        /// Does nothing without an active transaction. A failing rollback is ignored, but the
        /// connection is still closed and every adapter detached.
        /// </summary>
        public void RollbackTransaction() {
            lock (this) {
                if (Transaction == null) {
                    return;
                }

                try {
                    Transaction.Rollback();
                } catch {
                }

                this.Close();

                ClearTransaction();
            }
        }

        public void CommitTransaction() {
            lock (this) {
                if (Transaction == null) {
                    return;
                }

                // Whether the commit succeeds or fails, the finally block closes the connection
                // and detaches every enlisted adapter, so the next BeginTransaction starts fresh.
                try {
                    try {
                        Transaction.Commit();
                    } catch (SqlException sqlEx) {
                        // On a SqlException the transaction is rolled back, then CheckSqlException
                        // reports error 13 and rethrows.
                        Transaction.Rollback();

                        CheckSqlException(13, sqlEx, null);
                    } catch (Exception ex) {
                        Transaction.Rollback();

                        ServiceRegistry.Service.Notify(13, ex.Message + "\r\n" + ex.StackTrace);
                        throw;
                    }
                } finally {
                    this.Close();

                    ClearTransaction();
                }
            }
        }

        /// <summary>
        /// Clears the Transaction property on each command of every enlisted adapter, so later use
        /// of those adapters runs outside any transaction. Callers only reach it while a
        /// transaction exists, so the list is not null.
        /// </summary>
        private void ClearTransaction() {
            Transaction = null;
            foreach (SqlDataAdapter dataAdapter in TranDataAdaptList) {
                if (dataAdapter.DeleteCommand != null) {
                    dataAdapter.DeleteCommand.Transaction = null;
                }
                if (dataAdapter.InsertCommand != null) {
                    dataAdapter.InsertCommand.Transaction = null;
                }
                if (dataAdapter.UpdateCommand != null) {
                    dataAdapter.UpdateCommand.Transaction = null;
                }
                if (dataAdapter.SelectCommand != null) {
                    dataAdapter.SelectCommand.Transaction = null;
                }
            }
            TranDataAdaptList = null;
        }

        /// <summary>
        /// Sends the message, the command text (empty when null), the severity class and the stack
        /// trace to Notify, together with the values passed in.
        /// </summary>
        private static void CheckSqlException(int errno, SqlException sqlEx, string command_str, params object[] values) {
            string cmdStrTxt = "";
            if (command_str != null) {
                cmdStrTxt = command_str;
            }
            ServiceRegistry.Service.Notify(errno, sqlEx.Message + "\r\n"
                                                            + cmdStrTxt + "\r\n"
                                                            + RmServer.SeriousLevel + ":" + sqlEx.Class.ToString() + "\r\n" + sqlEx.StackTrace,
                                                                          values);
            // SqlException.Class is SQL Server's severity level. At or above the configured
            // threshold, AbortEndDelegate is invoked asynchronously, so the throw below is not
            // delayed.
            if (sqlEx.Class >= ServiceRegistry.DBSetting.ServiceStopSqlSeverityLevel) {
                ServiceRegistry.Service.AbortEndDelegate.BeginInvoke(sqlEx, null, null);
            }
            throw sqlEx;
        }
    }
}
