namespace ZenvoNor
{
    /// <summary>
    /// EventHistoryLevel of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventHistoryLevel
    {
        None = 0,
        NONE = None,
        Undefined = None,
        Unknow = None,
        Debug = 1,
        VERBOSE = Debug,
        Information = 2,
        INFORMATION = Information,
        INFO = Information,
        Informational = Information,
        Normal = Information,
        Notice = 3,
        NOTICE = Notice,
        Warning = 4,
        WARNING = Warning,
        WARN = Warning,
        Warn = Warning,
        Error = 5,
        ERROR = Error,
        Critical = 6,
        MessageOnly = 7,
        Application = 8,
        User = 9,
        INVALID = 10
    }
}
