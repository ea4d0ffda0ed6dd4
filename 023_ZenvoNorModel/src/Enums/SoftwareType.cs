namespace ZenvoNor
{
    /// <summary>
    /// SoftwareType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum SoftwareType
    {
        None = 0,
        OperatingSystem = 1,
        System = 2,
        Application = 3,
        Patch = 4
    }
}
