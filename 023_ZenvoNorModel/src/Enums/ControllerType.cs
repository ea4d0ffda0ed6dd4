namespace ZenvoNor
{
    /// <summary>
    /// ControllerType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ControllerType
    {
        Unknown = 0,
        IDE = 1,
        SCSI = 2,
        SATA = 3,
        PCI = 4
    }
}
