namespace ZenvoNor
{
    /// <summary>
    /// LunStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum LunStatus
    {
        None = 0,
        Clean = 1,
        Dirty = 2,
        InUse = 3,
        Creating = 4,
        Enabled = 5
    }
}
