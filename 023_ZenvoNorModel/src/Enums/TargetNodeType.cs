namespace ZenvoNor
{
    /// <summary>
    /// TargetNodeType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum TargetNodeType
    {
        Machine = 0,
        Host = 1,
        Group = 2,
        Children = 3
    }
}
