namespace ZenvoNor
{
    /// <summary>
    /// ThresholdType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ThresholdType
    {
        UpperError = 0,
        UpperWarning = 1,
        LowerWarning = 2,
        LowerError = 3
    }
}
