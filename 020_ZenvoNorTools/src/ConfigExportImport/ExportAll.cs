/*
 * Implements the config-export command, which packs the settings of selected installed components
 * into one ZIP archive. ParseParams reads the component list from the configuration XML and keeps
 * only the requested components whose registry key exists, checking their services unless -s is
 * given. It then fixes the archive name and output folder and records which kinds of data (db,
 * reg, file) to include. Invoke depends on those fields. Under a machine-wide mutex it exports
 * databases and registry keys to temporary files, adds them and install-folder files to the ZIP
 * with a ComponentInfo.xml manifest, and always deletes the temporary files afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using System.Xml;
using ZenvoNor.Tools.Util;
using System.Threading;
using System.Globalization;
using System.Text;

namespace ZenvoNor.Tools.ConfigExportImport
{
    /// <summary>
    /// Options lists the four switches that ParseParams and its helpers look up in
    /// OptionParamTable; ParseParams further limits the positional component names to between one
    /// and three.
    /// </summary>
    [UcConnectionAttribute(Inhibit = true)]
    [CommandConstants(
        MinParamNumber = 1,
        MaxParamNumber = 12,
        Options = new string[] { "-d", "-f", "-o", "-s" })]
    [Command("config-export", Help = "COMMANDExportAll", Description = "TargetExportAll")]
    internal class ExportAll : CommandBase
    {
        // Only some console messages are formatted with this culture; the parameter error strings
        // use CultureInfo.CurrentCulture directly.
        protected CultureInfo culture = CultureInfo.CurrentCulture;

        // Captured when the object is built, so the archive goes to the working directory unless
        // -d replaces this in ParseParamsCommon.
        protected string dirName = Directory.GetCurrentDirectory();

        // Filled by ParseParams; InvokeExport, DeleteTempFiles and GetXmlDoc all walk its
        // Component array, so Invoke must not run before ParseParams.
        protected ConfigExportImportXML allComponents;

        // Accumulates only the components that were both requested and found installed; every
        // later loop skips components whose flag is not set here.
        protected ComponentType componentExeFlag;

        // Archive file name without a directory, set by SetExportZipName either from -f or from a
        // generated pattern.
        protected string definedZipName;

        // Starts empty and is filled by ParseParamsCommon: the db, reg and file bits from -o, or
        // FilesFlag.all when -o is absent.
        protected FilesFlag filesFlag;

        private Mutex mutex;     // for preventing multiple launch

        // Cleared by the -s switch so that the per-component service check in ParseParams is
        // skipped.
        private Boolean serviceFlag = true;

        // Runs the character code setup at construction, so the encoding later read through
        // ConfigExportImportUtility.CharacterCode by InvokeExport and GetXmlDoc is set before any
        // export.
        public ExportAll()
        {
            // set character code
            ConfigExportImportUtility.SetCharacterCode();
        }

        /// <summary>
        /// set Mutex
        /// </summary>
        protected void SetMutex()
        {
            // The Global\ prefix places the mutex in the machine-wide namespace, so a second run
            // from any session sees it; the mutex is created without initial ownership.
            mutex = new Mutex(false, @"Global\ZenvoNor.Tools.ConfigExportImport.ExportAll");

            // 9001.Forbid multiple launch
            if (mutex.WaitOne(0, false) == false)
            {
                // WaitOne with a zero timeout does not block: if another process holds the mutex
                // the command stops at once with this exception, and the mutex is not released
                // because it was never acquired.
                throw new SscCliExecuteException(string.Format(Resource.NotLaunchMultiple), null);
            }
        }

        /// <summary>
        /// release Mutex
        /// </summary>
        protected void ReleaseMutex()
        {
            // A Mutex can be released only by the thread that owns it; otherwise ReleaseMutex
            // throws ApplicationException, which is reported here and not rethrown, so cleanup in
            // Invoke never fails because of it.
            try
            {
                mutex.ReleaseMutex();
                Logger.DebugLogging("Free Mutex");
            }
            catch (ApplicationException)
            {
                Console.WriteLine(string.Format(Resource.NotReleaseMutex));
                Logger.DebugLogging("Failed to release a Mutex.");
            }
        }

        // Order matters: the XML must be loaded first because the component loop reads it,
        // componentExeFlag must be complete before the archive name is built from it, and dirName
        // and definedZipName must both be final before the full path length is checked.
        protected override bool ParseParams(string[] args)
        {


            // 4.Export of settings information enumerated in XML (read configuration export / import XML)
            allComponents = ConfigExportImportUtility.GetXMLData();

            // 5.You specify the name of a module to do export
            if (CheckDuplicateCommandParams(CommandParams) == false)
            {
                // CheckDuplicateCommandParams has already set its own message; this assignment
                // replaces it with a format error naming the component parameters.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "ComponentName", string.Join(" ", CommandParams));
                return false;
            }

            #region CommandParams check
            // handle the parameter
            if ((CommandParams.Length < 1) || (CommandParams.Length > 3))
            {
                // Although the command attribute accepts up to 12 parameters, only one to three
                // component names pass this check.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            #endregion

            #region Parsing the option and parameter
            // option check -s
            if (OptionParamTable.ContainsKey("-s"))
            {

                // -s is a switch without values; for example "-s x" fails here with a parameter
                // count error.
                if (OptionParamTable["-s"].Length != 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                serviceFlag = false;
            }

            // A zero result means none of the names maps to a ComponentType value, so the
            // arguments are rejected as a format error.
            ComponentType commandComponentFlag = ConfigExportImportUtility.GetComponentType(CommandParams);
            if (commandComponentFlag == 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "ComponentName", string.Join(" ", CommandParams));
                return false;
            }

            // Components are visited in the order of the XML, not the order given on the command
            // line.
            foreach (ConfigExportImportXMLComponent xmlComponents in allComponents.Component)
            {
                // The AND test is true only when every bit of this component's flag is also set in
                // the request, so a component is selected when its name, or a value that includes
                // its bit, was requested. Enum.Parse throws ArgumentException if the lowercased
                // XML name is not a ComponentType member.
                if ((commandComponentFlag & (ComponentType)Enum.Parse(typeof(ComponentType), xmlComponents.name.ToLower())) == (ComponentType)Enum.Parse(typeof(ComponentType), xmlComponents.name.ToLower()))
                {
                    // A requested component whose registry key is missing is skipped with a
                    // warning and does not stop the command.
                    if (ConfigExportImportUtility.CheckRegKey(xmlComponents.Setting.RegistryPath))
                    {
                        // Builds the flag from the XML name itself, so componentExeFlag holds only
                        // installed components.
                        componentExeFlag |= ConfigExportImportUtility.GetComponentType(new string[] { xmlComponents.name });

                        // service check
                        if (serviceFlag)
                        {
                            // 9005.Check the state of the service
                            ConfigExportImportUtility.ServiceCheck(xmlComponents.Setting.ServiceName, xmlComponents.Setting.OptionalServiceName);
                        }
                    }
                    else
                    {
                        Logger.DebugLogging(String.Format("Caution : {0} Can not be exported. ({0}) is not installed or registry key({1}) is not found.",
                            xmlComponents.name,
                            xmlComponents.Setting.RegistryPath));
                        Console.WriteLine(string.Format(Resource.NotComponentRegKey, xmlComponents.name, xmlComponents.Setting.RegistryPath));
                    }
                }
            }
            // error if the module that can be run
            if (componentExeFlag == 0)
            {
                // Reached when every requested component is missing from the registry; this is
                // thrown, not returned as a parameter error.
                throw new SscCliExecuteException(Resource.NotExecuteComponent, null);
            }

            // the parameter -F
            if (SetExportZipName(componentExeFlag) == false)
            {
                return false;
            }

            // Runs after SetExportZipName so that a bad -f value is reported before the -d and -o
            // values are checked.
            if (ParseParamsCommon() == false)
            {
                return false;
            }

            // export zip name check (case of arguement of option)
            if (CheckZipNameFullPath(230) == false)
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// check CommandParams duplicate
        /// </summary>
        /// <param name="CommandParams">CommandParams</param>
        /// <returns>true:CommandParams no problem false:CommandParams problem </returns>
        protected Boolean CheckDuplicateCommandParams(string[] CommandParams)
        {
            // The dictionary serves as a case-insensitive set: each value is stored in lower case,
            // so "DB" and "db" count as duplicates. An empty array returns true, and a null
            // element throws NullReferenceException at ToLower.
            Dictionary<string, string> checkTable = new Dictionary<string, string>();

            foreach (string param in CommandParams)
            {
                if (checkTable.ContainsKey(param.ToLower()))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                checkTable[param.ToLower()] = param.ToLower();
            }
            return true;
        }

        /// <summary>
        /// Set the Export ZIP Name
        /// </summary>
        /// <param name="componentType">Value of ComponentType</param>
        /// <returns>true:no problem false:problem</returns>
        private Boolean SetExportZipName(ComponentType componentType)
        {
            // -f must carry exactly one value, the archive file name; its .zip suffix is checked
            // later in CheckZipNameFullPath.
            if (OptionParamTable.ContainsKey("-f"))
            {
                if (OptionParamTable["-f"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                definedZipName = OptionParamTable["-f"][0];
                if (ConfigExportImportUtility.CheckFileName(definedZipName) == false)
                {
                    Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, definedZipName));
                    Logger.DebugLogging(string.Format("Ban character is included in ({0}) file name.", definedZipName));
                    return false;
                }
            }
            else
            {
                // Without -f the name is MachineName_TARGET_timestamp.zip, where the timestamp
                // follows the pattern yyyyMMdd_HHmmss in local time.
                try
                {
                    DateTime now = DateTime.Now;
                    string nowStr = now.ToString("yyyyMMdd_HHmmss");
                    // Determine the name of the targeted component
                    string targetstr = null;
                    if (componentType == ComponentType.all)
                    {
                        targetstr = "ALL";
                    }
                    else
                    {
                        // A combined flags value prints as comma-separated names, so "a, b"
                        // becomes "A_B"; a single component simply becomes its upper-case name.
                        targetstr = componentType.ToString().ToUpper().Replace(", ", "_");
                    }
                    definedZipName = string.Format("{0}_{1}_{2}.zip", Environment.MachineName, targetstr, nowStr);
                }
                catch (FormatException)
                {
                    Console.WriteLine(string.Format(Resource.NotGetMachineInfo));
                    Logger.DebugLogging("Failed to get the machine information");
                    // The error is shown and logged, then rethrown with its original stack instead
                    // of turning into a false return.
                    throw;
                }
            }

            return true;
        }

        /// <summary>
        /// parse ParamCommo
        /// </summary>
        /// <returns>true:no problem false:problem</returns>
        protected Boolean ParseParamsCommon()
        {
            //  the parameter -D
            if (OptionParamTable.ContainsKey("-d"))
            {
                // -d must carry exactly one directory; a relative value is resolved against the
                // current working directory.
                if (OptionParamTable["-d"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                dirName = OptionParamTable["-d"][0];
                try
                {
                    if (Path.IsPathRooted(dirName) == false)
                    {
                        dirName = ConfigExportImportUtility.PathCombine(Directory.GetCurrentDirectory(), dirName);
                    }
                }
                catch (ArgumentException)
                {
                    Console.WriteLine(string.Format(Resource.ProhibitedCharactersFolders, dirName));
                    // ArgumentException from the path test is shown as a forbidden-character
                    // message and then rethrown.
                    throw;
                }
                // The directory must already exist; it is never created here.
                if (Directory.Exists(dirName) == false)
                {
                    Console.WriteLine(string.Format(culture, Resource.NotDirectoryExist, dirName));
                    Logger.DebugLogging(string.Format("Specified directory does not exist.", dirName));
                    return false;
                }
            }

            // the parameter -O
            if (OptionParamTable.ContainsKey("-o"))
            {
                // On a duplicate the message set inside CheckDuplicateCommandParams is replaced
                // with a format error naming -o, so "-o db DB" fails here.
                if (CheckDuplicateCommandParams(OptionParamTable["-o"]) == false)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-o ", string.Join(" ", OptionParamTable["-o"]));
                    return false;

                }
                // Three values at most, since only db, reg and file are accepted and duplicates
                // were just rejected.
                if ((OptionParamTable["-o"].Length < 1) || (OptionParamTable["-o"].Length > 3))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                    return false;
                }
                foreach (string str in OptionParamTable["-o"])
                {
                    // Values are matched case-insensitively and OR'ed together; for example "-o
                    // reg file" gives reg | file, so database export is skipped.
                    switch (str.ToLower())
                    {
                        case "db":
                            filesFlag |= FilesFlag.db;
                            break;
                        case "reg":
                            filesFlag |= FilesFlag.reg;
                            break;
                        case "file":
                            filesFlag |= FilesFlag.file;
                            break;
                        default:
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-o ", string.Join(" ", OptionParamTable["-o"]));
                            return false;
                    }
                }

            }
            else
            {
                // Do not specify the -O
                filesFlag |= FilesFlag.all;
            }
            return true;
        }

        /// <summary>
        /// Check ZipNameFullPath.
        /// </summary>
        /// <param name="maxLength">Maximum value of the character string.</param>
        /// <returns>true:no problem false:problem</returns>
        protected Boolean CheckZipNameFullPath(int maxLength)
        {
            // Checks the same full path that InvokeExport later writes, combining the final
            // dirName with definedZipName.
            string ZipNameFullPath = ConfigExportImportUtility.PathCombine(dirName, definedZipName);
            if (ConfigExportImportUtility.CheckPathName(ZipNameFullPath) == false)
            {
                Console.WriteLine(string.Format(Resource.ProhibitedCharactersFiles, ZipNameFullPath));
                Logger.DebugLogging(string.Format("Ban character is included in ({0}) file name.", ZipNameFullPath));
                return false;
            }
            // The limit is counted in bytes as returned by GetByteNumber; a path of exactly
            // maxLength bytes still passes, one byte more fails.
            if (ConfigExportImportUtility.GetByteNumber(ZipNameFullPath) > maxLength)
            {
                Console.WriteLine(string.Format(Resource.Longer230, ZipNameFullPath, maxLength));
                Logger.DebugLogging(string.Format("{0} is longer than {1} bytes.", ZipNameFullPath, maxLength));
                return false;
            }
            // The suffix check applies to the file name alone, so it covers both the -f value and
            // the generated name.
            if (ConfigExportImportUtility.CheckSuffixZip(definedZipName) == false)
            {
                Console.WriteLine(string.Format(Resource.UseZipExtention));
                Logger.DebugLogging("Specified directory does not exist.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Main Processing
        /// </summary>
        /// <returns>null</returns>
        protected override string Invoke()
        {
            // Acquired before the try block, so if another instance already holds the mutex the
            // outer finally does not run and nothing is released.
            SetMutex();
            try
            {
                // The nested blocks fix the cleanup order: temporary files are deleted first, and
                // only afterwards is the mutex released, so a new run cannot start while old
                // temporary files still exist.
                try
                {
                    InvokeExport(definedZipName);
                }
                catch
                {
                    // A generic failure message is printed for any exception, then the original
                    // exception is rethrown unchanged.
                    Console.WriteLine(string.Format(culture, Resource.FailedExport));
                    throw;
                }
                finally
                {
                    // Runs after success or failure, so a partly finished export still removes
                    // whatever temporary files it created.
                    DeleteTempFiles(allComponents.Component);
                }
            }
            finally
            {
                ReleaseMutex();
            }
            return null;
        }


        /// <summary>
        /// Remove the temporary
        /// </summary>
        /// <param name="allComponents">See ConfigExportImportXMLComponent</param>
        protected void DeleteTempFiles(ConfigExportImportXMLComponent[] allComponents)
        {
            // The parameter hides the field of the same name; Invoke passes the field's Component
            // array.
            foreach (ConfigExportImportXMLComponent component in allComponents)
            {
                // Only components selected in componentExeFlag are cleaned up; their Dat and Reg
                // temporary files are deleted whether or not the export reached them.
                if ((componentExeFlag & (ComponentType)Enum.Parse(typeof(ComponentType), component.name.ToLower())) == 0)
                {
                    Logger.DebugLogging(String.Format("{0} does not exported", component.name));
                    continue;
                }
                if (component.Dat != null)
                {
                    ConfigExportImportUtility.DeleteDat(component.Dat);
                }
                if (component.Reg != null)
                {
                    ConfigExportImportUtility.DeleteReg(component.Reg);
                }
            }
        }

        /// <summary>
        /// Get the Path environment variable
        /// </summary>
        /// <param name="registryPath">Registry path to get the installation path component</param>
        /// <param name="installDirRegValue">Registry key value to get the installation path component</param>
        /// <returns>Path environment variables component you are installing</returns>
        protected string GetPathVariable(string registryPath, string installDirRegValue)
        {
            // The install folder comes from a registry value; a missing or empty value throws the
            // XML failure exception.
            string pathEnvVariable = ConfigExportImportUtility.GetRegistryValue<string>(registryPath, installDirRegValue);
            if (String.IsNullOrEmpty(pathEnvVariable))
            {
                throw new SscCliExecuteException(string.Format(Resource.FailedXML), null);
            }
            // Trailing backslashes are cut, so "D:\Apps\Tool\" becomes "D:\Apps\Tool"; GetXmlDoc
            // reads the same value for the manifest.
            pathEnvVariable = pathEnvVariable.TrimEnd(new char[] { '\\' });
            return pathEnvVariable;
        }


        /// <summary>
        /// Perform the export process
        /// </summary>
        /// <param name="zipName">ZIP name</param>
        protected void InvokeExport(String zipName)
        {
            // The ZIP entry names are encoded with ConfigExportImportUtility.CharacterCode, and
            // the archive is written only once, at the end, to dirName plus zipName.
            string ZipNameFullPath = ConfigExportImportUtility.PathCombine(dirName, zipName);

            using (ZipFile zip = new ZipFile(System.Text.Encoding.GetEncoding(ConfigExportImportUtility.CharacterCode)))
            {
                // For each selected component, three optional parts are gathered in a fixed order:
                // databases, then registry keys, then install-folder files. Each part runs only
                // when its bit is set in filesFlag, and after success the bit is recorded in the
                // component's ExportFilesFlag for the manifest.
                foreach (ConfigExportImportXMLComponent component in allComponents.Component)
                {
                    if ((componentExeFlag & (ComponentType)Enum.Parse(typeof(ComponentType), component.name.ToLower())) == 0)
                    {
                        continue;
                    }
                    // Lets the archive switch to the ZIP64 format only when its size or entry
                    // count needs it.
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;

                    // Get local file to compress
                    if (((filesFlag & FilesFlag.db) == FilesFlag.db) && (component.Dat != null))
                    {
                        ConfigExportImportUtility.CheckRemoteFlag(component.name, component.Setting.RegistryPath);
                        // A missing SQL registry key throws and ends the whole export, unlike a
                        // missing component key in ParseParams, which only warns.
                        if (ConfigExportImportUtility.CheckRegKey(component.Setting.SqlRegestry))
                        {
                            // GetDat must run before RegisterDat because RegisterDat only adds the
                            // temporary files that GetDat wrote.
                            GetDat(component.name, component.Setting.SqlRegestry, component.Dat);
                            RegisterDat(zip, component.Dat);
                            component.ExportFilesFlag |= FilesFlag.db;
                        }
                        else
                        {
                            // for remote
                            Logger.DebugLogging(string.Format("Key: [{0}] not found.", component.Setting.SqlRegestry));
                            throw new SscCliExecuteException(string.Format(Resource.NotFindRegKey, component.Setting.SqlRegestry), null);
                        }
                    }
                    if (((filesFlag & FilesFlag.reg) == FilesFlag.reg) && (component.Reg != null))
                    {
                        GetReg(component.Reg);
                        RegisterReg(zip, component.Reg);
                        component.ExportFilesFlag |= FilesFlag.reg;
                    }

                    // File export has no null check on the component, so with the file bit set the
                    // install folder is read for every selected component and GetPathVariable
                    // throws if it is absent.
                    if (((filesFlag & FilesFlag.file) == FilesFlag.file))
                    {
                        // Get path environment variables
                        string installFolderFullPath = GetPathVariable(component.Setting.RegistryPath, component.Setting.InstallDirRegValue);

                        // 9413.Register the specified files
                        List<FileIdSet> outSideInfo = RegisterFolderFiles(zip, component, installFolderFullPath);
                        // The stored list feeds the ComponentFile elements that GetXmlDoc writes.
                        if (outSideInfo != null)
                        {
                            component.OutSideXMLFileIdSets = outSideInfo;
                        }
                        component.ExportFilesFlag |= FilesFlag.file;
                    }
                }

                // fail because the export target does not exist
                if (zip.Entries.Count == 0)
                {
                    throw new SscCliExecuteException(string.Format(Resource.FailedGenFileOption), null);
                }

                {
                    // to make the export target list (Export resulting component configuration XML)
                    string strXmlDoc = GetXmlDoc(allComponents.Component);
                    // The manifest is built after all entries, because GetXmlDoc reads the
                    // ExportFilesFlag and OutSideXMLFileIdSets values set in the loop above.
                    zip.AddEntry("ComponentInfo.xml", strXmlDoc);
                    zip.Save(ZipNameFullPath);
                    Console.WriteLine(string.Format(Resource.GenFile, zipName, dirName));
                }
            }
        }

        // Each database is exported by SQL Server into the shared temporary folder under the file
        // name from the XML; RegisterDat builds the same path to pick the file up.
        private void GetDat(string componentName, string sqlRegistry, ConfigExportImportXMLComponentDatFile[] datFiles)
        {

            //  Output the file to the temp folder
            foreach (ConfigExportImportXMLComponentDatFile datFile in datFiles)
            {
                // Unlike RegisterDat, which skips entries without a value, a missing file name or
                // database name here aborts the export.
                if ((datFile.Value == null) || (datFile.dbname == null))
                {
                    throw new SscCliExecuteException(string.Format(culture, Resource.FailedXML), null);
                }

                // do not want to build separate pathes : it does not happen
                string tempFilePath = ConfigExportImportUtility.PathCombine(ConfigExportImportUtility.folderNameTEMP, datFile.Value);

                // 9004.Export database from SQL Server
                ConfigExportImportUtility.ExecuteExportImportSQLServer(componentName, datFile.dbname, tempFilePath, sqlRegistry, ExeType.Export);
                Logger.DebugLogging(string.Format(Resource.GenFile, datFile.Value, tempFilePath));

            }
        }

        // Exports each registry key to a .reg file in the temporary folder with the REG
        // command-line tool.
        private void GetReg(ConfigExportImportXMLComponentRegFile[] regFiles)
        {
            foreach (ConfigExportImportXMLComponentRegFile regFile in regFiles)
            {
                // Incomplete entries are skipped, not treated as errors.
                if ((regFile.Value == null) || (regFile.regkey == null))
                {
                    Logger.DebugLogging("XML <DatFile> value does not exist");
                    continue;
                }
                ConfigExportImportUtility.CheckExportImportRegkey(regFile.regkey);

                // REG QUERY first confirms that the key exists; a false result from ExecCommand
                // throws NotFindRegKey.
                string args_reg_query = string.Format("QUERY {0}", regFile.regkey);
                // 9376.Export & register registry
                if (ConfigExportImportUtility.ExecCommand("REG", args_reg_query))
                {
                    // do not want to build separate pathes : it does not happen
                    string tempFilePath = ConfigExportImportUtility.PathCombine(ConfigExportImportUtility.folderNameTEMP, regFile.Value);
                    // The /y switch makes REG EXPORT overwrite an existing file without asking, so
                    // a temporary file left from an earlier run is replaced.
                    string args_reg_export = string.Format("EXPORT {0} {1} /y", regFile.regkey, tempFilePath);
                    if (ConfigExportImportUtility.ExecCommand("REG", args_reg_export) == false)
                    {
                        throw new SscCliExecuteException(string.Format(Resource.NotRegExport, regFile.regkey), null);
                    }
                    Logger.DebugLogging(string.Format(Resource.GenFile, regFile.Value, tempFilePath));
                }
                else
                {
                    throw new SscCliExecuteException(string.Format(Resource.NotFindRegKey, regFile.regkey), null);
                }
            }
        }

        // Every database file goes into the archive's DB folder under its own file name.
        private void RegisterDat(ZipFile zip, ConfigExportImportXMLComponentDatFile[] datFiles)
        {

            //  To put out a temp file in the ZIP file
            foreach (ConfigExportImportXMLComponentDatFile datFile in datFiles)
            {
                if (datFile.Value == null)
                {
                    Logger.DebugLogging("XML <DatFile> value does not exist");
                    continue;
                }

                string tempFilePath = ConfigExportImportUtility.PathCombine(ConfigExportImportUtility.folderNameTEMP, datFile.Value);

                //  To put out a temp file in the ZIP file
                zip.AddFile(tempFilePath, "DB");

                Logger.DebugLogging(string.Format(culture, Resource.AchiveMoveFile, tempFilePath, "DB"));
            }
        }

        // Every registry file goes into the archive's REG folder, using the same temporary path
        // that GetReg wrote to.
        private void RegisterReg(ZipFile zip, ConfigExportImportXMLComponentRegFile[] regFileInfos)
        {
            foreach (ConfigExportImportXMLComponentRegFile regFileInfo in regFileInfos)
            {
                if (regFileInfo.Value == null)
                {
                    Logger.DebugLogging("XML <RegFile> value does not exist");
                    continue;
                }
                string src_paths = ConfigExportImportUtility.PathCombine(ConfigExportImportUtility.folderNameTEMP, regFileInfo.Value);
                //  To put out a temp file in the ZIP file
                zip.AddFile(src_paths, "REG");
            }
        }

        // Builds one list in this order: excluded folders, excluded files, folders, then files.
        // Every entry reaches the manifest, but only the folder and file lists are added to the
        // archive, and the two exclusion lists are passed to RegisterFolders to filter its
        // selection. The result is never null; it is empty when the component lists nothing.
        private List<FileIdSet> RegisterFolderFiles(ZipFile zip, ConfigExportImportXMLComponent component, string installFolderFullPath)
        {
            List<FileIdSet> outSideXMLInfo = new List<FileIdSet>();
            List<FileIdSet> excepFolderNames = null;
            if (component.ExceptFolders != null)
            {
                // The exclusion lists stay null when the XML has no such section, and
                // RegisterFolders and GetSelectionCriteria receive them that way.
                excepFolderNames = ConfigExportImportUtility.GetAllExceptFolderNames(installFolderFullPath, component.Setting.RegistryPath, component.ExceptFolders);
                if (excepFolderNames.Count != 0)
                {
                    outSideXMLInfo.AddRange(excepFolderNames);
                }
            }
            List<FileIdSet> excepFileNames = null;
            if (component.ExceptFiles != null)
            {
                excepFileNames = ConfigExportImportUtility.GetAllExceptFileNames(installFolderFullPath, component.Setting.RegistryPath, component.ExceptFiles);
                if (excepFileNames.Count != 0)
                {
                    outSideXMLInfo.AddRange(excepFileNames);
                }
            }

            if (component.Folders != null)
            {
                // A null result only means no folder was found, which is logged, while an empty
                // list continues without adding anything.
                List<FileIdSet> fileIdSets = ConfigExportImportUtility.GetAllFolderNames(installFolderFullPath, component.Setting.RegistryPath, component.Folders);
                if (fileIdSets != null)
                {
                    outSideXMLInfo.AddRange(fileIdSets);
                    RegisterFolders(zip, fileIdSets, excepFolderNames, excepFileNames, component.name);
                }
                else
                {
                    Logger.DebugLogging("Folder export does not exist.");
                }
            }

            if (component.Files != null)
            {
                List<FileIdSet> fileIdSets = ConfigExportImportUtility.GetAllFileNames(installFolderFullPath, component.Setting.RegistryPath, component.Files);
                if (fileIdSets != null)
                {
                    outSideXMLInfo.AddRange(fileIdSets);
                    RegisterFiles(zip, fileIdSets, component.name);
                }
                else
                {
                    Logger.DebugLogging("File export does not exist.");
                }
            }
            return outSideXMLInfo;
        }

        // Builds the manifest: an SscInfo root holding one BackupComponent per exported component,
        // each with its version, install folder and a ComponentFile element for each collected
        // path that has an id.
        private string GetXmlDoc(ConfigExportImportXMLComponent[] components)
        {
            XmlDocument exportDoc = new XmlDocument();
            XmlDeclaration dec = exportDoc.CreateXmlDeclaration("1.0", ConfigExportImportUtility.CharacterCode, null);
            XmlElement root = exportDoc.CreateElement("SscInfo");
            exportDoc.AppendChild(dec);
            exportDoc.AppendChild(root);

            foreach (ConfigExportImportXMLComponent component in components)
            {
                // A component is left out when it was not selected or when none of its db, reg or
                // file steps finished.
                if (((componentExeFlag & (ComponentType)Enum.Parse(typeof(ComponentType), component.name.ToLower())) == 0) || (component.ExportFilesFlag == 0))
                {
                    continue;
                }
                XmlElement backupComponent = exportDoc.CreateElement("BackupComponent");
                backupComponent.SetAttribute("name", component.name);
                root.AppendChild(backupComponent);

                // for version
                XmlElement version = exportDoc.CreateElement("Version");
                version.InnerText = ConfigExportImportUtility.GetVersion(component.Setting.VersionRegValue, component.Setting.RegistryPath);
                backupComponent.AppendChild(version);

                // for install path
                XmlElement installFolder = exportDoc.CreateElement("InstallFolder");
                // The install folder is read again from the registry here, so a value removed
                // during the export throws at this point.
                installFolder.InnerText = GetPathVariable(component.Setting.RegistryPath, component.Setting.InstallDirRegValue);
                backupComponent.AppendChild(installFolder);

                // ComponentFile
                XmlElement componentFile = null;
                if (component.OutSideXMLFileIdSets != null)
                {
                    foreach (FileIdSet fileIdSet in component.OutSideXMLFileIdSets)
                    {
                        if (fileIdSet.id != null)
                        {
                            componentFile = exportDoc.CreateElement("ComponentFile");
                            // The colon is removed so that the path matches the archive layout:
                            // "C:\App\a.ini" becomes "C\App\a.ini", which PathCombine then places
                            // under the component name.
                            string deleteFileName = DeleteColon(fileIdSet.fileName);
                            componentFile.InnerText = ConfigExportImportUtility.PathCombine(component.name, deleteFileName);
                            componentFile.SetAttribute("id", fileIdSet.id);
                            backupComponent.AppendChild(componentFile);
                        }
                    }
                }

            }
            return exportDoc.OuterXml;
        }

        // Adds whole folder trees under a folder named after the component, leaving out excluded
        // folders and files through one selection criteria string shared by all folders.
        private void RegisterFolders(ZipFile zip, List<FileIdSet> fileIdSets, List<FileIdSet> exceptFolderNames, List<FileIdSet> exceptFileNames, string componentName)
        {
            List<string> strList = new List<string>();
            foreach (FileIdSet info in fileIdSets)
            {
                strList.Add(info.fileName);
            }
            // Sorting puts shallower folders first, so a parent folder is always added before its
            // subfolders.
            strList.Sort(CompareFolders);
            string selectionCriteria = ConfigExportImportUtility.GetSelectionCriteria(exceptFolderNames, exceptFileNames);
            foreach (string str in strList)
            {
                if (str != null)
                {
                    try
                    {
                        string directoryName = ConfigExportImportUtility.PathCombine(componentName, DeleteColon(str));
                        // Adds the files that match the criteria from the folder and all its
                        // subfolders, then records empty subfolders; an ArgumentException, logged
                        // as an already-added folder, skips only this folder.
                        zip.AddSelectedFiles(selectionCriteria, str, directoryName, true);
                        RegisterEmptyDirectory(str, zip, exceptFolderNames, exceptFileNames, componentName);
                        Logger.DebugLogging("Export Folder is " + str);
                    }
                    catch (ArgumentException)
                    {
                        Logger.DebugLogging(string.Format("{0} has already been added(folder).", str));
                    }
                }
            }
        }

        // Orders paths first by the number of backslash-separated parts and then by the first part
        // that differs. "C:\Z" (two parts) sorts before "C:\A\B" (three parts); at equal depth,
        // string.Compare decides with the current culture, case-sensitively.
        private int CompareFolders(string x, string y)
        {
            char[] dirStr = { '\\' };
            string[] xArray = x.Split(dirStr);
            string[] yArray = y.Split(dirStr);
            int diff = xArray.Length - yArray.Length;
            if (diff != 0)
            {
                return diff;
            }
            for (int i = 0; i < xArray.Length; i++)
            {
                diff = string.Compare(xArray[i], yArray[i]);
                if (diff != 0)
                {
                    break;
                }
            }
            return diff;
        }

        // Files that do not exist are skipped silently, and an ArgumentException, logged as a file
        // already added, is ignored.
        private void RegisterFiles(ZipFile zip, List<FileIdSet> fileIdSets, string componentName)
        {
            foreach (FileIdSet info in fileIdSets)
            {
                if (File.Exists(info.fileName))
                {
                    try
                    {
                        // "C:\App\conf\a.ini" is stored in the folder C\App\conf below the
                        // component folder, so the archive mirrors the original location without
                        // the drive colon.
                        string directoryName = ConfigExportImportUtility.PathCombine(componentName, Path.GetDirectoryName(DeleteColon(info.fileName)));
                        zip.AddFile(info.fileName, directoryName);
                        Logger.DebugLogging(string.Format("Export file {0}", info.fileName));
                    }
                    catch (ArgumentException)
                    {
                        Logger.DebugLogging(string.Format("{0} has already been added.", info.fileName));
                    }
                }
            }
        }

        // Adds explicit directory entries for every subfolder that has no subfolders of its own,
        // so folders with no files are not lost from the archive. Subfolders below any excluded
        // folder are skipped, and nothing happens when folderName does not exist.
        private void RegisterEmptyDirectory(String folderName, ZipFile zip, List<FileIdSet> exceptFolders, List<FileIdSet> exceptFiles, string componentName)
        {
            string[] emptyDirectories = null;
            string[] exceptSubFolders = null;
            if (exceptFolders != null)
            {
                // The list holds only folders nested inside excluded folders, not the excluded
                // folders themselves.
                exceptSubFolders = ExceptSubFolders(exceptFolders);
            }
            if (Directory.Exists(folderName))
            {
                emptyDirectories = Directory.GetDirectories(folderName, "*", SearchOption.AllDirectories);
                if (emptyDirectories.Length != 0)
                {
                    foreach (string subFolder in emptyDirectories)
                    {
                        // The comparison ignores case, so an excluded subfolder is skipped even
                        // when its spelling differs only in case.
                        if ((exceptSubFolders != null) && (Array.Exists(exceptSubFolders, (str => str.ToLower() == subFolder.ToLower()))))
                        {
                            Logger.DebugLogging(subFolder + " is except Folder");
                        }
                        else if ((Directory.GetFileSystemEntries(folderName).Length == 0) || (Directory.GetDirectories(subFolder, "*", SearchOption.AllDirectories).Length == 0))
                        {
                            try
                            {
                                Logger.DebugLogging(string.Format("{0} is empty.", subFolder));
                                string directoryName = ConfigExportImportUtility.PathCombine(componentName, DeleteColon(subFolder));
                                zip.AddDirectoryByName(directoryName);
                            }
                            catch (ArgumentException)
                            {
                                // A duplicate directory entry is reported on the console as well
                                // as logged, then skipped.
                                Console.WriteLine(string.Format(culture, Resource.AllreadyAdded, subFolder));
                                Logger.DebugLogging(subFolder + " has already been added.");
                            }
                        }
                    }
                }
                else
                {
                    // in case of empty in bottom folder
                    if ((Directory.GetFileSystemEntries(folderName).Length == 0) || (Directory.GetDirectories(folderName, "*", SearchOption.AllDirectories).Length == 0))
                    {
                        try
                        {
                            Logger.DebugLogging(string.Format("{0} is empty.", folderName));
                            string directoryName = ConfigExportImportUtility.PathCombine(componentName, DeleteColon(folderName));
                            zip.AddDirectoryByName(directoryName);
                        }
                        catch (ArgumentException)
                        {
                            Console.WriteLine(string.Format(culture, Resource.AllreadyAdded, folderName));
                            Logger.DebugLogging(folderName + " has already been added(folder).");
                        }
                    }
                }
            }
        }

        // Lists every nested subfolder of each excluded folder; Directory.GetDirectories throws
        // DirectoryNotFoundException if an excluded folder does not exist.
        private string[] ExceptSubFolders(List<FileIdSet> exceptFolders)
        {
            List<string> subFolders = new List<string>();
            foreach (FileIdSet exceptFolder in exceptFolders)
            {
                subFolders.AddRange(Directory.GetDirectories(exceptFolder.fileName, "*", SearchOption.AllDirectories));
            }
            return subFolders.ToArray();
        }

        // Removes every colon, turning "C:\App" into "C\App", so an absolute path can serve as an
        // archive entry path; a path that fails CheckPathName throws instead.
        private string DeleteColon(string fullPath)
        {
            if (ConfigExportImportUtility.CheckPathName(fullPath))
            {
                return fullPath.Replace(":", "");
            }
            else
            {
                throw new SscCliExecuteException(String.Format("filePath : {0} does not exist", fullPath), null);
            }
        }

    }
}
