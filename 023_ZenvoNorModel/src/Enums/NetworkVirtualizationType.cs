namespace ZenvoNor
{
    /// <summary>
    /// NetworkVirtualizationType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum NetworkVirtualizationType
    {
        None = 0,
        ProgrammableFlow = 1
    }
}
