namespace ZenvoNor
{
    /// <summary>
    /// Kind of a virtual machine's disk device: system disk, extended disk or optical drive.
    /// </summary>
    public enum StorageType
    {
        SystemDisk = 0,
        ExtendedDisk = 1,
        OpticalDrive = 2
    }
}
