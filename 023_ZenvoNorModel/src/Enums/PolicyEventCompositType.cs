namespace ZenvoNor
{
    /// <summary>
    /// PolicyEventCompositType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PolicyEventCompositType
    {
        None = 0,
        And = 1,
        Or = 2,
        WITHOUT = 3
    }
}
