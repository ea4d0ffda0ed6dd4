namespace ZenvoNor
{
    /// <summary>
    /// RequestType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RequestType
    {
        None = 0,
        Create = 1,
        Startup = 2,
        Shutdown = 3,
        Reboot = 4,
        PowerOff = 5,
        Suspend = 6
    }
}
