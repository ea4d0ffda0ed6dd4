namespace ZenvoNor
{
    /// <summary>
    /// ModifyMachineType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum ModifyMachineType
    {
        None = 0,
        Storage = 0x1,
        Network = 0x2,
        LoadBalancer = 0x4,
        VirtualNetwork = 0x8,
        VirtualTenantNetwork = 0x10,
        Shutdown = 0x20
    }
}
