namespace ZenvoNor
{
    /// <summary>
    /// HardwarePartsStatusName of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum HardwarePartsStatusName
    {
        None = 0,
        HostStatus = 1,
        OsStatus = 2,
        HostCPUStatus = 3,
        HostMemoryStatus = 4,
        DiskStatus = 5
    }
}
