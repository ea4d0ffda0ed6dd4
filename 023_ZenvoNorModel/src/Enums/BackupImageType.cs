namespace ZenvoNor
{
    /// <summary>
    /// BackupImageType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum BackupImageType
    {
        None = 0
    }
}
