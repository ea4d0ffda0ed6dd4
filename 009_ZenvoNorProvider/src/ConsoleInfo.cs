namespace ZenvoNor.Provider
{
    /// <summary>
    /// What a console client needs to open a machine's console, as a provider answers it: the host
    /// and port it connects to, the console's target on it, the account (a ticket) and the host's
    /// version.
    /// </summary>
    public class ConsoleInfo
    {
        public ConsoleType Type { get; set; }
        public bool IsGui { get; set; }
        public string HostName { get; set; }
        public int PortNo { get; set; }
        public string Target { get; set; }
        public string TargetId { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public string Version { get; set; }
    }

    /// <summary>
    /// The kind of a machine's console.
    /// </summary>
    public enum ConsoleType
    {
        VMware = 1,
        SshTelnet = 2,
    }
}
