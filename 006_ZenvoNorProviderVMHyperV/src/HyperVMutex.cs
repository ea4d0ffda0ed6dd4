namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>Locks the Hyper-V operations share.</summary>
    internal static class HyperVMutex
    {
        /// <summary>Held from a check of the CMDB to the write that depends on it.</summary>
        public static readonly object Cmdb = new object();
    }
}
