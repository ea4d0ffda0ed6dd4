namespace ZenvoNor.Model
{
    /// <summary>
    /// ScaleInMode of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ScaleInMode
    {
        Shutdown = 0,
        Standby = 1
    }
}
