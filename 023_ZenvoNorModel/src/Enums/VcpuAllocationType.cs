namespace ZenvoNor.Model
{
    /// <summary>
    /// VcpuAllocationType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum VcpuAllocationType
    {
        Frequency = 0,
        UnitNum = 1,
        Ratio = 2,
        Fixed = 3
    }
}
