namespace ZenvoNor
{
    /// <summary>
    /// PortType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PortType
    {
        Unknown = 0,
        FibreChannel = 1,
        FC = FibreChannel,
        FiberChannel = FibreChannel,
        Iscsi = 2,
        ScsiInitiatorPort = 3
    }
}
