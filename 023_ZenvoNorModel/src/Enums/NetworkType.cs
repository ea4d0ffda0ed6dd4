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
        // A port group of a virtual switch: with VirtualMachine the 0x10002 that the port group jobs may change.
        VirtualPortGroup = 0x10000,
        Logical = 0x8
    }
}
