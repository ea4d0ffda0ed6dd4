namespace ZenvoNor
{
    /// <summary>
    /// RestrictionType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RestrictionType
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        Pinned = 3,
        Hold = 4,
        Refused = 5
    }
}
