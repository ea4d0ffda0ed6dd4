namespace ZenvoNor
{
    /// <summary>
    /// ServiceStartupType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ServiceStartupType
    {
        Auto = 0,
        AutoDelayed = 1,
        DelayedAuto = AutoDelayed,
        Manual = 2,
        Disabled = 3
    }
}
