namespace ZenvoNor
{
    /// <summary>
    /// OsType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum OsType
    {
        None = 0
    }
}
