namespace ZenvoNor
{
    /// <summary>
    /// NetworkType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum NetworkType
    {
        None = 0,
        NetworkAdapter = 0x1,
        VirtualMachine = 0x2,
        VirtualPortGroup = 0x4,
        Logical = 0x8
    }
}
