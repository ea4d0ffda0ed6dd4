namespace ZenvoNor
{
    /// <summary>
    /// PartsType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PartsType
    {
        Unknown = 0,
        Processor = 1,
        CPU = Processor,
        Memory = 2,
        Nic = 3,
        NIC = Nic,
        Network = Nic,
        NetworkAdapter = Nic,
        Hba = 4,
        ADAPTER = Hba,
        ISCSI = 5,
        NFS = 6,
        PortWwn = 7
    }
}
