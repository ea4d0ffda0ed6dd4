namespace ZenvoNor
{
    /// <summary>
    /// HardwareLicense of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum HardwareLicense
    {
        None = 0,
        Unknown = None,
        DiffClone = 1,
        VmsSocket = 2,
        SoftwareLoadBalancer = 3
    }
}
