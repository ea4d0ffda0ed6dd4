namespace ZenvoNor
{
    /// <summary>
    /// MachineSummaryScope of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum MachineSummaryScope
    {
        None = 0,
        Summary = 0x1,
        Storages = 0x2,
        Standard = Summary,
        All = Summary | Storages
    }
}
