namespace ZenvoNor
{
    /// <summary>
    /// SummaryStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum SummaryStatus
    {
        Normal = 0,
        Warning = 1,
        Error = 2
    }
}
