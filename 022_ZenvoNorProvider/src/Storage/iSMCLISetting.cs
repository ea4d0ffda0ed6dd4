namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// How the iSM CLI of one disk array host is reached: the SSH account (stored encoded), port,
    /// the output's code page, the terminal, and the patterns its output is read with. An element
    /// left out keeps the default.
    /// </summary>
    public class iSMCLISetting
    {
        public string Hostname { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public int? Encoding { get; set; }
        public int? ConnectionPort { get; set; }
        public int? Columns { get; set; }
        public int? Rows { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public int? BufferSize { get; set; }
        public string Prompt { get; set; }
        public string ExitStatus { get; set; }
        public string iSMview_SerialNumber { get; set; }
        public string iSMview_Available { get; set; }
        public string iSMview_Notavailable { get; set; }
        public string iSMiocShow_PoolInfo { get; set; }
        public string iSMiocShow_VolumeInfo { get; set; }
    }
}
