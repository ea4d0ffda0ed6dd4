namespace WebConsole.Perspective.Resource
{
    /// <summary>
    /// The resource tree's fixed nodes, by the type numbers ResourceTreeNodeProvider gives them
    /// (TreeNodeIdUtility.GetNodeIdByType).
    /// </summary>
    public enum ResourceTreeNodeType
    {
        Root = 0,
        Machine = 1,
        Storage = 2,
        /// <summary>The storage node, where the disk arrays stand (a released array's page goes back to it).</summary>
        DiskArray = Storage,
        Software = 5,
        NetworkDevice = 9,
        Switch = 10,
        Firewall = 11,
        LB = 12,
        Profile = 13,
        MachineProfile = 14,
        HostProfile = 15,
        MonitorProfile = 17,
        CustomObject = 21
    }
}
