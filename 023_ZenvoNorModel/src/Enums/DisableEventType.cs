namespace ZenvoNor
{
    /// <summary>
    /// DisableEventType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum DisableEventType
    {
        None = 0
    }
}
