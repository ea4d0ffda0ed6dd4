namespace ZenvoNor
{
    /// <summary>
    /// ProtocolType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ProtocolType
    {
        All = 0,
        Tcp = 1,
        Udp = 2,
        Icmp = 3
    }
}
