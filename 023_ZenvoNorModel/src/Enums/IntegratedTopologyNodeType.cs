namespace ZenvoNor
{
    /// <summary>
    /// IntegratedTopologyNodeType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum IntegratedTopologyNodeType
    {
        Category = 0,
        OperationTop = 1,
        OperationGroup = 2,
        Tenant = 3,
        Rack = 4,
        PhysicalMachine = 5,
        VirtualMachineServer = 6,
        VirtualMachine = 7,
        LogicalMachine = 8,
        PhysicalSwitch = 9,
        FCSwitch = 10,
        DevicePort = 11,
        DiskArray = 12,
        DiskVolume = 13,
        EMCard = 14,
        UPS = 15,
        CustomObject = 16,
        CustomDiskArray = 17,
        CustomSwitch = 18,
        CustomOther = 19
    }
}
