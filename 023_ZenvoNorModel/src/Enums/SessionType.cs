namespace ZenvoNor
{
    /// <summary>
    /// SessionType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum SessionType
    {
        None = 0,
        NoSetting = 1,
        Cookie = 2,
        Ssl = 3,
        Sticky = 4,
        SingleIp = 5,
        RangeIp = 6,
        Url = 7,
        ClientType = 8
    }
}
