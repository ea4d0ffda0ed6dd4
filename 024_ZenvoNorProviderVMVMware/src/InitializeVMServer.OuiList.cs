namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What the initialization of a VM server knows of its NICs: the OUIs (first three bytes of
    /// a MAC address) VMware gives its virtual NICs, by which a host's VMkernel NIC is told from
    /// a physical one.
    /// </summary>
    internal static class InitializeVMServer
    {
        internal static readonly string[] OuiList = { "00:50:56", "00:0c:29", "00:05:69", "00:1c:14" };
    }
}
