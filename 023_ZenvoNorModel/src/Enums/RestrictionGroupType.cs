namespace ZenvoNor
{
    /// <summary>
    /// RestrictionGroupType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RestrictionGroupType
    {
        None = 0,
        VM = 1,
        VMS = 2,
        Model = VM,
        Host = VMS
    }
}
