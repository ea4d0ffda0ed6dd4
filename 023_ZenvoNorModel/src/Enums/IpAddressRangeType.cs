namespace ZenvoNor
{
    /// <summary>
    /// IpAddressRangeType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum IpAddressRangeType
    {
        None = 0,
        Enable = 0x1,
        Monitoring = 0x2
    }
}
