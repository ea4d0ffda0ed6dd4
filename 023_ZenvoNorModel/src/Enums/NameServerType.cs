namespace ZenvoNor
{
    /// <summary>
    /// NameServerType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum NameServerType
    {
        Dns = 0,
        Wins = 1
    }
}
