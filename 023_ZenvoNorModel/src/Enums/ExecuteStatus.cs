namespace ZenvoNor
{
    /// <summary>
    /// ExecuteStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ExecuteStatus
    {
        None = 0,
        Unknown = None,
        Wait = 1,
        InProcess = 2,
        Abort = 3
    }
}
