namespace ZenvoNor
{
    /// <summary>
    /// HardwareStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum HardwareStatus
    {
        Unknown = 0,
        Ready = 1,
        Normal = Ready,
        OK = Ready,
        Ok = Ready,
        Faulted = 2,
        ERROR = Faulted,
        Degraded = 3,
        DegradeUnknown = 4,
        INVALID = 5,
        NotFound = 6
    }
}
