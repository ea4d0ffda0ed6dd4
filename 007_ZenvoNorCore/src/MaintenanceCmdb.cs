/*
 * Runs a long-lived maintenance loop over the CMDB maintenance database on the calling thread.
 * Invoke is the thread body: when the instance was built with notCore set, it first rewrites
 * policy wording and then registers standard policy templates, in that order. After that it
 * repeats a cycle without end: it logs machine and process statistics, checks general parameters,
 * purges access history, runs a periodic database diagnosis, trims management log and event
 * history, then sleeps. Settings are read from the general-parameter table on every cycle and from
 * the registry once at construction. Fields keep the last run times, the previous memory sample
 * and the previous diagnosis result from one cycle to the next.
 */
namespace ZenvoNor.Core
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Xml.Serialization;
    using Microsoft.Win32;
    using SystemProvisioning;
    using ZenvoNor;
    using ZenvoNor.ConfigurationManagement;
    using ZenvoNor.ConfigurationManagement.Dao;
    using ZenvoNor.DataAccess;
    using ZenvoNor.Model;
    using GeneralParameter = ZenvoNor.ConfigurationManagement.Dao.GeneralParameter;
    using Policy = ZenvoNor.DataAccess.Policy;
    using ManagementLogHistory = ZenvoNor.ConfigurationManagement.Dao.ManagementLogHistory;
    using EventHistory = ZenvoNor.ConfigurationManagement.Dao.EventHistory;
    using MachineAccessHistory = ZenvoNor.ConfigurationManagement.Dao.MachineAccessHistory;
    using PolicySetting = ZenvoNor.Model.PolicySetting;

    /// <summary>
    /// The private methods here are called only from the constructor and the Invoke loop, so the
    /// fields below are touched by a single thread and have no locking.
    /// </summary>
    public class MaintenanceCmdb : ScheduleThreadBase
    {
        /// <summary>
        /// Fallback for limitLogCount when the registry value cannot be read. It caps both history
        /// maxima only in the day-based branch of GetMaxHistoryCount.
        /// </summary>
        private const int DEFAULT_LOGCOUNT_LIMIT = 100000;

        /// <summary>
        /// General-parameter key holding the diagnosis period in hours. getDiagnoseInterval reads
        /// it, and a value of 0 turns diagnosis off.
        /// </summary>
        private const string diagnoseIntervalKey = "CmdbDiagnoseInterval";

        private const int defaultDiagnoseInterval = 24;
        // CMDB Diagnose

        private const string diagnoseToOSEventLog = "CmdbDiagnoseToOSEventLog";

        /// <summary>
        /// General-parameter key holding the hours between access-history purges. A value of 0
        /// makes doCMDBdeleteCharged skip the purge.
        /// </summary>
        private const string deleteChargedIntervalKey = "CmdbDeleteChargedInterval";
        private const int defaultDeleteChargedInterval = 24;
        /// <summary>
        /// Age in days passed to the Auto-mode deletes. getDeleteChargedInterval overwrites it
        /// whenever it finds deleteAutoChargeDayKey, and puts back 90 only when the stored value is
        /// negative.
        /// </summary>
        private int deleteDays = 90;

        /// <summary>
        /// Its value is compared in lower case with "manual" and "disabled". Any other value
        /// selects Auto.
        /// </summary>
        public const string UseModeOfAccessHistoryToChargeKey = "CmdbUseModeOfAccessHistoryToCharge";
        private const string deleteAutoChargeDayKey = "CmdbAutoDeleteChargeDay";

        /// <summary>
        /// Chooses which deletes doCMDBdeleteCharged runs. Auto deletes by age and then deletes
        /// charged rows, Manual deletes only charged rows, and disabled deletes unavailable and old
        /// rows instead.
        /// </summary>
        private enum useMode
        {
            Auto = 0,
            Manual = 1,
            disabled = 2
        }

        // 基盤サーバ判定
        private bool notCore = false;

        /// <summary>
        /// Ceiling on the day-based history maxima, read from the registry once in the constructor.
        /// </summary>
        private int limitLogCount;

        #region ** SystemInformation diagnose **

        /// <summary>
        /// システム情報取得用パフォーマンスカウンタの初期化済みフラグ
        /// </summary>
        private bool init_performance_counter;

        /// <summary>
        /// Created on the first checkSystemInformation call. They stay null when either counter
        /// category is missing or creation throws, and then sampling is skipped on every later
        /// cycle.
        /// </summary>
        private PerformanceCounter pcCpu;
        private PerformanceCounter pcMem;

        /// <summary>
        /// Process memory figures from the previous cycle, used to log the change since then. They
        /// start at zero, so on the first cycle each logged change equals the full value.
        /// </summary>
        private long workingSet64;
        private long peakWorkingSet64;
        private long virtualMemorySize64;
        private long peakVirtualMemorySize64;
        private long privateMemorySize64;
        #endregion

        #region ** DBDiagnose **
        /// <summary>
        /// UTC time the last diagnosis started. It starts at DateTime.MinValue, which falls outside
        /// the one-year window in checkCMDBDiagnose, so the first cycle always runs a diagnosis.
        /// </summary>
        private DateTime checkDateTime;
        /// <summary>
        /// Holds the last diagnosis result, which is passed into the next Diagnose call.
        /// </summary>
        private DiagnoseResult diagnoseResultOfMaintenance;
        /// <summary>
        /// Set by getDeleteChargedInterval on each cycle where the mode key exists. If the key is
        /// absent, the mode from earlier cycles remains, starting with Auto.
        /// </summary>
        private useMode useModeOfAccessHistoryToCharge = useMode.Auto;
        /// <summary>
        /// UTC time of the last successful access-history purge. It is assigned only after a
        /// commit, so a failed purge is tried again on the next cycle.
        /// </summary>
        private DateTime deleteChargedDateTime;
        #endregion

        /// <summary>
        /// The registry limit is read only here, so a new value takes effect only in a new
        /// instance.
        /// </summary>
        public MaintenanceCmdb(bool notCore)
        {   // モニタリング実施間隔
            // These inherited fields give the setting key and the 20-minute fallback used for the
            // loop interval, and the log file name.
            intervalKey = "MaintenanceCmdbIntervalKey";
            intervalDafaultMinute = 20;
            logFileName = "MaintenanceCmdb";
            this.notCore = notCore;
            getLimitLogCount();
        }

        /// <summary>
        /// Reads MaintenanceLogLimit from the registry into limitLogCount. Any failure leaves the
        /// default of 100000.
        /// </summary>
        private void getLimitLogCount()
        {
            try
            {
                using (RegistryKey baseRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\PVM\base"))
                {
                    // If the subkey is missing, OpenSubKey returns null and GetValue throws. If
                    // the stored value is not a DWORD, the int cast throws. Both cases fall
                    // through to the catch below.
                    this.limitLogCount = (int)baseRegistryKey.GetValue("MaintenanceLogLimit", MaintenanceCmdb.DEFAULT_LOGCOUNT_LIMIT);
                }
            }
            catch
            {
                this.limitLogCount = MaintenanceCmdb.DEFAULT_LOGCOUNT_LIMIT;
            }
        }

        #region スレッド処理実質エントリ

        /// <summary>
        /// スレッド処理メイン
        /// </summary>
        public void Invoke()
        {
            /// 処理開始トレース
            Logger(DLevel.INFO, "start maintenanceCmdb thread");

            // Any exception that reaches this outer try ends the loop for good, so each step
            // inside the loop catches its own errors.
            try
            {
                #region//// 処理開始 ////
                // Runs once per Invoke, before the first cycle. The wording rewrite must finish
                // before templates are registered, so registration sees the replaced names.
                if (this.notCore)
                {
                    // polycy差し替え前に語句の差し替えは行なってはならない（予約語コールやファイル名が変わっている可能性がある）
                    ReplacePolicyWord();

                    // 定型ポリシーのDB登録（テンプレートの登録）
                    InitializeStandardPolicies();
                }
                // One cycle per pass: statistics first, then parameter checks, then the
                // access-history purge, then the diagnosis, then history trimming. Each of these
                // methods catches its own exceptions, so one failing step does not stop the steps
                // after it.
                while (true)
                {
                    checkSystemInformation();
                    checkProcessInfomation();
                    checkGeneralParameter();
                    doCMDBdeleteCharged();
                    checkCMDBDiagnose();

                    /// DB メンテ動作
                    try
                    {
                        try
                        {
                            // Defaults that GetMaxHistoryCount keeps whenever it returns early.
                            // The counts start at 0, so a failed count read can never trigger
                            // trimming.
                            int logHistoryMax = 50000;
                            int eventHistoryMax = 16000;
                            int logCount = 0;
                            int eventCount = 0;

                            // CMDB 履歴救済動作
                            // 管理ログ情報、イベント履歴情報のログ数を取得する
                            GetCurrentHistoryCount(ref logCount, ref eventCount);

                            // ログの最大保持数を取得する
                            GetMaxHistoryCount(ref logHistoryMax, ref eventHistoryMax, logCount, eventCount);

                            Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "LogHistoryMax = {0}  EventHistoryMax = {1}", logHistoryMax.ToString(), eventHistoryMax.ToString()));

                            // 登録数が5%オーバー
                            if (logCount > (double)logHistoryMax * 1.05 || eventCount > (double)eventHistoryMax * 1.05)
                            {
                                // Reached only when a count is more than 5% over its maximum. For
                                // example, with logHistoryMax at 50000 a log count of 52501
                                // triggers trimming and 52500 does not.
                                Logger(DLevel.INFO, "======= MaintenanceHistory start");

                                DateTime utc1 = DateTime.UtcNow;
                                // Both maxima are passed to MaintenanceHistory, which returns a
                                // deletion count. The UTC stamps around the call only time it for
                                // the log line.
                                int deleteCount = ManagementLog.MaintenanceHistory(logHistoryMax, eventHistoryMax);
                                DateTime utc2 = DateTime.UtcNow;
                                TimeSpan span = utc2.Subtract(utc1);
                                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "Delete History :{0}  time:{1}[mSec]", deleteCount, span.TotalMilliseconds.ToString(CultureInfo.CurrentCulture)));
                            }
                        }
                        catch (Exception e)
                        {
                            // A trimming failure is logged at warning level and the loop goes on
                            // to the sleep below.
                            Logger(DLevel.WARNING, "DB maintenance error..." + e.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger(DLevel.CRITICAL, string.Format(CultureInfo.CurrentCulture, "maintenanceCmdb Exception?:{0}", ex.GetType().Name));
                        LoggerOfException(ex);
                    }

                    // モニタリング間隔
                    int minute = GetInterval();
                    Logger(DLevel.DEVELOP, " sleep...(" + minute.ToString() + "[min])");
                    // Converts minutes to milliseconds for Thread.Sleep, so 20 minutes becomes
                    // 1,200,000 ms. An abort raised during this wait is caught by the
                    // ThreadAbortException handler.
                    Thread.Sleep(minute * 60 * 1000);
                }
                #endregion////////////////
            }
            catch (ThreadAbortException)
            {
                /// デバッグトレース
                Logger(DLevel.INFO, "maintenanceCmdb ThreadAbort");
                // ログファイルの出力
                pcCpu = null;
                pcMem = null;
                // The loop never ends on its own, so the log is closed here. ResetAbort then
                // cancels the abort, and Invoke returns normally instead of rethrowing.
                LoggerClose();
                /// スレッド中止例外を直ちにキャッチしてアボート完了とする
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                // An unexpected exception ends the maintenance loop. It is logged and the log is
                // closed, and nothing here restarts the loop.
                Logger(DLevel.CRITICAL, string.Format(CultureInfo.CurrentCulture, "maintenanceCmdb Exception!:{0}", e.GetType().Name));
                LoggerOfException(e);
                LoggerClose();
            }
        }
        #endregion

        /// <summary>
        /// Writes the current row counts of management log history and event history into the
        /// caller's variables, and times each count for the developer log.
        /// </summary>
        private void GetCurrentHistoryCount(ref int logCount, ref int eventCount)
        {
            try
            {
                DateTime utc1;
                DateTime utc2;

                // 管理ログ情報のログ数
                TimeSpan spanLog;
                TimeSpan spanEvent;

                // Both counts are read in one transaction. If the second read throws, logCount
                // already holds its value and eventCount keeps the caller's value.
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    ManagementLogHistory daoLog = transaction.GetDao<ManagementLogHistory>();
                    utc1 = DateTime.UtcNow;
                    logCount = daoLog.GetCount();
                    utc2 = DateTime.UtcNow;
                    spanLog = utc2.Subtract(utc1);

                    // ログ情報のイベント履歴情報のログ数
                    EventHistory daoEvent = transaction.GetDao<EventHistory>();
                    utc1 = DateTime.UtcNow;
                    eventCount = daoEvent.GetCount();
                    utc2 = DateTime.UtcNow;
                    spanEvent = utc2.Subtract(utc1);
                }
                Logger(DLevel.DEVELOP, string.Format(CultureInfo.CurrentCulture, "logHistory = {0} ({1}msec)  eventHistory = {2} ({3}msec)", logCount, spanLog.TotalMilliseconds.ToString(), eventCount, spanEvent.TotalMilliseconds.ToString()));
            }
            catch (Exception e)
            {
                // A failure is only logged. The caller then compares whatever counts were
                // assigned.
                Logger(DLevel.WARNING, "logHistory or eventHistory GetCount Exception!");
                LoggerOfException(e);
            }
        }

        /// <summary>
        /// Computes how many management log and event history rows to keep from ULogSize (a maximum
        /// row count) and ULogDay (days to keep). When a parameter is missing or is 0, the caller's
        /// defaults stay in place.
        /// </summary>
        private void GetMaxHistoryCount(ref int logMax, ref int eventMax, int logCount, int eventCount)
        {
            try
            {
                // 基盤から取得した場合に備えてトランザクション操作とする
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    // The parameters are read through a transaction from the maintenance database.
                    GeneralParameter generalParameter = transaction.GetDao<GeneralParameter>();
                    int ULogSize;
                    int? ULogDay;

                    //ULogSize「最大保持数」を取得する
                    Model.GeneralParameter param = generalParameter.Read("ULogSize");
                    if (param == null)
                    {
                        // A missing ULogSize returns at once and keeps 50000 and 16000.
                        return;
                    }

                    // 読み込んだデータが数値でなかった場合、数値型への変換でエラーが発生する
                    ULogSize = Convert.ToInt32(param.Value, CultureInfo.CurrentCulture);

                    //ULogDay「保持日数]を取得する
                    param = generalParameter.Read("ULogDay");
                    if (param == null)
                    {
                        return;
                    }

                    // 読み込んだデータが数値でなかった場合、数値型への変換でエラーが発生する
                    ULogDay = Convert.ToInt32(param.Value, CultureInfo.CurrentCulture);

                    // Size-only mode: ULogSize is set and ULogDay is 0. The limitLogCount cap is
                    // not applied on this path.
                    if (ULogSize != 0 && ULogDay == 0)
                    {   //最大保持数の値が設定されているが、保持日数が0の場合は次のように計算する
                        if (ULogSize < 100)
                        {
                            ULogSize = 100;
                        }

                        // Events get one third of the log maximum. For example, ULogSize 30000
                        // gives eventMax 10000. A ULogSize of 50 is first raised to 100, which
                        // gives 33.
                        eventMax = ULogSize / 3; // 履歴情報Maxの値
                        logMax = ULogSize; // 管理ログMaxの値
                        return;
                    }
                    else if (ULogDay == 0)
                    {   // 保持日数0の場合は計算しない(=デフォルト値)
                        // Both parameters are zero, so the defaults stay.
                        return;
                    }

                    //最大保持数の値が設定されていて、保持日数が0でない場合は次のように計算する
                    if (ULogDay > 180)
                    {
                        // Retention is capped at 180 days, so for example a setting of 365 counts
                        // rows older than 180 days.
                        ULogDay = 180;
                    }

                    /// 過去日以前の件数を取得
                    ManagementLogHistory daoLog = transaction.GetDao<ManagementLogHistory>();
                    EventHistory daoEvent = transaction.GetDao<EventHistory>();
                    // GetPastCount is given the day count, and the rows it reports are the part of
                    // each total to be removed.
                    int overLogCount = daoLog.GetPastCount((int)ULogDay);
                    int overEventCount = daoEvent.GetPastCount((int)ULogDay);

                    // Example: logCount 60000 and overLogCount 20000 give logMax 40000. Invoke
                    // then trims, because 60000 is greater than 40000 × 1.05 = 42000.
                    Logger(DLevel.DEVELOP, string.Format(CultureInfo.CurrentCulture, "ULogDay = {0}  overLogCount = {1}  overEventCount = {2}", ((int)ULogDay).ToString(), overLogCount.ToString(), overEventCount.ToString()));

                    // 面倒見ればいい数
                    logMax = logCount - overLogCount;
                    eventMax = eventCount - overEventCount;

                    // When a size limit is also set, the smaller limit wins. With logMax 40000 and
                    // ULogSize 30000, logMax becomes 30000.
                    if (ULogSize != 0)
                    {   // 保持数も有効かもしれないので小さい方にあわせる
                        if (logMax >= ULogSize)
                        {
                            logMax = ULogSize;
                        }

                        if (eventMax >= ULogSize)
                        {
                            eventMax = ULogSize;
                        }
                    }

                    // リミットをオーバーしたら
                    if (logMax > this.limitLogCount)
                    {
                        // Final cap from the registry, 100000 unless configured otherwise.
                        logMax = this.limitLogCount;
                    }

                    if (eventMax > this.limitLogCount)
                    {
                        eventMax = this.limitLogCount;
                    }
                }
            }
            catch (Exception e)
            {
                // A non-numeric parameter makes Convert.ToInt32 throw and ends up here. Both
                // maxima are then reset to the defaults, even if they were partly computed.
                Logger(DLevel.ERROR, "GetMaxHistoryCount Exception! : " + e.Message);
                logMax = 50000;
                eventMax = 16000;
            }
        }

        /// <summary>定型ポリシーの文言を指定された文言に差し替えを行う。</summary>
        private static void ReplacePolicyWord()
        {
            // For each replacement file it builds a map from old words to new words and applies it
            // to event descriptions, action descriptions and action templates. A deserialization
            // or file-open failure stops all remaining files.
            try
            {
                XmlSerializer xmls = new XmlSerializer(typeof(ArraysOfPolicyXml));
                // GetPolicyTemplateFileInfo returns the matching replacement files; each one is
                // processed on its own.
                FileInfo[] policyFiles = PolicyUtility.GetPolicyTemplateFileInfo("StandardPolicy_ReplaceWord.xml");

                foreach (FileInfo file in policyFiles)
                {
                    JobListener.Logger(DLevel.ERROR, "reading " + file.Name + "...");
                    ArraysOfPolicyXml arraysOpxml;
                    // FileMode.Open throws if the file has gone since it was listed. The stream is
                    // closed before any database work starts.
                    using (FileStream fs = new FileStream(file.FullName, FileMode.Open))
                    {
                        arraysOpxml = (ArraysOfPolicyXml)xmls.Deserialize(fs);
                    }

                    ReplaceWordXml[] RWorderInfo = arraysOpxml.ReplaceWordXml;

                    // 置換対象の文字列を格納
                    Dictionary<string, string> ReplaceWordDictionary = new Dictionary<string, string>();
                    // When a Before word appears more than once, the first After value is kept and
                    // later ones are only logged.
                    foreach (ReplaceWordXml aryWord in RWorderInfo)
                    {
                        if (ReplaceWordDictionary.ContainsKey(aryWord.Before))
                        {
                            JobListener.Logger(DLevel.WARNING, "Same ReplaceWord is defined in XML. [" + aryWord.Before + "]");
                        }
                        else
                        {
                            ReplaceWordDictionary.Add(aryWord.Before, aryWord.After);
                        }
                    }
                    JobListener.Logger(DLevel.DEVELOP, ReplaceWordDictionary.Count.ToString() + " words that should be replaced are defined in Xml.");

                    // A failure during the database updates ends the work for this file only. The
                    // next file is still processed.
                    try
                    {
                        // EVENT名・ACTION名・テンプレート名のうち置換語句が存在するものを置き換える
                        foreach (Model.Policy policy in Policy.Enumerate())
                        {
                            // 1. EVENT名（Description）を置き換える
                            Dictionary<PolicySetting, PolicyActionOrder[]> settings = Policy.EnumerateOrder(policy);
                            foreach (KeyValuePair<PolicySetting, PolicyActionOrder[]> pair in settings)
                            {
                                // Lookup matches the whole description exactly. A description that
                                // only contains a listed word is left unchanged.
                                if (ReplaceWordDictionary.ContainsKey(pair.Key.Description))
                                {
                                    string word = pair.Key.Description;
                                    string WordAfterReplace = ReplaceWordDictionary[pair.Key.Description];
                                    pair.Key.Description = WordAfterReplace;
                                    Policy.UpdateOrder(pair.Key, pair.Value);
                                    JobListener.Logger(DLevel.INFO, "EvemtName of [" + policy.Name + "] was replaced from [" + word + "] to [" + WordAfterReplace + "].");
                                }

                                // 2. ACTION名（Description）を置き換える
                                List<PolicyActionOrder> newPAorderList = new List<PolicyActionOrder>();
                                // The list collects every order, replaced or not, because
                                // UpdateOrder receives the complete array for the setting.
                                int replacedActionCount = 0;
                                foreach (PolicyActionOrder PAorder in pair.Value)
                                {
                                    if (ReplaceWordDictionary.ContainsKey(PAorder.PolicyAction.Description))
                                    {
                                        PAorder.PolicyAction.Description = ReplaceWordDictionary[PAorder.PolicyAction.Description];
                                        replacedActionCount++;
                                    }

                                    newPAorderList.Add(PAorder);
                                }
                                // The update is written only when at least one action description
                                // changed.
                                if (replacedActionCount > 0)
                                {
                                    Policy.UpdateOrder(pair.Key, newPAorderList.ToArray());
                                    // pair.Key.Description may already hold the replaced event
                                    // name from step 1, so this log shows the new name.
                                    JobListener.Logger(DLevel.INFO, "ActionName of Policy:[" + policy.Name + "] Event:[" + pair.Key.Description + "] was replaced. (" + replacedActionCount.ToString() + ") action(s)");
                                }
                            }
                        }

                        // 3. テンプレート名（Description）を置き換える（置換後の名前が既に存在する場合、古いテンプレートを削除する）
                        PolicyActionOrder[] tmpOrders = Policy.EnumerateTemplateOrder();
                        // Each template whose description is a listed word is either renamed or,
                        // when its new name is already used, deleted.
                        foreach (PolicyActionOrder tmpOrder in tmpOrders)
                        {
                            if (ReplaceWordDictionary.ContainsKey(tmpOrder.PolicyAction.Description))
                            {
                                string word = tmpOrder.PolicyAction.Description;
                                string WordAfterReplace = ReplaceWordDictionary[tmpOrder.PolicyAction.Description];
                                tmpOrder.PolicyAction.Description = WordAfterReplace;

                                // Uniqueness is checked after the rename. If another template
                                // already has the new name, this old template is deleted instead
                                // of duplicated.
                                if (Policy.IsUnique(tmpOrder.PolicyAction) == false)
                                {
                                    JobListener.Logger(DLevel.INFO, "Old template [" + word + "] is deleted.");
                                    Policy.DeleteTemplateOrder(tmpOrder);
                                }
                                else
                                {
                                    JobListener.Logger(DLevel.INFO, "TemplateName is changed from [" + word + "] to [" + WordAfterReplace + "].");
                                    Policy.UpdateTemplateOrder(tmpOrder);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        JobListener.Logger(DLevel.WARNING, string.Format(CultureInfo.CurrentCulture, "Exception in Replace words:{0}", e.GetType().Name));
                    }
                }
            }
            catch (Exception ex)
            {
                JobListener.LoggerOfException(ex);
            }
        }

        /// <summary>
        /// Registers standard action templates and policy templates that are not yet in the
        /// database. A failure on one template is logged and the remaining templates are still
        /// attempted.
        /// </summary>
        private static void InitializeStandardPolicies()
        {
            try
            {
                // Policy名の登録リスト
                List<string> PolicyNameList = new List<string>();

                // Policy名の取得
                foreach (Model.Policy policy in Policy.Enumerate())
                {
                    // Collects the existing policy names without duplicates. Policy templates
                    // whose file name is in this list are skipped later.
                    if (PolicyNameList.Contains(policy.Name) == false)
                    {
                        PolicyNameList.Add(policy.Name);
                    }
                }

                // ===== 予めPolicy Action Template をDB登録 =====
                PolicyActionOrderXml[] paoXmlList = PolicyUtility.GetActionTemplate();
                {
                    // 存在チェックは内包しているので予め（必ず）定型アクションが入ったXMLだけ読み込んでおくこと
                    if (paoXmlList != null && paoXmlList.Length > 0)
                    {
                        // Converts the XML action templates into PolicyActionOrder objects before
                        // registering them.
                        PolicyActionOrder[] pao_list = PolicyUtility.ConvertFromXml(paoXmlList);
                        foreach (PolicyActionOrder pao in pao_list)
                        {
                            try
                            {
                                // A template whose action is not unique is skipped without a log
                                // entry, so running this again does not create duplicates.
                                if (Policy.IsUnique(pao.PolicyAction))
                                {
                                    Policy.CreateTemplateOrder(pao);
                                    // ログ詳細はただ利便性のために残しておくだけなので、出力できない可能性もある。（できなくても処理は続ける）
                                    JobListener.Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " Create PolicyAction Template : {0}", pao.PolicyAction.Description));
                                }
                            }
                            catch (Exception e)
                            {
                                // Only the exception type is logged, and the loop goes on to the
                                // next action template.
                                JobListener.Logger(DLevel.CRITICAL, string.Format(CultureInfo.CurrentCulture, "create PolicyAction Template DataAccess Exception!:{0}", e.GetType().Name));
                            }
                        }
                    }
                }

                // すべてのポリシーテンプレートを取得する
                Dictionary<string, PolicyXml> PolicyTemplateList = PolicyUtility.GetPolicyTemplateData();
                // Each key is a template name that becomes the policy name. Its value holds the
                // template settings.
                foreach (KeyValuePair<string, PolicyXml> item in PolicyTemplateList)
                {
                    try
                    {
                        // ポリシーテンプレートファイルの「InitialRegistering」パラメータがoffの場合は登録しない
                        if (string.Compare(item.Value.InitialRegistering, "off", true) == 0)
                        {
                            // Only "off", compared without regard to case, blocks registration.
                            // Any other value, including an empty one, lets the template be
                            // registered.
                            JobListener.Logger(DLevel.INFORMATION, "[" + item.Key + "] doesn't try registering. (InitialRegistering = '" + item.Value.InitialRegistering + "')");
                            continue;
                        }

                        // ポリシーテンプレートファイル名の名前がデータベース内のPolicyに登録されていないか
                        if (PolicyNameList.Contains(item.Key) == true)
                        {
                            // A policy with the same name already exists, so it is left as it is.
                            JobListener.Logger(DLevel.INFORMATION, "[" + item.Key + "] is already registered in DB.");
                            continue;
                        }

                        // ポリシー情報を作成し、登録を行う。
                        Model.Policy TemplatePolicy = new Model.Policy();
                        TemplatePolicy.Name = item.Key;
                        // Default suppress settings are applied first, then MakeStandardPolicy
                        // fills the policy from the template.
                        PolicyUtility.SetDefaultSuppressSettings(TemplatePolicy);
                        PolicyUtility.MakeStandardPolicy(item.Value, TemplatePolicy);
                    }
                    catch (Exception)
                    {
                        // A failing template is logged by name and the next template is still
                        // processed.
                        JobListener.Logger(DLevel.CRITICAL, string.Format(CultureInfo.CurrentCulture, "Create Policy Template Exception!:{0}", item.Key));
                    }
                }
            }
            catch (Exception e2)
            {
                JobListener.LoggerOfException(e2);
            }
        }

        /// <summary>
        /// Wraps ManagementLog.CheckGeneralParameter so that a failure is logged and does not stop
        /// the rest of the cycle.
        /// </summary>
        private void checkGeneralParameter()
        {
            try
            {
                ManagementLog.CheckGeneralParameter();
            }
            catch (Exception e)
            {
                Logger(DLevel.WARNING, string.Format("maintenanceCmdb ManagementLog.CheckGeneralParameter() Exception!?:{0}", e.GetType().Name));
                LoggerOfException(e);
            }
        }

        /// <summary> システム情報・システム事情を取得する 周期処理 </summary>
        private void checkSystemInformation()
        {
            #region システム情報の取得
            // Set-up runs only once. The flag is set even when creation fails, so a missing
            // category is not probed again on later cycles.
            if (!init_performance_counter)
            {   // マシン処理の情報
                Logger(DLevel.DEVELOP, " Initialize system information.");
                try
                {
                    /// 別モジュールが退避処理を行っていることを考えて
                    /// パフォーマンスカウンタを取得できない場合は排除する
                    if (PerformanceCounterCategory.Exists("Processor") &&
                        PerformanceCounterCategory.Exists("Memory"))
                    {
                        // Total processor time across all CPUs, and available physical memory in
                        // megabytes.
                        pcCpu = new PerformanceCounter("Processor",
                                                       "% Processor Time",
                                                       "_Total");
                        pcMem = new PerformanceCounter("Memory",
                                                       "Available MBytes",
                                                       string.Empty);
                    }
                }
                catch (Exception e)
                {
                    LoggerOfException(e);
                }

                init_performance_counter = true;
            }

            // Sampling is skipped when either counter is unavailable.
            if (pcCpu == null || pcMem == null)
            {
                // モジュール退避処理中もしくは
                // PC自体が壊れているため情報取得不可
                return;
            }

            try
            {
                // The percentage is divided by 100 because the P2 format multiplies by 100. For
                // example, 37.5 becomes 0.375 and is shown as 37.50 %. On the first call a rate
                // counter like this one returns 0.
                float cpu = pcCpu.NextValue() / 100;
                float mem = pcMem.NextValue();
                Logger(DLevel.INFO, string.Format(" Processor Time:{0:P2}  Available MBytes:{1:N0}", cpu, mem));
            }
            catch (Exception e)
            {
                LoggerOfException(e);
            }
            #endregion//////
        }

        /// <summary>
        /// Logs handle count, memory figures with their change since the last cycle, and how many
        /// threads are in each thread state. Any failure is only logged.
        /// </summary>
        private void checkProcessInfomation()
        {
            try
            {
                using (Process p = Process.GetCurrentProcess())
                {
                    Logger(DLevel.INFO, string.Format(" Process Handle:{0}  EnvironmentVariables.Count:{1}", p.HandleCount.ToString(), (p.StartInfo.EnvironmentVariables.Count).ToString()));

                    long ws64 = p.WorkingSet64;
                    long pws64 = p.PeakWorkingSet64;
                    long vms64 = p.VirtualMemorySize64;
                    long pvs64 = p.PeakVirtualMemorySize64;
                    long ps64 = p.PrivateMemorySize64;

                    // Each figure in brackets is the current value minus the value stored on the
                    // previous cycle. It is negative when memory shrank.
                    Logger(DLevel.INFO, string.Format(" Process workingSet    :{0} ({1})    peak:{2} ({3})", ws64.ToString("N0"), (ws64 - this.workingSet64).ToString("N0"), pws64.ToString("N0"), (pws64 - this.peakWorkingSet64).ToString("N0")));
                    Logger(DLevel.INFO, string.Format(" Process VirtualMemory :{0} ({1})   peak:{2} ({3})", vms64.ToString("N0"), (vms64 - this.virtualMemorySize64).ToString("N0"), pvs64.ToString("N0"), (pvs64 - this.peakVirtualMemorySize64).ToString("N0")));
                    Logger(DLevel.INFO, string.Format(" Process PrivateMemory :{0} ({1})", ps64.ToString("N0"), (ps64 - this.privateMemorySize64).ToString("N0")));

                    // Stores this sample for the next cycle's comparison. If an exception happens
                    // earlier in the method, the old sample is kept.
                    workingSet64 = ws64;
                    peakWorkingSet64 = pws64;
                    virtualMemorySize64 = vms64;
                    peakVirtualMemorySize64 = pvs64;
                    privateMemorySize64 = ps64;

                    // 統計
                    int init = 0;
                    int ready = 0;
                    int run = 0;
                    int standby = 0;
                    int term = 0;
                    int transition = 0;
                    int uknown = 0;
                    int wait = 0;
                    int other = 0;
                    // Counts the process threads by their current state. The counts together add
                    // up to Threads.Count.
                    foreach (ProcessThread thr in p.Threads)
                    {
                        switch (thr.ThreadState) // Reason
                        {
                            case System.Diagnostics.ThreadState.Initialized:
                                init++;
                                break;
                            case System.Diagnostics.ThreadState.Ready:
                                ready++;
                                break;
                            case System.Diagnostics.ThreadState.Running:
                                run++;
                                break;
                            case System.Diagnostics.ThreadState.Standby:
                                standby++;
                                break;
                            case System.Diagnostics.ThreadState.Terminated:
                                term++;
                                break;
                            case System.Diagnostics.ThreadState.Transition:
                                transition++;
                                break;
                            case System.Diagnostics.ThreadState.Unknown:
                                uknown++;
                                break;
                            case System.Diagnostics.ThreadState.Wait:
                                wait++;
                                break;
                            // Any state value that is not listed above is counted as other.
                            default:
                                other++;
                                break;
                        }
                    }

                    Logger(DLevel.INFO, string.Format(" Process Thread:{0} init:{1} ready:{2} run:{3} standby:{4} terminated:{5} transition:{6} unknown:{7} wait:{8} other:{9}", p.Threads.Count.ToString(), init.ToString(), ready.ToString(), run.ToString(), standby.ToString(), term.ToString(), transition.ToString(), uknown.ToString(), wait.ToString(), other.ToString()));
                }
            }
            catch (Exception e)
            {
                LoggerOfException(e);
            }
        }

        /// <summary> DB整合性の診断を一定間隔で行う </summary>
        private void checkCMDBDiagnose()
        {
            // Runs a database diagnosis at most once per configured number of hours, logs the
            // result, and records the run in the event history.
            int period = getDiagnoseInterval();
            if (period == 0)
            {
                Logger(DLevel.DEVELOP, "Diagnose disable :DiagnoseInterval = 0H");
                return;
            }

            // Skips the run only while the last run time is plausible and less than one period
            // old. The time is plausible when it is no more than ten minutes in the future and
            // less than a year in the past. For example, with a 24-hour period and a last run at
            // 10:00, a cycle at 09:00 the next day is skipped. After the clock is set back by more
            // than ten minutes, the diagnosis runs again.
            if ((checkDateTime < DateTime.UtcNow.AddMinutes(10)) &&
                (checkDateTime > DateTime.UtcNow.AddYears(-1)) &&
                (checkDateTime.AddHours(period) > DateTime.UtcNow))
            {
                return; // 実行しない
            }

            // The time is recorded before the attempt, so a failed diagnosis is not retried until
            // the period has passed.
            checkDateTime = DateTime.UtcNow;

            string target = null;
            ScheduleEvent item = null;
            try
            {
                Logger(DLevel.INFO, "==== Start DB Diagnose of Maintenance (" + period.ToString() + "H)=====");

                // Opens an event history entry. The finally block closes it whenever it was
                // created, even after a failure.
                item = new ScheduleEvent(Resource.CmdbDiagnose, "Scheduler(" + period.ToString() + "[H])");
                item.CreateEventHistory();

                target = "Maintenance";

                if (this.diagnoseResultOfMaintenance == null)
                {
                    this.diagnoseResultOfMaintenance = new DiagnoseResult();
                }
                // The previous result is passed in, and the returned object replaces it.
                this.diagnoseResultOfMaintenance = Cmdb.Maintenance.Diagnose(this.diagnoseResultOfMaintenance);
                loggedDiagnoseResult(item, target, this.diagnoseResultOfMaintenance);
                // Runs after the result has been logged. If Diagnose or the logging throws, this
                // step is skipped.
                Cmdb.Maintenance.CleanRelations();
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception e)
            {
                Logger(DLevel.CRITICAL, "Diagnose (" + target + ") Exception!");
                LoggerOfException(e);
            }
            finally
            {
                if (item != null)
                {
                    item.FinishEventHistory(Resource.CmdbDiagnoseComplete);
                }

                Logger(DLevel.INFO, "==== end of DB Diagnose =====");
            }
        }

        /// <summary>
        /// トランザクション 診断間隔の読み取り
        /// </summary>
        private int getDiagnoseInterval()
        {
            // Returns the diagnosis period in hours. The default is 24 when the key is missing,
            // the value is negative, or reading fails.
            try
            {
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    GeneralParameter dao = transaction.GetDao<GeneralParameter>();
                    foreach (Model.GeneralParameter param in dao.Enumerate())
                    {
                        if (param.ParameterKey.Equals(MaintenanceCmdb.diagnoseIntervalKey))
                        {
                            int Interval = 24;  // デフォルト 24H
                            // A non-numeric value makes TryParse write 0, which the caller treats
                            // as diagnosis turned off.
                            int.TryParse(param.Value, out Interval);
                            if (Interval < 0)
                            {
                                Interval = 24;
                            }

                            // The first parameter with the matching key decides the period.
                            return Interval;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                return 24; // 規定数
            }
            catch (Exception e)
            {
                Logger(DLevel.WARNING, " getDiagnoseInterval error ");
                LoggerOfException(e);
            }

            return 24; /// 規定数
        }

        /// <summary>
        /// Writes the diagnosis figures to the log. Each warning is also written to the management
        /// log under the event number, and selected warnings go to the OS event log.
        /// </summary>
        private void loggedDiagnoseResult(ScheduleEvent item, string name, DiagnoseResult data)
        {
            try
            {
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " DB:{0} DiagnoseResult:===[{1}]===", name, data.IsNormal.ToString()));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " Edition:{0}  RecoveryModel:{1}", data.ProductEdition, data.RecoveryModelType.ToString()));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " ---- DatabaseName:{0}.mdf ----", data.DatabaseName));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " DataName:{0}  DataLocation = {1}", data.DataName, data.DataLocation));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "  DataAllocatedSize:{0,6}[MB]  DataUnallocatedSize:{1,6}[MB]  DataUnallocatedRatio:{2,6}", data.DataAllocatedSize.ToString("0.00"), data.DataUnallocatedSize.ToString("0.00"), data.DataUnallocatedRatio.ToString("0.00")));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " ---- LogName:{0}.LDF ----", data.LogName));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " LogLocation = {0}", data.LogLocation));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "  LogAllocatedSize:{0,5}[MB]  LogUnallocatedSize:{1,5}[MB]  LogUnallocatedRatio:{2,6}", data.LogAllocatedSize.ToString("0.00"), data.LogUnallocatedSize.ToString("0.00"), data.LogUnallocatedRatio.ToString("0.00")));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "  PreviousLogAllocatedSize:{0,5}[MB]", data.PreviousLogAllocatedSize.ToString("0.00")));

                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " ---- SecondaryDataName:{0}.ndf ----", data.SecondaryDataName));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " SecondaryDataLocation = {0}", data.SecondaryDataLocation));
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "  DataAllocatedSize:{0,5}[MB]  DataUnallocatedSize:{1,5}[MB]  DataUnallocatedRatio:{2,6}", data.SecondaryDataAllocatedSize.ToString("0.00"), data.SecondaryDataUnallocatedSize.ToString("0.00"), data.SecondaryDataUnallocatedRatio.ToString("0.00")));
                Logger(DLevel.INFO, " ---- Memory information ----");
                Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, "  StolenPages:{0}  ReservedPages:{1}  MaxMemorySize:{2,5}[MB]", data.StolenPages.ToString(), data.ReservedPages.ToString(), data.MaxMemorySize.ToString("0.##")));

                // The warnings section is skipped when Warnings is null or empty.
                if (data.Warnings != null && data.Warnings.Count > 0)
                {
                    Logger(DLevel.INFO, " ---- DiagnoseResult message ----");
                    foreach (KeyValuePair<DiagnoseDatabaseType, string> allocPair in data.Warnings)
                    {
                        string desc = allocPair.Value;
                        Logger(DLevel.INFO, " " + desc);
                        ManagementLog.InformationLog(item.EventNumber, EventHistoryLevel.INVALID, desc);

                        // OSのログにも記録する
                        bool eventLog = false;
                        // The OS-log switch is read again for each warning in its own transaction.
                        // It defaults to false when the parameter is absent.
                        using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                        {
                            GeneralParameter dao = transaction.GetDao<GeneralParameter>();
                            eventLog = dao.GetParameter(MaintenanceCmdb.diagnoseToOSEventLog, eventLog);
                        }

                        if (eventLog)
                        {
                            // Only data-space and log-space warnings are written to the OS log,
                            // with IDs 150 and 160. All other warning types go only to the
                            // management log.
                            if (allocPair.Key == DiagnoseDatabaseType.DataAllocatedSpace)
                            {
                                EscalationAction.RequestEventLogEntry(null, desc, EventLogEntryType.Information, 150);
                            }
                            else if (allocPair.Key == DiagnoseDatabaseType.LogAllocatedSpace)
                            {
                                EscalationAction.RequestEventLogEntry(null, desc, EventLogEntryType.Information, 160);
                            }
                        }
                    }
                }

                return;
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception e)
            {
                Logger(DLevel.WARNING, "DiagnoseResult(" + name + ") log Exception...?");
                LoggerOfException(e);
            }
        }

        /// <summary>
        /// トランザクション 課金したアクセス履歴を削除する間隔を取得
        /// </summary>
        private int getDeleteChargedInterval()
        {
            // Reads the purge interval, the mode and the day count in one scan of the parameters.
            // Only the interval is returned; the mode and day count are stored in fields. The
            // flags let the scan stop as soon as all three keys have been seen.
            bool waitingIntervalGet = false;
            bool waitingModeGet = false;
            bool waitingDeleteAutoChargeDayindGet = false;
            int Interval = 24;  // デフォルト 24H

            try
            {
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    GeneralParameter dao = transaction.GetDao<GeneralParameter>();
                    foreach (Model.GeneralParameter param in dao.Enumerate())
                    {
                        if (param.ParameterKey.Equals(MaintenanceCmdb.deleteChargedIntervalKey))
                        {
                            // A non-numeric value makes TryParse write 0, which turns the purge
                            // off. A negative value falls back to 24.
                            int.TryParse(param.Value, out Interval);
                            if (Interval < 0)
                            {
                                Interval = 24;
                            }

                            // Returns early only when the other two keys have already been found.
                            // Otherwise the scan continues.
                            if (waitingModeGet && waitingDeleteAutoChargeDayindGet)
                            {
                                return Interval;
                            }

                            waitingIntervalGet = true;
                        }
                        else if (param.ParameterKey.Equals(MaintenanceCmdb.UseModeOfAccessHistoryToChargeKey))
                        {
                            // A null value would throw here. The catch then returns whatever
                            // interval had been read so far.
                            if (param.Value.ToLower() == "manual")
                            {
                                this.useModeOfAccessHistoryToCharge = useMode.Manual;
                            }
                            else if (param.Value.ToLower() == "disabled")
                            {
                                this.useModeOfAccessHistoryToCharge = useMode.disabled;
                            }
                            else
                            {
                                this.useModeOfAccessHistoryToCharge = useMode.Auto;
                            }

                            if (waitingIntervalGet && waitingDeleteAutoChargeDayindGet)
                            {
                                return Interval;
                            }

                            waitingModeGet = true;
                        }
                        else if (param.ParameterKey.Equals(MaintenanceCmdb.deleteAutoChargeDayKey))
                        {
                            // TryParse writes straight into the field, so a non-numeric value sets
                            // deleteDays to 0 rather than keeping 90.
                            int.TryParse(param.Value, out this.deleteDays);
                            if (this.deleteDays < 0)
                            {
                                this.deleteDays = 90;
                            }

                            if (waitingModeGet && waitingIntervalGet)
                            {
                                return Interval;
                            }

                            waitingDeleteAutoChargeDayindGet = true;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                return Interval;
            }
            catch (Exception e)
            {
                Logger(DLevel.WARNING, " getDeleteChargedInterval error ");
                LoggerOfException(e);
            }

            // Reached when the loop ends without having seen all three keys. Missing keys keep
            // their previous values.
            return Interval;
        }

        /// <summary>
        /// CMDBの課金したアクセス履歴を削除処理
        /// </summary>
        private void doCMDBdeleteCharged()
        {
            // Purges machine access history according to the mode, and logs per-type summaries
            // before and after, all in one transaction.
            int period = getDeleteChargedInterval();
            if (period == 0)
            {
                Logger(DLevel.DEVELOP, "DeleteCharged disable :DeleteChargedInterval = 0H");
                return;
            }

            // Uses the same timing window as the diagnosis. The first cycle always runs, because
            // the field starts at DateTime.MinValue.
            if (this.deleteChargedDateTime < DateTime.UtcNow.AddMinutes(10) &&
                this.deleteChargedDateTime > DateTime.UtcNow.AddYears(-1) &&
                this.deleteChargedDateTime.AddHours(period) > DateTime.UtcNow)
            {
                return; // 実行しない
            }

            try
            {
                Logger(DLevel.INFO, "==== Start DB Maintenance of AccessHistory (" + period.ToString() + "H" + "  Mode:" + this.useModeOfAccessHistoryToCharge.ToString() + ")=====");

                // Every delete and both summaries share this transaction. Commit is reached only
                // when every step succeeds.
                using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
                {
                    MachineAccessHistory dao = transaction.GetDao<MachineAccessHistory>();
                    // メンテ前
                    foreach (MachineHistorySummary summary in dao.EnumerateSummary())
                    {
                        Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " befor History summary Type:{0}  Total={1}  Available={2}  Unavailable={3}", summary.Type.ToString(), summary.Total.ToString(), summary.Available.ToString(), summary.Unavailable.ToString()));
                    }

                    // In disabled mode, rows marked not available are deleted, then old rows. No
                    // charged-row deletion happens in this mode.
                    if (useModeOfAccessHistoryToCharge == useMode.disabled)
                    {
                        Logger(DLevel.INFO, "start  AccessHistory.DeleteNotAvailable()");
                        dao.DeleteNotAvailable();

                        Logger(DLevel.INFO, "start  AccessHistory.DeleteOld()");
                        dao.DeleteOld();
                    }
                    else
                    {
                        // Auto mode first deletes by the deleteDays age (for example 90), then
                        // deletes charged rows. Manual mode skips straight to deleting charged
                        // rows.
                        if (this.useModeOfAccessHistoryToCharge == useMode.Auto)
                        {
                            Logger(DLevel.INFO, " start AccessHistory.DeleteNoMachine(" + this.deleteDays.ToString() + "day)");
                            dao.DeleteNoMachine(this.deleteDays);
                            Logger(DLevel.INFO, " start AccessHistory.Delete(" + this.deleteDays.ToString() + "day)");
                            dao.Delete(this.deleteDays);
                        }

                        Logger(DLevel.INFO, " start AccessHistory.DeleteCharged()");
                        dao.DeleteCharged();
                    }

                    // メンテ後
                    foreach (MachineHistorySummary summary in dao.EnumerateSummary())
                    {
                        Logger(DLevel.INFO, string.Format(CultureInfo.CurrentCulture, " after History summary Type:{0}  Total={1}  Available={2}  Unavailable={3}", summary.Type.ToString(), summary.Total.ToString(), summary.Available.ToString(), summary.Unavailable.ToString()));
                    }

                    // Commits all deletes together. An exception before this line leaves Commit
                    // uncalled.
                    transaction.Commit();
                }

                // Unlike the diagnosis, the time is recorded only after a successful commit, so a
                // failed purge is retried on the next cycle.
                this.deleteChargedDateTime = DateTime.UtcNow;
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception e)
            {
                Logger(DLevel.CRITICAL, "DB Maintenance of AccessHistory Exception!");
                LoggerOfException(e);
            }
            finally
            {
                Logger(DLevel.INFO, "==== end of DB Maintenance of AccessHistory =====");
            }
        }
    }
}
