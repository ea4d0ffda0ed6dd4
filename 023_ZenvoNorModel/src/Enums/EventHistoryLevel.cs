namespace ZenvoNor
{
    /// <summary>
    /// EventHistoryLevel of the model: one name a value.
    /// </summary>
    public enum EventHistoryLevel
    {
        None = 0,
        Debug = 1,
        Information = 2,
        Notice = 3,
        Warning = 4,
        Error = 5,
        Critical = 6,
        MessageOnly = 7,
        Application = 8,
        User = 9,
        INVALID = 10
    }
}
