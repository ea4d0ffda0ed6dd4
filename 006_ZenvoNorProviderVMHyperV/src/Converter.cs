namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>What the Hyper-V provider turns host data into for the CMDB.</summary>
    internal static class Converter
    {
        /// <summary>The product a Hyper-V VM manager is stored as.</summary>
        public const string MANAGER_PRODUCT_NAME = "Hyper-V";
        public const string MANAGER_PRODUCT_VERSION = "2.0";
    }
}
