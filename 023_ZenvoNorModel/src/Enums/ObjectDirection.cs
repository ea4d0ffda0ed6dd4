namespace ZenvoNor
{
    /// <summary>
    /// ObjectDirection of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ObjectDirection
    {
        non = 0,
        forward = 1,
        backward = 2,
        both = 3
    }
}
