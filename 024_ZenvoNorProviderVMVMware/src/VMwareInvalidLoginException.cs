using System;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The server refused the account or password.
    /// </summary>
    [Serializable]
    public class VMwareInvalidLoginException : VmwareSdkException
    {
        public VMwareInvalidLoginException(string message, Exception inner) : base(message, inner) { }
    }
}
