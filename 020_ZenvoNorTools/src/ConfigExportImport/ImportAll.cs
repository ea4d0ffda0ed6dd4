/*
 * Restores component settings from a backup zip. It validates the command line and checks each
 * selected, installed component against the zip's ComponentInfo.xml, which must show the same
 * version and install folder. It then writes back SQL Server databases, registry keys, and files
 * and folders. Unless -b is given, it first exports the current state to a "Backup_" zip through
 * the inherited export; if an import fails, it re-imports from that backup only the parts already
 * touched. ParseParams must run before Invoke, because it fills allComponents, componentExeFlag,
 * definedZipName, exportZipName and each component's file-id list, which Invoke and the import
 * helpers read.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Ionic.Crc;
using Ionic.Zip;
using ZenvoNor.Tools.Util;

#endregion

namespace ZenvoNor.Tools.ConfigExportImport
{
    using Encoding = System.Text.Encoding;

    #region - Class -

    /// <summary>
    ///     ConfigImport command Class
    /// </summary>
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 12, Options = new[] {"-d", "-b", "-o"})]
    [UcConnection(Inhibit = true)]
    [Command("config-import", Help = "COMMANDImportAll", Description = "TargetImportAll")]
    internal class ImportAll : ExportAll
    {
        // Cleared by the -b option in ParseParams. When false, Invoke neither exports the
        // pre-import backup nor attempts a rollback after a failed import.
        private bool exportExeFlag = true;

        // Name of the pre-import backup: "Backup_" plus the user-given zip name, so "cfg.zip"
        // becomes "Backup_cfg.zip". Invoke exports to it and, on failure, CheckComponentInfo and
        // InvokeImport read it back from dirName.
        private string exportZipName;

        public ImportAll()
        {
        }

        #region - Method -

        #region - Method[Override] -

        /// <summary>
        ///     Method to parse the command parameters.
        /// </summary>
        /// <param name="args">Command parameters</param>
        /// <returns>Mandatory parameters are specified or not. (If no specified, false.)</returns>
        protected override bool ParseParams(string[] args)
        {
            // The component definitions are loaded first because every later check, and Invoke,
            // iterates allComponents.Component. Returning false with ParameterCheckErrorString set
            // reports a parameter error, while the no-component case further down throws instead.
            allComponents = ConfigExportImportUtility.GetXMLData();
            // Check about the command parameters of component immediately after ConfigImport.
            if (!CheckDuplicateCommandParams(CommandParams))
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.FormatError,
                    "ComponentName",
                    string.Join(" ", CommandParams));
                return false;
            }

            // check for number of parameters
            if (CommandParams.Length < 2 || CommandParams.Length > 4)
            {
                // CommandParams must hold one to three component names plus the zip file name, so
                // it has 2 to 4 entries.
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.ParameterNumberError);
                return false;
            }

            var tempComponentNames = new List<string>(CommandParams);

            //define zip file name
            definedZipName = tempComponentNames.Last();
            // The last parameter is always taken as the zip name: ["A", "B", "cfg.zip"] gives
            // "cfg.zip". A prohibited character fails here, before any component name is resolved.
            if (!ConfigExportImportUtility.CheckFileName(definedZipName))
            {
                Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, definedZipName));
                Logger.DebugLogging(
                    string.Format("Ban character is included in ({0}) file name.", definedZipName));
                return false;
            }

            // Dropping the zip name leaves only component names, which GetComponentType folds into
            // one flag value; an unknown name yields ComponentType.error.
            tempComponentNames.RemoveAt(tempComponentNames.Count - 1);

            //get componentType
            var componentType = ConfigExportImportUtility.GetComponentType(tempComponentNames.ToArray());
            if (componentType == ComponentType.error)
            {
                ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture,
                    Resource.FormatError,
                    "ComponentName",
                    string.Join(" ", tempComponentNames.ToArray()));
                return false;
            }

            // CommonParams
            if (!ParseParamsCommon())
            {
                return false;
            }

            // check the length of full path
            if (!CheckZipNameFullPath(223))
            {
                return false;
            }

            exportZipName = string.Format("Backup_{0}", definedZipName);
            // A component is processed only when every bit of its own flag is set in
            // componentType. Enum.Parse of the lower-cased component name gives X, and
            // (componentType & X) == X holds exactly then. Components not named on the command
            // line are skipped without a message.
            foreach (var component in allComponents.Component)
            {
                if ((componentType &
                     (ComponentType) Enum.Parse(typeof (ComponentType), component.name.ToLower())) ==
                    (ComponentType) Enum.Parse(typeof (ComponentType), component.name.ToLower()))
                {
                    // セットアップ済みチェックと情報ファイル内の値の取得。
                    if (ConfigExportImportUtility.CheckRegKey(component.Setting.RegistryPath))
                    {
                        // Only components whose registry key exists enter componentExeFlag, so
                        // Invoke imports just those. CheckComponentInfo, called below, throws on
                        // any mismatch with the zip, so one mismatching component ends parsing
                        // with an exception rather than a false result.
                        componentExeFlag |= ConfigExportImportUtility.GetComponentType(new[] {component.name});
                        // サービス状態のチェック
                        ConfigExportImportUtility.ServiceCheck(
                            component.Setting.ServiceName,
                            component.Setting.OptionalServiceName
                            );
                        // バージョンの取得
                        var componentVersion = ConfigExportImportUtility.GetVersion(
                            component.Setting.VersionRegValue,
                            component.Setting.RegistryPath
                            );
                        // インストールフォルダのフルパスを取得。
                        var installFolderFullPath = GetPathVariable(
                            component.Setting.RegistryPath,
                            component.Setting.InstallDirRegValue
                            );
                        // zipファイルの比較
                        component.InSideXMLFileIdSets = CheckComponentInfo(
                            component.name,
                            definedZipName,
                            componentVersion,
                            installFolderFullPath
                            );
                    }
                    else
                    {
                        // A named but uninstalled component is logged and printed, and the loop
                        // continues with the next component instead of failing the command.
                        Logger.DebugLogging(
                            string.Format(
                                "Caution : {0} can not be processed. ({0}) is not installed or registry key({1}) is not found.",
                                component.name,
                                component.Setting.RegistryPath));

                        Console.WriteLine(string.Format(
                            Resource.NotComponentRegKey,
                            component.name,
                            component.Setting.RegistryPath));
                    }
                }
            }

            //none component
            if (componentExeFlag == ComponentType.none)
            {
                // Reached when none of the named components is installed. This case is raised as
                // an execution exception rather than returned as a parameter error.
                Logger.DebugLogging("Components to be exported does not exist.");
                throw new SscCliExecuteException(
                    Resource.NotExistComponents,
                    null);
            }

            // Option Parameter(s)
            if (OptionParamTable.ContainsKey("-b"))
            {
                // -b takes no values; any value after it makes the parameter count invalid.
                if (OptionParamTable["-b"].Length != 0)
                {
                    ParameterCheckErrorString = string.Format(
                        CultureInfo.CurrentCulture,
                        Resource.ParameterNumberError);
                    return false;
                }
                // Skipping the backup also disables rollback in Invoke, since both steps test
                // exportExeFlag.
                exportExeFlag = false;
            }

            return true;
        }


        /// <summary>
        ///     Compares the file of inside XML and specified zip file.
        /// </summary>
        /// <param name="componentName">Component name.</param>
        /// <param name="zipName">Specified zip file name.</param>
        /// <param name="versionFromReg">The Version that obtained from registry.</param>
        /// <param name="installFolderFullPath">The Install path that obtained from registry.</param>
        /// <returns>
        ///     Structure of the component to export path and file ID dictionary.
        /// </returns>
        private List<FileIdSet> CheckComponentInfo(string componentName, string zipName, string versionFromReg,
            string installFolderFullPath)
        {
            // Opens the zip in dirName, deserializes its ComponentInfo.xml into SscInfo, and looks
            // for the first backup entry whose name equals componentName exactly. That entry's
            // ComponentFile list becomes the returned pairs of file id and path inside the
            // archive, which GetArchivePath later searches. Every mismatch throws, so one
            // component that disagrees with the backup aborts the whole command.
            using (var zip = ZipFile.Read(ConfigExportImportUtility.PathCombine(dirName, zipName)))
            {
                //Xml取得
                var insideCompInfoXml = zip["ComponentInfo.xml"];
                // The zip indexer returns null when no entry of that name exists, so a zip without
                // this info file is rejected before any component is compared.
                if (insideCompInfoXml == null)
                {
                    throw new SscCliExecuteException(
                        string.Format(Resource.NotExistComponentInfo, zipName),
                        null);
                }
                using (var insideCompInfoStream = insideCompInfoXml.OpenReader())
                {
                    // 変更なしの場合は、エンコード指定なし
                    // ファイルのエンコードはxmlEncodingのUTF-8であるため、明示的なエンコード指定も行わない。
                    var reader = ConfigExportImportUtility.GetInsideXML(insideCompInfoStream);
                    var serializer = new XmlSerializer(typeof (SscInfo));
                    // Deserialize throws InvalidOperationException for a malformed info file, and
                    // that exception propagates to the caller.
                    var sscinfo = (SscInfo) serializer.Deserialize(reader);
                    // Only the first matching entry is used, because the loop returns from inside
                    // it. Falling out of the loop means the backup holds no entry for this
                    // component.
                    foreach (SscInfoBackupComponent sscinfoBackup in sscinfo.Items)
                    {
                        if (sscinfoBackup.name != componentName)
                        {
                            continue;
                        }

                        var insideFileIdSets = new List<FileIdSet>();
                        // A backup entry without ComponentFile elements yields an empty list;
                        // InvokeImport then throws if file import is requested.
                        if (sscinfoBackup.ComponentFile != null)
                        {
                            foreach (
                                SscInfoBackupComponentComponentFile sscinfoComponentFile in
                                    sscinfoBackup.ComponentFile)
                            {
                                // Each pair holds the file id and the file's path inside the
                                // archive, not on disk. That path is written with backslashes,
                                // which ImportFileFromFilesElement and
                                // ImportFolderFromFoldersElement convert to "/" before lookup.
                                FileIdSet insideFileIdSet;
                                insideFileIdSet.id = sscinfoComponentFile.id;
                                insideFileIdSet.fileName = sscinfoComponentFile.Value;
                                insideFileIdSets.Add(insideFileIdSet);
                            }
                        }
                        // Version and install folder are compared as exact, case-sensitive
                        // strings, so "C:\App" and "c:\app\" count as different and the import is
                        // refused.
                        if (sscinfoBackup.Version == versionFromReg)
                        {
                            Logger.DebugLogging(string.Format(
                                "Version({0}) are matched to the file of inside XML.",
                                sscinfoBackup.name));
                        }
                        else
                        {
                            throw new SscCliExecuteException(
                                string.Format(
                                    Resource.DifferVersionOfComponent,
                                    componentName),
                                null);
                        }

                        if (sscinfoBackup.InstallFolder == installFolderFullPath)
                        {
                            Logger.DebugLogging(string.Format(
                                "InstallFolder({0}) are matched to the file of inside XML.",
                                sscinfoBackup.InstallFolder));
                        }
                        else
                        {
                            throw new SscCliExecuteException(
                                string.Format(
                                    Resource.DifferInstallPath,
                                    componentName),
                                null);
                        }
                        // Reached only when both the version check and the install-folder check
                        // pass.
                        return insideFileIdSets;
                    }
                }
            }
            // Also reached when ComponentInfo.xml has entries but none with this component name.
            throw new SscCliExecuteException(
                string.Format(Resource.NotIncludedInBackupFile, componentName),
                null);
        }

        /// <summary>
        ///     Invokes this command and performs its function.
        /// </summary>
        /// <returns>
        ///     string expression. Always null
        /// </returns>
        protected override string Invoke()
        {
            // Runs in three phases between SetMutex and ReleaseMutex: an optional backup export,
            // the import of each selected component, and on failure a rollback from the backup.
            // The original import exception is always rethrown after the rollback, so the command
            // still fails even if the rollback succeeded.
            SetMutex();
            // ---------------------------------------------------------------------
            // temp-backup export
            // ---------------------------------------------------------------------
            try
            {
                if (exportExeFlag)
                {
                    // ---------------------------------------------------------------------
                    // temp-backup export
                    // ---------------------------------------------------------------------
                    try
                    {
                        // The backup is taken before anything is overwritten. If it fails, the
                        // command stops without importing anything.
                        InvokeExport(exportZipName);
                    }
                    catch
                    {
                        Console.WriteLine(string.Format(Resource.FailedImportBackupExport));
                        Logger.DebugLogging("Failed to file export for import backup.");
                        throw;
                    }
                    finally
                    {
                        // Export temp files are removed whether the export succeeded or not.
                        DeleteTempFiles(allComponents.Component);
                    }
                }
                try
                {
                    // While importing, Ctrl+C is read as ordinary key input instead of
                    // interrupting the process, so a console user cannot stop the import halfway.
                    // The setting is reset in the outer finally.
                    Console.TreatControlCAsInput = true;
                    foreach (var component in allComponents.Component)
                    {
                        // Uses the same all-bits test as ParseParams, but against
                        // componentExeFlag, so only installed and validated components are
                        // imported, in allComponents order. The first failing component ends the
                        // loop, and later components are not imported.
                        if ((componentExeFlag &
                             (ComponentType) Enum.Parse(typeof (ComponentType), component.name.ToLower())) ==
                            (ComponentType) Enum.Parse(typeof (ComponentType), component.name.ToLower()))
                        {
                            InvokeImport(component, definedZipName);
                            Console.WriteLine(string.Format(
                                culture,
                                string.Format(Resource.ExitImport, component.name)
                                ));
                            Console.WriteLine();
                        }
                    }
                    // Printed only after every selected component imported without an exception.
                    Console.WriteLine(string.Format(culture, Resource.ResFile, definedZipName));
                    Logger.DebugLogging(string.Format(culture, Resource.ResFile, definedZipName));
                }
                catch
                {
                    Console.WriteLine(string.Format(Resource.FailedImport));
                    // インポート時にエラーとなった場合は、ロールバックする。
                    if (exportExeFlag)
                    {
                        // Without the backup (the -b option) nothing can be restored, so the
                        // failure is only printed and rethrown.
                        Logger.DebugLogging("Import failed.");
                        // Only prints which components had parts overwritten; it restores nothing
                        // itself.
                        GetImportComponent(allComponents.Component);

                        foreach (var component in allComponents.Component)
                        {
                            // Rollback covers components that overlap componentExeFlag and have a
                            // nonzero ImportFilesFlag, meaning InvokeImport had started at least
                            // one part for them. Components after the failing one have no flags
                            // and are left alone.
                            if ((componentExeFlag &
                                 (ComponentType) Enum.Parse(typeof (ComponentType), component.name.ToLower())) !=
                                ComponentType.none &&
                                component.ImportFilesFlag != FilesFlag.none)
                            {
                                try
                                {
                                    // filesFlag, which InvokeImport reads, is narrowed to this
                                    // component's touched parts. If only the db bit was set before
                                    // the failure, the backup's registry and files are not
                                    // reimported.
                                    filesFlag = component.ImportFilesFlag;
                                    var componentVersion = ConfigExportImportUtility.GetVersion(
                                        component.Setting.VersionRegValue,
                                        component.Setting.RegistryPath
                                        );

                                    var installFolderFullPath = GetPathVariable(
                                        component.Setting.RegistryPath,
                                        component.Setting.InstallDirRegValue);

                                    // The backup zip is validated the same way as the user's zip.
                                    // This also reloads InSideXMLFileIdSets with the backup's
                                    // archive paths, so it must happen before InvokeImport reads
                                    // them.
                                    component.InSideXMLFileIdSets = CheckComponentInfo(
                                        component.name,
                                        exportZipName,
                                        componentVersion,
                                        installFolderFullPath
                                        );

                                    InvokeImport(component, exportZipName);
                                    Console.WriteLine(string.Format(
                                        culture,
                                        Resource.FinishedRestore,
                                        component.name
                                        ));
                                    Console.WriteLine();
                                }
                                catch
                                {
                                    // A failed restore of one component prints the backup name for
                                    // manual import, and the loop continues with the other
                                    // components.
                                    Console.WriteLine(string.Format(
                                        culture,
                                        Resource.ImportByManual,
                                        exportZipName));
                                    Logger.DebugLogging(string.Format(
                                        "Failed to be returned to the state before import. Please import {0}",
                                        exportZipName));
                                }
                            }
                        }
                    }
                    // Rethrows the original import exception, not any rollback error.
                    throw;
                }
                finally
                {
                    // ---------------------------------------------------------------------
                    // 一時領域を削除する。
                    // ---------------------------------------------------------------------
                    ConfigExportImportUtility.DeleteDatFolder("DB");
                    //----------------------------------------------------------------------
                    // 一時領域に保存していたレジストリファイルを削除する。
                    //----------------------------------------------------------------------
                    ConfigExportImportUtility.DeleteRegFolder("REG");
                }
            }
            finally
            {
                // ---------------------------------------------------------------------
                // End
                // ---------------------------------------------------------------------
                Console.TreatControlCAsInput = false;
                // Delete Mutex
                ReleaseMutex();
            }

            // Always null; success and failure are conveyed through printed messages and
            // exceptions.
            return null;
        }

        /// <summary>
        ///     Get datFileName, and import it from zip file.
        /// </summary>
        /// <param name="component">The ConfigExportImportXMLComponent.</param>
        /// <param name="zipName">Zip file name</param>
        private void InvokeImport(ConfigExportImportXMLComponent component, string zipName)
        {
            // Imports up to three parts, each gated by the shared filesFlag and by the component's
            // own definition: databases, then registry, then files and folders. Each part's bit in
            // ImportFilesFlag is set before that part is written, so a failure partway still marks
            // it for rollback in Invoke. Throws if no part ended up selected.
            var zipNameFullPath = ConfigExportImportUtility.PathCombine(dirName, zipName);

            // step 2. 指定のファイルからリストア対象の取得
            if ((filesFlag & FilesFlag.db) == FilesFlag.db && component.Dat != null)
            {
                // DBのチェック（リモートなら実施しない）
                ConfigExportImportUtility.CheckRemoteFlag(
                    component.name,
                    component.Setting.RegistryPath
                    );

                // CheckRemoteFlag runs first. The SQL Server connection key must then exist;
                // otherwise the import throws before extracting anything.
                if (ConfigExportImportUtility.CheckRegKey(component.Setting.SqlRegestry))
                {
                    // The zip's DB folder is extracted to folderNameTEMP\DB, which is the path
                    // destDir names; Invoke deletes that folder afterwards.
                    ExtractTempFile(zipNameFullPath, "DB");
                    var destDir = ConfigExportImportUtility.PathCombine(
                        ConfigExportImportUtility.folderNameTEMP, "DB");

                    // Set before ImportDat so that a database failure still triggers the db part
                    // of a rollback.
                    component.ImportFilesFlag |= FilesFlag.db;
                    ImportDat(component.name, component.Setting.SqlRegestry, component.Dat, destDir);
                    Logger.DebugLogging("Import Dat");
                }
                else
                {
                    Logger.DebugLogging(
                        string.Format("Key({0}) not found.", component.Setting.SqlRegestry));

                    throw new SscCliExecuteException(
                        string.Format(Resource.NotFindRegKey, component.Setting.SqlRegestry),
                        null);
                }
            }

            // step 3. レジストリ情報の取得
            if ((filesFlag & FilesFlag.reg) == FilesFlag.reg && component.Reg != null)
            {
                // Follows the same pattern as the DB step: extract REG into the temp area, set the
                // flag, then import.
                ExtractTempFile(zipNameFullPath, "REG");
                var destDir = ConfigExportImportUtility.PathCombine(
                    ConfigExportImportUtility.folderNameTEMP, "REG");

                component.ImportFilesFlag |= FilesFlag.reg;
                ImportReg(component.Reg, destDir);
                Logger.DebugLogging("Import Reg");
            }

            // step 4. ファイル、フォルダ情報を取得
            if ((filesFlag & FilesFlag.file) == FilesFlag.file)
            {
                // File import needs the id-to-archive-path list from CheckComponentInfo. An empty
                // list means the backup records no files for this component.
                if (component.InSideXMLFileIdSets.Count == 0)
                {
                    throw new SscCliExecuteException(
                        string.Format(Resource.NotExist, "file"),
                        null);
                }

                //ファイル処理フラグの更新
                if (component.Folders != null || component.Files != null)
                {
                    // A component with neither Folders nor Files definitions leaves the file bit
                    // unset, and nothing below runs for it.
                    component.ImportFilesFlag |= FilesFlag.file;
                }

                // 比較のための判定用文字列の作成
                var installFolderFullPath = GetPathVariable(
                    component.Setting.RegistryPath,
                    component.Setting.InstallDirRegValue
                    );

                //再帰的に対象ファイル/フォルダをコピー
                if (component.Folders != null)
                {
                    // Folders are written before single files, so a file listed under Files
                    // overwrites the same file restored from a folder.
                    ImportFolders(
                        component.Setting.RegistryPath,
                        component.Folders,
                        zipNameFullPath,
                        component.InSideXMLFileIdSets,
                        installFolderFullPath);
                }
                if (component.Files != null)
                {
                    ImportFiles(
                        component.Setting.RegistryPath,
                        component.Files,
                        zipNameFullPath,
                        component.InSideXMLFileIdSets,
                        installFolderFullPath);
                }
            }
            // Zero flags means no requested part applied to this component, for example when
            // filesFlag asks only for db but the component defines no Dat. This case is treated as
            // an error.
            if (component.ImportFilesFlag == FilesFlag.none)
            {
                throw new SscCliExecuteException(
                    string.Format(Resource.FailedImportFileOption, zipName),
                    null);
            }
        }

        /// <summary>
        ///     Restore the component that made the import process.
        /// </summary>
        /// <param name="components">The ConfigExportImportXMLComponent</param>
        private void GetImportComponent(ConfigExportImportXMLComponent[] components)
        {
            // Only reports: it lists each component with at least one import bit set and then says
            // whether a restore follows. Components are selected by ImportFilesFlag alone,
            // regardless of componentExeFlag.
            bool flag = false;
            Console.WriteLine(string.Format(Resource.RestoreComponent));
            Logger.DebugLogging(
                "Restore the component that made the import process.");

            foreach (var component in components)
            {
                if (component.ImportFilesFlag > FilesFlag.none)
                {
                    flag = true;
                    Console.WriteLine(string.Format("{0}({1})", component.name, component.ImportFilesFlag));
                    Logger.DebugLogging(
                        string.Format("{0}({1}) import.", component.name, component.ImportFilesFlag));
                }
            }
            if (flag)
            {
                Console.WriteLine(string.Format(
                    Resource.RestoreBefore));
                Logger.DebugLogging("Back to its original state.");
            }
            else
            {
                Console.WriteLine(string.Format(Resource.NotImportComponent));
                Logger.DebugLogging("No components are imported.");
            }
        }

        /// <summary>
        ///     zipから一時領域に、指定したフォルダを転送する。
        /// </summary>
        /// <param name="fullPath">指定のフォルダ名を含んだzipファイルのフルパス</param>
        /// <param name="fileType">registry or DB</param>
        private void ExtractTempFile(string fullPath, string fileType)
        {
            // Extracts one top-level folder ("DB" or "REG") from the zip into folderNameTEMP.
            // Archive paths are kept, so files end up under folderNameTEMP\fileType, where
            // InvokeImport expects them. Entry names are decoded with
            // ConfigExportImportUtility.CharacterCode.
            using (var zip = new ZipFile(fullPath, Encoding.GetEncoding(ConfigExportImportUtility.CharacterCode)))
            {
                // An archive with no entries at all is reported as missing.
                if (zip.Entries.Count == 0)
                {
                    throw new SscCliExecuteException("Zip file not found.", null);
                }

                foreach (var foldername in zip.Entries)
                {
                    // Entry names use forward slashes, so matching "DB/" case-insensitively finds
                    // any entry in that folder, such as "db/x.dat".
                    var sourceFileType = fileType + "/";
                    if (foldername.FileName.StartsWith(sourceFileType, StringComparison.OrdinalIgnoreCase))
                    {
                        // フォルダをまるごと抽出する。
                        zip.ExtractSelectedEntries("*", sourceFileType,
                            ConfigExportImportUtility.folderNameTEMP,
                            ExtractExistingFileAction.OverwriteSilently);
                        // One matching entry is enough: the first hit extracts the whole folder
                        // and returns, so the loop never examines the remaining entries.
                        return;
                    }
                }
            }
            // Reached when no entry lies under the requested folder.
            throw new SscCliExecuteException(string.Format(Resource.NotExist, fileType), null);
        }

        /// <summary>
        ///     import dat
        /// </summary>
        /// <param name="componentName">The component name.</param>
        /// <param name="sqlRegistry">The key that does SQLServer connect.</param>
        /// <param name="datFiles">Structure of backup files.</param>
        /// <param name="tempPath">SQL file directory</param>
        private void ImportDat(string componentName, string sqlRegistry,
            ConfigExportImportXMLComponentDatFile[] datFiles, string tempPath)
        {
            // Looks up the SQL Server instance for the component and imports each listed database
            // file from the temp folder. A null instance name logs and returns without importing,
            // leaving the db flag that InvokeImport already set. Files are processed in order, and
            // the first failure stops the rest while earlier databases stay imported.
            string datFileFullName = null;

            string instanceName = ConfigExportImportUtility.GetInstanceNameFromComponentName(componentName, sqlRegistry);
            if (instanceName == null)
            {
                Logger.DebugLogging(string.Format("DB file for {0} does not exist.", componentName));
                return;
            }

            foreach (var datFile in datFiles)
            {
                datFileFullName = ConfigExportImportUtility.PathCombine(tempPath,
                    datFile.Value);
                // Every listed file must have been extracted; a missing one throws before its
                // database is touched.
                if (!File.Exists(datFileFullName))
                {
                    throw new SscCliExecuteException(string.Format(Resource.NotExist, datFile.Value), null);
                }
                ConfigExportImportUtility.AddDatFileAuthority(datFileFullName, instanceName);

                ConfigExportImportUtility.ExecuteExportImportSQLServer(
                    componentName, datFile.dbname, datFileFullName, sqlRegistry, ExeType.Import);
            }
        }

        /// <summary>
        ///     レジストリファイルからインポートする。
        /// </summary>
        /// <param name="regFiles">逆シリアライズされたregkeyファイル</param>
        /// <param name="tempPath">レジストリファイルのある一時領域のパスを作成する。</param>
        private void ImportReg(ConfigExportImportXMLComponentRegFile[] regFiles, string tempPath)
        {
            // For each registry file it validates the key, checks that the file really contains
            // that key, deletes the existing key tree with REG DELETE /f, then runs REG IMPORT.
            // Deleting first makes the result exactly the backed-up tree rather than a merge. If
            // IMPORT then fails, the key stays deleted until a rollback or manual import restores
            // it.
            foreach (var reg in regFiles)
            {
                //-- Check for the registry.
                ConfigExportImportUtility.CheckExportImportRegkey(reg.regkey);

                //-- Check for extensions.
                var regFile = ConfigExportImportUtility.PathCombine(tempPath, reg.Value);

                // The file check runs before any REG command, so a file lacking the key is
                // rejected with the registry untouched.
                if (!CheckRegFile(reg.regkey, reg.Value, regFile))
                {
                    throw new SscCliExecuteException(
                        string.Format(
                            Resource.NotRegFileRegKey,
                            reg.Value,
                            reg.regkey),
                        null);
                }
                Logger.DebugLogging(string.Format("Confirm {0}", reg.regkey));

                //-- Registry Key deleted.
                var regQuery = string.Format("QUERY {0}", reg.regkey);
                // QUERY serves as an existence test: deletion is attempted only for a key that is
                // present, so a missing key is not an error.
                if (ConfigExportImportUtility.ExecCommand(
                    "REG", regQuery))
                {
                    var regDelete = string.Format(
                        "DELETE {0} /f", reg.regkey
                        );
                    if (!ConfigExportImportUtility.ExecCommand("REG", regDelete))
                    {
                        throw new SscCliExecuteException(
                            string.Format(culture, Resource.NotDeleteRegKey, reg.regkey),
                            null);
                    }
                    Logger.DebugLogging("Registory file deleted.");
                }

                // The file path is quoted so that a path containing spaces reaches REG as one
                // argument.
                var regImport = string.Format("IMPORT \"{0}\"", regFile);

                if (!ConfigExportImportUtility.ExecCommand("REG", regImport))
                {
                    Console.WriteLine(string.Format(
                        culture,
                        Resource.NotImportRegKey,
                        reg.regkey));
                    // The console message names the failing key, while the exception carries a
                    // fixed text.
                    throw new SscCliExecuteException(
                        "Import of registry failed", null);
                }

                Logger.DebugLogging(string.Format(culture, Resource.ResFile, reg.Value));
            }
        }


        /// <summary>
        ///     Registry file comparison
        /// </summary>
        /// <param name="regKey">Registry key</param>
        /// <param name="regFileName">File Name</param>
        /// <param name="regFileFullPath">File Full Path</param>
        /// <returns>Returns true if successful.</returns>
        private bool CheckRegFile(string regKey, string regFileName, string regFileFullPath)
        {
            // Scans the .reg file for a section header equal to "[" + full key name + "]",
            // ignoring case. For regKey "HKLM\Software\A", the header
            // "[HKEY_LOCAL_MACHINE\Software\A]" returns true. A longer header with the same start,
            // such as "[HKEY_LOCAL_MACHINE\Software\A\B]" or "[HKEY_LOCAL_MACHINE\Software\AB]",
            // throws if seen before the exact one. Reaching the end of the file also throws, so
            // the method never returns false.
            using (var sr = new StreamReader(regFileFullPath))
            {
                string line = null;
                var regKeyName = GetFormalRegistryName(regKey);
                Logger.DebugLogging(string.Format("FormalRegKey is {0}", regKeyName));

                // Peek returns -1 at end of stream. The reader honours a byte order mark, so a
                // UTF-16 file is read as text.
                while (sr.Peek() > -1)
                {
                    line = sr.ReadLine();
                    if (string.Compare(line, string.Format("[{0}]", regKeyName), true) == 0)
                    {
                        Logger.DebugLogging("RegKey discovered.");
                        return true;
                    }
                    if (line.StartsWith(string.Format("[{0}", regKeyName), StringComparison.OrdinalIgnoreCase))
                    {
                        throw new SscCliExecuteException(
                            string.Format(
                                Resource.NotRegFileRegKey,
                                regFileName,
                                regKey),
                            null);
                    }
                }
            }
            throw new SscCliExecuteException(
                string.Format(
                    Resource.NotRegFileRegKey,
                    regFileName,
                    regKey),
                null);
        }

        /// <summary>
        ///     Convert registry to format name.
        /// </summary>
        /// <param name="regKey">target registry key</param>
        /// <returns>Formal name of registry key</returns>
        private string GetFormalRegistryName(string regKey)
        {
            // Expands a short hive prefix to the full name used in .reg section headers; keys
            // already written in full, or in other hives, are returned unchanged. Only the HKCR
            // test is anchored to the start. The HKCU and HKLM tests match the abbreviation
            // anywhere, and Regex.Replace rewrites every occurrence, case-insensitively. For
            // example, "hkcu\Software\X" becomes "HKEY_CURRENT_USER\Software\X".
            if (Regex.IsMatch(regKey, @"^HKCR\\", RegexOptions.IgnoreCase))
            {
                // In a .NET replacement string the trailing backslash is literal, because only "$"
                // is special there.
                return Regex.Replace(
                    regKey,
                    @"HKCR\\",
                    @"HKEY_CLASSES_ROOT\",
                    RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(regKey, @"HKCU\\", RegexOptions.IgnoreCase))
            {
                return Regex.Replace(
                    regKey,
                    @"HKCU\\",
                    @"HKEY_CURRENT_USER\",
                    RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(regKey, @"HKLM\\", RegexOptions.IgnoreCase))
            {
                return Regex.Replace(
                    regKey,
                    @"HKLM\\",
                    @"HKEY_LOCAL_MACHINE\",
                    RegexOptions.IgnoreCase);
            }
            Logger.DebugLogging("No change in the registry");
            return regKey;
        }


        /// <summary>
        ///     Recursively sets up the folder.
        /// </summary>
        /// <param name="registryPath">Registory path</param>
        /// <param name="folders">ConfigExportImportXMLComponentFolders object</param>
        /// <param name="zipNameFullPath">fullpath of the zip file for restore.</param>
        /// <param name="archiveFileIdSets">Structure of backup target to path and file ID dictionary.</param>
        /// <param name="installFolderFullPath">The full path of the INSTALL folder.</param>
        private void ImportFolders(string registryPath, ConfigExportImportXMLComponentFolders folders,
            string zipNameFullPath, List<FileIdSet> archiveFileIdSets, string installFolderFullPath)
        {
            // Resolves each folder definition to a target directory on disk plus its file id, then
            // restores it from the zip through ImportFolderFromFoldersElement. Three kinds of
            // definitions are handled in order: paths under the install folder, paths read from a
            // registry value, and text entries resolved by GetInnerCheckText. One zip instance
            // serves all of them and is disposed at the end.
            using (
                var zip = new ZipFile(zipNameFullPath, Encoding.GetEncoding(ConfigExportImportUtility.CharacterCode))
                )
            {
                // Installフォルダ下のフォルダ
                if (folders.InstallFolder != null)
                {
                    foreach (var installFolder in folders.InstallFolder)
                    {
                        FileIdSet destFileIdSet;
                        // The path is relative to the install folder read from the registry:
                        // "C:\App" plus "conf" gives "C:\App\conf".
                        destFileIdSet.fileName = ConfigExportImportUtility.PathCombine(
                            installFolderFullPath,
                            installFolder.Value);
                        destFileIdSet.id = installFolder.id;

                        ImportFolderFromFoldersElement(
                            zip,
                            destFileIdSet,
                            installFolder.optional,
                            archiveFileIdSets
                            );
                    }
                }

                // regValueのフォルダ
                if (folders.RegValue != null)
                {
                    // A regkey on the element overrides the component's registry path when reading
                    // the value.
                    foreach (var regValue in folders.RegValue)
                    {
                        // レジストリパス
                        var registryPathTmp = regValue.regkey != null ? regValue.regkey : registryPath;

                        // レジストリから取得する値
                        var regValueStr = ConfigExportImportUtility.GetRegistryValue<string>(
                            registryPathTmp,
                            regValue.Value
                            );

                        // A missing registry value is fatal even when the element is marked
                        // optional.
                        if (regValueStr == null)
                        {
                            throw new SscCliExecuteException(
                                string.Format(Resource.NotGetKeyValue, registryPathTmp, regValue.Value),
                                null);
                        }

                        // 追加パス
                        FileIdSet destFileIdSet;
                        // addpath is appended with a backslash and normalized. A value of
                        // "C:\Data" with addpath "..\Conf" gives "C:\Conf"; without addpath the
                        // registry value is used as is.
                        destFileIdSet.fileName = regValue.addpath != null
                            ? Path.GetFullPath(regValueStr + @"\" + regValue.addpath)
                            : regValueStr;
                        destFileIdSet.id = regValue.id;

                        ImportFolderFromFoldersElement(
                            zip,
                            destFileIdSet,
                            regValue.optional,
                            archiveFileIdSets
                            );
                    }
                }

                // textDirectのフォルダ
                if (folders.TextDirect != null)
                {
                    foreach (var textDirect in folders.TextDirect)
                    {
                        var destFileIdSet = ConfigExportImportUtility.GetInnerCheckText(
                            textDirect,
                            installFolderFullPath
                            );

                        // A null fileName from GetInnerCheckText skips the entry without any
                        // message.
                        if (destFileIdSet.fileName != null)
                        {
                            ImportFolderFromFoldersElement(
                                zip,
                                destFileIdSet,
                                textDirect.optional,
                                archiveFileIdSets
                                );
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Recursively sets up the file.
        /// </summary>
        /// <param name="registryPath">Registory path</param>
        /// <param name="files">ConfigExportImportXMLComponentFiles object.</param>
        /// <param name="zipNameFullPath">Full path of the backup file that is restored</param>
        /// <param name="archiveFileIdSets">Structure of backup target to path and file ID dictionary.</param>
        /// <param name="installFolderFullPath">The full path of the INSTALL folder.</param>
        private void ImportFiles(string registryPath, ConfigExportImportXMLComponentFiles files,
            string zipNameFullPath, List<FileIdSet> archiveFileIdSets, string installFolderFullPath)
        {
            // Mirrors ImportFolders for single files, with the same three sources and path rules,
            // but hands each target to ImportFileFromFilesElement. The zip is read with the same
            // encoding and disposed in finally, which has the same effect as a using block.
            var readOptions = new ReadOptions {Encoding = Encoding.GetEncoding(ConfigExportImportUtility.CharacterCode)};
            var zip = ZipFile.Read(zipNameFullPath, readOptions);
            try
            {
                // Installフォルダ下のファイル
                if (files.InstallFolder != null)
                {
                    foreach (var installFolder in files.InstallFolder)
                    {
                        FileIdSet destFileIdSet;
                        // As for folders, the target is the install folder combined with the
                        // element value.
                        destFileIdSet.fileName = ConfigExportImportUtility.PathCombine(
                            installFolderFullPath,
                            installFolder.Value);
                        destFileIdSet.id = installFolder.id;

                        ImportFileFromFilesElement(
                            destFileIdSet,
                            installFolder.optional,
                            zip,
                            archiveFileIdSets
                            );
                    }
                }

                // regValueのファイル
                if (files.RegValue != null)
                {
                    foreach (var regValue in files.RegValue)
                    {
                        // レジストリパス
                        var registryPathTmp = regValue.regkey != null ? regValue.regkey : registryPath;
                        // レジストリから取得する値
                        var regValueStr = ConfigExportImportUtility.GetRegistryValue<string>(
                            registryPathTmp,
                            regValue.Value
                            );

                        // As with folders, a missing value throws regardless of optional.
                        if (regValueStr == null)
                        {
                            throw new SscCliExecuteException(
                                string.Format(Resource.NotGetKeyValue, registryPathTmp, regValue.Value),
                                null);
                        }

                        // 追加パス
                        FileIdSet destFileIdSet;
                        // Uses the same normalization as for folders: GetFullPath resolves ".."
                        // segments in addpath.
                        destFileIdSet.fileName = regValue.addpath != null
                            ? Path.GetFullPath(regValueStr + @"\" + regValue.addpath)
                            : regValueStr;
                        destFileIdSet.id = regValue.id;

                        ImportFileFromFilesElement(
                            destFileIdSet,
                            regValue.optional,
                            zip,
                            archiveFileIdSets
                            );
                    }
                }

                // textDirectのファイル
                if (files.TextDirect != null)
                {
                    foreach (var textDirect in files.TextDirect)
                    {
                        var destFileIdSet = ConfigExportImportUtility.GetInnerCheckText(
                            textDirect,
                            installFolderFullPath
                            );

                        if (destFileIdSet.fileName != null)
                        {
                            ImportFileFromFilesElement(
                                destFileIdSet,
                                textDirect.optional,
                                zip,
                                archiveFileIdSets
                                );
                        }
                    }
                }
            }
            finally
            {
                // The archive is disposed even when an import throws, which releases the zip file.
                if (zip != null)
                {
                    zip.Dispose();
                }
            }
        }

        /// <summary>
        ///     Import file from files element.
        /// </summary>
        /// <param name="fileIdSet">fullPath of the file where it is extracted  and file ID.</param>
        /// <param name="optional">OPTIONAL</param>
        /// <param name="zip">Backup file.</param>
        /// <param name="archiveFileIdSets">Structure of backup target to path and file ID dictionary.</param>
        private void ImportFileFromFilesElement(FileIdSet fileIdSet, bool optional, ZipFile zip,
            List<FileIdSet> archiveFileIdSets)
        {
            // Finds the archive path for the file id, looks up that entry, and extracts it into
            // the target file's directory. The extracted file keeps the entry's own name; only the
            // directory comes from fileIdSet.fileName. For example, entry "dir/a.ini" with target
            // "C:\App\a.ini" writes C:\App\a.ini. A null id list returns without doing anything.
            if (archiveFileIdSets == null)
            {
                return;
            }

            // 指定されたIDに対応するアーカイブパスを
            // インナーXMLのサブフォルダパス情報から取得する。
            var pathInZip = GetArchivePath(fileIdSet.id, archiveFileIdSets);
            // An unknown id is never fatal: optional ids are only logged, and others are printed
            // and skipped. A known id whose entry is missing throws below.
            if (pathInZip == null)
            {
                if (optional)
                {
                    Logger.DebugLogging(string.Format("({0}) does not exist. But this file is optional.",
                        fileIdSet.id));
                    return;
                }
                Console.WriteLine(string.Format(Resource.NotExistFile, fileIdSet.id));
                Logger.DebugLogging(string.Format("({0}) does not exist.", fileIdSet.id));
                return;
            }

            // Archive paths from ComponentInfo.xml use backslashes while zip entry names use "/",
            // so "dir\a.ini" becomes "dir/a.ini" for the lookup.
            var pathInZip2 = pathInZip.Replace("\\", "/");
            var entry = zip[pathInZip2];
            if (entry == null)
            {
                if (optional)
                {
                    Logger.DebugLogging(string.Format("({0}) does not exist. But this file is optional.",
                        fileIdSet.fileName));
                    return;
                }
                throw new SscCliExecuteException(string.Format(Resource.NotExistFile, pathInZip2), null);
            }

            // Overwriting is silent, and flattening drops the entry's archive folders so the file
            // lands directly in the target directory. FlattenFoldersOnExtract belongs to the whole
            // zip instance, so it stays set for later extractions from the same zip.
            entry.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
            zip.FlattenFoldersOnExtract = true;

            try
            {
                entry.Extract(Path.GetDirectoryName(fileIdSet.fileName));
            }
            catch (UnauthorizedAccessException)
            {
                // The denied directory is printed before rethrowing, and the exception then ends
                // this component's import.
                Console.WriteLine(string.Format(Resource.AccessDeny, Path.GetDirectoryName(fileIdSet.fileName)));
                throw;
            }
            Logger.DebugLogging(string.Format("Import {0}", fileIdSet.fileName));
        }

        /// <summary>
        ///     Gets extraction destination Absolute path of the file.
        /// </summary>
        /// <param name="filePath">Path of the file including directory path in an archive.</param>
        /// <param name="subFilePath">The path of subFile .</param>
        /// <param name="folderNameFullPath">The source folder</param>
        /// <returns>
        ///     Extraction path
        /// </returns>
        private string GetExtractPath(string filePath, string subFilePath, string folderNameFullPath)
        {
            // Maps a directory entry of the archive to its place under the target folder. With
            // filePath "F/1/", subFilePath "F/1/sub/deep/" and folder "C:\App\conf", removing the
            // prefix gives "sub/deep/". Trimming gives "sub/deep", converting slashes gives
            // "sub\deep", and combining gives "C:\App\conf\sub\deep". The root entry itself maps
            // to the folder unchanged.
            if (filePath == subFilePath)
            {
                return folderNameFullPath;
            }

            // Gets extraction destination Absolute path of the file.
            var extractPathInZip = subFilePath.Replace(filePath, "").TrimEnd('/').Replace("/", "\\");
            return ConfigExportImportUtility.PathCombine(folderNameFullPath, extractPathInZip);
        }

        /// <summary>
        ///     Import folder from folders element
        /// </summary>
        /// <param name="zip">Backup file.</param>
        /// <param name="folderNameFullPath">fullPath of the file where it is extracted and file ID.</param>
        /// <param name="optional">OPTIONAL</param>
        /// <param name="archiveFileIdSets">Structure of backup target to path and file ID dictionary.</param>
        private void ImportFolderFromFoldersElement(ZipFile zip, FileIdSet folderNameFullPath, bool optional,
            List<FileIdSet> archiveFileIdSets)
        {
            // Restores one folder tree. It finds the folder's archive path by id, then extracts
            // each directory entry below it separately into the matching subdirectory of the
            // target; flattening stops files from repeating the archive prefix. A null target or
            // an empty id list returns at once, and an unknown id is only reported. A known id
            // with no entries in the archive throws unless optional.
            if (folderNameFullPath.fileName == null)
            {
                return;
            }

            //reses/setupファイルの中身が空だった場合は、処理しない。
            if (archiveFileIdSets.Count == 0)
            {
                return;
            }

            var pathInZip = GetArchivePath(folderNameFullPath.id, archiveFileIdSets);
            if (pathInZip == null)
            {
                if (optional)
                {
                    Logger.DebugLogging(string.Format("({0}) does not exist. But this file is optional.",
                        folderNameFullPath.id));
                    return;
                }
                Console.WriteLine(string.Format(Resource.NotExistFolder, folderNameFullPath.id));
                Logger.DebugLogging(string.Format("({0}) does not exist.", folderNameFullPath.id));
                return;
            }

            // Directory paths in the zip end with "/", so "F\1" becomes "F/1/". Both the selection
            // and the StartsWith test below rely on that form.
            var pathInZip2 = pathInZip.Replace("\\", "/") + "/";
            zip.FlattenFoldersOnExtract = true;
            // SelectEntries only decides whether the folder has any content; the extraction below
            // walks zip.Entries directly.
            var entries = zip.SelectEntries("*", pathInZip2);
            if (entries.Count != 0)
            {
                foreach (var item in zip.Entries)
                {
                    // Matches the root directory entry and every nested one, and the root maps to
                    // the target folder itself through GetExtractPath. Only directories that have
                    // their own entry in the zip are visited.
                    if (item.IsDirectory && item.FileName.StartsWith(pathInZip2, StringComparison.OrdinalIgnoreCase))
                    {
                        //サブフォルダを再帰的にインポートする。
                        var extractPathInZip = GetExtractPath(pathInZip2, item.FileName, folderNameFullPath.fileName);
                        try
                        {
                            // Extracts the entries of this archive directory into
                            // extractPathInZip, overwriting existing files.
                            zip.ExtractSelectedEntries(
                                "*", item.FileName, extractPathInZip, ExtractExistingFileAction.OverwriteSilently
                                );
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // Both the failing folder and a permission message are printed, then
                            // the exception propagates and aborts this component's import.
                            Console.WriteLine(string.Format(Resource.FailedFolderImport, extractPathInZip));
                            Console.WriteLine(string.Format(Resource.NotAuthorityFile, extractPathInZip));
                            Logger.DebugLogging(string.Format(Resource.NotAuthorityFile, extractPathInZip));
                            throw;
                        }

                        Logger.DebugLogging(string.Format("Import subFolder zip path is {0}", item.FileName));
                        Logger.DebugLogging(string.Format("Extract subFolder path is {0}", extractPathInZip));
                    }
                }

                Logger.DebugLogging(string.Format("Import folder zip path is {0}.", pathInZip2));
                Logger.DebugLogging(string.Format("Extract folder path is {0}", folderNameFullPath.fileName));
            }
            else
            {
                // A folder with no entries in the archive is tolerated only for optional
                // definitions.
                if (optional)
                {
                    Logger.DebugLogging(string.Format("{0} does not exist. but this folder is optional. ",
                        folderNameFullPath.fileName));
                    return;
                }

                Logger.DebugLogging(string.Format("Error : Directory {0} does not exist", folderNameFullPath.fileName));
                throw new SscCliExecuteException(string.Format(Resource.NotExistFolder, folderNameFullPath.fileName),
                    null);
            }
        }

        /// <summary>
        ///     Gets the fileId that into the inner XML.
        /// </summary>
        /// <param name="fileId">FileId that into the XML that is extracted from a specific component.</param>
        /// <param name="archiveFileIdSets">Structure of backup target to path and file ID dictionary.</param>
        /// <returns>
        ///     fileId when the XML of a specific component contains fileId.
        /// </returns>
        private string GetArchivePath(string fileId, List<FileIdSet> archiveFileIdSets)
        {
            // A linear search that returns the archive path of the first set with the given id, or
            // null. Ids are compared case-sensitively, so id "2" in [("1","a\x"),("2","b\y")]
            // returns "b\y".
            foreach (var insideFileIdSet in archiveFileIdSets)
            {
                if (fileId == insideFileIdSet.id)
                {
                    Logger.DebugLogging(string.Format("Archive path is {0}", insideFileIdSet.fileName));
                    return insideFileIdSet.fileName;
                }
            }
            return null;
        }

        #endregion - Method[Override] -

        #endregion - Method -
    }

    #endregion - Class -
}
