namespace ZenvoNor
{
    /// <summary>
    /// CpuUsageTarget of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum CpuUsageTarget
    {
        None = 0
    }
}
