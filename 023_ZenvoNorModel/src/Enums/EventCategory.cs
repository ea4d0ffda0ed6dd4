namespace ZenvoNor
{
    /// <summary>
    /// EventCategory of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventCategory
    {
        Unknown = 0,
        None = Unknown,
        TargetDown = 1,
        ServerPowerOn = 2,
        ServerPowerOff = 3,
        ClusterNodeDown = 4
    }
}
