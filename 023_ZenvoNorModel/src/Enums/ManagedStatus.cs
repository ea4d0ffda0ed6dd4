namespace ZenvoNor
{
    /// <summary>
    /// ManagedStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ManagedStatus
    {
        Unknown = 0,
        Discovered = 1,
        Managed = 2,
        Unmanaged = 3,
        UnManaged = Unmanaged,
        Manageable = 4,
        DiscoveredOnly = 5,
        Managing = 6,
        Managed_Failure = 7,
        CreateRequested = 8,
        UnPlatformed = 9,
        Volume_InUse = 10,
        Operating = 11,
        Replica = 12,
        Normal = 13,
        System = 14,
        PREMANAGED = 15
    }
}
