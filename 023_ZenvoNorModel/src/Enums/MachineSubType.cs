namespace ZenvoNor
{
    /// <summary>
    /// MachineSubType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum MachineSubType
    {
        None = 0,
        Primary = 0x1,
        Replica = 0x2,
        Master = 0x4,
        LinkedClone = 0x8,
        DiffClone = 0x10,
        VmwareFullClone = 0x20,
        VmwareLinkedClone = 0x40,
        VmwareReplica = 0x80,
        HW = 0x100,
        SW = 0x200,
        LogicalMachine = 0x400,
        Garbage = 0x800,
        Vendor_Omega = 0x1000,
        Vendor_Omega_1 = 0x2000,
        SSC = 0x4000,
        VCENTER_APP = 0x8000,
        IsVirtualMachine = LinkedClone | DiffClone | VmwareFullClone | VmwareLinkedClone | VmwareReplica | Replica | Master
    }
}
