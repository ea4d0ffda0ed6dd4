namespace ZenvoNor
{
    /// <summary>
    /// DiskVolumeType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum DiskVolumeType
    {
        Normal = 0,
        NormalDiskVolume = Normal,
        General = Normal,
        Basic = 1,
        DataDisk = 2,
        Local = 3,
        NetApp = 4,
        Raw = 5,
        Rdm = 6,
        VirtualDisk = 7,
        CdRom = 8,
        Volume = 9,
        ReplicaDiskVolume = 10,
        SnapDiskVolume = 11
    }
}
