namespace ZenvoNor
{
    /// <summary>
    /// EventFilterType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventFilterType
    {
        None = 0,
        /// <summary>The event's message (EventFilter: a text, Match or NotMatch).</summary>
        Summary = 1
    }
}
