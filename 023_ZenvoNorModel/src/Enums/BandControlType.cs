namespace ZenvoNor
{
    /// <summary>
    /// BandControlType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum BandControlType
    {
        None = 0,
        ENABLED = 1,
        DISABLED = 2
    }
}
