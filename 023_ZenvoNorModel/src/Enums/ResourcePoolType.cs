namespace ZenvoNor
{
    /// <summary>
    /// ResourcePoolType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ResourcePoolType
    {
        Normal = 0,
        Dedicated = 1,
        Shared = 2,
        Hierarchical = 3,
        Private = 4,
        VM = 5
    }
}
