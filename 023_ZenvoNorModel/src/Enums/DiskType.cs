namespace ZenvoNor
{
    /// <summary>
    /// DiskType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum DiskType
    {
        None = 0,
        NONE = None,
        Boot = 0x1,
        Data = 0x2,
        Raw = 0x4,
        Rdm = Raw,
        Raw_Physical = 0x8,
        Raw_Virtual = 0x10,
        Thick = 0x20,
        Thin = 0x40,
        ThinProvision = Thin,
        Differencing = 0x80,
        Independent_RW = 0x100,
        IndependentPersistent = Independent_RW,
        Independent_RO = 0x200,
        IndependentNonpersistent = Independent_RO,
        DataStore = 0x400,
        SystemDisk = 0x800,
        System = SystemDisk,
        ExtendedDisk = 0x1000,
        EnableFullFormat = 0x2000,
        EnableQuickFormat = 0x4000,
        PhysicalDisk = 0x8000,
        Vvol = 0x10000,
        Normal = 0x20000,
        MasterVolume = 0x40000,
        WriteVolume = 0x80000,
        DiffVolume = 0x100000,
        Service = 0x200000,
        UserDefined = 0x400000,
        IbStorage = 0x800000,
        SxStorage = 0x1000000,
        MxStorage = 0x2000000,
        LxStorage = 0x4000000,
        LX = LxStorage,
        WgStorage = 0x8000000,
        WG = WgStorage,
        WnStorage = 0x10000000,
        WN = WnStorage,
        NX = 0x20000000,
        UNKNOWN = None
    }
}
