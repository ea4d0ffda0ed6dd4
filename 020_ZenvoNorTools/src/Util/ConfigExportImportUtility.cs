/*
 * Resolves and schema-validates the export/import definition XML, turns its folder, file, registry
 * and text-file entries into checked absolute paths, and backs up or restores SQL Server databases
 * over a local trusted connection. Most registry reads go through GetRegistryValue, which maps a
 * missing HKLM key or value to default(T), and most failures surface as SscCliExecuteException
 * carrying a Resource message. Path lookups funnel through GetAllFolderFileNames, which gathers
 * install-folder, registry and text-file entries and filters each one through CheckExist and
 * CheckId. SetCharacterCode must run before GetByteNumber, and so before CheckExist meets an
 * existing folder, because the byte limit is measured in CharacterCode. Temporary DB and REG files
 * live under the machine-level TEMP folder read once into folderNameTEMP, and the Delete methods
 * remove them without throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.Win32;
using ZenvoNor.Common.ConfigExportImport;
using ZenvoNor.Tools.ConfigExportImport;

namespace ZenvoNor.Tools.Util
{
    using Encoding = System.Text.Encoding;

    /// <summary>
    /// ConfigExportImportの補助
    /// </summary>
    internal static class ConfigExportImportUtility
    {
        /// <summary>DefineConfigFileファイル名</summary>
        private const string xmlFileName = @"DefineConfigFile.xml";

        /// <summary>DB格納フォルダ名</summary>
        internal const string dbFolder = @"DB";

        /// <summary>Reg格納フォルダ格納名</summary>
        internal const string regFolder = @"REG";

        /// <summary>内部定義ファイル名</summary>
        internal const string innerXMLFileName = "ComponentInfo.xml";

        /// <summary>パス指定値の文字列長</summary>
        private const int max_length = 230;

        /// <summary>exe実行パス</summary>
        private static string exePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        /// <summary>TEMPパス</summary>
        internal static string folderNameTEMP = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);

        /// <summary>
        /// DefineConfigFileの読み込み
        /// </summary>
        /// <returns>ConfigExportImportXML</returns>
        internal static ConfigExportImportXML GetXMLData()
        {
            // exe実行パスのDefineConfigFileが存在したら、exe実行パスを採用する
            string fileFullPath = PathCombine(exePath, xmlFileName);

            // The copy beside the executable takes precedence; the registry ConfPath location is
            // consulted only when no DefineConfigFile.xml sits in the exe folder, so placing a
            // file there overrides the installed one.
            if (File.Exists(fileFullPath))
            {
                Logger.DebugLogging("XML file in exe path was selected.");
            }
            else
            {
                // レジストリからconf格納フォルダを取得
                string confPath = GetRegistryValue<string>(@"Software\CALTETIX\PVM", "ConfPath");
                // GetRegistryValue returns null both when the key is absent and when the ConfPath
                // value is absent, so either case stops here with the key and value names in the
                // message.
                if (confPath == null)
                {
                    throw new SscCliExecuteException(string.Format(Resource.NotGetKeyValue, @"Software\CALTETIX\PVM", "ConfPath"), null);
                }

                // DefineConfigFileをFullPathに
                fileFullPath = PathCombine(confPath, xmlFileName);
                // Unlike the exe-folder branch, a configured folder without the file is an error
                // rather than a fallback.
                if (!File.Exists(fileFullPath))
                {
                    throw new SscCliExecuteException(string.Format(Resource.NotAccessConfigFile, fileFullPath), null);
                }

                Logger.DebugLogging("XML file in conf folder was selected.");
            }

            // Deserialization pulls nodes through the validating reader built below, so a schema
            // error raised by ValidationCallBack aborts Deserialize instead of yielding a partly
            // filled object.
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigExportImportXML));
            FileStream xmlFile = new FileStream(fileFullPath, FileMode.Open, FileAccess.Read);
            XmlReader reader = GetOutSideXML(xmlFile);

            try
            {
                return (ConfigExportImportXML)serializer.Deserialize(reader);
            }
            catch (InvalidOperationException e)
            {
                // XmlSerializer wraps exceptions raised while reading, including the schema
                // exception thrown by ValidationCallBack, in InvalidOperationException; the inner
                // exception carries the parse or validation detail, so its message is printed
                // before the original exception is rethrown with its stack trace.
                if (e.InnerException != null) Console.WriteLine(e.InnerException.Message);
                throw;
            }
        }

        /// <summary>
        /// 外部定義ファイルのスキーマを適用したXmlReaderを取得する
        /// </summary>
        /// <param name="stream">定義ファイルのストリーム</param>
        /// <returns>スキーマを適用したXmlReader</returns>
        private static XmlReader GetOutSideXML(Stream stream)
        {
            // The schema is read from a resource embedded in this assembly under its
            // namespace-qualified name, so the .xsd's embedding and default namespace must produce
            // exactly this string.
            const string name = "ZenvoNor.Tools.ConfigExportImport.DefineConfigFile.xsd";
            Assembly assembly = Assembly.GetExecutingAssembly();
            return GetXmlReader(stream, assembly.GetManifestResourceStream(name));
        }

        /// <summary>
        /// 内部定義ファイルのスキーマを適用したXmlReaderを取得する
        /// </summary>
        /// <param name="stream">定義ファイルのストリーム</param>
        /// <returns>スキーマを適用したXmlReader</returns>
        internal static XmlReader GetInsideXML(System.IO.Stream stream)
        {
            // Same path as GetOutSideXML, but validating against the embedded schema for the
            // internal definition file instead of the external one.
            const string name = "ZenvoNor.Tools.ConfigExportImport.InsideXMLSchema.xsd";
            Assembly assembly = Assembly.GetExecutingAssembly();
            return GetXmlReader(stream, assembly.GetManifestResourceStream(name));
        }

        /// <summary>
        /// xmlファイルのストリームから、xsd定義にしたがったReaderオブジェクトを返す。
        /// </summary>
        /// <param name="inputStream">ファイルストリーム</param>
        /// <param name="xsdStream">xsdファイルのストリーム</param>
        /// <returns>Readerオブジェクト</returns>
        private static XmlReader GetXmlReader(System.IO.Stream inputStream, System.IO.Stream xsdStream)
        {
            // XSDの読み込み
            XmlReader xsdReader = XmlReader.Create(xsdStream);
            // With a null handler, errors in the embedded schema itself throw while it is read,
            // separately from validation of the data file.
            XmlSchema schema = XmlSchema.Read(xsdReader, null);

            // XMLに適用する設定を作成する。
            XmlReaderSettings settings = new XmlReaderSettings();
            // Setting ValidationType.Schema with the added schema makes the reader validate each
            // node as it is pulled, so validation happens lazily while the caller reads, not here.
            settings.Schemas.Add(schema);
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

            // 設定を適用したXmlReaderを作成し、戻す。。
            return XmlReader.Create(inputStream, settings);
        }

        /// <summary>
        /// XMLValidate時に実行する処理
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="args">XmlValidationEventArgsオブジェクト</param>
        private static void ValidationCallBack(Object sender, ValidationEventArgs args)
        {
            // Warnings, and errors without an exception object, return without effect; an error is
            // thrown as its schema exception, which a calling Deserialize surfaces wrapped in
            // InvalidOperationException.
            if (args.Severity == XmlSeverityType.Error && args.Exception != null)
            {
                throw args.Exception;
            }
        }

        /// <summary>
        /// Exportオプションのチェック
        /// </summary>
        /// <param name="commandParams">コマンドの[target]をstring配列で指定する.</param>
        /// <returns>ComponentType</returns>
        internal static ComponentType GetComponentType(params string[] commandParams)
        {
            // Starting from none means an empty argument list returns none; each recognised token
            // ORs its flag in, compared case-insensitively.
            ComponentType result = ComponentType.none;
            foreach (string command in commandParams)
            {
                // Example: ("PVM", "sysmon") gives pvm | sysmon, and a repeated token such as
                // ("pvm", "pvm") just sets the same bit twice.
                switch (command.ToLower())
                {
                    case "pvm":
                        result |= ComponentType.pvm;
                        break;
                    case "dpm":
                        result |= ComponentType.dpm;
                        break;
                    case "sysmon":
                        result |= ComponentType.sysmon;
                        break;
                    case "all":
                        result |= ComponentType.all;
                        break;
                    default:
                        // A single unknown token discards everything gathered so far: ("pvm",
                        // "foo") returns none, so none also means that at least one token was not
                        // recognised.
                        return ComponentType.none;
                }
            }

            return result;
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        /// <param name="commadName">実行するコマンド名</param>
        /// <param name="arguments">実行時の引数</param>
        /// <returns>true　成功、 false 失敗</returns>
        internal static bool ExecCommand(string commadName, string arguments)
        {
            // The Process is disposed at the end of the using block, after its exit code has been
            // read.
            using (Process p = new Process())
            {
                p.StartInfo.FileName = commadName;
                p.StartInfo.Arguments = arguments;
                // UseShellExecute must be false for RedirectStandardOutput to be allowed;
                // CreateNoWindow keeps the child's console hidden.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardInput = false;
                // Start throws if the command cannot be found or launched, so that case ends in an
                // exception rather than a false result.
                p.Start();
                // Standard output is drained completely before WaitForExit; waiting first could
                // block indefinitely once the child fills the pipe buffer and stalls on its next
                // write.
                string result = p.StandardOutput.ReadToEnd();

                Logger.DebugLogging("Start CommandExecute ");
                p.WaitForExit();
                Logger.DebugLogging(string.Format("{0} {1} result : {2}", commadName, arguments, result));
                // Only the exit code decides the result: any non-zero code returns false, and the
                // captured output is used solely for the debug log.
                if (p.ExitCode != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 設定文字コード
        /// </summary>
        internal static string CharacterCode { get; private set; }

        /// <summary>
        /// 文字コードの設定
        /// </summary>
        internal static void SetCharacterCode()
        {
            // The current thread culture decides the encoding later used by GetByteNumber, so this
            // must be called before any byte-length check of folder contents.
            string cultureName = Thread.CurrentThread.CurrentCulture.Name;

            // Only the exact name "ja-JP" selects shift_jis, in which most Japanese characters
            // take two bytes; every other culture, including the neutral "ja" and the invariant
            // culture, gets UTF-8.
            switch (cultureName)
            {
                case "ja-JP":
                    CharacterCode = "shift_jis";
                    break;
                default:
                    CharacterCode = "UTF-8";
                    break;
            }
        }

        /// <summary>
        /// Byte数を取得する。
        /// </summary>
        /// <param name="fileName">byte数取得の対象の文字列</param>
        /// <returns>sting よりByte数</returns>
        internal static int GetByteNumber(string fileName)
        {
            // CharacterCode is null until SetCharacterCode has run, and Encoding.GetEncoding
            // rejects null. Example: "C:\データ" is 3 ASCII characters plus 3 katakana, 3 + 6 = 9
            // bytes in shift_jis and 3 + 9 = 12 bytes in UTF-8.
            Encoding encoding = Encoding.GetEncoding(CharacterCode);

            // 設定文字コードでのbyte数を取得
            return encoding.GetByteCount(fileName);
        }

        /// <summary>
        /// 指定したレジストリキーが存在するかチェックする。
        /// </summary>
        /// <param name="installRegkey">チェック対象のレジストリキー</param>
        /// <returns>true 存在する、 false 存在しない</returns>
        internal static bool CheckRegKey(string installRegkey)
        {
            // OpenSubKey returns null when the key is missing under HKLM, so this needs no
            // exception handling; an existing key's handle is closed by the using block. A key the
            // process may not read still throws.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(installRegkey))
            {
                return key != null;
            }
        }

        /// <summary>
        /// レジストリからバージョン(メジャー.マイナー)を取得する。
        /// </summary>
        /// <param name="versionRegValue">バージョンのレジストリ取得先情報</param>
        /// <param name="installRegistryKey">コンポーネントレベルのレジストリパス</param>
        /// <returns>メジャー.マイナーのバージョン文字列</returns>
        internal static string GetVersion(VersionRegValue versionRegValue, string installRegistryKey)
        {
            // 定義があった場合はそれを使ってレジストリから取得
            string regKey = versionRegValue.regkey != null ? versionRegValue.regkey : installRegistryKey;
            // A missing key and a missing value both arrive here as null and end in
            // NotFindVersion.
            string version = GetRegistryValue<string>(regKey, versionRegValue.Value);
            if (version == null)
            {
                throw new SscCliExecuteException(string.Format(Resource.NotFindVersion), null);
            }

            // Only the first two dot-separated parts are kept. Example: "10.2.3000.1" yields
            // "10.2"; "7" has one part and throws NotVersionNumber; "7." splits into "7" and ""
            // and returns "7.".
            string[] versionNumbers = version.Split('.');
            if (versionNumbers.Length < 2)
            {
                throw new SscCliExecuteException(string.Format(Resource.NotVersionNumber, version), null);
            }

            return string.Format("{0}.{1}", versionNumbers[0], versionNumbers[1]);
        }

        /// <summary>
        /// レジストリの指定した場所の値を返す。
        /// </summary>
        /// <typeparam name="T">返り値の型</typeparam>
        /// <param name="rKeyName">取得先のレジストリキー</param>
        /// <param name="rGetValueName">取得先のレジストリの値名</param>
        /// <returns>取得したレジストリの値</returns>
        internal static T GetRegistryValue<T>(string rKeyName, string rGetValueName)
        {
            // default(T) is null for string and 0 for int, so callers read a missing string as
            // null and a missing int as 0; the int callers in this class treat 0 as the flag not
            // being set.
            try
            {
                // When the key does not exist, OpenSubKey returns null and the GetValue call below
                // throws NullReferenceException, which the catch turns into default(T).
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(rKeyName))
                {
                    T rValue = default(T);
                    // GetValue returns null for a missing value name. For string that casts to
                    // null; for a value type such as int, unboxing null throws
                    // NullReferenceException and so also lands in the catch, giving 0. A stored
                    // DWORD unboxes to int directly.
                    rValue = (T)key.GetValue(rGetValueName);
                    return rValue;
                }
            }
            catch (System.NullReferenceException)
            {
                // レジストリキー取得出来なければ、nullを返す。
                return default(T);
            }
        }

        /// <summary>
        /// SQLServerのExportImport
        /// </summary>
        /// <param name="componentName">コンポーネント名（ExportImortの内部定義値を使用すること。）</param>
        /// <param name="dbName">対象のDB名</param>
        /// <param name="fullPath">対象のファイルのフルパス</param>
        /// <param name="sqlRegistry">SQLServer接続情報のレジストリパス名</param>
        /// <param name="exeType">ExportかImportか指定する型</param>
        /// <returns>true　処理成功、false 処理失敗</returns>
        internal static bool ExecuteExportImportSQLServer(string componentName, string dbName, string fullPath, string sqlRegistry, ExeType exeType)
        {
            // The component name is compared case-sensitively against fixed names; any other
            // spelling returns false without opening a connection. "PVM" and "Sysmon" share one
            // set of values under sqlRegistry, while "DPM" reads DBInstanceName and DBSrvIPAddress
            // instead.
            switch (componentName)
            {
                case "PVM":
                case "Sysmon":
                    // PVM Sysmonは同じSSCCMにDBにつなぐためここだけで処理可能。
                    return ExecuteSSCCMDB(dbName, fullPath, sqlRegistry, exeType);

                case "DPM":
                    return ExecuteDPMDBI(dbName, fullPath, sqlRegistry, exeType);

                default:
                    return false;
            }
        }

        /// <summary>
        /// インポート、エクスポートの本体 SSCdef.xmlに書いてあるDBに対して、
        /// </summary>
        /// <param name="dbName">対象のDB名</param>
        /// <param name="fullPath">対象のファイルのフルパス</param>
        /// <param name="rKeyName">SQLServer接続情報のレジストリパス</param>
        /// <param name="exeType">実行名</param>
        /// <returns></returns>
        private static bool ExecuteSSCCMDB(string dbName, string fullPath, string rKeyName, ExeType exeType)
        {
            // 取得できない場合、処理終了
            string hostName = GetRegistryValue<string>(rKeyName, "HostName");
            // Checks run in a fixed order, so a machine missing several values reports only the
            // first: HostName, then that it is exactly "(local)", then InstanceName, then the
            // authentication flag.
            if (hostName == null)
            {
                throw new SscCliExecuteException(string.Format(Resource.NotGetKeyValue, rKeyName, "HostName"), null);
            }

            // ローカル接続以外指定された場合、エラー
            if (hostName != "(local)")
            {
                throw new SscCliExecuteException(string.Format(Resource.RemoteSQL), null);
            }

            // 取得できない場合、処理終了
            string instanceName = GetRegistryValue<string>(rKeyName, "InstanceName");
            if (instanceName == null)
            {
                throw new SscCliExecuteException(string.Format(Resource.NotGetKeyValue, rKeyName, "InstanceName"), null);
            }

            // WindowsAuthenticationがセットされていない場合、エラー
            // 基本WindowsAuthentication以外は許容したくない為ここでチェックしておく。
            int wAuthentication = GetRegistryValue<int>(rKeyName, "WindowsAuthentication");
            // A missing WindowsAuthentication value reads as 0 and takes the else branch like any
            // value other than 1. Example: HostName "(local)", InstanceName "INST" and flag 1 give
            // "server=(local)\INST;Trusted_Connection=true;".
            if (wAuthentication == 1)
            {
                // for sql server instance name
                string connectionString = string.Format(@"server={0}\{1};Trusted_Connection=true;", hostName, instanceName);
                return ExportImportSQLServerFile(connectionString, dbName, fullPath, exeType);
            }
            else
            {
                // The RemoteSQL message is reused here, so a setup that does not use Windows
                // authentication is reported to the user with the same text as a remote server.
                throw new SscCliExecuteException(string.Format(Resource.RemoteSQL), null);
            }
        }

        /// <summary>
        /// DPM DB バックアップ、リストア処理本体
        /// </summary>
        /// <param name="dbName">対象のDB名</param>
        /// <param name="fullPath">対象のファイルのフルパス</param>
        /// <param name="rKeyName">SQLServer接続情報のレジストリパス</param>
        /// <param name="exeType">実行名</param>
        /// <returns>true　処理成功、false 処理失敗</returns>
        private static bool ExecuteDPMDBI(string dbName, string fullPath, string rKeyName, ExeType exeType)
        {
            // 取得できない場合、処理終了
            string dbinstanceName = GetRegistryValue<string>(rKeyName, "DBInstanceName");
            // DBInstanceName is required even though GetInstanceNameFromComponentName falls back
            // to a fixed name when it is absent; here its absence throws.
            if (dbinstanceName == null)
            {
                throw new SscCliExecuteException(string.Format(Resource.NotGetKeyValue, rKeyName, "DBInstanceName"), null);
            }

            // 取得できた場合、リモート接続のため処理終了。
            string dBSrvIPAddress = GetRegistryValue<string>(rKeyName, "DBSrvIPAddress");
            // Any value present, even an empty string, counts as remote; only an absent
            // DBSrvIPAddress lets processing continue.
            if (dBSrvIPAddress != null)
            {
                // エクスポート時に取得できた場合、リモート接続のため、ここで処理終了。
                throw new SscCliExecuteException(string.Format(Resource.RemoteSQL), null);
            }

            // The host is always (local) here and only the instance name comes from the registry;
            // the logged connection string holds no password because trusted authentication is
            // used.
            string connectionString = string.Format(@"server=(local)\{0};Trusted_Connection=true;", dbinstanceName);
            Logger.DebugLogging(string.Format("connectionString : {0}.", connectionString));
            return ExportImportSQLServerFile(connectionString, dbName, fullPath, exeType);
        }

        /// <summary>
        /// DB バックアップ、リストア処理本体
        /// </summary>
        /// <param name="connectionString">接続情報</param>
        /// <param name="dbName">対象のDB名</param>
        /// <param name="fullPath">対象のファイルのフルパス</param>
        /// <param name="exeType">ImportかExportかを指定</param>
        /// <returns>true　処理成功、false 処理失敗</returns>
        private static bool ExportImportSQLServerFile(string connectionString, string dbName, string fullPath, ExeType exeType)
        {
            // The connection is opened before the command text is built because the restore branch
            // queries sys.master_files over this same connection.
            using (SqlConnection con = new SqlConnection())
            {
                con.ConnectionString = connectionString;
                con.Open();
                // The timeout comes from the application settings and is applied per command, in
                // seconds, to both the file-location query and the backup or restore itself.
                int sqlCommandTimeOut = Settings.Default.SQLCommandTimeOutConfig;

                // タイムアウト値が1秒未満の場合は初期値にします。
                if (sqlCommandTimeOut < 1)
                {
                    // Zero or a negative setting falls back to 300; any positive value, however
                    // large, is used as is.
                    Logger.DebugLogging(string.Format("value of SQLCommandTimeOutConfig ({0}) is invalid.", sqlCommandTimeOut));
                    sqlCommandTimeOut = 300;
                }

                Logger.DebugLogging(string.Concat("sqlCommand.CommandTimeout : ", sqlCommandTimeOut));

                string sqlCommandStr = null;
                // BACKUP DATABASE accepts variables for both the database name and the disk path,
                // so neither value is spliced into the SQL text. WITH INIT overwrites any backup
                // sets already in the target file instead of appending to them.
                if (exeType == ExeType.Export)
                {
                    // DB名とファイル名はパラメータで渡す。
                    sqlCommandStr = @"BACKUP DATABASE @dbName TO DISK = @fullPath WITH INIT;";
                }
                else if (exeType == ExeType.Import)
                {
                    // The restore statement still refers to @dbName and @fullPath, so the same two
                    // parameters added below serve both branches; only the MOVE clauses are built
                    // into its text.
                    sqlCommandStr = GetRestoreCommand(dbName, fullPath, con, sqlCommandTimeOut);
                }
                else
                {
                    throw new SscCliExecuteException("ExeType is invalid.", null);
                }

                using (SqlCommand sqlCommand = new SqlCommand(sqlCommandStr, con))
                {
                    sqlCommand.CommandTimeout = sqlCommandTimeOut;
                    sqlCommand.Parameters.AddWithValue("@dbName", dbName);
                    sqlCommand.Parameters.AddWithValue("@fullPath", fullPath);
                    // Errors from SQL Server, including a command timeout, surface as exceptions;
                    // the method has no false path and either returns true or throws.
                    sqlCommand.ExecuteNonQuery();
                }

                con.Close();
            }

            return true;
        }

        /// <summary>
        /// リストアのコマンドを取得
        /// </summary>
        /// <param name="dbName">対象のDB名</param>
        /// <param name="fullPath">対象のファイルのフルパス</param>
        /// <param name="con">SqlConnectionクラス</param>
        /// <param name="sqlCommandTimeOut">SQLコマンドのタイムアウト時間</param>
        /// <returns>string リストアのコマンド</returns>
        private static string GetRestoreCommand(string dbName, string fullPath, SqlConnection con, int sqlCommandTimeOut)
        {
            // DBの格納場所を確認する。
            string dbPathCommand = "SELECT name, physical_name AS CurrentLocation FROM sys.master_files where database_id=DB_ID(@dbName);";
            // Maps each logical file name of the target database to its current physical path on
            // this server.
            Dictionary<string, string> infomationDic = new Dictionary<string, string>();

            // DB_ID(@dbName) is NULL when the database does not exist on this instance, so the
            // query returns no rows and no MOVE clauses are produced.
            using (SqlCommand sqlCommand = new SqlCommand(dbPathCommand, con))
            {
                sqlCommand.CommandTimeout = sqlCommandTimeOut;
                sqlCommand.Parameters.AddWithValue("@dbName", dbName);
                using (SqlDataReader dataReader = sqlCommand.ExecuteReader())
                {
                    // Rows are added with Dictionary.Add, which throws if the same logical name
                    // were returned twice.
                    while (dataReader.Read())
                    {
                        if (dataReader.FieldCount == 2)
                        {
                            infomationDic.Add((string)dataReader[0], (string)dataReader[1]);
                            Logger.DebugLogging(string.Format("Add dbName : {0} Path :{1}", (string)dataReader[0], (string)dataReader[1]));
                        }
                    }
                }
            }

            // moveCommand starts null and stays null for an empty result; string.Format renders
            // null as an empty string, so the statement then ends in "WITH REPLACE " with no MOVE
            // list.
            string moveCommand = null;
            foreach (string key in infomationDic.Keys)
            {
                // Each clause keeps a file at the location the live database uses rather than the
                // path recorded inside the backup. Single quotes are doubled for the T-SQL
                // literal: logical name O'Data at D:\db\o.mdf gives ", move 'O''Data' to
                // 'D:\db\o.mdf'". The leading comma attaches the clause after WITH REPLACE.
                moveCommand += string.Format(", move '{0}' to '{1}'", key.Replace("'", "''"), infomationDic[key].Replace("'", "''"));
            }

            Logger.DebugLogging(string.Format("moveCommand is {0}.", moveCommand));

            // DB名とファイル名はパラメータで渡す。
            string restoreCommand = string.Format(@"RESTORE DATABASE @dbName FROM DISK = @fullPath WITH REPLACE {0}", moveCommand);
            // Example with two files: "RESTORE DATABASE @dbName FROM DISK = @fullPath WITH REPLACE
            // , move 'Db' to 'D:\x.mdf', move 'Db_log' to 'D:\x.ldf'". REPLACE lets the restore
            // overwrite an existing database of that name.
            Logger.DebugLogging(string.Format("restoreCommand is {0} ", restoreCommand));
            return restoreCommand;
        }

        /// <summary>
        /// import用に権限をつけて
        /// </summary>
        /// <param name="securityFilePath">権限を付けるファイル名</param>
        /// <param name="instanceName">インスタンス名</param>
        internal static void AddDatFileAuthority(string securityFilePath, string instanceName)
        {
            string id = null;
            // Win32_Service is queried through WMI and installed services are enumerated until the
            // first match; each ManagementObject is disposed as it is visited, including the one
            // that breaks the loop.
            using (ManagementClass objMngClass = new ManagementClass("Win32_Service"))
            {
                // Win32_Serviceからすべての情報を取って、欲しい情報を抽出。
                foreach (ManagementObject objMngObject in objMngClass.GetInstances())
                {
                    using (objMngObject)
                    {
                        // The named-instance service is matched as MSSQL$ followed by the instance
                        // name in upper case, using ordinal string equality. Example: instance
                        // "dpmdbi" looks for a service named "MSSQL$DPMDBI".
                        if ((string)objMngObject["Name"] == string.Format(@"MSSQL${0}", instanceName.ToUpper()))
                        {
                            // SQL Serverサービスの起動アカウント。
                            id = (string)objMngObject["StartName"];
                            break;
                        }
                    }
                }
            }

            // No matching service leaves id null and ends with DontGetSQLAuthority, before any
            // file permission is touched.
            if (id == null)
            {
                throw new SscCliExecuteException(string.Format(Resource.DontGetSQLAuthority, instanceName), null);
            }
            else if (id == "LocalSystem")
            {
                // 例外的にLocalSystemだった場合はSystemに置き換える。
                id = "System";
            }

            // 権限付与
            FileSystemAccessRule rule = new FileSystemAccessRule(new NTAccount(id), FileSystemRights.Read, AccessControlType.Allow);

            // Read access is granted to the account the database service runs under, since that
            // account opens the backup file during RESTORE. The rule is added to the file's
            // current ACL and written back, so existing entries stay; the account name must
            // resolve as an NTAccount when the ACL is saved.
            FileSecurity security = File.GetAccessControl(securityFilePath);
            // 現在のセキュリティ情報が設定された FileSecurity オブジェクトを生成
            // ファイルに権限付加を付加
            security.AddAccessRule(rule);
            // 付加した設定を保存
            File.SetAccessControl(securityFilePath, security);
        }

        /// <summary>
        /// フォルダの絶対パスを取得
        /// </summary>
        /// <param name="installFolderFullPath">インストールフォルダのフルパス</param>
        /// <param name="registryPath">レジストリパス</param>
        /// <param name="componentFiles">コンポーネントのフォルダ格納情報</param>
        /// <returns></returns>
        internal static List<FileIdSet> GetAllFolderNames(string installFolderFullPath, string registryPath, ConfigExportImportXMLComponentFolders componentFiles)
        {
            // The four public wrappers differ only in which XML element class they unpack and the
            // FilesType they pass, and that type decides both the existence check and whether an
            // id is required.
            return GetAllFolderFileNames(installFolderFullPath, registryPath, componentFiles.InstallFolder, componentFiles.RegValue, componentFiles.TextDirect, FilesType.Folder);
        }

        /// <summary>
        /// フォルダの絶対パスを取得
        /// </summary>
        /// <param name="installFolderFullPath">インストールフォルダのフルパス</param>
        /// <param name="registryPath">レジストリパス</param>
        /// <param name="componentFiles">コンポーネントの例外フォルダ格納情報</param>
        /// <returns></returns>
        internal static List<FileIdSet> GetAllExceptFolderNames(string installFolderFullPath, string registryPath, ConfigExportImportXMLComponentExceptFolders componentFiles)
        {
            return GetAllFolderFileNames(installFolderFullPath, registryPath, componentFiles.InstallFolder, componentFiles.RegValue, componentFiles.TextDirect, FilesType.ExceptFolder);
        }

        /// <summary>
        /// ファイルの絶対パスを取得
        /// </summary>
        /// <param name="installFolderFullPath">インストールフォルダのフルパス</param>
        /// <param name="registryPath">レジストリパス</param>
        /// <param name="componentFiles">コンポーネントのファイル格納情報</param>
        /// <returns></returns>
        internal static List<FileIdSet> GetAllFileNames(string installFolderFullPath, string registryPath, ConfigExportImportXMLComponentFiles componentFiles)
        {
            return GetAllFolderFileNames(installFolderFullPath, registryPath, componentFiles.InstallFolder, componentFiles.RegValue, componentFiles.TextDirect, FilesType.File);
        }

        /// <summary>
        /// ファイルの絶対パスを取得
        /// </summary>
        /// <param name="installFolderFullPath">インストールフォルダのフルパス</param>
        /// <param name="registryPath">レジストリパス</param>
        /// <param name="componentFiles">コンポーネントの例外ファイル格納情報</param>
        /// <returns></returns>
        internal static List<FileIdSet> GetAllExceptFileNames(string installFolderFullPath, string registryPath, ConfigExportImportXMLComponentExceptFiles componentFiles)
        {
            return GetAllFolderFileNames(installFolderFullPath, registryPath, componentFiles.InstallFolder, componentFiles.RegValue, componentFiles.TextDirect, FilesType.ExceptFile);
        }

        /// <summary>
        /// フォルダ、ファイルの絶対パスを取得
        /// </summary>
        /// <param name="installFolderFullPath">インストールフォルダのフルパス</param>
        /// <param name="registryPath">レジストリパス</param>
        /// <param name="files">ConfigExportImportXMLComponentFilesクラスのフォルダ定義</param>
        /// <param name="regValue">ConfigExportImportXMLComponentFilesクラスのレジストリ定義</param>
        /// <param name="textDirect">ConfigExportImportXMLComponentFilesクラスのテキストファイル読み込み定義</param>
        /// <param name="type">Folder,ExceptFolder, File, ExceptFile のいずれかのタイプ</param>
        /// <returns></returns>
        private static List<FileIdSet> GetAllFolderFileNames(string installFolderFullPath, string registryPath, InstallFolder[] files, RegValue[] regValue, TextDirect[] textDirect, FilesType type)
        {
            // Results keep source order: install-folder entries first, then registry entries, then
            // text-file entries. A null array for a source is skipped, so a definition with none
            // of them returns an empty list.
            List<FileIdSet> folderFiles = new List<FileIdSet>();

            // インストールフォルダからのフォルダ情報
            if (files != null)
            {
                List<FileIdSet> folderfiles1 = GetFolderNamesFromInstallFolder(installFolderFullPath, files, type);
                folderFiles.AddRange(folderfiles1);
            }

            // レジストリから取得
            if (regValue != null)
            {
                List<FileIdSet> folderfiles2 = GetFolderNamesFromRegName(registryPath, installFolderFullPath, regValue, type);
                folderFiles.AddRange(folderfiles2);
            }

            // テキストファイル内から取得
            if (textDirect != null)
            {
                List<FileIdSet> folderfiles3 = GetTextDirect(installFolderFullPath, textDirect, type);
                folderFiles.AddRange(folderfiles3);
            }

            return folderFiles;
        }

        /// <summary>
        /// インストールフォルダから、フォルダかファイルを取得する。
        /// </summary>
        /// <param name="installFolderFullPath">フォルダかファイルのフルパス</param>
        /// <param name="files">フォルダ名かファイル名の情報</param>
        /// <param name="type">Folder,ExceptFolder, File, ExceptFile のいずれかのタイプ</param>
        /// <returns>フォルダかファイルの格納したList</returns>
        private static List<FileIdSet> GetFolderNamesFromInstallFolder(string installFolderFullPath, InstallFolder[] files, FilesType type)
        {
            string result = null;
            List<FileIdSet> folderNames = new List<FileIdSet>();
            FileIdSet folderNamesSet;

            foreach (InstallFolder file in files)
            {
                // Path.Combine returns file.Value unchanged when it is rooted, so an absolute path
                // in the definition ignores the install folder. Example: "C:\Prog" with
                // "conf\a.xml" gives "C:\Prog\conf\a.xml"; with "D:\x" it gives "D:\x".
                result = PathCombine(installFolderFullPath, file.Value);
                // CheckExist runs first and short-circuits, so an entry that is missing but
                // allowed to be missing is dropped without its id being checked; an existing entry
                // must then pass CheckId or the whole call throws.
                if (CheckExist(result, file.optional, type) && CheckId(type, file.id, file.Value))
                {
                    folderNamesSet.id = file.id;
                    folderNamesSet.fileName = result;
                    folderNames.Add(folderNamesSet);
                }
            }

            return folderNames;
        }

        /// <summary>
        /// レジストリの定義したものからフォルダかファイルを取得する。
        /// </summary>
        /// <param name="registryPath">コンポーネントレベルのレジストリパス情報</param>
        /// <param name="installFolderFullPath">インストールフォルダからのフルパス</param>
        /// <param name="folderFromRegs">フォルダ、ファイルのレジストリ取得先情報</param>
        /// <param name="type">Folder,ExceptFolder, File, ExceptFile のいずれかのタイプ</param>
        /// <returns>フォルダかファイルの格納したList</returns>
        private static List<FileIdSet> GetFolderNamesFromRegName(string registryPath, string installFolderFullPath, RegValue[] folderFromRegs, FilesType type)
        {
            string result = null;
            string tempRegPath = null;
            string regValue = null;
            FileIdSet folderNamesSet;
            List<FileIdSet> folderNames = new List<FileIdSet>();

            foreach (RegValue folderFromReg in folderFromRegs)
            {
                // 定義があった場合はそれを使ってレジストリから取得
                tempRegPath = folderFromReg.regkey != null ? folderFromReg.regkey : registryPath;
                // A missing registry value throws even when the entry is marked optional, because
                // optional is consulted only later, in CheckExist, once a path exists.
                regValue = GetRegistryValue<string>(tempRegPath, folderFromReg.Value);
                if (regValue == null)
                {
                    throw new SscCliExecuteException(string.Format(Resource.NotGetFileFromKeyValue, tempRegPath, folderFromReg.Value), null);
                }

                // Path.GetFullPath normalises the joined path, so relative parts in addpath are
                // resolved. Example: registry value "C:\App\bin" with addpath "..\conf" gives
                // "C:\App\conf". Without addpath the registry value is used exactly as stored.
                try
                {
                    // 定義中にaddpathがあった場合は追加でパスを足してフルパスに
                    result = folderFromReg.addpath != null ? Path.GetFullPath(regValue + "\\" + folderFromReg.addpath) : regValue;
                }
                catch (ArgumentException)
                {
                    Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, folderFromReg.addpath));
                    // The offending addpath is printed before the ArgumentException is rethrown,
                    // so the caller still receives the original exception.
                    throw;
                }

                // CheckId is given the registry value name rather than the resolved path, so that
                // name is what appears in an id error message.
                if (CheckExist(result, folderFromReg.optional, type) && CheckId(type, folderFromReg.id, folderFromReg.Value))
                {
                    folderNamesSet.id = folderFromReg.id;
                    folderNamesSet.fileName = result;
                    folderNames.Add(folderNamesSet);
                }
            }

            return folderNames;
        }

        /// <summary>
        /// テキストファイル内からフォルダかファイルを取得する
        /// </summary>
        /// <param name="installFolder">コンポーネントのインストールフォルダ</param>
        /// <returns>フォルダかファイルの格納したList</returns>
        private static List<FileIdSet> GetTextDirect(string installFolder, TextDirect[] textDirectFolders, FilesType type)
        {
            FileIdSet folderNamesSet;

            List<FileIdSet> folderNames = new List<FileIdSet>();
            foreach (TextDirect textDirectFolder in textDirectFolders)
            {
                // Each TextDirect resolves to one path by reading key=value lines from one or more
                // text files, and the id comes from the innermost Text element.
                folderNamesSet = GetInnerCheckText(textDirectFolder, installFolder);
                // Here CheckId is given the resolved path, so an id error names the final file or
                // folder.
                if (folderNamesSet.fileName != null && CheckExist(folderNamesSet.fileName, textDirectFolder.optional, type) && CheckId(type, folderNamesSet.id, folderNamesSet.fileName))
                {
                    folderNames.Add(folderNamesSet);
                }
            }

            return folderNames;
        }

        /// <summary>
        /// ファイル存在チェック
        /// </summary>
        /// <param name="fileNameFullPath">ファイルパス</param>
        /// <param name="optional">true オプションなので存在チェック除外、 false 絶対存在する必要があるファイル</param>
        /// <param name="type">Folder,ExceptFolder, File, ExceptFile のいずれかのタイプ</param>
        /// <returns>true 存在チェックOK、 false 例外の存在チェック</returns>
        private static bool CheckExist(string fileNameFullPath, bool optional, FilesType type)
        {
            // パス長のチェック
            if (fileNameFullPath.Length > max_length)
            {
                // The limit is compared with the character count of the path itself, while entries
                // found inside an existing folder are compared with their byte count in
                // CharacterCode.
                throw new SscCliExecuteException(string.Format(Resource.Longer230, fileNameFullPath, max_length), null);
            }

            // CheckPathName rejects any segment that starts or ends with "." or contains a
            // character invalid in file names; this throws rather than returning false, so one bad
            // path stops the whole collection.
            if (!CheckPathName(fileNameFullPath))
            {
                throw new SscCliExecuteException(string.Format(Resource.ProhibitedCharactersFiles, fileNameFullPath), null);
            }

            // ***********************************************************************************************************************************
            // 存在チェック
            // ***********************************************************************************************************************************
            if (CheckFiles(type, fileNameFullPath))
            {
                // For folder types every file and subfolder beneath the path is enumerated
                // recursively, so a large tree is walked in full before the call returns. This is
                // the branch that needs SetCharacterCode to have run.
                if (type == FilesType.ExceptFolder || type == FilesType.Folder)
                {
                    string[] filesNames = System.IO.Directory.GetFiles(fileNameFullPath, "*", System.IO.SearchOption.AllDirectories);
                    if (filesNames != null)
                    {
                        foreach (string fileName in filesNames)
                        {
                            // Example with shift_jis: a nested path of 100 ASCII characters and 70
                            // Japanese characters is 170 characters but 100 + 140 = 240 bytes, so
                            // it exceeds 230 and throws even though its character count is below
                            // the limit.
                            if (GetByteNumber(fileName) > max_length)
                            {
                                throw new SscCliExecuteException(string.Format(Resource.Longer230, fileName, max_length), null);
                            }
                        }
                    }

                    string[] folderNames = System.IO.Directory.GetDirectories(fileNameFullPath, "*", System.IO.SearchOption.AllDirectories);
                    if (filesNames != null)
                    {
                        foreach (string folderName in folderNames)
                        {
                            if (GetByteNumber(folderName) > max_length)
                            {
                                throw new SscCliExecuteException(string.Format(Resource.Longer230, folderName, max_length), null);
                            }
                        }
                    }
                }

                // true means the path exists and the entry is kept; every false below means the
                // entry is skipped, and none of them stops the remaining entries from being
                // processed.
                return true;
            }
            else
            {
                // ***********************************************************************************************************************************
                // 取得した絶対パスで該当するファイルがなかったら以下の処理
                // ***********************************************************************************************************************************
                if (type == FilesType.ExceptFile || type == FilesType.ExceptFolder)
                {
                    // 例外指定なので、無い場合処理を行えばそれで良い。
                    Logger.DebugLogging(string.Format("{0} :{1} does not exist. but this file(folder) is exception.", type.ToString(), fileNameFullPath));
                    // For exception entries absence is normal, since there is nothing to exclude,
                    // so the entry is skipped with only a debug log.
                    return false;
                }
                else
                {
                    // オプションとして存在が無い場合OKフラグをたてる
                    if (optional)
                    {
                        Logger.DebugLogging(string.Format("{0} does not exist. but this file(folder) is optional. ", fileNameFullPath));
                        // Missing optional entries are skipped without a console message.
                        return false;
                    }

                    // オプションとして存在が無い場合OKフラグをたてないので、エラーとしてコンソールに出力する。
                    if (type == FilesType.File)
                    {
                        // A required file or folder that is missing is reported on the console but
                        // still only skipped; collection continues with the remaining entries.
                        Logger.DebugLogging(string.Format("Caution :{0} ({1}) does not exist", type.ToString(), fileNameFullPath));
                        Console.WriteLine(string.Format(Resource.NotExistFile, fileNameFullPath));
                        return false;
                    }
                    else if (type == FilesType.Folder)
                    {
                        Logger.DebugLogging(string.Format("Caution :{0} ({1}) does not exist", type.ToString(), fileNameFullPath));
                        Console.WriteLine(string.Format(Resource.NotExistFolder, fileNameFullPath));
                        return false;
                    }
                    else
                    {
                        // Reached only for a FilesType value other than the four named ones.
                        throw new SscCliExecuteException("out of all options", null);
                    }
                }
            }
        }

        /// <summary>
        /// フォルダかファイルに、Idがあるかどうかをチェック
        /// </summary>
        /// <param name="type">Folder,ExceptFolder, File, ExceptFile のいずれかのタイプ</param>
        /// <param name="id">Idのstring値</param>
        /// <param name="fileNameFullPath">例外メッセージに表示するパス</param>
        /// <returns>true OKフラグを建てる、 false Idがないフルパスを指定した場合はエラー</returns>
        private static bool CheckId(FilesType type, string id, string fileNameFullPath)
        {
            // Folder and File entries must carry an id, and ExceptFolder and ExceptFile entries
            // must not; either mismatch throws. Every non-throwing path returns true, so the
            // result only serves the && after CheckExist.
            if (type == FilesType.Folder || type == FilesType.File)
            {
                if (id == null)
                {
                    throw new SscCliExecuteException(string.Format(Resource.NotIdFolderElement, fileNameFullPath), null);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (id != null)
                {
                    throw new SscCliExecuteException(string.Format(Resource.IdExceptFolderElement, fileNameFullPath), null);
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// ファイルかフォルダの存在を判断するメソッドを分けて呼ぶ。
        /// </summary>
        /// <param name="type">Folder,ExceptFolder, File, ExceptFile のいずれかのタイプ</param>
        /// <param name="fileName">ファイルかフォルダのすべてのパス</param>
        /// <returns>true 存在した、 false しなかった。</returns>
        private static bool CheckFiles(FilesType type, string fileName)
        {
            // Any value other than File and ExceptFile, including an unlisted one, is treated as a
            // folder and checked with Directory.Exists.
            switch (type)
            {
                case FilesType.File:
                case FilesType.ExceptFile:
                    return System.IO.File.Exists(fileName);
                case FilesType.Folder:
                case FilesType.ExceptFolder:
                default:
                    return System.IO.Directory.Exists(fileName);
            }
        }

        /// <summary>
        /// Text ReadNum の値から、最終パスをつむいできます。</summary>
        /// <param name="textDirect">Textを参照中のインスタンス </param>
        /// <param name="installFolder">コンポーネントのインストールフォルダ</param>
        /// <returns>最終パスを格納した構造体</returns>
        internal static FileIdSet GetInnerCheckText(TextDirect textDirect, string installFolder)
        {
            FileIdSet folderNameSet;
            // Item is either a nested TextDirect, resolved first by recursion, or a Text, which
            // gives a file path relative to the install folder; any other type throws.
            if (textDirect.Item is TextDirect)
            {
                // The inner level's result becomes the file this level reads. Example: an inner
                // TextDirect with Text "conf\a.ini" and namevalue "mainConf" reads
                // C:\Prog\conf\a.ini and finds "mainConf=D:\cfg\b.ini"; this level then reads
                // D:\cfg\b.ini for its own namevalue, say "logDir=D:\logs", and yields D:\logs.
                folderNameSet = GetInnerCheckText(textDirect.Item as TextDirect, installFolder);
            }
            else if (textDirect.Item is Text)
            {
                // 処理終了時にパスを使うので、ここで結合。
                folderNameSet.id = (textDirect.Item as Text).id;
                try
                {
                    // Text.Value is relative to the install folder unless it is rooted; text that
                    // Path.Combine rejects is printed before the exception is rethrown.
                    folderNameSet.fileName = PathCombine(installFolder, (textDirect.Item as Text).Value);
                }
                catch (ArgumentException)
                {
                    Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, (textDirect.Item as Text).Value));
                    throw;
                }
            }
            else
            {
                throw new SscCliExecuteException("<Text Direct> does not support.  With the exception of <TextDirect> and <Text>.", null);
            }

            // Whatever the source, the path now names a text file, and it is replaced by the value
            // found in that file for this level's namevalue; the id set earlier is carried through
            // unchanged.
            folderNameSet.fileName = GetFilesFromText(folderNameSet.fileName, textDirect.namevalue);

            // 編集中にaddpathがあった場合はフルパスに
            if (textDirect.addpath != null)
            {
                try
                {
                    // addpath is applied after the file lookup, to the value read from the file,
                    // and the result is normalised. Example: "D:\logs" with addpath "app" gives
                    // "D:\logs\app".
                    folderNameSet.fileName = Path.GetFullPath(folderNameSet.fileName + "\\" + textDirect.addpath);
                }
                catch (ArgumentException)
                {
                    Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, textDirect.addpath));
                    throw;
                }
            }

            return folderNameSet;
        }

        /// <summary>
        /// Textから、 Valueファイルのファイル存在チェックをする。
        /// </summary>
        /// <param name="checkTextPath">完成した定義ファイルのパス</param>
        /// <param name="value">値 tempDir、logDir、sqlLogRecvDir等</param>
        /// <returns>Path値を返す。</returns>
        private static string GetFilesFromText(string checkTextPath, string value)
        {
            // 指定した文字コードに合わせて読み込む
            // 前方一致でパス比較する。
            using (StreamReader sr = new StreamReader(checkTextPath, System.Text.Encoding.Default))
            {
                // Lines are decoded with the system default ANSI code page, not CharacterCode, and
                // the first line whose start matches value, ignoring case, wins; later lines are
                // not read.
                while (sr.Peek() >= 0)
                {
                    string pathLine = sr.ReadLine();
                    if (pathLine.StartsWith(value, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.DebugLogging(string.Format("Get files from text : {0} ", pathLine.Replace(value + "=", string.Empty)));
                        // Example: the line "logDir=D:\logs" with value "logDir" returns
                        // "D:\logs"; the remainder is returned as is, without trimming. When no
                        // line matches, the loop ends and FailedTextDirectValue is thrown.
                        return pathLine.Replace(value + "=", string.Empty);
                    }
                }
            }

            // 結果が出なかったらエラー
            throw new SscCliExecuteException(string.Format(Resource.FailedTextDirectValue, checkTextPath, value), null);
        }

        /// <summary>
        /// ファイルの末端が.zipか否か 大文字.ZIPでも、小文字.zipでも同じことになる格納
        /// </summary>
        /// <param name="fileName">ファイルのフルパス</param>
        /// <returns>小文字か.ZIP.zipの場合、true それ以外、 false</returns>
        internal static bool CheckSuffixZip(string fileName)
        {
            // Only the last extension counts, compared after lower-casing: "Backup.ZIP" and
            // "a.b.zip" give true, while "a.zip.bak" and a name with no extension give false.
            return System.IO.Path.GetExtension(fileName).ToLower() == ".zip";
        }

        /// <summary>
        /// DBファイル削除
        /// </summary>
        /// <param name="datFiles">対象のDBファイル格納名</param>
        internal static void DeleteDat(ConfigExportImportXMLComponentDatFile[] datFiles)
        {
            string fullPath;
            // Each entry name is resolved against folderNameTEMP; names that do not exist there
            // are skipped without a message.
            foreach (ConfigExportImportXMLComponentDatFile dbFile in datFiles)
            {
                fullPath = PathCombine(folderNameTEMP, dbFile.Value);
                if (System.IO.File.Exists(fullPath))
                {
                    try
                    {
                        System.IO.File.Delete(fullPath);
                        Logger.DebugLogging(string.Format("{0} deleted.", fullPath));
                    }
                    catch (Exception e)
                    {
                        // import時はログ出力のみ
                        Console.WriteLine(string.Format(Resource.FileNotDelete, fullPath));
                        // A failed delete is reported and logged but swallowed, so the remaining
                        // entries are still attempted and the caller never sees the exception.
                        Logger.DebugLogging(e.Message);
                        Logger.DebugLogging(string.Format("{0} cannot be deleted.", fullPath));
                    }
                }
            }
        }

        /// <summary>
        /// Regファイル削除
        /// </summary>
        /// <param name="regFiles">対象のRegファイル格納名</param>
        internal static void DeleteReg(ConfigExportImportXMLComponentRegFile[] regFiles)
        {
            string fullPath;
            // Same steps as DeleteDat, applied to the registry export entries: resolve under
            // folderNameTEMP, delete if present, report and continue on failure.
            foreach (ConfigExportImportXMLComponentRegFile regFile in regFiles)
            {
                fullPath = PathCombine(folderNameTEMP, regFile.Value);
                if (System.IO.File.Exists(fullPath))
                {
                    try
                    {
                        System.IO.File.Delete(fullPath);
                        Logger.DebugLogging(string.Format("{0} deleted.", fullPath));
                    }
                    catch (Exception e)
                    {
                        // import時はログ出力のみ
                        Console.WriteLine(string.Format(Resource.FileNotDelete, fullPath));
                        Logger.DebugLogging(e.Message);
                        Logger.DebugLogging(string.Format("{0} cannot be deleted.", fullPath));
                    }
                }
            }
        }

        /// <summary>
        /// DBFolder削除
        /// </summary>
        /// <param name="datFolderName">削除するフォルダ名</param>
        internal static void DeleteDatFolder(string datFolderName)
        {
            // The folder is deleted recursively with everything in it; a failure such as a locked
            // file is reported but not thrown, which can leave part of the tree in place.
            string fullPath = PathCombine(folderNameTEMP, datFolderName);
            if (System.IO.Directory.Exists(fullPath))
            {
                try
                {
                    System.IO.Directory.Delete(fullPath, true);
                    Logger.DebugLogging("Delete DB folder in temp folder.");
                }
                catch (Exception e)
                {
                    // import時はログ出力のみ
                    Console.WriteLine(string.Format(Resource.FileNotDelete, fullPath));
                    Logger.DebugLogging(e.Message);
                    Logger.DebugLogging(string.Format("{0} cannot be deleted.", fullPath));
                }
            }
        }

        /// <summary>
        /// RegFolder削除
        /// </summary>
        /// <param name="regFolderName">削除するフォルダ名</param>
        internal static void DeleteRegFolder(string regFolderName)
        {
            // Same steps as DeleteDatFolder, applied to the folder name passed in.
            string fullPath = PathCombine(folderNameTEMP, regFolderName);
            if (System.IO.Directory.Exists(fullPath))
            {
                try
                {
                    System.IO.Directory.Delete(fullPath, true);
                    Logger.DebugLogging("Delete DB folder in temp folder.");
                }
                catch (Exception e)
                {
                    // import時はログ出力のみ
                    Console.WriteLine(string.Format(Resource.FileNotDelete, fullPath));
                    Logger.DebugLogging(e.Message);
                    Logger.DebugLogging(string.Format("{0} cannot be deleted.", fullPath));
                }
            }
        }

        /// <summary>
        /// ファイル選択条件
        /// </summary>
        /// <param name="exceptFolders">除外フォルダリスト</param>
        /// <param name="exceptFiles">除外ファイルリスト</param>
        /// <returns>ファイル選択条件</returns>
        internal static string GetSelectionCriteria(List<FileIdSet> exceptFolders, List<FileIdSet> exceptFiles)
        {
            // Each excluded path becomes one condition, and all conditions are joined with " and
            // ". Folder conditions end in \* to cover everything below the folder, and file
            // conditions name the exact path.
            List<string> getSysInfoValue = new List<string>();

            // 除外フォルダ配下は除外
            if (exceptFolders != null)
            {
                foreach (FileIdSet folderName in exceptFolders)
                {
                    // The path is inserted between single quotes as is, with a space after the
                    // closing quote. Example: folder C:\App\tmp and file C:\App\a.log give "name
                    // != 'C:\App\tmp\*'  and name != 'C:\App\a.log'".
                    getSysInfoValue.Add(string.Format(@"name != '{0}\*' ", folderName.fileName));
                }
            }

            // 該当ファイルは除外
            if (exceptFiles != null)
            {
                foreach (FileIdSet fileName in exceptFiles)
                {
                    getSysInfoValue.Add(string.Format(@"name != '{0}'", fileName.fileName));
                }
            }

            // With no exclusions at all the criteria is the bare "*", never an empty string.
            if (getSysInfoValue.Count == 0)
            {
                return "*";
            }

            return string.Join(" and ", getSysInfoValue.ToArray());
        }

        /// <summary>
        /// コンポーネント名からインスタンス名を取得
        /// </summary>
        /// <param name="componentName">コンポーネント名</param>
        /// <param name="sqlRegistry">SQL接続情報のレジストリパス</param>
        /// <returns></returns>
        internal static string GetInstanceNameFromComponentName(string componentName, string sqlRegistry)
        {
            // Names are matched exactly and case-sensitively again; any other component name falls
            // through to null.
            switch (componentName)
            {
                case "PVM":
                case "Sysmon":
                    return GetRegistryValue<string>(sqlRegistry, "InstanceName"); // PVM Sysmon の場合はレジストリキーはInstanceNameの方
                case "DPM":
                    // When DBInstanceName is absent the fixed name DPMDBI is returned, so this
                    // branch yields a name even without the registry value; when it exists, the
                    // registry is read a second time to return it.
                    if (GetRegistryValue<string>(sqlRegistry, "DBInstanceName") == null)
                    {
                        return "DPMDBI";
                    }
                    else
                    {
                        return GetRegistryValue<string>(sqlRegistry, "DBInstanceName");
                    }
            }

            return null;
        }

        /// <summary>
        /// サービスの存在、及び停止状態のチェック
        /// </summary>
        /// <param name="ServiceNames">サービス名配列</param>
        /// <param name="OptionalServiceNames">オプションのサービス名配列</param>
        internal static void ServiceCheck(string[] ServiceNames, string[] OptionalServiceNames)
        {
            // サービス起動状態チェック
            List<string> serviceStatus = GetStartingService(ServiceNames, OptionalServiceNames);
            // Every service still running is listed on the console before the single exception, so
            // the user sees all of them at once rather than only the first.
            if (serviceStatus.Count != 0)
            {
                // サービスが停止していなかった場合
                foreach (string serviceName in serviceStatus)
                {
                    Console.WriteLine(string.Format(Resource.StartStateServiceImport, serviceName));
                    Logger.DebugLogging(string.Format("{0} is not stopped.", serviceName));
                }

                throw new SscCliExecuteException("Service is not stopped.", null);
            }
        }

        /// <summary>
        /// 停止していないサービスの情報を取得
        /// </summary>
        /// <param name="serviceNames">サービス名の文字列配列</param>
        /// <param name="optionalServiceNames">オプションのサービス名の文字列配列</param>
        /// <returns>停止していないサービス名の文字列List</returns>
        private static List<string> GetStartingService(string[] serviceNames, string[] optionalServiceNames)
        {
            // Required services are checked first; a missing required one throws from CheckService
            // before the optional list is examined.
            List<string> serviceStatus = new List<string>();

            if (serviceNames != null)
            {
                serviceStatus.AddRange(CheckService(serviceNames, false));
            }

            if (optionalServiceNames != null)
            {
                serviceStatus.AddRange(CheckService(optionalServiceNames, true));
            }

            return serviceStatus;
        }

        /// <summary>
        /// 定義のコンポーネントのサービスが存在しているか確認する。
        /// </summary>
        /// <param name="serviceNames">サービス名の文字列配列</param>
        /// <param name="optional">true CliServiceStopのOptional定義から呼ぶ場合オプション処理になる。</param>
        /// <returns>停止していないサービス情報格納した文字列List。 停止している場合格納はされない</returns>
        private static List<string> CheckService(string[] serviceNames, bool optional)
        {
            List<string> serviceStatus = new List<string>();

            // 定義分のサービスの状態を確認する。
            foreach (string serviceName in serviceNames)
            {
                // Constructing a ServiceController does not contact the service; a missing service
                // is detected only when Status is read, which throws InvalidOperationException.
                ServiceController service = new ServiceController(serviceName);
                try
                {
                    // Any state other than Stopped counts as not stopped, including StopPending
                    // and Paused, so a service still shutting down is reported.
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        // サービスが停止していなかった場合
                        serviceStatus.Add(serviceName);
                        Logger.DebugLogging(string.Format("service({0}) is not stopped.", serviceName));
                    }
                    else
                    {
                        Logger.DebugLogging(string.Format("service({0}) is already stoped.", serviceName));
                    }
                }
                catch (InvalidOperationException e)
                {
                    // オプションの場合はログ出力のみで良い
                    if (!optional)
                    {
                        // A missing required service aborts with the original exception attached
                        // as the inner one; a missing optional one is only logged and, never being
                        // added to the list, is treated as stopped.
                        Logger.DebugLogging(string.Format("Service({0}) does not exist.", serviceName));
                        throw new SscCliExecuteException(string.Format(Resource.NotServiceName, serviceName), e);
                    }
                    else
                    {
                        Logger.DebugLogging(string.Format("Service({0}) does not exist. But this service is optional.", serviceName));
                    }
                }
            }

            return serviceStatus;
        }

        /// <summary>
        /// フォルダ、ファイル指定のString存在チェック
        /// </summary>
        /// <param name="pathName">フォルダもしくはファイル名が入った</param>
        /// <returns>true OK、 false NG</returns>
        internal static bool CheckPathName(string pathName)
        {
            // パス名に使用できない文字を取得
            char[] _invalidChars = System.IO.Path.GetInvalidFileNameChars();

            // バックスラッシュで分割
            string[] paths = pathName.Split('\\');
            // The path is split on backslashes only; a forward slash stays inside its segment and
            // is then rejected as an invalid file-name character. Empty segments, as from a
            // trailing or doubled backslash, pass every test.
            for (int i = 0; i < paths.Length; i++)
            {
                // 先頭のドライブ名はチェック対象外
                if (i == 0 && Regex.IsMatch(paths[i], "^[a-zA-Z]:$"))
                {
                    // Only a leading drive segment such as "C:" is exempt; a colon anywhere else
                    // fails the invalid-character test. Example: "C:\App\data" passes,
                    // "C:\App\.conf" and "C:\App\data." fail, and "C:\a:b" fails on the colon.
                    continue;
                }

                string path = paths[i];

                // 「.」から始まっているか
                if (path.StartsWith("."))
                {
                    // The dot tests also reject the relative segments "." and "..", so paths
                    // reaching here must already be normalised, as the GetFullPath calls for
                    // addpath do.
                    return false;
                }

                // 「.」で終わっているか
                if (path.EndsWith("."))
                {
                    return false;
                }

                // 使用できない文字を含んでいるか
                if (path.IndexOfAny(_invalidChars) >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ファイルパスの結合
        /// </summary>
        /// <param name="installFolder">結合元のパス名</param>
        /// <param name="fileName">結合したいファイルパス</param>
        /// <returns>結合したString</returns>
        internal static string PathCombine(string installFolder, string fileName)
        {
            try
            {
                // Path.Combine returns fileName alone when it is rooted. An ArgumentException from
                // it, including its subclass ArgumentNullException for null input, is caught so
                // the bad name is printed before the exception is rethrown.
                return Path.Combine(installFolder, fileName);
            }
            catch (ArgumentException)
            {
                Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, fileName));
                throw;
            }
        }

        /// <summary>
        /// ファイル名チェック
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>true OK、 false NG</returns>
        internal static bool CheckFileName(string fileName)
        {
            // パス名に使用できない文字を取得
            char[] _invalidChars = System.IO.Path.GetInvalidFileNameChars();

            // 「.」から始まっているか
            if (fileName.StartsWith("."))
            {
                return false;
            }

            // 「.」で終わっているか
            if (fileName.EndsWith("."))
            {
                return false;
            }

            // その他使用できない文字をファイルに含んでいるかチェック
            if (fileName.IndexOfAny(_invalidChars) >= 0)
            {
                // Unlike CheckPathName, the whole string is tested as one name, and the invalid
                // set includes the backslash and the colon, so any value carrying a directory or
                // drive part fails here.
                return false;
            }

            // Example: "export.zip" passes, while ".hidden", "name." and "dir\export.zip" fail.
            return true;
        }

        /// <summary>
        /// SSC配下のレジストリキーかどうかチェック
        /// </summary>
        /// <param name="regKey">チェック対象のレジストリキー</param>
        internal static void CheckExportImportRegkey(string regKey)
        {
            // The key is upper-cased before the prefix test, so "hklm\software\..." passes, but
            // only the short HKLM form matches: a key written as HKEY_LOCAL_MACHINE\... throws
            // NotSSCRegistryKey.
            if (!regKey.ToUpper().StartsWith(@"HKLM\SOFTWARE\CALTETIX\"))
            {
                throw new SscCliExecuteException(string.Format(Resource.NotSSCRegistryKey, regKey), null);
            }
        }

        /// <summary>
        /// CollectModeで使われるリモート検知フラグのチェック
        /// </summary>
        /// <param name="componentName">対象コンポーネント名</param>
        /// <param name="registryPath">リモート検知フラグのが入ったレジストリパス</param>
        internal static void CheckRemoteFlag(string componentName, string registryPath)
        {
            // DPMだけは同じ端末上の情報を集めるのにDBSrvRemoteFlagを使っているため、リモートフラグのチェックが必要。
            if (componentName == "DPM")
            {
                // A missing DBSrvRemoteFlag reads as 0 and passes; only the exact value 1 stops
                // collection, and every other component skips the check entirely.
                int result = GetRegistryValue<int>(registryPath, "DBSrvRemoteFlag");

                // リモートで接続している場合は集めないので、ここで処理終了。
                if (result == 1)
                {
                    throw new SscCliExecuteException(string.Format(Resource.RemoteSQL), null);
                }
            }
        }
    }
}
