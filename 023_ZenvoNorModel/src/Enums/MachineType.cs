namespace ZenvoNor
{
    /// <summary>
    /// MachineType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum MachineType
    {
        None = 0,
        Unknown = None,
        Undetermined = None,
        Server = 0x1,
        Server_X86 = Server,
        General = 0x2,
        Unitary = 0x4,
        Partition = 0x8,
        LogicalPartition = Partition,
        OperatingSystem_Windows = 0x10,
        OperatingSystem_Linux = 0x20,
        OperatingSystem_Windows_HostPc = 0x40,
        VirtualSwitch = 0x80,
        VMware = 0x100,
        HyperV = 0x200,
        Xen = 0x400,
        Kvm = 0x800,
        Hypervisor = 0x1000,
        LostVirtualMachine = 0x2000,
        VirtualMachine = 65536,
        VM = VirtualMachine,
        Vm = VirtualMachine,
        VMServer = 131072,
        VirtualMachineServer = VMServer,
        VmServer = VMServer
    }
}
