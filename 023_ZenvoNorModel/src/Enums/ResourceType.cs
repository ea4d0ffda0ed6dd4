namespace ZenvoNor
{
    /// <summary>
    /// ResourceType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ResourceType
    {
        None = 0,
        ComputerSystem = 2,
        VM = ComputerSystem,
        Processor = 3,
        Cpu = Processor,
        Memory = 4,
        EthernetAdapter = 10,
        DvdDrive = 16,
        DiskDrive = 17,
        StorageExtent = 19,
        OtherStorageDevice = 20,
        LogicalDisk = 31,
        Storage = LogicalDisk,
        Datastore = LogicalDisk,
        StorageVolume = 32,
        Lun = StorageVolume,
        Vcpu = 37,
        CpuNumberFactor = 38,
        OpticalDiskHyperV = 39,
        OpticalDriveHyperV = 40,
        StorageExtentHyperV = 41,
        VirtualDiskHyperV = 42,
        // Physical servers of a pool, counted apart from its VMs (ResourceUtility switches on both).
        Server = 43
    }
}
