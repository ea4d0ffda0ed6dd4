namespace ZenvoNor
{
    /// <summary>
    /// NetworkDeviceType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum NetworkDeviceType
    {
        Unknown = 0,
        Other = 1,
        GeneralSwitch = 2,
        SwitchBlade = 3,
        LoadBalancer = 4,
        Firewall = 5,
        VirtualSwitch = 6,
        DistributedVirtualSwitch = 7
    }
}
