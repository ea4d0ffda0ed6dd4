namespace ZenvoNor
{
    /// <summary>
    /// RestrictionGroupType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RestrictionGroupType
    {
        None = 0,
        Host = 1,
        Model = 2,
        VM = 3,
        VMS = 4
    }
}
