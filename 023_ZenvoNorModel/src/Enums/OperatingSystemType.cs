namespace ZenvoNor
{
    /// <summary>
    /// OperatingSystemType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum OperatingSystemType
    {
        None = 0,
        UNKNOWN = None,
        NotAvailable = None,
        WindowsServer = 0x1,
        WindowsClient = 0x2,
        Linux = 0x4,
        LINUX = Linux,
        WindowsIpf = 0x8,
        LinuxIpf = 0x10,
        Hpux = 0x20
    }
}
