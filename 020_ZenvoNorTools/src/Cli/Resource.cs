/*
 * Serves the command line's localized strings from the embedded ZenvoNor.Tools.Resource resources.
 * Each property looks up the string whose key matches its name, in Culture, at the moment it is
 * read. The ResourceManager is created on first use and then kept. No string is cached, so a
 * change to Culture affects every later read.
 */
using System.Globalization;
using System.Resources;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// The command line's messages, command help (COMMAND*) and descriptions (Target*), from
    /// Resource.resx.
    /// </summary>
    internal class Resource
    {
        /// <summary>
        /// Shared by every property here and by callers that look keys up directly, as Program.Text
        /// does.
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// Every member is static, so no instance is needed to read a string.
        /// </summary>
        internal Resource()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on the first read; later reads reuse the same instance.
                if (resourceManager == null)
                {
                    // The base name must match the embedded resource's namespace-qualified name.
                    // With a mismatch, every lookup throws MissingManifestResourceException.
                    resourceManager = new ResourceManager("ZenvoNor.Tools.Resource", typeof(Resource).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Left null unless set, and null makes GetString use the current thread's UI culture.
        /// Setting it changes the language of every property and of Program.Text.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each getter looks its key up anew. A key absent from the resources returns null rather
        /// than throwing, and passing that null to string.Format as the format throws
        /// ArgumentNullException.
        /// </summary>
        internal static string AccessDeny
        {
            get { return ResourceManager.GetString("AccessDeny", Culture); }
        }

        /// <summary>
        /// The key string, not the property name, decides the lookup. Keys are matched exactly and
        /// case-sensitively, so renaming a property alone keeps lookups working, while editing the
        /// key string breaks them.
        /// </summary>
        internal static string AchiveMoveFile
        {
            get { return ResourceManager.GetString("AchiveMoveFile", Culture); }
        }

        internal static string AllreadyAdded
        {
            get { return ResourceManager.GetString("AllreadyAdded", Culture); }
        }

        internal static string AlreadyDefined
        {
            get { return ResourceManager.GetString("AlreadyDefined", Culture); }
        }

        internal static string AlreadyRegistered
        {
            get { return ResourceManager.GetString("AlreadyRegistered", Culture); }
        }

        /// <summary>
        /// Numbered keys like this one are separate entries, not variants chosen at run time. Each
        /// is reached only through its own full name.
        /// </summary>
        internal static string AlreadyRegistered2
        {
            get { return ResourceManager.GetString("AlreadyRegistered2", Culture); }
        }

        internal static string Break
        {
            get { return ResourceManager.GetString("Break", Culture); }
        }

        /// <summary>
        /// CollectInterval1 to CollectInterval8 are eight independent keys, and nothing here
        /// selects among them by number.
        /// </summary>
        internal static string CollectInterval1
        {
            get { return ResourceManager.GetString("CollectInterval1", Culture); }
        }

        internal static string CollectInterval2
        {
            get { return ResourceManager.GetString("CollectInterval2", Culture); }
        }

        internal static string CollectInterval3
        {
            get { return ResourceManager.GetString("CollectInterval3", Culture); }
        }

        internal static string CollectInterval4
        {
            get { return ResourceManager.GetString("CollectInterval4", Culture); }
        }

        internal static string CollectInterval5
        {
            get { return ResourceManager.GetString("CollectInterval5", Culture); }
        }

        internal static string CollectInterval6
        {
            get { return ResourceManager.GetString("CollectInterval6", Culture); }
        }

        internal static string CollectInterval7
        {
            get { return ResourceManager.GetString("CollectInterval7", Culture); }
        }

        internal static string CollectInterval8
        {
            get { return ResourceManager.GetString("CollectInterval8", Culture); }
        }

        internal static string CombinationError
        {
            get { return ResourceManager.GetString("CombinationError", Culture); }
        }

        internal static string ComparisonError
        {
            get { return ResourceManager.GetString("ComparisonError", Culture); }
        }

        internal static string Confirmation
        {
            get { return ResourceManager.GetString("Confirmation", Culture); }
        }

        internal static string Continue
        {
            get { return ResourceManager.GetString("Continue", Culture); }
        }

        internal static string CountOverError
        {
            get { return ResourceManager.GetString("CountOverError", Culture); }
        }

        internal static string CreateAdministratorAccountFirst
        {
            get { return ResourceManager.GetString("CreateAdministratorAccountFirst", Culture); }
        }

        internal static string DifferInstallPath
        {
            get { return ResourceManager.GetString("DifferInstallPath", Culture); }
        }

        internal static string DifferVersionOfComponent
        {
            get { return ResourceManager.GetString("DifferVersionOfComponent", Culture); }
        }

        internal static string DontGetSQLAuthority
        {
            get { return ResourceManager.GetString("DontGetSQLAuthority", Culture); }
        }

        internal static string DuplicateHit
        {
            get { return ResourceManager.GetString("DuplicateHit", Culture); }
        }

        internal static string DuplicateHit2
        {
            get { return ResourceManager.GetString("DuplicateHit2", Culture); }
        }

        internal static string DuplicateHit3
        {
            get { return ResourceManager.GetString("DuplicateHit3", Culture); }
        }

        internal static string DuplicateSpecify
        {
            get { return ResourceManager.GetString("DuplicateSpecify", Culture); }
        }

        internal static string ExecuteExceptionNotAction
        {
            get { return ResourceManager.GetString("ExecuteExceptionNotAction", Culture); }
        }

        internal static string ExecuteExceptionRunning
        {
            get { return ResourceManager.GetString("ExecuteExceptionRunning", Culture); }
        }

        internal static string ExecuteWarning
        {
            get { return ResourceManager.GetString("ExecuteWarning", Culture); }
        }

        internal static string ExistRunningMachine
        {
            get { return ResourceManager.GetString("ExistRunningMachine", Culture); }
        }

        internal static string ExitImport
        {
            get { return ResourceManager.GetString("ExitImport", Culture); }
        }

        internal static string ExtensionError
        {
            get { return ResourceManager.GetString("ExtensionError", Culture); }
        }

        internal static string FailedExport
        {
            get { return ResourceManager.GetString("FailedExport", Culture); }
        }

        internal static string FailedFolderImport
        {
            get { return ResourceManager.GetString("FailedFolderImport", Culture); }
        }

        internal static string FailedGenFileOption
        {
            get { return ResourceManager.GetString("FailedGenFileOption", Culture); }
        }

        internal static string FailedImport
        {
            get { return ResourceManager.GetString("FailedImport", Culture); }
        }

        internal static string FailedImportBackupExport
        {
            get { return ResourceManager.GetString("FailedImportBackupExport", Culture); }
        }

        internal static string FailedImportFileOption
        {
            get { return ResourceManager.GetString("FailedImportFileOption", Culture); }
        }

        internal static string FailedTextDirectValue
        {
            get { return ResourceManager.GetString("FailedTextDirectValue", Culture); }
        }

        internal static string FailedXML
        {
            get { return ResourceManager.GetString("FailedXML", Culture); }
        }

        internal static string FailureEnd
        {
            get { return ResourceManager.GetString("FailureEnd", Culture); }
        }

        internal static string FileNotDelete
        {
            get { return ResourceManager.GetString("FileNotDelete", Culture); }
        }

        internal static string FileSizeError
        {
            get { return ResourceManager.GetString("FileSizeError", Culture); }
        }

        internal static string FinishedRestore
        {
            get { return ResourceManager.GetString("FinishedRestore", Culture); }
        }

        internal static string FormatError
        {
            get { return ResourceManager.GetString("FormatError", Culture); }
        }

        internal static string GenFile
        {
            get { return ResourceManager.GetString("GenFile", Culture); }
        }

        internal static string HBANotFound
        {
            get { return ResourceManager.GetString("HBANotFound", Culture); }
        }

        internal static string HostNeedsAccessDirectly
        {
            get { return ResourceManager.GetString("HostNeedsAccessDirectly", Culture); }
        }

        internal static string IdExceptFolderElement
        {
            get { return ResourceManager.GetString("IdExceptFolderElement", Culture); }
        }

        internal static string IllegalFormatError
        {
            get { return ResourceManager.GetString("IllegalFormatError", Culture); }
        }

        internal static string IllegalValueError
        {
            get { return ResourceManager.GetString("IllegalValueError", Culture); }
        }

        internal static string ImportByManual
        {
            get { return ResourceManager.GetString("ImportByManual", Culture); }
        }

        internal static string InvalidValueError
        {
            get { return ResourceManager.GetString("InvalidValueError", Culture); }
        }

        internal static string IpAddressOver
        {
            get { return ResourceManager.GetString("IpAddressOver", Culture); }
        }

        internal static string Longer230
        {
            get { return ResourceManager.GetString("Longer230", Culture); }
        }

        internal static string MachineNotFound
        {
            get { return ResourceManager.GetString("MachineNotFound", Culture); }
        }

        internal static string NecessaryIPAddress
        {
            get { return ResourceManager.GetString("NecessaryIPAddress", Culture); }
        }

        internal static string NeedDoubleQuotation
        {
            get { return ResourceManager.GetString("NeedDoubleQuotation", Culture); }
        }

        internal static string NetworkAddressTranslation
        {
            get { return ResourceManager.GetString("NetworkAddressTranslation", Culture); }
        }

        internal static string NoDeleteAllMonitoringProfile
        {
            get { return ResourceManager.GetString("NoDeleteAllMonitoringProfile", Culture); }
        }

        internal static string NoDeleteMonitoringProfileSkip
        {
            get { return ResourceManager.GetString("NoDeleteMonitoringProfileSkip", Culture); }
        }

        internal static string NoLicenseKeyError
        {
            get { return ResourceManager.GetString("NoLicenseKeyError", Culture); }
        }

        internal static string NoMatchPerfInfo
        {
            get { return ResourceManager.GetString("NoMatchPerfInfo", Culture); }
        }

        internal static string NoMoreData
        {
            get { return ResourceManager.GetString("NoMoreData", Culture); }
        }

        internal static string NotAccessConfigFile
        {
            get { return ResourceManager.GetString("NotAccessConfigFile", Culture); }
        }

        internal static string NotAuthorityFile
        {
            get { return ResourceManager.GetString("NotAuthorityFile", Culture); }
        }

        internal static string NotComponentRegKey
        {
            get { return ResourceManager.GetString("NotComponentRegKey", Culture); }
        }

        internal static string NotCreate
        {
            get { return ResourceManager.GetString("NotCreate", Culture); }
        }

        internal static string NotDefined
        {
            get { return ResourceManager.GetString("NotDefined", Culture); }
        }

        internal static string NotDelete
        {
            get { return ResourceManager.GetString("NotDelete", Culture); }
        }

        internal static string NotDeleteRegKey
        {
            get { return ResourceManager.GetString("NotDeleteRegKey", Culture); }
        }

        internal static string NotDirectoryExist
        {
            get { return ResourceManager.GetString("NotDirectoryExist", Culture); }
        }

        internal static string NotExecute
        {
            get { return ResourceManager.GetString("NotExecute", Culture); }
        }

        internal static string NotExecuteComponent
        {
            get { return ResourceManager.GetString("NotExecuteComponent", Culture); }
        }

        internal static string NotExist
        {
            get { return ResourceManager.GetString("NotExist", Culture); }
        }

        internal static string NotExistComponentInfo
        {
            get { return ResourceManager.GetString("NotExistComponentInfo", Culture); }
        }

        internal static string NotExistComponents
        {
            get { return ResourceManager.GetString("NotExistComponents", Culture); }
        }

        internal static string NotExistFile
        {
            get { return ResourceManager.GetString("NotExistFile", Culture); }
        }

        internal static string NotExistFolder
        {
            get { return ResourceManager.GetString("NotExistFolder", Culture); }
        }

        internal static string NotExistMachineInHost
        {
            get { return ResourceManager.GetString("NotExistMachineInHost", Culture); }
        }

        internal static string NotFindRegKey
        {
            get { return ResourceManager.GetString("NotFindRegKey", Culture); }
        }

        internal static string NotFindVersion
        {
            get { return ResourceManager.GetString("NotFindVersion", Culture); }
        }

        /// <summary>
        /// Program formats this string with the item kind "Command" and the words looked up. A
        /// placeholder above {1} in the resource text would throw FormatException there.
        /// </summary>
        internal static string NotFound
        {
            get { return ResourceManager.GetString("NotFound", Culture); }
        }

        internal static string NotFound2
        {
            get { return ResourceManager.GetString("NotFound2", Culture); }
        }

        internal static string NotFound3
        {
            get { return ResourceManager.GetString("NotFound3", Culture); }
        }

        internal static string NotFound4
        {
            get { return ResourceManager.GetString("NotFound4", Culture); }
        }

        /// <summary>
        /// The numbering skips 5. Each NotFound key is independent, so the gap has no effect on
        /// lookups.
        /// </summary>
        internal static string NotFound6
        {
            get { return ResourceManager.GetString("NotFound6", Culture); }
        }

        internal static string NotFoundOrDuplicate
        {
            get { return ResourceManager.GetString("NotFoundOrDuplicate", Culture); }
        }

        internal static string NotGetFileFromKeyValue
        {
            get { return ResourceManager.GetString("NotGetFileFromKeyValue", Culture); }
        }

        internal static string NotGetKeyValue
        {
            get { return ResourceManager.GetString("NotGetKeyValue", Culture); }
        }

        internal static string NotGetMachineInfo
        {
            get { return ResourceManager.GetString("NotGetMachineInfo", Culture); }
        }

        internal static string NotIdFolderElement
        {
            get { return ResourceManager.GetString("NotIdFolderElement", Culture); }
        }

        internal static string NotImportComponent
        {
            get { return ResourceManager.GetString("NotImportComponent", Culture); }
        }

        internal static string NotImportRegKey
        {
            get { return ResourceManager.GetString("NotImportRegKey", Culture); }
        }

        internal static string NotIncludedInBackupFile
        {
            get { return ResourceManager.GetString("NotIncludedInBackupFile", Culture); }
        }

        internal static string NotLaunchMultiple
        {
            get { return ResourceManager.GetString("NotLaunchMultiple", Culture); }
        }

        internal static string NotLicense
        {
            get { return ResourceManager.GetString("NotLicense", Culture); }
        }

        internal static string NotManaged
        {
            get { return ResourceManager.GetString("NotManaged", Culture); }
        }

        internal static string NotModified
        {
            get { return ResourceManager.GetString("NotModified", Culture); }
        }

        internal static string NotOmissible
        {
            get { return ResourceManager.GetString("NotOmissible", Culture); }
        }

        internal static string NotOmissible2
        {
            get { return ResourceManager.GetString("NotOmissible2", Culture); }
        }

        internal static string NotOmissibleAccountAndPassword
        {
            get { return ResourceManager.GetString("NotOmissibleAccountAndPassword", Culture); }
        }

        internal static string NotOmissibleCustomPerfInfoName
        {
            get { return ResourceManager.GetString("NotOmissibleCustomPerfInfoName", Culture); }
        }

        internal static string NotOmissibleFirewall
        {
            get { return ResourceManager.GetString("NotOmissibleFirewall", Culture); }
        }

        internal static string NotOmissibleIdZero
        {
            get { return ResourceManager.GetString("NotOmissibleIdZero", Culture); }
        }

        internal static string NotOperation
        {
            get { return ResourceManager.GetString("NotOperation", Culture); }
        }

        internal static string NotRegExport
        {
            get { return ResourceManager.GetString("NotRegExport", Culture); }
        }

        internal static string NotRegFileRegKey
        {
            get { return ResourceManager.GetString("NotRegFileRegKey", Culture); }
        }

        internal static string NotRegistered
        {
            get { return ResourceManager.GetString("NotRegistered", Culture); }
        }

        internal static string NotReleaseMutex
        {
            get { return ResourceManager.GetString("NotReleaseMutex", Culture); }
        }

        internal static string NotRequiredPerformanceMonitoring
        {
            get { return ResourceManager.GetString("NotRequiredPerformanceMonitoring", Culture); }
        }

        internal static string NotRunning
        {
            get { return ResourceManager.GetString("NotRunning", Culture); }
        }

        internal static string NotSSCRegistryKey
        {
            get { return ResourceManager.GetString("NotSSCRegistryKey", Culture); }
        }

        internal static string NotServiceName
        {
            get { return ResourceManager.GetString("NotServiceName", Culture); }
        }

        internal static string NotSpecifiedOption
        {
            get { return ResourceManager.GetString("NotSpecifiedOption", Culture); }
        }

        internal static string NotSpecifiedTwoOrMore
        {
            get { return ResourceManager.GetString("NotSpecifiedTwoOrMore", Culture); }
        }

        internal static string NotSpecify
        {
            get { return ResourceManager.GetString("NotSpecify", Culture); }
        }

        internal static string NotSpecify2
        {
            get { return ResourceManager.GetString("NotSpecify2", Culture); }
        }

        internal static string NotSpecifyPart
        {
            get { return ResourceManager.GetString("NotSpecifyPart", Culture); }
        }

        internal static string NotSpecifyScaleOutGroup
        {
            get { return ResourceManager.GetString("NotSpecifyScaleOutGroup", Culture); }
        }

        internal static string NotSpecifyWith
        {
            get { return ResourceManager.GetString("NotSpecifyWith", Culture); }
        }

        internal static string NotSpecifyWith2
        {
            get { return ResourceManager.GetString("NotSpecifyWith2", Culture); }
        }

        internal static string NotSupport
        {
            get { return ResourceManager.GetString("NotSupport", Culture); }
        }

        internal static string NotUpdate
        {
            get { return ResourceManager.GetString("NotUpdate", Culture); }
        }

        internal static string NotUsed
        {
            get { return ResourceManager.GetString("NotUsed", Culture); }
        }

        internal static string NotVMSorVM
        {
            get { return ResourceManager.GetString("NotVMSorVM", Culture); }
        }

        internal static string NotVersionNumber
        {
            get { return ResourceManager.GetString("NotVersionNumber", Culture); }
        }

        internal static string NotVirtualMachine
        {
            get { return ResourceManager.GetString("NotVirtualMachine", Culture); }
        }

        internal static string OmissionPackage
        {
            get { return ResourceManager.GetString("OmissionPackage", Culture); }
        }

        internal static string OmissionSoftware
        {
            get { return ResourceManager.GetString("OmissionSoftware", Culture); }
        }

        internal static string OnlySpecifyError
        {
            get { return ResourceManager.GetString("OnlySpecifyError", Culture); }
        }

        internal static string OptionError
        {
            get { return ResourceManager.GetString("OptionError", Culture); }
        }

        internal static string OptionNoExistError
        {
            get { return ResourceManager.GetString("OptionNoExistError", Culture); }
        }

        internal static string PackageNotFound
        {
            get { return ResourceManager.GetString("PackageNotFound", Culture); }
        }

        internal static string ParameterAlreadySpecify
        {
            get { return ResourceManager.GetString("ParameterAlreadySpecify", Culture); }
        }

        internal static string ParameterNumberError
        {
            get { return ResourceManager.GetString("ParameterNumberError", Culture); }
        }

        internal static string PrivateVlanNoExistError
        {
            get { return ResourceManager.GetString("PrivateVlanNoExistError", Culture); }
        }

        internal static string ProhibitedCharactersFiles
        {
            get { return ResourceManager.GetString("ProhibitedCharactersFiles", Culture); }
        }

        internal static string ProhibitedCharactersFolders
        {
            get { return ResourceManager.GetString("ProhibitedCharactersFolders", Culture); }
        }

        internal static string RemoteSQL
        {
            get { return ResourceManager.GetString("RemoteSQL", Culture); }
        }

        internal static string ResFile
        {
            get { return ResourceManager.GetString("ResFile", Culture); }
        }

        internal static string ResourcePoolNotFound
        {
            get { return ResourceManager.GetString("ResourcePoolNotFound", Culture); }
        }

        internal static string RestoreBefore
        {
            get { return ResourceManager.GetString("RestoreBefore", Culture); }
        }

        internal static string RestoreComponent
        {
            get { return ResourceManager.GetString("RestoreComponent", Culture); }
        }

        internal static string SameMachineNameExist
        {
            get { return ResourceManager.GetString("SameMachineNameExist", Culture); }
        }

        internal static string SizeUnitKB
        {
            get { return ResourceManager.GetString("SizeUnitKB", Culture); }
        }

        internal static string SoftwareNotFound
        {
            get { return ResourceManager.GetString("SoftwareNotFound", Culture); }
        }

        internal static string SpecifiedCountCannotUseErrorForDelete
        {
            get { return ResourceManager.GetString("SpecifiedCountCannotUseErrorForDelete", Culture); }
        }

        internal static string SpecifiedError
        {
            get { return ResourceManager.GetString("SpecifiedError", Culture); }
        }

        internal static string SpecifiedHostCannotUseError
        {
            get { return ResourceManager.GetString("SpecifiedHostCannotUseError", Culture); }
        }

        internal static string StartStateServiceImport
        {
            get { return ResourceManager.GetString("StartStateServiceImport", Culture); }
        }

        internal static string SubsystemIsNotRegistered
        {
            get { return ResourceManager.GetString("SubsystemIsNotRegistered", Culture); }
        }

        internal static string SuccessEnd
        {
            get { return ResourceManager.GetString("SuccessEnd", Culture); }
        }

        internal static string TargetMachine
        {
            get { return ResourceManager.GetString("TargetMachine", Culture); }
        }

        internal static string TooManyCharacters
        {
            get { return ResourceManager.GetString("TooManyCharacters", Culture); }
        }

        internal static string TooManyMachinesOnBackupOrRestore
        {
            get { return ResourceManager.GetString("TooManyMachinesOnBackupOrRestore", Culture); }
        }

        internal static string TooManyMachinesOnBackupRestore
        {
            get { return ResourceManager.GetString("TooManyMachinesOnBackupRestore", Culture); }
        }

        internal static string TooManyOptions
        {
            get { return ResourceManager.GetString("TooManyOptions", Culture); }
        }

        internal static string TypeError
        {
            get { return ResourceManager.GetString("TypeError", Culture); }
        }

        internal static string UseZipExtention
        {
            get { return ResourceManager.GetString("UseZipExtention", Culture); }
        }

        internal static string ValueOver
        {
            get { return ResourceManager.GetString("ValueOver", Culture); }
        }

        /// <summary>
        /// The last of the keyed getters. A new string needs both an entry in the resources and a
        /// getter with the same key here.
        /// </summary>
        internal static string ValueUnKnown
        {
            get { return ResourceManager.GetString("ValueUnKnown", Culture); }
        }
    }
}
