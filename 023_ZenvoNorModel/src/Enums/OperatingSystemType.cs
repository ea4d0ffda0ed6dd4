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
        WindowsServer = 1,
        Linux = 2,
        LINUX = Linux,
        Hpux = 4,
        WindowsClient = 8,
        WindowsIpf = 16,
        LinuxIpf = 32
    }
}
