namespace ZenvoNor
{
    /// <summary>
    /// ManagedSubStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum ManagedSubStatus
    {
        None = 0,
        Normal = None,
        UNKNOWN = None,
        Pending = 0x1,
        InUse = 0x2,
        Lost = 0x4,
        AgentLost = 0x8,
        AgentAlerted = 0x10,
        IrmLost = 0x20,
        IrmAlerted = 0x40,
        DeletePending = 0x80,
        DELETEPENDING = DeletePending,
        ManagedPending_Delete = DeletePending,
        DeleteRequested = 0x100,
        CreateRequested = 0x200,
        HbaDeleteRequested = 0x400,
        ExistDeployed = 0x800,
        Managed_System = 0x1000,
        Unmanaged_Instorage = 0x2000,
        Volume_Bind = 0x4000,
        MASK_MANAGE_FAILURE = 0x8000,
        Reserved4 = 0x10000,
        Reserved5 = 0x20000
    }
}
