namespace ZenvoNor
{
    /// <summary>
    /// PrivateVlanType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PrivateVlanType
    {
        Unknown = 0,
        Promiscuous = 1,
        Isolated = 2,
        Community = 3
    }
}
