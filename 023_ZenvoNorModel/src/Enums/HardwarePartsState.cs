namespace ZenvoNor
{
    /// <summary>
    /// HardwarePartsState of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum HardwarePartsState
    {
        Enabled = 0,
        Disabled = 1
    }
}
