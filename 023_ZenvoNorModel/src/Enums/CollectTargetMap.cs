namespace ZenvoNor
{
    /// <summary>
    /// CollectTargetMap of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum CollectTargetMap
    {
        None = 0,
        MachineBasicSets = 0x1,
        Software = 0x2,
        CurrentSensor = 0x4,
        MachineAllSets = MachineBasicSets | Software | CurrentSensor
    }
}
