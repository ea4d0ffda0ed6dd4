namespace ZenvoNor
{
    /// <summary>
    /// PowerStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PowerStatus
    {
        Unknown = 0,
        Off = 1,
        OFF = Off,
        POWER_OFF = Off,
        PowerOff = Off,
        Halted = Off,
        Offline = Off,
        Stop = Off,
        On = 2,
        ON = On,
        POWERED_ON = On,
        PoweredOn = On,
        Active = On,
        Running = On,
        Up = On,
        Start = On,
        Suspend = 3,
        Suspended = Suspend,
        Starting = 4,
        Stopping = 5,
        On_OperatingSystem_StartingUp = 6
    }
}
