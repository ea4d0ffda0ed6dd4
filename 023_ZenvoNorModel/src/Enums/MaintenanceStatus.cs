namespace ZenvoNor
{
    /// <summary>
    /// MaintenanceStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum MaintenanceStatus
    {
        Unknown = 0,
        Off = 1,
        On = 2,
        ON = On
    }
}
