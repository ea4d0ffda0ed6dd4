/*
 * Constant message and trace texts for the storage operations and the iSM CLI. Callers fill their
 * numbered placeholders with string.Format; for example, TraceSetIOPSToDiskVolume with Start gives
 * "SetIOPSToDiskVolume Start".
 */
namespace ZenvoNor.Provider.Storage
{
    /// <summary>Texts of the storage providers' shared operations and of the iSM CLI.</summary>
    internal static class Resources
    {
        /// <summary>
        /// Start and End fill the one placeholder of the operation trace texts such as
        /// TraceSetIOPSToStoragePool, so one operation logs a matching pair of lines.
        /// </summary>
        internal const string Start = "Start";
        internal const string End = "End";
        internal const string TraceModifyDiskArray = "ModifyDiskArray {0}";
        internal const string TraceOperationCanceled = "The operation {0} was canceled.";
        internal const string ErrorNotExistDiskArray = "The disk array does not exist in the configuration database.";
        internal const string ErrorInvalidDiskArray = "The disk array at {0} is another disk array (serial number {1}).";
        /// <summary>
        /// Placeholder {1} is the function and {0} the disk array, even though the function appears
        /// first in the text. The two warnings below keep the same order of arguments.
        /// </summary>
        internal const string InformatinFunctionUsesSuspended = "The use of {1} on the disk array {0} is suspended.";
        internal const string WarningFunctioNotSupported = "The disk array {0} does not support {1}.";
        internal const string WarningFunctionLicenseInvalid = "The licence of {1} on the disk array {0} is not valid.";
        /// <summary>
        /// {0} takes the array and {1} the reason the IOPS settings could not be read.
        /// </summary>
        internal const string WarningIOPSNotCollected = "The IOPS settings of the disk array {0} were not read: {1}";
        internal const string TraceSetIOPSToStoragePool = "SetIOPSToStoragePool {0}";
        internal const string TraceSetIOPSToDiskVolume = "SetIOPSToDiskVolume {0}";
        internal const string ErrorNotExistStoragePool = "The storage pool {0} does not exist in the configuration database.";
        internal const string ErrorNotExistDiskVolume = "The disk volume {0} does not exist in the configuration database.";
        /// <summary>
        /// {0} names the command and {1} takes one of the lowercase reasons that follow, which end
        /// with their own full stop. For example, it can read "{0} failed: the SSH session failed."
        /// </summary>
        internal const string iSMCLI_Error_SSHClient = "{0} failed: {1}";
        internal const string iSMCLI_Error_SSHClient_Network = "the disk array cannot be reached over the network.";
        internal const string iSMCLI_Error_SSHClient_Session = "the SSH session failed.";
        internal const string iSMCLI_Error_SSHClient_Authority = "the SSH account was refused.";
        internal const string iSMCLI_Error_SSHClient_Other = "an SSH error occurred.";
        internal const string iSMCLI_Error_ExitStatus = "{0} failed: {1}";
        internal const string iSMCLI_Error_Analysis = "The output of {0} could not be read.";
        internal const string iSMCLI_Error_Retryover = "{0} failed after all retries.";
        /// <summary>
        /// Each exit-status reason takes the status number in its own {0}. Once formatted, it reads
        /// as the {1} of iSMCLI_Error_ExitStatus, for example "... failed: the disk array is busy
        /// (exit status 131)."
        /// </summary>
        internal const string iSMCLI_iSMview_ExitStatus_1 = "the command failed (exit status {0}).";
        internal const string iSMCLI_iSMioc_ExitStatus_1 = "a parameter is not valid (exit status {0}).";
        internal const string iSMCLI_iSMioc_ExitStatus_2 = "the target does not exist (exit status {0}).";
        internal const string iSMCLI_iSMioc_ExitStatus_4 = "the I/O load manager is not available (exit status {0}).";
        internal const string iSMCLI_iSMioc_ExitStatus_99 = "the command failed (exit status {0}).";
        internal const string iSMCLI_Common_ExitStatus_131 = "the disk array is busy (exit status {0}).";
        internal const string iSMCLI_Common_ExitStatus_132 = "the configuration is being changed by another user (exit status {0}).";
        internal const string iSMCLI_Common_ExitStatus_153 = "the account has no authority for the command (exit status {0}).";
        internal const string iSMCLI_Common_ExitStatus_160 = "the disk array cannot be reached (exit status {0}).";
        internal const string iSMCLI_Common_ExitStatus_161 = "the disk array did not answer in time (exit status {0}).";
    }
}
