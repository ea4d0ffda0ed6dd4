namespace ZenvoNor
{
    /// <summary>
    /// SSCSupportFeatures of the model: a feature that can be turned off, as ssc's control-features
    /// combines it: one function (FunctionMask), the component that provides it (ComponentMask) and,
    /// optionally, the kind of machine it is turned off for (MachineTypeMask), each a bit of its mask.
    /// </summary>
    [System.Flags]
    public enum SSCSupportFeatures
    {
        None = 0,
        PowerControl = 0x1,
        Collect = 0x2,
        Deploy = 0x4,
        Snapshot = 0x8,
        Migrate = 0x10,
        Console = 0x20,
        Monitoring = 0x40,
        Backup = 0x80,
        FunctionMask = 0xFF,
        VMware = 0x100,
        HyperV = 0x200,
        Xen = 0x400,
        Kvm = 0x800,
        Dpm = 0x1000,
        Storage = 0x2000,
        Network = 0x4000,
        OutOfBand = 0x8000,
        ComponentMask = 0xFF00,
        Physical = 0x10000,
        VirtualMachine = 0x20000,
        VMServer = 0x40000,
        MachineTypeMask = 0xFF0000
    }
}
