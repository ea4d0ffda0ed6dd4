namespace ZenvoNor
{
    /// <summary>
    /// StorageCapability of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum StorageCapability
    {
        None = 0,
        IOPS = 0x1,
        BlockIOPS = 0x2,
        QosControl = 0x4
    }
}
