namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// The port group kinds of a VLAN's PortGroupType (a NetworkType) that the port group
    /// commands test.
    /// </summary>
    internal static class PortGroupType
    {
        /// <summary>A port group of a virtual switch for virtual machines, which the commands may change.</summary>
        public const NetworkType PortGroupOnvSwitch = NetworkType.VirtualPortGroup | NetworkType.VirtualMachine;
    }
}
