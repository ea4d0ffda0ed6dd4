using System;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A call to the VIM API failed.
    /// </summary>
    [Serializable]
    public class VmwareSdkException : OperationException
    {
        public VmwareSdkException(string message) : base(message) { }

        public VmwareSdkException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Throws the exception a failed call stands for: a refused log-in as
        /// VMwareInvalidLoginException, anything else as VmwareSdkException.
        /// </summary>
        internal static void ThrowException(string message, Exception inner)
        {
            if (inner != null && inner.Message.IndexOf("InvalidLogin", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                throw new VMwareInvalidLoginException(message, inner);
            }
            throw new VmwareSdkException(message, inner);
        }
    }
}
