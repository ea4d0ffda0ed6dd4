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
        UNKNOWN = None,
        Boot = 0x1,
        Data = 0x2,
        Raw = 0x4,
        Rdm = Raw,
        Raw_Physical = 0x8,
        Raw_Virtual = 0x10,
        Independent_RW = 0x20,
        IndependentPersistent = Independent_RW,
        Independent_RO = 0x40,
        IndependentNonpersistent = Independent_RO,
        Differencing = 0x80,
        DataStore = 0x100,
        SystemDisk = 0x200,
        System = SystemDisk,
        ExtendedDisk = 0x400,
        PhysicalDisk = 0x800,
        Thin = 0x1000,
        ThinProvision = Thin,
        Thick = 0x2000,
        EnableFullFormat = 0x4000,
        EnableQuickFormat = 0x8000,
        Vvol = 0x10000,
        Normal = 0x20000,
        MasterVolume = 0x40000,
        WriteVolume = 0x80000,
        DiffVolume = 0x100000,
        DiskVolumeType = Normal | MasterVolume | WriteVolume | DiffVolume,
        Service = 0x200000,
        UserDefined = 0x400000,
        NX = 0x800000,
        LxStorage = 0x1000000,
        LX = LxStorage,
        WnStorage = 0x2000000,
        WN = WnStorage,
        WgStorage = 0x4000000,
        WG = WgStorage,
        IbStorage = 0x8000000,
        SxStorage = 0x10000000,
        MxStorage = 0x20000000,
        // A partition's type as the report document (011) and the pool accounting (009) name it.
        Datastore = DataStore,
        Border = 0x40000000
    }
}
