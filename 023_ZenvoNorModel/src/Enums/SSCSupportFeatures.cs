namespace ZenvoNor
{
    /// <summary>
    /// SSCSupportFeatures of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum SSCSupportFeatures
    {
        None = 0,
        FunctionMask = 0xFF,
        ComponentMask = 0xFF00,
        MachineTypeMask = 0xFF0000
    }
}
