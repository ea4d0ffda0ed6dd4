namespace ZenvoNor
{
    /// <summary>
    /// DomainType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum DomainType
    {
        Workgroup = 0,
        Domain = 1
    }
}
