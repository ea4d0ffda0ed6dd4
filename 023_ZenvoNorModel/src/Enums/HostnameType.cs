namespace ZenvoNor
{
    /// <summary>
    /// HostnameType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum HostnameType
    {
        IPv4 = 0,
        IPv6 = 1
    }
}
