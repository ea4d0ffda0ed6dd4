namespace ZenvoNor
{
    /// <summary>
    /// CustomPropertyType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum CustomPropertyType
    {
        None = 0,
        Virtualization = 1
    }
}
