/*
 * Holds the state shared by the report methods: the registry locations, helper objects that are
 * created on first use, cached maps of table definitions, and a list of messages. The table and
 * column key objects are created once and reused. The indicator object is built from those same
 * two key objects, and the performance connector sends its notifications into the message list.
 * Messages are formatted and traced as they are added. Each public operation clears them first,
 * and they are handed back either as a copied list or joined by newlines for exception text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.Linq;
using Microsoft.Win32;
using MireZa.Performance;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using ZenvoNor.Provider;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// レポート作成を管理するクラスです。
    /// </summary>
    ///
    public partial class ReportManager
    {
        #region private定数

        /// <summary>
        /// 共通レジストリパス
        /// </summary>
        private const string baseRegistryPath = @"SOFTWARE\CALTETIX\PVM";

        /// <summary>
        /// 設定ファイルディレクトリのレジストリキー
        /// </summary>
        private const string keyConfDirPath = "ConfPath";

        /// <summary>
        /// 導入ディレクトリのレジストリキー
        /// </summary>
        private const string keyInstallDirPath = "InstallDir";

        /// <summary>
        /// 規定の導入ディレクトリのパス
        /// </summary>
        private const string defaultInstallDirPath = @"C:\Program Files (x86)\CALTETIX\PVM";

        /// <summary>
        /// 規定の設定ファイルディレクトリのパス
        /// </summary>
        private const string defaultConfDirPath = @"C:\Program Files (x86)\CALTETIX\PVM\conf";

        /// <summary>
        /// レジストリパス
        /// </summary>
        private const string registryPath = @"SOFTWARE\CALTETIX\PVM\ReportDocument";

        /// <summary>
        /// 定義ファイル格納ディレクトリのレジストリキー
        /// </summary>
        private const string keyDefinitionDir = "DefinitionDir";

        /// <summary>
        /// 出力先ディレクトリのレジストリキー
        /// </summary>
        private const string keyOutputDir = "OutputDir";

        /// <summary>
        /// 規定の定義ファイル格納ディレクトリ
        /// </summary>
        private const string defaultDefinitionDir = "reportdocument";

        /// <summary>
        /// 規定の出力先ディレクトリ
        /// </summary>
        private const string defaultOutputDir = @"ReportDocument";

        /// <summary>
        /// レポート・ファイル名フォーマット
        /// </summary>
        private const string outputFilenameFormat = @"{0}_{1:D4}{2:D2}{3:D2}_{4:D2}{5:D2}{6:D2}.xlsx";

        #endregion

        #region private変数

        /// <summary>
        /// テーブルキークラスのオブジェクトです。
        /// </summary>
        private TableKey tkey;

        /// <summary>
        /// カラムキークラスのオブジェクトです。
        /// </summary>
        private ColumnKey ckey;

        /// <summary>
        /// パフォーマンス指標管理クラスのオブジェクトです。
        /// </summary>
        private PerfIndicators pis;

        /// <summary>
        /// パフォーマンス情報取得用クラス
        /// </summary>
        private SysmonConnector sysmon;

        /// <summary>
        /// 仮想サーバ集計情報のパフォーマンス情報表定義
        /// </summary>
        private Dictionary<string, string> vmsPerfTables;

        /// <summary>
        /// 仮想サーバ情報のパフォーマンス情報表定義
        /// </summary>
        private Dictionary<string, string> vmPerfTables;

        /// <summary>
        /// 物理サーバのパフォーマンス情報表定義
        /// </summary>
        private Dictionary<string, string> pmPerfTables;

        /// <summary>
        /// リソースプールのパフォーマンス情報表定義
        /// </summary>
        private Dictionary<string, string> rpPerfTables;

        /// <summary>
        /// 単一リソースプールのパフォーマンス情報表定義
        /// </summary>
        private Dictionary<string, string> sglrpPerfTables;

        /// <summary>
        /// 規定の国別環境
        /// </summary>
        private CultureInfo defaultCulture = CultureInfo.GetCultureInfo("en");

        /// <summary>
        /// メッセージリスト
        /// </summary>
        private List<string> messages = new List<string>();

        #endregion

        #region private変数の取得

        /// <summary>
        /// TableKeyの取得
        /// </summary>
        private TableKey TableKey
        {
            get
            {
                // Created on first access and kept for the life of this manager, so every table
                // key lookup in the class goes through one instance.
                if (tkey == null)
                {
                    tkey = new TableKey();
                }

                return tkey;
            }
        }

        /// <summary>
        /// ColumnKeyの取得
        /// </summary>
        private ColumnKey ColumnKey
        {
            get
            {
                if (ckey == null)
                {
                    ckey = new ColumnKey();
                }

                return ckey;
            }
        }

        /// <summary>
        /// PerfIndicatorsの取得
        /// </summary>
        private PerfIndicators PerfIndicators
        {
            get
            {
                if (pis == null)
                {
                    // Built from the same TableKey and ColumnKey instances the rest of the class
                    // uses, so indicator mappings and the keys used to write tables come from one
                    // set of objects.
                    pis = new PerfIndicators(this.TableKey, this.ColumnKey);
                }

                return pis;
            }
        }

        /// <summary>
        /// SysmonConnectorの取得
        /// </summary>
        private SysmonConnector Sysmon
        {
            get
            {
                if (sysmon == null)
                {
                    // The handler is attached only here, when the connector is first created, so
                    // each connector notification is added to the message list once and reaches
                    // the returned messages or the exception text.
                    sysmon = new SysmonConnector();
                    sysmon.OnMessageNotified += (s, e) => { this.AddMessage(e.Message); };
                }

                return sysmon;
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// メッセージをメッセージリストに追加します。
        /// </summary>
        /// <param name="messageFormat">メッセージ・フォーマット</param>
        /// <param name="args">メッセージ・フォーマットの書式指定項目に対する値</param>
        private void AddMessage(string messageFormat, params object[] args)
        {
            // Each message is both kept for the caller and traced to the log; the format is
            // applied to the given arguments first.
            string message = string.Format(messageFormat, args);
            this.messages.Add(message);
            Logger.Trace(message);
        }

        /// <summary>
        /// メッセージリストを取得します。
        /// </summary>
        /// <returns>メッセージリスト</returns>
        private List<string> GetMessages()
        {
            // Returns a copy, so the list handed back to a caller does not change when a later
            // call clears or appends to the shared list.
            return new List<string>(this.messages);
        }

        /// <summary>
        /// メッセージの文字列表現を取得します。
        /// </summary>
        /// <returns>メッセージの文字列表現</returns>
        private string GetMessageString()
        {
            // An empty list joins to an empty string, which GetExceptionMessage treats as having
            // no messages to report.
            return String.Join("\n", this.messages);
        }

        /// <summary>
        /// メッセージ取得の初期化をします。
        /// </summary>
        private void InitMessages()
        {
            // Called at the start of each public operation, so messages left from an earlier call
            // do not appear in the next result.
            this.messages.Clear();
        }

        #endregion
    }
}
