namespace ZenvoNor
{
    /// <summary>
    /// ResourceType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ResourceType
    {
        None = 0,
        ComputerSystem = 1,
        Processor = 2,
        Cpu = Processor,
        Vcpu = 3,
        CpuNumberFactor = 4,
        Memory = 5,
        LogicalDisk = 6,
        StorageVolume = 7,
        Datastore = 8,
        Lun = 9,
        Storage = 10,
        Server = 11,
        VM = 12,
        DiskDrive = 13,
        DvdDrive = 14,
        EthernetAdapter = 15,
        OpticalDiskHyperV = 16,
        OpticalDriveHyperV = 17,
        OtherStorageDevice = 18,
        StorageExtent = 19,
        StorageExtentHyperV = 20,
        VirtualDiskHyperV = 21
    }
}
