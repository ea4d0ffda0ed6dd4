namespace ZenvoNor
{
    /// <summary>
    /// StoragePoolType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum StoragePoolType
    {
        None = 0,
        Normal = 1,
        NORMAL = Normal,
        RaidGroup = 2,
        RAIDGROUP = RaidGroup,
        Thick = 3,
        Thin = 4,
        THIN = Thin,
        ThinProvisioningPool = Thin,
        TPP = Thin,
        Dynamic = 5,
        DynamicPool = Dynamic,
        StoragePool = 6,
        RealPool = 7,
        BasePool = 8,
        AlternateBasePool = 9,
        BasePoolWriteBoost = 10,
        NasAggregate = 11,
        Used_VirtualPool = 12
    }
}
