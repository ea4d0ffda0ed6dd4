namespace ZenvoNor.Model
{
    /// <summary>
    /// DependencyOperationType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum DependencyOperationType
    {
        None = 0,
        Startup = 0x1,
        Shutdown = 0x2,
        Reboot = 0x4,
        Evacuate = 0x8,
        All = Startup | Shutdown | Reboot | Evacuate
    }
}
