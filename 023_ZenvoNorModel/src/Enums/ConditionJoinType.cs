namespace ZenvoNor
{
    /// <summary>
    /// ConditionJoinType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ConditionJoinType
    {
        None = 0,
        And = 1,
        Or = 2
    }
}
