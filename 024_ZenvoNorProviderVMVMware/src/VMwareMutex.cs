namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Locks the operations take, always in the order Datacenter, Machine, Template.
    /// </summary>
    internal static class VMwareMutex
    {
        public static readonly object Datacenter = new object();
        public static readonly object Machine = new object();
        public static readonly object Template = new object();
    }
}
