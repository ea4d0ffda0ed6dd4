namespace ZenvoNor.Provider.VM.VMware
{
    public abstract partial class VMwareOperation
    {
        internal static LoggerAdapter Error { get { return VMwareLogger.Error; } }

        /// <summary>
        /// How many failovers may run at once: the registry value "MaxParallelFailover", else the
        /// given default.
        /// </summary>
        internal static int GetMaxParallelFailover(int defaultValue)
        {
            return RegistryUtility.TryGetDword("MaxParallelFailover", defaultValue);
        }
    }
}
