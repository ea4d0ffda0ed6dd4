namespace ZenvoNor
{
    /// <summary>
    /// Kind of a virtual machine's disk device: system disk, extended disk or optical drive (the web connector's
    /// disk types cast to it: system 1, extended 2); Unknown when none is given (a disk volume's or pool's profile).
    /// </summary>
    public enum StorageType
    {
        Unknown = 0,
        SystemDisk = 1,
        ExtendedDisk = 2,
        OpticalDrive = 3
    }
}
