namespace ZenvoNor
{
    /// <summary>
    /// StatisticalMethod of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum StatisticalMethod
    {
        Average = 0,
        Maximum = 1,
        Minimum = 2,
        Summation = 3
    }
}
