namespace ZenvoNor
{
    /// <summary>
    /// EventHistorySituation of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventHistorySituation
    {
        None = 0,
        Completed = 1,
        Error = 2,
        Suspend = 3
    }
}
