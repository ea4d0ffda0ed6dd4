namespace ZenvoNor
{
    /// <summary>
    /// TargetRange of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum TargetRange
    {
        None = 0,
        DefaultRange = 1,
        Instracted = 2
    }
}
