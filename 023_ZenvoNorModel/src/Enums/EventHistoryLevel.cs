namespace ZenvoNor
{
    /// <summary>
    /// EventHistoryLevel of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventHistoryLevel
    {
        None = 0,
        Debug = 1,
        Information = 2,
        Notice = 3,
        Warning = 4,
        WARNING = Warning,
        Error = 5,
        ERROR = Error,
        Critical = 6,
        MessageOnly = 7,
        Application = 8,
        User = 9,
        INVALID = 10
    }
}
