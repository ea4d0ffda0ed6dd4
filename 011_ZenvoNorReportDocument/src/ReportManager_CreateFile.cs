/*
 * Builds an xlsx report for a server group or a machine from a report definition and its template,
 * and can also list the performance indicators a definition's tables need. A create call settles
 * the time window and chooses the definition by type, name and culture. It then copies the
 * template to the output path, fills the source data through the caller's callback and writes
 * every table through UpdateWorkbook. On any failure the copied file is deleted, and the collected
 * messages become the exception text. UpdateWorkbook first works out which indicators the
 * workbook's tables need and fetches only those. It then attaches machine summaries and actual
 * resource usage, and builds rows for each table in an order that later steps depend on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Win32;
using MireZa.Performance;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// レポート作成を管理するクラスです。
    /// </summary>
    ///
    public partial class ReportManager
    {
        #region ファイル作成

        /// <summary>
        /// サーバプール組織対象のファイルを作成します。
        /// </summary>
        /// <param name="targetGroup">対象のサーバプール組織</param>
        /// <param name="definitionFile">レポート定義ファイル名、又はレポート定義ファイルパスを示す文字列</param>
        /// <param name="outputFile">出力ファイルパスを示す文字列</param>
        /// <param name="perfStart">パフォーマンス情報取得の開始日時</param>
        /// <param name="perfPeriod">パフォーマンス情報取得の期間</param>
        /// <param name="perfInterval">パフォーマンス情報取得の間隔</param>
        /// <returns>処理結果のメッセージリスト</returns>
        /// <exception cref="System.ArgumentNullException">target が null の場合</exception>
        /// <exception cref="ZenvoNor.ReportDocument.ReportDocumentException">レポート作成に失敗した場合</exception>
        public List<string> CreateReportFile(ServerGroup targetGroup,
                                             string definitionFile,
                                             string outputFile,
                                             DateTime perfStart,
                                             TimeSpan perfPeriod,
                                             TimeSpan perfInterval)
        {
            // Checked up front because GetReportType and the data callback both dereference the
            // group.
            if (targetGroup == null)
            {
                throw new ArgumentNullException("targetGroup");
            }

            // The report type is resolved from the group before any file work; the lambda delays
            // fetching the group's data until the private overload has built the ReportSourceData
            // for the chosen time window.
            return CreateReportFile(definitionFile,
                                    outputFile,
                                    perfStart,
                                    perfPeriod,
                                    perfInterval,
                                    GetReportType(targetGroup),
                                    targetGroup.Name,
                                    (srcData) => srcData.RetrieveData(targetGroup));
        }

        /// <summary>
        /// マシン対象のファイルを作成します。
        /// </summary>
        /// <param name="targetMachine">対象のマシン</param>
        /// <param name="definitionFile">レポート定義ファイル名、又はレポート定義ファイルパスを示す文字列</param>
        /// <param name="outputFile">出力ファイルパスを示す文字列</param>
        /// <param name="perfStart">パフォーマンス情報取得の開始日時</param>
        /// <param name="perfPeriod">パフォーマンス情報取得の期間</param>
        /// <param name="perfInterval">パフォーマンス情報取得の間隔</param>
        /// <returns>処理結果のメッセージリスト</returns>
        /// <exception cref="System.ArgumentNullException">target が null の場合</exception>
        /// <exception cref="ZenvoNor.ReportDocument.ReportDocumentException">レポート作成に失敗した場合</exception>
        public List<string> CreateReportFile(Machine targetMachine,
                                             string definitionFile,
                                             string outputFile,
                                             DateTime perfStart,
                                             TimeSpan perfPeriod,
                                             TimeSpan perfInterval)
        {
            // Checked up front because GetReportType and the data callback both dereference the
            // machine.
            if (targetMachine == null)
            {
                throw new ArgumentNullException("targetMachine");
            }

            // Same flow as the group overload; the machine's report type is VMServer, VM or PM, as
            // decided by GetReportType(Machine).
            return CreateReportFile(definitionFile,
                                    outputFile,
                                    perfStart,
                                    perfPeriod,
                                    perfInterval,
                                    GetReportType(targetMachine),
                                    targetMachine.Name,
                                    (srcData) => srcData.RetrieveData(targetMachine));
        }

        /// <summary>
        /// サーバプール組織／マシン対象のファイルを作成します。
        /// </summary>
        /// <param name="definitionFile">レポート定義ファイル名、又はレポート定義ファイルパスを示す文字列</param>
        /// <param name="outputFile">出力ファイルパスを示す文字列</param>
        /// <param name="perfStart">パフォーマンス情報取得の開始日時</param>
        /// <param name="perfPeriod">パフォーマンス情報取得の期間</param>
        /// <param name="perfInterval">パフォーマンス情報取得の間隔</param>
        /// <param name="reportType">作成対象のレポートの種類</param>
        /// <param name="targetName">対象の名称</param>
        /// <param name="retrieveData">データ取得操作のコールバック関数</param>
        /// <returns>処理結果のメッセージリスト</returns>
        /// <exception cref="ZenvoNor.ReportDocument.ReportDocumentException">レポート作成に失敗した場合</exception>
        private List<string> CreateReportFile(string definitionFile,
                                              string outputFile,
                                              DateTime perfStart,
                                              TimeSpan perfPeriod,
                                              TimeSpan perfInterval,
                                              ReportType reportType,
                                              string targetName,
                                              Action<ReportSourceData> retrieveData)
        {
            Logger.Verbose("create: target={0}", targetName);
            // Holds the output path only once the template copy has succeeded; until then it stays
            // null so the catch block has nothing to delete.
            string target = null;

            try
            {
                InitMessages();

                // One UTC timestamp is used as the end of default windows, as the creation time in
                // the source data and for the output file name, so all three agree.
                DateTime createTime = DateTime.UtcNow;

                // 時刻の確定
                DateTime start = perfStart;
                TimeSpan period = perfPeriod;
                // Example: with start and period both unset, period becomes 7 days and start is
                // createTime minus 7 days; with start set three days before createTime and period
                // unset, period becomes 3 days so the window ends at createTime; when both are set
                // they are used unchanged.
                if (start == default(DateTime))
                {
                    if (period == default(TimeSpan))
                    {
                        period = new TimeSpan(7, 0, 0, 0);
                    }

                    start = createTime - period;
                }
                else if (period == default(TimeSpan))
                {
                    period = createTime - start;
                }

                // 時間間隔の確定
                TimeSpan interval = perfInterval;
                // An unset interval falls back to 15 minutes between samples.
                if (interval == default(TimeSpan))
                {
                    interval = new TimeSpan(0, 15, 0);
                }

                // 定義ファイルパスの取得
                string definitionDirectoryPath = GetDefinitionDirectoryPath();
                // With no definition name, the definition is chosen by report type and culture
                // from all files in the directory; with a name, that file or Id is loaded and must
                // match the type, while a culture mismatch only adds a warning.
                ReportDefinition definition = string.IsNullOrEmpty(definitionFile) ? GetReportDefinition(definitionDirectoryPath, reportType) : GetReportDefinition(definitionDirectoryPath, definitionFile, reportType);
                // The reason for a missing definition is already in the message list (not found,
                // unreadable or no match), so the exception carries an empty text and
                // GetExceptionMessage in the catch below supplies the messages.
                if (definition == null)
                {
                    throw new ReportDocumentException(string.Empty);
                }
                // A definition without a template cannot produce a workbook, so it is rejected
                // before any file is written.
                if (string.IsNullOrEmpty(definition.Template))
                {
                    throw new ReportDocumentException(string.Format(Resource.NotSpecifiedTemplateFile, definitionFile));
                }
                // A template named by a relative path is resolved against the definition
                // directory, not the output directory.
                string templateFilePath = GetFilePath(definitionDirectoryPath, definition.Template);
                if (!File.Exists(templateFilePath))
                {
                    throw new ReportDocumentException(string.Format(Resource.NotFoundTemplateFile, templateFilePath));
                }

                // 出力ファイルパスの取得
                string outputDirectoryPath = GetOutputDirectoryPath();
                // Without an output name the file goes into the output directory as
                // name_YYYYMMDD_hhmmss.xlsx in local time; a relative output name is combined with
                // the output directory and a rooted one is used as given.
                string outputFilePath = string.IsNullOrEmpty(outputFile) ? Path.Combine(outputDirectoryPath, GetOutputFileName(targetName, createTime)) : GetFilePath(outputDirectoryPath, outputFile);

                // ファイルの作成
                File.Copy(templateFilePath, outputFilePath);
                // Assigned only after File.Copy succeeds; File.Copy without overwrite throws when
                // the output file already exists, so such a file is never deleted by the catch
                // block below.
                target = outputFilePath;
                // The document is disposed on leaving this block, whether the data steps succeed
                // or throw, before the success message is added or the catch runs.
                using (XlsxDocument doc = new XlsxDocument(outputFilePath, definition))
                {
                    // Source data is retrieved only after the template copy opened as a document,
                    // so an unusable template fails before any data retrieval.
                    ReportSourceData srcData = ReportSourceData.New(reportType, createTime, start, period, interval);
                    // The callback supplied by the public overload fills srcData for the group or
                    // machine.
                    retrieveData(srcData);
                    UpdateWorkbook(doc, srcData);
                }

                // The success message is appended after any warnings collected during definition
                // lookup and data retrieval.
                AddMessage(Resource.CreatedReportFile, outputFilePath);

                return GetMessages();
            }
            catch (Exception e)
            {
                // Every failure, including ones thrown by the callback or while writing tables, is
                // logged and rethrown as ReportDocumentException after the partly written output
                // file is deleted.
                Logger.Error(e);

                // ファイル削除
                if (target != null)
                {
                    File.Delete(target);
                }

                // The exception text combines the collected messages with the original error; see
                // GetExceptionMessage for the exact joining.
                throw new ReportDocumentException(GetExceptionMessage(e));
            }
            finally
            {
                Logger.Verbose("create: done");
            }
        }

        #endregion

        #region 所要パフォーマンス指標取得

        /// <summary>
        /// パフォーマンス情報取得に要する指標一覧を取得します。
        /// </summary>
        /// <param name="definitionFile">レポート定義ファイル名、又はレポート定義ファイルパスを示す文字列</param>
        /// <param name="type">サーバプール組織の種類</param>
        /// <returns>パフォーマンス情報取得に要する指標一覧</returns>
        public HashSet<string> GetRequiredPerformanceIndicators(string definitionFile, ServerGroupType type)
        {
            // Holds the temporary copy's path so the finally block can delete it on both success
            // and failure.
            string target = null;

            try
            {
                InitMessages();

                // A definition name is mandatory here; unlike CreateReportFile there is no lookup
                // by report type. The ArgumentException is caught below and rethrown as
                // ReportDocumentException.
                if (string.IsNullOrEmpty(definitionFile))
                {
                    throw new ArgumentException("definitionFile");
                }

                // 定義ファイルパスの取得
                string definitionDirectoryPath = GetDefinitionDirectoryPath();
                // Loaded by path or Id only; neither the report type nor the culture is checked on
                // this path.
                ReportDefinition definition = GetReportDefinition(definitionDirectoryPath, definitionFile);
                if (definition == null)
                {
                    throw new ReportDocumentException(string.Empty);
                }
                if (string.IsNullOrEmpty(definition.Template))
                {
                    throw new ReportDocumentException(string.Format(Resource.NotSpecifiedTemplateFile, definitionFile));
                }
                string templateFilePath = GetFilePath(definitionDirectoryPath, definition.Template);
                if (!File.Exists(templateFilePath))
                {
                    throw new ReportDocumentException(string.Format(Resource.NotFoundTemplateFile, templateFilePath));
                }

                // ファイルのコピー
                target = Path.GetTempFileName();
                // GetTempFileName has already created an empty file at that path, so the copy must
                // overwrite it; working on a copy leaves the template itself untouched while the
                // workbook is opened.
                File.Copy(templateFilePath, target, true);
                using (XlsxDocument doc = new XlsxDocument(target, definition))
                {
                    // Only the three server group types listed get indicators; any other type
                    // yields an empty set. The return runs inside the using, so the document is
                    // disposed before the finally block deletes the file.
                    return (type == ServerGroupType.VMServerGroup) ? GetRequiredPerfIndicatorsVMServer(doc) :
                           (type == ServerGroupType.VMGroup) ? GetRequiredPerfIndicatorsVM(doc) :
                           (type == ServerGroupType.PMGroup) ? GetRequiredPerfIndicatorsPM(doc) :
                           new HashSet<string>();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw new ReportDocumentException(GetExceptionMessage(e));
            }
            finally
            {
                // Deletes the temporary copy once the document is closed, whether the method
                // returns or throws.
                if (target != null)
                {
                    File.Delete(target);
                }
            }
        }

        #endregion

        #region 例外

        /// <summary>
        /// 指定された例外の原因となったエラーの説明を含むメッセージを取得します。
        /// </summary>
        /// <returns>原因となったエラーの説明を含むメッセージ</returns>
        private string GetExceptionMessage(Exception e)
        {
            // Example: messages "A" and "B" with exception text "C" give "A\nB\nC"; with no
            // messages the result is just "C"; with messages and an exception whose text is empty,
            // only the messages are returned.
            string message = GetMessageString();
            if (!string.IsNullOrEmpty(message))
            {
                if (!string.IsNullOrEmpty(e.Message))
                {
                    return string.Format("{0}\n{1}", message, e.Message);
                }
                return message;
            }
            return e.Message;
        }

        #endregion

        #region 種類の取得

        /// <summary>
        /// サーバプール組織からレポート種類を取得します。
        /// </summary>
        /// <param name="group">サーバプール組織</param>
        /// <returns>レポートの種類</returns>
        private ReportType GetReportType(ServerGroup group)
        {
            switch (group.Type)
            {
                // Groups that are themselves of these types yield Unknown, which MatchReportType
                // never accepts, so a report for them fails at the definition lookup.
                case ServerGroupType.Unknown:
                case ServerGroupType.PMGroup:
                case ServerGroupType.VMGroup:
                case ServerGroupType.VMServerGroup:
                    return ReportType.Unknown;

                default:
                    // A top-level category (no parent group) is classified by its own subtype: the
                    // VM folder for setting subtype gives VMGroup, any other subtype gives
                    // Category.
                    if (group.Type == ServerGroupType.Category && group.ParentGroupId == Guid.Empty)
                    {
                        return (group.SubType == ServerGroupSubType.VMFolderForSetting) ? ReportType.VMGroup : ReportType.Category;
                    }

                    // Every other case needs the configuration database, opened in one transaction
                    // for the lookups below.
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        Dao.ServerGroup groupDao = tran.GetDao<Dao.ServerGroup>();
                        if (group.Type == ServerGroupType.Category)
                        {
                            // A nested category is classified by the subtype of the top group that
                            // ReadTop returns; if there is no top group the type is Unknown.
                            ServerGroup topGroup = groupDao.ReadTop(group);
                            if (topGroup == null)
                            {
                                return ReportType.Unknown;
                            }

                            return (topGroup.SubType == ServerGroupSubType.VMFolderForSetting) ? ReportType.VMGroup : ReportType.Category;
                        }

                        // 配下のサーバプール組織の種類から判定する
                        foreach (ServerGroup child in groupDao.Enumerate(group))
                        {
                            // Only the first child is examined and its type decides the result: a
                            // group whose first child is a VMGroup gives ReportType.VMGroup
                            // whatever the later children are.
                            return (child.Type == ServerGroupType.VMServerGroup) ? ReportType.VMServerGroup :
                                   (child.Type == ServerGroupType.VMGroup) ? ReportType.VMGroup :
                                   (child.Type == ServerGroupType.PMGroup) ? ReportType.PMGroup :
                                   ReportType.Unknown;
                        }
                    }

                    // Reached when the group has no children at all.
                    return ReportType.Unknown;
            }
        }

        /// <summary>
        /// マシンからレポート種類を取得します。
        /// </summary>
        /// <param name="machine">マシン</param>
        /// <returns>レポートの種類</returns>
        private ReportType GetReportType(Machine machine)
        {
            // MachineData is built only to read its VM server and VM flags; a VM server is checked
            // first, and a machine that is neither is reported as a physical machine.
            MachineData md = MachineData.New(machine, null);
            return md.IsVMServer ? ReportType.VMServer :
                   md.IsVM ? ReportType.VM :
                   ReportType.PM;
        }

        #endregion

        #region レポート定義の取得

        /// <summary>
        /// 定義ファイルディレクトリから、対象のレポート定義を取得します。
        /// </summary>
        /// <param name="definitionDirPath">レポート定義ファイルを格納するディレクトリ</param>
        /// <param name="type">レポートの種類</param>
        /// <returns>レポート定義</returns>
        private ReportDefinition GetReportDefinition(string definitionDirPath, ReportType type)
        {
            List<ReportDefinition> definitions = new List<ReportDefinition>();
            // Every readable definition in the directory whose type covers the requested type is a
            // candidate; unreadable files were already skipped, with a message, by
            // ReadReportDefinition.
            foreach (ReportDefinition definition in GetReportDefinitions(definitionDirPath))
            {
                if (MatchReportType(definition, type))
                {
                    definitions.Add(definition);
                }
            }

            // Culture decides among the candidates; because GetReportDefinitions sorts by Id, the
            // first candidate in Id order with the best culture wins.
            ReportDefinition definition2 = GetReportDefinitionByCulture(definitions);
            if (definition2 == null)
            {
                // No candidate matched both type and culture, so the directory is named in a
                // message that later becomes the exception text.
                this.AddMessage(Resource.NotFoundAvailableDefinitionFiles, definitionDirPath);
            }

            return definition2;
        }

        /// <summary>
        /// 定義ファイルディレクトリ、又は指定された定義ファイルから、対象のレポート定義を取得します。
        /// </summary>
        /// <param name="definitionDirPath">レポート定義ファイルを格納するディレクトリ</param>
        /// <param name="definitionFile">レポート定義ファイル名、又はレポート定義ファイルパスを示す文字列</param>
        /// <param name="type">レポートの種類</param>
        /// <returns>レポート定義</returns>
        private ReportDefinition GetReportDefinition(string definitionDirPath, string definitionFile, ReportType type)
        {
            // Null here means the name was neither a readable file nor a known Id; the reason is
            // already in the messages.
            ReportDefinition reportDefinition = GetReportDefinition(definitionDirPath, definitionFile);
            if (reportDefinition == null)
            {
                return null;
            }

            // A definition of the wrong type is an error, reported with the definition's own type
            // string.
            if (!MatchReportType(reportDefinition, type))
            {
                throw new ReportDocumentException(string.Format(Resource.NotMatchDefinitionFileType, definitionFile, reportDefinition.Type));
            }

            if (!MatchCulture(reportDefinition))
            {
                // 国別環境が一致しない場合は、警告とする。
                this.AddMessage(Resource.NotMatchDefinitionFileCulture, definitionFile, reportDefinition.Culture);
            }

            return reportDefinition;
        }

        /// <summary>
        /// 定義ファイルディレクトリ、又は指定された定義ファイルから、対象のレポート定義を取得します。
        /// </summary>
        /// <param name="definitionDirPath">レポート定義ファイルを格納するディレクトリ</param>
        /// <param name="definitionFile">レポート定義ファイル名、又はレポート定義ファイルパスを示す文字列</param>
        /// <returns>レポート定義</returns>
        private ReportDefinition GetReportDefinition(string definitionDirPath, string definitionFile)
        {
            // The argument is tried as a file first: a rooted path is used as is, otherwise it is
            // taken relative to the definition directory.
            string definitionFilePath = GetFilePath(definitionDirPath, definitionFile);
            if (File.Exists(definitionFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ReportDefinition));
                // If the file exists but cannot be deserialized this returns null, and the Id
                // search below is not tried.
                return ReadReportDefinition(serializer, definitionFilePath);
            }

            // Otherwise the argument is treated as a definition Id and compared exactly, case
            // included, against every definition in the directory; the first match in sorted order
            // is returned.
            foreach (ReportDefinition reportDefinition in GetReportDefinitions(definitionDirPath))
            {
                if (reportDefinition.Id == definitionFile)
                {
                    return reportDefinition;
                }
            }

            this.AddMessage(Resource.NotFoundDefinitionFile, definitionFile);
            return null;
        }

        /// <summary>
        /// 指定されたディレクトリに格納されている全てのレポート定義を取得します。
        /// </summary>
        /// <param name="definitionDirPath">レポート定義ファイルを格納するディレクトリ</param>
        /// <returns>レポート定義</returns>
        private List<ReportDefinition> GetReportDefinitions(string definitionDirPath)
        {
            // One serializer instance is reused for every file in the directory.
            XmlSerializer serializer = new XmlSerializer(typeof(ReportDefinition));
            List<ReportDefinition> definitions = new List<ReportDefinition>();
            // Directory.GetFiles throws when the directory does not exist; the public methods'
            // catch blocks turn that into a ReportDocumentException.
            foreach (string path in Directory.GetFiles(definitionDirPath))
            {
                // The suffix test is case-sensitive, so a file ending in .XML is not read.
                if (path.EndsWith(".xml"))
                {
                    ReportDefinition reportDefinition = ReadReportDefinition(serializer, path);
                    if (reportDefinition != null)
                    {
                        definitions.Add(reportDefinition);
                    }
                }
            }

            // Zero or one definition needs no sorting.
            if (definitions.Count <= 1)
            {
                return definitions;
            }

            // Definitions with an Id come first in string.Compare order and those without an Id go
            // last; for example Ids "b", "" and "a" sort to "a", "b", "".
            definitions.Sort(
                (x, y) => string.IsNullOrEmpty(x.Id) ? (string.IsNullOrEmpty(y.Id)) ? 0 : 1 :
                          string.IsNullOrEmpty(y.Id) ? -1 : string.Compare(x.Id, y.Id));
            return definitions;
        }

        /// <summary>
        /// 指定されたレポート定義が、レポートの種類と一致するかを判定します。
        /// </summary>
        /// <param name="rd">レポート定義</param>
        /// <param name="type">レポートの種類</param>
        /// <returns>一致すればtrue。それ以外はfalseを返す。</returns>
        private bool MatchReportType(ReportDefinition rd, ReportType type)
        {
            // Unknown never matches any definition, which is how unsupported group types end up
            // with no definition.
            if (type == ReportType.Unknown)
            {
                return false;
            }

            // A definition without a type string matches no report type.
            if (string.IsNullOrEmpty(rd.Type))
            {
                return false;
            }

            ReportType type2;
            // Parsing ignores case and accepts several names separated by commas, which combine
            // into one value.
            if (!Enum.TryParse(rd.Type, true, out type2))
            {
                return false;
            }

            // True when every bit of the requested type is set in the definition's type; for a
            // definition typed "VM, PM", a request for VM always matches because VM & (VM | PM)
            // equals VM.
            return ((type & type2) == type);
        }

        /// <summary>
        /// 指定されたレポート定義から、国別環境と一致するかを判定します。
        /// </summary>
        /// <param name="rd">レポート定義</param>
        /// <returns>レポート定義の報国別環境と現在の報国別環境が一致しなければfalse。それ以外はtrueを返す。</returns>
        private bool MatchCulture(ReportDefinition rd)
        {
            // Walks the current culture and its parents up to, but not including, the invariant
            // culture; for ja-JP it compares ja-JP and then ja.
            for (CultureInfo current = CultureInfo.CurrentCulture; !current.Equals(CultureInfo.InvariantCulture); current = current.Parent)
            {
                if (current.Equals(rd.CultureInfo))
                {
                    return true;
                }
            }

            // When nothing in that chain matches, only an English definition (defaultCulture,
            // "en") still counts as a match.
            return this.defaultCulture.Equals(rd.CultureInfo);
        }

        /// <summary>
        /// 指定された算定レポート定義リストから、国別環境に対して最適なレポート定義プロパティにアクセスして取得します。
        /// </summary>
        /// <param name="definitions">レポート定義リスト</param>
        /// <returns>レポート定義、対象がなければ null を返す。</returns>
        private ReportDefinition GetReportDefinitionByCulture(List<ReportDefinition> definitions)
        {
            // An empty candidate list has nothing to choose from.
            if (definitions.Count <= 0)
            {
                return null;
            }

            // The most specific culture is tried first across all candidates: with current culture
            // fr-CA, an fr-CA definition beats an fr one, which beats the English fallback.
            for (CultureInfo culture = CultureInfo.CurrentCulture; !culture.Equals(CultureInfo.InvariantCulture); culture = culture.Parent)
            {
                foreach (ReportDefinition definition in definitions)
                {
                    if (culture.Equals(definition.CultureInfo))
                    {
                        return definition;
                    }
                }
            }

            // No candidate is in the current culture chain, so the first English definition in
            // sorted order is used.
            foreach (ReportDefinition definition2 in definitions)
            {
                if (this.defaultCulture.Equals(definition2.CultureInfo))
                {
                    return definition2;
                }
            }

            // Candidates exist but none is in the culture chain or English; the caller then
            // reports that no usable definition was found.
            return null;
        }

        /// <summary>
        /// 指定されたパスに存在するレポート定義を読み込みます。デシリアライズに失敗した場合は、null を返します。
        /// </summary>
        /// <param name="serializer">XMLシリアライザ</param>
        /// <param name="path">ファイルパス</param>
        /// <returns>レポート定義</returns>
        private ReportDefinition ReadReportDefinition(XmlSerializer serializer, string path)
        {
            try
            {
                // UTF-8 without a byte order mark is the default encoding; StreamReader still
                // detects a byte order mark if the file has one.
                using (StreamReader reader = new StreamReader(path, new UTF8Encoding(false)))
                {
                    ReportDefinition rd = (ReportDefinition)serializer.Deserialize(reader);
                    // Name is overwritten with the file path whatever the XML contained.
                    rd.Name = path;
                    Logger.Verbose("def: path={0}, id={1}, type={2}, culture={3}", path, rd.Id, rd.Type, rd.Culture);
                    return rd;
                }
            }
            catch (Exception e)
            {
                // Any read or deserialization error is logged and recorded as a message instead of
                // being thrown, so one bad file does not stop a directory scan.
                Logger.Error(e);
                this.AddMessage(Resource.FailedToReadDefinitionFile, path, e.Message);
            }

            return null;
        }

        #endregion

        #region パスの取得

        /// <summary>
        /// 基準となるパスから対象のファイルパスを取得します。
        /// </summary>
        /// <param name="baseDirPath">基準となるパス</param>
        /// <param name="file">ファイルパス、又はファイル名</param>
        /// <returns>ファイルパス</returns>
        private string GetFilePath(string baseDirPath, string file)
        {
            // A rooted argument ignores the base directory; anything else, including a bare file
            // name, is combined with it.
            return Path.IsPathRooted(file) ? file : Path.Combine(baseDirPath, file);
        }

        /// <summary>
        /// レポート定義ファイルを格納するディレクトリのパスを取得します。
        /// </summary>
        /// <returns>レポート定義ファイルを格納するディレクトリのパス</returns>
        private string GetDefinitionDirectoryPath()
        {
            // The registry value may be rooted or relative; the default and other relative values
            // are placed under the configuration directory, which itself comes from the registry
            // or its built-in default.
            string definitionDir = GetRegistryValue(registryPath, keyDefinitionDir, defaultDefinitionDir);
            return Path.IsPathRooted(definitionDir) ? definitionDir : Path.Combine(GetConfDirectoryPath(), definitionDir);
        }

        /// <summary>
        /// レポートを出力するディレクトリのパスを取得します。
        /// </summary>
        /// <returns>レポートを出力するディレクトリのパス</returns>
        private string GetOutputDirectoryPath()
        {
            // A relative output directory, including the default, is placed under the install
            // directory rather than the configuration directory.
            string outputDir = GetRegistryValue(registryPath, keyOutputDir, defaultOutputDir);
            return Path.IsPathRooted(outputDir) ? outputDir : Path.Combine(GetInstallDirectoryPath(), outputDir);
        }

        /// <summary>
        /// レポートを出力するファイル名を取得します。
        /// </summary>
        /// <returns>レポートを出力するファイル名</returns>
        private string GetOutputFileName(string targetName, DateTime createTime)
        {
            // createTime is UTC, so it is converted to local time first; the D2 and D4 formats pad
            // with zeros, so month 3 becomes 03 and second 5 becomes 05.
            DateTime dt = createTime.ToLocalTime(); // UTC→local
            return string.Format(outputFilenameFormat, targetName, dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        }

        /// <summary>
        /// 導入ディレクトリのパスを取得します。
        /// </summary>
        /// <returns>導入ディレクトリのパス</returns>
        private string GetInstallDirectoryPath()
        {
            // Install directory from the shared registry key, or the built-in default.
            return GetRegistryValue(baseRegistryPath, keyInstallDirPath, defaultInstallDirPath);
        }

        /// <summary>
        /// 設定ファイル格納ディレクトリのパスを取得します。
        /// </summary>
        /// <returns>設定ファイル格納ディレクトリのパス</returns>
        private string GetConfDirectoryPath()
        {
            // Configuration directory from the shared registry key, or the built-in default.
            return GetRegistryValue(baseRegistryPath, keyConfDirPath, defaultConfDirPath);
        }

        /// <summary>
        /// 指定したパスにある指定した名前と値を持つレジストリキーを開き、対応する値を返します。
        /// キーが開けない場合または値が存在しない場合はデフォルト値を返します。
        /// </summary>
        /// <typeparam name="T">レジストリ値の型</typeparam>
        /// <param name="path">ローカルマシンのルートからのパス</param>
        /// <param name="key">取得する値のキー</param>
        /// <param name="defaultValue">キーが見つからない場合に返される値</param>
        /// <returns>指定されたパスにあるキー 'name' に関連付けられた値、存在しなければ 'defaultValue'</returns>
        private T GetRegistryValue<T>(string path, string key, T defaultValue)
        {
            try
            {
                // Opened read-only under HKEY_LOCAL_MACHINE. OpenSubKey returns null for a missing
                // subkey, so the dereference throws; a stored value that cannot be cast to T
                // throws too. Both land in the empty catch, and defaultValue is returned.
                using (RegistryKey lmKey = Registry.LocalMachine.OpenSubKey(path))
                {
                    return (T)lmKey.GetValue(key, defaultValue);
                }
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }

        #endregion

        #region ワークシートの更新

        /// <summary>
        /// ワークシートを更新します。
        /// </summary>
        /// <param name="doc">Excelドキュメント</param>
        /// <param name="srcData">ソースデータ</param>
        private void UpdateWorkbook(XlsxDocument doc, ReportSourceData srcData)
        {
            // The indicator sets are computed from the workbook's tables before retrieval, so only
            // indicators that some table will show are requested; the same sets later decide which
            // performance tables UpdateTablePerformance fills.
            HashSet<string> perfIndicatorsVmServer = GetRequiredPerfIndicatorsVMServer(doc);
            HashSet<string> perfIndicatorsVm = GetRequiredPerfIndicatorsVM(doc);
            HashSet<string> perfIndicatorsPm = GetRequiredPerfIndicatorsPM(doc);
            HashSet<string> perfIndicatorsResources = GetRequiredPerfIndicatorsResourcePool(doc);

            // パフォーマンス情報の取得
            this.Sysmon.RetrievePerformanceData(srcData.VMServers, perfIndicatorsVmServer, srcData.StartTime, srcData.Period, srcData.Interval);
            this.Sysmon.RetrievePerformanceData(srcData.VMs, perfIndicatorsVm, srcData.StartTime, srcData.Period, srcData.Interval);
            this.Sysmon.RetrievePerformanceData(srcData.PMs, perfIndicatorsPm, srcData.StartTime, srcData.Period, srcData.Interval);
            // All four retrievals use the window and interval stored in the source data, so every
            // table covers the same period.
            this.Sysmon.RetrievePerformanceData(srcData.ResourcePools, perfIndicatorsResources, srcData.StartTime, srcData.Period, srcData.Interval);

            // 仮想サーバ情報概要の取得
            RetrieveMachineSummary(srcData.VMServers);

            // リソースプール情報 消費リソース（実動分）情報
            RetrieveResourcePoolActuallyConsumed(srcData);

            // 各テーブルへの書き込み
            doc.InsertToTable(this.TableKey.ReportSummary, NewTableDataReportSummary(srcData));
            // The table writes come after the summary and usage steps because machine, storage and
            // resource pool rows read the Summary, StorageStatus and Used values those steps set.
            // Building machine rows also rewrites some performance series in place
            // (ComplementPerformanceData), and the performance tables written further down then
            // read those values.
            doc.InsertToTable(this.TableKey.VMServerList, NewTableDataMachineList(srcData.VMServers, srcData.CreateTime));
            doc.InsertToTable(this.TableKey.VMList, NewTableDataMachineList(srcData.VMs, srcData.CreateTime));
            doc.InsertToTable(this.TableKey.PMList, NewTableDataMachineList(srcData.PMs, srcData.CreateTime));
            doc.InsertToTable(this.TableKey.StorageList, NewTableDataStorageList(srcData));
            doc.InsertToTable(this.TableKey.ResourcePoolSummary, NewTableDataResourcePoolSummary(srcData));
            doc.InsertToTable(this.TableKey.SubResourcePoolSummary, NewTableDataSubResourcePoolSummary(srcData));
            doc.InsertToTable(this.TableKey.ResourcePoolVMCreatableCount, NewTableDataResourcePoolVMCreatableCount(srcData));
            doc.InsertToTable(this.TableKey.SubResourcePoolVMCreatableCount, NewTableDataSubResourcePoolVMCreatableCount(srcData));
            // The history builder always returns entries for the job, event and log tables, even
            // when they have no rows.
            foreach (KeyValuePair<string, List<List<CellData>>> pair in NewTableDataHistory(srcData))
            {
                doc.InsertToTable(pair.Key, pair.Value);
            }
            // Performance tables for each machine category are written only when the category has
            // machines; each pair is a data table key and its summary table key.
            if (srcData.VMServers.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in this.VMServerPerformanceTables)
                {
                    UpdateTablePerformance(doc, srcData.VMServers, perfIndicatorsVmServer, pair.Key, pair.Value);
                }
            }
            if (srcData.VMs.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in this.VMPerformanceTables)
                {
                    UpdateTablePerformance(doc, srcData.VMs, perfIndicatorsVm, pair.Key, pair.Value);
                }
            }
            if (srcData.PMs.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in this.PMPerformanceTables)
                {
                    UpdateTablePerformance(doc, srcData.PMs, perfIndicatorsPm, pair.Key, pair.Value);
                }
            }
            // Resource pool tables need a non-null, non-empty pool list; the single-pool tables
            // are always built from the first pool only.
            if (srcData.ResourcePools != null && srcData.ResourcePools.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in this.ResourcePoolPerformanceTables)
                {
                    UpdateTablePerformance(doc, srcData.ResourcePools, perfIndicatorsResources, pair.Key, pair.Value);
                }
                foreach (KeyValuePair<string, string> pair in this.SingleResourcePoolPerformanceTables)
                {
                    doc.InsertToTable(pair.Key, NewTableDataSingleResourcePoolPerformance(srcData.ResourcePools[0], pair.Key));
                }
            }

            // 残りのテーブルの先後処理
            doc.FillRestTables();
        }

        /// <summary>
        /// 指定したテーブルのパフォーマンス情報を更新します。
        /// </summary>
        /// <typeparam name="T">対象オブジェクトの型</typeparam>
        /// <param name="doc">Excelドキュメント</param>
        /// <param name="srcData">対象のリスト</param>
        /// <param name="perfIndicators">パフォーマンス指標</param>
        /// <param name="tableKey">パフォーマンス情報テーブルのキー</param>
        /// <param name="summaryKey">パフォーマンス情報集計テーブルのキー</param>
        private void UpdateTablePerformance<T>(XlsxDocument doc, List<T> srcData, HashSet<string> perfIndicators, string tableKey, string summaryKey) where T : ISysmonTargetData
        {
            // The setting for the table key supplies its indicator and unit conversion; a table
            // with no setting is left untouched.
            PerfDataSetting pds = this.PerfIndicators.GetTablePerfDataSetting(tableKey);
            if (pds == null)
            {
                return;
            }

            // An indicator missing from the required set was not retrieved, so the table is
            // skipped.
            if (!perfIndicators.Contains(pds.Indicator))
            {
                return;
            }

            // 取得データ数を公称値にしたパフォーマンス情報リストを作成し、テーブルに追加する。
            List<List<CellData>> tableData = NewTableDataPerformance<T>(srcData, tableKey, pds);
            // Rows are built before checking that the workbook contains the table, because they
            // are cached below even when it does not.
            XlsxTable table = doc.GetTable(tableKey);
            if (table != null)
            {
                // 対象オブジェクト名を列名とした列を追加する。
                List<string> machineNames = new List<string>();
                // Only targets that actually have performance data get a column, and the names are
                // sorted with string.Compare.
                foreach (T src in srcData)
                {
                    if (src.Performance != null && src.Performance.Count > 0)
                    {
                        machineNames.Add(src.Name);
                    }
                }
                machineNames.Sort(string.Compare);

                // The template's existing column keys, without the DateTime column, are passed
                // along with the new names.
                HashSet<string> columnKeys = new HashSet<string>((ICollection<string>)table.Property.Columns.Keys);
                columnKeys.Remove(this.ColumnKey.DateTime);
                table.AddColumns(machineNames, columnKeys);

                // データを挿入する。
                table.InsertData(tableData);
            }

            // テーブルデータをキャッシュしておく。
            doc.AddTableDataCache(tableKey, tableData);

            // パフォーマンス情報集計
            if (summaryKey == null)
            {
                // Tables without a summary key, such as every resource pool table, stop after
                // caching their data.
                return;
            }

            // パフォーマンス情報の集計
            tableData = NewTableDataPerformanceSummary(tableData);
            // The summary is a single row of maximum, minimum, average and their times, computed
            // from per-timestamp totals; see NewTableDataPerformanceSummary.
            table = doc.GetTable(summaryKey);
            if (table != null)
            {
                // データを挿入する。
                table.InsertData(tableData);
            }

            // テーブルデータをキャッシュしておく。
            doc.AddTableDataCache(summaryKey, tableData);
        }

        #endregion private メソッド

        #region パフォーマンス指標取得（テーブルごと）

        /// <summary>
        /// 仮想サーバパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> VMServerPerformanceTables
        {
            get
            {
                // Built once per manager and then reused; the same map drives both indicator
                // discovery and table writing.
                if (this.vmsPerfTables != null)
                {
                    return this.vmsPerfTables;
                }

                this.vmsPerfTables = GetVMServerPerformanceTables();
                return this.vmsPerfTables;
            }
        }

        /// <summary>
        /// 仮想サーバ情報のパフォーマンス情報表定義を取得します。
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetVMServerPerformanceTables()
        {
            // Each entry maps a VM server data table key to the key of its summary table.
            Dictionary<string, string> tables = new Dictionary<string, string>();
            tables[this.TableKey.VMServerCpuUsageMHz] = this.TableKey.VMServerCpuUsageMHzSummary;
            tables[this.TableKey.VMServerCpuUsagePercent] = this.TableKey.VMServerCpuUsagePercentSummary;
            tables[this.TableKey.VMServerCpuSystemUsagePercent] = this.TableKey.VMServerCpuSystemUsagePercentSummary;
            tables[this.TableKey.VMServerCpuUserUsagePercent] = this.TableKey.VMServerCpuUserUsagePercentSummary;
            tables[this.TableKey.VMServerMemoryUsageMB] = this.TableKey.VMServerMemoryUsageMBSummary;
            tables[this.TableKey.VMServerMemoryUsagePercent] = this.TableKey.VMServerMemoryUsagePercentSummary;
            tables[this.TableKey.VMServerNetworkTransferMBps] = this.TableKey.VMServerNetworkTransferMBpsSummary;
            tables[this.TableKey.VMServerNetworkReceptionMBps] = this.TableKey.VMServerNetworkReceptionMBpsSummary;
            tables[this.TableKey.VMServerNetworkTransmissionMBps] = this.TableKey.VMServerNetworkTransmissionMBpsSummary;
            tables[this.TableKey.VMServerDiskTransferMBps] = this.TableKey.VMServerDiskTransferMBpsSummary;
            tables[this.TableKey.VMServerDiskIOPS] = this.TableKey.VMServerDiskIOPSSummary;
            tables[this.TableKey.VMServerDiskReadMBps] = this.TableKey.VMServerDiskReadMBpsSummary;
            tables[this.TableKey.VMServerDiskWriteMBps] = this.TableKey.VMServerDiskWriteMBpsSummary;
            tables[this.TableKey.VMServerDiskReadIOPS] = this.TableKey.VMServerDiskReadIOPSSummary;
            tables[this.TableKey.VMServerDiskWriteIOPS] = this.TableKey.VMServerDiskWriteIOPSSummary;
            tables[this.TableKey.VMServerDiskUsageGB] = this.TableKey.VMServerDiskUsageGBSummary;
            tables[this.TableKey.VMServerDiskUsagePercent] = this.TableKey.VMServerDiskUsagePercentSummary;
            tables[this.TableKey.VMServerCurrentPowerW] = this.TableKey.VMServerCurrentPowerWSummary;
            return tables;
        }

        /// <summary>
        /// 仮想サーバ情報のパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> VMPerformanceTables
        {
            get
            {
                if (this.vmPerfTables != null)
                {
                    return this.vmPerfTables;
                }

                // Built once per manager and then reused.
                this.vmPerfTables = GetVMPerformanceTables();
                return this.vmPerfTables;
            }
        }

        /// <summary>
        /// 仮想サーバ情報のパフォーマンス情報表定義を取得します。
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetVMPerformanceTables()
        {
            // Each entry maps a VM data table key to its summary table key, including separate
            // guest and host variants.
            Dictionary<string, string> tables = new Dictionary<string, string>();
            tables[this.TableKey.VMCpuUsageMHz] = this.TableKey.VMCpuUsageMHzSummary;
            tables[this.TableKey.VMCpuUsagePercent] = this.TableKey.VMCpuUsagePercentSummary;
            tables[this.TableKey.VMCpuSystemUsagePercent] = this.TableKey.VMCpuSystemUsagePercentSummary;
            tables[this.TableKey.VMCpuUserUsagePercent] = this.TableKey.VMCpuUserUsagePercentSummary;
            tables[this.TableKey.VMGuestCpuUsageMHz] = this.TableKey.VMGuestCpuUsageMHzSummary;
            tables[this.TableKey.VMGuestCpuUsagePercent] = this.TableKey.VMGuestCpuUsagePercentSummary;
            tables[this.TableKey.VMHostCpuUsageMHz] = this.TableKey.VMHostCpuUsageMHzSummary;
            tables[this.TableKey.VMHostCpuUsagePercent] = this.TableKey.VMHostCpuUsagePercentSummary;
            tables[this.TableKey.VMMemoryUsageMB] = this.TableKey.VMMemoryUsageMBSummary;
            tables[this.TableKey.VMMemoryUsagePercent] = this.TableKey.VMMemoryUsagePercentSummary;
            tables[this.TableKey.VMGuestMemoryUsageMB] = this.TableKey.VMGuestMemoryUsageMBSummary;
            tables[this.TableKey.VMGuestMemoryUsagePercent] = this.TableKey.VMGuestMemoryUsagePercentSummary;
            tables[this.TableKey.VMHostMemoryUsageMB] = this.TableKey.VMHostMemoryUsageMBSummary;
            tables[this.TableKey.VMHostMemoryUsagePercent] = this.TableKey.VMHostMemoryUsagePercentSummary;
            tables[this.TableKey.VMNetworkTransferMBps] = this.TableKey.VMNetworkTransferMBpsSummary;
            tables[this.TableKey.VMNetworkReceptionMBps] = this.TableKey.VMNetworkReceptionMBpsSummary;
            tables[this.TableKey.VMNetworkTransmissionMBps] = this.TableKey.VMNetworkTransmissionMBpsSummary;
            tables[this.TableKey.VMGuestNetworkTransferMBps] = this.TableKey.VMGuestNetworkTransferMBpsSummary;
            tables[this.TableKey.VMDiskTransferMBps] = this.TableKey.VMDiskTransferMBpsSummary;
            tables[this.TableKey.VMDiskIOPS] = this.TableKey.VMDiskIOPSSummary;
            tables[this.TableKey.VMDiskReadMBps] = this.TableKey.VMDiskReadMBpsSummary;
            tables[this.TableKey.VMDiskWriteMBps] = this.TableKey.VMDiskWriteMBpsSummary;
            tables[this.TableKey.VMDiskReadIOPS] = this.TableKey.VMDiskReadIOPSSummary;
            tables[this.TableKey.VMDiskWriteIOPS] = this.TableKey.VMDiskWriteIOPSSummary;
            tables[this.TableKey.VMDiskUsageGB] = this.TableKey.VMDiskUsageGBSummary;
            tables[this.TableKey.VMDiskUsagePercent] = this.TableKey.VMDiskUsagePercentSummary;
            tables[this.TableKey.VMGuestDiskTransferMBps] = this.TableKey.VMGuestDiskTransferMBpsSummary;
            tables[this.TableKey.VMGuestDiskIOPS] = this.TableKey.VMGuestDiskIOPSSummary;
            tables[this.TableKey.VMGuestDiskReadMBps] = this.TableKey.VMGuestDiskReadMBpsSummary;
            tables[this.TableKey.VMGuestDiskWriteMBps] = this.TableKey.VMGuestDiskWriteMBpsSummary;
            tables[this.TableKey.VMGuestDiskReadIOPS] = this.TableKey.VMGuestDiskReadIOPSSummary;
            tables[this.TableKey.VMGuestDiskWriteIOPS] = this.TableKey.VMGuestDiskWriteIOPSSummary;
            tables[this.TableKey.VMGuestDiskUsageGB] = this.TableKey.VMGuestDiskUsageGBSummary;
            tables[this.TableKey.VMGuestDiskUsagePercent] = this.TableKey.VMGuestDiskUsagePercentSummary;
            return tables;
        }

        /// <summary>
        /// 物理サーバ情報のパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> PMPerformanceTables
        {
            get
            {
                if (this.pmPerfTables != null)
                {
                    return this.pmPerfTables;
                }

                // Built once per manager and then reused.
                this.pmPerfTables = GetPMPerformanceTables();
                return this.pmPerfTables;
            }
        }

        /// <summary>
        /// 物理サーバ情報のパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> GetPMPerformanceTables()
        {
            // Each entry maps a physical server data table key to its summary table key.
            Dictionary<string, string> tables = new Dictionary<string, string>();
            tables[this.TableKey.PMCpuUsageMHz] = this.TableKey.PMCpuUsageMHzSummary;
            tables[this.TableKey.PMCpuUsagePercent] = this.TableKey.PMCpuUsagePercentSummary;
            tables[this.TableKey.PMCpuSystemUsagePercent] = this.TableKey.PMCpuSystemUsagePercentSummary;
            tables[this.TableKey.PMCpuUserUsagePercent] = this.TableKey.PMCpuUserUsagePercentSummary;
            tables[this.TableKey.PMMemoryUsageMB] = this.TableKey.PMMemoryUsageMBSummary;
            tables[this.TableKey.PMMemoryUsagePercent] = this.TableKey.PMMemoryUsagePercentSummary;
            tables[this.TableKey.PMNetworkTransferMBps] = this.TableKey.PMNetworkTransferMBpsSummary;
            tables[this.TableKey.PMNetworkReceptionMBps] = this.TableKey.PMNetworkReceptionMBpsSummary;
            tables[this.TableKey.PMNetworkTransmissionMBps] = this.TableKey.PMNetworkTransmissionMBpsSummary;
            tables[this.TableKey.PMDiskTransferMBps] = this.TableKey.PMDiskTransferMBpsSummary;
            tables[this.TableKey.PMDiskIOPS] = this.TableKey.PMDiskIOPSSummary;
            tables[this.TableKey.PMDiskReadMBps] = this.TableKey.PMDiskReadMBpsSummary;
            tables[this.TableKey.PMDiskWriteMBps] = this.TableKey.PMDiskWriteMBpsSummary;
            tables[this.TableKey.PMDiskReadIOPS] = this.TableKey.PMDiskReadIOPSSummary;
            tables[this.TableKey.PMDiskWriteIOPS] = this.TableKey.PMDiskWriteIOPSSummary;
            tables[this.TableKey.PMDiskUsageGB] = this.TableKey.PMDiskUsageGBSummary;
            tables[this.TableKey.PMDiskUsagePercent] = this.TableKey.PMDiskUsagePercentSummary;
            tables[this.TableKey.PMCurrentPowerW] = this.TableKey.PMCurrentPowerWSummary;
            return tables;
        }

        /// <summary>
        /// リソースプールのパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> ResourcePoolPerformanceTables
        {
            get
            {
                if (this.rpPerfTables != null)
                {
                    return this.rpPerfTables;
                }

                // Built once per manager and then reused.
                this.rpPerfTables = GetResourcePoolPerformanceTables();
                return this.rpPerfTables;
            }
        }

        /// <summary>
        /// リソースプールのパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> GetResourcePoolPerformanceTables()
        {
            // Resource pool tables have no summary tables, so every value is null;
            // UpdateTablePerformance stops after caching them and AddRequiredPerfIndicatorsOfTable
            // maps only the key.
            Dictionary<string, string> tables = new Dictionary<string, string>();
            tables[this.TableKey.ResourcePoolVMCapacity] = null;
            tables[this.TableKey.ResourcePoolVMReserved] = null;
            tables[this.TableKey.ResourcePoolVMReservedPercent] = null;
            tables[this.TableKey.ResourcePoolVMConsumed] = null;
            tables[this.TableKey.ResourcePoolVMConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolVMActuallyConsumed] = null;
            tables[this.TableKey.ResourcePoolVMActuallyConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolVMNotConsumed] = null;
            tables[this.TableKey.ResourcePoolVMNotConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolCpuCapacity] = null;
            tables[this.TableKey.ResourcePoolCpuReserved] = null;
            tables[this.TableKey.ResourcePoolCpuReservedPercent] = null;
            tables[this.TableKey.ResourcePoolCpuConsumed] = null;
            tables[this.TableKey.ResourcePoolCpuConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolCpuActuallyConsumed] = null;
            tables[this.TableKey.ResourcePoolCpuActuallyConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolCpuNotConsumed] = null;
            tables[this.TableKey.ResourcePoolCpuNotConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolVcpuCapacity] = null;
            tables[this.TableKey.ResourcePoolVcpuReserved] = null;
            tables[this.TableKey.ResourcePoolVcpuReservedPercent] = null;
            tables[this.TableKey.ResourcePoolVcpuConsumed] = null;
            tables[this.TableKey.ResourcePoolVcpuConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolVcpuActuallyConsumed] = null;
            tables[this.TableKey.ResourcePoolVcpuActuallyConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolVcpuNotConsumed] = null;
            tables[this.TableKey.ResourcePoolVcpuNotConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolMemoryCapacity] = null;
            tables[this.TableKey.ResourcePoolMemoryReserved] = null;
            tables[this.TableKey.ResourcePoolMemoryReservedPercent] = null;
            tables[this.TableKey.ResourcePoolMemoryConsumed] = null;
            tables[this.TableKey.ResourcePoolMemoryConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolMemoryActuallyConsumed] = null;
            tables[this.TableKey.ResourcePoolMemoryActuallyConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolMemoryNotConsumed] = null;
            tables[this.TableKey.ResourcePoolMemoryNotConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolDatastoreCapacity] = null;
            tables[this.TableKey.ResourcePoolDatastoreReserved] = null;
            tables[this.TableKey.ResourcePoolDatastoreReservedPercent] = null;
            tables[this.TableKey.ResourcePoolDatastoreConsumed] = null;
            tables[this.TableKey.ResourcePoolDatastoreConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolDatastoreActuallyConsumed] = null;
            tables[this.TableKey.ResourcePoolDatastoreActuallyConsumedPercent] = null;
            tables[this.TableKey.ResourcePoolDatastoreNotConsumed] = null;
            tables[this.TableKey.ResourcePoolDatastoreNotConsumedPercent] = null;
            return tables;
        }

        /// <summary>
        /// 単一リソースプールのパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> SingleResourcePoolPerformanceTables
        {
            get
            {
                if (this.sglrpPerfTables != null)
                {
                    return this.sglrpPerfTables;
                }

                // Built once per manager and then reused.
                this.sglrpPerfTables = GetSingleResourcePoolPerformanceTables();
                return this.sglrpPerfTables;
            }
        }

        /// <summary>
        /// 単一リソースプール情報のパフォーマンス情報表定義を取得します。
        /// </summary>
        private Dictionary<string, string> GetSingleResourcePoolPerformanceTables()
        {
            // These tables are written column by column through
            // NewTableDataSingleResourcePoolPerformance rather than UpdateTablePerformance; their
            // null values are never read there.
            Dictionary<string, string> tables = new Dictionary<string, string>();
            tables[this.TableKey.ResourcePoolVM] = null;
            tables[this.TableKey.ResourcePoolCpu] = null;
            tables[this.TableKey.ResourcePoolVcpu] = null;
            tables[this.TableKey.ResourcePoolMemory] = null;
            tables[this.TableKey.ResourcePoolDatastore] = null;
            return tables;
        }

        #endregion

        #region 所要パフォーマンス指標取得

        /// <summary>
        /// 仮想マシンサーバ-->所要パフォーマンス指標取得
        /// </summary>
        /// <param name="doc">Excelドキュメント</param>
        private HashSet<string> GetRequiredPerfIndicatorsVMServer(XlsxDocument doc)
        {
            // Indicators come from two places: calculated columns in the VM server list table and
            // tables derived from it, and the VM server performance tables the workbook contains.
            HashSet<string> indicators = new HashSet<string>();

            // 仮想マシンサーバ情報
            AddRequiredPerfIndicators(indicators, GetRequiredColumnKeys(doc, this.TableKey.VMServerList));

            // 仮想マシンサーバ集計情報
            AddRequiredPerfIndicatorsOfTable(indicators, doc, this.VMServerPerformanceTables);

            return indicators;
        }

        /// <summary>
        /// 仮想サーバ-->所要パフォーマンス指標取得
        /// </summary>
        /// <param name="doc">Excelドキュメント</param>
        private HashSet<string> GetRequiredPerfIndicatorsVM(XlsxDocument doc)
        {
            // Same two sources as for VM servers, using the VM list table and VM performance
            // tables.
            HashSet<string> indicators = new HashSet<string>();

            // 仮想サーバ情報
            AddRequiredPerfIndicators(indicators, GetRequiredColumnKeys(doc, this.TableKey.VMList));

            // 仮想サーバ集計情報
            AddRequiredPerfIndicatorsOfTable(indicators, doc, this.VMPerformanceTables);

            return indicators;
        }

        /// <summary>
        /// 物理サーバ-->所要パフォーマンス指標取得
        /// </summary>
        /// <param name="doc">Excelドキュメント</param>
        private HashSet<string> GetRequiredPerfIndicatorsPM(XlsxDocument doc)
        {
            // Same two sources, using the physical server list table and its performance tables.
            HashSet<string> indicators = new HashSet<string>();

            // 物理サーバ情報
            AddRequiredPerfIndicators(indicators, GetRequiredColumnKeys(doc, this.TableKey.PMList));

            // 物理サーバ集計情報
            AddRequiredPerfIndicatorsOfTable(indicators, doc, this.PMPerformanceTables);

            return indicators;
        }

        /// <summary>
        /// リソースプールのパフォーマンス情報-->所要パフォーマンス指標取得
        /// </summary>
        /// <param name="doc">Excelドキュメント</param>
        private HashSet<string> GetRequiredPerfIndicatorsResourcePool(XlsxDocument doc)
        {
            // Resource pools have no list table; single-pool tables contribute instead.
            HashSet<string> indicators = new HashSet<string>();

            // 単一リソースプール情報
            foreach (string key in this.SingleResourcePoolPerformanceTables.Keys)
            {
                // Single-pool tables have one column per indicator, so each column is resolved
                // through its table key rather than as a calculated column.
                AddRequiredPerfIndicators(indicators, key, GetRequiredColumnKeys(doc, key));
            }

            // リソースプールのパフォーマンス情報
            AddRequiredPerfIndicatorsOfTable(indicators, doc, this.ResourcePoolPerformanceTables);

            return indicators;
        }

        /// <summary>
        /// 指定したテーブルが出力するパフォーマンス情報を含む、
        /// 所要のカラムキーを取得します。
        /// </summary>
        /// <param name="doc">Excelドキュメント</param>
        /// <param name="tableKey">テーブルのキー</param>
        private HashSet<string> GetRequiredColumnKeys(XlsxDocument doc, string tableKey)
        {
            // Collects every column key that the named table, or any table derived from it, writes
            // or refers to.
            HashSet<string> columnKeys = new HashSet<string>();
            List<TableDefinition> tables = new List<TableDefinition>();
            HashSet<string> tableKeys = new HashSet<string>();
            tableKeys.Add(tableKey);

            // データソース
            foreach (TableDefinition td in doc.Definition.Tables)
            {
                // First pass: columns of the named table itself, plus every table definition that
                // names a source table, kept for the second pass.
                if (td.Key == tableKey)
                {
                    XlsxTable table = doc.GetTable(td.Key);
                    if (table != null)
                    {
                        AddColumnKeys(columnKeys, table);
                    }
                }
                else if (!string.IsNullOrEmpty(td.SourceTable))
                {
                    tables.Add(td);
                }
            }

            // 派生テーブル
            foreach (TableDefinition td in tables)
            {
                // Second pass, in definition order: a table sourced from a known table adds its
                // columns, the columns its condition, sort, ratio and calculation refer to, and
                // its join's source column. It then becomes known itself. A derived table listed
                // before its own source is not picked up.
                if (tableKeys.Contains(td.SourceTable))
                {
                    XlsxTable table = doc.GetTable(td.Key);
                    if (table != null)
                    {
                        AddColumnKeys(columnKeys, table);
                        AddTargetColumnKey(columnKeys, td.Condition);
                        AddTargetColumnKey(columnKeys, td.Sort);
                        AddTargetColumnKey(columnKeys, td.Ratio);
                        AddTargetColumnKey(columnKeys, td.Calculation);
                        AddSourceColumnKey(columnKeys, td.Join);
                    }

                    // Added to the known set even when the workbook lacks the table, so tables
                    // derived from it are still followed.
                    tableKeys.Add(td.Key);
                }
                else if (td.Join != null && !string.IsNullOrEmpty(td.Join.TargetTable) && tableKeys.Contains(td.Join.TargetTable))
                {
                    // A table that joins to a known table adds its columns and the join's target
                    // column, as well as its condition and sort target columns.
                    XlsxTable table = doc.GetTable(td.Key);
                    if (table != null)
                    {
                        AddColumnKeys(columnKeys, table);
                        AddTargetColumnKey(columnKeys, td.Join);
                        AddTargetColumnKey(columnKeys, td.Condition);
                        AddTargetColumnKey(columnKeys, td.Sort);
                    }

                    // Also added to the known set, so tables derived from a joined table are
                    // followed in turn.
                    tableKeys.Add(td.Key);
                }
            }

            return columnKeys;
        }

        /// <summary>
        /// 指定したテーブルのカラムキーを追加します。
        /// </summary>
        /// <param name="columnKeys"></param>
        /// <param name="table"></param>
        private void AddColumnKeys(HashSet<string> columnKeys, XlsxTable table)
        {
            // Every column defined for the table, whether or not it maps to an indicator.
            foreach (string key in table.Property.Columns.Keys)
            {
                columnKeys.Add(key);
            }
        }

        /// <summary>
        /// 所要のカラムキーを取得します。
        /// </summary>
        /// <param name="columnKeys"></param>
        /// <param name="tc"></param>
        private void AddTargetColumnKey(HashSet<string> columnKeys, ITargetColumn tc)
        {
            // Missing parts and empty column names add nothing.
            if (tc == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(tc.TargetColumn))
            {
                return;
            }

            columnKeys.Add(tc.TargetColumn);
        }

        /// <summary>
        /// 指定した条件から所要のカラムキーを取得します。
        /// </summary>
        /// <param name="columnKeys"></param>
        /// <param name="sc"></param>
        private void AddSourceColumnKey(HashSet<string> columnKeys, ISourceColumn sc)
        {
            // Missing parts and empty column names add nothing.
            if (sc == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(sc.SourceColumn))
            {
                return;
            }

            columnKeys.Add(sc.SourceColumn);
        }

        /// <summary>
        /// 指定された算定カラムキーから所要のパフォーマンス指標を取得します。
        /// </summary>
        /// <param name="indicators">所要のパフォーマンス指標を格納するコレクション</param>
        /// <param name="columnKeys">算定カラムキーのコレクション</param>
        private void AddRequiredPerfIndicators(HashSet<string> indicators, HashSet<string> columnKeys)
        {
            foreach (string columnKey in columnKeys)
            {
                // Columns without a calculated indicator return null and are skipped; repeated
                // indicators collapse in the set.
                string indicator = this.PerfIndicators.GetCalcColumnIndicator(columnKey);
                if (indicator != null)
                {
                    indicators.Add(indicator);
                }
            }
        }

        /// <summary>
        /// 指定された表キー・算定カラムキーから所要のパフォーマンス指標を取得します。
        /// </summary>
        /// <param name="indicators">所要のパフォーマンス指標を格納するコレクション</param>
        /// <param name="tableKey">表のキー</param>
        /// <param name="columnKeys">算定カラムキーのコレクション</param>
        private void AddRequiredPerfIndicators(HashSet<string> indicators, string tableKey, HashSet<string> columnKeys)
        {
            foreach (string columnKey in columnKeys)
            {
                // The same column key can map to different indicators in different tables, so the
                // table key is part of the lookup.
                string indicator = this.PerfIndicators.GetTableColumnIndicator(tableKey, columnKey);
                if (indicator != null)
                {
                    indicators.Add(indicator);
                }
            }
        }

        /// <summary>
        /// 指定されたExcelドキュメント・パフォーマンス情報表定義から所要のパフォーマンス指標を取得します。
        /// </summary>
        /// <param name="indicators">所要のパフォーマンス指標を格納するコレクション</param>
        /// <param name="doc">Excelドキュメント</param>
        /// <param name="tables">パフォーマンス情報表定義Key:テーブルのキー,Value:テーブルのキー（nullの場合あり）</param>
        private void AddRequiredPerfIndicatorsOfTable(HashSet<string> indicators, XlsxDocument doc, Dictionary<string, string> tables)
        {
            // Maps each performance table key and its summary key to the table's indicator, so a
            // summary table, or a table derived from either, resolves to the same indicator.
            Dictionary<string, string> indicatorMap = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in tables)
            {
                string indicator = this.PerfIndicators.GetTableIndicator(pair.Key);
                if (indicator != null)
                {
                    indicatorMap[pair.Key] = indicator;
                    if (pair.Value != null)
                    {
                        indicatorMap[pair.Value] = indicator;
                    }
                }
            }

            // データソース
            string srcIndicator;
            List<TableDefinition> tables2 = new List<TableDefinition>();
            foreach (TableDefinition td in doc.Definition.Tables)
            {
                // A table the workbook actually contains adds its indicator; a table that is only
                // defined adds nothing.
                if (indicatorMap.TryGetValue(td.Key, out srcIndicator))
                {
                    if (doc.HasTable(td.Key))
                    {
                        indicators.Add(srcIndicator);
                    }
                }
                else if (!string.IsNullOrEmpty(td.SourceTable))
                {
                    tables2.Add(td);
                }
            }

            // 派生テーブル
            string tgtIndicator;
            foreach (TableDefinition td in tables2)
            {
                // Derived tables inherit their source's indicator and are added to the map, so a
                // later derived table sourced from this one also resolves; like
                // GetRequiredColumnKeys this is one pass in definition order.
                if (indicatorMap.TryGetValue(td.SourceTable, out tgtIndicator))
                {
                    if (doc.HasTable(td.Key))
                    {
                        indicators.Add(tgtIndicator);
                    }

                    indicatorMap[td.Key] = tgtIndicator;
                }
            }
        }

        #endregion

        #region データ取得（仮想サーバ概要情報）

        /// <summary>
        /// 仮想サーバ概要情報を取得し、Summaryをセットする。
        /// </summary>
        /// <param name="mdata">仮想サーバ情報</param>
        private void RetrieveMachineSummary(List<MachineData> mdata)
        {
            // オペレーション実行
            List<Machine> machines = new List<Machine>();
            // Machines are keyed by identifier to match the results; a machine listed twice keeps
            // its last MachineData.
            Dictionary<Guid, MachineData> map = new Dictionary<Guid, MachineData>();
            foreach (MachineData md in mdata)
            {
                machines.Add(md.Machine);
                map[md.Machine.Identifier] = md;
            }

            // The factory may split the machines across several operations, each with its own
            // manager; both the summary and the storage scopes are requested.
            IGetMachineSummary[] operations = OperationFactory.GetMachineSummary(machines, MachineSummaryScope.Summary | MachineSummaryScope.Storages);
            foreach (IGetMachineSummary operation in operations)
            {
                Logger.Verbose("getms: manager={0}", operation.Manager == null ? "-" : operation.Manager.HostName);
                operation.Invoke();

                // A failed operation is logged and skipped, leaving its machines without a
                // Summary; the later steps treat a null Summary as no data.
                if (operation.Exception != null)
                {
                    Logger.Error(operation.Exception);
                    continue;
                }
                Logger.Verbose("getms: done");

                // 結果からMachineDataにSummaryをセットする。
                MachineData md;
                foreach (KeyValuePair<Guid, MachineSummary> pair in operation.MachineSummary)
                {
                    // Results for identifiers that are not in the list are ignored.
                    if (map.TryGetValue(pair.Key, out md))
                    {
                        md.Summary = pair.Value;
                        // Storage status is filled right after the summary because datastore usage
                        // and storage rows read it later.
                        SetStorageStatus(md, md.Summary);
                    }
                }
            }
        }

        /// <summary>
        /// ストレージ状態をセットする。
        /// </summary>
        /// <param name="md">仮想サーバ情報</param>
        /// <param name="ms">仮想サーバ概要情報</param>
        private void SetStorageStatus(MachineData md, MachineSummary ms)
        {
            // Nothing to fill when the machine has no storage data or the summary has no storage
            // list.
            if (md.Storages == null)
            {
                // ストレージ情報が未定義
                return;
            }
            if (ms.Storages == null)
            {
                // 仮想OSストレージ状態が未定義
                return;
            }

            foreach (StorageData sd in md.Storages)
            {
                // Only storages that have a partition and no status yet are filled; an existing
                // status is kept.
                if (sd.StorageStatus == null)
                {
                    if (sd.DiskPartition != null)
                    {
                        sd.StorageStatus = GetStorageStatus(ms, sd.DiskPartition.Name);
                    }
                }
            }
        }

        /// <summary>
        /// 指定されたストレージ状態を取得します。
        /// </summary>
        /// <param name="ms">仮想サーバ概要情報</param>
        /// <param name="name">パーティション名</param>
        /// <returns>ストレージ</returns>
        private Storage GetStorageStatus(MachineSummary ms, string name)
        {
            // The partition name is compared exactly; the first storage with that name wins, and
            // null means no match.
            foreach (ZenvoNor.Model.Storage storage in ms.Storages)
            {
                if (storage.Name == name)
                {
                    return storage;
                }
            }

            return null;
        }

        #endregion

        #region データ取得（リソースプール情報 消費リソース（実動分）情報）

        /// <summary>
        /// リソースプール情報 消費リソース（実動分）情報の取得
        /// </summary>
        /// <param name="srcData">レポートのソースデータ</param>
        private void RetrieveResourcePoolActuallyConsumed(ReportSourceData srcData)
        {
            // Actual usage is computed only for a VM server group report with exactly one resource
            // pool; in every other case the pools keep the Used values they were loaded with.
            if (srcData.Type != ReportType.VMServerGroup)
            {
                return;
            }

            if (srcData.ResourcePools == null)
            {
                return;
            }

            if (srcData.ResourcePools.Count != 1)
            {
                return;
            }

            // Resource types other than CPU, memory and datastore keep their Used values.
            foreach (Model.ResourcePool resource in srcData.ResourcePools[0].Resources)
            {
                switch (resource.Type)
                {
                    case ResourceType.Cpu:
                        resource.Used = GetActuallyConsumedCpu(srcData);
                        break;
                    case ResourceType.Memory:
                        resource.Used = GetActuallyConsumedMemory(srcData);
                        break;
                    case ResourceType.Datastore:
                        // The datastore resource's allocation condition is passed as a tag filter.
                        resource.Used = GetActuallyConsumedDatastore(srcData, resource.AllocationCondition);
                        break;
                }
            }
        }

        /// <summary>
        /// リソースプール情報 消費リソース（実動分）情報（CPU）の取得
        /// </summary>
        /// <param name="srcData">レポートのソースデータ</param>
        private long GetActuallyConsumedCpu(ReportSourceData srcData)
        {
            // Sums QuickStats CPU usage over every VM server that has a summary; the cast
            // truncates, so 1200.7 plus 800.6 gives 2001.
            double usage = 0;

            foreach (MachineData md in srcData.VMServers)
            {
                if (md.Summary != null && md.Summary.QuickStats != null)
                {
                    usage += md.Summary.QuickStats.CpuUsageMHz;
                }
            }

            return (long)usage;
        }

        /// <summary>
        /// リソースプール情報 消費リソース（実動分）情報（メモリ）の取得
        /// </summary>
        /// <param name="srcData">レポートのソースデータ</param>
        private long GetActuallyConsumedMemory(ReportSourceData srcData)
        {
            // Sums QuickStats memory usage over every VM server that has a summary, truncated to
            // whole MB.
            double usage = 0.0;

            foreach (MachineData md in srcData.VMServers)
            {
                if (md.Summary != null && md.Summary.QuickStats != null)
                {
                    usage += md.Summary.QuickStats.MemoryUsageMB;
                }
            }

            return (long)usage;
        }

        /// <summary>
        /// リソースプール情報 消費リソース（実動分）情報（ストレージ）の取得
        /// </summary>
        /// <param name="srcData">レポートのソースデータ</param>
        private long GetActuallyConsumedDatastore(ReportSourceData srcData, string tag)
        {
            double usage = 0.0;

            foreach (StorageData sd in srcData.Storages.Values)
            {
                // Only candidate datastores with a known storage status count; with a tag, only
                // those whose tags contain it. With tag "fast", datastores tagged fast using 300
                // MB and slow using 500 MB give 300.
                if (sd.StorageStatus != null && sd.IsCandidateDatastore)
                {
                    if (string.IsNullOrEmpty(tag) || (sd.Tags != null && sd.Tags.Contains(tag)))
                    {
                        usage += sd.StorageStatus.Usage;
                    }
                }
            }

            return (long)usage;
        }

        #endregion

        #region テーブルデータ作成（レポート概要）

        /// <summary>
        /// テーブルデータを作る（レポート概要）
        /// </summary>
        /// <param name="srcData">ソースデータ（レポート概要）</param>
        /// <returns>テーブルデータ</returns>
        private List<CellData> NewTableDataReportSummary(ReportSourceData srcData)
        {
            // Produces a single row as a flat list of cells rather than a list of rows.
            List<CellData> tableData = new List<CellData>();
            tableData.Add(CellData.New(this.ColumnKey.CreateTime, srcData.CreateTime));
            tableData.Add(CellData.New(this.ColumnKey.StartTime, srcData.StartTime));
            tableData.Add(CellData.New(this.ColumnKey.EndTime, srcData.EndTime));
            // Period and interval are written as formatted text; a 7-day period has no seconds
            // part and so uses the minute format.
            tableData.Add(CellData.New(this.ColumnKey.Period, FormatTimeSpanSeconds(srcData.Period)));
            tableData.Add(CellData.New(this.ColumnKey.Interval, FormatTimeSpanSeconds(srcData.Interval)));
            // Group and machine paths are written only when set, so a report shows whichever
            // target it was made for.
            if (srcData.TargetGroupPath != null)
            {
                tableData.Add(CellData.New(this.ColumnKey.TargetGroup, srcData.TargetGroupPath));
            }
            if (srcData.TargetMachinePath != null)
            {
                tableData.Add(CellData.New(this.ColumnKey.TargetMachine, srcData.TargetMachinePath));
            }
            // The resource pool name is shown only for VM server group reports, from the first
            // pool.
            if (srcData.Type == ReportType.VMServerGroup && srcData.ResourcePools != null && srcData.ResourcePools.Count > 0)
            {
                tableData.Add(CellData.New(this.ColumnKey.TargetResourcePool, srcData.ResourcePools[0].Name));
            }

            return tableData;
        }

        #endregion

        #region テーブルデータ作成（マシン情報）

        /// <summary>
        /// テーブルデータを作る（マシン情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（マシン情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataMachineList(List<MachineData> srcData, DateTime createTime)
        {
            // An empty list gives null instead of an empty table.
            if (srcData.Count <= 0)
            {
                return null;
            }

            List<List<CellData>> tableData = new List<List<CellData>>();
            // One transaction serves every row's lookups instead of opening one per machine.
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                foreach (MachineData md in srcData)
                {
                    tableData.Add(NewRowDataMachineList(md, createTime, session));
                }
            }

            return tableData;
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）
        /// </summary>
        /// <param name="md">仮想サーバ情報</param>
        /// <param name="createTime">作成日時</param>
        /// <returns>行データ</returns>
        private List<CellData> NewRowDataMachineList(MachineData md, DateTime createTime, Transaction session)
        {
            Machine m = md.Machine;
            List<CellData> rowData = new List<CellData>();

            // 一般情報
            rowData.Add(CellData.New(this.ColumnKey.MachineName, m.Name));
            rowData.Add(CellData.New(this.ColumnKey.Uuid, m.Uuid));
            rowData.Add(CellData.New(this.ColumnKey.PowerStatus, m.PowerStatus));
            rowData.Add(CellData.New(this.ColumnKey.OSStatus, m.OperatingSystemStatus));
            rowData.Add(CellData.New(this.ColumnKey.HardwareStatus, m.HardwareStatus));
            rowData.Add(CellData.New(this.ColumnKey.ExecutionStatus, m.ExecuteStatus));
            // Location and product name are optional and left out when empty.
            if (!string.IsNullOrEmpty(m.Location))
            {
                rowData.Add(CellData.New(this.ColumnKey.Location, m.Location));
            }
            if (!string.IsNullOrEmpty(m.ProductName))
            {
                rowData.Add(CellData.New(this.ColumnKey.ProductName, m.ProductName));
            }

            // The order of these calls matters. The parts and storage steps store CPU count,
            // clock, memory and disk size on md. AddCellDataVM then uses them for the spec text,
            // and ComplementPerformanceData uses them to convert used space into free space.
            AddCellDataTag(rowData, md);
            AddCellDataServerGroup(rowData, md);
            AddCellDataServerDefinition(rowData, md);
            AddCellDataOperatingSystem(rowData, md, session);
            AddCellDataPartsGroup(rowData, md, session);
            AddCellDataParts(rowData, md, session);
            AddCellDataStorage(rowData, md, session);
            AddCellDataVM(rowData, md, session);
            AddCellDataQuickStats(rowData, md);
            AddCellDataPerformance(rowData, md);
            AddCellDataLastJobAndLog(rowData, md, session);
            AddCellDataAccessHistory(rowData, md, createTime, session);

            return rowData;
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（タグ名）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataTag(List<CellData> rowData, MachineData md)
        {
            if (md.Tags == null || md.Tags.Count <= 0)
            {
                return;
            }

            // Tags are joined with single spaces into one cell.
            rowData.Add(CellData.New(this.ColumnKey.Tag, string.Join(" ", md.Tags)));
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（サーバプール組織名）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataServerGroup(List<CellData> rowData, MachineData md)
        {
            if (string.IsNullOrEmpty(md.RunningGroupPath))
            {
                return;
            }

            // The group path is written only when the machine has one.
            rowData.Add(CellData.New(this.ColumnKey.GroupName, md.RunningGroupPath));
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（ホスト名）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataServerDefinition(List<CellData> rowData, MachineData md)
        {
            // The host name comes from the server definition; no cell is written when it is
            // missing or empty.
            if (md.ServerDefinition == null)
            {
                return;
            }

            // ホスト名
            if (string.IsNullOrEmpty(md.ServerDefinition.HostName))
            {
                return;
            }

            rowData.Add(CellData.New(this.ColumnKey.HostName, md.ServerDefinition.HostName));
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（OS情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataOperatingSystem(List<CellData> rowData, MachineData md, Transaction session)
        {
            Dao.InstalledSoftware installedSoftwareDao = session.GetDao<Dao.InstalledSoftware>();
            foreach (ZenvoNor.Model.InstalledSoftware item in installedSoftwareDao.Enumerate(md.Machine))
            {
                // Only the first installed software of operating system type is written; the rest
                // are ignored.
                if (item.Type == SoftwareType.OperatingSystem)
                {
                    rowData.Add(CellData.New(this.ColumnKey.OSName, item.Name));
                    rowData.Add(CellData.New(this.ColumnKey.OSVersion, item.Version));
                    break;
                }
            }
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（プロセッサ数／コア数／論理プロセッサ数）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataPartsGroup(List<CellData> rowData, MachineData md, Transaction session)
        {
            // VMs are skipped here.
            if (md.IsVM)
            {
                return;
            }

            Dao.PartsGroup partsGroupDao = session.GetDao<Dao.PartsGroup>();
            foreach (PartsGroup pg in partsGroupDao.Enumerate(md.Machine))
            {
                // Each count comes from the first parts group with a positive value and is also
                // stored on md; a value already set on md suppresses both the update and the cell.
                if (md.CpuSocketCount <= 0 && pg.CpuSockets > 0)
                {
                    md.CpuSocketCount = pg.CpuSockets;
                    rowData.Add(CellData.New(this.ColumnKey.CpuSocketCount, pg.CpuSockets));
                }

                if (md.CpuCoreCount <= 0 && pg.CpuCores > 0)
                {
                    md.CpuCoreCount = pg.CpuCores;
                    rowData.Add(CellData.New(this.ColumnKey.CpuCoreCount, pg.CpuCores));
                }

                if (md.LogicalCpuCount <= 0 && pg.LogicalCpus > 0)
                {
                    md.LogicalCpuCount = pg.LogicalCpus;
                    rowData.Add(CellData.New(this.ColumnKey.LogicalCpuCount, pg.LogicalCpus));
                }
            }
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（パーツ情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataParts(List<CellData> rowData, MachineData md, Transaction session)
        {
            Dao.Parts partsDao = session.GetDao<Dao.Parts>();
            int nicCount = 0;
            // Processor and memory parts fill their columns through helpers, while network
            // adapters are only counted.
            foreach (ZenvoNor.Model.Parts item in partsDao.Enumerate(md.Machine))
            {
                switch (item.Type)
                {
                    case PartsType.Processor:
                        AddCellDataPartsProcessor(rowData, md, item);
                        break;
                    case PartsType.Memory:
                        AddCellDataPartsMemory(rowData, md, item);
                        break;
                    case PartsType.NetworkAdapter:
                        nicCount++;
                        break;
                    default:
                        break;
                }
            }

            // The adapter count is written even when it is zero.
            rowData.Add(CellData.New(this.ColumnKey.NicCount, nicCount));

            // CPU情報
            if (md.CpuClockMHz > 0 && md.LogicalCpuCount > 0)
            {
                // CPU resource is clock times logical CPU count; 2400 MHz with 16 logical CPUs
                // gives 38400 MHz. AddCellDataPartsGroup does not set the logical count for VMs,
                // and AddCellDataVM computes their value from the host clock instead.
                md.CpuResourceMHz = md.CpuClockMHz * md.LogicalCpuCount;
                rowData.Add(CellData.New(this.ColumnKey.CpuResourceMHz, md.CpuResourceMHz));
            }
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（パーツ情報（プロセッサ））
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        /// <param name="p">パーツ情報</param>
        private void AddCellDataPartsProcessor(List<CellData> rowData, MachineData md, ZenvoNor.Model.Parts p)
        {
            // The first non-empty product, the first positive clock and the first positive
            // quantity are used, each also stored on md for the later steps.
            if (md.CpuProduct == null && !string.IsNullOrEmpty(p.Product))
            {
                md.CpuProduct = p.Product;
                rowData.Add(CellData.New(this.ColumnKey.CpuProduct, p.Product));
            }

            if (md.CpuClockMHz <= 0 && p.Spec > 0)
            {
                md.CpuClockMHz = p.Spec;
                rowData.Add(CellData.New(this.ColumnKey.CpuClockMHz, p.Spec));
            }

            if (md.CpuCount <= 0 && p.Quantity > 0)
            {
                md.CpuCount = p.Quantity;
                rowData.Add(CellData.New(this.ColumnKey.CpuCount, p.Quantity));
            }
        }

        /// <summary>
        /// テーブルデータをつくる（マシン情報行データ）（パーツ情報（メモリ））
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        /// <param name="p">パーツ情報</param>
        private void AddCellDataPartsMemory(List<CellData> rowData, MachineData md, ZenvoNor.Model.Parts p)
        {
            // Only the first memory part with a positive size is used, and it is stored on md for
            // the spec text and memory conversion.
            if (md.MemorySizeMB <= 0 && p.Spec > 0)
            {
                md.MemorySizeMB = p.Spec;
                rowData.Add(CellData.New(this.ColumnKey.MemorySizeMB, p.Spec));
            }
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（ストレージ情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataStorage(List<CellData> rowData, MachineData md, Transaction session)
        {
            // Without storage data, the disk columns come from the machine's disk volumes in the
            // database instead.
            if (md.Storages == null)
            {
                AddCellDataVirtualDisk(rowData, md, session);
                return;
            }

            double diskSizeMB = 0;
            double datastoreSizeMB = 0;
            double datastoreUsageMB = 0;
            int datastoreCount = 0;

            foreach (StorageData sd in md.Storages)
            {
                DiskVolume dv = sd.DiskVolume;
                // Disk size sums the positive volume sizes, in MB.
                if (dv.Size > 0)
                {
                    diskSizeMB += dv.Size;
                }

                // ディスク情報
                if (sd.IsDatastore)
                {
                    // For datastores the attached storage status is preferred; the partition's
                    // recorded size and usage are used only when no status is attached.
                    Storage storage = sd.StorageStatus;
                    if (storage == null)
                    {
                        DiskPartition dp = sd.DiskPartition;
                        if (dp != null)
                        {
                            if (dp.Size > 0)
                            {
                                datastoreSizeMB += dp.Size;
                            }

                            if (dp.Usage > 0)
                            {
                                datastoreUsageMB += dp.Usage;
                            }

                            datastoreCount++;
                        }
                    }
                    else
                    {
                        if (storage.Size > 0)
                        {
                            datastoreSizeMB += storage.Size;
                        }

                        if (storage.Usage > 0)
                        {
                            datastoreUsageMB += storage.Usage;
                        }

                        datastoreCount++;
                    }
                }
            }

            // Stored on md for the spec text and free-space conversion; volumes of 51200 and
            // 102400 MB give 150 GB.
            md.DiskSizeGB = diskSizeMB / 1024;
            rowData.Add(CellData.New(this.ColumnKey.DiskSizeGB, md.DiskSizeGB));
            rowData.Add(CellData.New(this.ColumnKey.DiskCount, md.Storages.Count));

            // Datastore columns appear only when at least one datastore was counted.
            if (datastoreCount <= 0)
            {
                return;
            }

            rowData.Add(CellData.New(this.ColumnKey.DatastoreSizeGB, datastoreSizeMB / 1024));
            rowData.Add(CellData.New(this.ColumnKey.DatastoreCount, datastoreCount));

            // Usage columns need positive usage; 256000 MB used of 512000 MB gives 250 GB and 50%.
            if (datastoreUsageMB <= 0)
            {
                return;
            }

            rowData.Add(CellData.New(this.ColumnKey.DatastoreUsageGB, datastoreUsageMB / 1024));
            rowData.Add(CellData.New(this.ColumnKey.DatastoreUsagePercent, 100.0 * datastoreUsageMB / datastoreSizeMB));
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（ストレージ情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataVirtualDisk(List<CellData> rowData, MachineData md, Transaction session)
        {
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
            Dao.DiskPartition diskPartitionDao = session.GetDao<Dao.DiskPartition>();
            int diskCount = 0;
            long diskSizeMB = 0;
            foreach (DiskVolume dv in diskVolumeDao.Enumerate(md.Machine))
            {
                // Volumes on a disk array and raw-device-mapped volumes are skipped.
                if (dv.DiskArrayId != Guid.Empty || dv.Type == DiskVolumeType.Rdm)
                {
                    continue;
                }

                // For each volume only the first partition with a positive size counts, as one
                // disk; volumes whose first sized partitions are 40960 and 20480 MB give 2 disks
                // and 60 GB.
                foreach (DiskPartition dp in diskPartitionDao.Enumerate(dv))
                {
                    if (dp.Size > 0)
                    {
                        diskSizeMB += dp.Size;
                        diskCount++;
                        break;
                    }
                }
            }

            md.DiskSizeGB = diskSizeMB / 1024.0;
            rowData.Add(CellData.New(this.ColumnKey.DiskSizeGB, md.DiskSizeGB));
            rowData.Add(CellData.New(this.ColumnKey.DiskCount, diskCount));
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（仮想サーバ情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataVM(List<CellData> rowData, MachineData md, Transaction session)
        {
            // The VM columns apply only to virtual machines.
            if (!md.IsVM)
            {
                return;
            }

            if (md.VMServer != null)
            {
                Machine s = md.VMServer.Machine;
                rowData.Add(CellData.New(this.ColumnKey.VMServer, s.Name));

                // The host clock is looked up once and stored on the host's MachineData, so other
                // VMs on that host reuse it; when no processor part has a clock, -1 is stored and
                // written.
                if (md.VMServer.CpuClockMHz <= 0)
                {
                    md.VMServer.CpuClockMHz = GetCpuClockMHz(s, session);
                }

                rowData.Add(CellData.New(this.ColumnKey.CpuClockMHz, md.VMServer.CpuClockMHz));

                // VM CPU resource is host clock times VM CPU count: 2000 MHz with 4 CPUs gives
                // 8000 MHz.
                if (md.VMServer.CpuClockMHz > 0 && md.CpuCount > 0)
                {
                    md.CpuResourceMHz = md.VMServer.CpuClockMHz * md.CpuCount;
                    rowData.Add(CellData.New(this.ColumnKey.CpuResourceMHz, md.CpuResourceMHz));
                }
            }
            // The spec text is written even without a host, from the values the earlier steps
            // stored on md.
            rowData.Add(CellData.New(this.ColumnKey.MachineSpec, FormatVMSpec(md.CpuCount, md.CpuResourceMHz, md.MemorySizeMB, md.DiskSizeGB)));
        }

        /// <summary>
        /// 指定されたマシンからCPUクロック情報を取得する。
        /// </summary>
        /// <param name="machine">マシン</param>
        /// <returns>CPUクロック数</returns>
        private int GetCpuClockMHz(Machine machine, Transaction session)
        {
            Dao.Parts partsDao = session.GetDao<Dao.Parts>();
            // The first processor part with a positive clock wins; -1 means none was found.
            foreach (ZenvoNor.Model.Parts item in partsDao.Enumerate(machine, PartsType.Processor))
            {
                if (item.Spec > 0)
                {
                    return item.Spec;
                }
            }

            return -1;
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（QuickStats）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataQuickStats(List<CellData> rowData, MachineData md)
        {
            if (md.Summary == null)
            {
                return;
            }
            if (md.Summary.QuickStats == null)
            {
                return;
            }

            // QuickStats values are written as doubles, with usage both in units and as a
            // percentage.
            rowData.Add(CellData.New(this.ColumnKey.CpuUsageMHz, (double)md.Summary.QuickStats.CpuUsageMHz));
            rowData.Add(CellData.New(this.ColumnKey.CpuUsagePercent, (double)md.Summary.QuickStats.CpuUsage));
            rowData.Add(CellData.New(this.ColumnKey.MemoryUsageMB, (double)md.Summary.QuickStats.MemoryUsageMB));
            rowData.Add(CellData.New(this.ColumnKey.MemoryUsagePercent, (double)md.Summary.QuickStats.MemoryUsage));
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（性能情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataPerformance(List<CellData> rowData, MachineData md)
        {
            if (md.Performance == null || md.Performance.Count <= 0)
            {
                return;
            }

            foreach (PerformanceDataSeries pds in md.Performance)
            {
                // Empty series are skipped, which also keeps CalcAverage, CalcMax and GetLatest
                // from seeing an empty list.
                if (pds.DataList.Length <= 0)
                {
                    continue;
                }

                // パフォーマンス情報の補正
                ComplementPerformanceData(md, pds);

                // 算定カラムキーを取得
                List<PerfDataSetting> cols = this.PerfIndicators.GetCalcColumnPerfDataSettings(pds.Indicator);
                // One indicator can feed several calculated columns, each with its own calculation
                // method and unit conversion.
                if (cols != null)
                {
                    foreach (PerfDataSetting col in cols)
                    {
                        // 計算方法（平均・最大・最新）
                        double value;
                        switch (col.Calculation)
                        {
                            case CalculationMethod.Average:
                                value = CalcAverage(pds);
                                break;
                            case CalculationMethod.Max:
                                value = CalcMax(pds);
                                break;
                            case CalculationMethod.Latest:
                                value = GetLatest(pds);
                                break;
                            default:
                                // An unknown calculation method writes no cell for that column.
                                continue;
                        }

                        // 単位変換
                        if (col.UnitConversion != UnitConversion.None)
                        {
                            value = ConvertUnit(value, col.UnitConversion);
                        }

                        rowData.Add(CellData.New(col.ColumnKey, value));
                    }
                }
            }
        }

        /// <summary>
        /// パフォーマンス情報を補正する。
        /// </summary>
        /// <param name="md">マシン情報</param>
        /// <param name="pData">パフォーマンス情報</param>
        private void ComplementPerformanceData(MachineData md, PerformanceDataSeries pData)
        {
            // Turns a used amount into the amount left, clamped at zero: with 8192 MB of memory, a
            // sample of 2048 becomes 6144, and a sample above the size becomes 0. The series is
            // changed in place, so every later reader sees the converted values.
            if (pData.Indicator == "Physical Memory Space (MB)")
            {
                float size = md.MemorySizeMB;
                foreach (MireZa.Performance.PerformanceData data in pData.DataList)
                {
                    data.Value = (size > data.Value) ? size - data.Value : 0;
                }
            }
            else if (pData.Indicator == "Disk Space (MB)")
            {
                // Disk size is stored in GB, so it is multiplied back to MB before the
                // subtraction.
                float size = (float)md.DiskSizeGB * 1024;
                foreach (MireZa.Performance.PerformanceData data in pData.DataList)
                {
                    data.Value = (size > data.Value) ? size - data.Value : 0;
                }
            }
            else if (pData.Indicator == "Physical Memory Space Ratio (%)" || pData.Indicator == "Disk Space Ratio (%)")
            {
                // Ratios are inverted: a sample of 30 becomes 70.
                foreach (MireZa.Performance.PerformanceData data in pData.DataList)
                {
                    data.Value = 100 - data.Value;
                }
            }
        }

        /// <summary>
        /// パフォーマンス情報を平均値を計算して返す。
        /// </summary>
        /// <param name="pd">パフォーマンス情報</param>
        private double CalcAverage(PerformanceDataSeries pd)
        {
            double sum = 0;
            foreach (MireZa.Performance.PerformanceData data in pd.DataList)
            {
                sum += data.Value;
            }

            // Callers make sure there is at least one sample; samples 10, 20 and 30 average 20.
            return sum / pd.DataList.Length;
        }

        /// <summary>
        /// パフォーマンス情報を最大値を計算して返す。
        /// </summary>
        /// <param name="pd">パフォーマンス情報</param>
        private float CalcMax(PerformanceDataSeries pd)
        {
            // Starting at float.MinValue lets any sample, negatives included, replace it.
            float max = float.MinValue;
            foreach (MireZa.Performance.PerformanceData data in pd.DataList)
            {
                if (max < data.Value)
                {
                    max = data.Value;
                }
            }

            return max;
        }

        /// <summary>
        /// パフォーマンス情報から最新値を取得します。
        /// </summary>
        /// <param name="pd">パフォーマンス情報</param>
        private float GetLatest(PerformanceDataSeries pd)
        {
            // Returns the last sample in the list.
            return pd.DataList[pd.DataList.Length - 1].Value;
        }

        /// <summary>
        /// パフォーマンス情報を単位変換する。
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="conversion">単位変換</param>
        private double ConvertUnit(double value, UnitConversion conversion)
        {
            // Bytes and megabytes use binary units and MHz uses decimal: 5242880 B gives 5 MB,
            // 2048 MB gives 2 GB and 2400 MHz gives 2.4 GHz; any other conversion returns the
            // value unchanged.
            switch (conversion)
            {
                case UnitConversion.BToMB:
                    return value / (1024.0 * 1024.0);   // To MiB
                case UnitConversion.MBToGB:
                    return value / 1024.0;              // To GiB
                case UnitConversion.MHzToGHz:
                    return value / 1000.0;              // To GHz
            }

            return value;
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（操作履歴／ジョブ履歴情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        private void AddCellDataLastJobAndLog(List<CellData> rowData, MachineData md, Transaction session)
        {
            // 最終ジョブ日時・最終ジョブ状況・最終ジョブメッセージ
            Dao.EventHistory eventHistoryDao = session.GetDao<Dao.EventHistory>();
            // Looks at the 10 most recent events for the machine and writes the first that carries
            // a job number; when none of those ten has one, no job cells are written.
            foreach (EventHistory eh in eventHistoryDao.Enumerate(md.Machine.Identifier, ElementType.ServerInfo, Guid.Empty, SortOrder.Descending, 10))
            {
                if (string.IsNullOrEmpty(eh.JobNumber))
                {
                    continue;
                }

                rowData.Add(CellData.New(this.ColumnKey.LastJobTime, eh.JobUpdateDate));
                rowData.Add(CellData.New(this.ColumnKey.LastJobStatus, eh.JobStatus));
                rowData.Add(CellData.New(this.ColumnKey.LastJobMessage, eh.Message));
                break;
            }

            // 最終ログ日時・最終ログメッセージ
            Dao.ManagementLogHistory managementLogHistoryDao = session.GetDao<Dao.ManagementLogHistory>();
            // Only the single most recent log entry is written.
            foreach (ManagementLogHistory ml in managementLogHistoryDao.Enumerate(md.Machine.Identifier, ElementType.ServerInfo, Guid.Empty, Model.SortOrder.Descending, 1))
            {
                rowData.Add(CellData.New(this.ColumnKey.LastLogTime, ml.EntryDate));
                rowData.Add(CellData.New(this.ColumnKey.LastLogMessage, ml.Message));
                break;
            }
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ情報行データ）（電源投入／遮断日時情報）
        /// </summary>
        /// <param name="rowData">行データ</param>
        /// <param name="md">仮想サーバ情報</param>
        /// <param name="createTime">作成日時</param>
        private void AddCellDataAccessHistory(List<CellData> rowData, MachineData md, DateTime createTime, Transaction session)
        {
            // Without an access history record, no up or down time cells are written.
            MachineAccessHistory mah = GetAccessHistory(md.Machine, session);
            if (mah == null)
            {
                return;
            }

            // 直近の起動日／再起動日／再開日
            DateTime? on = GetLarger(mah.PowerOn, mah.RevisionStart);
            // The later of the power-on and revision-start times counts as the last up time.
            if (on != null)
            {
                // 稼働開始日
                rowData.Add(CellData.New(this.ColumnKey.LastUpTime, (DateTime)on));

                // Uptime is written only while the machine is on: a last up time 1 day, 2 hours
                // and 5 minutes before createTime gives 1565 minutes, floored, and the matching
                // day, hour and minute text.
                if (md.Machine.PowerStatus == PowerStatus.On)
                {
                    // 稼働時間
                    TimeSpan ts = createTime - (DateTime)on;
                    rowData.Add(CellData.New(this.ColumnKey.UptimeMinutes, Math.Floor(ts.TotalMinutes)));
                    rowData.Add(CellData.New(this.ColumnKey.UptimeFormat, FormatTimeSpanMinutes(ts)));
                }
            }

            // 直近のオフ日／サスペンド日
            DateTime? off = GetLarger(mah.PowerOff, mah.Suspend);
            // Likewise the later of power-off and suspend; downtime is written only while the
            // machine is off or suspended.
            if (off != null)
            {
                // 停止日時
                rowData.Add(CellData.New(this.ColumnKey.LastDownTime, (DateTime)off));

                if (md.Machine.PowerStatus == PowerStatus.Off || md.Machine.PowerStatus == PowerStatus.Suspend)
                {
                    // 停止時間
                    TimeSpan ts = createTime - (DateTime)off;
                    rowData.Add(CellData.New(this.ColumnKey.DowntimeMinutes, Math.Floor(ts.TotalMinutes)));
                    rowData.Add(CellData.New(this.ColumnKey.DowntimeFormat, FormatTimeSpanMinutes(ts)));
                }
            }
        }

        /// <summary>
        /// 指定されたマシンの最終記録を取得します。
        /// </summary>
        /// <param name="machine">マシン情報</param>
        /// <returns>最終記録</returns>
        private MachineAccessHistory GetAccessHistory(Machine machine, Transaction session)
        {
            Dao.MachineAccessHistory machineAccessHistoryDao = session.GetDao<Dao.MachineAccessHistory>();
            // Only the first detail under the machine's own identifier is used.
            Dictionary<Guid, List<MachineAccessHistoryDetail>> dic = machineAccessHistoryDao.EnumerateAll(machine.Identifier);

            if (dic == null)
            {
                return null;
            }

            List<MachineAccessHistoryDetail> list;
            if (dic.TryGetValue(machine.Identifier, out list))
            {
                foreach (MachineAccessHistoryDetail mahd in list)
                {
                    return mahd.MachineAccessHistory;
                }
            }

            return null;
        }

        /// <summary>
        /// 日時の大きいほうを取得する。
        /// </summary>
        /// <param name="t1">日時１</param>
        /// <param name="t2">日時２</param>
        /// <returns>日時の大きいほう</returns>
        private DateTime? GetLarger(DateTime? t1, DateTime? t2)
        {
            if (t1 == null)
            {
                return t2;
            }

            if (t2 == null)
            {
                return t1;
            }

            // With both present the later one wins, and t2 is returned on a tie.
            return ((DateTime?)t1 > t2) ? t1 : t2;
        }

        #endregion

        #region テーブルデータ作成（データストア情報）

        /// <summary>
        /// テーブルデータを作る（ストレージ情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（ストレージ情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataStorageList(ReportSourceData srcData)
        {
            // An empty storage map gives null instead of an empty table.
            if (srcData.Storages.Count <= 0)
            {
                return null;
            }

            List<List<CellData>> tableData = new List<List<CellData>>();
            foreach (StorageData sd in srcData.Storages.Values)
            {
                tableData.Add(NewRowDataStorageList(sd));
            }

            return tableData;
        }

        /// <summary>
        /// テーブルデータをつくる（ストレージ情報行データ）
        /// </summary>
        /// <param name="sd">ストレージ情報</param>
        /// <returns>行データ</returns>
        private List<CellData> NewRowDataStorageList(StorageData sd)
        {
            List<CellData> rowData = new List<CellData>();

            // ディスク情報 名称・サイズ
            rowData.Add(CellData.New(this.ColumnKey.DiskVolumeName, sd.DiskVolume.Name));
            rowData.Add(CellData.New(this.ColumnKey.UniqueId, sd.DiskVolume.UniqueId));
            if (sd.DiskVolume.Size > 0)
            {
                // Sizes are stored in MB and written in GB.
                rowData.Add(CellData.New(this.ColumnKey.DiskSizeGB, sd.DiskVolume.Size / 1024.0));
            }

            if (sd.Tags != null && sd.Tags.Count > 0)
            {
                rowData.Add(CellData.New(this.ColumnKey.Tag, string.Join(" ", sd.Tags)));
            }

            DiskPartition dp = sd.DiskPartition;
            // Without a partition, only the volume-level columns are written.
            if (dp == null)
            {
                return rowData;
            }

            // Raw-device-mapped volumes show the LUN status; the datastore columns apply only to
            // datastores that are not RDM.
            if (sd.IsRdm)
            {
                rowData.Add(CellData.New(this.ColumnKey.RdmStatus, dp.LunStatus));
            }
            else if (sd.IsDatastore)
            {
                // データストア情報 データストア名・サイズ
                rowData.Add(CellData.New(this.ColumnKey.DatastoreName, dp.Name));
                rowData.Add(CellData.New(this.ColumnKey.DatastoreSizeGB, dp.Size / 1024.0));
                // The limit is the partition size scaled by DesiredMax as a percentage: 102400 MB
                // at 80 gives 80 GB.
                rowData.Add(CellData.New(this.ColumnKey.DatastoreLimitGB, dp.Size * dp.DesiredMax / 100.0 / 1024.0));
                rowData.Add(CellData.New(this.ColumnKey.DatastoreLimitPercent, dp.DesiredMax));
                rowData.Add(CellData.New(this.ColumnKey.DatastoreLimitVMCount, dp.Capacity));

                // Without an attached storage status, usage and the busy VM count come from the
                // partition record and the database; otherwise they come from the status.
                if (sd.StorageStatus == null)
                {
                    rowData.Add(CellData.New(this.ColumnKey.DatastoreUsageGB, dp.Usage / 1024.0));
                    rowData.Add(CellData.New(this.ColumnKey.DatastoreUsagePercent, 100.0 * dp.Usage / dp.Size));
                    rowData.Add(CellData.New(this.ColumnKey.DatastoreVMCount, GetRunningVMCount(dp)));
                }
                else
                {
                    ZenvoNor.Model.Storage storage = sd.StorageStatus;
                    rowData.Add(CellData.New(this.ColumnKey.DatastoreUsageGB, storage.Usage / 1024.0));
                    rowData.Add(CellData.New(this.ColumnKey.DatastoreUsagePercent, 100.0 * storage.Usage / storage.Size));
                    rowData.Add(CellData.New(this.ColumnKey.DatastoreVMCount, storage.RunningVMCount));
                }

                if (sd.DatastoreSetting != null)
                {
                    // The candidate flag is written as text.
                    rowData.Add(CellData.New(this.ColumnKey.VMCreationCandidate, sd.DatastoreSetting.CandidateFlag.ToString()));
                }
            }

            return rowData;
        }

        /// <summary>
        /// 指定されたディスクパーティションに関連づけられたVM数を取得する。
        /// </summary>
        /// <param name="dp">データストア情報</param>
        /// <returns>指定されたディスクパーティションに関連づけられたVM数</returns>
        private int GetRunningVMCount(DiskPartition dp)
        {
            int count = 0;
            // Opens its own transaction and counts only machines on this datastore whose running
            // status is Busy.
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                Dao.Machine machineDao = session.GetDao<Dao.Machine>();
                foreach (Machine machine in machineDao.Enumerate(dp, DiskType.DataStore))
                {
                    if (machine.RunningStatus == RunningStatus.Busy)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        #endregion

        #region テーブルデータ作成（操作・ジョブ履歴情報）

        /// <summary>
        /// テーブルデータを作る（操作・ジョブ履歴情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（操作・ジョブ履歴情報）</param>
        /// <returns>テーブルデータ</returns>
        private Dictionary<string, List<List<CellData>>> NewTableDataHistory(ReportSourceData srcData)
        {
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                // One transaction serves all three history queries and every target name lookup
                // they trigger.
                return NewTableDataHistory(srcData, session);
            }
        }

        /// <summary>
        /// テーブルデータを作る（操作・ジョブ履歴情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（操作・ジョブ履歴情報）</param>
        /// <returns>テーブルデータ</returns>
        private Dictionary<string, List<List<CellData>>> NewTableDataHistory(ReportSourceData srcData, Transaction session)
        {
            Dictionary<string, List<List<CellData>>> allTableData = new Dictionary<string, List<List<CellData>>>();
            List<List<CellData>> jobTableData = new List<List<CellData>>();
            List<List<CellData>> eventTableData = new List<List<CellData>>();
            List<List<CellData>> logTableData = new List<List<CellData>>();

            // All three tables are present in the result even when no rows match.
            allTableData[this.TableKey.JobHistory] = jobTableData;
            allTableData[this.TableKey.EventHistory] = eventTableData;
            allTableData[this.TableKey.LogHistory] = logTableData;

            Dao.EventHistory eventHistoryDao = session.GetDao<Dao.EventHistory>();
            // Target names resolved from job or event numbers are cached here and shared by the
            // job and log lookups of this call.
            Dictionary<string, string> cache = new Dictionary<string, string>();

            // Entries are read newest first, passing the report's end time before its start time,
            // so rows come out in descending time order.
            foreach (EventHistory eh in eventHistoryDao.EnumerateByAcceptDate(srcData.EndTime, srcData.StartTime, SortOrder.Descending))
            {
                if (eh.EventType == EventHistoryNumberType.Event)    // 事象履歴
                {
                    AddRowDataEventHistory(eventTableData, eh, srcData, cache, session);
                }
                else if (eh.EventType == EventHistoryNumberType.Job && !string.IsNullOrEmpty(eh.JobNumber)) // ジョブ履歴
                {
                    AddRowDataJobHistory(jobTableData, eh, srcData, cache, session);
                }
            }

            Dao.ManagementLogHistory managementLogHistoryDao = session.GetDao<Dao.ManagementLogHistory>();
            // Log entries are read with EventHistoryLevel.Debug as the level argument, newest
            // first, over the same window.
            foreach (ManagementLogHistory ml in managementLogHistoryDao.Enumerate(EventHistoryLevel.Debug, srcData.EndTime, srcData.StartTime, SortOrder.Descending))
            {
                AddRowDataLogHistory(logTableData, ml, srcData, cache, session);
            }

            return allTableData;
        }

        /// <summary>
        /// 指定された事象履歴からジョブ履歴情報をテーブルデータ（行データ）に追加します。
        /// </summary>
        /// <param name="data">テーブルデータ</param>
        /// <param name="eh">is_event_history</param>
        /// <param name="srcData">ソースデータ</param>
        private void AddRowDataJobHistory(List<List<CellData>> data, EventHistory eh, ReportSourceData srcData, Dictionary<string, string> cache, Transaction session)
        {
            // The job's actions are built first, so the job row is kept when only its actions, and
            // not the job itself, point at a target in this report.
            List<List<CellData>> operations = new List<List<CellData>>();
            Dao.EventAction eventActionDao = session.GetDao<Dao.EventAction>();
            foreach (EventAction ea in eventActionDao.Enumerate(eh))
            {
                AddRowDataJobHistory(operations, ea, srcData, cache, session);
            }

            string name = GetTargetName(eh.TargetId, srcData);
            // A job whose own target is unknown and whose actions all resolved to nothing is left
            // out.
            if (string.IsNullOrEmpty(name) && operations.Count <= 0)
            {
                return;
            }

            List<CellData> rowData = new List<CellData>();
            rowData.Add(CellData.New(this.ColumnKey.JobId, eh.JobNumber));
            rowData.Add(CellData.New(this.ColumnKey.StartTime, eh.AcceptDate));
            rowData.Add(CellData.New(this.ColumnKey.JobStatus, eh.JobStatus));
            rowData.Add(CellData.New(this.ColumnKey.Message, eh.Message));
            if (!string.IsNullOrEmpty(name))
            {
                rowData.Add(CellData.New(this.ColumnKey.TargetName, name));
            }
            // An end time is written only for completed, suspended or failed jobs.
            if (eh.JobStatus == EventHistorySituation.Completed ||
                eh.JobStatus == EventHistorySituation.Suspend ||
                eh.JobStatus == EventHistorySituation.Error)
            {
                rowData.Add(CellData.New(this.ColumnKey.EndTime, eh.JobUpdateDate));
            }
            if (!string.IsNullOrEmpty(eh.TargetInformation))
            {
                rowData.Add(CellData.New(this.ColumnKey.SourceName, eh.TargetInformation));
            }

            // The job row goes in first, directly followed by its action rows.
            data.Add(rowData);

            // オペレーション
            data.AddRange(operations);
        }

        /// <summary>
        /// 指定されたイベント・アクションからジョブ履歴情報をテーブルデータ（行データ）に追加します。
        /// </summary>
        /// <param name="data">テーブルデータ</param>
        /// <param name="ea">is_event_action</param>
        /// <param name="srcData">ソースデータ</param>
        private void AddRowDataJobHistory(List<List<CellData>> data, EventAction ea, ReportSourceData srcData, Dictionary<string, string> cache, Transaction session)
        {
            // Action targets are resolved through the operation target records of the action's
            // event and job numbers.
            string name = GetTargetName(ea.EventNumber, ea.JobNumber, srcData, cache, session);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            List<CellData> rowData = new List<CellData>();
            rowData.Add(CellData.New(this.ColumnKey.JobId, ea.JobNumber));
            rowData.Add(CellData.New(this.ColumnKey.StartTime, ea.StartDate));
            rowData.Add(CellData.New(this.ColumnKey.JobStatus, ea.ActionStatus));
            rowData.Add(CellData.New(this.ColumnKey.Message, ea.Summary));
            rowData.Add(CellData.New(this.ColumnKey.TargetName, name));
            // An end time is written only for the listed finished or abandoned states.
            if (ea.ActionStatus == EventActionStatus.Unexcuted ||
                ea.ActionStatus == EventActionStatus.Completed ||
                ea.ActionStatus == EventActionStatus.CompletedWithErrors ||
                ea.ActionStatus == EventActionStatus.QueueError ||
                ea.ActionStatus == EventActionStatus.Cancel)
            {
                rowData.Add(CellData.New(this.ColumnKey.EndTime, ea.EndDate));
            }
            // The role key, when present, is shown as the source name.
            if (!string.IsNullOrEmpty(ea.RoleKey))
            {
                rowData.Add(CellData.New(this.ColumnKey.SourceName, ea.RoleKey));
            }

            data.Add(rowData);
        }

        /// <summary>
        /// 指定された事象履歴から事象履歴情報をテーブルデータ（行データ）に追加します。
        /// </summary>
        /// <param name="data">テーブルデータ</param>
        /// <param name="eh">is_event_history</param>
        /// <param name="srcData">ソースデータ</param>
        private void AddRowDataEventHistory(List<List<CellData>> data, EventHistory eh, ReportSourceData srcData, Dictionary<string, string> cache, Transaction session)
        {
            // Events whose target is not a machine, group or pool of this report are dropped.
            string name = GetTargetName(eh.TargetId, srcData);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            List<CellData> rowData = new List<CellData>();
            rowData.Add(CellData.New(this.ColumnKey.EventId, eh.EventNumber));
            rowData.Add(CellData.New(this.ColumnKey.DateTime, eh.AcceptDate));
            rowData.Add(CellData.New(this.ColumnKey.EventStatus, eh.JobStatus));
            rowData.Add(CellData.New(this.ColumnKey.Message, eh.Message));
            rowData.Add(CellData.New(this.ColumnKey.TargetName, name));
            if (!string.IsNullOrEmpty(eh.TargetInformation))
            {
                rowData.Add(CellData.New(this.ColumnKey.SourceName, eh.TargetInformation));
            }

            data.Add(rowData);
        }

        /// <summary>
        /// 指定された管理ログ履歴から操作履歴情報をテーブルデータ（行データ）に追加します。
        /// </summary>
        /// <param name="data">テーブルデータ</param>
        /// <param name="ml">ms_management_log_history</param>
        /// <param name="srcData">ソースデータ</param>
        private void AddRowDataLogHistory(List<List<CellData>> data, ManagementLogHistory ml, ReportSourceData srcData, Dictionary<string, string> cache, Transaction session)
        {
            // Log entries that resolve to no target of this report are dropped.
            string name = GetTargetName(ml, srcData, cache, session);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            List<CellData> rowData = new List<CellData>();
            rowData.Add(CellData.New(this.ColumnKey.DateTime, ml.EntryDate));
            rowData.Add(CellData.New(this.ColumnKey.Message, ml.Message));
            rowData.Add(CellData.New(this.ColumnKey.TargetName, name));
            int logLevel;
            // The stored level is text; a number that has an EventHistoryLevel name is written as
            // that name, and anything else gives no level cell.
            if (int.TryParse(ml.LogLevel, out logLevel))
            {
                string name2 = Enum.GetName(typeof(EventHistoryLevel), logLevel);
                if (!string.IsNullOrEmpty(name2))
                {
                    rowData.Add(CellData.New(this.ColumnKey.LogLevel, name2));
                }
            }
            if (!string.IsNullOrEmpty(ml.JobNumber))
            {
                rowData.Add(CellData.New(this.ColumnKey.JobId, ml.JobNumber));
            }
            if (!string.IsNullOrEmpty(ml.EventIndividualNumber))
            {
                rowData.Add(CellData.New(this.ColumnKey.EventId, ml.EventIndividualNumber));
            }
            // The request address is written in its string form when present.
            if (ml.TargetIPAddress != null)
            {
                rowData.Add(CellData.New(this.ColumnKey.RequestAddress, ml.TargetIPAddress.ToString()));
            }
            if (!string.IsNullOrEmpty(ml.TargetInformation))
            {
                rowData.Add(CellData.New(this.ColumnKey.SourceName, ml.TargetInformation));
            }

            data.Add(rowData);
        }

        /// <summary>
        /// 操作対象となったマシンまたはリソースプールを特定する情報から、操作対象となったマシンの名前またはリソースプールの名前を取得します。
        /// </summary>
        /// <param name="ml">ms_management_log_history</param>
        /// <param name="srcData">ソースデータ</param>
        /// <param name="cache">対象名称キャッシュ</param>
        /// <param name="session">Cmdb トランザクション</param>
        /// <returns>操作対象となったマシンの名前、またはリソースプールの名前。対象がなければ null。</returns>
        private string GetTargetName(ManagementLogHistory ml, ReportSourceData srcData, Dictionary<string, string> cache, Transaction session)
        {
            // A direct target id is preferred; otherwise the target is resolved through the
            // entry's event and job numbers.
            return (ml.TargetId != Guid.Empty)
                   ? GetTargetName(ml.TargetId, srcData)
                   : GetTargetName(ml.EventIndividualNumber, ml.JobNumber, srcData, cache, session);
        }

        /// <summary>
        /// 操作対象となったマシンのIDまたはリソースプールのIDから、操作対象となったマシンの名前またはリソースプールの名前を取得します。
        /// </summary>
        /// <param name="id">マシンID、サーバプール組織ID、リソースプールID</param>
        /// <param name="srcData">ソースデータ</param>
        /// <returns>操作対象となったマシンの名前、またはリソースプールの名前。対象がなければ null。</returns>
        private string GetTargetName(Guid id, ReportSourceData srcData)
        {
            // An empty id never matches anything.
            if (id == Guid.Empty)
            {
                return null;
            }

            MachineData md;
            // Lookup order is machines, then groups, then resource pools and their direct
            // sub-pools; the first match wins.
            if (srcData.Machines.TryGetValue(id, out md))
            {
                return md.Machine.Name;
            }

            ServerGroup group;
            if (srcData.Groups.TryGetValue(id, out group))
            {
                return group.Name;
            }

            if (srcData.ResourcePools == null)
            {
                return null;
            }

            foreach (ResourcePoolData data in srcData.ResourcePools)
            {
                if (data.Id == id)
                {
                    return data.Name;
                }

                if (data.SubResourcePools != null)
                {
                    foreach (ResourcePoolData data2 in data.SubResourcePools)
                    {
                        if (data2.Id == id)
                        {
                            return data2.Name;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 指定された管理ログ履歴からジョブ番号・事象番号を取得し、操作対象となったマシンの名前またはリソースプールの名前を取得します。
        /// </summary>
        /// <param name="eventNumber">事象番号</param>
        /// <param name="jobNumber">ジョブ番号</param>
        /// <param name="srcData">ソースデータ</param>
        /// <param name="cache">対象名称キャッシュ</param>
        /// <returns>操作対象となったマシンの名前、またはリソースプールの名前。対象がなければ null。</returns>
        private string GetTargetName(string eventNumber, string jobNumber, ReportSourceData srcData, Dictionary<string, string> cache, Transaction session)
        {
            // The job number is the cache key when present, otherwise the event number; job "J1"
            // with event "E1" uses "J1".
            string key = string.IsNullOrEmpty(jobNumber) ? eventNumber : jobNumber;
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            string name;
            // Only successful lookups are cached, so an unresolved key is queried again next time.
            if (cache.TryGetValue(key, out name))
            {
                return name;
            }

            Dao.OperationTarget operationTargetDao = session.GetDao<Dao.OperationTarget>();
            foreach (OperationTarget target in operationTargetDao.Enumerate(eventNumber, jobNumber))
            {
                // Targets without target information are skipped, as are those whose id belongs to
                // nothing in this report.
                if (string.IsNullOrEmpty(target.TargetInformation))
                {
                    continue;
                }

                name = GetTargetName(target.TargetId, srcData);
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                cache[key] = name;
                return name;
            }

            return null;
        }

        #endregion

        #region テーブルデータ作成（パフォーマンス情報）

        /// <summary>
        /// テーブルデータを作る（リソースプールのパフォーマンス情報）
        /// </summary>
        /// <param name="targetData">対象データリスト（リソースプール情報／マシン情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataPerformance<T>(List<T> targetData, string tableKey, PerfDataSetting pds) where T : ISysmonTargetData
        {
            // 同一日時をキーとしてまとめる。
            Dictionary<DateTime, List<CellData>> pivotTable = new Dictionary<DateTime, List<CellData>>();
            // Pivots by timestamp: each target's sample becomes a cell keyed by the target's name
            // in the row for that time, so targets a and b sampled at 10:00 and 10:15 give two
            // rows, each with an a cell and a b cell.
            foreach (T td in targetData)
            {
                if (td.Performance == null || td.Performance.Count <= 0)
                {
                    continue;
                }

                // 指定した指標のパフォーマンス情報
                foreach (PerformanceDataSeries pData in td.Performance)
                {
                    // Only the series for this table's indicator is used, and the same setting's
                    // unit conversion is applied to each sample.
                    if (pData.Indicator != pds.Indicator)
                    {
                        continue;
                    }

                    foreach (MireZa.Performance.PerformanceData data in pData.DataList)
                    {
                        List<CellData> row;
                        if (!pivotTable.TryGetValue(data.Time, out row))
                        {
                            row = new List<CellData>();
                            pivotTable[data.Time] = row;
                        }

                        // 単位変換
                        row.Add(CellData.New(td.Name, (pds.UnitConversion != UnitConversion.None) ? ConvertUnit(data.Value, pds.UnitConversion) : data.Value));
                    }
                }
            }

            // ソートする。
            List<KeyValuePair<DateTime, List<CellData>>> sortedRows = new List<KeyValuePair<DateTime, List<CellData>>>(pivotTable);
            // Rows are sorted by ascending time, and the DateTime cell is appended as the last
            // cell of each row.
            sortedRows.Sort((x, y) => x.Key.CompareTo(y.Key));

            // リストに変換する。
            List<List<CellData>> tableData = new List<List<CellData>>();
            foreach (KeyValuePair<DateTime, List<CellData>> pair in sortedRows)
            {
                pair.Value.Add(CellData.New(this.ColumnKey.DateTime, pair.Key));
                tableData.Add(pair.Value);
            }

            return tableData;
        }

        /// <summary>
        /// テーブルデータを作る（リソースプールのパフォーマンス情報集計／マシンのパフォーマンス情報集計）
        /// </summary>
        /// <param name="srcData">ソースデータ</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataPerformanceSummary(List<List<CellData>> srcData)
        {
            // No rows gives null; UpdateTablePerformance still caches that null.
            if (srcData == null || srcData.Count <= 0)
            {
                return null;
            }

            double sum = 0;
            double max = double.MinValue;
            double min = double.MaxValue;
            CellData timeMax = null;
            CellData timeMin = null;
            foreach (List<CellData> tableRow in srcData)
            {
                // The numeric cells of each row are added into one total per timestamp, and the
                // maximum, minimum and average are taken over those totals. Rows with cells 2 and
                // 3, then 4 and 6, give totals 5 and 10: maximum 10, minimum 5, average 7.5.
                double mbToGbValue = 0;
                CellData cdTime = null;
                foreach (CellData cd in tableRow)
                {
                    if (cd.ColumnKey == this.ColumnKey.DateTime)
                    {
                        cdTime = cd;
                    }
                    if (cd.Type == ContentType.Numeric)
                    {
                        mbToGbValue += cd.NumericValue;
                    }
                }

                sum += mbToGbValue;
                // Strict comparisons keep the earliest timestamp when several rows tie.
                if (mbToGbValue > max)
                {
                    max = mbToGbValue;
                    timeMax = cdTime;
                }
                if (mbToGbValue < min)
                {
                    min = mbToGbValue;
                    timeMin = cdTime;
                }
            }

            // Start and end are the DateTime cells of the first and last rows, which are already
            // in time order.
            CellData tStart = GetCellData(srcData[0], this.ColumnKey.DateTime);
            CellData tEnd = GetCellData(srcData[srcData.Count - 1], this.ColumnKey.DateTime);

            List<CellData> data = new List<CellData>();
            data.Add(CellData.New(this.ColumnKey.MaxValue, max));
            data.Add(CellData.New(this.ColumnKey.MinValue, min));
            data.Add(CellData.New(this.ColumnKey.AvgValue, sum / srcData.Count));
            if (tStart != null)
            {
                // The time cells themselves are passed as values to the new cells.
                data.Add(CellData.New(this.ColumnKey.StartTime, tStart));
            }
            if (tEnd != null)
            {
                data.Add(CellData.New(this.ColumnKey.EndTime, tEnd));
            }
            if (timeMax != null)
            {
                data.Add(CellData.New(this.ColumnKey.MaxTime, timeMax));
            }
            if (timeMin != null)
            {
                data.Add(CellData.New(this.ColumnKey.MinTime, timeMin));
            }

            return new List<List<CellData>> { data };
        }

        /// <summary>
        /// 指定した表行データからセルデータを取得します。
        /// </summary>
        /// <param name="rowData">表行データ</param>
        /// <param name="columnKey">キー</param>
        /// <returns>セルデータ</returns>
        private CellData GetCellData(List<CellData> rowData, string columnKey)
        {
            // Returns the first cell with that key, or null when the row has none.
            foreach (CellData data in rowData)
            {
                if (data.ColumnKey == columnKey)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// テーブルデータを作る（単一リソースプールのパフォーマンス情報）
        /// </summary>
        /// <param name="rpdata">リソースプール情報</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataSingleResourcePoolPerformance(ResourcePoolData rpdata, string tableKey)
        {
            // A pool without performance series gives null.
            if (rpdata.Performance == null)
            {
                return null;
            }

            if (rpdata.Performance.Count <= 0)
            {
                return null;
            }

            // 同一日時をキーとしてまとめる。
            Dictionary<DateTime, List<CellData>> pivotTable = new Dictionary<DateTime, List<CellData>>();
            foreach (PerformanceDataSeries pData in rpdata.Performance)
            {
                // Each indicator maps to its own column through this table's column settings;
                // indicators without a setting are ignored, so each timestamp row holds one cell
                // per indicator.
                PerfDataSetting pds = this.PerfIndicators.GetTableColumnPerfDataSetting(tableKey, pData.Indicator);
                if (pds == null)
                {
                    continue;
                }

                foreach (MireZa.Performance.PerformanceData data in pData.DataList)
                {
                    List<CellData> row;
                    if (!pivotTable.TryGetValue(data.Time, out row))
                    {
                        row = new List<CellData>();
                        pivotTable[data.Time] = row;
                    }
                    // 単位変換
                    row.Add(CellData.New(pds.ColumnKey, (pds.UnitConversion != UnitConversion.None) ? ConvertUnit(data.Value, pds.UnitConversion) : data.Value));
                }
            }

            // ソートする。
            List<KeyValuePair<DateTime, List<CellData>>> sortedRows = new List<KeyValuePair<DateTime, List<CellData>>>(pivotTable);
            // Sorted by ascending time, with the DateTime cell appended last as in
            // NewTableDataPerformance.
            sortedRows.Sort((x, y) => x.Key.CompareTo(y.Key));

            // リストに変換する。
            List<List<CellData>> tableData = new List<List<CellData>>();
            foreach (KeyValuePair<DateTime, List<CellData>> pair in sortedRows)
            {
                pair.Value.Add(CellData.New(this.ColumnKey.DateTime, pair.Key));
                tableData.Add(pair.Value);
            }

            return tableData;
        }

        #endregion

        #region テーブルデータ作成（リソースプール情報）

        /// <summary>
        /// テーブルデータを作る（リソースプール情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（リソースプール情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataResourcePoolSummary(ReportSourceData srcData)
        {
            if (srcData.ResourcePools == null)
            {
                return null;
            }
            if (srcData.ResourcePools.Count <= 0)
            {
                return null;
            }

            List<List<CellData>> tableData = new List<List<CellData>>();
            // One row per resource of each pool; resources without an output name are skipped.
            foreach (ResourcePoolData rpdata in srcData.ResourcePools)
            {
                foreach (ZenvoNor.Model.ResourcePool r in rpdata.Resources)
                {
                    List<CellData> rowData = NewRowDataResourcePoolSummary(rpdata, r);
                    if (rowData != null)
                    {
                        tableData.Add(rowData);
                    }
                }
            }

            return tableData;
        }

        /// <summary>
        /// テーブルデータを作る（サブリソースプール情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（サブリソースプール情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataSubResourcePoolSummary(ReportSourceData srcData)
        {
            if (srcData.ResourcePools == null)
            {
                return null;
            }

            if (srcData.ResourcePools.Count <= 0)
            {
                return null;
            }

            List<List<CellData>> tableData = new List<List<CellData>>();
            // Only the direct sub-pools of each pool are listed.
            foreach (ResourcePoolData rpdata in srcData.ResourcePools)
            {
                if (rpdata.SubResourcePools == null)
                {
                    continue;
                }

                foreach (ResourcePoolData srpdata in rpdata.SubResourcePools)
                {
                    foreach (ZenvoNor.Model.ResourcePool r in srpdata.Resources)
                    {
                        List<CellData> rowData = NewRowDataSubResourcePoolSummary(srpdata, r);
                        if (rowData != null)
                        {
                            tableData.Add(rowData);
                        }
                    }
                }
            }

            return tableData;
        }

        /// <summary>
        /// テーブルデータをつくる（リソースプール情報行データ）
        /// </summary>
        /// <param name="rpdata">リソースプール情報</param>
        /// <param name="r">リソース情報</param>
        /// <returns>行データ</returns>
        private List<CellData> NewRowDataResourcePoolSummary(ResourcePoolData rpdata, ZenvoNor.Model.ResourcePool r)
        {
            // リソースの出力名を取得
            string name = ResourceSet.GetResourceName(r);
            // Resources whose type has no output name produce no row.
            if (string.IsNullOrEmpty(name))
            {
                // リソースタイプが未定義
                return null;
            }

            List<CellData> rowData = new List<CellData>();

            // 一般情報
            rowData.Add(CellData.New(this.ColumnKey.ResourceType, name));
            rowData.Add(CellData.New(this.ColumnKey.ResourcePoolName, rpdata.Name));
            // Each amount is written as a number and as formatted text; datastore amounts are
            // converted from MB to GB first.
            double reserved = ConvertResourcePoolValue(r.Type, r.Reserved);
            rowData.Add(CellData.New(this.ColumnKey.Reserved, reserved));
            rowData.Add(CellData.New(this.ColumnKey.ReservedFormat, FormatResourcePoolValue(r.Type, reserved)));
            double consumed = ConvertResourcePoolValue(r.Type, r.CurrentlyConsumed);
            rowData.Add(CellData.New(this.ColumnKey.Consumed, consumed));
            rowData.Add(CellData.New(this.ColumnKey.ConsumedFormat, FormatResourcePoolValue(r.Type, consumed)));
            double actuallyConsumed = ConvertResourcePoolValue(r.Type, r.Used);
            rowData.Add(CellData.New(this.ColumnKey.ActuallyConsumed, actuallyConsumed));
            rowData.Add(CellData.New(this.ColumnKey.ActuallyConsumedFormat, FormatResourcePoolValue(r.Type, actuallyConsumed)));
            if (rpdata.AssignedGroup != null)
            {
                rowData.Add(CellData.New(this.ColumnKey.AssignedGroup, rpdata.AssignedGroup.Name));
            }

            // Without a positive capacity there are no capacity or percentage columns, which also
            // avoids dividing by zero.
            if (r.Capacity <= 0)
            {
                return rowData;
            }

            // 容量・パーセンテージに関する情報
            double capacity = ConvertResourcePoolValue(r.Type, r.Capacity);
            rowData.Add(CellData.New(this.ColumnKey.Capacity, capacity));
            rowData.Add(CellData.New(this.ColumnKey.CapacityFormat, FormatResourcePoolValue(r.Type, capacity)));

            // Percentages use the raw values: capacity 1000 with 400 reserved gives 40% reserved,
            // and further down 600 not reserved at 60%.
            double reservedPercent = 100.0 * r.Reserved / r.Capacity;
            double consumedPercent = 100.0 * r.CurrentlyConsumed / r.Capacity;
            double actuallyConsumedPercent = 100.0 * r.Used / r.Capacity;
            rowData.Add(CellData.New(this.ColumnKey.ReservedPercent, reservedPercent));
            rowData.Add(CellData.New(this.ColumnKey.ConsumedPercent, consumedPercent));
            rowData.Add(CellData.New(this.ColumnKey.ActuallyConsumedPercent, actuallyConsumedPercent));

            // Remaining amounts are written only when the capacity exceeds the amount, so they are
            // always positive.
            if (r.Capacity > r.Reserved)
            {
                // 消費可能量
                double notReserved = ConvertResourcePoolValue(r.Type, r.Capacity - r.Reserved);
                rowData.Add(CellData.New(this.ColumnKey.NotReserved, notReserved));
                rowData.Add(CellData.New(this.ColumnKey.NotReservedFormat, FormatResourcePoolValue(r.Type, notReserved)));
                rowData.Add(CellData.New(this.ColumnKey.NotReservedPercent, 100.0 - reservedPercent));
            }
            if (r.Capacity > r.CurrentlyConsumed)
            {
                // 残量
                double notConsumed = ConvertResourcePoolValue(r.Type, r.Capacity - r.CurrentlyConsumed);
                rowData.Add(CellData.New(this.ColumnKey.NotConsumed, notConsumed));
                rowData.Add(CellData.New(this.ColumnKey.NotConsumedFormat, FormatResourcePoolValue(r.Type, notConsumed)));
                rowData.Add(CellData.New(this.ColumnKey.NotConsumedPercent, 100.0 - consumedPercent));
            }
            if (r.Capacity > r.Used)
            {
                // 使用余量
                double notActuallyConsumed = ConvertResourcePoolValue(r.Type, r.Capacity - r.Used);
                rowData.Add(CellData.New(this.ColumnKey.NotActuallyConsumed, notActuallyConsumed));
                rowData.Add(CellData.New(this.ColumnKey.NotActuallyConsumedFormat, FormatResourcePoolValue(r.Type, notActuallyConsumed)));
                rowData.Add(CellData.New(this.ColumnKey.NotActuallyConsumedPercent, 100.0 - actuallyConsumedPercent));
            }

            return rowData;
        }

        /// <summary>
        /// リソースプール情報行データに親リソースプールの情報を足す。
        /// </summary>
        /// <param name="srpdata">サブリソースプール情報</param>
        /// <param name="r">リソース情報</param>
        /// <returns>行データ</returns>
        private List<CellData> NewRowDataSubResourcePoolSummary(ResourcePoolData srpdata, ZenvoNor.Model.ResourcePool r)
        {
            // A sub-pool row is a normal pool row with the parent pool's name added.
            List<CellData> rowData = NewRowDataResourcePoolSummary(srpdata, r);
            if (rowData == null)
            {
                return null;
            }

            if (srpdata.ParentResourcePool != null)
            {
                rowData.Add(CellData.New(this.ColumnKey.ParentResourcePool, srpdata.ParentResourcePool.Name));
            }

            return rowData;
        }

        /// <summary>
        /// リソースプールのリソース量の表示向け値を返す。
        /// </summary>
        /// <param name="type">リソースの種類</param>
        /// <param name="value">変換前の値</param>
        /// <returns>変換後の値</returns>
        private double ConvertResourcePoolValue(ResourceType type, long value)
        {
            // 2048 MB of datastore becomes 2 GB; CPU and memory values are returned unchanged.
            return (type == ResourceType.Datastore) ? (value / 1024.0) :    // To GiB
                   (double)value;
        }

        /// <summary>
        /// リソースプールのリソース量を表示向け文字列にして返す。
        /// </summary>
        /// <param name="type">リソースの種類</param>
        /// <param name="value">変換後の値</param>
        /// <returns>変換後の値</returns>
        private string FormatResourcePoolValue(ResourceType type, double value)
        {
            // Datastore values use the GB format, memory the MB format and CPU the MHz format;
            // other types use the plain number.
            return (type == ResourceType.Datastore) ? string.Format(Resource.FormatResourceDatastoreGB, value) :   // GiB
                   (type == ResourceType.Memory) ? string.Format(Resource.FormatResourceMemoryMB, value) :         // MiB
                   (type == ResourceType.Cpu) ? string.Format(Resource.FormatResourceCpuMHz, value) :              // MHz
                   value.ToString();
        }

        /// <summary>
        /// テーブルデータを作る（リソースプール-->仮想サーバ生成可能数情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（リソースプール-->仮想サーバ生成可能数情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataResourcePoolVMCreatableCount(ReportSourceData srcData)
        {
            // No pools means no table.
            if (srcData.ResourcePools == null)
            {
                return null;
            }
            if (srcData.ResourcePools.Count <= 0)
            {
                return null;
            }

            List<List<CellData>> tableRows = new List<List<CellData>>();
            foreach (ResourcePoolData rpdata in srcData.ResourcePools)
            {
                AddRowDataResourcePoolVMCreatableCount(tableRows, rpdata, srcData.PublicMachineProfiles);
            }

            return tableRows;
        }

        /// <summary>
        /// テーブルデータを作る（サブリソースプール-->仮想サーバ生成可能数情報）
        /// </summary>
        /// <param name="srcData">ソースデータ（サブリソースプール-->仮想サーバ生成可能数情報）</param>
        /// <returns>テーブルデータ</returns>
        private List<List<CellData>> NewTableDataSubResourcePoolVMCreatableCount(ReportSourceData srcData)
        {
            if (srcData.ResourcePools == null)
            {
                return null;
            }
            if (srcData.ResourcePools.Count <= 0)
            {
                return null;
            }

            List<List<CellData>> tableRows = new List<List<CellData>>();
            // Sub-pools get the same rows as pools, with the public profiles repeated for each
            // one.
            foreach (ResourcePoolData rpdata in srcData.ResourcePools)
            {
                if (rpdata.SubResourcePools == null)
                {
                    continue;
                }

                foreach (ResourcePoolData srpdata in rpdata.SubResourcePools)
                {
                    AddRowDataResourcePoolVMCreatableCount(tableRows, srpdata, srcData.PublicMachineProfiles);
                }
            }

            return tableRows;
        }

        /// <summary>
        /// 指定されたリソースプールから仮想サーバ生成可能数情報をテーブルデータ（行データ）に追加します
        /// </summary>
        /// <param name="tableRows">テーブルデータ</param>
        /// <param name="rpdata">リソースプール情報</param>
        /// <param name="publicMachineProfiles">公開VMプロファイル情報</param>
        private void AddRowDataResourcePoolVMCreatableCount(List<List<CellData>> tableRows, ResourcePoolData rpdata, List<MachineProfile> publicMachineProfiles)
        {
            // Each pool gets a row for every public profile, followed by a row for each of its own
            // profiles.
            if (publicMachineProfiles != null)
            {
                foreach (MachineProfile mp in publicMachineProfiles)
                {
                    tableRows.Add(NewRowDataResourcePoolVMCreatableCount(rpdata, mp));
                }
            }

            if (rpdata.MachineProfiles != null)
            {
                foreach (MachineProfile mp in rpdata.MachineProfiles)
                {
                    tableRows.Add(NewRowDataResourcePoolVMCreatableCount(rpdata, mp));
                }
            }
        }

        /// <summary>
        /// テーブルデータをつくる（仮想サーバ生成可能数情報）
        /// </summary>
        /// <param name="rpdata">リソースプール情報</param>
        /// <param name="mp">マシンプロファイル</param>
        /// <returns>行データ</returns>
        private List<CellData> NewRowDataResourcePoolVMCreatableCount(ResourcePoolData rpdata, MachineProfile mp)
        {
            List<CellData> rowData = new List<CellData>();

            // リソースプール名
            rowData.Add(CellData.New(this.ColumnKey.ResourcePoolName, rpdata.Name));

            // 一般情報
            if (!string.IsNullOrEmpty(mp.ProfileName))
            {
                rowData.Add(CellData.New(this.ColumnKey.MachineProfileName, mp.ProfileName));
            }

            // The profile's requirements are read as a resource set: CPU count, memory in MB and
            // datastore in MB, shown in GB.
            ResourceSet resources = new ResourceSet(mp);
            long cpuCount = resources.GetResource(ResourceType.CpuNumberFactor);
            if (cpuCount > 0)
            {
                rowData.Add(CellData.New(this.ColumnKey.CpuCount, cpuCount));
            }

            long memorySizeMB = resources.GetResource(ResourceType.Memory);
            if (memorySizeMB > 0)
            {
                rowData.Add(CellData.New(this.ColumnKey.MemorySizeMB, memorySizeMB));
            }

            double diskSizeGB = 0.0;
            long dataStoreMB = resources.GetResource(ResourceType.Datastore);
            if (dataStoreMB > 0)
            {
                diskSizeGB = dataStoreMB / 1024.0;
                rowData.Add(CellData.New(this.ColumnKey.DiskSizeGB, diskSizeGB));
            }

            // The spec text is written even when the profile requires nothing.
            rowData.Add(CellData.New(this.ColumnKey.MachineSpec, FormatVMProfile(cpuCount, memorySizeMB, diskSizeGB)));

            // A profile with no CPU, memory or disk requirement gets no VM count.
            if (cpuCount <= 0 && memorySizeMB <= 0 && diskSizeGB <= 0)
            {
                return rowData;
            }

            // VM台数を計算
            ResourceSet actuallyCapacity = new ResourceSet(rpdata.Summary.AdjustedCapacity);
            // Free capacity is the adjusted capacity minus what the pool already consumes.
            actuallyCapacity.Subtract(rpdata.Summary.Consumed);

            // The profile's needs are adjusted by the pool summary; the VM count is the free
            // capacity divided by that per-VM need, as computed by ResourceSet.Divide.
            ResourceSet consumed = rpdata.Summary.GetAdjustedConsumed(resources);

            rowData.Add(CellData.New(this.ColumnKey.VMCount, (double)actuallyCapacity.Divide(consumed)));

            return rowData;
        }

        #endregion

        #region フォーマッタ

        /// <summary>
        /// 文字列: sec開始
        /// 指定されたTimeSpan値から1秒以上の単位情報を取得します。
        /// </summary>
        /// <param name="t">値</param>
        /// <returns>文字列</returns>
        private static string FormatTimeSpanSeconds(TimeSpan t)
        {
            // When the seconds part is zero the minute format is used instead; exactly 7 days
            // therefore shows through the minute format with 7 days.
            if (t.Seconds <= 0)
            {
                return FormatTimeSpanMinutes(t);
            }

            // 90 seconds has no days or hours, so it uses the minutes-and-seconds format with 1
            // and 30.
            if (t.Days <= 0)
            {
                if (t.Hours <= 0)
                {
                    return string.Format(Resource.FormatTimeSpanSeconds3, t.Minutes, t.Seconds);
                }

                return string.Format(Resource.FormatTimeSpanSeconds2, t.Hours, t.Minutes, t.Seconds);
            }

            return string.Format(Resource.FormatTimeSpanSeconds1, t.Days, t.Hours, t.Minutes, t.Seconds);
        }

        /// <summary>
        /// 文字列: Min開始
        /// 指定されたTimeSpan値から1分以上の単位情報を取得します。
        /// </summary>
        /// <param name="t">値</param>
        /// <returns>文字列</returns>
        private static string FormatTimeSpanMinutes(TimeSpan t)
        {
            // Seconds are dropped and larger units pick fuller formats: 1 day, 2 hours and 5
            // minutes uses the day format with 1, 2 and 5, while 45 minutes uses the minute-only
            // format.
            if (t.Days <= 0)
            {
                if (t.Hours <= 0)
                {
                    return string.Format(Resource.FormatTimeSpanMinutes3, t.Minutes);
                }

                return string.Format(Resource.FormatTimeSpanMinutes2, t.Hours, t.Minutes);
            }

            return string.Format(Resource.FormatTimeSpanMinutes1, t.Days, t.Hours, t.Minutes);
        }

        /// <summary>
        /// 仮想サーバのパラメータを文字列にして返します。
        /// </summary>
        /// <param name="cpuCount">プロセッサ数</param>
        /// <param name="cpuResourceMHz">CPU資源（MHz）</param>
        /// <param name="memorySizeMB">メモリ容量</param>
        /// <param name="diskSizeGB">ディスク容量</param>
        /// <returns>書式化された仮想サーバのパラメータ</returns>
        private string FormatVMSpec(long cpuCount, long cpuResourceMHz, long memorySizeMB, double diskSizeGB)
        {
            // CPU resource in GHz and memory in GB are rounded to one decimal and disk to a whole
            // number: 4800 MHz, 6144 MB and 39.6 GB give 4.8, 6 and 40. Math.Round rounds halves
            // to even, so 2.5 GB shows as 2.
            return string.Format(Resource.FormatVMSpec, cpuCount, Math.Round(cpuResourceMHz / 1000.0, 1), Math.Round(memorySizeMB / 1024.0, 1), Math.Round(diskSizeGB));
        }

        /// <summary>
        /// 仮想サーバプロファイルのパラメータを文字列にして返します。
        /// </summary>
        /// <param name="cpuCount">プロセッサ数</param>
        /// <param name="memorySizeMB">メモリ容量</param>
        /// <param name="diskSizeGB">ディスク容量</param>
        /// <returns>書式化された仮想サーバプロファイルのパラメータ</returns>
        private string FormatVMProfile(long cpuCount, long memorySizeMB, double diskSizeGB)
        {
            // Same rounding as FormatVMSpec, without a CPU resource value.
            return string.Format(Resource.FormatVMProfile, cpuCount, Math.Round(memorySizeMB / 1024.0, 1), Math.Round(diskSizeGB));
        }

        #endregion
    }
}
