namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The kinds of a VM's device controllers (ControllerTypeExtension.GetControllerType gives the
    /// VIM type of each).
    /// </summary>
    internal enum ControllerType
    {
        IDE,
        PCI,
        SATA,
        SCSI,
    }
}
