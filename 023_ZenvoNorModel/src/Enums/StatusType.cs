namespace ZenvoNor
{
    /// <summary>
    /// StatusType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum StatusType
    {
        None = 0,
        ExecuteStatus = 1,
        HardwareStatus = 2,
        Hardware = HardwareStatus,
        PowerStatus = 3,
        Abort = 4
    }
}
