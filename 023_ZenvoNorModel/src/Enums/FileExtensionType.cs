namespace ZenvoNor
{
    /// <summary>
    /// FileExtensionType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum FileExtensionType
    {
        Other = 0,
        Ovf = 1,
        Ova = 2,
        Vhd = 3
    }
}
