namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>The Hyper-V provider's messages.</summary>
    internal static class Resources
    {
        public const string MSG_PARAMETER_NULL = "The parameter {0} is not specified.";
        public const string MSG_ALREADY_EXISTS = "{0} is already registered.";
        public const string MSG_INVALID_CLUSTER_SETTING = "Cannot connect to the cluster. Check the cluster name, the user name and the password.";
        public const string MSG_DIFFERENT_CLUSTER = "The cluster name points at a different cluster from the registered one.";
        public const string MSG_NOT_FOUND_VMSERVER = "The host {0} is not found under the manager.";
        public const string MSG_FAILED_TO_GET_MANAGER_INFO = "Failed to get the account of the host.";
        public const string MSG_NOT_STANDALONE_HOST = "{0} is a cluster node, not a standalone host.";
    }
}
