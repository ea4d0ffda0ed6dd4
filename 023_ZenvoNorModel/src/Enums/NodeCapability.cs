namespace ZenvoNor
{
    /// <summary>
    /// NodeCapability of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum NodeCapability
    {
        None = 0,
        ModifySupported = 0x1
    }
}
