namespace ZenvoNor
{
    /// <summary>
    /// PreviousPoolStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PreviousPoolStatus
    {
        None = 0
    }
}
