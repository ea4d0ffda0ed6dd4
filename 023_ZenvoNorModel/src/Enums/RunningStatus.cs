namespace ZenvoNor
{
    /// <summary>
    /// RunningStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RunningStatus
    {
        Unknown = 0,
        Off = 1,
        On = 2,
        Running = On,
        Active = On,
        Busy = 3
    }
}
