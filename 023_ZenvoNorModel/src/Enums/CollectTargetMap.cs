namespace ZenvoNor
{
    /// <summary>
    /// CollectTargetMap of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum CollectTargetMap
    {
        None = 0,
        // The web connector casts its WebCollectTarget (Basic 99, Sensor 8, Software 16, All 127) to this type.
        MachineBasicSets = 99,
        Software = 16,
        CurrentSensor = 8,
        MachineAllSets = 127
    }
}
