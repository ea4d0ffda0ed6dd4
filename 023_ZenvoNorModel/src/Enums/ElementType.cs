namespace ZenvoNor
{
    /// <summary>
    /// ElementType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ElementType
    {
        Unknown = 0,
        ServerDefinition = 1,
        DiskArray = 2,
        DiskVolume = 3,
        DISKVOLUME = DiskVolume,
        StoragePool = 4,
        StorageProfile = 5,
        StorageTopology = 6,
        NetworkDevice = 7,
        CustomObject = 8,
        CustomProfile = 9,
        MachineProfile = 10,
        FirewallProfile = 11,
        PacketFilteringProfile = 12,
        PrivateVlan = 13,
        Vlan = 14,
        VxlanCsv = 15,
        Scenario = 16,
        ServerInfo = 17,
        Machine = 23,
        PhysicalGroup = 32,
        ServerGroup = 40
    }
}
