namespace ZenvoNor
{
    /// <summary>
    /// How a virtual tenant network's virtual bridge takes in its traffic (VirtualBridgeDefinition.MappingMode):
    /// by the switch ports it maps, or by a VLAN.
    /// </summary>
    public enum NetworkResourceMappingType
    {
        None = 0,
        Port = 1,
        Vlan = 2
    }
}
