namespace ZenvoNor
{
    /// <summary>
    /// OperatingSystemType of the model: one name a value (a flags enum's aliases make its names unreadable under Mono).
    /// </summary>
    [System.Flags]
    public enum OperatingSystemType
    {
        None = 0,
        WindowsServer = 1,
        Linux = 2,
        Hpux = 4,
        WindowsClient = 8,
        WindowsIpf = 16,
        LinuxIpf = 32
    }
}
