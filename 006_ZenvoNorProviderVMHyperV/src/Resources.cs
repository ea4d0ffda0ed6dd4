/*
 * Holds the Hyper-V provider's fixed English messages as constants. Those with {0}, {1} or {2} are
 * string.Format patterns, so the caller must pass as many arguments, in placeholder order, and a
 * literal brace added to any of them would need doubling. The others are used as they stand, as
 * HyperVWatcher does with MSG_WATCH_TIMEOUT.
 */
namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>The Hyper-V provider's messages.</summary>
    internal static class Resources
    {
        /// <summary>
        /// {0} is the parameter's name.
        /// </summary>
        public const string MSG_PARAMETER_NULL = "The parameter {0} is not specified.";
        public const string MSG_ALREADY_EXISTS = "{0} is already registered.";
        /// <summary>
        /// Has no placeholders, so the cluster name and user name are not echoed back.
        /// </summary>
        public const string MSG_INVALID_CLUSTER_SETTING = "Cannot connect to the cluster. Check the cluster name, the user name and the password.";
        public const string MSG_DIFFERENT_CLUSTER = "The cluster name points at a different cluster from the registered one.";
        /// <summary>
        /// {0} is the host's name.
        /// </summary>
        public const string MSG_NOT_FOUND_VMSERVER = "The host {0} is not found under the manager.";
        public const string MSG_FAILED_TO_GET_MANAGER_INFO = "Failed to get the account of the host.";
        public const string MSG_NOT_STANDALONE_HOST = "{0} is a cluster node, not a standalone host.";
        /// <summary>
        /// {0} is the VM, and {1} is the host it was looked for on.
        /// </summary>
        public const string MSG_NOT_FOUND_VM = "The virtual machine {0} is not found on the host {1}.";
        public const string MSG_NOT_VM = "{0} is not a virtual machine.";
        public const string MSG_CONNECTION_ERROR_SERVER = "Cannot connect to the host {0}.";
        public const string MSG_PARAMETER_INVALID = "The parameter {0} is invalid.";
        public const string MSG_CANCELED = "The operation was canceled.";
        /// <summary>
        /// {0} names the operation.
        /// </summary>
        public const string MSG_JOB_TIMEOUT = "{0}: the host's job did not end in time.";
        /// <summary>
        /// Takes three arguments: the operation, the error code, then its error text.
        /// </summary>
        public const string MSG_JOB_FAILED = "{0}: the host's job failed (error {1}: {2}).";
        public const string MSG_WATCH_TIMEOUT = "The virtual machine or host did not reach the expected state in time.";
        /// <summary>
        /// {0} names the operation, and {1} is the value the host returned.
        /// </summary>
        public const string MSG_VM_RESOURCE_ERROR = "{0} failed on the host (return value {1}).";
        /// <summary>
        /// {0} is the current state and {1} the one required; swapping them reverses the sentence.
        /// </summary>
        public const string MSG_BAD_POWER_STATE = "The power state is {0}, not {1}.";
        /// <summary>
        /// {0} is the VM's current state.
        /// </summary>
        public const string MSG_VM_BAD_POWER_STATE = "The operation cannot be done while the virtual machine is {0}.";
        public const string MSG_VM_SHUTDOWN_ERROR = "Failed to shut down the virtual machine.";
        public const string MSG_VM_POWEROFF_ERROR = "Failed to turn off the virtual machine.";
        public const string MSG_VM_SUSPEND_ERROR = "Failed to save the virtual machine.";
        public const string MSG_NO_HEARTBEAT = "The virtual machine's OS did not answer its heartbeat in time.";
        public const string MSG_VM_OS_NO_RUN = "The virtual machine's OS could not be confirmed to run.";
        /// <summary>
        /// {0} is the VM's name.
        /// </summary>
        public const string MSG_VM_NOT_OFF = "The virtual machine {0} is running.";
        public const string MSG_ACTIVE_VM_EXISTS = "A running virtual machine would not start again after the host's reboot.";
        public const string MSG_CANNOT_REBOOT_VMSERVER = "The host {0} cannot be rebooted: it does not answer.";
        /// <summary>
        /// {0} is the host's return value; the shutdown message below takes the same.
        /// </summary>
        public const string MSG_VMS_REBOOT_ERROR = "Failed to reboot the host (return value {0}).";
        public const string MSG_VMS_SHUTDOWN_ERROR = "Failed to shut down the host (return value {0}).";
        /// <summary>
        /// {0} is the VM, and {1} is a reason text appended after the colon.
        /// </summary>
        public const string MSG_VM_WAIT_SERVICE_START_FAILED = "The services of the virtual machine {0} did not start: {1}";
        public const string MSG_CONFIRM_VM_SERVICE_STARTED_TIMEOUT = "The services did not start in time.";
        /// <summary>
        /// {0} is the service's name, as in the next message.
        /// </summary>
        public const string MSG_NOT_AUTO_START_SERVICE = "The service {0} does not start automatically.";
        public const string MSG_NOT_FOUND_SERVICE = "The service {0} is not found on the virtual machine.";
        public const string MSG_VM_ACCOUNT_NOT_CONFIGURED = "No account of the virtual machine is set.";
        /// <summary>
        /// {0} is the VM's name.
        /// </summary>
        public const string MSG_VM_HAS_NO_NIC = "The virtual machine {0} has no network adapter.";
        public const string MSG_VM_IP_CONFIRM_TIMEOUT = "The virtual machine's IP address could not be confirmed in time.";
        public const string MSG_VM_IP_NOT_WORKING = "The virtual machine has no usable IP address.";
        public const string MSG_FILE_GET_INFO_ERROR = "Failed to read the file {0}.";
        public const string MSG_BOOT_ORDER_ERROR = "The boot order is invalid ({0}).";
        public const string MSG_NOT_FOUND_PROC = "The virtual machine's processor setting is not found.";
        public const string MSG_NOT_FOUND_MEM = "The virtual machine's memory setting is not found.";
        /// <summary>
        /// {0} is the largest count allowed.
        /// </summary>
        public const string MSG_INVALID_PROC_NUM = "The number of processors must be {0} or less.";
        public const string MSG_INVALID_PROC_WEIGHT = "The processor weight is out of range.";
        public const string MSG_INVALID_PROC_LIMIT = "The processor limit is out of range.";
        public const string MSG_INVALID_PROC_RESERVATION = "The processor reservation is out of range.";
        /// <summary>
        /// {0} is a size in MB: the smallest allowed here and the largest in the next message.
        /// </summary>
        public const string MSG_INVALID_MEMORY_MIN = "The memory size must be {0} MB or more.";
        public const string MSG_INVALID_MEMORY_MAX = "The memory size must be {0} MB or less.";
        /// <summary>
        /// Has no placeholder, so it states the rule without the size that was given.
        /// </summary>
        public const string MSG_INVALID_ODD_MEMORY_SIZE = "The memory size must be even.";
        /// <summary>
        /// {0} is the limit asked for and {1} the bound it breaks, both in MB; the next message
        /// takes the same.
        /// </summary>
        public const string MSG_INVALID_MEMORY_LIMIT_MIN = "The memory limit {0} MB must be {1} MB or more.";
        public const string MSG_INVALID_MEMORY_LIMIT_MAX = "The memory limit {0} MB must be {1} MB or less.";
        /// <summary>
        /// {0} is the lowest and {1} the highest weight allowed.
        /// </summary>
        public const string MSG_INVALID_MEMORY_WEIGHT_ERROR = "The memory weight must be between {0} and {1}.";
        public const string MSG_INVALID_MEMORY_RESERVATION_ERROR = "The memory reservation is out of range.";
        public const string MSG_NOT_FOUND_SNAPSHOT = "The snapshot {0} is not found.";
        public const string MSG_SNAPSHOT_NOT_FOUND = "The snapshot {0} is not found.";
        /// <summary>
        /// {0} is the protocol's name.
        /// </summary>
        public const string MSG_PROTOCOL_NOT_SUPPORTED = "The protocol {0} is not supported for this machine.";
    }
}
