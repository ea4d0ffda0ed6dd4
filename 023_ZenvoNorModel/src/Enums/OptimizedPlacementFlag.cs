namespace ZenvoNor
{
    /// <summary>
    /// OptimizedPlacementFlag of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum OptimizedPlacementFlag
    {
        None = 0,
        Opened = 0x1,
        Reserved = 0x2,
        KeepReserved = 0x4,
        AutoStartup = 0x8
    }
}
