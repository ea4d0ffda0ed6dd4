namespace ZenvoNor
{
    /// <summary>
    /// OperatingSystemStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum OperatingSystemStatus
    {
        Unknown = 0,
        UNKNOWN = Unknown,
        NA = Unknown,
        Off = 1,
        Down = Off,
        Inactive = Off,
        On = 2,
        Running = On,
        RUNNING = On,
        Active = On,
        Up = On,
        Starting = 3,
        Startup = Starting,
        LOST = 4,
        Normal = 5,
        Nomal = Normal
    }
}
